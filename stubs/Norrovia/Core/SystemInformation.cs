// Stand-in for the Norrovia host API: where the web root lies and how virtual paths ("/Files/...")
// map to it. The root is NORROVIA_ROOT, else the current directory; a host program may set it.
using System;
using System.IO;

namespace Norrovia.Core
{
    public static class SystemInformation
    {
        private static string rootDirectory;

        public static string RootDirectory
        {
            get { return rootDirectory ?? System.Environment.GetEnvironmentVariable("NORROVIA_ROOT") ?? Directory.GetCurrentDirectory(); }
            set { rootDirectory = value; }
        }

        public static string MapPath(string virtualPath)
        {
            string relative = (virtualPath ?? string.Empty).Replace('\\', '/').TrimStart('~').TrimStart('/');
            string path = Path.Combine(RootDirectory, relative.Replace('/', Path.DirectorySeparatorChar));
            // A trailing slash is kept, callers append file names to it.
            return relative.EndsWith("/") && !path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path + Path.DirectorySeparatorChar : path;
        }
    }
}
