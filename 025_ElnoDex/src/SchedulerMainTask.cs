/*
 * Runs the scheduler loop on a long-running background task. The loop first waits until global
 * settings and task infos have been fetched once into shared singletons. It then walks consecutive
 * time windows and starts each enabled task whose earliest next date falls inside the current
 * window. At the start of each pass it drains the operations queued in SingletonTaskOperationQueue
 * and reports each one as completed through a callback. Between passes it sleeps in 200 ms steps,
 * answering pings and checking the cancellation token; callers use Start, later Cancel, then Wait.
 */
using Renraro.Scheduling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Renraro.DateTimeUtil;
using ElnoDex.WorkerTasks;
using Task = System.Threading.Tasks.Task;
using SchedulingTask = Renraro.Scheduling.Task;

namespace ElnoDex
{
    /// <summary>
    /// Owns one background loop; the worker callbacks passed in are only forwarded to
    /// WorkerThreadHelper, and the completion callback is used to report applied operations.
    /// </summary>
    public class SchedulerMainTask
    {
        #region private fields
        /// <summary>
        /// Handle of the loop created by Start; Wait blocks on it, so Start must be called first.
        /// </summary>
        private Task task;
        /// <summary>
        /// Latest scheduler settings, replaced at the top of a pass whenever the singleton reports
        /// a new value; sleepUntilNext reads the sleep duration from it, so a value must have been
        /// taken in the first pass before the first sleep.
        /// </summary>
        private TaskGlobalSetting taskGlobalSetting;
        /// <summary>
        /// Used only for manual starts, where WorkerThreadHelper receives a task id instead of a
        /// task object.
        /// </summary>
        private readonly Func<List<int>, List<SchedulingTask>> getScheduledTasksCallback;
        private readonly Action<SchedulingTask, TaskOperation> workerStartedCallback;
        private readonly Action<SchedulingTask, TaskOperation, TaskLastRunResult, DateTime, TimeSpan> workerCompletedCallback;
        private readonly Action<TaskOperation, OperationCompleteKind> taskOperationCompletedCallback;
        /// <summary>
        /// Optional hook, called once after the first fetches and before the first window is
        /// computed.
        /// </summary>
        private readonly Action resetTime;

        /// <summary>
        /// One source per instance; Cancel signals it, and both the StartNew call and the loop's
        /// ThrowIfCancellationRequested checks observe its token.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        private CancellationToken token;
        #endregion

        #region constructors 
        public SchedulerMainTask(
            Func<List<int>, List<SchedulingTask>> getScheduledTasksCallback,
            Action<SchedulingTask, TaskOperation> workerStartedCallback,
            Action<SchedulingTask, TaskOperation, TaskLastRunResult, DateTime, TimeSpan> workerCompletedCallback,
            Action<TaskOperation, OperationCompleteKind> taskOperationCompletedCallback,
            Action resetTime = null)
        {

            this.getScheduledTasksCallback = getScheduledTasksCallback;
            this.workerStartedCallback = workerStartedCallback;
            this.workerCompletedCallback = workerCompletedCallback;
            this.taskOperationCompletedCallback = taskOperationCompletedCallback;
            this.resetTime = resetTime;
            cancellationTokenSource = new CancellationTokenSource();
            token = cancellationTokenSource.Token;
        }
        #endregion

