namespace Renraro.JobsUtil
{
    /// <summary>
    /// Whether cancelling all tasks also waits for them to stop.
    /// </summary>
    public enum WaitKind
    {
        DoNotWait,
        WaitForTasksToStop,
        WaitOnlyUntilTimeout
    }
}
