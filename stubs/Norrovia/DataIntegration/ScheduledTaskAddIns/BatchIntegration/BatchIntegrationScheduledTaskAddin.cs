// Stand-in for the Norrovia host API: base of the data-integration scheduled tasks (task log,
// result mail, module access, the list of job files).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Norrovia.Content.Files;
using Norrovia.Content.Files.Information;
using Norrovia.Core;
using Norrovia.Core.Hosting;
using Norrovia.Extensibility.AddIns;
using Norrovia.Extensibility.Editors;
using Norrovia.Logging;
using Norrovia.Scheduling;

namespace Norrovia.DataIntegration.ScheduledTaskAddIns.BatchIntegration
{
    public abstract class BatchIntegrationScheduledTaskAddin : BaseScheduledTaskAddIn
    {
        [AddInParameter("Log request and response"), AddInParameterEditor(typeof(YesNoParameterEditor), "")]
        public bool LogRequestAndResponse { get; set; }

        [AddInParameter("Notification email"), AddInParameterEditor(typeof(TextParameterEditor), "")]
        public string NotificationEmail { get; set; }

        protected ILogger Logger { get; set; }

        protected void SetupLogging()
        {
            string name = string.IsNullOrEmpty(ScheduledTaskName) ? "empty" : Task.MakeSafeFileName(ScheduledTaskName.Replace(";", "--"));
            Logger = LogManager.Current.GetLogger("ScheduledTasks", name + DateTime.Now.ToString("yyyyMMdd-HHmmssFFFFFFF") + ".log");
        }

        /// <summary>The host's licence decides module access (the stand-in host grants none).</summary>
        protected void CheckAccessToDataIntegrationModule()
        {
            if (!HostSettings.HasModule("DataIntegration"))
            {
                throw new Exception("No access to the Data Integration module.");
            }
        }

        /// <summary>A remote connector that refuses for want of a licence answers with an Error root element.</summary>
        protected void ValidateLicense(string xml)
        {
            XElement root = XElement.Parse(xml);
            if (root.Name.LocalName == "Error")
            {
                throw new Exception("The remote system refused the request: " + root.Value);
            }
        }

        /// <summary>The task result goes to the task log and, when an address is set, to the mail pickup folder.</summary>
        protected void SendMail(string text, MessageType type = MessageType.Information)
        {
            Logger.Log("Mail (" + type + "): " + text);
            if (!string.IsNullOrEmpty(NotificationEmail))
            {
                string folder = SystemInformation.MapPath("/Files/System/MailPickup");
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, Guid.NewGuid().ToString("N") + ".eml"),
                    "To: " + NotificationEmail + "\r\nSubject: Scheduled task " + ScheduledTaskName + " (" + type + ")\r\n\r\n" + text);
            }
        }

        protected void AddFileContentToLog(List<string> files)
        {
            foreach (string file in files.Where(File.Exists))
            {
                Logger.Log(File.ReadAllText(file));
            }
        }

        protected void WriteTaskResultToLog(bool result)
        {
            Logger.Log("Task result: " + (result ? "success" : "failed"));
        }

        protected IEnumerable<string> GetActivitiesList()
        {
            string folder = SystemInformation.MapPath("/Files/" + FilesAndFolders.GetFilesFolderName() + "/Integration/jobs");
            return Directory.Exists(folder)
                ? Directory.GetFiles(folder, "*.xml").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToList()
                : new List<string>();
        }
    }
}
