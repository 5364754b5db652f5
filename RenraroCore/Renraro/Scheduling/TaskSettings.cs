namespace Renraro.Scheduling
{
    public class TaskSettings
    {
        public int RetryAttemptsIfFailed { get; set; }
        public int RetryAfterXSeconds { get; set; }

        public static TaskSettings CreateSettings(int retryAttemptsIfFailed, int retryAfterXSeconds)
        {
            return new TaskSettings { RetryAttemptsIfFailed = retryAttemptsIfFailed, RetryAfterXSeconds = retryAfterXSeconds };
        }
    }
}
