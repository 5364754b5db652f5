/*
 * Runs the application server's main polling loop on a long-running background task. Each pass
 * fetches pending job operations and dispatches each by type: start a worker task for a job, ask a
 * running worker to stop, or reload the global settings. Each operation is then marked completed,
 * or marked failed if any step threw. After the batch, the pass writes an alive marker when enough
 * time has passed, then waits for the delay set in the global setting. Start must be called before
 * Wait. Cancel ends the loop at its next cancellation check or during its wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Renraro.JobsUtil;

using Renraro.Jobs;
using Renraro.Model;

using Renraro.Utils;

namespace Renraro.ApplicationServer
{
    /// <summary>
    /// Holds its collaborators as delegates supplied by the caller, so every database or storage
    /// step is done through them rather than here.
    /// </summary>
    internal class MainTask
    {
        /// <summary>
        /// Assigned only in Start, so Wait depends on Start having run first.
        /// </summary>
        private Task task;

        /// <summary>
        /// Registry of worker tasks keyed by job id, used both to detect a job that is already
        /// running and to cancel one.
        /// </summary>
        CancellableTaskContainer workerTaskContainer;
        JobLogProxy applicationServerLog;

        private GetJobGlobalSetting getJobGlobalSetting;
        private SetAliveMarker setAliveMarker;
        private GetPendingJobOperations getPendingJobOperations;
        private GetJobById getJobById;
        private FailedToHandleJobOperation failedToHandleJobOperation;
        private CompletedJobOperation completedJobOperation;
        private WorkerStarted workerStarted;
        private WorkerProgress workerProgress;
        private WorkerPersistBinary workerPersistBinary;
        private WorkerCompleted workerCompleted;

        /// <summary>
        /// One source per instance; once cancelled it stays cancelled, so this instance cannot be
        /// restarted after Cancel.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        private CancellationToken token;

        /// <summary>
        /// Null until the first alive marker is attempted, which forces a marker on the first pass.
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
            WorkerCompleted workerCompleted)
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

            // The token is captured once here and shared by StartNew, the per-operation checks and
            // Task.Delay, so a single Cancel reaches all of them.
            cancellationTokenSource = new CancellationTokenSource();
            token = cancellationTokenSource.Token;
        }

        public void Start()
        {
            // StartNew with an async lambda yields a Task<Task>; Unwrap returns a task that
            // completes only when the whole doWork loop ends, not when it reaches its first await.
            // If the token is already cancelled, the loop never runs.
            task = Task.Factory.StartNew(
                () => doWork(),
                token,
                TaskCreationOptions.LongRunning,
                TaskScheduler.Default
                ).Unwrap();
        }

        /// <summary>
        /// Signals cancellation and then blocks the calling thread for the given number of
        /// milliseconds without checking whether the loop has ended. With the default of 0 it only
        /// yields the thread, so callers that need the loop finished should call Wait afterwards.
        /// </summary>
        public void Cancel(int timeOutInMilleSeconds = 0)
        {
            cancellationTokenSource.Cancel();

            Thread.Sleep(timeOutInMilleSeconds);
        }

        public void Wait()
        {
            // WhenAny completes when the task does and, unlike awaiting the task directly, does
            // not rethrow its exception. doWork already catches everything itself.
            Task.WhenAny(task).GetAwaiter().GetResult();
        }

        private async Task doWork()
        {
            doLog(LogLevel.Information, LogMessageKind.Main_TaskStarted, "Main Task Started");

            try
            {
                // Runs until cancellation or an unexpected exception escapes. Both are caught
                // below, so the task always ends in a completed state.
                while (true)
                {
                    // Doning operations
                    List<JobOperation> pendingJobOperations = handleGetPendingJobOperations();

                    // A null list means the fetch failed and was already logged. The pass then
                    // skips straight to the alive marker and the delay, so a fetch error never
                    // stops the loop.
                    if (pendingJobOperations != null && pendingJobOperations.Any())
                    {
                        // For example, a count of 1 gives "Found 1 pending Job Operation" and a
                        // count of 3 gives "Found 3 pending Job Operations".
                        string plural = pendingJobOperations.Count > 1 ? "s" : "";

                        doLog(LogLevel.Information, LogMessageKind.Main_Found_PendingJobOperations,
                            string.Format("Found {0} pending Job Operation{1}", pendingJobOperations.Count, plural));

                        foreach (JobOperation jobOperation in pendingJobOperations)
                        {
                            // Checked before each operation, outside the per-operation try, so a
                            // cancellation stops the batch between operations and reaches the
                            // outer catch instead of being treated as an operation failure.
                            token.ThrowIfCancellationRequested();

                            // Passed by ref so that if handling fails after the job was loaded,
                            // the failure handler still receives it; otherwise it gets null.
                            Job job = null;

                            try
                            {
                                handleJobOperation(jobOperation, ref job);

                                doLog(LogLevel.Debug, LogMessageKind.Main_CompletingJobOperation,
                                    "Completing Job Operation with id " + jobOperation.Id.ToDisplay("(null)") + ".");

                                // Only reached when handling did not throw. If this call itself
                                // throws, the catch below marks the same operation as failed.
                                completedJobOperation(jobOperation);

                                doLog(LogLevel.Debug, LogMessageKind.Main_Done_CompletingJobOperation,
                                    "Done Completing Job Operation with id " + jobOperation.Id.ToDisplay("(null)") + ".");
                            }
                            catch (Exception ex)
                            {
                                // JobMainTaskException carries its own message kind; any other
                                // exception is logged under the generic consume-failure kind.
                                doLog(LogLevel.Error,
                                    ex is JobMainTaskException ? (ex as JobMainTaskException).LogMessageKind : LogMessageKind.Main_FailedToConsumePendingJobOperations,
                                    "Application Server failed to handle Job Operation with id " + jobOperation.Id.ToDisplay("(null)") + "." +
                                    "\r\n\r\nException message was: '" + ex.Message + "'." +
                                    "\r\n\r\n",
                                    "Stack Trace: " + ex.StackTrace);

                                try
                                {
                                    // Wrapped separately so that a failure while recording the
                                    // failure is only logged and the loop moves on to the next
                                    // operation.
                                    failedToHandleJobOperation(jobOperation, job, ex);
                                }
                                catch (Exception failEx)
                                {
                                    doLog(LogLevel.Error, LogMessageKind.Main_FailedToConsumePendingJobOperations,
                                        "Failed to mark Job Operation with id " + jobOperation.Id.ToDisplay("(null)") + " as failed." +
                                        "\r\n\r\nException message was: '" + failEx.Message + "'." +
                                        "\r\n\r\n",
                                        "Stack Trace: " + failEx.StackTrace);
                                }
                            }
                        }
                    }

                    // Runs on every pass, whether or not any operations were found.
                    setLastAliveTimeStampIfNeeded();

                    // Initiate waiting
                    TimeSpan delayBeforeNextIteration = TimeSpan.FromMilliseconds(SingletonJobGlobalSetting.Instance.Main_DelayBeforeNextIteration);

                    // The delay is read from the singleton on every pass, so a
                    // Refresh_GlobalSetting operation changes the wait starting with the same
                    // pass. For example, a setting of 5000 gives a 5-second wait.
                    doLog(LogLevel.Debug, LogMessageKind.Main_Wait, string.Format("Waiting {0} ms before starting next iteration.", delayBeforeNextIteration.TotalMilliseconds));

                    // Cancellation during the wait throws TaskCanceledException, which the filter
                    // below treats as a normal end.
                    await Task.Delay(delayBeforeNextIteration, token);
                }
            }
            catch (Exception ex) when (ex is OperationCanceledException || ex is TaskCanceledException)
            {
                doLog(LogLevel.Information, LogMessageKind.Main_TaskEnded, "Main Task ended");
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Error, LogMessageKind.Main_TaskEnded, "Main Task ended ended with an exception: '" + ex.Message + "'.", "Stack Trace: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Converts any exception from the fetch into a logged error and a null result, so doWork
        /// never sees it.
        /// </summary>
        private List<JobOperation> handleGetPendingJobOperations()
        {
            try
            {
                doLog(LogLevel.Debug, LogMessageKind.Main_GetPendingJobOperations, "Getting pending Job Operations...");

                var pendingJobOperations = getPendingJobOperations();

                if (pendingJobOperations == null || !pendingJobOperations.Any())
                {
                    doLog(LogLevel.Debug, LogMessageKind.Main_NoPendingJobOperations, "Did not find any pending Job Operations");
                }

                return pendingJobOperations;
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Error, LogMessageKind.Main_ErrorGettingPendingJobOperations,
                    "Error getting pending Job Operations." +
                    "\r\n\r\nException message was: '" + ex.Message + "'." +
                    "\r\n\r\n",
                    "Stack Trace: " + ex.StackTrace);

                return null;
            }
        }

        /// <summary>
        /// Takes the job by ref only to pass it on to StartWorkerTask. The other branches leave it
        /// null.
        /// </summary>
        private void handleJobOperation(JobOperation jobOperation, ref Job job)
        {
            doLog(LogLevel.Debug, LogMessageKind.JobOperation_Begin, string.Format("Handling Job Operation with id {0} (Operation Type is {1})...", jobOperation.Id.ToDisplay("(null)"), jobOperation.OperationType));

            // An operation without an id is rejected before dispatch, so every branch below can
            // read Id.Value safely.
            if (!jobOperation.Id.HasValue)
            {
                throw new JobMainTaskException(null, LogMessageKind.Main_JobOperation_No_Id, "Job Operation has no Id set. Error handling Job Operation.");
            }

            int jobOperationId = jobOperation.Id.Value;

            switch (jobOperation.OperationType)
            {
                case JobOperationType.Job_Start:
                    StartWorkerTask(jobOperation, ref job, workerStarted, workerProgress, workerCompleted);
                    break;
                case JobOperationType.Job_Stop:
                    StopWorkerTask(jobOperation);
                    break;
                case JobOperationType.Refresh_GlobalSetting:
                    RefreshJobGlobalSetting(jobOperation);
                    break;
                default:
                    string errorMessage = string.Format("Unknown Operation Type (Operation Type: {0}).\r\n", jobOperation.OperationType);

                    errorMessage += "Make sure Application Server is running at least same version as your Renraro Clients.";

                    // An unknown type ends as a failed operation through the catch in doWork; it
                    // does not stop the loop.
                    throw new JobMainTaskException(jobOperationId, LogMessageKind.Main_JobOperation_UnknownOperationType, errorMessage);
            }

            doLog(LogLevel.Debug, LogMessageKind.JobOperation_OK, "Done handling Job Operation");
        }

        /// <summary>
        /// Public, and takes the worker callbacks as parameters that shadow the fields, although
        /// workerPersistBinary always comes from the field. The job is assigned to the ref argument
        /// before any check, so the caller sees it even if a later step fails.
        /// </summary>
        public void StartWorkerTask(JobOperation jobOperation, ref Job job, WorkerStarted workerStarted, WorkerProgress workerProgress, WorkerCompleted workerCompleted)
        {
            int jobOperationId;
            int jobId;
            job = getJobForJobOperation(jobOperation, out jobOperationId, out jobId);

            doLog(LogLevel.Information, LogMessageKind.Main_StartWorker, "Starting worker task for '" + job.ToDisplayName() + "'...");

            // An already running job, or one no longer Waiting, is only warned about and the
            // method returns normally, so the operation is still marked completed rather than
            // failed.
            if (workerTaskContainer.IsJobRunning(jobId))
            {
                doLog(LogLevel.Warning, LogMessageKind.Main_StartWorker_WorkerTaskAlreadyRunning, "Can't start job '" + job.ToDisplayName() + "'), since it is already running!");

                return;
            }

            if (job.Status != JobStatus.Waiting)
            {
                doLog(LogLevel.Warning, LogMessageKind.Main_StartWorker_WorkerTaskAlreadyRun,
                    string.Format("Can't start job '{0}', since it has already run (Status: '{1}')", job.ToDisplayName(), job.Status));

                return;
            }

            WorkerTask workerTask = new WorkerTask(
                workerTaskContainer,
                applicationServerLog,
                job,
                workerStarted,
                workerProgress,
                workerPersistBinary,
                workerCompleted);

            // The worker is registered under its job id before it is started.
            doAddWorkerTaskToContainer(jobId, job, workerTask);

            workerTask.Start();

            doLog(LogLevel.Information, LogMessageKind.Main_StartedWorker, "Worker task handling Job started");
        }

        /// <summary>
        /// If registration fails, the error is logged as a warning only, and StartWorkerTask goes
        /// on to start the worker anyway.
        /// </summary>
        private void doAddWorkerTaskToContainer(int jobId, Job job, WorkerTask workerTask)
        {
            try
            {
                doLog(LogLevel.Debug, LogMessageKind.Main_AddJobToContainer, 
                    "Adding job " + job.ToDisplayName() + " to container...");

                workerTaskContainer.AddTask(jobId, workerTask);

                doLog(LogLevel.Debug, LogMessageKind.Main_DoneAddJobToContainer, "Done adding Job to container");
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Warning, LogMessageKind.Main_AddJobToContainer_Error,
                    "Error adding Job to container. Error message returned was '" + ex.Message + "'.");
            }
        }

        /// <summary>
        /// Expects Id to have a value, which handleJobOperation has already checked. A missing
        /// JobId or a null job throws JobMainTaskException.
        /// </summary>
        private Job getJobForJobOperation(JobOperation jobOperation, out int jobOperationId, out int jobId)
        {
            jobOperationId = jobOperation.Id.Value;

            if (jobOperation.JobId.HasValue)
            {
                jobId = jobOperation.JobId.Value;

                try
                {
                    doLog(LogLevel.Debug, LogMessageKind.Main_GettingJobForOperation, 
                        string.Format("Retrieving job with id {0} for operation with id {1} (Operation Type: {2})...",
                        jobId, jobOperation.Id, jobOperation.OperationType));

                    // If no getJobById delegate was supplied, the result is null and the null
                    // check below throws.
                    Job job = getJobById?.Invoke(jobId);

                    if (job == null)
                    {
                        throw new JobMainTaskException(jobOperationId, LogMessageKind.Main_Error_GettingJobForOperation, string.Format("When trying to get Job with {0} nothing was returned.", jobId));
                    }

                    doLog(LogLevel.Debug, LogMessageKind.Main_GotJobForOperation,
                        string.Format("Job '{0}' (id: {1}) succesfully retrieved)", job.ToDisplayName(), jobId));

                    return job;
                }
                catch (JobMainTaskException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Other errors are wrapped with the operation id and a message-kind code; only
                    // the original message text is carried into the new exception.
                    throw new JobMainTaskException(jobOperationId, LogMessageKind.Main_ErrorGettingJobForOperation,
                        string.Format("Error fetching Job with id {0}. Error message returned was '{1}'.", jobId, ex.Message));
                }
            }

            throw new JobMainTaskException(jobOperation.Id.Value,
                LogMessageKind.Main_JobOperation_MissingJobId,
                string.Format("Job Operation has no Job Id set. Error handling Job Operation with id: {0}", jobOperation.Id));
        }

        private void StopWorkerTask(JobOperation jobOperation)
        {
            if (jobOperation.JobId.HasValue)
            {
                int jobOperationId = jobOperation.Id.Value;

                int jobId = jobOperation.JobId.Value;

                doLog(LogLevel.Debug, LogMessageKind.Main_StopWorker_Begin, 
                    string.Format("Asking Worker Task handling job with id {0} to Stop (Job Operation id {1})...",
                    jobId, jobOperationId));

                // Only requests cancellation through the container and does not wait for the
                // worker to stop.
                workerTaskContainer.CancelTask(jobId);

                doLog(LogLevel.Debug, LogMessageKind.Main_StopWorker_OK, "Done asking Worker Task to Stop");
            }
            else
            {
                // Impossible case ...
                throw new JobMainTaskException(
                    jobOperation.Id.Value,
                    LogMessageKind.Main_JobOperation_MissingJobId,
                    String.Format("Job Operation has no Job Id set. Error handling Job Operation with id: {0}", jobOperation.Id));
            }
        }

        /// <summary>
        /// Any error here is rethrown as JobMainTaskException, so the operation is marked failed.
        /// The singleton is replaced before the log level is set, so a failure after that point
        /// leaves the new setting in use.
        /// </summary>
        private void RefreshJobGlobalSetting(JobOperation jobOperation)
        {
            int jobOperationId = jobOperation.Id.Value;

            try
            {
                doLog(LogLevel.Debug, LogMessageKind.Main_Refresh_JobGlobalSetting, string.Format("Refreshing Job Global Setting (Job Operation id {0})...", jobOperationId));

                var jobGlobalSetting = getJobGlobalSetting();

                // doWork reads the iteration delay from this singleton, so the new value applies
                // from this pass on.
                SingletonJobGlobalSetting.Instance.SetJobGlobalSetting(jobGlobalSetting);

                applicationServerLog.MasterLogLevel = jobGlobalSetting.GlobalSettingValue.Log_MasterLogLevel;

                // The full setting as XML goes into the log details, not the message.
                var infoData = jobGlobalSetting.GlobalSettingValue.AsXDocument().ToString();

                doLog(LogLevel.Debug, LogMessageKind.Main_Refreshed_JobGlobalSetting, string.Format("Done refreshing Job Global Setting (Job Operation id {0})...", jobOperationId), infoData);
            }
            catch (Exception ex)
            {
                throw new JobMainTaskException(jobOperationId, LogMessageKind.Main_Refresh_JobGlobalSetting_Error, "Error refreshing JobGlobalSetting. Error message returned was '" + ex.Message + "'.");
            }
        }

        private void setLastAliveTimeStampIfNeeded()
        {           
            // For example, if TimeBetweenAliveMarks were 60 s and the loop delay 5 s, a marker
            // would be written about every twelfth pass. The clock is UTC, so local time changes
            // do not affect the interval.
            if (!lastAlive.HasValue
                || DateTime.UtcNow - lastAlive.Value >= ApplicationServerConstants.TimeBetweenAliveMarks)
            {
                doSetLastAliveTimeStamp();

                // Updated even when writing the marker failed, because non-cancellation errors are
                // swallowed below. A failed marker is therefore retried after the full interval,
                // not on the next pass.
                lastAlive = DateTime.UtcNow;
            }
        }

        private void doSetLastAliveTimeStamp()
        {
            doLog(LogLevel.Debug, LogMessageKind.Main_SetLastAlive_Begin, "Mark that Application Server is Alive.");

            try
            {
                setAliveMarker(ApplicationServerInstanceId.InstanceId);
            }
            catch (Exception ex)
            {
                // A cancellation from the marker write is rethrown so that it reaches the catch in
                // doWork and ends the loop there.
                if (ex is OperationCanceledException)
                {
                    // Just rethrow to end Main Task
                    throw;
                }
                else
                {
                    doLog(LogLevel.Error, LogMessageKind.Main_SetLastAlive,
                        "Maintenance Task failed to set alive marker in database. Job ended with the following exception: '" + ex.Message + "'",
                        "Stack Trace: " + ex.StackTrace);
                }
            }
            finally
            {
                doLog(LogLevel.Debug, LogMessageKind.Main_SetLastAlive_OK, "Alive marker was set succesfully.");
            }
        }

        private void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            this.applicationServerLog.LogFromMainTask(logLevel, logMessageKind, message, details);
        }
    }
}
