using System;
using System.Collections.Generic;

namespace Renraro.Scheduling
{
    /// <summary>
    /// One action of a task, with the parameters its action type reads.
    /// </summary>
    public class TaskAction
    {
        public TaskActionType ActionType { get; set; }
        public int? ActionId { get; set; }
        public int? LogCommandForEveryXStep { get; set; }
        public int? WidgetId { get; set; }
        public List<Guid> ContentStoreIds { get; set; }
        public int? DaysOld { get; set; }
        public int? DeleteLogEntriesCommandTimeout { get; set; }
        public int? SamplePercentage { get; set; }
        public int? UpdateStatsCommandTimeout { get; set; }
        public int? ReorganizeFragmentationPercentage { get; set; }
        public int? RebuildFragmentationPercentage { get; set; }
        public int? LeastPageCount { get; set; }
        public int? ReworkIndexCommandTimeout { get; set; }
        public int? DeleteBinariesCommandTimeout { get; set; }
        public int? LogEveryXSeconds { get; set; }
        public int? StopAfterYSecs { get; set; }
        public int? FailsAfterXSeconds { get; set; }
        public int? OnlyFailFirstYAttempts { get; set; }
    }
}
