/*
 * Sends one blocking GET request to the configured Url each time the scheduled task runs and logs
 * the response status to a per-run log file. Run calls SetupLogging first because both the success
 * path and the error path write through Logger.
 */
using System;
using System.Net.Http;
using System.Threading;
using Norrovia.Extensibility.AddIns;
using Norrovia.Extensibility.Editors;
using Norrovia.Logging;
using Norrovia.Scheduling;

namespace Norrovia.Scheduling.UrlAddIn
{
    [AddInName("Norrovia.Scheduling.UrlAddIn.UrlAddIn"), AddInLabel("Send request to the URL"), AddInDescription("Send a GET request to the specified Url"), AddInIgnore(false)]
    public class UrlAddIn : BaseScheduledTaskAddIn
    {
        private ILogger Logger;

        [AddInParameter("Url"), AddInParameterEditor(typeof(TextParameterEditor), "inputClass=NewUIinput;infoText=Required;")]
        public string Url { get; set; }

        public override bool Run()
        {
            bool success = false;
            SetupLogging();

            try
            {
                using (var handler = new HttpClientHandler())
                using (var client = new HttpClient(handler))
                {
                    // Timeout.Infinite is -1, so the request waits with no time limit.
                    client.Timeout = TimeSpan.FromMilliseconds(Timeout.Infinite);
                    // Reading Result blocks the thread until the response arrives, and any failure
                    // surfaces wrapped in an AggregateException.
                    using (HttpResponseMessage response = client.GetAsync(Url).Result)
                    {
                        // Any response counts as success, so a 404 or 500 status still makes Run
                        // return true.
                        success = true;
                        var text = String.Format("HTTP status code: {0}", response.StatusCode);
                        Logger.Info(text);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(String.Format("Exception sending request: {0}", ex));
                throw ex;
            }

            return success;
        }

        private void SetupLogging()
        {
            string taskName = "empty.log";
            if (!string.IsNullOrEmpty(ScheduledTaskName))
            {
                // Semicolons become "--" before the name is made file-safe, and the timestamp
                // suffix keeps runs of the same task in separate files.
                taskName = Task.MakeSafeFileName(ScheduledTaskName.Replace(";", "--")) + DateTime.Now.ToString("yyyyMMdd-HHmmssFFFFFFF") + ".log";
            }
            Logger = LogManager.Current.GetLogger("ScheduledTasks", taskName);
        }
    }
}
