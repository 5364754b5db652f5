/*
 * Timing entry for the UploadBinariesToRenraro phase that holds three separate counts, one for
 * each upload outcome.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class UploadedBinariesToRenraroEntry : BaseStatEntry
    {
        public readonly int UploadCount;
        public readonly int PreviouslyUploadedCount;
        public readonly int FoundInRenraroCount;

        /// <summary>
        /// Upload counts are split into newly uploaded files, files already uploaded earlier, and
        /// files already present in Renraro.
        /// </summary>
        public UploadedBinariesToRenraroEntry(DateTime started, TimeSpan timeSpan, int uploadCount, int previouslyUploadedCount, int foundInRenraroCount)
            : base(ImportPhase.UploadBinariesToRenraro, started, timeSpan)
        {
            this.UploadCount = uploadCount;
            this.PreviouslyUploadedCount = previouslyUploadedCount;
            this.FoundInRenraroCount = foundInRenraroCount;
        }

        /// <summary>
        /// Produces text such as "Uploaded: u - Previously uploaded: p - Already in Renraro: r",
        /// with the counts in the order the constructor takes them.
        /// </summary>
        public override String ToLogInfoString()
        {
            return String.Format("Uploaded: {0} - Previously uploaded: {1} - Already in Renraro: {2}", UploadCount, PreviouslyUploadedCount, FoundInRenraroCount);
        }
    }
}
