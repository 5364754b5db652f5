namespace Pims.Dal
{
    /// <summary>How many entries were deleted from one log table.</summary>
    public class TableInfo
    {
        public TableInfo(TableInfoType tableInfoType, string tableName, int totalEntriesDeleted)
        {
            TableInfoType = tableInfoType;
            TableName = tableName;
            TotalEntriesDeleted = totalEntriesDeleted;
        }

        public TableInfoType TableInfoType { get; }
        public string TableName { get; }
        public int TotalEntriesDeleted { get; }
    }
}
