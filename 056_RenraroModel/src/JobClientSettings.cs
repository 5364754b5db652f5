/*
 * Holds job viewer preferences, each initialised from JobSettingsDefaults. IsEmpty reports whether
 * all six preferences still equal those defaults. The defaults are get-only static properties, so
 * the starting values and the IsEmpty reference cannot drift apart at runtime.
 */
namespace Renraro.Model
{
    public class JobClientSettings
    {
        public bool EnableAutoRefreshWhenOpeningJobViewer { get; set; } = JobSettingsDefaults.DefaultEnableAutoRefreshWhenOpeningJobViewer;
        /// <summary>
        /// Starts at 5; the unit is set by the code that reads it.
        /// </summary>
        public int TimeBetweenJobsAreRefreshedFromDatabase { get; set; } = JobSettingsDefaults.DefaultTimeBetweenJobsAreRefreshedFromDatabase;
        public ShowWhichAlerts ShowWhichAlerts { get; set; } = JobSettingsDefaults.DefaultShowWhichAlerts;
        public DialogViewMode DialogViewMode { get; set; } = JobSettingsDefaults.DefaultDialogViewMode;
        public bool ShowLogWhenOpeningJobViewer { get; set; } = JobSettingsDefaults.DefaultShowLogWhenOpeningJobViewer;
        public bool AutomaticallyDownload { get; set; } = JobSettingsDefaults.DefaultAutomaticallyDownload;

        public bool IsEmpty()
        {
            // Any single difference makes this false. For example, AutomaticallyDownload set to
            // false does so even if the other five are unchanged.
            return TimeBetweenJobsAreRefreshedFromDatabase == JobSettingsDefaults.DefaultTimeBetweenJobsAreRefreshedFromDatabase &&
                EnableAutoRefreshWhenOpeningJobViewer == JobSettingsDefaults.DefaultEnableAutoRefreshWhenOpeningJobViewer &&
                DialogViewMode == JobSettingsDefaults.DefaultDialogViewMode &&
                ShowWhichAlerts == JobSettingsDefaults.DefaultShowWhichAlerts &&
                ShowLogWhenOpeningJobViewer == JobSettingsDefaults.DefaultShowLogWhenOpeningJobViewer &&
                AutomaticallyDownload == JobSettingsDefaults.DefaultAutomaticallyDownload;
        }
    }

    public static class JobSettingsDefaults
    {
        /// <summary>
        /// Get-only, so each default is fixed once by its initialiser.
        /// </summary>
        public static int DefaultTimeBetweenJobsAreRefreshedFromDatabase { get; } = 5;
        public static bool DefaultEnableAutoRefreshWhenOpeningJobViewer { get; } = true;
        public static ShowWhichAlerts DefaultShowWhichAlerts { get; } = ShowWhichAlerts.OnlyShowStartAndCompleted;
        public static DialogViewMode DefaultDialogViewMode { get; } = DialogViewMode.Condensed;
        public static bool DefaultShowLogWhenOpeningJobViewer { get; } = false;
        public static bool DefaultAutomaticallyDownload { get; } = true;
    }
}
