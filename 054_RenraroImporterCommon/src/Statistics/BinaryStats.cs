/*
 * Holds two upload figures, a file count and a byte total, which CommonStatistics.GetBinaryStats
 * copies out of the recorded upload entry.
 */
namespace Renraro.ImporterCommon.Statistics
{
    public class BinaryStats
    {
        public readonly int NoOfFilesUploaded;

        public readonly long NoOfBytesUploaded;

        public BinaryStats(int noOfFilesUploaded, long noOfBytesUploaded)
        {
            this.NoOfFilesUploaded = noOfFilesUploaded;
            this.NoOfBytesUploaded = noOfBytesUploaded;
        }
    }
}
