// Stand-in for the Meridium web library (utilities, HTML parser, link editor): file helpers.
using System;
using System.IO;
using System.Text;
using System.Web;

namespace Meridium.IO
{
    public static class IOUtil
    {
        private static readonly Random _random = new Random();

        /// <summary>The MIME type for a file name's extension.</summary>
        public static string GetContentType(string fileName)
        {
            return MimeMapping.GetMimeMapping(fileName);
        }

        /// <summary>A random name of the given length (letters and digits, no extension).</summary>
        public static string RandomizeFileName(int length)
        {
            const string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
            StringBuilder name = new StringBuilder();
            lock (_random)
                for (int i = 0; i < length; i++)
                    name.Append(chars[_random.Next(chars.Length)]);
            return name.ToString();
        }
    }
}
