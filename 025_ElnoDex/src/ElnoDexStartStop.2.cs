/*
 * Builds a Scheduler wired to the database, starts it, and later stops it. Start reads the
 * connection string, opens one SesInfo session and takes four DAL objects from it. It wraps each
 * database operation in a delegate that captures those DAL objects, so every callback the
 * Scheduler invokes runs against that one session. The delegates go to the Scheduler constructor
 * in a fixed positional order; Start then launches the scheduler and returns it. The caller keeps
 * that instance and passes it to Stop, which cancels it and waits. The optional doLog receives
 * progress text, and nothing is logged when it is null.
 */
using System;
using System.Collections.Generic;
using Pims;
using Pims.Dal;
using Renraro.Scheduling;

namespace ElnoDex
{
    public static class ElnoDexStartStop
    {
        /// <summary>
        /// The steps run strictly in sequence: connection string, connect, DAL lookup, delegate
        /// creation, construction, start. Nothing here catches exceptions, so a failure in any step
        /// propagates to the caller and no Scheduler is returned.
        /// </summary>
        public static Scheduler Start(Action<string> doLog = null)
        {
            // Configure actions
            doLog?.Invoke(" - Starting Scheduler...");
            doLog?.Invoke("   - Getting Connection String");
            string elnoDexConnectionString = ConnectionHelper.GetConnectionString();

            doLog?.Invoke("   - Connecting to database");
            var sinfo = new Pims.SesInfo(false);
            // Every DAL object fetched below comes from this one connected session, so all the
            // delegates share its connection.
            sinfo.Connect(elnoDexConnectionString);

            doLog?.Invoke("   - Getting DAL Classes");
            Tasks taskDAL = sinfo.DAL.Tasks;
            TaskOperations taskOperationsDAL = sinfo.DAL.TaskOperations;
            TaskGlobalSettings taskGlobalSettingsDAL = sinfo.DAL.TaskGlobalSettings;
            TaskLog taskLogDAL = sinfo.DAL.TaskLog;

            doLog?.Invoke("   - Assigning Database events");
            // Each delegate only forwards to TaskDALHelper or to a DAL method and captures the
            // local DAL variables. Nothing is queried here; work happens only when the Scheduler
            // invokes a delegate.
            Action initializeAction = new Action(() =>
            {
                TaskDALHelper.Initialize(taskDAL, taskOperationsDAL);
            });

            Func<List<int>, List<Task>> getScheduledTaskListFunction = new Func<List<int>, List<Task>>((List<int> taskIdList) =>
            {
                var result = TaskDALHelper.GetTasksToSchedule(taskDAL, taskIdList);
                return result;
            });

            Action<Task, TaskOperation> handleWorkerStartedAction = new Action<Task, TaskOperation>((Task task, TaskOperation taskOperation) =>
            {
                TaskDALHelper.HandleWorkerStarted(taskDAL, task, taskOperationsDAL, taskOperation);
            });

            Action<Task, TaskOperation, TaskLastRunResult, DateTime, TimeSpan> handleWorkerCompletedAction = new Action<Task, TaskOperation, TaskLastRunResult, DateTime, TimeSpan>((Task task, TaskOperation taskOperation, TaskLastRunResult lastRunResult, DateTime lastRunTime, TimeSpan lastRunDuration) =>
            {
                TaskDALHelper.HandleWorkerCompleted(taskDAL, task, taskOperationsDAL, taskOperation, lastRunResult, lastRunTime, lastRunDuration);
            });

            Func<List<TaskOperation>> getPendingTaskOperationsFunction = new Func<List<TaskOperation>>(() =>
            {
                var result = taskOperationsDAL.GetPendingOperations();
                return result;
            });

            Func<TaskGlobalSetting> getTaskGlobalSettingFunction = new Func<TaskGlobalSetting>(() =>
            {
                var result = taskGlobalSettingsDAL.GetTaskGlobalSetting();
                return result;
            });

            Action<TaskOperation> handleTaskOperationEnqueuedCallback = new Action<TaskOperation>((TaskOperation taskOperation) =>
            {
                TaskDALHelper.HandleTaskOperationEnqueued(taskOperationsDAL, taskOperation);
            });

            Action<TaskOperation, OperationCompleteKind> handleTaskOperationCompletedCallback = new Action<TaskOperation, OperationCompleteKind>((TaskOperation taskOperation, OperationCompleteKind operationCompleteKind) =>
            {
                TaskDALHelper.HandleTaskOperationCompleted(taskOperationsDAL, taskOperation, operationCompleteKind);
            });

            Action<List<TaskLogEntry>> handleWriteLogEntriesToDbCallback = new Action<List<TaskLogEntry>>((List<TaskLogEntry> taskLogEntryList) =>
            {
                TaskDALHelper.HandleWriteLogEntriesToDbCallback(taskLogDAL, taskLogEntryList);
            });

            // Returns the helper's count of deleted log entries, passing maxDays and chunkSize
            // through unchanged.
            Func<int, int, int> handleCleanUpLogEntriesCallback = new Func<int, int, int>((int maxDays, int chunkSize) =>
            {
                int countDeleted = TaskDALHelper.HandleCleanUpLogEntries(taskLogDAL, maxDays, chunkSize);
                return countDeleted;
            });

            Func<int, int> handleCleanUpCompletedTaskOperationsCallback = new Func<int, int>((int maxDays) =>
            {
                int countDeleted = TaskDALHelper.HandleCleanUpCompletedTaskOperations(taskOperationsDAL, maxDays);
                return countDeleted;
            });

            doLog?.Invoke("   - Instantiating Scheduler");
            // Eleven delegates are passed in the constructor's declared order, each with a
            // distinct signature, followed by null for the last parameter.
            var scheduler = new Scheduler(initializeAction,
                                          getScheduledTaskListFunction,
                                          handleWorkerStartedAction,
                                          handleWorkerCompletedAction,
                                          getPendingTaskOperationsFunction,
                                          getTaskGlobalSettingFunction,
                                          handleTaskOperationEnqueuedCallback,
                                          handleTaskOperationCompletedCallback,
                                          handleWriteLogEntriesToDbCallback,
                                          handleCleanUpLogEntriesCallback,
                                          handleCleanUpCompletedTaskOperationsCallback,
                                          null);

            doLog?.Invoke("   - Starting internal processes");
            // Internal processes start only after construction has completed. The returned
            // instance is the one Stop expects.
            scheduler.Start();
            doLog?.Invoke("  - Scheduler Instance started");

            return scheduler;
        }

        /// <summary>
        /// Any exception from CancelAndWaitFor is reduced to its message in the log and not
        /// rethrown, including the NullReferenceException from a null scheduler. Stop therefore
        /// always finishes and logs "stopped", even when cancellation failed.
        /// </summary>
        public static void Stop(Scheduler scheduler, Action<string> doLog = null)
        {
            doLog?.Invoke(" - Stopping Scheduler Instance...");
            try { scheduler.CancelAndWaitFor(); }
            catch (Exception runtimeException) { doLog?.Invoke($" - Scheduler Instance excepted trying to stop. Exception message was '{runtimeException.Message}'"); }
            doLog?.Invoke(" - Scheduler Instance stopped");
        }
    }
}
