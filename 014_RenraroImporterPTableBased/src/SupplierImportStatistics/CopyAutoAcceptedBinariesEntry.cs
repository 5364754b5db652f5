/*
 * Records how many auto-accepted binaries were copied, under the CopyAutoAcceptedBinaries phase.
 * ToString appends that count to the base text, for example " - Binaries: 12".
 */
using System;
using JetBrains.Annotations;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class CopyAutoAcceptedBinariesEntry : BaseStatEntry
    {
        public readonly int NoOfBinaries;

        public CopyAutoAcceptedBinariesEntry(DateTime started, TimeSpan timeSpan, int noOfBinaries) :
            base(ImportPhase.CopyAutoAcceptedBinaries, started, timeSpan)
        {
            NoOfBinaries = noOfBinaries;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            return string.Format("{0} - Binaries: {1}", base.ToString(), NoOfBinaries);
        }
    }
}
