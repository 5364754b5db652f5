// Stand-in for the EPiServer CMS 5 host API: the site settings (episerver.config); the host sets them.
using System;

namespace EPiServer.Configuration
{
    public class Settings
    {
        private static Settings _instance = new Settings();

        public static Settings Instance
        {
            get { return _instance; }
            set { _instance = value; }
        }

        public Uri SiteUrl { get; set; } = new Uri("http://localhost/");

        public string UIUrl { get; set; } = "~/ui/";

        public string SiteDisplayName { get; set; } = "Site";

        public string[] RemoteCacheListenerShortNames { get; set; }

        public bool UIShowGlobalizationUserInterface { get; set; }

        public string UIEditorUnformattingPersistedTags { get; set; } = "";
    }
}
