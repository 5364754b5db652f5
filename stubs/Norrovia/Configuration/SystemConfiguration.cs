// Stand-in for the Norrovia host API: global settings, read from Files/GlobalSettings.config
// under the site's root (SystemInformation.MapPath; an XML file whose element paths are the setting keys).
using System;
using System.IO;
using System.Xml;
using Norrovia.Core;

namespace Norrovia.Configuration
{
    public class SystemConfiguration
    {
        public static SystemConfiguration Instance { get; } = new SystemConfiguration();

        public string GetValue(string key)
        {
            string path = SystemInformation.MapPath("/Files/GlobalSettings.config");
            if (!File.Exists(path))
            {
                return string.Empty;
            }

            var document = new XmlDocument();
            document.Load(path);
            return document.SelectSingleNode(key)?.InnerText ?? string.Empty;
        }

        public bool GetBoolean(string key)
        {
            string value = GetValue(key);
            return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
