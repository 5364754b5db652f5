namespace Renraro.Jobs
{
    /// <summary>Test job: fails after FailsAfterXSeconds, but only in the first OnlyFailFirstYAttempts attempts.</summary>
    public class JobAction_TestJob_FailsAfterXSec : JobAction_Base
    {
        public JobAction_TestJob_FailsAfterXSec() : base(JobActionType.Test_FailAfterXSec_OnlyFirstYAttempts)
        {
        }

        public int? FailsAfterXSeconds { get; set; }

        public int? OnlyFailFirstYAttempts { get; set; }
    }
}
