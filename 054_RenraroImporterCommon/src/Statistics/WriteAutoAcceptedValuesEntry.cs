/*
 * Entry tagged WriteAutoAcceptedValues that passes timing and a table query stats summary to its
 * base, adding nothing else.
 */
using System;
using Pims.Dal.Stats;

namespace Renraro.ImporterCommon.Statistics
{
    public class WriteAutoAcceptedValuesEntry : TableQueryStatsSummaryEntry
    {
        public WriteAutoAcceptedValuesEntry(DateTime started, TimeSpan timeSpan, TableQueryStatsSummary tableQueryStatsSummary)
            : base(ImportPhase.WriteAutoAcceptedValues, started, timeSpan, tableQueryStatsSummary)
        {

        }
    }
}
