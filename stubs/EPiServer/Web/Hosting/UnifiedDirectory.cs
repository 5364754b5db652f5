// Stand-in for the EPiServer CMS 5 host API: a folder of the CMS's file system, kept on disk.
using System.Collections;
using System.IO;
using System.Linq;
using System.Web.Hosting;

namespace EPiServer.Web.Hosting
{
    public class UnifiedDirectory : VirtualDirectory
    {
        private readonly string _physicalPath;

        public UnifiedDirectory(string virtualPath, string physicalPath) : base(virtualPath.EndsWith("/") ? virtualPath : virtualPath + "/")
        {
            _physicalPath = physicalPath;
        }

        public string LocalPath
        {
            get { return _physicalPath; }
        }

        public UnifiedDirectory CreateSubdirectory(string name)
        {
            Directory.CreateDirectory(Path.Combine(_physicalPath, name));
            return new UnifiedDirectory(VirtualPath + name + "/", Path.Combine(_physicalPath, name));
        }

        public UnifiedFile CreateFile(string name)
        {
            string path = Path.Combine(_physicalPath, name);
            File.WriteAllBytes(path, new byte[0]);
            return new UnifiedFile(VirtualPath + name, path);
        }

        public override IEnumerable Directories
        {
            get { return Directory.GetDirectories(_physicalPath).Select(d => new UnifiedDirectory(VirtualPath + Path.GetFileName(d) + "/", d)).ToList(); }
        }

        public override IEnumerable Files
        {
            get { return Directory.GetFiles(_physicalPath).Select(f => new UnifiedFile(VirtualPath + Path.GetFileName(f), f)).ToList(); }
        }

        public override IEnumerable Children
        {
            get { return Directories.Cast<object>().Concat(Files.Cast<object>()).ToList(); }
        }
    }
}
