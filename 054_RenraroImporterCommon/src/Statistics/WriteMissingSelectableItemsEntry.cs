/*
 * Entry tagged WriteMissingSelectableItems that passes timing and a table query stats summary to
 * its base, adding nothing else.
 */
using System;
using Pims.Dal.Stats;

namespace Renraro.ImporterCommon.Statistics
{
    public class WriteMissingSelectableItemsEntry : TableQueryStatsSummaryEntry
    {
        public WriteMissingSelectableItemsEntry(DateTime started, TimeSpan timeSpan, TableQueryStatsSummary tableQueryStatsSummary)
            : base(ImportPhase.WriteMissingSelectableItems, started, timeSpan, tableQueryStatsSummary)
        {

        }
    }
}
