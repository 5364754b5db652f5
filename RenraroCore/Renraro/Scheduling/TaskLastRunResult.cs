namespace Renraro.Scheduling
{
    public enum TaskLastRunResult
    {
        Succeeded = 0,
        Failed = 1,
        CompletedWithWarning = 2,
    }
}
