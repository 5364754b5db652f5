namespace Renraro.JobsUtil
{
    /// <summary>
    /// Why a task is cancelled: the server shuts down (the default), or a stop was asked for one job.
    /// </summary>
    public enum CancellationType
    {
        ShutDown = 0,
        StopSpecificJob = 1
    }
}
