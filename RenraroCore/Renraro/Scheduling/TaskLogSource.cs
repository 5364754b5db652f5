namespace Renraro.Scheduling
{
    /// <summary>
    /// Which part of the scheduler wrote a log entry.
    /// </summary>
    public enum TaskLogSource
    {
        Worker = 1,
        Scheduler = 2,
        RefreshTask = 3,
        FlushLogTask = 4,
    }
}
