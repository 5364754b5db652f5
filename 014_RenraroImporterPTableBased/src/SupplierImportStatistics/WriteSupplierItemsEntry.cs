/*
 * Tags a TableQueryStatsSummaryEntry with the WriteSupplierItems phase and passes the timing and
 * query summary straight to the base.
 */
using System;
using Pims.Dal.Update;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class WriteSupplierItemsEntry: TableQueryStatsSummaryEntry
    {
        public WriteSupplierItemsEntry(DateTime started, TimeSpan timeSpan, TableQueryStatsSummary tableQueryStatsSummary) :
            base(ImportPhase.WriteSupplierItems, started, timeSpan, tableQueryStatsSummary)
        {}
    }
}
