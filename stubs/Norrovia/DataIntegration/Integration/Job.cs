// Stand-in for the Norrovia host API: a data-integration job read from its XML file
// (<job><Name/><Description/><source type="..."/><destination type="..."/></job>); Run moves
// the source rows to the destination and logs to /Files/System/Log/DataIntegration/<log name>.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Norrovia.Content.Files;
using Norrovia.Core;
using Norrovia.Logging;

namespace Norrovia.DataIntegration.Integration
{
    public class Job
    {
        private readonly string logFileName;

        public Job(string path, string logFileName)
        {
            this.logFileName = logFileName;
            XElement root = XElement.Load(path);
            Name = (string)root.Element("Name") ?? Path.GetFileNameWithoutExtension(path);
            Source = CreateProvider(root.Element("source"));
            Destination = CreateProvider(root.Element("destination"));
        }

        public string Name { get; set; }

        public BaseProvider Source { get; set; }

        public BaseProvider Destination { get; set; }

        public bool Run()
        {
            ILogger logger = LogManager.Current.GetLogger("DataIntegration", logFileName);
            logger.Log("Starting job " + Name + ".");
            var rows = Source.ReadRows().ToList();
            logger.Log("Read " + rows.Count + " rows from " + Source.GetType().Name + ".");
            bool result = Destination.Write(rows, logger);
            logger.Log("Job " + Name + (result ? " succeeded." : " failed."));
            return result;
        }

        private static BaseProvider CreateProvider(XElement element)
        {
            if (element == null)
            {
                return null;
            }

            Type type = typeof(Job).Assembly.GetType((string)element.Attribute("type"), true);
            var provider = (BaseProvider)Activator.CreateInstance(type);
            // Paths in a job file are relative to the solution's files folder.
            provider.WorkingDirectory = SystemInformation.MapPath("/Files/");
            provider.FilesFolderName = FilesAndFolders.GetFilesFolderName() + "/";
            provider.Load(element);
            return provider;
        }
    }
}
