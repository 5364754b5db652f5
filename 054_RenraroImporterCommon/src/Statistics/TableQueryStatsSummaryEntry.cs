/*
 * Timing entry that wraps a table-query statistics summary. Unlike the other entries, whose phase
 * is fixed, the caller chooses the phase here. CommonStatistics adds these summaries up across all
 * such entries.
 */
using System;
using Pims.Dal.Stats;

namespace Renraro.ImporterCommon.Statistics
{
    public class TableQueryStatsSummaryEntry : BaseStatEntry
    {
        public readonly TableQueryStatsSummary TableQueryStatsSummary;

        public TableQueryStatsSummaryEntry(ImportPhase importPhase, DateTime started, TimeSpan timeSpan, TableQueryStatsSummary tableQueryStatsSummary):base(importPhase, started, timeSpan)
        {
            TableQueryStatsSummary = tableQueryStatsSummary;
        }

        /// <summary>
        /// Logs the summary's own ToString text; a null summary gives an empty string.
        /// </summary>
        public override string ToLogInfoString() { return string.Format("{0}", TableQueryStatsSummary); }
    }
}
