/*
 * Runs the application server's polling loop on a long-running task. Each iteration fetches
 * pending job operations and handles each one by starting a worker, cancelling a worker or
 * reloading the global job setting. It then reports the operation as completed or, on an
 * exception, as failed. Worker tasks go into the CancellableTaskContainer shared with
 * ApplicationServer, which stops this loop before cancelling them. Between iterations the loop
 * writes an alive marker at most once per TimeBetweenAliveMarks and waits the delay given by the
 * global setting. Start must be called before Wait; Cancel signals the token, which ends the loop
 * at the next check or delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Jobs;
using Renraro.JobsUtil;
using System.Threading.Tasks;
using Renraro.Utils;
using System.Threading;

namespace ZendeNia
{

  class MainTask
  {


    /// <summary>
    /// This class handles the Main Task of the Application Server
    /// </summary>

    private Task task = null;

    private CancellableTaskContainer workerTaskContainer = null;
    private JobLogProxy applicationServerLog = null;


    private GetJobGlobalSetting getJobGlobalSetting = null;

    private SetAliveMarker setAliveMarker = null;
    private GetPendingJobOperations getPendingJobOperations = null;

    private GetJobById getJobById = null;

    private FailedToHandleJobOperation failedToHandleJobOperation = null;
    private CompletedJobOperation completedJobOperation = null;

    private WorkerStarted workerStarted = null;
    private WorkerProgress workerProgress = null;
    private WorkerPersistBinary workerPersistBinary = null;
    private WorkerCompleted workerCompleted = null;


    /// <summary>
    /// One token source per instance, used for StartNew, the per-operation check and the delay
    /// between iterations; it is never reset after Cancel.
    /// </summary>
    private CancellationTokenSource cancellationTokenSource = null;
    private CancellationToken token;

    /// <summary>
    /// Null until the first marker attempt, which makes the first iteration always write one.
    /// </summary>
    private DateTime? lastAlive = null;



    public MainTask(
        CancellableTaskContainer workerTaskContainer,
        JobLogProxy applicationServerLog,
        GetJobGlobalSetting getJobGlobalSetting,
        SetAliveMarker setAliveMarker,
        GetPendingJobOperations getPendingJobOperations,
        GetJobById getJobById,
        FailedToHandleJobOperation failedToHandleJobOperation,
        CompletedJobOperation completedJobOperation,
        WorkerStarted workerStarted,
        WorkerProgress workerProgress,
        WorkerPersistBinary workerPersistBinary,
        WorkerCompleted workerCompleted
    )
    {
      this.workerTaskContainer = workerTaskContainer;
      this.applicationServerLog = applicationServerLog;
      this.getJobGlobalSetting = getJobGlobalSetting;
      this.setAliveMarker = setAliveMarker;
      this.getPendingJobOperations = getPendingJobOperations;
      this.getJobById = getJobById;
      this.failedToHandleJobOperation = failedToHandleJobOperation;
      this.completedJobOperation = completedJobOperation;
      this.workerStarted = workerStarted;
      this.workerProgress = workerProgress;
      this.workerPersistBinary = workerPersistBinary;
      this.workerCompleted = workerCompleted;

      this.cancellationTokenSource = new CancellationTokenSource();
      this.token = cancellationTokenSource.Token;
    }

    public void Start()
    {

      // StartNew with an async lambda returns a Task that wraps the inner task. Unwrap yields the
      // inner task, so waiting on it completes when the loop ends.
      task = Task.Factory.StartNew(async () => { await doWork(); }, token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
    }


    /// <summary>
    /// Signals cancellation, then blocks the caller for the given milliseconds; with the default 0
    /// it returns at once. It does not wait for the loop to end; Wait does that.
    /// </summary>
    public void Cancel(int timeOutInMilleSeconds = 0) {

      cancellationTokenSource.Cancel();

      Thread.Sleep(timeOutInMilleSeconds);
    } 

    /// <summary>
    /// Start must have run first, since task is null until then. doWork catches cancellation and
    /// other exceptions itself.
    /// </summary>
    public void Wait() {

      // We wait because that way workerTasks are finished correctly
      task.Wait();

    }


    private async Task doWork()
    {

      // Main runner of Application Server.
      doLog(LogLevel.Info, LogMessageKind.MainTaskStarted, "Main Task Started");

      try {

        while (true) {

          // A fetch error comes back as null, so it is treated like an empty batch and the loop
          // still marks alive and waits.
          var jobOperations = handleGetPendingJobOperations();

          if (jobOperations != null && jobOperations.Any()) {

            // Example: one operation logs "Found 1 pending Job Operation"; three log "Found 3
            // pending Job Operations".
            var pluralApendix = jobOperations.Count > 1 ? "s" : "";

            doLog(LogLevel.Info, LogMessageKind.MainTaskPendingJobOperationsFound, $"Found {jobOperations.Count} pending Job Operation{pluralApendix}");

            foreach (var jobOperation in jobOperations) {

              // Kept outside the inner try, so cancellation reaches the outer handler instead of
              // being reported as a failed operation. Operations left in the batch are neither
              // completed nor marked failed.
              token.ThrowIfCancellationRequested();

              // Passed by ref so that, when StartWorkerTask has already loaded the job before
              // something throws, failedToHandleJobOperation receives it; it stays null for stop
              // and refresh operations.
              Job jobOptional = null;

              try {

                handleJobOperation(jobOperation, ref jobOptional);

                doLog(LogLevel.Debug, LogMessageKind.MainTaskCompletingJobOperation, "Completing Job Operation with id " + ((int?)jobOperation.Id).ToDisplay() + ".");

                // Reached whenever handleJobOperation returns normally, including when a start
                // request was skipped with only a warning. If this call throws, the catch below
                // reports the same operation as failed.
                completedJobOperation(jobOperation);

                doLog(LogLevel.Debug, LogMessageKind.MainTaskDoneJobOperation, "Done Completing Job Operation with id " + ((int?)jobOperation.Id).ToDisplay() + ".");

              }
              catch (Exception ex) {

                // The log kind comes from a JobMainTaskException when there is one, e.g.
                // MainTaskUnknownOperationType for an unknown type; any other exception uses the
                // generic kind.
                doLog(
                    LogLevel.Error,
                    ex is JobMainTaskException jme ? jme.LogMessageKind : LogMessageKind.MainTaskFailedToHandleJob,
                    $"Application Server failed to handle Job Operation with id {((int?)jobOperation.Id).ToDisplay()}." +
                        "\r\n\r\n" +
                        "Exception message was: '" + ex.Message + "'." +
                        "\r\n\r\n",
                    "Stack Trace: " + ex.StackTrace
                );

                // Guarded separately, so an error while recording the failure is only logged and
                // the loop moves on to the next operation.
                try {
                  failedToHandleJobOperation(jobOperation, jobOptional, ex);
                }
                catch (Exception failEx) {
                  doLog(
                      LogLevel.Error,
                      LogMessageKind.MainTaskFailedToHandleJob,
                      $"Failed to mark Job Operation with id {((int?)jobOperation.Id).ToDisplay()} as failed." +
                          "\r\n\r\n" +
                          "Exception message was: '" + failEx.Message + "'." +
                          "\r\n\r\n",
                      "Stack Trace: " + failEx.StackTrace
                  );
                }
              }

            }

          }

          // Runs once per iteration, after the batch, whether or not operations were found.
          setLastAliveTimeStampIfNeeded();

          // Read from the singleton on every iteration, so a JobGlobalSettingRefresh takes effect
          // from the next wait; a value of 500 gives a 500 ms pause.
          var delayBeforeNextIteration = TimeSpan.FromMilliseconds(SingletonJobGlobalSetting.Instance.Main_DelayBeforeNextIteration);
          doLog(LogLevel.Debug, LogMessageKind.MainTaskDelayNextIteration, $"Waiting {delayBeforeNextIteration.TotalMilliseconds} ms before starting next iteration.");

          // Cancellation during the pause throws TaskCanceledException, which the first catch
          // below treats as a normal end.
          await Task.Delay(delayBeforeNextIteration, token);
        }
      } 
      catch (Exception ex) when (ex is OperationCanceledException ||  ex is TaskCanceledException)
      {
        //expected
        doLog(LogLevel.Info, LogMessageKind.MainTaskCanceled, "Main Task ended");
      }
      catch (Exception ex) {

        // Any other exception escaping the loop ends the main task for good; it is only logged,
        // not restarted here.
        doLog(
            LogLevel.Error,
            LogMessageKind.MainTaskCancelEndedWithException,
            "Main Task ended ended with an exception: '" + ex.Message + "'.",
            "Stack Trace: " + ex.StackTrace
        );
      }
    }

    /// <summary>
    /// Returns the callback's list unchanged, or null if it threw. The error is logged at Error
    /// level rather than propagated, so one failed fetch does not end the loop.
    /// </summary>
    private List<JobOperation> handleGetPendingJobOperations()
    {
      try {

        doLog(LogLevel.Debug, LogMessageKind.MainTaskGettingPendingJobOperations, $"Getting pending Job Operations...");
        var jobOperations = getPendingJobOperations();

        if (jobOperations == null || !jobOperations.Any()) {
          doLog(LogLevel.Debug, LogMessageKind.MainTaskNoPendingJobOperationsFound, "Did not find any pending Job Operations");
        }

        return jobOperations;
      }
      catch (Exception ex) {

        doLog(
            LogLevel.Error,
            LogMessageKind.MainTaskErrorGettingPendingJobOperations,
            "Error getting pending Job Operations." +
                "\r\n\r\n" +
                "Exception message was: '" + ex.Message + "'." +
                "\r\n\r\n",
            "Stack Trace: " + ex.StackTrace
        );
        return null;
      }
    }

    /// <summary>
    /// Validates the Id, then dispatches on OperationType; failures surface as exceptions for
    /// doWork to log and report.
    /// </summary>
    private void handleJobOperation(JobOperation jobOperation, ref Job job)
    {

      doLog(LogLevel.Debug, LogMessageKind.MainTaskHandlingJobOperation, $"Handling Job Operation with id {((int?)jobOperation.Id).ToDisplay()} (Operation Type is {jobOperation.OperationType})...");

      if (jobOperation.Id == null) {
        // Thrown with a null id because there is none to report.
        throw new JobMainTaskException(null, LogMessageKind.MainTaskJobOperationWithNullId, $"Job Operation has no Id set. Error handling Job Operation.");
      }
      int jobOperationId = (int)jobOperation.Id;

      switch (jobOperation.OperationType) {

        case JobOperationType.JobStart:

          StartWorkerTask(jobOperation, ref job, workerStarted, workerProgress, workerCompleted);
          break;

        case JobOperationType.JobStop:

          StopWorkerTask(jobOperation);
          break;

        case JobOperationType.JobGlobalSettingRefresh:

          RefreshJobGlobalSetting(jobOperation);
          break;

        // Any operation type not listed above fails the operation instead of being ignored.
        default:
          throw new JobMainTaskException(
              jobOperationId,
              LogMessageKind.MainTaskUnknownOperationType,
              $"Unknown Operation Type (Operation Type: {jobOperation.OperationType}).\r\n" +
                  "Make sure Application Server is running at least same version as your Renraro Clients."
          );
      }

      doLog(LogLevel.Debug, LogMessageKind.MainTaskDoneHandlingJobOperation, $"Done handling Job Operation");

    }

    /// <summary>
    /// Assigns job through ref before any check, so the caller can pass it to the failure callback
    /// if a later step throws. The two skip cases only log a warning and return, so doWork still
    /// reports the operation as completed.
    /// </summary>
    public void StartWorkerTask(JobOperation jobOperation, ref Job job, WorkerStarted workerStarted, WorkerProgress workerProgress, WorkerCompleted workerCompleted)
    {

      job = getJobForJobOperation(jobOperation,out var jobOperationId, out var jobId);


      doLog(LogLevel.Info, LogMessageKind.MainTaskStartingWorkerTask, "Starting worker task for '" + job.ToDisplayName() + "'...");

      //make sure we dont already have a worker task for the Job (This happens if Job/JobOperation finally worked its way through the tight loop)
      if (workerTaskContainer.IsJobRunning(jobId)) {

        doLog(LogLevel.Warning, LogMessageKind.MainTaskWorkerTaskAlreadyRunning, "Can't start job '" + job.ToDisplayName() + "'), since it is already running!");

        return;
      }

      // Only a job whose status is Scheduled is started; any other status is left untouched.
      if (job.Status != Renraro.Model.JobStatus.Scheduled) {

        doLog(
            LogLevel.Warning,
            LogMessageKind.MainTaskJobAlreadyRan,
            $"Can't start job '{job.ToDisplayName()}', since it has already run (Status: '{job.Status}')"
        );

        return;
      }


      var workerTask = new WorkerTask(
          workerTaskContainer,
          applicationServerLog,
          job,
          workerStarted,
          workerProgress,
          workerPersistBinary,
          workerCompleted
      );

      // Added before workerTask.Start, so the container already holds the job by the time the
      // worker runs.
      doAddWorkerTaskToContainer(jobId, job, workerTask);

      workerTask.Start();

      doLog(LogLevel.Info, LogMessageKind.MainTaskWorkerTaskStarted, "Worker task handling Job started");

    }

    /// <summary>
    /// Errors from AddTask are logged as a warning and not rethrown, so StartWorkerTask goes on to
    /// start the worker even if adding failed.
    /// </summary>
    private void doAddWorkerTaskToContainer(int jobId, Job job, WorkerTask workerTask)
    {

      try {
        doLog(LogLevel.Debug, LogMessageKind.MainTaskAddingJobToContainer, "Adding job " + job.ToDisplayName() + " to container...");
        workerTaskContainer.AddTask(jobId, workerTask);
        doLog(LogLevel.Debug, LogMessageKind.MainTaskAddedJobToContainer, "Done adding Job to container");
      }
      catch (Exception ex) {

        doLog(
            LogLevel.Warning,
            LogMessageKind.MainTaskAddingJobToContainerFailedWithException,
            "Error adding Job to container. Error message returned was '" + ex.Message + "'."
        );
      }
    }
    /// <summary>
    /// Returns the job for the operation and outputs both ids; the caller has already checked that
    /// Id is not null. A null JobId, a missing getJobById callback or a null result each raise a
    /// JobMainTaskException with its own log kind.
    /// </summary>
    private Job getJobForJobOperation(JobOperation jobOperation, out int jobOperationId, out int jobId)
    {
      jobOperationId = (int)jobOperation.Id;

      if (jobOperation.JobId == null) {

        throw new JobMainTaskException(jobOperation.Id.Value, LogMessageKind.MainTaskJobOperationWithNullJobId, $"Job Operation has no Job Id set. Error handling Job Operation with id: {jobOperation.Id}");
      }

      jobId = (int)jobOperation.JobId;

      try {

        doLog(LogLevel.Debug, LogMessageKind.MainTaskGettingJobById, $"Retrieving job with id {jobId} for operation with id {jobOperation.Id} (Operation Type: {jobOperation.OperationType})...");

        //obtain Job referenced by JobOperation
        var job = getJobById == null ? null : getJobById(jobId);

        if (job == null) {

          throw new JobMainTaskException(jobOperationId, LogMessageKind.MainTaskFailedToGetJobById, $"When trying to get Job with {jobId} nothing was returned.");
        }

        doLog(LogLevel.Debug, LogMessageKind.MainTaskDoneGettingJobById, $"Job '{job.ToDisplayName()}' (id: {jobId}) succesfully retrieved)");

        return job;
      }
      catch (JobMainTaskException) {

        // Rethrown as is so its specific log kind survives; only unexpected exceptions are wrapped
        // below as MainTaskGettingJobByIdGotException.
        throw;
      }
      catch (Exception ex) {

        throw new JobMainTaskException(jobOperationId, LogMessageKind.MainTaskGettingJobByIdGotException, $"Error fetching Job with id {jobId}. Error message returned was '{ex.Message}'.");
      }

    }





    /// <summary>
    /// Only asks the container to cancel the job's worker and returns without waiting for it to
    /// stop.
    /// </summary>
    private void StopWorkerTask(JobOperation jobOperation)
    {

      if (jobOperation.JobId != null) {

        int jobOperationId = (int)jobOperation.Id;
        int jobId = (int)jobOperation.JobId;

        doLog(LogLevel.Debug, LogMessageKind.MainTaskStoppingWorkerTask, $"Asking Worker Task handling job with id {jobId} to Stop (Job Operation id {jobOperationId})...");

        workerTaskContainer.CancelTask(jobId);

        doLog(LogLevel.Debug, LogMessageKind.MainTaskDoneStoppingWorkerTask, $"Done asking Worker Task to Stop");
      }
      else {

        throw new JobMainTaskException(jobOperation.Id.Value, LogMessageKind.MainTaskJobOperationWithNullJobId, $"Job Operation has no Job Id set. Error handling Job Operation with id: {jobOperation.Id}");

      }
    }


    /// <summary>
    /// Reloads the setting and applies it the same way Start does. There is no explicit null check:
    /// a null result ends in an exception in these lines, which, like any other, is wrapped in a
    /// JobMainTaskException.
    /// </summary>
    private void RefreshJobGlobalSetting(JobOperation jobOperation)
    {
      var jobOperationId = (int)jobOperation.Id;
      try
      {
        doLog(LogLevel.Debug, LogMessageKind.MainTaskJobGlobalSettingGetGlobalSetting, $"Refreshing Job Global Setting (Job Operation id {jobOperationId})...");

        var result = getJobGlobalSetting();

        SingletonJobGlobalSetting.Instance.SetJobGlobalSetting(result);
        this.applicationServerLog.MasterLogLevel = result.GlobalSettingValue.Log_MasterLogLevel;

        // The whole new setting is serialized to XML and attached as log details.
        var dataXml = result.GlobalSettingValue.AsXDocument().ToString();

        doLog(LogLevel.Debug, LogMessageKind.MainTaskJobGlobalSettingSetGlobalSetting, $"Done refreshing Job Global Setting (Job Operation id {jobOperationId})...", dataXml);
      }

      catch (Exception ex)
      {
        throw new JobMainTaskException(jobOperationId, LogMessageKind.MainTaskJobGlobalSettingFailToRefreshWithException, "Error refreshing JobGlobalSetting. Error message returned was '" + ex.Message + "'.");
      }
    }

    /// <summary>
    /// Example: with a 500 ms loop delay and a 1 s TimeBetweenAliveMarks, a marker is written on
    /// about every second iteration. lastAlive is updated even when writing failed, since
    /// doSetLastAliveTimeStamp logs and swallows the error, so the next attempt waits a full
    /// interval.
    /// </summary>
    private void setLastAliveTimeStampIfNeeded()
    {
      if ((lastAlive == null) || ((DateTime.UtcNow - lastAlive) >= ApplicationServerConstants.TimeBetweenAliveMarks))
      {
        doSetLastAliveTimeStamp();
        lastAlive = DateTime.UtcNow;
      }
    }

    /// <summary>
    /// Passes the per-process instance id, created once on first use, to setAliveMarker.
    /// OperationCanceledException is rethrown so it can end the loop; other errors are only logged.
    /// </summary>
    private void doSetLastAliveTimeStamp()
    {
      doLog(LogLevel.Debug, LogMessageKind.MainTaskTookLeadership, "Mark that Application Server is Alive.");

      try
      {
        setAliveMarker(ApplicationServerInstanceId.InstanceId);
        doLog(LogLevel.Debug, LogMessageKind.MainDoneBecomingLeader, "Alive marker was set succesfully.");
      }
      catch (Exception ex)
      {
        if (ex is OperationCanceledException) throw;
        doLog(
            LogLevel.Error,
            LogMessageKind.MainTaskErrorBecomingLeader,
            "Maintenance Task failed to set alive marker in database. Job ended with the following exception: '" + ex.Message + "'",
            "Stack Trace: " + ex.StackTrace);
      }
    }

    /// <summary>
    /// All main-task entries go through the shared proxy, whose MasterLogLevel is set from the
    /// global setting.
    /// </summary>
    private void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
    {
      applicationServerLog.LogFromMainTask(logLevel, logMessageKind, message, details);
    }

  }
}
