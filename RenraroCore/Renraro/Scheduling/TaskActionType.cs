namespace Renraro.Scheduling
{
    /// <summary>
    /// What a task action does. The client API's names (Query, DeleteOldLogEntries, ...) stand for
    /// the same actions as the scheduler's.
    /// </summary>
    public enum TaskActionType
    {
        None = 0,
        RunAction = 1,
        UpdateWidgetResultCache = 2,
        SynchronizeAD = 3,
        SynchronizeContentStore = 4,
        System_DeleteOldLogEntries = 5,
        System_UpdateStatistics = 6,
        System_RebuildIndices = 7,
        System_UpdateLicense = 8,
        System_DeleteBinaries = 9,
        Test_LogsEveryXSecondsInYSeconds = 100,
        Test_FailsAfterXSec_OnlyFirstYAttempts = 101,
        Test_RunsIndefinitely = 102,

        Query = RunAction,
        ExportWidget = UpdateWidgetResultCache,
        ImportWidget = UpdateWidgetResultCache,
        PingContentStore = SynchronizeContentStore,
        DeleteOldLogEntries = System_DeleteOldLogEntries,
        UpdateStatistics = System_UpdateStatistics,
        ReorganizeOrRebuildDatabaseIndexes = System_RebuildIndices,
        DeleteOldUnusedBinaries = System_DeleteBinaries,
    }
}
