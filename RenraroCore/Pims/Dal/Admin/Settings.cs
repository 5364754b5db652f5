using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Pims.Dal.Admin
{
    /// <summary>
    /// The database-wide settings kept as XML in Metadata.Settings:
    /// &lt;Settings&gt;&lt;ADIntegrationSettings&gt;...&lt;/ADIntegrationSettings&gt;&lt;/Settings&gt;.
    /// No or empty XML gives default settings.
    /// </summary>
    public class Settings
    {
        private static readonly XmlSerializer adIntegrationSerializer = new XmlSerializer(typeof(ADIntegrationSettings));

        public Settings(string xml)
        {
            ADIntegration = new ADIntegrationSettings();
            if (string.IsNullOrWhiteSpace(xml))
            {
                return;
            }
            XElement adIntegration = XDocument.Parse(xml).Root?.Element(nameof(ADIntegrationSettings));
            if (adIntegration != null)
            {
                using var reader = adIntegration.CreateReader();
                ADIntegration = (ADIntegrationSettings)adIntegrationSerializer.Deserialize(reader);
            }
        }

        public ADIntegrationSettings ADIntegration { get; set; }

        public XDocument GetAsXDocument()
        {
            var adIntegration = new XDocument();
            using (var writer = adIntegration.CreateWriter())
            {
                adIntegrationSerializer.Serialize(writer, ADIntegration);
            }
            return new XDocument(new XElement(nameof(Settings), adIntegration.Root));
        }
    }
}
