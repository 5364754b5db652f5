/*
 * Statistics entry for the CopyAutoAcceptedBinaries phase that records a binary count and logs it
 * as "Binaries: n".
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class CopyAutoAcceptedBinariesEntry : BaseStatEntry
    {
        public readonly int NoOfBinaries;

        public CopyAutoAcceptedBinariesEntry(DateTime started, TimeSpan timeSpan, int noOfBinaries)
            : base(ImportPhase.CopyAutoAcceptedBinaries, started,timeSpan)
        {
            NoOfBinaries = noOfBinaries;
        }

        public override string ToLogInfoString()
        {
            return string.Format("Binaries: {0}", NoOfBinaries);
        }
    }
}
