/*
 * Timing entry for the PrepareForStageImport phase that keeps the number of stages read and logs
 * it as "No of stages read: n".
 */
using System;


namespace Renraro.ImporterCommon.Statistics
{
    public class PrepareForStageImport : BaseStatEntry
    {
        public readonly int NoOfStages;

        public PrepareForStageImport(DateTime started, TimeSpan timeSpan, int noOfStages)
            : base(ImportPhase.PrepareForStageImport, started, timeSpan) 
        {
            this.NoOfStages = noOfStages;
        }

        public override String ToLogInfoString()
        {
            return String.Format("No of stages read: {0}", NoOfStages);
        }
    }
}
