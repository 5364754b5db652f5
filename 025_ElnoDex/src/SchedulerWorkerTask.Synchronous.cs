/*
 * Runs one scheduled task on its own long-running thread, with retries, cancellation and
 * start/finish bookkeeping. The constructor stores the results of CloneTask and CloneTaskOperation
 * and creates a cancellation source; Start launches doWork, and Cancel and Wait let the owner stop
 * and join it. doWork reports the start through the started callback and validates the task. It
 * then runs every action in order, repeating the whole action list up to RetryAttemptsIfFailed + 1
 * times, with an optional cancellable delay between attempts. Whatever the outcome, its finally
 * block reports Succeeded or Failed through the completed callback, raises OnWorkerTaskCompleted
 * and logs a summary; all log lines go to SingletonSchedulerLog under this worker's task id.
 */
using Renraro.DateTimeUtil;
using Renraro.Scheduling;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Task = Renraro.Scheduling.Task;

namespace ElnoDex
{
    public class SchedulerWorkerTask
    {
        /// <summary>
        /// Guards reads of taskId, which is written only in the constructor.
        /// </summary>
        private object locker = new object();
        public int TaskId
        {
            get
            {
                lock (locker) { return this.taskId; }
            }
        }

        /// <summary>
        /// Belongs to this worker. Cancel triggers it, and doWork and every action runner observe
        /// its token.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get; }

        /// <summary>
        /// Receives the task held by the worker and the exception that ended the run, which is null
        /// only on success.
        /// </summary>
        public delegate void WorkerTaskCompleted(Task scheduleTask, Exception exception);

        private System.Threading.Tasks.Task task;
        private CancellationToken token;
        private Task scheduledTask;
        private TaskOperation taskOperation;
        private Action<Task, TaskOperation> workerStartedCallback;
        private Action<Task, TaskOperation, TaskLastRunResult, DateTime, TimeSpan> workerCompletedCallback;

        private int taskId;

        /// <summary>
        /// task.Id must have a value, otherwise reading Value throws before anything is stored. The
        /// worker keeps what CloneTask and CloneTaskOperation return rather than the caller's
        /// references, and a null operation stays null.
        /// </summary>
        public SchedulerWorkerTask(Task task,
                                   TaskOperation taskOperation,
                                   Action<Task, TaskOperation> workerStartedCallback,
                                   Action<Task, TaskOperation, TaskLastRunResult, DateTime, TimeSpan> workerCompletedCallback)
        {
            this.workerStartedCallback = workerStartedCallback;
            this.workerCompletedCallback = workerCompletedCallback;

            taskId = task.Id.Value;
            this.scheduledTask = task.CloneTask();
            this.taskOperation = taskOperation?.CloneTaskOperation();
            this.CancellationTokenSource = new CancellationTokenSource();
            this.token = CancellationTokenSource.Token;
        }
        /// <summary>
        /// Raised on the worker thread from doWork's finally block, after the completed callback
        /// and before the summary log line.
        /// </summary>
        public event WorkerTaskCompleted OnWorkerTaskCompleted;