        #region public methods 
        public void Start()
        {
            // LongRunning requests a dedicated thread, because doWork blocks with Thread.Sleep and
            // only returns once it throws. If the token is already cancelled before the task
            // begins, doWork does not run at all.
            task = Task.Factory.StartNew(() => doWork(), token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Cancels the worker tasks first, waits the given number of milliseconds, and only then
        /// signals the loop. The loop exits at its next ThrowIfCancellationRequested check, not at
        /// once.
        /// </summary>
        public void Cancel(int timeOutInMilleSeconds = 0)
        {
            TaskInfoDictionary.Instance.CancelAllWorkerTasks();
            Thread.Sleep(timeOutInMilleSeconds); // waint a moment, to allow scheuler to do a minimum cleanup;
            cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Blocks until doWork returns; doWork catches its own exceptions, so a normal stop ends
        /// the task without an error from the loop itself.
        /// </summary>
        public void Wait()
        {
            task.Wait();
        }
        #endregion

        #region private methods - main executing code 
        /// <summary>
        /// Every exception, cancellation included, ends the loop and is only logged in finally: an
        /// OperationCanceledException is logged as a normal stop, anything else as an error.
        /// </summary>
        private void doWork()
        {
            doLog(LogLevel.Info, LogMessageKind.SchedulerStarted, "Starting scheduler");
            Exception schedulerException = null;

            try
            {
                // Both waits poll every 200 ms and honour cancellation, so if the first fetch
                // never completes the scheduler stays here until Cancel is called.
                while (!SingletonForTaskGlobalSetting.Instance.IsTaskGlobalInfoFetchedFirstTime)
                {
                    token.ThrowIfCancellationRequested();
                    doLog(LogLevel.Debug, LogMessageKind.SchedulerLoop_WaitingForGlobalSettingFirstTimeRead, "Scheduler waits for Task Global Settings to be fetched first time");
                    Thread.Sleep(200);
                }

                while (!SingletonForTaskInfo.Instance.IsTasksFetchedFirstTime)
                {
                    token.ThrowIfCancellationRequested();
                    doLog(LogLevel.Debug, LogMessageKind.SchedulerLoop_WaitingForTaskFirstTimeRead, "Scheduler waits for Tasks to be fetched first time");
                    Thread.Sleep(200);
                }

                // Called before the first window is taken from TaskHelper.GetUtcNow, so whatever
                // the hook changes is in effect when the starting window is computed.
                if(resetTime != null)
                {
                    doLog(LogLevel.Debug, LogMessageKind.SchedulerTimeResetted, "Scheduler resets time");
                    resetTime();
                }


                // The first window is one second long and starts at the current time rounded by
                // RoundToSeconds, for example 10:00:00 to 10:00:01.
                var from = TaskHelper.GetUtcNow().RoundToSeconds(DateTimeKind.Utc);
                var to = from.AddSeconds(1.0);
                List<TaskInfo> allTasks = null;

                // Each pass handles the window (from, to]. A run date equal to a window boundary
                // belongs only to the window that ends at it, so no run is started twice.
                while (true)
                {
                    if(SingletonForTaskGlobalSetting.Instance.TryGetTaskGlobalSetting( SchedulerTaskType.SchedulerTask, out var newTaskGlobalSetting))
                    {
                        taskGlobalSetting = newTaskGlobalSetting;
                        doLog(LogLevel.Debug, LogMessageKind.SchedulerLoop_FoundNewTaskGlobalSettings, "Found new Task Global Settings");
                    }

                    // Both branches reload the list on every pass; only the first branch also logs
                    // the task count.
                    if (allTasks == null || SingletonForTaskInfo.Instance.DoesSchedulerNeedToUpdateTaskInfos)
                    {
                        allTasks = SingletonForTaskInfo.Instance.GetTaskInfoList();
                        doLog(LogLevel.Debug, LogMessageKind.SchedulerLoop_FoundTasks, $"Found {allTasks.Count} {(allTasks.Count == 1 ? "task" : "tasks")} to schedule");
                    }
                    else
                    {
                        allTasks = SingletonForTaskInfo.Instance.GetTaskInfoList();
                    }

                    
                    doLog(LogLevel.Debug, LogMessageKind.SchedulerLoop_TimeSlot, $"Handles timeslot from {@from.ToDisplayTimeOnlyWithTicks()} to {@to.ToDisplayTimeOnlyWithTicks()}");

                    // Operations are applied before tasks are checked, so a manual start or stop
                    // takes effect in the same pass it was dequeued.
                    applyQueuedOperations(ref allTasks);

                    foreach (var taskInfo in allTasks)
                    {
                        if (taskInfo.Task.Enabled)
                        {
                            try
                            {
                                // Only the first entry of NextDates is looked at; an empty
                                // sequence means the task does not run in this window.
                                DateTime? nextRanTime = taskInfo.Task.NextDates.Any() ? taskInfo.Task.NextDates.First() : (DateTime?)null;
                                doLog(LogLevel.Debug, LogMessageKind.SchedulerLoop_CheckTasks, $" - Task: {taskInfo.Task.DisplayName} - NextRunTime: {nextRanTime.ToDisplayTimeOnlyWithTicks()}");
                                if (nextRanTime != null && from < nextRanTime && nextRanTime <= to)
                                {
                                    // Scheduled start through WorkerThreadHelper, which decides
                                    // whether a worker is actually started.
                                    WorkerThreadHelper.TryToStartWorkerTask(taskInfo.Task, StartType.Scheduled, null, workerStartedCallback, workerCompletedCallback);
                                }
                            }
                            catch (Exception ex)
                            {
                                doLog(LogLevel.Warning, LogMessageKind.SchedulerThrewException, $"Failed to calculate schedule for task " +
                                    $"{taskInfo.Task.DisplayName}. Task will not be scheduled. " +
                                    $"Exception was '{ex.Message}'", "Stack Trace: " + ex.StackTrace);
                                // A task whose schedule throws is disabled on this TaskInfo
                                // instance, so it is skipped while that instance stays in the
                                // list.
                                taskInfo.Task.Enabled = false;
                            }
                        }
                        else
                        {
                            doLog(LogLevel.Debug, LogMessageKind.SchedulerLoop_TaskSkippedBecauseDisabled, $"Skipped task " +
                                    $"{taskInfo.Task.DisplayName} since disabled.");
                        }
                    }

                    // Windows are contiguous because the next one starts where this one ended.
                    // With from at 10:00:01 and a 1000 ms setting, sleepUntilNext waits until
                    // rounded now reaches 10:00:02 and returns it. If the pass ran late and now is
                    // already 10:00:05, the next window is (10:00:01, 10:00:05], so no run date in
                    // between is lost.
                    from = to;
                    to = sleepUntilNext(from);
                }
            }
            catch (Exception ex)
            {
                schedulerException = ex;
            }
            finally
            {
                // The while loop never ends by itself and only leaves by throwing, so
                // schedulerException is set whenever this block runs.
                if (schedulerException is OperationCanceledException)
                {
                    doLog(LogLevel.Info, LogMessageKind.SchedulerStopped, "Scheduler ended");
                }
                else
                {
                    doLog(LogLevel.Error, LogMessageKind.SchedulerEndedWithException, $"Scheduler ended with an exception: '{schedulerException.Message}'.",
                        "Stack Trace: " + schedulerException.StackTrace);
                }
            }
        }

        /// <summary>
        /// Drains every queued operation in one call. Each operation is applied on its own, so one
        /// failure does not stop the rest.
        /// </summary>
        private void applyQueuedOperations(ref List<TaskInfo> taskInfoList)
        {
            var operations = SingletonTaskOperationQueue.Instance.DequeueAllOperations();
            foreach(var operation in operations)
            {
                try
                {
                    applyOperation(operation);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Applies one operation and always reports it as completed in finally: Succeeded when no
        /// exception occurred, Failed otherwise.
        /// </summary>
        private void applyOperation(TaskOperation taskOperation)
        {
            SchedulerWorkerTask schedulerWorkerTask = null;
            int taskId = -1;
            Exception exception = null;
            
            try
            {
                // If this call throws, taskId stays -1 and the failure message leaves out the task
                // id.
                taskId = taskOperation.GetTaskIdWhereOperationTypeRequiresIt();

                switch (taskOperation.OperationType)
                {
                    case OperationType.None:
                        break;
                    case OperationType.StartTask:
                        // A manual start also passes the operation and the fetch callback, so the
                        // helper can load the task by its id.
                        WorkerThreadHelper.TryToStartWorkerTask(taskId, StartType.Manual, taskOperation, getScheduledTasksCallback, workerStartedCallback, workerCompletedCallback);
                        doLog(LogLevel.Debug, LogMessageKind.SchedulerAppliedOperation_Start_TaskScheduled, $"Scheduler enqueued Start-operation for Task id {taskId}.");
                        break;
                    case OperationType.StopTask:
                        schedulerWorkerTask = TaskInfoDictionary.Instance.GetWorkerTask(taskId);
                        // Stop only requests cancellation of a running worker. When no worker is
                        // registered for the id, a warning is logged but the operation still
                        // completes as Succeeded.
                        if (schedulerWorkerTask != null)
                        {
                            schedulerWorkerTask.Cancel();
                            doLog(LogLevel.Debug, LogMessageKind.SchedulerAppliedOperation_Stop_SucceededForRunningTask, $"Scheduler enqueued Stop-operation for Task id {taskId}. It may take some time before task stops");
                        }
                        else
                        {
                            doLog(LogLevel.Warning, LogMessageKind.SchedulerAppliedOperation_Stop_FailedBecauseNotRunning, "Failed to stop task, since it is already not running");
                        }
                        break;
                    case OperationType.DisableTask:
                        // Disable, enable and reschedule do not touch the task here. They set the
                        // update flag so that the task infos are fetched again and picked up in a
                        // later pass.
                        SingletonForTaskInfo.Instance.SetUpdateTaskInfosFlag(null);
                        doLog(LogLevel.Debug, LogMessageKind.SchedulerAppliedOperation_Disable_StartedTasksDisabled, $"Scheduler enqueued {taskOperation.OperationType}-operation to Task id {taskId}.");
                        break;
                    case OperationType.EnableTask:
                        SingletonForTaskInfo.Instance.SetUpdateTaskInfosFlag(null);
                        doLog(LogLevel.Debug, LogMessageKind.SchedulerAppliedOperation_Enable_StartedTasksEnabled, $"Scheduler enqueued {taskOperation.OperationType}-operation to Task id {taskId}.");
                        break;
                    case OperationType.RescheduleTask:
                        SingletonForTaskInfo.Instance.SetUpdateTaskInfosFlag(null);
                        doLog(LogLevel.Debug, LogMessageKind.SchedulerAppliedOperation_TaskRescheduled, $"Scheduler enqueued {taskOperation.OperationType}-operation to Task id {taskId}.");
                        break;
                    case OperationType.RefreshGlobalSetting:
                        // This only marks the settings as stale; the refresh task does the actual
                        // fetch.
                        SingletonForTaskGlobalSetting.Instance.MarkRefreshAsNeeded();
                        doLog(LogLevel.Debug, LogMessageKind.SchedulerAppliedOperation_GlobalSettingRefreshed, $"Scheduler enqueued {taskOperation.OperationType}-operation.");
                        break;
                    case OperationType.ClearAllPings:
                        SingletonForPing.Instance.Clear();
                        doLog(LogLevel.Info, LogMessageKind.SchedulerAppliedOperation_AllPingsCleared, $"Scheduler enqueued {taskOperation.OperationType}-operation.");
                        break;
                    default:
                        // Unknown types fall into the catch below and are reported as Failed.
                        throw new Exception($"Unknown Operation Type '{taskOperation.OperationType}'.");
                }

            }
            catch (Exception ex)
            {
                exception = ex;
                doLog(LogLevel.Warning, LogMessageKind.SchedulerFailedToApplyTaskOperationInSessionCommandAppliance,
                    $"Failed to apply operation '{taskOperation.OperationType}'{(taskId > -1 ? $" to task id {taskId}" : "")}. " +
                    $"Exception was: '{ex.Message}'.", "Stack Trace: " + ex.StackTrace);
            }
            finally
            {
                doSetTaskOperationCompleted(taskOperation, exception == null ? OperationCompleteKind.Succeeded : OperationCompleteKind.Failed);
            }
        }

        /// <summary>
        /// Reports completion through the callback. A missing or throwing callback is only logged
        /// as a warning and is never rethrown, so the scheduler loop keeps running.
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
                doLog(LogLevel.Debug, LogMessageKind.SchedulerTaskOperationSetCompleted,
                    $"{taskOperation.OperationType}-operation was set completed (CompleteKind {operationCompleteKind}, Task operation id: {taskOperationId}).");
            }
            catch(Exception ex)
            {
                doLog(LogLevel.Warning, LogMessageKind.SchedulerNotAbleToSetTaskOperationCompleted, 
                    $"Failed to set task operation '{taskOperation.OperationType} as completed (CompleteKind {operationCompleteKind}, Task operation id: {taskOperationId}). Exception was: '{ex.Message}'.", 
                    "Stack Trace: " + ex.StackTrace);
            }
        }


        /// <summary>
        /// Waits until the rounded current time reaches previous plus the configured sleep
        /// duration, then returns that rounded time as the end of the next window.
        /// </summary>
        private DateTime sleepUntilNext(DateTime previous)
        {
            int milliSeconds = (int)taskGlobalSetting.GetSettingValueProtected(TaskGlobalSettingType.SleepDurationInMillisecondsForSchedulerTask);
            DateTime current = previous.AddMilliseconds(milliSeconds);
            DateTime now = TaskHelper.GetUtcNow().RoundToSeconds(DateTimeKind.Utc);
            while (now < current)
            {
                // Checked every 200 ms, so cancellation is noticed within about that interval
                // while the loop is sleeping.
                token.ThrowIfCancellationRequested();
                handlePing();
                Thread.Sleep(200);
                now = TaskHelper.GetUtcNow().RoundToSeconds(DateTimeKind.Utc);
            }
            return now;
        }
        #endregion

        #region private methods - helper methods 
        private static void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            SingletonSchedulerLog.Instance.LogFromScheduler(logLevel, logMessageKind, message, details);
        }

        /// <summary>
        /// Sets this loop's flag only while it is clear, so each ping request is answered and
        /// logged once.
        /// </summary>
        private void handlePing()
        {
            if (SingletonForPing.Instance.IsFlagClear(SchedulerTaskType.SchedulerTask))
            {
                SingletonForPing.Instance.SetFlag(SchedulerTaskType.SchedulerTask);
                doLog(LogLevel.Info, LogMessageKind.SchedulerAnsweredPing, $"Ping answered by Scheduler Task");
            }
        }

        #endregion

    }
}
