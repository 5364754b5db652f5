namespace Renraro.Jobs
{
    /// <summary>
    /// Called for every entry written to a job log proxy, with the proxy's master log level.
    /// </summary>
    public delegate void DoLogEntry(JobLogEntry jobLogEntry, LogLevel logLevel);
}
