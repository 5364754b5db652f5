/*
 * Statistics entry for the UploadBinaries phase that records a file count and a byte total, and
 * writes both as one log line.
 */
using System;
using Renraro.Jobs;
using Renraro.Utils;

namespace Renraro.ImporterCommon.Statistics
{
    public class UploadBinariesEntry : BaseStatEntry
    {
        public readonly int NoOfFiles;
        public readonly long NoOfBytes;

        public UploadBinariesEntry(DateTime started, TimeSpan timeSpan, int noOfFiles, long noOfBytes)
            : base(ImportPhase.UploadBinaries, started, timeSpan)
        {
            NoOfFiles = noOfFiles;
            NoOfBytes = noOfBytes;
        }

        public override string ToLogInfoString()
        {
            // The byte total goes through DisplayHelper.BytesToDisplayString rather than being
            // printed as a raw number.
            return string.Format("Files: {0} (bytes: {1})", NoOfFiles, DisplayHelper.BytesToDisplayString(NoOfBytes));
        }
    }
}
