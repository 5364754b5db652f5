namespace Renraro.Scheduling
{
    /// <summary>
    /// Values a task action uses where it sets none.
    /// </summary>
    public static class TaskActionDefaults
    {
        public const int DaysOld = 30;
        public const int DeleteLogEntriesCommandTimeout = 600;
        public const int SamplePercentage = 100;
        public const int UpdateStatsCommandTimeout = 600;
        public const int ReorganizeFragmentationPercentage = 10;
        public const int RebuildFragmentationPercentage = 30;
        public const int LeastPageCount = 1000;
        public const int ReworkIndexCommandTimeout = 600;
        public const int LogCommandForEveryXStep = 100;
    }
}
