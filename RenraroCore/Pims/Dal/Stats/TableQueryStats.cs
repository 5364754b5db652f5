namespace Pims.Dal.Stats
{
    /// <summary>What a save did: rows inserted, updated and deleted, values written.</summary>
    public class TableQueryStats
    {
        public int InsertedRows { get; set; }
        public int UpdatedRows { get; set; }
        public int DeletedRows { get; set; }
        public int ValuesWritten { get; set; }
    }
}
