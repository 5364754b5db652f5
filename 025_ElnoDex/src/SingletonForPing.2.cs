/*
 * Keeps a lock-guarded set of SchedulerTaskType flags shared through Instance. The set starts as
 * All; Clear empties it and SetFlag adds bits. IsFlagClear(x) is true only when none of x's bits
 * are set, so it stays true after Clear until SetFlag(x) is called.
 */
using Renraro.Scheduling;

namespace ElnoDex
{
    class SingletonForPing
    {
        object locker = new object();
        public SingletonForPing()
        { }

        static public SingletonForPing Instance { get; } = new SingletonForPing();

        private SchedulerTaskType schedulerTaskType = SchedulerTaskType.All;

        public void Clear()
        {
            lock (locker)
            {
                this.schedulerTaskType = SchedulerTaskType.None;
            }
        }

        public bool IsFlagClear(SchedulerTaskType schedulerTaskType)
        {
            lock (locker)
            {
                bool result = (this.schedulerTaskType & schedulerTaskType) == SchedulerTaskType.None;
                return result;
            }
        }

        public void SetFlag(SchedulerTaskType schedulerTaskType)
        {
            lock (locker)
            {
                this.schedulerTaskType |= schedulerTaskType;
            }
        }


    }
}
