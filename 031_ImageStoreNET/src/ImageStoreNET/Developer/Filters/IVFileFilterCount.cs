using ImageStoreNET.Developer.Core;

namespace ImageStoreNET.Developer.Filters
{
    /// <summary>
    /// Keeps at most MaxCount files, the first ones.
    /// </summary>
    public class IVFileFilterCount
    {
        public IVFileFilterCount(int maxCount)
        {
            MaxCount = maxCount;
        }

        public int MaxCount { get; set; }

        public void Filter(object sender, IVFileFilterEventArgs e)
        {
            IVFileDataCollection files = e.Files;
            if (MaxCount >= 0 && files.Count > MaxCount)
                files.RemoveRange(MaxCount, files.Count - MaxCount);
        }
    }
}
