/*
 * Statistics entry for the UpdateSpecStatusForModifiedSpecs phase that records how many values
 * were modified and logs that count.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class UpdateSpecStatusForModifiedSpecsEntry : BaseStatEntry
    {
        public readonly int NoOfModifiedValueSingles;

        public UpdateSpecStatusForModifiedSpecsEntry(DateTime started, TimeSpan timeSpan, int noOfModifiedValueSingles)
            : base(ImportPhase.UpdateSpecStatusForModifiedSpecs, started, timeSpan)
        {
            NoOfModifiedValueSingles = noOfModifiedValueSingles;
        }

        public override string ToLogInfoString()
        {
            return string.Format("Modified values: {0}", NoOfModifiedValueSingles);
        }
    }
}
