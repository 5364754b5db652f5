// Stand-in for the Norrovia host API: the rendering layer's view of the web root (a DirectoryInfo) and its
// virtual directory mappings; paths map through Norrovia.Core.SystemInformation unless mapped here.
using System.Collections.Generic;
using System.IO;

namespace Norrovia.Rendering
{
    public static class SystemInformation
    {
        private static readonly Dictionary<string, DirectoryInfo> mappings = new Dictionary<string, DirectoryInfo>(System.StringComparer.OrdinalIgnoreCase);

        public static DirectoryInfo RootDirectory { get; set; }

        public static void AddVirtualDirectoryMapping(string virtualPath, DirectoryInfo directory)
        {
            mappings[virtualPath.TrimEnd('/')] = directory;
        }

        public static string MapPath(string virtualPath)
        {
            foreach (var mapping in mappings)
            {
                if (virtualPath.StartsWith(mapping.Key + "/", System.StringComparison.OrdinalIgnoreCase) || virtualPath.Equals(mapping.Key, System.StringComparison.OrdinalIgnoreCase))
                {
                    return Path.Combine(mapping.Value.FullName, virtualPath.Substring(mapping.Key.Length).TrimStart('/'));
                }
            }

            return Norrovia.Core.SystemInformation.MapPath(virtualPath);
        }
    }
}
