// Example host: an ASP.NET application domain for the site (pages and web controls read the web
// configuration, which only a hosted application has). The site folder is "Site" in the working
// directory: the host's assemblies in its bin folder and the host's configuration as web.config.
using System;
using System.IO;
using System.Web.Hosting;

namespace EPiServerHost
{
    public static class HostedSite
    {
        public static T Create<T>() where T : MarshalByRefObject
        {
            string site = Path.GetFullPath("Site");
            string bin = Path.Combine(site, "bin");
            Directory.CreateDirectory(bin);
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in Directory.GetFiles(baseDirectory, "*.dll"))
                File.Copy(file, Path.Combine(bin, Path.GetFileName(file)), true);
            File.Copy(typeof(HostedSite).Assembly.Location, Path.Combine(bin, Path.GetFileName(typeof(HostedSite).Assembly.Location)), true);
            string config = File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile)
                .Replace("dataPath=\"ImageStoreData\"", "dataPath=\"" + Path.GetFullPath("ImageStoreData") + "\"");
            File.WriteAllText(Path.Combine(site, "web.config"), config);
            return (T)ApplicationHost.CreateApplicationHost(typeof(T), "/", site);
        }
    }
}
