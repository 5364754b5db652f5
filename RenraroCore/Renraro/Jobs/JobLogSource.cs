namespace Renraro.Jobs
{
    /// <summary>
    /// Which part of the Application Server wrote a job log entry.
    /// </summary>
    public enum JobLogSource
    {
        MainTask = 1,
        MaintenanceTask = 2,
        WorkerTask = 3
    }
}
