/*
 * Tags a TableQueryStatsSummaryEntry with the WriteAutoAcceptedValues phase and passes the timing
 * and query summary straight to the base.
 */
using System;
using Pims.Dal.Update;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class WriteAutoAcceptedValuesEntry: TableQueryStatsSummaryEntry
    {
        public WriteAutoAcceptedValuesEntry(DateTime started, TimeSpan timeSpan, TableQueryStatsSummary tableQueryStatsSummary) :
            base(ImportPhase.WriteAutoAcceptedValues, started, timeSpan, tableQueryStatsSummary)
        {}
    }
}
