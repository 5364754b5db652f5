// Stand-in for the Norrovia host API: name of the solution's files folder below /Files.

namespace Norrovia.Content.Files
{
    public static class FilesAndFolders
    {
        public static string GetFilesFolderName()
        {
            return "Files";
        }
    }
}
