// Stand-in for the EPiServer CMS 5 host API: the list of unified files that travel with an export package.
using System.Collections.Generic;

namespace EPiServer.Enterprise
{
    public class FileTransfer
    {
        public List<string> Files { get; } = new List<string>();

        public void AddFile(string virtualPath)
        {
            if (!Files.Contains(virtualPath))
                Files.Add(virtualPath);
        }
    }
}
