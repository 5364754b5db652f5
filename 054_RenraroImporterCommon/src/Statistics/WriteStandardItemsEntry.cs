/*
 * Entry tagged WriteStandardItems that passes timing and a table query stats summary to its base,
 * adding nothing else.
 */
using System;
using Pims.Dal.Stats;

namespace Renraro.ImporterCommon.Statistics
{
    public class WriteStandardItemsEntry : TableQueryStatsSummaryEntry
    {
        public WriteStandardItemsEntry(DateTime started, TimeSpan timeSpan, TableQueryStatsSummary tableQueryStatsSummary)
            : base(ImportPhase.WriteStandardItems, started, timeSpan, tableQueryStatsSummary)
        {

        }
    }
}
