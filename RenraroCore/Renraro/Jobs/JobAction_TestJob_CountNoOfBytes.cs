using System;

namespace Renraro.Jobs
{
    /// <summary>Test job: counts the bytes of a zipped binary before and after unzipping.</summary>
    public class JobAction_TestJob_CountNoOfBytes : JobAction_Base
    {
        public JobAction_TestJob_CountNoOfBytes() : base(JobActionType.Test_CountNoOfBytes)
        {
        }

        public Guid? BinaryId { get; set; }

        public int? UselessParameter { get; set; }
    }
}
