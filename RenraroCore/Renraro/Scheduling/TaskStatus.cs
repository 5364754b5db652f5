namespace Renraro.Scheduling
{
    /// <summary>
    /// Whether a scheduled task is running now or idle.
    /// </summary>
    public enum TaskStatus
    {
        Idle = 0,
        Running = 1
    }
}
