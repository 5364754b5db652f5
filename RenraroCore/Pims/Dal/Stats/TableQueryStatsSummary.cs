using System;

namespace Pims.Dal.Stats
{
    /// <summary>The counts of one or more saves (TableQueryStats), added up.</summary>
    public class TableQueryStatsSummary
    {
        public int InsertedRows { get; private set; }
        public int UpdatedRows { get; private set; }
        public int DeletedRows { get; private set; }
        public int ValuesWritten { get; private set; }

        public TableQueryStatsSummary()
        {
        }

        public TableQueryStatsSummary(TableQueryStats stats)
        {
            if (stats != null)
            {
                InsertedRows = stats.InsertedRows;
                UpdatedRows = stats.UpdatedRows;
                DeletedRows = stats.DeletedRows;
                ValuesWritten = stats.ValuesWritten;
            }
        }

        /// <summary>A new summary holding the counts of this one and the other.</summary>
        public TableQueryStatsSummary Add(TableQueryStatsSummary other)
        {
            return new TableQueryStatsSummary
            {
                InsertedRows = InsertedRows + (other?.InsertedRows ?? 0),
                UpdatedRows = UpdatedRows + (other?.UpdatedRows ?? 0),
                DeletedRows = DeletedRows + (other?.DeletedRows ?? 0),
                ValuesWritten = ValuesWritten + (other?.ValuesWritten ?? 0)
            };
        }

        public int GetAggregateCount(SummaryAggregateKind summaryAggregateKind)
        {
            switch (summaryAggregateKind)
            {
                case SummaryAggregateKind.InsertedRows: return InsertedRows;
                case SummaryAggregateKind.UpdatedRows: return UpdatedRows;
                case SummaryAggregateKind.DeletedRows: return DeletedRows;
                case SummaryAggregateKind.ValuesWritten: return ValuesWritten;
                default: throw new ArgumentOutOfRangeException(nameof(summaryAggregateKind), summaryAggregateKind, null);
            }
        }
    }
}
