// Stand-in for the EPiServer CMS 5 host API: reads pages from an export package; raises ImportProperty for each property so plug-ins can
// rewrite the value from the package's parts.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using EPiServer.Core;
using EPiServer.Core.Transfer;

namespace EPiServer.Enterprise
{
    public class DataImporter
    {
        public DataImporter(Stream stream)
        {
            Stream = stream;
        }

        public static event EventHandler<TransformPropertyEventArgs> ImportProperty;

        public Stream Stream { get; private set; }

        /// <summary>Reads pages.xml and offers each property to the ImportProperty handlers; returns the imported values.</summary>
        public List<RawProperty> Import()
        {
            List<RawProperty> properties;
            using (Package package = Package.Open(Stream, FileMode.Open, FileAccess.Read))
            using (Stream part = package.GetPart(new Uri("/pages.xml", UriKind.Relative)).GetStream())
                properties = (List<RawProperty>)new System.Xml.Serialization.XmlSerializer(typeof(List<RawProperty>)).Deserialize(part);
            List<RawProperty> result = new List<RawProperty>();
            foreach (RawProperty raw in properties)
            {
                TransformPropertyEventArgs e = new TransformPropertyEventArgs(raw, null);
                if (ImportProperty != null)
                    ImportProperty(this, e);
                result.Add(e.PropertySource);
            }
            return result;
        }
    }
}
