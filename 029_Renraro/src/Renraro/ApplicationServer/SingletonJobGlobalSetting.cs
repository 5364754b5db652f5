/*
 * Keeps a single shared copy of the job global settings behind a lock, for threads that read
 * individual values. SetJobGlobalSetting must run before any getter, or the getter throws. Each
 * getter checks initialization and reads its value under the same lock as the setter, so a read
 * never interleaves with a replacement.
 */
using Renraro.Jobs;
using System.Diagnostics;

namespace Renraro.ApplicationServer
{
    public class SingletonJobGlobalSetting
    {
        JobGlobalSetting? jobGlobalSetting = null;

        object locker = new object();

        private SingletonJobGlobalSetting() { }

        /// <summary>
        /// Created once by the static initializer; the private constructor makes this the only
        /// instance.
        /// </summary>
        internal static SingletonJobGlobalSetting Instance { get; } = new SingletonJobGlobalSetting();

        public void SetJobGlobalSetting(JobGlobalSetting jobGlobalSetting)
        {
            lock (locker)
            {
                // Stores the result of CloneJobGlobalSetting rather than the argument, so later
                // reads do not go through the caller's object.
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

        private void testInitialized()
        {
            if (jobGlobalSetting == null)
            {
                // Frame 1 is the getter that called this check, so the message names, by its
                // getter method name, the property that was read too early.
                var method = new StackTrace().GetFrame(1).GetMethod().Name;

                throw new JobApplicationServerException($"JobGlobalSetting not initialized before trying to read setting (Method called was {method})!");
            }
        }
    }
}
