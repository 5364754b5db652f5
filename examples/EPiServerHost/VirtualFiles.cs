// Example host: serves a virtual folder of the site from a folder on disk, as the EPiServer host's
// file system provider does. Outside IIS no provider is registered, so the host sets its own.
using System.Reflection;
using System.Web.Hosting;
using EPiServer.Web.Hosting;

namespace EPiServerHost
{
    public static class VirtualFiles
    {
        public static void Register(string virtualRoot, string physicalRoot)
        {
            VirtualPathProvider provider = new VirtualPathNativeProvider(virtualRoot, physicalRoot);
            foreach (FieldInfo field in typeof(HostingEnvironment).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (field.FieldType == typeof(VirtualPathProvider))
                {
                    field.SetValue(null, provider);
                    return;
                }
            }
            HostingEnvironment.RegisterVirtualPathProvider(provider);
        }
    }
}
