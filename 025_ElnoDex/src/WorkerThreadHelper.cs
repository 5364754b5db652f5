/*
 * Starts scheduler tasks and cleans up after them. A start by id uses cached task info when there
 * is some. Otherwise it fetches the task through the caller's callback on a thread-pool task and
 * then starts it. Starting refuses an id that TaskInfoDictionary marks as running. It registers
 * the running state and the worker before calling Start, and the completion handler reads the
 * start type and then removes both entries. All logging here goes through doLog to the scheduler
 * log singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Api;
using Renraro.Scheduling;

namespace ElnoDex
{
    public static class WorkerThreadHelper
    {
        /// <summary>
        /// Try to start a workerTask
        /// </summary>
        /// <param name="taskId">the taskId</param>
        /// <param name="startType">How the task is to be startet</param>
        /// <param name="taskOperation">How the task is to be started</param>
        /// <param name="workerStartedCallback">Thread action performed when worker is starting</param>
        /// <param name="workerCompletedCallback">Thread actioned performed when worker is done</param>
        public static void TryToStartWorkerTask(int taskId, StartType startType, TaskOperation taskOperation, Func<List<int>, List<Task>> getScheduledTasksCallback, Action<Task, TaskOperation> workerStartedCallback, Action<Task, TaskOperation, TaskLastRunResult, DateTime, TimeSpan> workerCompletedCallback)
        {
            // A null result means the task is not cached, so it must be fetched before it can
            // start.
            var taskInfo = SingletonForTaskInfo.Instance.GetTaskInfo(taskId);
            if (taskInfo != null)
            {
                TryToStartWorkerTask(taskInfo.Task, startType, taskOperation, workerStartedCallback, workerCompletedCallback);
            }
            else
            {
                doFetchTaskInfoAndStartWorkerThread(taskId, startType, taskOperation, getScheduledTasksCallback, workerStartedCallback, workerCompletedCallback);
            }
        }

        private static void doFetchTaskInfoAndStartWorkerThread(int taskId, StartType startType, TaskOperation taskOperation, Func<List<int>, List<Task>> getScheduledTasksCallback, Action<Task, TaskOperation> workerStartedCallback, Action<Task, TaskOperation, TaskLastRunResult, DateTime, TimeSpan> workerCompletedCallback)
        {
            // Fire-and-forget: the method returns before the fetch happens, and the returned task
            // is not kept, so failures surface only through the log in the catch.
            var task = System.Threading.Tasks.Task.Run(() =>
            {
                doLog(startType, LogLevel.Debug, LogMessageKind.FetchTask_CallingApi, $"Scheduler fetches information for Task id {taskId}.");

                try
                {
                    var tasks = getScheduledTasksCallback(new List<int> { taskId });

                    // FirstOrDefault yields null when the callback did not return this id; the
                    // start call then throws on task.DisplayName, and that is logged below as a
                    // fetch failure.
                    var t = tasks.FirstOrDefault(st => st.Id == taskId);

                    doLog(startType, LogLevel.Debug, LogMessageKind.FetchTask_FetchedSucces, $"Scheduler succesfully fetched Task with id {taskId}.");

                    TryToStartWorkerTask(t, startType, taskOperation, workerStartedCallback, workerCompletedCallback);
                }
                catch (Exception exception)
                {
                    doLog(startType, LogLevel.Error, LogMessageKind.FetchTask_FetchedError, $"Scheduler failed to fetch Task with id {taskId}." + (exception != null ? " Exception was: " + exception.Message : string.Empty));
                }
            });
        }

        /// <summary>
        /// Try to start a workerTask
        /// </summary>
        /// <param name="task">the task</param>
        /// <param name="startType">How the task is to be startet</param>
        /// <param name="taskOperation">How the task is to be started</param>
        /// <param name="workerStartedCallback">Thread action performed when worker is starting</param>
        /// <param name="workerCompletedCallback">Thread actioned performed when worker is done</param>
        public static void TryToStartWorkerTask(Task task, StartType startType, TaskOperation taskOperation, Action<Task, TaskOperation> workerStartedCallback, Action<Task, TaskOperation, TaskLastRunResult, DateTime, TimeSpan> workerCompletedCallback)
        {
            doLog(startType, LogLevel.Information, LogMessageKind.TaskStarting, "Starting task " + task.DisplayName);

            // Id.Value throws InvalidOperationException when the task has no id.
            int taskId = task.Id.Value;
            //check for task already being run
            if (!TaskInfoDictionary.Instance.IsRunning(taskId))
            {
                SchedulerWorkerTask workerTask = new SchedulerWorkerTask(task, taskOperation, workerStartedCallback, workerCompletedCallback);
                // Subscribed before Start so that even a worker finishing at once triggers the
                // cleanup handler.
                workerTask.OnWorkerTaskCompleted += WorkerTask_OnWorkerTaskCompleted;

                // Both entries are made before Start because the completion handler reads the
                // start type and removes the worker; AddWorkerTask throws TaskException if a
                // worker for the id is still registered.
                TaskInfoDictionary.Instance.SetIsRunning(taskId, startType);
                TaskInfoDictionary.Instance.AddWorkerTask(taskId, workerTask);

                // Start the task
                workerTask.Start();

                // Log about the task started
                string message = (startType == StartType.StartOnSchedule) ? "Task " + task.DisplayName + " started according to schedule." : "Task " + task.DisplayName + " started manually.";
                doLog(startType, LogLevel.Information, LogMessageKind.TaskStarted, message);
            }
            else
            {
                // A second start for a running id only logs an error; the running worker is left
                // untouched.
                doLog(startType, LogLevel.Error, LogMessageKind.TaskInProgress, "Can't start task " + task.DisplayName + "), since it is already running");
            }
        }

        public static void WorkerTask_OnWorkerTaskCompleted(Task scheduleTask, Exception exception)
        {
            var taskId = scheduleTask.Id.Value;

            // Read before the entries are cleared at the end, since IsRunningStartType throws once
            // the id is gone.
            var startType = TaskInfoDictionary.Instance.IsRunningStartType(taskId);
            if (exception != null)
            {
                // Cancellation is logged at Information level rather than as an error.
                if (exception is OperationCanceledException)
                {
                    doLog(startType, LogLevel.Information, LogMessageKind.TaskCancelled, "Task " + scheduleTask.DisplayName + " was cancelled!");
                }
                else
                {
                    doLog(startType, LogLevel.Error, LogMessageKind.TaskExceptionOnTick, "Task " + scheduleTask.DisplayName + " excepted with message '" + exception.Message + "'", "Stack Trace: " + exception.StackTrace);
                }
            }
            else
            {
                doLog(startType, LogLevel.Information, LogMessageKind.TaskStoppedSuccesfully, "Task " + scheduleTask.DisplayName + " completed succesfully");
            }

            // The worker is removed before the running flag; if RemoveWorkerTask throws because no
            // worker is registered, ClearIsRunning does not run and the id stays marked as
            // running.
            TaskInfoDictionary.Instance.RemoveWorkerTask(taskId);
            TaskInfoDictionary.Instance.ClearIsRunning(taskId);
        }

        /// <summary>
        /// Every message from this class is forwarded here to SingletonSchedulerLog with its level,
        /// kind, message and optional details.
        /// </summary>
        public static void doLog(StartType startType, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            SingletonSchedulerLog.Instance.LogFromScheduler(logLevel, logMessageKind, message, details);
        }
    }
}
