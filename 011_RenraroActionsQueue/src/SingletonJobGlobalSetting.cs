/*
 * Holds one process-wide copy of the job global settings behind a lock. SetJobGlobalSetting must
 * run before any getter. Each getter takes the same lock, throws if no copy is set, and otherwise
 * returns one value from GlobalSettingValue.
 */
using System;

namespace Renraro.ActionsQueue
{
    public class SingletonJobGlobalSetting
    {
        /// <summary>
        /// The static initializer creates the single instance once, and the private constructor
        /// stops other instances from being made.
        /// </summary>
        public static SingletonJobGlobalSetting Instance { get; } = new SingletonJobGlobalSetting();

        ///////////////////////////////////////////////////////////////////////////Fields

        private Jobs.JobGlobalSetting jobGlobalSetting;

        ///////////////////////////////////////////////////////////////////////////Fields

        private object locker = new object();

        ///////////////////////////////////////////////////////////////////////////Construction

        private SingletonJobGlobalSetting()
        {
        }

        ///////////////////////////////////////////////////////////////////////////Setters and getters

        public void SetJobGlobalSetting(Jobs.JobGlobalSetting jobGlobalSetting)
        {
            lock (locker)
            {
                // Stores the CloneJobGlobalSetting result, not the argument itself; a null
                // argument throws here before anything is stored.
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

        public Jobs.LogLevel Log_MasterLogLevel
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
                    // Returns the Log_DeleteCompletedJobsAfter value.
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
                // Frame 1 is the calling getter, so the message names its accessor, for example
                // get_Main_DelayBeforeNextIteration.
                String callerName = new System.Diagnostics.StackTrace().GetFrame(1).GetMethod().Name;
                throw new Jobs.JobApplicationServerException("JobGlobalSetting not initialized before trying to read setting (Method called was " + callerName + ")!");
            }
        }
    }
}
