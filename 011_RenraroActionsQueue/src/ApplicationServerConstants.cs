/*
 * Fixed timing intervals and batch sizes for the queue's background work. They are public static
 * fields rather than constants or readonly fields, so any code in the process can read them or
 * reassign them at run time.
 */
using System;

namespace Renraro.ActionsQueue
{
    public static class ApplicationServerConstants
    {
        public static TimeSpan
            TimeBetweenMaintenanceTaskIteration =
                TimeSpan.FromMilliseconds(500);

        public static TimeSpan TimeBetweenAliveMarks =
            TimeSpan.FromSeconds(1);

        public static TimeSpan TimeBetweenLogFlush =
            TimeSpan.FromSeconds(1);

        public static TimeSpan TimeBetweenRefreshGlobalSetting =
            TimeSpan.FromSeconds(1);

        /// <summary>
        /// Clean-up runs hourly, far less often than the one-second and half-second intervals
        /// above.
        /// </summary>
        public static TimeSpan TimeBetweenCleanUp =
            TimeSpan.FromHours(1);

        /// <summary>
        /// The three chunk sizes are all 1000 and can be changed independently of each other.
        /// </summary>
        public static int CleanUpJobsChunkSize = 1000;

        public static int CleanUpLogEntriesChunkSize = 1000;

        public static int CleanUpCompletedJobOperationsChunkSize = 1000;
    }
}
