namespace Renraro.Jobs
{
    /// <summary>
    /// How a job is retried: RetryAttemptsIfFailed more attempts, RetryAfterXSeconds apart.
    /// </summary>
    public class JobSettings
    {
        public int RetryAttemptsIfFailed { get; set; }

        public int RetryAfterXSeconds { get; set; }

        public JobSettings CloneJobSettings()
        {
            return (JobSettings)MemberwiseClone();
        }
    }
}
