/*
 * Statistics entry for the ApplyDefaultValues phase that records how many default values the
 * configuration holds and how many were applied, and writes both counts as one log line.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class ApplyDefaultValuesEntry : BaseStatEntry
    {
        readonly int NoOfDefaultValuesInConfiguration;
        readonly int NoOfDefaultValuesApplied;
        
        /// <summary>
        /// The phase is fixed to ApplyDefaultValues; started and timeSpan go to the base entry.
        /// </summary>
        public ApplyDefaultValuesEntry(DateTime started, TimeSpan timeSpan, int noOfDefaultValuesInConfiguration, int noOfDefaultValuesApplied)
            : base(ImportPhase.ApplyDefaultValues, started, timeSpan)
        {
            NoOfDefaultValuesInConfiguration = noOfDefaultValuesInConfiguration;
            NoOfDefaultValuesApplied = noOfDefaultValuesApplied;
        }

        public override string ToLogInfoString()
        {
            // Example: 5 configured and 3 applied gives "Default values in configuration: 5 -
            // Default values applied: 3".
            return string.Format("Default values in configuration: {0} - Default values applied: {1}",
                NoOfDefaultValuesInConfiguration, NoOfDefaultValuesApplied);
        }
    }
}
