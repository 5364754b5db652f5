using System.Configuration;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// The imageStoreNET configuration section: where the store keeps its files, how the site is
    /// named in the store, mirroring, the CMS implementation types and the remote sites.
    /// </summary>
    public class ImageStoreSection : ConfigurationSection
    {
        public const string SectionName = "imageStoreNET";

        [ConfigurationProperty("dataPath", IsRequired = true)]
        public string DataPath
        {
            get { return (string)this["dataPath"]; }
            set { this["dataPath"] = value; }
        }

        [ConfigurationProperty("sitePrefix", DefaultValue = "EPi")]
        public string SitePrefix
        {
            get { return (string)this["sitePrefix"]; }
            set { this["sitePrefix"] = value; }
        }

        [ConfigurationProperty("applicationBasePath", DefaultValue = "/")]
        public string ApplicationBasePath
        {
            get { return (string)this["applicationBasePath"]; }
            set { this["applicationBasePath"] = value; }
        }

        [ConfigurationProperty("mirroringVirtualPath", DefaultValue = "")]
        public string MirroringVirtualPath
        {
            get { return (string)this["mirroringVirtualPath"]; }
            set { this["mirroringVirtualPath"] = value; }
        }

        [ConfigurationProperty("exportQuasaRoProperties", DefaultValue = true)]
        public bool ExportQuasaRoProperties
        {
            get { return (bool)this["exportQuasaRoProperties"]; }
            set { this["exportQuasaRoProperties"] = value; }
        }

        /// <summary>Temporary files older than this many hours are removed by the cleanup job.</summary>
        [ConfigurationProperty("tempFileLifetimeHours", DefaultValue = 24)]
        public int TempFileLifetimeHours
        {
            get { return (int)this["tempFileLifetimeHours"]; }
            set { this["tempFileLifetimeHours"] = value; }
        }

        [ConfigurationProperty("configType", IsRequired = true)]
        public string ConfigType
        {
            get { return (string)this["configType"]; }
            set { this["configType"] = value; }
        }

        [ConfigurationProperty("pageType", IsRequired = true)]
        public string PageType
        {
            get { return (string)this["pageType"]; }
            set { this["pageType"] = value; }
        }

        [ConfigurationProperty("securityType", IsRequired = true)]
        public string SecurityType
        {
            get { return (string)this["securityType"]; }
            set { this["securityType"] = value; }
        }

        [ConfigurationProperty("eventFactoryType", DefaultValue = "")]
        public string EventFactoryType
        {
            get { return (string)this["eventFactoryType"]; }
            set { this["eventFactoryType"] = value; }
        }

        [ConfigurationProperty("remoteSites")]
        [ConfigurationCollection(typeof(RemoteSitesConfigurationElementCollection))]
        public RemoteSitesConfigurationElementCollection RemoteSites
        {
            get { return (RemoteSitesConfigurationElementCollection)this["remoteSites"]; }
        }
    }
}
