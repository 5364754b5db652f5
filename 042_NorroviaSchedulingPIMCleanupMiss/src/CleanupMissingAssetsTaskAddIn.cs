/*
 * Deletes product detail records whose stored file paths point into a chosen folder of the file
 * area but no longer match a file on disk. Install registers the task once, using IsInstalled to
 * check for a ScheduledTask row with this type's name. It starts the Windows scheduler only when
 * that save makes it the first active task, passing credentials from hosting impersonation or the
 * session. Run gathers the folder's files into a case-insensitive set, then walks every detail
 * value and deletes those under the folder that are missing from the set. It logs each deletion to
 * a dated file and the total to the system log.
 */
using Norrovia.Core;
using Norrovia.Data;
using Norrovia.Ecommerce.Services;
using Norrovia.Environment;
using Norrovia.Extensibility.AddIns;
using Norrovia.Extensibility.Editors;
using Norrovia.Logging;
using Norrovia.Security;
using System;
using System.Collections.Generic;
using System.IO;

namespace Norrovia.Scheduling.PIM.CleanupMissingAssetsAddIn
{
    [AddInName("Extensibility.ScheduledTaskAddins.CleanupMissingAssetsTaskAddIn"), AddInUseParameterOrdering(true), AddInLabel("Cleanup missing digital assets."), AddInDescription("Remove digital assets from database according to whether they exist in file area."), AddInIgnore(false), AddInUseParameterGrouping(true)]
    public class CleanupMissingAssetsTaskAddIn : BaseScheduledTaskAddIn
    {
        /// <summary>
        /// Install task name
        /// </summary>
        public const string TaskName = "Cleanup missing assets";

        /// <summary>
        /// Run puts this default back when the value is blank, and turns any value into a
        /// "/Files/..." location.
        /// </summary>
        [AddInParameter("Digital assets location"), AddInParameterEditor(typeof(FolderSelectEditor), "htmlClass=NewUIinput;")]
        public string DigitalAssetsLocations { get; set; } = "/Files/Images";

        /// <summary>
        /// This controls both which files are listed from disk and which detail values are checked
        /// against them.
        /// </summary>
        [AddInLabel("Search including sub folders"), AddInParameter("SearchSubFolders"), AddInParameterEditor(typeof(YesNoParameterEditor), "inputClass=inputControl")]

        public bool SearchSubFolders { get; set; }

        public static bool IsInstalled()
        {
            // The type's full name is formatted into the query. The cast on the next line expects
            // the scalar to come back as an int.
            object o = Database.ExecuteScalar(CommandBuilder.Create("SELECT COUNT(TaskID) AS resCount FROM ScheduledTask WHERE TaskAssembly = '{0}'", typeof(CleanupMissingAssetsTaskAddIn).FullName));
            return o != null && (int)o > 0;
        }

        /// <summary>
        /// Hosting impersonation credentials take precedence over the session value. The result is
        /// null when neither exists, and each read repeats the lookup.
        /// </summary>
        private static ImpersonationCredentials Credentials
        {
            get {
                ImpersonationCredentials value = null;
                if (Impersonation.HostingImpersonateCredentials() != null)
                {
                    value = Impersonation.HostingImpersonateCredentials();
                } else if(Context.Current != null && Context.Current.Session != null && Context.Current.Session[ "ScheduledTasksManagement.Impersonation.Credentials" ] != null)
                {
                    value = (ImpersonationCredentials)Context.Current.Session["ScheduledTasksManagement.Impersonation.Credentials"];
                }
                return value;
            }
        }

