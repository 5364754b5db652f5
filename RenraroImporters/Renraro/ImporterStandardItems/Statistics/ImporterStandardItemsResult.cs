namespace Renraro.ImporterStandardItems.Statistics
{
    /// <summary>What an import of standard items did.</summary>
    public class ImporterStandardItemsResult
    {
        public ImporterStandardItemsResult(int itemsInserted, int itemsUpdated, int binariesUploaded, int noOfWarnings)
        {
            ItemsInserted = itemsInserted;
            ItemsUpdated = itemsUpdated;
            BinariesUploaded = binariesUploaded;
            NoOfWarnings = noOfWarnings;
        }

        public int ItemsInserted { get; }
        public int ItemsUpdated { get; }
        public int BinariesUploaded { get; }
        public int NoOfWarnings { get; }

        public string ToDisplayString()
        {
            return $"{ItemsInserted} items inserted, {ItemsUpdated} items updated, {BinariesUploaded} binaries uploaded, {NoOfWarnings} warnings";
        }
    }
}
