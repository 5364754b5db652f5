using System;
using System.Collections.Generic;
using Pims.Dal;
using Renraro.Scheduling;

namespace Pims
{
    /// <summary>
    /// The scheduler's database work, called from its callbacks (see ElnoDexStartStop).
    /// </summary>
    public static class TaskDALHelper
    {
        /// <summary>
        /// At scheduler start: no task is running, and operations enqueued by a scheduler that
        /// stopped before completing them are failed.
        /// </summary>
        public static void Initialize(Tasks tasksDal, TaskOperations taskOperationsDal)
        {
            tasksDal.ClearRunningFlags();
            taskOperationsDal.FailEnqueuedNotCompleted();
        }

        /// <summary>All tasks when taskIdList is null, else the listed ones.</summary>
        public static List<Task> GetTasksToSchedule(Tasks tasksDal, List<int> taskIdList)
        {
            return taskIdList == null ? tasksDal.GetAllTasks() : tasksDal.GetTasksByIds(taskIdList);
        }

        public static void HandleWorkerStarted(Tasks tasksDal, Task task, TaskOperations taskOperationsDal, TaskOperation taskOperation)
        {
            tasksDal.SetTaskStarted(task.Id.Value, TaskHelper.GetUtcNow());
        }

        public static void HandleWorkerCompleted(Tasks tasksDal, Task task, TaskOperations taskOperationsDal, TaskOperation taskOperation, TaskLastRunResult lastRunResult, DateTime lastRunTime, TimeSpan lastRunDuration)
        {
            tasksDal.SetTaskCompleted(task.Id.Value, lastRunResult, lastRunTime, lastRunDuration);
        }

        public static void HandleTaskOperationEnqueued(TaskOperations taskOperationsDal, TaskOperation taskOperation)
        {
            taskOperationsDal.SetEnqueued(taskOperation.Id.Value);
        }

        public static void HandleTaskOperationCompleted(TaskOperations taskOperationsDal, TaskOperation taskOperation, OperationCompleteKind operationCompleteKind)
        {
            taskOperationsDal.SetCompleted(taskOperation.Id.Value, operationCompleteKind);
        }

        public static void HandleWriteLogEntriesToDbCallback(TaskLog taskLogDal, List<TaskLogEntry> taskLogEntryList)
        {
            taskLogDal.Insert(taskLogEntryList);
        }

        public static int HandleCleanUpLogEntries(TaskLog taskLogDal, int maxDays, int chunkSize)
        {
            return taskLogDal.DeleteOlderThan(maxDays, chunkSize);
        }

        public static int HandleCleanUpCompletedTaskOperations(TaskOperations taskOperationsDal, int maxDays)
        {
            return taskOperationsDal.DeleteCompletedOlderThan(maxDays);
        }
    }
}
