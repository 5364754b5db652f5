// Stand-in for the EPiServer CMS 5 host API: a file of the CMS's file system, kept on disk.
using System.IO;
using System.Web.Hosting;

namespace EPiServer.Web.Hosting
{
    public class UnifiedFile : VirtualFile
    {
        private readonly string _physicalPath;

        public UnifiedFile(string virtualPath, string physicalPath) : base(virtualPath)
        {
            _physicalPath = physicalPath;
        }

        public string LocalPath
        {
            get { return _physicalPath; }
        }

        public override Stream Open()
        {
            return File.OpenRead(_physicalPath);
        }

        public Stream Open(FileMode mode, FileAccess access)
        {
            return new FileStream(_physicalPath, mode, access);
        }
    }
}
