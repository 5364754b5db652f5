// Stand-in for the Norrovia host API: arguments of the "job finished" notification.
using Norrovia.Extensibility.Notifications;

namespace Norrovia.DataIntegration.Integration.Notifications.Integration
{
    public class JobFinishedIntegrationArgs : NotificationArgs
    {
        public JobFinishedIntegrationArgs(bool failed, string logFile, Job job)
        {
            Failed = failed;
            LogFile = logFile;
            Job = job;
        }

        public bool Failed { get; }

        public string LogFile { get; }

        public Job Job { get; }
    }
}
