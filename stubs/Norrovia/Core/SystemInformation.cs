// Stand-in for the Norrovia host API: where the web root lies and how virtual paths ("/Files/...")
// map to it. The root is the one a host program (or the rendering provider) sets, else NORROVIA_ROOT,
// else the current directory; virtual directory mappings take precedence.
using System;
using System.Collections.Generic;
using System.IO;

namespace Norrovia.Core
{
    public static class SystemInformation
    {
        private static readonly Dictionary<string, DirectoryInfo> mappings = new Dictionary<string, DirectoryInfo>(StringComparer.OrdinalIgnoreCase);

        public static DirectoryInfo RootDirectory { get; set; }

        public static void AddVirtualDirectoryMapping(string virtualPath, DirectoryInfo directory)
        {
            mappings[virtualPath.TrimEnd('/')] = directory;
        }

        public static string MapPath(string virtualPath)
        {
            string relative = (virtualPath ?? string.Empty).Replace('\\', '/').TrimStart('~');
            foreach (var mapping in mappings)
            {
                if (relative.StartsWith(mapping.Key + "/", StringComparison.OrdinalIgnoreCase) || relative.Equals(mapping.Key, StringComparison.OrdinalIgnoreCase))
                {
                    return Path.Combine(mapping.Value.FullName, relative.Substring(mapping.Key.Length).TrimStart('/'));
                }
            }

            relative = relative.TrimStart('/');
            string root = RootDirectory?.FullName ?? System.Environment.GetEnvironmentVariable("NORROVIA_ROOT") ?? Directory.GetCurrentDirectory();
            string path = Path.Combine(root, relative.Replace('/', Path.DirectorySeparatorChar));
            // A trailing slash is kept, callers append file names to it.
            return relative.EndsWith("/") && !path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path + Path.DirectorySeparatorChar : path;
        }
    }
}