        private static bool StartWindowsScheduler()
        {
            // Any failure is turned into false instead of an exception, and Install does not look
            // at the result.
            try
            {
                string impersonationUsername = null;
                string impersonationPassword = null;
                string impersonationDomain = null;

                if (Credentials != null)
                {
                    impersonationUsername = Credentials.UserName;
                    impersonationPassword = Credentials.Password;
                    impersonationDomain = Credentials.Domain;
                }

                WindowsScheduler.EnsureSchedulerIsRunning(impersonationUsername, impersonationPassword, impersonationDomain);
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Install
        /// </summary>
        public static void Install()
        {
            // Without this guard, repeated Install calls would save duplicate ScheduledTask rows
            // for the same type.
            if(!IsInstalled())
            {
                int activeTasksCount = Task.GetActiveTasksCount();
                Task task = new Task() { Name = TaskName, Target = string.Empty, Minute = 1440, Begin = DateTime.Now,
                    Assembly = typeof(CleanupMissingAssetsTaskAddIn).FullName, Activation = ActivationVariant.OnSystemStartup,
                    AddInSettings = string.Empty, End = Consts.MaxDate
                };

                task.Save();

                int newActiveTasksCount = Task.GetActiveTasksCount();
                // No start is attempted unless this save took the active count from zero to one.
                if(activeTasksCount == 0 && newActiveTasksCount == 1)
                {
                    StartWindowsScheduler();
                }
            }
        }

        public override bool Run()
        {
            var fileLogger = LogManager.Current.GetLogger("ScheduledTasks", $"CleanupMissingAssetsTaskAddIn{DateTime.Now.ToString("dd-MM-yyyy")}.log");
            var systemLogger = LogManager.System.GetLogger("ScheduledTasks");
            // This physical root is replaced by "/Files" when the found file paths are rebuilt.
            string fileAreaPath = SystemInformation.MapPath("/Files");
            // Without subfolders, details pointing into subfolders are skipped below, so they are
            // left untouched.
            var searchOption = SearchSubFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            var filesFromFileArea = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // A blank setting is replaced by the default and written back to the property.
            if (string.IsNullOrWhiteSpace(DigitalAssetsLocations))
            {
                DigitalAssetsLocations = "/Files/Images";
            }

            // The location is always rooted under "/Files"; a leading slash is trimmed first, so
            // "/Images" and "Images" both give "/Files/Images".
            // A location that already begins with "Files/" is not prefixed again.
            string trimmedLocation = DigitalAssetsLocations.TrimStart('/');
            string internalDigitalAssetsLocations = "/Files/" + (trimmedLocation.StartsWith("Files/", StringComparison.OrdinalIgnoreCase) ? trimmedLocation.Substring("Files/".Length) : trimmedLocation);
            string digitalAssetsFileDirectory = SystemInformation.MapPath(internalDigitalAssetsLocations);

            // When the folder does not exist the set stays empty, so every detail value that
            // passes the prefix test below is deleted.
            if (Directory.Exists(digitalAssetsFileDirectory))
            {
                var allImages = Directory.GetFiles(digitalAssetsFileDirectory, "*", searchOption);
                foreach (string fullPath in allImages)
                {
                    // Paths are rebuilt in the "/Files/..." form with forward slashes so they
                    // compare directly with stored detail values; the comparison ignores
                    // letter case, matching the file system.
                    string findedImage = fullPath.Replace(fileAreaPath, "/Files").Replace("\\", "/");
                    filesFromFileArea.Add(findedImage);
                }
            }

            // All detail values are read before the loop, and deletions happen one at a time as
            // they are found.
            var allDetails = Details.GetAllValues();

            long missingDetailsCount = 0;

            // The prefix ends in exactly one slash. For example, "/Files/Images" gives
            // "/Files/Images/", so a value such as "/Files/ImagesOld/x.jpg" is not matched.
            string locationPrefix = internalDigitalAssetsLocations.TrimEnd('/') + "/";

            foreach (var detail in allDetails)
            {
                // With prefix "/Files/Images/", the value "/Files/Images/a.jpg" has no slash after
                // the prefix and always qualifies. "/Files/Images/sub/b.jpg" qualifies only when
                // SearchSubFolders is set. This prefix test is case-sensitive, while the set
                // lookup ignores case.
                bool directoryFound = detail.Value.StartsWith(locationPrefix) && (SearchSubFolders || detail.Value.IndexOf('/', locationPrefix.Length) < 0);

                if (directoryFound && !filesFromFileArea.Contains(detail.Value))
                {
                    // The detail's ids are written before the row is deleted, so the log keeps
                    // them.
                    fileLogger.Log($"deleted detail {detail.Value}({detail.Id}; productid : {detail.ProductId}, languageid : {detail.LanguageId}, variantid : {detail.VariantId})");
                    Details.Delete(detail.Id);
                    missingDetailsCount++;
                }
            }

            // This warning is written on every run, even when the count is zero, and Run always
            // returns true.
            systemLogger.Warn($"CleanupMissingAssetsTaskAddIn deleted missing {missingDetailsCount} details, see Logs/ScheduledTasks/CleanupMissingAssetsTaskAddIn{DateTime.Now.ToString("dd-MM-yyyy")}.log for more info.");

            return true;
        }
    }
}
