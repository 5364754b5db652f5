namespace Renraro.Scheduling
{
    public static class ScheduleConstants
    {
        public const int SecondsBetweenTaskOperationQueueChecks = 1;
        public const int CleanUpLogEntriesChunkSize = 1000;
        public const int CleanUpCompletedTaskOperationsChunkSize = 1000;
    }
}
