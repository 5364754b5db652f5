/*
 * Records how many files and bytes were uploaded as binaries. The byte count is a long, so totals
 * beyond the int range fit. ToString formats it through DisplayHelper.BytesToDisplayString rather
 * than printing the raw number.
 */
using System;
using JetBrains.Annotations;
using Renraro.Jobs;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class UploadBinariesEntry : BaseStatEntry
    {
        public readonly int NoOfFiles;
        public readonly long NoOfBytes;

        public UploadBinariesEntry(DateTime started, TimeSpan timeSpan, int noOfFiles, long noOfBytes) : 
            base(ImportPhase.UploadBinaries, started, timeSpan)
        {
            NoOfFiles = noOfFiles;
            NoOfBytes = noOfBytes;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            return string.Format("{0} - Files: {1} (bytes: {2})", base.ToString(), NoOfFiles, DisplayHelper.BytesToDisplayString(NoOfBytes));
        }
    }
}
