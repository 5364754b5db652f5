// Stand-in for the Norrovia host API: server utilities of the current context.

namespace Norrovia.Core.Hosting
{
    public class HostServer
    {
        public string MapPath(string virtualPath)
        {
            return Norrovia.Core.SystemInformation.MapPath(virtualPath);
        }
    }
}
