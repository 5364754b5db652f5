/*
 * Wires host-supplied callbacks into three background workers (a log flush task, a refresh task
 * and a main scheduling task) and runs them. Start must be called before CancelAndWaitFor, because
 * only Start assigns the worker fields that CancelAndWaitFor uses. From construction on, every
 * entry raised by the shared SingletonSchedulerLog is passed to the onLogEntry callback.
 */
using Renraro.Scheduling;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ElnoDex
{
    public class Scheduler
    {
        private SchedulerLogFlushTask flushLogTask;
        private SchedulerRefreshTask refreshTask;
        private SchedulerMainTask schedulerMainTask;

        private static object locker = new object();

        private Action doInitialize;
        private Func<List<int>, List<Task>> getScheduledTasksCallback;
        private Action<Task, TaskOperation> workerStartedCallback;
        private Action<Task, TaskOperation, TaskLastRunResult, DateTime, TimeSpan> workerCompletedCallback;
        private Func<List<TaskOperation>> getPendingTaskOperationsCallback;
        private Func<TaskGlobalSetting> getTaskGlobalSettingCallback;
        private Action<TaskOperation> enqueueTaskOperationCallback;
        private Action<TaskOperation, OperationCompleteKind> taskOperationCompletedCallback;
        private Action<List<TaskLogEntry>> writeLogEntriesToDBCallback;
        private Func<int, int, int> cleanUpLogEntriesCallback;
        private Func<int, int> cleanUpCompletedTaskOperationsCallback;

        private Action<TaskLogEntry, LogLevel> onLogEntry = null;

        public Scheduler(Action doInitialize,
            Func<List<int>, List<Task>> getScheduledTasksCallback,
            Action<Task, TaskOperation> workerStartedCallback,
            Action<Task, TaskOperation, TaskLastRunResult, DateTime, TimeSpan> workerCompletedCallback,
            Func<List<TaskOperation>> getPendingTaskOperationsCallback, 
            Func<TaskGlobalSetting> getTaskGlobalSettingCallback,
            Action<TaskOperation> enqueueTaskOperationCallback, 
            Action<TaskOperation, OperationCompleteKind> taskOperationCompletedCallback,
            Action<List<TaskLogEntry>> writeLogEntriesToDBCallback,
            Func<int, int, int> cleanUpLogEntriesCallback,
            Func<int, int> cleanUpCompletedTaskOperationsCallback,
            Action<TaskLogEntry, LogLevel> onLogEntry)
        {
            this.doInitialize = doInitialize;
            this.getScheduledTasksCallback = getScheduledTasksCallback;
            this.workerStartedCallback = workerStartedCallback;
            this.workerCompletedCallback = workerCompletedCallback;

            this.getPendingTaskOperationsCallback = getPendingTaskOperationsCallback;
            this.enqueueTaskOperationCallback = enqueueTaskOperationCallback;
            this.taskOperationCompletedCallback = taskOperationCompletedCallback;

            this.getTaskGlobalSettingCallback = getTaskGlobalSettingCallback;
            this.writeLogEntriesToDBCallback = writeLogEntriesToDBCallback;
            this.cleanUpLogEntriesCallback = cleanUpLogEntriesCallback;
            this.cleanUpCompletedTaskOperationsCallback = cleanUpCompletedTaskOperationsCallback;
            this.onLogEntry = onLogEntry;

            // The subscription is made on the process-wide log, so a handler is added for each
            // Scheduler constructed and entries from any component reach it, whatever their level.
            SingletonSchedulerLog.Instance.OnLogEntry += Instance_OnLogEntry;
        }

        /// <summary>
        /// Passes on the entry and the current master level; with a null onLogEntry nothing
        /// happens.
        /// </summary>
        private void Instance_OnLogEntry(TaskLogEntry schedulerLogEntry, LogLevel logLevel)
        {
            onLogEntry?.Invoke(schedulerLogEntry, logLevel);
        }

        /// <summary>
        /// Starts the scheduler with a flush log thread, refresh thread (Fetching tasks to schedule), and scheduling thread.
        /// </summary>
        public void Start()
        {
            //Singletons are all static, because we can only have one!
            SingletonForTaskInfo.Instance.Initialize();
            SingletonForTaskGlobalSetting.Instance.Initialize();


            // A null setting falls back to defaults so the master log level can still be set
            // before any worker starts logging.
            TaskGlobalSetting globalSetting = getTaskGlobalSettingCallback();
            if (globalSetting == null)
            {
                globalSetting = TaskGlobalSetting.CreateTaskGlobalSettingWithDefaults();
            }

            // This is set before the workers exist, so entries below this level are kept out of
            // the flush buffer from the first message on.
            SingletonSchedulerLog.Instance.MasterLogLevel = (LogLevel)globalSetting.GetSettingValueProtected(TaskGlobalSettingType.LogLevel);

            // Host initialization runs after the level is set and before any worker is built.
            doInitialize?.Invoke();

            schedulerMainTask = new SchedulerMainTask(getScheduledTasksCallback, workerStartedCallback, workerCompletedCallback, taskOperationCompletedCallback, null);
            // The refresh task shares the getScheduledTasks and taskOperationCompleted callbacks
            // with the main task.
            refreshTask = new SchedulerRefreshTask(getScheduledTasksCallback, getPendingTaskOperationsCallback, getTaskGlobalSettingCallback, enqueueTaskOperationCallback, taskOperationCompletedCallback);
            flushLogTask = new SchedulerLogFlushTask(writeLogEntriesToDBCallback, cleanUpLogEntriesCallback, cleanUpCompletedTaskOperationsCallback);

            // The flush task starts first so it is already running when the others log; its loop
            // then polls until the global settings singleton reports a first fetch.
            flushLogTask.Start();
            refreshTask.Start();
            schedulerMainTask.Start();
        }

        /// <summary>
        /// Both Cancel calls come before either Wait so the main and refresh tasks wind down
        /// together; the flush task is cancelled only after both finish, so entries they log while
        /// ending are still written, and its exit ends with one last flush.
        /// </summary>
        public void CancelAndWaitFor()
        {
            schedulerMainTask.Cancel();
            refreshTask.Cancel();
            schedulerMainTask.Wait();
            refreshTask.Wait();

            flushLogTask.Cancel();
            flushLogTask.Wait();
        }
    }
}
