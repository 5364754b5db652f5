/*
 * Runs a saved data integration job whose destination is the OData provider as a scheduled task,
 * and shapes the provider by the chosen Mode. GetOptions fills the two admin drop-downs, listing
 * only job XML files whose destination type is the OData provider. Run builds the job from the
 * selected activity's XML file and hands it to ImportData. It then mails the outcome and appends
 * the per-run data log to the task log. Delta mode relies on GetLastRunDate, so this task must
 * have run before without ending in an error state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Norrovia.Content.Files;
using Norrovia.Content.Files.Information;
using Norrovia.Context;
using Norrovia.Core.Helpers;
using Norrovia.DataIntegration.Integration;
using Norrovia.DataIntegration.Integration.Interfaces;
using Norrovia.DataIntegration.Integration.Notifications.Integration;
using Norrovia.DataIntegration.Providers.ODataProvider;
using Norrovia.Extensibility.AddIns;
using Norrovia.Extensibility.Editors;
using Norrovia.Extensibility.Notifications;

namespace Norrovia.DataIntegration.ScheduledTaskAddIns.ODataAddIn
{
    [AddInName("Norrovia.DataIntegration.ScheduledTaskAddIns.ODataAddIn")]
    [AddInLabel("OData add-in")]
    [AddInDescription("OData add-in")]
    [AddInUseParameterSectioning(true)]
    [AddInIgnore(false)]
    public class ODataAddIn : BatchIntegrationScheduledTaskAddin, IDropDownOptions, IDropDownOptionActions
    {
        /// <summary>
        /// Holds the job name without its extension; Run and GetOptions both resolve it to
        /// "&lt;name&gt;.xml" in the Integration/jobs folder.
        /// </summary>
        [AddInParameter("Data integration activity"), AddInParameterEditor(typeof(DropDownParameterEditor), "Info=Required;NewGUI=true;none=true;nonetext=Please select a Data integration activity;columns=Name|Description;SortBy=Key")]
        public string Activity { get; set; }

        [AddInParameter("Mode"), AddInParameterEditor(typeof(DropDownParameterEditor), "Info=Required;NewGUI=true;none=true;nonetext=Please select a Mode;columns=Description|Comment;SortBy=Key")]
        public string Mode { get; set; }

        public Hashtable GetOptions(string dropdownName)
        {
            Hashtable result = new Hashtable();
            switch (dropdownName)
            {
                case "Data integration activity":
                    {
                        // Job files live under the current files folder, so the listing follows
                        // whichever folder FilesAndFolders reports.
                        string _activitiesFolderPath = Context.Current.Server.MapPath("/Files/" + FilesAndFolders.GetFilesFolderName() + "/Integration/jobs");
                        string _providerFullName = typeof(ODataProvider).FullName;
                        foreach (string byName in GetActivitiesList())
                        {
                            string text = File.ReadAllText(_activitiesFolderPath + "/" + byName + ".xml");
                            // A plain text match on the destination attribute, so a job is listed
                            // only if its XML spells the provider's full type name exactly this
                            // way.
                            if (text.Contains("destination type=\"" + _providerFullName + "\""))
                            {
                                string value = XElement.Parse(text).Descendants("Description").FirstOrDefault().Value ?? "";
                                // The value "name|description" feeds the editor's
                                // columns=Name|Description setting, split on the pipe.
                                result.Add(byName, byName + "|" + value);
                            }
                        }
                        break;
                    }
                case "Mode":
                    // Each value is "Description | Comment" to match this drop-down's columns
                    // setting; the keys are the strings ImportData switches on.
                    result.Add("FullReplication", "Full replication | This mode gets all records and deletes nothing. This option should only run once.");
                    result.Add("DeltaReplication", "Delta replication | This mode filters records on date, whenever possible, and it only acts on new or updated records. It never deletes.");
                    result.Add("Delete", "Delete | This mode compares primary keys between records in endpoint and in Norrovia. Records missing in endpoint are deleted in Norrovia.");
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns null when the task is not found, has never run (runtime not past MinDate), or
        /// last ended in Error, which makes delta mode refuse to run.
        /// </summary>
        private DateTime? GetLastRunDate()
        {
            Norrovia.Scheduling.Task taskByName = Norrovia.Scheduling.Task.GetTaskByName(ScheduledTaskName);
            if (taskByName != null && taskByName.PreviousRuntime > Norrovia.Scheduling.Consts.MinDate && taskByName.LastRunState != Norrovia.Scheduling.TaskLastRunState.Error)
            {
                return taskByName.PreviousRuntime;
            }
            return null;
        }

        public override bool Run()
        {
            SetupLogging();
            bool success = true;
            // Starts true so that an exception thrown before or inside ImportData leaves it true
            // and is reported only through errorMessage.
            bool result = true;
            string dataLogFileFullPath = "";
            string errorMessage = "";
            string warningMessage = null;
            try
            {
                CheckAccessToDataIntegrationModule();
                // Semicolons in the activity name become "--", then a timestamp is appended; for
                // "A;B" the name starts "A--B" and ends with the time to seven trimmed fractional
                // digits and ".log".
                string dataLogFileName = Activity.Replace(";", "--") + DateTime.Now.ToString("yyyyMMdd-HHmmssFFFFFFF") + ".log";
                dataLogFileFullPath = Context.Current.Server.MapPath("/Files/System/Log/DataIntegration/" + dataLogFileName);
                if (!string.IsNullOrEmpty(Activity))
                {
                    // The job reads its definition from the activity XML and gets only the log
                    // file name, not the full path.
                    Job job = new Job(Context.Current.Server.MapPath("/Files/" + FilesAndFolders.GetFilesFolderName() + "/Integration/jobs/") + Activity + ".xml", Path.GetFileName(dataLogFileFullPath));
                    result = ImportData(job, dataLogFileFullPath, ref warningMessage);
                }
                else
                {
                    Logger.Log("no Data Import activity found, no data imported");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are turned into a message here, so Run reports failure by return
                // value and mail rather than by throwing.
                errorMessage = ex.Message;
            }
            finally
            {
                success = (result && string.IsNullOrEmpty(errorMessage));
                // result is false only when ImportData returned false, so this error mail and the
                // errorMessage mail below are not both sent for one run.
                if (!result)
                {
                    string text = (!string.IsNullOrEmpty(errorMessage)) ? errorMessage : warningMessage;
                    if (File.Exists(dataLogFileFullPath))
                    {
                        // When the data log exists, its whole contents replace the shorter
                        // message, so the mail carries every logged error.
                        text = File.ReadAllText(dataLogFileFullPath, Encoding.UTF8);
                    }
                    SendMail(text, MessageType.Error);
                }
                if (success)
                {
                    if (!string.IsNullOrEmpty(warningMessage))
                    {
                        SendMail("Warning: " + warningMessage + ". Scheduled task completed.", MessageType.Information);
                    }
                    else
                    {
                        SendMail("Scheduled task completed successfully.");
                    }
                }
                else if (errorMessage != "")
                {
                    SendMail(errorMessage, MessageType.Error);
                }
                // The data log is copied into the task log after every run, whatever the outcome.
                AddFileContentToLog(new List<string>
                {
                    dataLogFileFullPath
                });
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    Logger.Log(errorMessage);
                }
            }
            WriteTaskResultToLog(success);
            return success;
        }

        private bool ImportData(Job job, string dataLogFileFullPath, ref string warningMessage)
        {
            bool result = false;
            if (job.Source != null && job.Destination != null)
            {
                if (job.Destination is ODataProvider)
                {
                    ODataProvider oDataProvider = job.Destination as ODataProvider;
                    // Reset first so that only delta mode filters by date; the full and delete
                    // modes use MinValue.
                    oDataProvider.LastDateModified = DateTime.MinValue;
                    DateTime? lastRunDate = GetLastRunDate();
                    try
                    {
                        // For "Delete" or any other value, DeleteMissingRows keeps whatever the
                        // job definition set.
                        switch (Mode)
                        {
                            case "FullReplication":
                                oDataProvider.DeleteMissingRows = false;
                                break;
                            case "DeltaReplication":
                                if (lastRunDate.HasValue)
                                {
                                    oDataProvider.LastDateModified = lastRunDate.Value;
                                    oDataProvider.DeleteMissingRows = false;
                                }
                                else
                                {
                                    // Thrown inside the try, so it is written to the data log
                                    // below and result stays false, which makes Run mail that log.
                                    throw new Exception($"This job ({job.Name}) is canceled. It looks like Full replication was never run.");
                                }
                                break;
                            case "Delete":
                                break;
                        }
                        job.Destination = oDataProvider;
                        result = job.Run();
                    }
                    catch (Exception ex)
                    {
                        // Errors from the run go to the data log instead of propagating, and
                        // result keeps its false value.
                        TextFileHelper.WriteTextFile(string.Format("{0}: Error occured: {1}{2}", DateTime.Now.ToString(), ex.Message, Environment.NewLine), dataLogFileFullPath, append: true);
                    }
                    // Sent after every run attempt of an OData job, with !result and the log path.
                    NotificationManager.Notify("DWN_INTEGRATION_JOBFINISHED", new JobFinishedIntegrationArgs(!result, dataLogFileFullPath, job));
                }
                else
                {
                    // Thrown out to Run's catch, so it becomes errorMessage rather than a log
                    // entry.
                    throw new Exception($"Destination Provider in the '{job.Name}' activity is not OdataProvider");
                }
            }
            else
            {
                throw new Exception("Data job creation failed.");
            }
            return result;
        }

        /// <summary>
        /// Hides "dummy section" whenever either drop-down changes, whatever option was picked.
        /// </summary>
        public List<string> GetParametersToHide(string dropdownName, string optionKey)
        {
            List<string> list = new List<string>();
            if (dropdownName == "Mode" || dropdownName == "Data integration activity")
            {
                list.Add("dummy section");
            }
            return list;
        }

        public List<string> GetSectionsToHide(string dropdownName, string optionKey)
        {
            // No section is ever hidden by a drop-down choice.
            return new List<string>();
        }
    }
}
