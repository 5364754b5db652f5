// Stand-in for the Norrovia host API: writes a UTF-8 text file, creating its folder.
using System.IO;
using System.Text;

namespace Norrovia.Core.Helpers
{
    public static class TextFileHelper
    {
        public static void WriteTextFile(string text, string path, bool append)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (append)
            {
                File.AppendAllText(path, text, Encoding.UTF8);
            }
            else
            {
                File.WriteAllText(path, text, Encoding.UTF8);
            }
        }
    }
}
