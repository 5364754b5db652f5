namespace Renraro.Jobs
{
    /// <summary>Counts from a standard-items import.</summary>
    public class JobOutput_StandardItemsImport : JobOutputBase
    {
        public JobOutput_StandardItemsImport(string summary, int itemsInserted, int itemsUpdated, int binariesUploaded, int noOfWarnings)
        {
            Summary = summary;
            ItemsInserted = itemsInserted;
            ItemsUpdated = itemsUpdated;
            BinariesUploaded = binariesUploaded;
            NoOfWarnings = noOfWarnings;
        }

        public string Summary { get; }

        public int ItemsInserted { get; }

        public int ItemsUpdated { get; }

        public int BinariesUploaded { get; }

        public int NoOfWarnings { get; }

        public override JobResultOutput ToJobResultOutput()
        {
            var output = base.ToJobResultOutput();
            output.Message = Summary;
            return output;
        }
    }
}
