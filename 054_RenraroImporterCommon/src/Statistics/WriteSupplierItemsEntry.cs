/*
 * Entry tagged WriteSupplierItems that passes timing and a table query stats summary to its base,
 * adding nothing else.
 */
using System;
using Pims.Dal.Stats;

namespace Renraro.ImporterCommon.Statistics
{
    public class WriteSupplierItemsEntry : TableQueryStatsSummaryEntry
    {
        public WriteSupplierItemsEntry(DateTime started, TimeSpan timeSpan, TableQueryStatsSummary tableQueryStatsSummary)
            : base(ImportPhase.WriteSupplierItems, started, timeSpan, tableQueryStatsSummary)
        {

        }
    }
}
