namespace Renraro.Scheduling
{
    public enum TaskGlobalSettingType
    {
        LogLevel,
        SleepDurationInMillisecondsForSchedulerTask,
        LogFlushInterval,
        MaxDaysKeepLog,
    }
}
