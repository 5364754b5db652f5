/*
 * Stores a popup control's width and height, keyed by feature name, as the XML children
 * FeatureName, Width and Height through ISettingStorage. Size returns a value only when Validate
 * accepts the stored data.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Linq;

namespace Renraro.Model
{
    public class PopupControlStorageSetting : ISettingStorage
    {
        #region Properties

        public string featureName { get; set; }
        public int? width { get; set; }
        public int? height { get; set; }

        #endregion

        public PopupControlStorageSetting()
        {
        }

        public PopupControlStorageSetting(string featureName, int width, int height)
        {
            this.featureName = featureName;
            this.width = width;
            this.height = height;
        }

        public void Initialize(XElement element)
        {
            // Unlike the form setting, width and height parse independently. One can load while
            // the other keeps its previous value, which is null for a new instance.
            featureName = element.Element("FeatureName")?.Value;
            if (int.TryParse(element.Element("Width")?.Value, out int width))
            {
                this.width = width;
            }

            if (int.TryParse(element.Element("Height")?.Value, out int height))
            {
                this.height = height;
            }
        }

        public string GetXmlElementName()
        {
            return "Control";
        }

        public string GetKey()
        {
            return featureName;
        }


        public IEnumerable<XElement> ToXml()
        {
            var result = new List<XElement>()
            {
                new XElement("FeatureName", featureName),
                new XElement("Width", width),
                new XElement("Height", height)
            };
            return result;
        }

        /// <summary>
        /// Needs a non-empty key and both dimensions set to at least 50. For example, 300 by 40 is
        /// rejected.
        /// </summary>
        public bool Validate()
        {
            if (string.IsNullOrEmpty(GetKey())) { return false; }
            if (width == null || width.Value < 50) { return false; }
            if (height == null || height.Value < 50) { return false; }
            return true;
        }

        public Size? Size()
        {
            // Because of this check, width.Value and height.Value are known to be set and at least
            // 50 below.
            if (!Validate()) { return null; }
            return new Size(width.Value, height.Value);
        }
    }
}
