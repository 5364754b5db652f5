namespace Renraro.Jobs
{
    /// <summary>Test job: logs a line every LogEveryXSeconds until StopAfterYSecs have passed.</summary>
    public class JobAction_TestJob_LogsEveryXSecondsInYSeconds : JobAction_Base
    {
        public JobAction_TestJob_LogsEveryXSecondsInYSeconds() : base(JobActionType.Test_LogEverySecond)
        {
        }

        public int? LogEveryXSeconds { get; set; }

        public int? StopAfterYSecs { get; set; }

        public CancellationHandling? CancellationHandling { get; set; }
    }
}
