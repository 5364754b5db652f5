/*
 * Starts scheduler tasks and handles their completion. Starting by id uses cached task info when
 * present. Otherwise the task definition is fetched on the thread pool through a callback and
 * started from there, so that start can happen after the call returns. Starting a Task object
 * skips it if it is already running. Otherwise it creates a SchedulerWorkerTask, hooks the
 * completion handler, registers the worker in TaskInfoDictionary and starts it. The completion
 * handler logs the outcome and removes both registry entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renraro.Scheduling;

using Task = Renraro.Scheduling.Task;

namespace ElnoDex.WorkerTasks
{
    internal static class WorkerThreadHelper
    {
        public static void TryToStartWorkerTask(int taskId, StartType startType, TaskOperation taskOperation, 
		    Func<List<int>, List<Task>> getScheduledTasksCallback, Action<Task, TaskOperation> workerStartedCallback, Action<Task, TaskOperation, TaskLastRunResult, DateTime, TimeSpan> workerCompletedCallback)
        {
            // Null when the task's info is not cached, which sends the start through the fetch
            // path.
            var taskInfo = SingletonForTaskInfo.Instance.GetTaskInfo(taskId);
            if (taskInfo != null)
            {
                TryToStartWorkerTask(taskInfo.Task, startType, taskOperation, workerStartedCallback, workerCompletedCallback);
                return;
            }
            else
            {
                doFetchTaskInfoAndStartWorkerThread(taskId, startType, taskOperation, getScheduledTasksCallback, 
				    workerStartedCallback, workerCompletedCallback);
                return;
            }
        }

        private static void doFetchTaskInfoAndStartWorkerThread(int taskId, StartType startType, TaskOperation taskOperation, Func<List<int>, List<Task>> getScheduledTasksCallback, 
		    Action<Task, TaskOperation> workerStartedCallback, Action<Task, TaskOperation, TaskLastRunResult, DateTime, TimeSpan> workerCompletedCallback)
        {
            // The caller is not told of any failure here; fetch and start errors only appear in
            // the log.
            System.Threading.Tasks.Task.Run(() =>
            {
                doLog(startType, LogLevel.Debug, LogMessageKind.SchedulerConfigHandling, $"Scheduler fetches information for Task id {taskId}.");
                try
                {
                    List<int> taskIds = new List<int>() { taskId };
                    
                    // The callback receives a one-element id list; FirstOrDefault yields null if
                    // no matching task comes back.
                    var task = getScheduledTasksCallback(taskIds).FirstOrDefault(st => st.Id == taskId);
                    doLog(startType, LogLevel.Debug, LogMessageKind.SchedulerConfigHandlingSucceeded, $"Scheduler succesfully fetched Task with id {taskId}.");
                    TryToStartWorkerTask(task, startType, taskOperation, workerStartedCallback, workerCompletedCallback);
                }
				catch (Exception ex)
                {
                    // Also catches exceptions thrown while starting, including the
                    // NullReferenceException that TryToStartWorkerTask raises when the fetched
                    // task is null.
                    doLog(startType, LogLevel.Warn, LogMessageKind.SchedulerConfigHandlingFailed, $"Scheduler failed to fetch Task with id {taskId}." + (ex != null ? " Exception was: " + ex.Message : string.Empty));
                }
            });
        }

        public static void TryToStartWorkerTask(Task task, StartType startType, 
		TaskOperation taskOperation, Action<Task, TaskOperation> workerStartedCallback, 
		Action<Task, TaskOperation, TaskLastRunResult, DateTime, TimeSpan> workerCompletedCallback)
        {
            // DisplayName is read before any check, so a null task throws here.
            doLog(startType, LogLevel.Info, LogMessageKind.TaskInfo, "Starting task " + task.DisplayName);

            // A task whose Id has no value throws InvalidOperationException before anything is
            // registered.
            int taskId = task.Id!.Value;
            if (!TaskInfoDictionary.Instance.IsRunning(taskId))
            {
                var worker = new SchedulerWorkerTask(task, taskOperation, workerStartedCallback, workerCompletedCallback);
                // The handler is subscribed before Start, so a worker that finishes at once still
                // reaches WorkerTask_OnWorkerTaskCompleted.
                worker.OnWorkerTaskCompleted += WorkerTask_OnWorkerTaskCompleted;
                
                // Both entries are made before Start, because the completion handler reads the
                // start type and removes the worker; a missing entry would make it throw.
                TaskInfoDictionary.Instance.SetIsRunning(taskId, startType);
                TaskInfoDictionary.Instance.AddWorkerTask(taskId, worker);
                worker.Start();
                string startMsg = startType == StartType.Scheduled ? "Task " + task.DisplayName + " started according to schedule." : "Task " + task.DisplayName + " started manually.";
                doLog(startType, LogLevel.Info, LogMessageKind.TaskStarted, startMsg);
                return;
            }

            doLog(startType, LogLevel.Warn, LogMessageKind.TaskAlreadyRunning, "Can't start task " + task.DisplayName + "), since it is already running");            
        }

        /// <summary>
        /// Reads the start type first, because ClearIsRunning at the end removes it.
        /// </summary>
        public static void WorkerTask_OnWorkerTaskCompleted(Task scheduleTask, Exception exception)
        {
            int taskId = scheduleTask.Id!.Value;          
            var startType = TaskInfoDictionary.Instance.IsRunningStartType(taskId);

            if (exception != null)
            {
                // Subclasses such as TaskCanceledException also match, so any cancellation is
                // logged at Info instead of as an error.
                if (exception is OperationCanceledException)
                {
                    doLog(startType, LogLevel.Info, LogMessageKind.TaskCancelled, "Task " + scheduleTask.DisplayName + " was cancelled!");
                }
                else
                {
                    doLog(startType, LogLevel.Error, LogMessageKind.TaskExcepted, "Task " + scheduleTask.DisplayName + " excepted with message '" + exception.Message + "'", "Stack Trace: " + exception.StackTrace);
                }
            }
            else
            {
                doLog(startType, LogLevel.Info, LogMessageKind.TaskSucceeded, "Task " + scheduleTask.DisplayName + " completed succesfully");
            }
			// RemoveWorkerTask throws if the worker is absent, and then ClearIsRunning is not
			// reached and the id stays marked as running.
			TaskInfoDictionary.Instance.RemoveWorkerTask(taskId);
            TaskInfoDictionary.Instance.ClearIsRunning(taskId);
        }

        public static void doLog(StartType startType, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            // Every message goes to the shared scheduler log with the given level, kind, text and
            // details.
            SingletonSchedulerLog.Instance.LogFromScheduler( logLevel, logMessageKind, message, details);
        }
    }
}
