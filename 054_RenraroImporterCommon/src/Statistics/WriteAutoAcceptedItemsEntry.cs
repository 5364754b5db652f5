/*
 * Entry tagged WriteAutoAcceptedItems that passes timing and a table query stats summary to its
 * base, adding nothing else.
 */
using System;
using Pims.Dal.Stats;

namespace Renraro.ImporterCommon.Statistics
{
    public class WriteAutoAcceptedItemsEntry : TableQueryStatsSummaryEntry
    {
        public WriteAutoAcceptedItemsEntry(DateTime started, TimeSpan timeSpan, TableQueryStatsSummary tableQueryStatsSummary)
            : base(ImportPhase.WriteAutoAcceptedItems, started, timeSpan, tableQueryStatsSummary)
        {

        }
    }
}
