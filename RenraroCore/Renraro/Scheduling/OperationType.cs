namespace Renraro.Scheduling
{
    /// <summary>
    /// What a queued task operation asks the scheduler to do. The client API's names (Start, Stop,
    /// Create, Update, Delete) are the scheduler's operations under other names: a created, changed
    /// or deleted task makes the scheduler reload its tasks.
    /// </summary>
    public enum OperationType
    {
        None = 0,
        StartTask = 1,
        StopTask = 2,
        DisableTask = 3,
        EnableTask = 4,
        RescheduleTask = 5,
        RefreshGlobalSetting = 6,
        ClearAllPings = 7,

        Start = StartTask,
        Stop = StopTask,
        Create = RescheduleTask,
        Update = RescheduleTask,
        Delete = RescheduleTask,
    }
}
