/*
 * Stores whether a scene selector's categorizer is open, keyed by a feature name, as the XML
 * children Name and CategorizerOpen through ISettingStorage. The name is private and can be read
 * only through GetKey.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Renraro.Model
{
    public class SceneSelectorStorageSetting : ISettingStorage
    {
        #region Properties

        private string featureName { get; set; }
        public bool CategorizerOpen { get; private set; }

        #endregion

        public SceneSelectorStorageSetting()
        {
        }

        public SceneSelectorStorageSetting(string featureName, bool categorizerOpen)
        {
            this.featureName = featureName;
            CategorizerOpen = categorizerOpen;
        }

        public void Initialize(XElement element)
        {
            featureName = element.Element("Name")?.Value;
            // bool.TryParse ignores case, and ToXml writes "true" or "false", so the value
            // round-trips. Unreadable text keeps the current value.
            if (bool.TryParse(element.Element("CategorizerOpen")?.Value, out bool categorizerOpen))
            {
                CategorizerOpen = categorizerOpen;
            }
        }

        public string GetXmlElementName()
        {
            return "SceneSelector";
        }

        public string GetKey()
        {
            return featureName;
        }

        public IEnumerable<XElement> ToXml()
        {
            var result = new List<XElement>()
            {
                new XElement("Name", featureName),
                new XElement("CategorizerOpen", CategorizerOpen)
            };
            return result;
        }

        /// <summary>
        /// Always accepts, even with a null or empty key, unlike the form and popup settings.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

    }
}
