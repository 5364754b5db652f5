using System;

namespace Renraro.Scheduling
{
    /// <summary>
    /// The scheduler's loops, as flags (pings and settings refreshes are tracked per loop).
    /// </summary>
    [Flags]
    public enum SchedulerTaskType
    {
        None = 0,
        Runner = 1,
        Queue = 2,
        WebRequest = 4,
        RefreshTask = 8,
        SchedulerTask = 16,
        LogFlushTask = 32,
        All = Runner | Queue | WebRequest | RefreshTask | SchedulerTask | LogFlushTask,
    }
}
