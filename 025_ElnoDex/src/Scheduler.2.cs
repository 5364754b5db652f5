/*
 * Wires a set of caller-supplied callbacks into three background workers (the main scheduling
 * task, the refresh task and the log flush task) and starts and stops them as one unit. The
 * constructor only stores the delegates and subscribes to the shared scheduler log, and nothing
 * runs until Start. Start initializes the shared task-info and global-setting singletons, applies
 * the master log level and runs the optional initializer. It then builds and launches the workers.
 * CancelAndWaitFor must follow Start, since the worker fields are assigned only there.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Renraro.Logic;
using Pims.Dal;
using Renraro.Scheduling;
using Renraro.DateTimeUtil;

using Task = Renraro.Scheduling.Task;

namespace ElnoDex
{
    public class Scheduler
    {
        private static object locker = new object();

        SchedulerLogFlushTask flushLogTask = null;
        SchedulerRefreshTask refreshTask = null;
        SchedulerMainTask schedulerMainTask = null;

        Action doInitialize;
        Func<List<int>, List<Task>> getScheduledTasksCallback = null;
        Action<Task, TaskOperation> workerStartedCallback = null;
        Action<Task, TaskOperation, TaskLastRunResult, DateTime, TimeSpan> workerCompletedCallback = null;
        Func<List<TaskOperation>> getPendingTaskOperationsCallback = null;
        Func<TaskGlobalSetting> getTaskGlobalSettingCallback = null;
        Action<TaskOperation> enqueueTaskOperationCallback = null;
        Action<TaskOperation, OperationCompleteKind> taskOperationCompletedCallback = null;
        Action<List<TaskLogEntry>> writeLogEntriesToDBCallback = null;
        Func<int, int, int> cleanUpLogEntriesCallback = null;
        Func<int, int> cleanUpCompletedTaskOperationsCallback = null;

        Action<TaskLogEntry, LogLevel> onLogEntry = null;

        public Scheduler( 
                          Action doInitialize,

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

                          Action<TaskLogEntry, LogLevel> onLogEntry
                         )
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

            // Every Scheduler that is constructed adds its own handler to the process-wide log, so
            // each instance receives every entry logged by any component, including entries below
            // the master level.
            SingletonSchedulerLog.Instance.OnLogEntry += Instance_OnLogEntry;
        }

        private void Instance_OnLogEntry(TaskLogEntry schedulerLogEntry, LogLevel logLevel)
        {
            // Passes the entry on together with the master level in force when it was raised,
            // leaving any filtering to the receiver. This runs inside the log's lock, so a slow
            // handler holds up every thread that logs.
            onLogEntry?.Invoke(schedulerLogEntry, logLevel);
        }

        public void Start()
        {
            SingletonForTaskInfo.Instance.Initialize();

            SingletonForTaskGlobalSetting.Instance.Initialize();
            // The settings are read through the caller's callback, and a null result falls back to
            // defaults so that the master level below always has a value.
            TaskGlobalSetting globalSetting = getTaskGlobalSettingCallback();
            if (globalSetting == null)
                globalSetting = TaskGlobalSetting.CreateTaskGlobalSettingWithDefaults();
            // This is set before the initializer runs, so entries logged during initialization are
            // already filtered at the configured level.
            SingletonSchedulerLog.Instance.MasterLogLevel = (LogLevel)globalSetting.GetSettingValueProtected( TaskGlobalSettingType.MasterLogLevel );

            doInitialize?.Invoke();

            schedulerMainTask = new SchedulerMainTask( getScheduledTasksCallback, workerStartedCallback, workerCompletedCallback, taskOperationCompletedCallback, null); // no log entry callback
            refreshTask = new SchedulerRefreshTask( getScheduledTasksCallback, getPendingTaskOperationsCallback, getTaskGlobalSettingCallback, enqueueTaskOperationCallback, taskOperationCompletedCallback);
            flushLogTask = new SchedulerLogFlushTask( writeLogEntriesToDBCallback, cleanUpLogEntriesCallback, cleanUpCompletedTaskOperationsCallback);

            // The flush task starts first so it is already draining the log when the other two
            // begin. It waits internally until the global settings have been fetched for the first
            // time.
            flushLogTask.Start();
            refreshTask.Start();
            schedulerMainTask.Start();
        }

        public void CancelAndWaitFor()
        {
            // The main and refresh tasks are cancelled and awaited before the flush task. Entries
            // they log while stopping are therefore still in the buffer for the flush task's final
            // write.
            schedulerMainTask.Cancel();
            refreshTask.Cancel();
            schedulerMainTask.Wait();
            refreshTask.Wait();

            flushLogTask.Cancel();
            flushLogTask.Wait();
        }
    }
}
