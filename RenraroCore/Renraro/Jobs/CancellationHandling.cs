namespace Renraro.Jobs
{
    /// <summary>
    /// Whether a test job may be stopped while it runs.
    /// </summary>
    public enum CancellationHandling
    {
        CanBeCanceled,
        CanNotBeCanceled
    }
}
