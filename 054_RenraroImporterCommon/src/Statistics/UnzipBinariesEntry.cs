/*
 * Timing entry for unzipping binaries that holds the file count and the zipped and unzipped sizes
 * in bytes.
 */
using System;
using Renraro.Jobs;
using Renraro.Utils;

namespace Renraro.ImporterCommon.Statistics
{
    public class UnzipBinariesEntry : BaseStatEntry
    {
        public readonly int NoOfFiles;
        public readonly long ZipFileSize;
        public readonly long UnzippedFileSize;

        public UnzipBinariesEntry(DateTime started, TimeSpan timeSpan, int noOfFiles, long zipFileSize, long unzippedFileSize)
            : base(ImportPhase.UnzipBinaries, started, timeSpan)
        {
            NoOfFiles = noOfFiles;
            ZipFileSize = zipFileSize;
            UnzippedFileSize = unzippedFileSize;
        }

        /// <summary>
        /// Both sizes are passed through DisplayHelper.BytesToDisplayString for display, while the
        /// fields keep the raw byte counts.
        /// </summary>
        public override String ToLogInfoString()
        {
            return String.Format("Files: {0} (Zipped bytes: {1} - Unzipped bytes: {2} )", 
                NoOfFiles, DisplayHelper.BytesToDisplayString(ZipFileSize), DisplayHelper.BytesToDisplayString(UnzippedFileSize));
        }
    }
}
