using System;
using System.Linq;
using Model.Tests;
using Renraro.Scheduling;
using Xunit;

namespace Scheduler.Tests
{
    public class SchedulerTests : IDisposable
    {
        readonly SchedulerHost host = new SchedulerHost();

        public void Dispose() => host.Dispose();

        [Fact]
        public void TestTaskRunsOnItsSchedule()
        {
            // Far enough apart that no second run starts before the host is disposed: a run left over would
            // log into the next test's database.
            var schedule = new Schedule { Frequency = Frequency.OnlyXSecondsEachDay, RecurEveryXSeconds = 20, StartTime = DateTimeOffset.UtcNow.Date };
            var task = host.AddTask(new TaskAction { ActionType = TaskActionType.Test_LogsEveryXSecondsInYSeconds, LogEveryXSeconds = 1, StopAfterYSecs = 1 }, schedule);

            var done = host.WaitForLastResult(task.Id.Value);

            Assert.Equal(TaskLastRunResult.Succeeded, done.LastResult);
            Assert.NotNull(done.LastRunTime);
            var log = host.WaitForLog(task.Id.Value, LogMessageKind.TaskCompleted);
            Assert.Contains(log, e => e.LogMessageKind == LogMessageKind.ManualTaskRunOnly && e.Message.StartsWith("Logged line"));
            Assert.Contains(log, e => e.LogMessageKind == LogMessageKind.TaskCompleted);
        }

        [Fact]
        public void ManualRunRetriesAFailedAttemptAndCompletesTheOperation()
        {
            var task = host.AddTask(new TaskAction { ActionType = TaskActionType.Test_FailsAfterXSec_OnlyFirstYAttempts, FailsAfterXSeconds = 1, OnlyFailFirstYAttempts = 1 }, retryAttemptsIfFailed: 1);

            var operationId = host.StartManually(task.Id.Value);
            var done = host.WaitForLastResult(task.Id.Value);

            Assert.Equal(TaskLastRunResult.Succeeded, done.LastResult);
            Assert.Equal(OperationCompleteKind.Succeeded, host.TaskOperations.GetCompletion(operationId).CompleteKind);
            var log = host.WaitForLog(task.Id.Value, LogMessageKind.TaskCompleted);
            Assert.Contains(log, e => e.LogMessageKind == LogMessageKind.TaskAttemptAttemptResultedInExceptionRetrying);
            Assert.Contains(log, e => e.LogMessageKind == LogMessageKind.TaskCompleted && e.Message.Contains("attempt 2"));
        }

        [Fact]
        public void DeleteOldLogEntriesTaskIsRefusedASessionWithoutALicence()
        {
            TestDatabase.Execute(host.ConnectionString, "INSERT INTO ItemsLog (Timestamp, ItemId, Value) VALUES (now() - interval '40 days', 1, 'old')");
            var task = host.AddTask(new TaskAction { ActionType = TaskActionType.System_DeleteOldLogEntries, DaysOld = 30 });

            host.StartManually(task.Id.Value);
            var done = host.WaitForLastResult(task.Id.Value);

            Assert.Equal(TaskLastRunResult.Failed, done.LastResult);
            var log = host.WaitForLog(task.Id.Value, LogMessageKind.TaskCompletedWithError);
            Assert.Contains(log, e => e.LogMessageKind == LogMessageKind.TaskCompletedWithError && e.Message.Contains("No license is installed"));
            Assert.Equal(1, TestDatabase.Count(host.ConnectionString, "SELECT count(*) FROM ItemsLog"));
        }

        [Fact]
        public void RebuildIndicesTaskReindexesWhatPassesTheThresholds()
        {
            // With both thresholds at 0 every index is past the rebuild threshold.
            var task = host.AddTask(new TaskAction
            {
                ActionType = TaskActionType.System_RebuildIndices,
                ReorganizeFragmentationPercentage = 0,
                RebuildFragmentationPercentage = 0,
                LeastPageCount = 0,
                ReworkIndexCommandTimeout = 30
            });

            host.StartManually(task.Id.Value);
            var done = host.WaitForLastResult(task.Id.Value);

            Assert.Equal(TaskLastRunResult.Succeeded, done.LastResult);
            var log = host.WaitForLog(task.Id.Value, LogMessageKind.TaskCompleted);
            Assert.Contains(log, e => e.Message.StartsWith("Successfully REORGANIZED 0 and REBUILT") && !e.Message.Contains("REBUILT 0 "));
        }

        [Fact]
        public void StopOperationStopsARunningTask()
        {
            var task = host.AddTask(new TaskAction { ActionType = TaskActionType.Test_LogsEveryXSecondsInYSeconds, LogEveryXSeconds = 1, StopAfterYSecs = 60 });
            host.StartManually(task.Id.Value);
            host.WaitForLog(task.Id.Value, LogMessageKind.ManualTaskRunOnly);

            var stopId = host.TaskOperations.InsertTaskOperation(TaskOperation.CreateTaskOperationForRunning(OperationType.StopTask, "tester", task.Id));
            var done = host.WaitForLastResult(task.Id.Value);

            Assert.Equal(TaskLastRunResult.Failed, done.LastResult);
            Assert.True(done.LastRunDuration < TimeSpan.FromSeconds(30));
            Assert.Equal(OperationCompleteKind.Succeeded, host.TaskOperations.GetCompletion(stopId).CompleteKind);
            Assert.Contains(host.WaitForLog(task.Id.Value, LogMessageKind.TaskCancelled), e => e.LogMessageKind == LogMessageKind.TaskCancelled);
        }

        [Fact]
        public void UpdateStatisticsTaskAnalyzesTheIndexedTables()
        {
            var task = host.AddTask(new TaskAction { ActionType = TaskActionType.System_UpdateStatistics, SamplePercentage = 50, UpdateStatsCommandTimeout = 30 });

            host.StartManually(task.Id.Value);
            var done = host.WaitForLastResult(task.Id.Value);

            Assert.Equal(TaskLastRunResult.Succeeded, done.LastResult);
            Assert.Contains(host.WaitForLog(task.Id.Value, LogMessageKind.TaskCompleted), e => e.Message.StartsWith("Successfully Updated Statistics for all"));
        }

        [Fact]
        public void UpdateLicenseTaskFindsNoValidLicenceAndFails()
        {
            var task = host.AddTask(new TaskAction { ActionType = TaskActionType.System_UpdateLicense });

            host.StartManually(task.Id.Value);
            var done = host.WaitForLastResult(task.Id.Value);

            Assert.Equal(TaskLastRunResult.Failed, done.LastResult);
            var log = host.WaitForLog(task.Id.Value, LogMessageKind.TaskCompletedWithError);
            Assert.Contains(log, e => e.LogMessageKind == LogMessageKind.LicenseInvalidWarning && e.Message.Contains("No license is installed"));
        }
    }
}
