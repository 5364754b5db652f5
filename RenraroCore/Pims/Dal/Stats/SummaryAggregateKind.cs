namespace Pims.Dal.Stats
{
    /// <summary>Which count of a TableQueryStatsSummary to add up.</summary>
    public enum SummaryAggregateKind
    {
        InsertedRows,
        UpdatedRows,
        DeletedRows,
        ValuesWritten
    }
}
