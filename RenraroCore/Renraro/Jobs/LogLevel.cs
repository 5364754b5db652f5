namespace Renraro.Jobs
{
    /// <summary>
    /// Severity of a job log entry; an entry is kept when its level is at or above the master log
    /// level. Info/Information and Detail/Verbose are two names for one level.
    /// </summary>
    public enum LogLevel
    {
        Debug = 10,
        Detail = 20,
        Verbose = 20,
        Info = 30,
        Information = 30,
        Warning = 40,
        Error = 50,
        None = 100
    }
}
