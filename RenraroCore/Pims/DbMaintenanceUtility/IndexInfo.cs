namespace Pims.DbMaintenanceUtility
{
    /// <summary>An index of a table, with its fragmentation (%) and size in pages.</summary>
    public class IndexInfo
    {
        public string TableName { get; set; }
        public string IndexName { get; set; }
        public double Fragmentation { get; set; }
        public long PageCount { get; set; }
    }
}
