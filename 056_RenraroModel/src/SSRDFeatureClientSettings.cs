/*
 * Grid client settings for one feature, created from an id or read from an XML feature element,
 * and written back as FeatureID and Grid child elements.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Renraro.Model
{
    public class SSRDFeatureClientSettings
    {

        public GridClientSettings Grid { get; set; }
               public int FeatureID { get; set; }

        public SSRDFeatureClientSettings(int featureID)
        {
            FeatureID = featureID;
        }

        public SSRDFeatureClientSettings(XElement featureElement)
        {
            // Throws when the FeatureID element is missing or its text is not an integer.
            FeatureID =int.Parse(featureElement.Element("FeatureID").Value);
            // A Grid directly under the feature wins over one under ItemEditor; ToXml always
            // writes the direct layout.
            var gridElement = featureElement.Element("Grid") ?? featureElement.Element("ItemEditor")?.Element("Grid"); // backwards compatible.
            Grid = gridElement != null ? new GridClientSettings(gridElement) : null;
        }

        public SSRDFeatureClientSettings()
        {
        }

        public IEnumerable<XElement> ToXml()
        {
        
            // When Grid is null, the second list item is null rather than left out.
            return new List<XElement>
            {
                new XElement("FeatureID", FeatureID),
               Grid != null ? new XElement("Grid", Grid.ToXml()) : null
            };
        }
    }
}
