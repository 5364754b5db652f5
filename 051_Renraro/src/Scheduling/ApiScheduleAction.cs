using Renraro.Queries;
using Renraro.Scheduling;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Scheduling
{
    /// <summary>
    /// Defines an action along with its parameters.
    /// </summary>
    public class ApiScheduleAction
    {
        /// <summary>
        /// Indicates the richer type of the action.
        /// </summary>
        public TaskActionType ActionType { get; set; }

        /// <summary>
        /// Defines the ID of the specific action. This is mandatory for <see cref="TaskActionType.Query"/> and this value corresponds with <see cref="PQuery.Id"/>.
        /// </summary>
        public int? ActionId { get; set; }

        /// <summary>
        /// Must be greater than or equal to 1. The default value is 100 in the SQL layer.
        /// </summary>
        public int? LogCommandForEveryXStep { get; set; }

        /// <summary>
        /// Mandatory ID of the widget for the <see cref="TaskActionType.ExportWidget"/> and <see cref="TaskActionType.ImportWidget"/>.
        /// </summary>
        public int? WidgetId { get; set; }

        /// <summary>
        /// ContendStore IDs, used for <see cref="TaskActionType.PingContentStore"/>
        /// </summary>
        public List<Guid> ContentStoreIds { get; set; }

        #region Usages to remv
        /// <summary>
        /// Mandatory for <see cref="TaskActionType.DeleteOldLogEntries"/> and must be greater than or equal to 0.
        /// </summary>
        public int? DaysOld { get; set; }

        /// <summary>
        /// Mandatory for <see cref="TaskActionType.DeleteOldLogEntries"/> and must be greater than or equal to 0.
        /// </summary>
        public int? DeleteLogEntriesCommandTimeout { get; set; }

        /// <summary>
        /// Mandatory for <see cref="TaskActionType.UpdateStatistics"/>, must be greater than 0 and less than or equal to 100.
        /// </summary>
        public int? SamplePercentage { get; set; }

        /// <summary>
        /// Mandatory for <see cref="TaskActionType.UpdateStatistics"/> and must be greater than or equal to 0.
        /// </summary>
        public int? UpdateStatsCommandTimeout { get; set; }

        /// <summary>
        /// Mandatory for <see cref="TaskActionType.ReorganizeOrRebuildDatabaseIndexes"/>, must be greater than or equal to 0 and less than or equal to 100. Should probably be less than <see cref="RebuildFragmentationPercentage"/>.
        /// </summary>
        public int? ReorganizeFragmentationPercentage { get; set; }

        /// <summary>
        /// Mandatory for <see cref="TaskActionType.ReorganizeOrRebuildDatabaseIndexes"/>, must be greater than or equal to 0. Should probably be greater than <see cref="ReorganizeFragmentationPercentage"/>
        /// </summary>
        public int? RebuildFragmentationPercentage { get; set; }

        /// <summary>
        /// Mandatory for <see cref="TaskActionType.ReorganizeOrRebuildDatabaseIndexes"/>, must be greater than or equal to 0.
        /// </summary>
        public int? LeastPageCount { get; set; }

        /// <summary>
        /// Mandatory for <see cref="TaskActionType.ReorganizeOrRebuildDatabaseIndexes"/>, must be greater than or equal to 0.
        /// </summary>
        public int? ReworkIndexCommandTimeout { get; set; }

        /// <summary>
        /// For <see cref="TaskActionType.DeleteOldUnusedBinaries"/> the value must be greater than or equal to 0.
        /// </summary>
        public int? DeleteBinariesCommandTimeout { get; set; }

        /// <summary>
        /// Optional and used only in dev for mock simulation. Must be greater than or equal to 0.
        /// </summary>
        public int? LogEveryXSeconds { get; set; }

        /// <summary>
        /// Optional and used only in dev for mock simulation. Must be greater than or equal to 0.
        /// </summary>
        public int? StopAfterYSecs { get; set; }

        /// <summary>
        /// Mandatory and used only in dev for mock procedure.
        /// </summary>
        public int? FailsAfterXSeconds { get; set; }

        /// <summary>
        /// Optional and used only in dev for mock simulation. Must be greater than or equal to 0.
        /// </summary>
        public int? OnlyFailFirstYAttempts { get; set; }
        #endregion Usages to remv

        /// <summary>
        /// Empty for API serialization
        /// </summary>
        public ApiScheduleAction()
        {
        }

        /// <summary>
        /// Create from model
        /// </summary>
        /// <param name="action"></param>
        public ApiScheduleAction(TaskAction action)
        {
            // Every model field is copied one to one, so adding a property to TaskAction needs a
            // matching line here and in ToModel.
            ActionType = action.ActionType;
            ActionId = action.ActionId;
            LogCommandForEveryXStep = action.LogCommandForEveryXStep;
            WidgetId = action.WidgetId;
            // ToList makes a separate list, so later edits to this DTO's list do not reach the
            // model's collection; a null source stays null.
            ContentStoreIds = action.ContentStoreIds?.ToList();
            DaysOld = action.DaysOld;
            DeleteLogEntriesCommandTimeout = action.DeleteLogEntriesCommandTimeout;
            SamplePercentage = action.SamplePercentage;
            UpdateStatsCommandTimeout = action.UpdateStatsCommandTimeout;
            ReorganizeFragmentationPercentage = action.ReorganizeFragmentationPercentage;
            RebuildFragmentationPercentage = action.RebuildFragmentationPercentage;
            LeastPageCount = action.LeastPageCount;
            ReworkIndexCommandTimeout = action.ReworkIndexCommandTimeout;
            DeleteBinariesCommandTimeout = action.DeleteBinariesCommandTimeout;
            LogEveryXSeconds = action.LogEveryXSeconds;
            StopAfterYSecs = action.StopAfterYSecs;
            FailsAfterXSeconds = action.FailsAfterXSeconds;
            OnlyFailFirstYAttempts = action.OnlyFailFirstYAttempts;
        }

        /// <summary>
        /// Create model
        /// </summary>
        /// <returns></returns>
        public TaskAction ToModel()
        {
            // No range or mandatory-field checks run here; values such as SamplePercentage reach
            // the model exactly as received.
            return new TaskAction()
            {
                ActionType = ActionType,
                ActionId = ActionId,
                LogCommandForEveryXStep = LogCommandForEveryXStep,
                WidgetId = WidgetId,
                ContentStoreIds = ContentStoreIds,
                DaysOld = DaysOld,
                DeleteLogEntriesCommandTimeout = DeleteLogEntriesCommandTimeout,
                SamplePercentage = SamplePercentage,
                UpdateStatsCommandTimeout = UpdateStatsCommandTimeout,
                ReorganizeFragmentationPercentage = ReorganizeFragmentationPercentage,
                RebuildFragmentationPercentage = RebuildFragmentationPercentage,
                LeastPageCount = LeastPageCount,
                ReworkIndexCommandTimeout = ReworkIndexCommandTimeout,
                DeleteBinariesCommandTimeout = DeleteBinariesCommandTimeout,
                LogEveryXSeconds = LogEveryXSeconds,
                StopAfterYSecs = StopAfterYSecs,
                FailsAfterXSeconds = FailsAfterXSeconds,
                OnlyFailFirstYAttempts = OnlyFailFirstYAttempts
            };
        }
    }
}
