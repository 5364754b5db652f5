/*
 * Runs a long-running background loop that feeds the scheduler loop through shared singletons. On
 * each 200 ms pass it pulls pending task operations, at most once per configured interval, puts
 * them on SingletonTaskOperationQueue and hands each one to an enqueue callback. It fetches global
 * settings again when SingletonForTaskGlobalSetting marks them stale, fetches scheduled tasks when
 * SingletonForTaskInfo asks for it, and answers its ping flag. Callback failures are logged and
 * the loop carries on; only cancellation or an exception escaping a step ends it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Scheduling;
using Task = System.Threading.Tasks.Task;
using SchedulingTask = Renraro.Scheduling.Task;

namespace ElnoDex
{
    public class SchedulerRefreshTask
    {
        #region private fields
        private Task task;
        private CancellationTokenSource cancellationTokenSource;
        private CancellationToken token;
        private readonly Func<TaskGlobalSetting> getTaskGlobalSettingCallback;
        private readonly Func<List<TaskOperation>> getPendingTaskOperationsCallback;

        private readonly Func<List<int>, List<SchedulingTask>> getScheduledTasksCallback;
        private readonly Action<TaskOperation> enqueueTaskOperationCallback;
        private readonly Action<TaskOperation, OperationCompleteKind> taskOperationCompletedCallback;

        /// <summary>
        /// Time of the last successful pull of pending operations; null forces a pull on the first
        /// pass.
        /// </summary>
        private DateTime? lastEnqueTime = null;
        #endregion

        #region constructors 
        public SchedulerRefreshTask(
            Func<List<int>, List<SchedulingTask>> getScheduledTasksCallback,
            Func<List<TaskOperation>> getPendingTaskOperationsCallback,
            Func<TaskGlobalSetting> getTaskGlobalSettingCallback,
            Action<TaskOperation> enqueueTaskOperationCallback,
            Action<TaskOperation, OperationCompleteKind> taskOperationCompletedCallback)
        {
            this.getScheduledTasksCallback = getScheduledTasksCallback;
            this.getPendingTaskOperationsCallback = getPendingTaskOperationsCallback;
            this.getTaskGlobalSettingCallback = getTaskGlobalSettingCallback;
            this.enqueueTaskOperationCallback = enqueueTaskOperationCallback;
            this.taskOperationCompletedCallback = taskOperationCompletedCallback;
            cancellationTokenSource = new CancellationTokenSource();
            token = cancellationTokenSource.Token;
        }
        #endregion

        #region public methods 
        public void Start()
        {
            // Dedicated thread for a loop that only ends by throwing; a token already cancelled
            // before the start stops doWork from running.
            task = Task.Factory.StartNew(() => doWork(), token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }
        
        /// <summary>
        /// Does not block, unlike the scheduler's Cancel: CancelAfter signals the token after the
        /// given delay (0 cancels at once), and any exception it raises is swallowed.
        /// </summary>
        public void Cancel(int timeOutInMilliSeconds = 0)
        {
            try
            {
                cancellationTokenSource.CancelAfter(timeOutInMilliSeconds);
            }
            catch{}
        }

        public void Wait()
        {
            task.Wait();
        }
        #endregion

        #region private methods 
        /// <summary>
        /// Order per pass: operations, then settings, then tasks, then the ping answer, followed by
        /// a 200 ms sleep.
        /// </summary>
        private void doWork()
        {
            Exception refreshTaskException = null;
            try
            {
                doLog(LogLevel.Info, LogMessageKind.RefreshTaskStarted, "Refresh Task started");

                while (true)
                {
                    // Cancellation is checked once per pass, so a stop request waits for the
                    // current pass's callbacks to return.
                    token.ThrowIfCancellationRequested();

                    enqueueOperations();
                    refreshTaskGlobalSettings();
                    refreshTasks();

                    handlePing();

                    Thread.Sleep(200);
                }
            }
            catch (Exception ex)
            {
                refreshTaskException = ex;
            }
            finally
            {
                // The loop only ends by throwing, so refreshTaskException is set whenever this
                // block runs.
                if(refreshTaskException is OperationCanceledException)
                {
                    doLog(LogLevel.Info, LogMessageKind.RefreshTaskStopped, "Refresh Task ended");
                }
                else
                {
                    doLog(LogLevel.Error, LogMessageKind.RefreshTaskEndedWithException, $"Refresh Task ended with an exception: '{refreshTaskException.Message}'", "Stack Trace: " + refreshTaskException.StackTrace);
                }
            }
        }

        private void refreshTaskGlobalSettings()
        {
            if (SingletonForTaskGlobalSetting.Instance.IsRefreshNeeded)
            {
                doLog(LogLevel.Debug, LogMessageKind.RefreshTaskLoop_TaskGlobalSettingNeedsUpdate, "Update of settings needed");


                // A successful fetch is stored, and the master log level is taken from it, so a
                // changed level applies to later log calls from both loops.
                if(tryGetTaskGlobalSettingsFromCallback(out var taskGlobalSetting))
                {
                    SingletonForTaskGlobalSetting.Instance.RefreshGlobalTaskSettings(taskGlobalSetting);
                    SingletonSchedulerLog.Instance.MasterLogLevel = (LogLevel)taskGlobalSetting.GetSettingValueProtected(TaskGlobalSettingType.LogLevel);
                    doLog(LogLevel.Info, LogMessageKind.RefreshTaskLoop_TaskGlobalSettingFetched, "Found new settings");
                }

            }
            else
            {
                doLog(LogLevel.Debug, LogMessageKind.RefreshTaskLoop_TaskGlobalSettingsDontNeedUpdate, "No update of settings needed");
            }
        }

        /// <summary>
        /// Returns true with default settings when the callback returns null. It returns false only
        /// when the callback is missing or throws, and then taskGlobalSetting stays null.
        /// </summary>
        private bool tryGetTaskGlobalSettingsFromCallback(out TaskGlobalSetting taskGlobalSetting)
        {
            taskGlobalSetting = null;
            try
            {
                if(getTaskGlobalSettingCallback == null)
                {
                    throw new Exception("Callback for retrieving settings is not assigned.");
                }

                taskGlobalSetting = getTaskGlobalSettingCallback();

                if(taskGlobalSetting == null)
                {
                    taskGlobalSetting = TaskGlobalSetting.CreateTaskGlobalSettingWithDefaults();
                }
                return true;
            }
            catch(Exception ex)
            {
                doLog(LogLevel.Error, LogMessageKind.RefreshTaskLoop_TaskGlobalSettingFetchError, $"Exceptioned happened in Get Task Global Settings call back. Exception message was: '{ex.Message}'",
                   "Stack Trace: " + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Enqueues pending operations from the database.
        /// </summary>
        private void enqueueOperations()
        {
            // Pulls only when no pull has succeeded yet or when more than
            // SecondsBetweenTaskOperationQueueChecks seconds have passed since the last successful
            // one. Because lastEnqueTime changes only on success, a failed pull is retried on the
            // next 200 ms pass.
            if(!lastEnqueTime.HasValue || (TaskHelper.GetUtcNow() - lastEnqueTime.Value > TimeSpan.FromSeconds(ScheduleConstants.SecondsBetweenTaskOperationQueueChecks)))
            {
                doLog(LogLevel.Debug, LogMessageKind.RefreshTaskLoop_FetchingPendingOperations, "Enqueing pending operations from database");

                try
                {
                    if(tryGetPendingOperationsFromCallback(out var taskOperationList))
                    {
                        // The whole list goes onto the in-process queue that the scheduler drains;
                        // each operation is also passed to the enqueue callback below.
                        SingletonTaskOperationQueue.Instance.EnqueueOperationList(taskOperationList);
                        foreach(var taskOperation in  taskOperationList)
                        {
                            doEnqueueTaskOperation(taskOperation);
                        }

                        if(taskOperationList.Count > 0)
                        {
                            doLog(LogLevel.Info, LogMessageKind.RefreshTaskEnqueuedTaskOperations, $"Enqueued {taskOperationList.Count} task operations for scheduler");
                        }

                        lastEnqueTime = TaskHelper.GetUtcNow();
                    }
                }
                catch(Exception)
                {
                }
            }
        }

        /// <summary>
        /// Passes one operation to the enqueue callback. If the callback is missing or throws, the
        /// operation is reported as Failed right away.
        /// </summary>
        private void doEnqueueTaskOperation(TaskOperation taskOperation)
        {
            int taskOperationId = -1;
            int taskId = -1;

            try
            {
                taskOperationId = taskOperation.Id.HasValue ? taskOperation.Id.Value : -1;
                // If this throws, taskId stays -1 and the failure message leaves out the task id.
                taskId = taskOperation.GetTaskIdWhereOperationTypeRequiresIt();

                if (enqueueTaskOperationCallback == null)
                {
                    throw new Exception("Callback for retrieving Pending Operations is not assigned.");
                }

                enqueueTaskOperationCallback(taskOperation);
                doLog(LogLevel.Debug, LogMessageKind.RefreshTaskEnqueuedSingleTaskOperation,
                    $"{taskOperation.OperationType}-operation for task id {taskId} was enqueed to scheduler (Task operation id: {taskOperationId}).");
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Warning, LogMessageKind.RefreshTaskNotAbleToEnqueueTaskOperation,
                    $"Failed to enque task operation '{taskOperation.OperationType}' {(taskId != -1 ? $" for task id {taskId}" : "")} (Task operation id: {taskOperationId}). Exception was: '{ex.Message}'.",
                    "Stack Trace: " + ex.StackTrace);

                doSetTaskOperationCompleted(taskOperation, OperationCompleteKind.Failed);
            }
        }

        /// <summary>
        /// Reports completion through the callback; any failure here is only logged and never stops
        /// the loop.
        /// </summary>
        private void doSetTaskOperationCompleted(TaskOperation taskOperation, OperationCompleteKind operationCompleteKind)
        {
            int taskOperationId = -1;
            
            try
            {
                taskOperationId = taskOperation.Id.HasValue ? taskOperation.Id.Value : -1;

                if (taskOperationCompletedCallback == null)
                {
                    throw new Exception("Callback for setting Task Operation completed is not assigned.");
                }

                taskOperationCompletedCallback(taskOperation, operationCompleteKind);
                doLog(LogLevel.Debug, LogMessageKind.RefreshTaskTaskOperationSetCompleted,
                    $"{taskOperation.OperationType}-operation was set completed (CompleteKind {operationCompleteKind}, Task operation id: {taskOperationId}).");
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Warning, LogMessageKind.RefreshTaskNotAbleToSetTaskOperationCompleted,
                    $"Failed to set task operation '{taskOperation.OperationType} as completed (CompleteKind {operationCompleteKind}, Task operation id: {taskOperationId}). Exception was: '{ex.Message}'.",
                    "Stack Trace: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns true even when the callback returns null, and false only when the callback is
        /// missing or throws.
        /// </summary>
        private bool tryGetPendingOperationsFromCallback(out List<TaskOperation> taskOperationList)
        {
            taskOperationList = null;
            try
            {
                if (getPendingTaskOperationsCallback == null)
                {
                    throw new Exception("Callback for retrieving Pending Operations is not assigned.");
                }

                taskOperationList = getPendingTaskOperationsCallback();
                
                return true;
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Error, LogMessageKind.RefreshTaskLoop_FetchingPendingOperationsError, $"Exceptioned happened in Pending Operations call back. Exception message was: '{ex.Message}'",
                    "Stack Trace: " + ex.StackTrace);
                return false;
            }
        }

        private void refreshTasks()
        {
            // When a fetch is requested but fails, an empty list is applied in place of the
            // previous tasks, so the scheduler sees no tasks until they are fetched again.
            if (SingletonForTaskInfo.Instance.DoesRefreshTaskNeedToRefresh)
            {
                doLog(LogLevel.Debug, LogMessageKind.RefreshTaskLoop_TasksNeedsUpdate, "Update of Tasks needed");

                if (tryGetScheduledTasksFromCallback(out var tasks))
                {
                    SingletonForTaskInfo.Instance.ApplyFetchedTasks(tasks);
                    doLog(LogLevel.Info, LogMessageKind.RefreshTaskLoop_TasksDbFetchedSince, $"Found {tasks.Count} task(s) to run");
                }
                else
                {
                    SingletonForTaskInfo.Instance.ApplyFetchedTasks(new List<SchedulingTask>());
                }
            }
            else
            {
                doLog(LogLevel.Debug, LogMessageKind.RefreshTaskLoop_TasksDontNeedUpdate, "No update of tasks needed");
            }
        }

        private bool tryGetScheduledTasksFromCallback(out List<SchedulingTask> scheduledTasks)
        {
            scheduledTasks = null;
            try
            {
                if (getScheduledTasksCallback == null)
                {
                    throw new Exception("Callback for retrieving Scheduled Tasks is not assigned.");
                }

                // Called with a null id list; a null result is turned into an empty list, so Count
                // can be read safely afterwards.
                scheduledTasks = getScheduledTasksCallback(null) ?? new List<SchedulingTask>();
                return true;
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Error, LogMessageKind.RefreshTaskLoop_TaskDbFetchError, $"Exceptioned happened in Scheduled Task call back. Exception message was: '{ex.Message}'",
                    "Stack Trace: " + ex.StackTrace);
                return false;
            }
        }

        private void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            SingletonSchedulerLog.Instance.LogFromRefreshTask(logLevel, logMessageKind, message, details);
        }

        private void handlePing()
        {
            // Same one-time ping answer as the scheduler loop, using the RefreshTask flag.
            if(SingletonForPing.Instance.IsFlagClear(SchedulerTaskType.RefreshTask))
            {
                SingletonForPing.Instance.SetFlag(SchedulerTaskType.RefreshTask);
                doLog(LogLevel.Info, LogMessageKind.RefreshTaskAnsweredPing, $"Ping answered by Refresh Task");
            }
        }


        #endregion
       
    }
}
