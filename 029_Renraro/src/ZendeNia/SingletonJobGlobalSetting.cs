/*
 * Keeps one process-wide copy of the job global setting and serves its values under a lock.
 * SetJobGlobalSetting stores a clone, so later changes to the caller's object are not seen. Each
 * getter checks that a setting was stored and reads it inside the same lock, and reading any value
 * before the first set throws.
 */
using System.Diagnostics;
using Renraro.Jobs;

namespace ZendeNia
{
    public class SingletonJobGlobalSetting
    {
        /// <summary>
        /// The private constructor makes this the only instance.
        /// </summary>
        internal static SingletonJobGlobalSetting Instance { get; } = new SingletonJobGlobalSetting();

        private JobGlobalSetting jobGlobalSetting;
        private object locker = new object();

        private SingletonJobGlobalSetting() { }

        public void SetJobGlobalSetting(JobGlobalSetting jobGlobalSetting)
        {
            lock (locker)
            {
                // A later call replaces the stored clone as a whole.
                this.jobGlobalSetting = jobGlobalSetting.CloneJobGlobalSetting();
            }
        }

        public int Main_DelayBeforeNextIteration
        {
            get
            {
                lock (locker)
                {
                    testInitialized();
                    return jobGlobalSetting.GlobalSettingValue.Main_DelayBeforeNextIteration;
                }
            }
        }

        public LogLevel Log_MasterLogLevel
        {
            get
            {
                lock (locker)
                {
                    testInitialized();
                    return jobGlobalSetting.GlobalSettingValue.Log_MasterLogLevel;
                }
            }
        }

        public int Log_DeleteLogEntriesAfter
        {
            get
            {
                lock (locker)
                {
                    testInitialized();
                    return jobGlobalSetting.GlobalSettingValue.Log_DeleteCompletedJobsAfter;
                }
            }
        }

        public int Log_TimeBetweenFlushLogToDatabase
        {
            get
            {
                lock (locker)
                {
                    testInitialized();
                    return jobGlobalSetting.GlobalSettingValue.Log_TimeBetweenFlushLogToDatabase;
                }
            }
        }

        /// <summary>
        /// Every getter calls this inside its lock. GetFrame(1) is the caller, so reading
        /// Log_MasterLogLevel too early puts get_Log_MasterLogLevel in the message.
        /// </summary>
        private void testInitialized()
        {
            if (this.jobGlobalSetting == null)
            {
                string callingMethodSignature = new StackTrace().GetFrame(1).GetMethod().Name;
                throw new JobApplicationServerException("JobGlobalSetting not initialized before trying to read setting (Method called was " + callingMethodSignature + ")!");
            }
        }
    }
}
