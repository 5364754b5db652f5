/*
 * Runs one scheduled task on a background task, with retries, cancellation and database
 * bookkeeping. The constructor clones the task and the optional operation; Start launches
 * doWorkAsync, which marks the task started through the started callback, executes its actions in
 * order, and retries the whole action list on failure up to the configured count. Whatever
 * happens, the finally block logs the outcome, reports result, end time and duration through the
 * completed callback, and raises OnWorkerTaskCompleted. Cancel trips the token that every wait and
 * action receives, and Wait blocks until the run ends.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Pims;
using Pims.Dal;
using Renraro.Actions;
using Renraro.Model;
using Renraro.Scheduling;
using Renraro.DateTimeUtil;
using ElnoDex.WorkerTasks;
using Renraro.Translation;
using Renraro.Sync;
using Task = System.Threading.Tasks.Task;

namespace ElnoDex
{
  public class SchedulerWorkerTask
  {
    /// <summary>
    /// Raised with the cloned task and the exception that ended the run, or null on success.
    /// </summary>
    public delegate void WorkerTaskCompleted(Renraro.Scheduling.Task scheduleTask, Exception exception);

    Renraro.Scheduling.Task scheduledTask;
    TaskOperation taskOperation; //can be null
    Task task;
    CancellationToken token;
    Action<Renraro.Scheduling.Task, TaskOperation> workerStartedCallback;
    Action<Renraro.Scheduling.Task, TaskOperation, TaskLastRunResult, DateTime, TimeSpan> workerCompletedCallback;

    private object locker = new object();
    /// <summary>
    /// Copied from the task id in the constructor and read under the lock; every log line from this
    /// worker is tagged with it.
    /// </summary>
    private int taskId;
    public int TaskId
    {
      get
      {
        lock (locker)
        {
          return taskId;
        }
      }
    }
    public CancellationTokenSource CancellationTokenSource { get; }

    public SchedulerWorkerTask(Renraro.Scheduling.Task task, TaskOperation taskOperation, Action<Renraro.Scheduling.Task, TaskOperation> workerStartedCallback, Action<Renraro.Scheduling.Task, TaskOperation, TaskLastRunResult, DateTime, TimeSpan> workerCompletedCallback)
    {
      this.workerStartedCallback = workerStartedCallback;
      this.workerCompletedCallback = workerCompletedCallback;
      this.taskId = task.Id.Value;
      // The worker keeps its own clones of the task and operation, not the caller's objects.
      this.scheduledTask = task.CloneTask();
      this.taskOperation = taskOperation?.CloneTaskOperation();

      this.CancellationTokenSource = new CancellationTokenSource();
      this.token = CancellationTokenSource.Token;
    }

    public void Start()
    {
      // LongRunning asks for a dedicated thread; StartNew of an async lambda yields a Task of
      // Task, and Unwrap gives a task that ends only when doWorkAsync finishes. If the token is
      // already cancelled here, the delegate never runs, so no callbacks or event fire.
      task = Task.Factory.StartNew(() => doWorkAsync(), token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
    }
    
    public event WorkerTaskCompleted OnWorkerTaskCompleted;

    public void Cancel(int timeOutInMilliSeconds = 0) 
    {
      try
      {
        // A positive timeout schedules cancellation after that many milliseconds and returns at
        // once; zero or negative cancels now. Exceptions from the token source are swallowed.
        if(timeOutInMilliSeconds > 0)
        {          
          CancellationTokenSource.CancelAfter(timeOutInMilliSeconds);
        }
        else
        {
          CancellationTokenSource.Cancel();
        }
      }
      catch { }
    }

    public void Wait()
    {
      // Awaiting WhenAny completes when the worker task ends but does not rethrow its exception or
      // cancellation, so Wait only blocks; outcomes arrive through the callbacks and the event.
      var awaiter = Task.WhenAny(task).GetAwaiter();
      awaiter.GetResult();
    }

    private async Task doWorkAsync()
    {
     
      Exception caughtException = null;

      // One start time covers all attempts; the reported duration runs from here to the finally
      // block.
      var utcStartTime = TaskHelper.GetUtcNow();
      int attemptNo = 1;
      var taskRunResult = TaskLastRunResult.Succeeded;

      try
      {
        doSetTaskStartedByWorker();

        doLog(LogLevel.Information, LogMessageKind.TaskStarted, $"Task '{scheduledTask.Name}' (id: {scheduledTask.Id}) started");

        if (scheduledTask == null)
          throw new Exception("Cannot execute task - task is null.");

        if (scheduledTask.ActionList == null)
          throw new Exception("Cannot execute task - action list is null or does not contain any actions.");

        if (scheduledTask.ActionList.Count == 0)
          throw new Exception("Cannot execute task - action list does not contain any actions.");
        
        if (scheduledTask.Settings == null)
          throw new Exception("Cannot execute task - settings are null on task.");

        // RetryAttemptsIfFailed counts extra attempts: with 2, maxAttemptNo is 3, so the action
        // list runs at most three times.
        int maxAttemptNo = scheduledTask.Settings.RetryAttemptsIfFailed + 1;
        bool taskSucceeded = false;
        while (attemptNo <= maxAttemptNo && !taskSucceeded) //Do and retry loop.
        {
          // On the first attempt the attempt start equals the overall start; retries reset it
          // after the wait, so the warning below reports only that attempt's run time.
          var attemptStartTime = utcStartTime;
          try
          {
            if(attemptNo > 1)
            {
              int secsToWait = scheduledTask.Settings.RetryAfterXSeconds;
              if (secsToWait > 0)
              {
                doLog(LogLevel.Verbose, LogMessageKind.TaskRetryingCountDown , $"Waiting { TimeSpanHelper.ToDisplay(TimeSpan.FromSeconds(secsToWait)) } before retrying.");
                int totalWaitCount = 0;                
                var staring = TaskHelper.GetUtcNow();
                // Waits in one-second steps and measures real elapsed time truncated to whole
                // seconds, so it stops once at least secsToWait seconds have passed; with 5 it
                // leaves after about five delays. The token is checked each loop and Task.Delay
                // throws when it is cancelled.
                while (totalWaitCount < secsToWait)
                {
                  token.ThrowIfCancellationRequested();
                  await Task.Delay(TimeSpan.FromSeconds(1), token);
                  var elapsedTimeSpan = TaskHelper.GetUtcNow() - staring;
                  totalWaitCount = (int)elapsedTimeSpan.TotalSeconds;
                }
              }
              attemptStartTime = TaskHelper.GetUtcNow();
              doLog(LogLevel.Information, LogMessageKind.TaskRetrying, $"Retrying (Attempt no {attemptNo})");
            }

            await executeTaskActions(scheduledTask.ActionList, attemptNo);
            taskSucceeded = true; //If no exception has been thrown then it's a success!
          }
          catch (Exception jobException) when (  jobException is OperationCanceledException
                                              || jobException is TaskNoNeedToRetryException
                                              || jobException is TaskCompletedWithWarnings
                                              )
          {
            // Cancellation, no-retry and warning exceptions skip the retry logic and go straight
            // to the outer handlers, so a TaskNoNeedToRetryException ends as Failed after a single
            // attempt.
            throw; //Let this exception fall through. It shouldn't be logged.
          }
          catch (Exception jobException)
          {
            // On the last attempt the failure propagates to the outer catch with attemptNo still
            // equal to maxAttemptNo, which the completion log reports.
            if (attemptNo >= maxAttemptNo) //no more retries left - exit the Do and retry loop with caughtException set
              throw;

            var retryingMessage = scheduledTask.Settings.RetryAfterXSeconds > 0
                                            ? $"Retrying in {scheduledTask.Settings.RetryAfterXSeconds} secs"
                                            : "Retrying immediately";

            doLog(LogLevel.Warning, LogMessageKind.TaskAttemptAttemptResultedInExceptionRetrying, $"After attempt number {attemptNo} has runned for {(TaskHelper.GetUtcNow() - attemptStartTime).ToDisplay()} the task ended with an exception: '{jobException.Message}'. {retryingMessage}...", "Stack Trace: " + jobException.StackTrace);
            // Otherwise the exception is logged as a warning and the loop runs the whole action
            // list again from its first action.
            attemptNo++;
          }
        }
      }
      catch (TaskCompletedWithWarnings warningException)
      {
        // Warnings count as a finished run with a distinct result; the exception is kept only to
        // pass its message to the log and the event.
        taskRunResult = TaskLastRunResult.CompletedWithWarning;
        caughtException = warningException;
      }
      catch (Exception taskException)
      {
        // Every other exception, cancellation included, records Failed; doLogTaskCompletion still
        // logs a cancellation as cancelled rather than as an error.
        taskRunResult = TaskLastRunResult.Failed;
        caughtException = taskException;
      }
      finally
      {
        var utcEndTime = TaskHelper.GetUtcNow();
        var duration = utcEndTime - utcStartTime;
        var taskTimeSpanDisplay = duration.ToDisplay();
        
        // Logging, the completed callback and the event run in this order on every exit path, so
        // the database is updated before listeners hear of completion.
        doLogTaskCompletion(caughtException, attemptNo, taskTimeSpanDisplay);
        doSetTaskCompletedByWorker(taskRunResult, utcEndTime, duration);

        OnWorkerTaskCompleted?.Invoke(scheduledTask, caughtException);
      }
    }

    /// <summary>
    /// Picks the message by exception type: none means success, OperationCanceledException
    /// cancelled, TaskCompletedWithWarnings a warning, anything else an error with stack trace;
    /// attemptNo above 1 adds the attempt number.
    /// </summary>
    void doLogTaskCompletion(Exception caughtException, int attemptNo, string taskTimeSpanDisplay)
    {
      if (caughtException == null)
      {
        //Didn't throw exception.
        var taskCompletedMessage = attemptNo > 1 ? $"Task completed succesfully in {taskTimeSpanDisplay} (attempt {attemptNo})." : $"Task completed succesfully in {taskTimeSpanDisplay}.";
        doLog(LogLevel.Information, LogMessageKind.TaskCompleted, taskCompletedMessage);
      }
      else if (caughtException is OperationCanceledException)
      {
        var taskIsCancelledMessage = attemptNo > 1 ? $"Task cancelled in its {attemptNo} attempt after having run for a total of {taskTimeSpanDisplay}" : $"Task cancelled after having run for {taskTimeSpanDisplay}";
        doLog(LogLevel.Information, LogMessageKind.TaskCancelled, taskIsCancelledMessage);
      }
      else if (caughtException is TaskCompletedWithWarnings)
      {
        doLog(LogLevel.Warning, LogMessageKind.TaskCompletedWithWarnings, $"Task completed with warnings: {caughtException.Message}");
      }
      else
      {
        var caughtExceptionMessage = attemptNo > 1 ? $"After running {attemptNo} attempts in a total of {taskTimeSpanDisplay} the final attempt ended with an exception: '{caughtException.Message}'."
          : $"After running for {taskTimeSpanDisplay} the task ended with an exception: '{caughtException.Message}'.";

        doLog(LogLevel.Error, LogMessageKind.TaskCompletedWithError, caughtExceptionMessage, 
          $"Stack Trace: {caughtException.StackTrace}");
      }
    }

    private async Task executeTaskActions(TaskActionList taskActionList, int attemptNo )
    {
      int taskActionNo = 1;
      int noOfTaskActions = taskActionList.Count;
      // Actions run one after another; an exception from any of them stops the rest and goes to
      // the retry loop.
      foreach (var taskAction in taskActionList)
      {
        // Per-action progress is logged only when the list holds more than one action.
        if (noOfTaskActions > 1)
        {
          doLog(LogLevel.Verbose, LogMessageKind.TaskDetailedActionStarted, $"Starting Task Action {taskActionNo} out of a total of {noOfTaskActions}.");
        }
        switch (taskAction.ActionType)
        {
          // None and unknown action types throw TaskNoNeedToRetryException, so they fail at once
          // without retrying.
          case TaskActionType.None:
            throw new TaskNoNeedToRetryException("ActionType set to None. Nothting to do!");

          case TaskActionType.RunAction:
            await WorkerTask_ActionRunner.DoRunAction(taskAction, attemptNo, token, doLog);
            break;
          case TaskActionType.UpdateWidgetResultCache:
            // Some handlers are synchronous and run to completion on the worker before the next
            // action; all receive the same token and the doLog method.
            WorkerTask_UpdateWidgetResultCache.DoWork(taskAction, token, doLog);
            break;
          case TaskActionType.SynchronizeAD:
            await WorkerTask_SyncActiveDirectory.DoWorkAsync(taskAction, token, doLog);
            break;

          case TaskActionType.SynchronizeContentStore:
            var licensedContentFetchTask = new WorkerTask_SynchronizeContentStore(taskAction, token, doLog);
            await licensedContentFetchTask.DoWorkAsync();
            break;
          case TaskActionType.System_DeleteOldLogEntries:
            WorkerTask_System_DeleteOldLogEntries.DoWork(taskAction, attemptNo, token, doLog);
            break;
          case TaskActionType.System_UpdateStatistics:
            WorkerTask_System_UpdateStatistics.DoWork(taskAction, attemptNo, token, doLog);
            break;
          case TaskActionType.System_RebuildIndices:
            WorkerTask_System_RebuildIndices.DoWork(taskAction, attemptNo, token, doLog);
            break;
          case TaskActionType.System_UpdateLicense:           
            await WorkerTask_System_UpdateLicense.DoWorkAsync(token, doLog);
            break;
          case TaskActionType.System_DeleteBinaries:
            WorkerTask_System_DeleteBinaries.DoWork(taskAction, token, doLog);
            break;
          case TaskActionType.Test_LogsEveryXSecondsInYSeconds:
            WorkerTask_TestRunner.LogsEveryXSecondsInYSeconds(taskAction, attemptNo, token, doLog);
            break;
          case TaskActionType.Test_FailsAfterXSec_OnlyFirstYAttempts:
            WorkerTask_TestRunner.FailsAfterXSec_OnlyFirstYAttempts(taskAction, attemptNo, token, doLog);
            break;
          case TaskActionType.Test_RunsIndefinitely:
            WorkerTask_TestRunner.RunsIndefinitely(taskAction, attemptNo, token, doLog);
            break;
          default:
            throw new TaskNoNeedToRetryException($"{nameof(taskAction.ActionType)} set to unknown value '{taskAction.ActionType}'");
        }
        taskActionNo++;
      }      
    }

    private void doSetTaskStartedByWorker()
    {
      // Bookkeeping failures, including a missing callback, are logged as warnings and swallowed,
      // so the task still runs.
      try
      {
        var taskId = scheduledTask.Id.Value;
        if (workerStartedCallback == null)
          throw new Exception("Callback for marking task started is not assigned.");

        workerStartedCallback(scheduledTask, taskOperation);

        doLog(LogLevel.Verbose, LogMessageKind.TaskStartMarkedInDb, $"Task " + scheduledTask.ToDisplay() + " set started in database");
      }
      catch (Exception taskException)
      {
        doLog(LogLevel.Warning, LogMessageKind.TaskStartMarkedInDbErrorOccured, $"Failed to mark task " + scheduledTask.ToDisplay() + $" started in database. Exception was: '{taskException.Message}'.", "Stack Trace: " + taskException.StackTrace);
      }
    }

    private void doSetTaskCompletedByWorker(TaskLastRunResult lastRunResult, DateTime lastRunTime, TimeSpan lastRunDuration)
    {
      // Same policy on completion: a failure to record the result is logged, and the event is
      // still raised afterwards.
      try
      {
        var taskId = scheduledTask.Id.Value;
        if (workerCompletedCallback == null)
          throw new Exception("Callback for marking task completed is not assigned.");

        workerCompletedCallback(scheduledTask, taskOperation, lastRunResult, lastRunTime, lastRunDuration);

        doLog(LogLevel.Verbose, LogMessageKind.TaskCompleteMarkedInDb, $"Task " + scheduledTask.ToDisplay() + " set completed in database");
      }
      catch (Exception taskException)
      {
        doLog(LogLevel.Warning, LogMessageKind.TaskCompleteMarkedInDbErrorOccured, $"Failed to mark task " + scheduledTask.ToDisplay() + $" completed in database. Exception was: '{taskException.Message}'.", "Stack Trace: " + taskException.StackTrace);
      }
    }

    private void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
    {
      // Every message goes to the shared scheduler log tagged with this worker's task id.
      SingletonSchedulerLog.Instance.LogFromWorker(this.TaskId, logLevel, logMessageKind, message, details);
    }
  }
}