        /// <summary>
        /// The token is also passed to StartNew, so if cancellation is requested before the task
        /// begins, doWork never runs and no callback or event fires. LongRunning suits doWork,
        /// which blocks its thread with Thread.Sleep during retry delays.
        /// </summary>
        public void Start()
        {
            this.task = System.Threading.Tasks.Task.Factory.StartNew(() => doWork(), token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// A positive timeout schedules cancellation that many milliseconds later, while zero or a
        /// negative value cancels at once. Every exception is swallowed, so Cancel never throws.
        /// </summary>
        public void Cancel(int timeOutInMilliSeconds = 0)
        {
            try
            {
                if (timeOutInMilliSeconds > 0)
                {
                    this.CancellationTokenSource.CancelAfter(timeOutInMilliSeconds);
                }
                else
                {
                    this.CancellationTokenSource.Cancel();
                }
            }
            // catch OperationCanceledException and ObjectDisposedException
            catch { }
        }

        /// <summary>
        /// Blocks until the thread task ends, so Start must have been called first because task is
        /// null until then. If the task was cancelled before it began, Wait throws an
        /// AggregateException.
        /// </summary>
        public void Wait()
        {
            this.task.Wait();
        }

        private void doWork()
        {
            // Null means success. Anything caught by the outer catch, including cancellation, ends
            // the run as Failed.
            Exception doWorkException = null;

            DateTime taskStartedAt = TaskHelper.GetUtcNow();

            // Declared outside the try so the finally block can report which attempt was running.
            int attempt = 1;
            try
            {
                // A failure to mark the start is only logged as a warning, and the run continues
                // regardless.
                doSetTaskStartedByWorker();

                doLog(LogLevel.Information, LogMessageKind.Other_Default, $"Task '{scheduledTask.Name}' (id: {scheduledTask.Id}) started");

                // These checks sit outside the retry loop, so an invalid task fails once, on
                // attempt 1, without retries.
                if (scheduledTask == null) { throw new Exception("Task is null. Can't run!"); }
                if (scheduledTask.ActionList == null) { throw new Exception("Task Action List is null or does not contain any actions on Task. Can't run!"); }
                if (scheduledTask.ActionList.Count == 0) { throw new Exception("Task Action List does not contain any actions. No need to run!"); }
                if (scheduledTask.Settings == null) { throw new Exception("Setting is null on Task. Can't run!"); }

                // set total attempts to 1 if user sets RetryAttempts to 0 (zero), since 0 means that user does not want scheduler to initiate retry attempts
                int totalAttempts = this.scheduledTask.Settings.RetryAttemptsIfFailed + 1;

                // Set only when every action of an attempt has finished. It ends the loop before
                // totalAttempts is reached.
                bool taskCompleted = false;
                // With RetryAttemptsIfFailed = 2, totalAttempts is 3: failures in attempts 1 and 2
                // lead to retries, and a failure in attempt 3 is rethrown.
                while (attempt <= totalAttempts && !taskCompleted)
                {
                    // For attempt 1 the attempt start equals the task start. Retries reset it
                    // after the delay, so the logged attempt duration excludes waiting.
                    DateTime taskAttemptStartedAt = taskStartedAt;

                    try
                    {
                        if (attempt > 1)
                        {
                            int retryAfterSec = this.scheduledTask.Settings.RetryAfterXSeconds;
                            if (retryAfterSec > 0)
                            {
                                doLog(LogLevel.Trace, LogMessageKind.Other_Delay, "Waiting " + TimeSpanHelper.ToDisplay(TimeSpan.FromSeconds(retryAfterSec)) + " before retrying.");

                                // Waits in one-second sleeps and checks the token before each one,
                                // so cancellation is noticed within about a second. Elapsed time
                                // is read from the clock and truncated to whole seconds: with
                                // retryAfterSec = 5, the loop ends once at least 5 full seconds
                                // have passed.
                                int secondsDelayed = 0;
                                var delayStartedAt = TaskHelper.GetUtcNow();
                                while (secondsDelayed < retryAfterSec)
                                {
                                    // Throws OperationCanceledException, which the catch below
                                    // rethrows without retrying.
                                    this.token.ThrowIfCancellationRequested();

                                    Thread.Sleep(1000);
                                    secondsDelayed = (int)(TaskHelper.GetUtcNow() - delayStartedAt).TotalSeconds;
                                }
                            }

                            taskAttemptStartedAt = TaskHelper.GetUtcNow();
                            doLog(LogLevel.Information, LogMessageKind.Other_Retry, $"Retrying (Attempt no {attempt})");
                        }

                        // The count only decides whether progress lines are logged, and they
                        // appear only when the list holds more than one action.
                        int taskActionListCount = scheduledTask.ActionList.Count();
                        int taskActionCounter = 1;
                        // Actions run one after another on this thread. An exception from any
                        // action abandons the rest of the list, and a retry starts again from the
                        // first action.
                        foreach (TaskAction taskAction in this.scheduledTask.ActionList)
                        {
                            if (taskActionListCount > 1)
                            {
                                doLog(LogLevel.Trace, LogMessageKind.Other_ActionList, $"Starting Task Action {taskActionCounter} out of a total of {taskActionListCount}.");
                            }

                            switch (taskAction.ActionType)
                            {
                                case TaskActionType.None:
                                    // TaskNoNeedToRetryException bypasses the retry logic, so a
                                    // None or unknown action type fails the task on its current
                                    // attempt.
                                    throw new TaskNoNeedToRetryException("ActionType set to None. Nothting to do!");

                                // Only some runners receive the attempt number. All of them
                                // receive the token and this worker's doLog.
                                case TaskActionType.Run_Action:
                                    {
                                        WorkerTask_ActionRunner.DoRunAction(taskAction, attempt, this.token, doLog);
                                        break;
                                    }
                                case TaskActionType.Update_Widget_Cache:
                                    {
                                        WorkerTask_UpdateWidgetResultCache.DoWork(taskAction, this.token, doLog);
                                        break;
                                    }
                                case TaskActionType.Sync_Active_Directory:
                                    {
                                        WorkerTask_SyncActiveDirectory.DoWork(taskAction, this.token, doLog);
                                        break;
                                    }
                                case TaskActionType.Delete_Old_Log_Entries:
                                    {
                                        WorkerTask_System_DeleteOldLogEntries.DoWork(taskAction, attempt, this.token, doLog);
                                        break;
                                    }
                                case TaskActionType.Update_Statistics:
                                    {
                                        WorkerTask_System_UpdateStatistics.DoWork(taskAction, attempt, this.token, doLog);
                                        break;
                                    }
                                case TaskActionType.Rebuild_Indices:
                                    {
                                        WorkerTask_System_RebuildIndices.DoWork(taskAction, attempt, this.token, doLog);
                                        break;
                                    }
                                case TaskActionType.Test_LogsEveryXSecondsInYSeconds:
                                    {
                                        WorkerTask_TestRunner.LogsEveryXSecondsInYSeconds(taskAction, attempt, this.token, doLog);
                                        break;
                                    }
                                case TaskActionType.Test_FailsAfterXSec_OnlyFirstYAttempts:
                                    {
                                        WorkerTask_TestRunner.FailsAfterXSec_OnlyFirstYAttempts(taskAction, attempt, this.token, doLog);
                                        break;
                                    }
                                case TaskActionType.Test_RunsIndefinitely:
                                    {
                                        WorkerTask_TestRunner.RunsIndefinitely(taskAction, attempt, this.token, doLog);
                                        break;
                                    }
                                default:
                                    throw new TaskNoNeedToRetryException($"{nameof(taskAction.ActionType)} set to unknown value '{taskAction.ActionType}'");
                            }

                            taskActionCounter = taskActionCounter + 1;
                        }

                        // Reached only when every action has returned without throwing.
                        taskCompleted = true;
                    }
                    catch (Exception exception)
                    {
                        // Cancellation and no-retry failures leave both loops at once and reach
                        // the outer catch with attempt unchanged.
                        if (exception is OperationCanceledException || exception is TaskNoNeedToRetryException)
                        {
                            // Don't bother with retry
                            throw;
                        }
                        else
                        {
                            // the task failed..
                            if (attempt < totalAttempts)
                            {
                                // still some retryAttempts left...
                                string retryMessage = (this.scheduledTask.Settings.RetryAfterXSeconds > 0) ? $"Retrying in {scheduledTask.Settings.RetryAfterXSeconds} secs" : "Retrying immediately";
                                // The duration is measured from this attempt's start, not from the
                                // task's start.
                                doLog(LogLevel.Warning, LogMessageKind.Other_FailingAction, $"After attempt number {attempt} has runned for {TimeSpanHelper.ToDisplay(TaskHelper.GetUtcNow() - taskAttemptStartedAt)} the task ended with an exception: '{exception.Message}'. {retryMessage}...", "Stack Trace: " + exception.StackTrace);
                                attempt = attempt + 1;
                            }
                            else
                            {
                                // no retry attempt left. Throw execption out of this try-catch clause, to general catch clase which will write out a failed task history..
                                throw;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is stored instead of rethrown, so a failure or cancellation does
                // not escape doWork and the finally block reports it.
                doWorkException = e;
            }
            finally
            {
                // Write task history to database giving it a close task history status

                DateTime taskEndedAt = TaskHelper.GetUtcNow();
                // Total time runs from before the started callback until now, including every
                // attempt and every retry delay.
                TimeSpan taskTotalTime = taskEndedAt - taskStartedAt;
                string taskTotalTimeDisplay = TimeSpanHelper.ToDisplay(taskTotalTime);

                // Cancellation is reported as Failed, because only a null exception counts as
                // Succeeded.
                doSetTaskCompletedByWorker((doWorkException == null) ? TaskLastRunResult.Succeeded : TaskLastRunResult.Failed, taskEndedAt, taskTotalTime);
                // Handlers receive the task this worker holds, not the reference passed to the
                // constructor.
                OnWorkerTaskCompleted?.Invoke(this.scheduledTask, doWorkException);

                if (doWorkException != null)
                {
                    if (doWorkException is OperationCanceledException)
                    {
                        // attempt is the attempt in progress when cancellation hit. For example,
                        // it is 2 if the cancel arrived during the delay before the first retry.
                        string message = (attempt > 1) ? $"Task cancelled in its {attempt}. attempt after having run in a total of {taskTotalTimeDisplay}" : $"Task cancelled after having run in {taskTotalTimeDisplay}";
                        doLog(LogLevel.Information, LogMessageKind.TaskOperationComplete_Cancelled, message);
                    }
                    else
                    {
                        // attempt equals totalAttempts when retries ran out. It is lower when a
                        // no-retry exception or a validation failure ended the run early.
                        string message = (attempt > 1) ? $"After running {attempt} attempts in a total of {taskTotalTimeDisplay} the final attempt ended with an exception: '{doWorkException.Message}'." : $"After running for {taskTotalTimeDisplay} the task ended with an exception: '{doWorkException.Message}'.";
                        doLog(LogLevel.Error, LogMessageKind.TaskOperationComplete_Failed, message, "Stack Trace: " + doWorkException.StackTrace);
                    }
                }
                else
                {
                    // On success attempt is the attempt that completed, for example 2 after one
                    // failed attempt.
                    string message = (attempt > 1) ? $"Task completed succesfully in {taskTotalTimeDisplay} in attempt number {attempt}" : $"Task completed succesfully in {taskTotalTimeDisplay}";
                    doLog(LogLevel.Information, LogMessageKind.TaskOperationComplete_Succeeded, message);
                }
            }
        }

        /// <summary>
        /// Exceptions from the callback, and a missing callback, are caught and logged as a
        /// warning, so marking the start cannot abort the run.
        /// </summary>
        private void doSetTaskStartedByWorker()
        {
            int taskId = -1;
            try
            {
                taskId = this.scheduledTask.Id.Value;
                if (this.workerStartedCallback == null) { throw new Exception("Callback for marking task started is not assigned."); }
                this.workerStartedCallback(this.scheduledTask, this.taskOperation);
                doLog(LogLevel.Trace, LogMessageKind.TaskOperation_WorkerStarted, $"Task {scheduledTask.ToDisplay()} set started in database");
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Warning, LogMessageKind.TaskOperation_WorkerStartedFailed, $"Failed to mark task {scheduledTask.ToDisplay()} started in database. Exception was: '{ex.Message}'.", "Stack Trace: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Works the same way for completion: errors are logged, not thrown, so a database failure
        /// here does not stop doWork from raising the event.
        /// </summary>
        private void doSetTaskCompletedByWorker(TaskLastRunResult lastRunResult, DateTime lastRunTime, TimeSpan lastRunDuration)
        {
            int taskId = -1;
            try
            {
                taskId = this.scheduledTask.Id.Value;
                if (this.workerCompletedCallback == null) { throw new Exception("Callback for marking task completed is not assigned."); }
                this.workerCompletedCallback(this.scheduledTask, this.taskOperation, lastRunResult, lastRunTime, lastRunDuration);
                doLog(LogLevel.Trace, LogMessageKind.TaskOperation_WorkerCompleted, $"Task {scheduledTask.ToDisplay()} set completed in database");
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Warning, LogMessageKind.TaskOperation_WorkerCompletedFailed, $"Failed to mark task {scheduledTask.ToDisplay()} completed in database. Exception was: '{ex.Message}'.", "Stack Trace: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Every worker log line is tagged with this worker's task id, and details carries stack
        /// traces where they are given.
        /// </summary>
        private void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            SingletonSchedulerLog.Instance.LogFromWorker(this.TaskId, logLevel, logMessageKind, message, details);
        }
    }
}
