// Stand-in for the EPiServer CMS 5 host API: writes pages into an export package (a zip package); raises ExportProperty for each property so
// plug-ins can rewrite the value or add parts to the package.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using EPiServer.Core;
using EPiServer.Core.Transfer;

namespace EPiServer.Enterprise
{
    public class DataExporter : IDisposable
    {
        private readonly ZipPackage _package;

        public DataExporter(Stream stream)
        {
            _package = (ZipPackage)Package.Open(stream, FileMode.Create, FileAccess.ReadWrite);
            FileTransfer = new FileTransfer();
        }

        public static event EventHandler<TransformPropertyEventArgs> ExportProperty;

        public bool IsTest { get; set; }

        public bool ExcludeFiles { get; set; }

        public FileTransfer FileTransfer { get; private set; }

        /// <summary>The exported properties of the pages, as written to pages.xml.</summary>
        public List<RawProperty> Properties { get; } = new List<RawProperty>();

        /// <summary>Exports one page: each property is offered to the ExportProperty handlers, then stored.</summary>
        public void ExportPage(PageData page)
        {
            foreach (PropertyData property in page.Property)
            {
                RawProperty raw = new RawProperty { Name = property.Name, TypeName = property.GetType().FullName, Value = property.Value == null ? null : property.Value.ToString() };
                TransformPropertyEventArgs e = new TransformPropertyEventArgs(raw, property);
                if (ExportProperty != null)
                    ExportProperty(this, e);
                Properties.Add(e.PropertySource);
            }
        }

        public void Dispose()
        {
            PackagePart part = _package.CreatePart(new Uri("/pages.xml", UriKind.Relative), "text/xml");
            using (StreamWriter writer = new StreamWriter(part.GetStream(FileMode.Create, FileAccess.Write)))
                new System.Xml.Serialization.XmlSerializer(typeof(List<RawProperty>)).Serialize(writer, Properties);
            _package.Close();
        }
    }
}
