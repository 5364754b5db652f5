namespace Renraro
{
    /// <summary>
    /// Where a job stands. It sits in the Renraro namespace so that files using both Renraro.Jobs and
    /// Renraro.Model (which has an older JobStatus for its own views) bind to this one.
    /// </summary>
    public enum JobStatus
    {
        Waiting = 10,
        Running = 20,
        Succeed = 30,
        Failed = 40
    }
}
