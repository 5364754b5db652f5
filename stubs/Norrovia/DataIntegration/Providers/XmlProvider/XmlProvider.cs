// Stand-in for the Norrovia host API: XML files as a data-integration source (each child of a
// file's root element is a row, its child elements the columns) or destination (one file).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Norrovia.DataIntegration.Integration;
using Norrovia.Logging;

namespace Norrovia.DataIntegration.Providers.XmlProvider
{
    public class XmlProvider : BaseProvider
    {
        public string SourceFolder { get; set; }

        public string SourceFile { get; set; }

        public string DestinationFile { get; set; }

        public override void Load(XElement settings)
        {
            SourceFolder = (string)settings.Element("SourceFolder");
            SourceFile = (string)settings.Element("SourceFile");
            DestinationFile = (string)settings.Element("DestinationFile");
        }

        public void WriteToSourceFile(string xml)
        {
            string path = FilesPath(SourceFile);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, xml);
        }

        public override IEnumerable<Dictionary<string, string>> ReadRows()
        {
            IEnumerable<string> files = !string.IsNullOrEmpty(SourceFile)
                ? new[] { FilesPath(SourceFile) }
                : Directory.GetFiles((WorkingDirectory + SourceFolder).Replace("\\", "/"), "*.xml").OrderBy(f => f);
            foreach (string file in files)
            {
                foreach (XElement item in XElement.Load(file).Elements())
                {
                    var row = item.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value);
                    foreach (XElement column in item.Elements())
                    {
                        row[column.Name.LocalName] = column.Value;
                    }

                    row["table"] = item.Name.LocalName;
                    yield return row;
                }
            }
        }

        public override bool Write(IEnumerable<Dictionary<string, string>> rows, ILogger logger)
        {
            var root = new XElement("tables", rows.Select(row => new XElement("item", row.Select(c => new XElement(c.Key, c.Value)))));
            string path = FilesPath(DestinationFile);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            root.Save(path);
            logger.Log("Wrote " + root.Elements().Count() + " rows to " + DestinationFile + ".");
            return true;
        }

        private string FilesPath(string file)
        {
            return (WorkingDirectory + FilesFolderName + file.TrimStart('/', '\\')).Replace("\\", "/");
        }
    }
}
