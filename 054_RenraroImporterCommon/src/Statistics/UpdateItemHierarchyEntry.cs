/*
 * Entry tagged UpdateItemHierarchy that passes timing and a table query stats summary to its base,
 * adding nothing else.
 */
using System;
using Pims.Dal.Stats;

namespace Renraro.ImporterCommon.Statistics
{
    public class UpdateItemHierarchyEntry : TableQueryStatsSummaryEntry
    {
        public UpdateItemHierarchyEntry(DateTime started, TimeSpan timeSpan, TableQueryStatsSummary tableQueryStatsSummary)
            : base(ImportPhase.UpdateItemHierarchy, started, timeSpan, tableQueryStatsSummary)
        {

        }
    }
}
