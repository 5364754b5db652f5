namespace Renraro.Jobs
{
    /// <summary>Test job: returns a file of SizeOfByteArray random bytes.</summary>
    public class JobAction_TestJob_ByteArray : JobAction_Base
    {
        public JobAction_TestJob_ByteArray() : base(JobActionType.Test_ByteArrayInput)
        {
        }

        public int? SizeOfByteArray { get; set; }
    }
}
