/*
 * Holds the latest task global setting, shared through Instance, and hands it out once per refresh
 * to each SchedulerTaskType caller. MarkRefreshAsNeeded raises a flag that IsRefreshNeeded
 * reports. RefreshGlobalTaskSettings stores the CloneTaskGlobalSetting result, clears the flag and
 * forgets who has read the setting. TryGetTaskGlobalSetting then gives each caller type one copy
 * and records its bit, so a second call by the same type returns false until the next refresh. All
 * state is read and written under one lock.
 */
using Renraro.Scheduling;

namespace ElnoDex
{
    public class SingletonForTaskGlobalSetting
    {
        object locker = new object();
        public SingletonForTaskGlobalSetting()
        { }

        static public SingletonForTaskGlobalSetting Instance { get; } = new SingletonForTaskGlobalSetting();

        private bool refreshNeedDetected;

        private SchedulerTaskType thoseWhoRefreshedToCurrent;

        private TaskGlobalSetting currentTaskGlobalSetting;

        /// <summary>
        /// Resets to the starting state: a refresh is needed and no setting is stored, so
        /// IsTaskGlobalInfoFetchedFirstTime stays false until the first refresh.
        /// </summary>
        public void Initialize()
        {
            lock (locker)
            {
                this.refreshNeedDetected = true;
                this.thoseWhoRefreshedToCurrent = SchedulerTaskType.None;
                this.currentTaskGlobalSetting = null;
            }
        }

        public void MarkRefreshAsNeeded()
        {
            lock (locker)
            {
                this.refreshNeedDetected = true;
            }
        }

        public bool IsRefreshNeeded
        {
            get
            {
                lock (locker)
                {
                    return this.refreshNeedDetected;
                }
            }
        }

        public void RefreshGlobalTaskSettings(TaskGlobalSetting taskGlobalSetting)
        {
            lock (locker)
            {
                this.refreshNeedDetected = false;
                this.thoseWhoRefreshedToCurrent = SchedulerTaskType.None;
                this.currentTaskGlobalSetting = taskGlobalSetting.CloneTaskGlobalSetting();
            }
        }

        public bool IsTaskGlobalInfoFetchedFirstTime
        {
            get
            {
                lock (locker)
                {
                    return (this.currentTaskGlobalSetting != null);
                }
            }
        }

        public bool TryGetTaskGlobalSetting(SchedulerTaskType schedulerTaskType, out TaskGlobalSetting taskGlobalSetting)
        {
            lock (locker)
            {
                // A None argument has no bits, so it never matches and always receives a copy.
                if ((this.thoseWhoRefreshedToCurrent & schedulerTaskType) > 0)
                {
                    taskGlobalSetting = null;
                    return false;
                }

                taskGlobalSetting = this.currentTaskGlobalSetting.CloneTaskGlobalSetting();
                this.thoseWhoRefreshedToCurrent |= schedulerTaskType;

                return true;
            }
        }
    }
}
