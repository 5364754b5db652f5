// Stand-in for the EPiServer CMS 5 host API: serves a virtual folder from a folder on disk as unified files and directories.
using System;
using System.IO;
using System.Web.Hosting;

namespace EPiServer.Web.Hosting
{
    public class VirtualPathNativeProvider : VirtualPathProvider
    {
        private readonly string _virtualRoot;
        private readonly string _physicalRoot;

        public VirtualPathNativeProvider(string virtualRoot, string physicalRoot)
        {
            _virtualRoot = virtualRoot.EndsWith("/") ? virtualRoot : virtualRoot + "/";
            _physicalRoot = physicalRoot;
            Directory.CreateDirectory(physicalRoot);
        }

        private string Map(string virtualPath)
        {
            if (virtualPath == null)
                return null;
            if ((virtualPath + "/").Equals(_virtualRoot, StringComparison.OrdinalIgnoreCase))
                return _physicalRoot;
            if (!virtualPath.StartsWith(_virtualRoot, StringComparison.OrdinalIgnoreCase))
                return null;
            return Path.Combine(_physicalRoot, virtualPath.Substring(_virtualRoot.Length).TrimEnd('/').Replace('/', Path.DirectorySeparatorChar));
        }

        public override bool FileExists(string virtualPath)
        {
            string path = Map(virtualPath);
            return path != null && File.Exists(path);
        }

        public override bool DirectoryExists(string virtualDir)
        {
            string path = Map(virtualDir);
            return path != null && Directory.Exists(path);
        }

        public override VirtualFile GetFile(string virtualPath)
        {
            return FileExists(virtualPath) ? new UnifiedFile(virtualPath, Map(virtualPath)) : null;
        }

        public override VirtualDirectory GetDirectory(string virtualDir)
        {
            return DirectoryExists(virtualDir) ? new UnifiedDirectory(virtualDir, Map(virtualDir)) : null;
        }
    }
}
