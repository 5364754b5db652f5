/*
 * Runs one job on a long-running background task. Each action in the job is executed by a worker
 * chosen from its action type, and the whole action list is retried as a unit up to the job's
 * attempt count. The owner calls Start, may call Cancel with a reason, and calls Wait to block
 * until the run ends. Progress, binaries and the final result go back through the delegates given
 * to the constructor, and every message is logged through the shared log proxy under the job's id.
 * When the run ends, whatever the outcome, the task reports completion and then removes itself
 * from the container.
 */
using Renraro.DateTimeUtil;
using Renraro.Jobs;
using Renraro.JobsUtil;
using Renraro.Utils;
using Pims;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.ApplicationServer
{
    public class WorkerTask : ICancellableTask
    {
        /// <summary>
        /// Container the task removes itself from, by job id, once the run has finished.
        /// </summary>
        private CancellableTaskContainer workerTaskContainer;
        private JobLogProxy applicationServerLog;
        /// <summary>
        /// Holds the result of CloneJob taken in the constructor; all actions, logging and
        /// callbacks use this field rather than the caller's instance.
        /// </summary>
        private Job job;
        private WorkerStarted workerStarted;
        private WorkerProgress workerProgress;
        private WorkerPersistBinary workerPersistBinary;
        private WorkerCompleted workerCompleted;
        private Task? task;

        private CancellationTokenSource cancellationTokenSource;
        private CancellationToken token;

        /// <summary>
        /// Set by Cancel and read in the final reporting to tell a user stop from a server
        /// shut-down.
        /// </summary>
        private CancellationType cancellationType;
        /// <summary>
        /// Last progress value actually reported and the time of the last poll; together they
        /// throttle progress callbacks in onWorkerProgress.
        /// </summary>
        private byte? lastProgress = null;
        private DateTime? lastProgressCall = null;


        public WorkerTask(
            CancellableTaskContainer workerTaskContainer,
            JobLogProxy applicationServerLog,
            Job job,
            WorkerStarted workerStarted,
            WorkerProgress workerProgress,
            WorkerPersistBinary workerPersistBinary,
            WorkerCompleted workerCompleted)
        {
            this.workerTaskContainer = workerTaskContainer;
            this.applicationServerLog = applicationServerLog;
            this.job = job.CloneJob();
            this.workerStarted = workerStarted;
            this.workerPersistBinary = workerPersistBinary;
            this.workerCompleted = workerCompleted;
            this.workerProgress = workerProgress;

            cancellationTokenSource = new CancellationTokenSource();
            token = cancellationTokenSource.Token;
        }

        public void Start()
        {
            // StartNew with an async lambda yields a Task<Task>; Unwrap returns a task that
            // completes only when doWorkAsync has finished, including its finally block.
            // LongRunning asks the default scheduler for a dedicated thread for the synchronous
            // part. Because the token is passed, a cancellation before the delegate begins leaves
            // it unstarted.
            task = Task.Factory.StartNew(() => doWorkAsync(), token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
        }

        public void Cancel(CancellationType cancellationType)
        {
            // Assigned before cancelling so that the final reporting, which runs after the
            // cancellation is observed, reads this reason.
            this.cancellationType = cancellationType;
            this.cancellationTokenSource.Cancel();
        }

        public void Wait(TimeSpan waitFor)
        {
            // WhenAny completes when the run's task completes and does not rethrow its exception,
            // so this returns normally whether the run succeeded, failed or was cancelled.
            Task.WhenAny(this.task).GetAwaiter().GetResult();
        }

        private async Task doWorkAsync()
        {
            // Outputs are collected per attempt. The list is cleared when an attempt runs its
            // actions, so a successful attempt persists only its own outputs.
            var jobOutputList = new List<JobOutputBase>();
            // Set only by the outer catch; null at the end means success, and the finally block
            // derives status, result and final message from it.
            Exception? caughtException = null;
            var utcStartTime = DateTime.UtcNow;
            // Holds the number of the latest attempt, because it is incremented only when a retry
            // will follow. After a final failure it names the attempt that failed; a cancellation
            // during the wait before a retry reports the attempt about to start.
            int attemptNo = 1;

            try
            {
                doLog(LogLevel.Information, LogMessageKind.AS_BeginningOfJobRun, $"Job '{this.job.Name}' (id: {this.job.Id}) started");
                doLog(LogLevel.Debug, LogMessageKind.AS_ApplicationServerVersion, $"Application Server v. {APP.FullyNamedVersion}");

                this.callWorkStarted();

                var noOfJobActions = job.ActionList.Count;

                // Example: RetryAttemptsIfFailed 2 and RetryAfterXSeconds 10 give three attempts,
                // with a wait of at least ten seconds before the second and before the third.
                readRetrySettings(out int maxNoOfAttempts, out int secondsToWaitBetweenAttempts);

                bool jobSucceeded = false;
                while (attemptNo <= maxNoOfAttempts && !jobSucceeded)
                {
                    // The first attempt is timed from the job start; later ones reset this after
                    // their wait, so the warning's duration excludes the waiting.
                    var attemptStartTime = utcStartTime;

                    try
                    {
                        if (attemptNo > 1)
                        {
                            if (secondsToWaitBetweenAttempts > 0)
                            {
                                doLog(LogLevel.Debug, LogMessageKind.AS_Retry_WaitBeforeRetry, $"Waiting {TimeSpanHelper.ToDisplay(TimeSpan.FromSeconds(secondsToWaitBetweenAttempts))} before retrying...");

                                int waitCounter = 0;
                                var waitStart = DateTime.UtcNow;
                                // Polls every 200 ms and counts whole elapsed seconds, so for a
                                // 3-second wait the loop exits at the first check where at least
                                // 3.0 seconds have passed. When cancelled, both the explicit check
                                // and Task.Delay end the wait with an OperationCanceledException.
                                while (waitCounter < secondsToWaitBetweenAttempts)
                                {
                                    this.token.ThrowIfCancellationRequested();
                                    await Task.Delay(200, token);

                                    waitCounter = (int)(DateTime.UtcNow - waitStart).TotalSeconds;
                                }
                            }

                            attemptStartTime = DateTime.UtcNow;
                            doLog(LogLevel.Information, LogMessageKind.AS_Retry_Message, $"Retrying (Attempt no {attemptNo})...");
                        }

                        jobOutputList.Clear();
                        int jobActionNo = 1;
                        foreach (var jobAction in this.job.ActionList)
                        {
                            if (noOfJobActions > 1)
                            {
                                doLog(LogLevel.Debug, LogMessageKind.AS_JobActionBeginning, $"Starting Job Action {jobActionNo} out of a total of {noOfJobActions}...");
                            }

                            // A new worker instance is created for every action in every attempt,
                            // and all actions share the same token, progress callback and logger.
                            var result = await instantiateWorker(jobAction).DoWorkAsync(job, jobAction, attemptNo, token, onWorkerProgress, doLog);
                            // An action that produced nothing still adds a JobOutput_NoOutput
                            // entry, so a successful attempt holds at least one output per action.
                            if (result.Any())
                            {
                                jobOutputList.AddRange(result);
                            }
                            else
                            {
                                jobOutputList.Add(new JobOutput_NoOutput());
                            }

                            if (noOfJobActions > 1)
                            {
                                doLog(LogLevel.Debug, LogMessageKind.AS_JobActionEnd, $"Ending Job Action {jobActionNo}.");
                            }

                            jobActionNo++;
                        }

                        // Runs only after every action of the attempt succeeded. An exception
                        // while persisting fails the attempt and can trigger a retry like any
                        // other failure, although workerPersistBinary has already been called for
                        // the binaries before it.
                        persistBinaries(jobOutputList);

                        jobSucceeded = true;
                    }
                    catch (Exception ex)
                    {
                        // Cancellation and JobNoNeedToRetryException end the job at once, skipping
                        // any remaining attempts; an unknown action type raises the latter in
                        // instantiateWorker.
                        if (ex is OperationCanceledException || ex is JobNoNeedToRetryException)
                        {
                            throw;
                        }

                        // With no attempts left, the exception goes to the outer catch and becomes
                        // the job's final exception.
                        if (attemptNo >= maxNoOfAttempts)
                        {
                            throw;
                        }

                        var retryInfo = job.Settings.RetryAfterXSeconds > 0 ? $"Retrying in {job.Settings.RetryAfterXSeconds} secs" : $"Retrying immediately";
                        doLog(LogLevel.Warning, LogMessageKind.AS_Retry_Exception, $"After attempt number {attemptNo} has runned for " + TimeSpanHelper.ToDisplay(DateTime.UtcNow - attemptStartTime) + $" the Job ended with an exception: '{ex.Message}'. {retryInfo}...", $"Stack Trace: {ex.StackTrace}");

                        attemptNo++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Receives the last attempt's exception, a cancellation or a non-retryable error,
                // as well as anything thrown before the retry loop starts.
                caughtException = ex;
            }
            finally
            {
                // Duration covers the whole run from the first log line, including every attempt
                // and every wait between attempts.
                var utcEndTime = DateTime.UtcNow;
                var duration = utcEndTime - utcStartTime;
                var durationDisplay = TimeSpanHelper.ToDisplay(duration);

                string? cancelledByText = null;
                if (caughtException is OperationCanceledException)
                {
                    // Only StopSpecificJob is reported as a user stop; any other cancellation
                    // type, including one never set because Cancel was not called, is reported as
                    // a shut-down.
                    cancelledByText = cancellationType == CancellationType.StopSpecificJob ? "(Stop operation received)" : "(Application Server shut down)";

                    var msg = $"Job cancelled. {cancelledByText}";
                    doLog(LogLevel.Information, LogMessageKind.AS_JobCancelMessage, msg);
                }

                // Completion is reported before the task leaves the container, and both steps run
                // for every outcome. A failure in either is logged inside its helper and does not
                // stop the remaining steps.
                callWorkerCompleted(job, jobOutputList, caughtException, utcEndTime, duration);

                removeJobFromWorkerTaskContainer();

                if (caughtException != null)
                {
                    if (caughtException is OperationCanceledException)
                    {
                        // Example: cancelling during the wait before attempt 2 gives 'cancelled in
                        // its 2. attempt', because attemptNo was incremented before the wait
                        // began.
                        string msg = attemptNo > 1 ? $"Job cancelled in its {attemptNo}. attempt, after having run in a total of {durationDisplay}." : $"Job cancelled after having run in {durationDisplay}.";
                        msg += $" {cancelledByText}";

                        doLog(LogLevel.Information, cancellationType == CancellationType.StopSpecificJob ? LogMessageKind.AS_EndOfJobRun_Cancelled_ByUser : LogMessageKind.AS_EndOfJobRun_Cancelled_ByApplicationServer, msg);
                    }
                    else
                    {
                        // Example: with three attempts all failing, attemptNo is 3 and the message
                        // names the third attempt's exception.
                        var msg = attemptNo > 1 ? $"Application Server did {attemptNo} attempts in a total of {durationDisplay}. " + $"The final attempt ended with an exception: '{caughtException.Message}'." : $"After running for {durationDisplay} the Job ended with an exception: '{caughtException.Message}'.";

                        doLog(LogLevel.Error, LogMessageKind.AS_EndOfJobRun_Failed, msg, $"Stack Trace: {caughtException.StackTrace}");
                    }
                }
                else
                {
                    var msg = attemptNo > 1 ? $"Job completed succesfully in {durationDisplay} in attempt number {attemptNo}." : $"Job completed succesfully in {durationDisplay}.";
                    doLog(LogLevel.Information, LogMessageKind.AS_EndOfJobRun_Success, msg);
                }
            }
        }

        /// <summary>
        /// Flattens the binary infos of every output into one list, calls workerPersistBinary once
        /// per binary in output order, and sums the byte lengths into a long for the size message.
        /// With no binaries it only logs the begin and done lines with a count of 0.
        /// </summary>
        private void persistBinaries(List<JobOutputBase> jobOutputList)
        {
            doLog(LogLevel.Debug, LogMessageKind.AS_Persist_Message_Beginning, "Persisting any binaries...");

            var binaries = new List<JobBinaryInfo>();
            foreach (var jobOutput in jobOutputList)
            {
                binaries.AddRange(jobOutput.GetJobOutputBinaryInfoList());
            }

            var idx = 0;
            var noOfBinaries = binaries.Count;
            long totalBytes = 0;
            foreach (var binary in binaries)
            {
                doLog(LogLevel.Debug, LogMessageKind.AS_Persist_Message_BeginningBinary, $"Persisting Binary {++idx} out of {noOfBinaries}: '{binary.FileName}'...");
                workerPersistBinary(binary.FileName, binary.BinaryId, binary.Bytes);
                totalBytes += binary.Bytes.Length;
            }
            doLog(LogLevel.Debug, LogMessageKind.AS_Persist_Message_Ending, $"Done persisting {noOfBinaries} binaries ({totalBytes.BytesToDisplayString()}).");
        }

        /// <summary>
        /// Maps each action type to a new worker instance; only the ExecuteAiTemplate worker
        /// receives the log proxy. An unrecognised type throws JobNoNeedToRetryException, so
        /// doWorkAsync fails the job without retrying.
        /// </summary>
        private IWorkerTask instantiateWorker(JobAction_Base jobAction)
        {
            IWorkerTask retVal;
            switch (jobAction.ActionType)
            {
                case JobActionType.Ping:
                    retVal = new WorkerTask_Ping();
                    break;
                case JobActionType.ExecuteAction:
                    retVal = new WorkerTask_ExecuteAction();
                    break;
                case JobActionType.Import:
                    retVal = new WorkerTask_Import();
                    break;
                case JobActionType.SupplierItemsImport:
                    retVal = new WorkerTask_SupplierItemsImport();
                    break;
                case JobActionType.StandardItemsImport:
                    retVal = new WorkerTasks.WorkerTask_StandardItemsImport();
                    break;
                case JobActionType.SupplierItemsExport:
                    retVal = new WorkerTask_SupplierItemsExport();
                    break;
                case JobActionType.RenraroQuery:
                    retVal = new WorkerTask_RenraroQuery();
                    break;
                case JobActionType.ActionExport:
                    retVal = new WorkerTask_ExportActions();
                    break;
                case JobActionType.ExportReportData:
                    retVal = new WorkerTask_ExportReportData();
                    break;
                case JobActionType.Report:
                    retVal = new WorkerTask_Report();
                    break;
                case JobActionType.NativeExcelReport:
                    retVal = new WorkerTask_Report_Native();
                    break;
                case JobActionType.PublicationExportTask:
                    retVal = new WorkerTask_Publication();
                    break;
                case JobActionType.SendEmail:
                    retVal = new WorkerTask_SendOrganizationUserEmail();
                    break;
                case JobActionType.Test_SendTestEmail:
                    retVal = new WorkerTask_SendTestEmail();
                    break;
                case JobActionType.AssetDownload:
                    retVal = new WorkerTask_AssetDownload();
                    break;
                case JobActionType.Test_LogEverySecond:
                    retVal = new WorkerTask_LogsEveryXSecondsInYSeconds();
                    break;
                case JobActionType.Test_FailAfterXSec_OnlyFirstYAttempts:
                    retVal = new WorkerTask_FailsAfterXSec_OnlyFirstYAttempts();
                    break;
                case JobActionType.Test_ByteArrayInput:
                    retVal = new WorkerTask_Test_ByteArray();
                    break;
                case JobActionType.Test_CountNoOfBytes:
                    retVal = new WorkerTask_Test_CountNoOfBytes();
                    break;
                case JobActionType.ExecuteAiTemplate:
                    retVal = new WorkerTask_ExecuteAiTemplate(applicationServerLog);
                    break;
                default:
                    throw new JobNoNeedToRetryException($"{nameof(JobAction_Base.ActionType)} set to unknown value '{jobAction.ActionType}'");
            }

            return retVal;
        }


        private void readRetrySettings(out int maxAttemptNo, out int secsToWait)
        {
            // The + binds before ??, so a null Settings gives null + 1, which falls back to 1.
            // Example: RetryAttemptsIfFailed 0 gives one attempt and 3 gives four, while -5 gives
            // -4, which the check below raises to 1.
            maxAttemptNo = job.Settings?.RetryAttemptsIfFailed + 1 ?? 1;
            secsToWait = job.Settings?.RetryAfterXSeconds ?? 0;

            if (maxAttemptNo < 1)
            {
                maxAttemptNo = 1;
            }

            // A negative wait is treated as no wait, so retries start immediately.
            if (secsToWait < 0)
            {
                secsToWait = 0;
            }
        }

        private void removeJobFromWorkerTaskContainer()
        {
            try
            {
                doLog(LogLevel.Debug, LogMessageKind.Communication_BeginsRemoveJob, $"Removing job {job.ToDisplayNameWithId()} from container...");
                // Requires job.Id to have a value. An exception here, including one from Value, is
                // logged as a warning and not rethrown, so the final outcome message is still
                // written.
                workerTaskContainer.RemoveTask(job.Id.Value);
                doLog(LogLevel.Debug, LogMessageKind.Communication_EndsRemoveJob, $"Done removing Job from container");
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Warning, LogMessageKind.Communication_ExceptedRemoveJob, $"Error removing Job from container. Error message returned was '{ex.Message}'.");
            }
        }

        private void callWorkStarted()
        {
            try
            {
                doLog(LogLevel.Debug, LogMessageKind.Communication_BeginsWorkStarted, $"Calling Worker Started for Job {job.ToDisplayNameWithId()}...");
                // A failure to report the start is only logged as a warning; the job still runs
                // its attempts.
                workerStarted(job);
                doLog(LogLevel.Debug, LogMessageKind.Communication_EndsWorkStarted, $"Done calling Worker Started.");
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Warning, LogMessageKind.Communication_ExceptedWorkStarted, $"Failed to call Worker Started for job {job.ToDisplayNameWithId()}. Exception was: '{ex.Message}'.", $"Stack Trace: {ex.StackTrace}");
            }
        }

        /// <summary>
        /// Throttles progress reporting in two stages. doGetProgress is polled only on the first
        /// call or once more than MinTimeBetweenProgress has passed since the last poll.
        /// workerProgress is called only when the value changed between null and non-null or moved
        /// by more than MinProgressDistance from the last reported value; two nulls in a row never
        /// report.
        /// </summary>
        private void onWorkerProgress(Job job, Func<byte?> doGetProgress)
        {
            try
            {
                if (!this.lastProgressCall.HasValue || DateTime.UtcNow - this.lastProgressCall.Value > ApplicationServerConstants.MinTimeBetweenProgress) //Call Renraro after x seconds
                {
                    var progress = doGetProgress();

                    // Distance is measured from the last reported value, not the last polled one,
                    // so small steps add up. If MinProgressDistance were 5, a move from 40 to 44
                    // is skipped and a later 46 is reported as a change of 6 from 40.
                    if (!lastProgress.HasValue && progress.HasValue || (lastProgress.HasValue && !progress.HasValue) || (lastProgress.HasValue && progress.HasValue && Math.Abs(lastProgress.Value - progress.Value) > ApplicationServerConstants.MinProgressDistance)) //only call renraro if progress has changed
                    {
                        var progressText = !progress.HasValue ? "(null)" : $"{progress.Value}%";

                        doLog(LogLevel.Debug, LogMessageKind.Communication_BeginsWorkerProgress, $"Calling Worker Progress with '{progressText}' for Job {job.ToDisplayNameWithId()}...");
                        this.workerProgress(job, progress);
                        this.lastProgress = progress;
                        doLog(LogLevel.Debug, LogMessageKind.Communication_EndsWorkProgress, $"Done calling Worker Progress.");
                    }

                    // Updated after every poll, reported or not, but skipped when the provider or
                    // callback throws, so the next call polls again without waiting.
                    this.lastProgressCall = DateTime.UtcNow;
                }
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Warning, LogMessageKind.Communication_ExceptedWorkProgress, $"Failed to call Worker Progress for job {job.ToDisplayNameWithId()}. Exception was: '{ex.Message}'.", $"Stack Trace: {ex.StackTrace}");
            }
        }

        private void callWorkerCompleted(Job job, List<JobOutputBase> jobOutputList, Exception? caughtException, DateTime completed, TimeSpan duration)
        {
            try
            {
                doLog(LogLevel.Debug, LogMessageKind.Communication_BeginsWorkerCompleted, $"Calling Worker Completed for Job {job.ToDisplayNameWithId()}...");
                // Success means no exception: only then is a result built from the outputs and the
                // status set to Succeed. Cancellation and failure both report Failed, with a null
                // result and the exception.
                var jobResult = caughtException == null ? JobResult.CreateFromJobOutputList(jobOutputList) : null;
                var jobStatus = caughtException == null ? JobStatus.Succeed : JobStatus.Failed;
                this.workerCompleted(job, jobResult, caughtException, jobStatus, completed, duration);
                doLog(LogLevel.Debug, LogMessageKind.Communication_EndsWorkerCompleted, "Done calling Worker Completed.");
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Warning, LogMessageKind.Communication_ExceptedWorkerCompleted, $"Failed to call Worker Completed for Job {job.ToDisplayNameWithId()}. Exception was: '{ex.Message}'.", $"Stack Trace: {ex.StackTrace}");
            }
        }

        private void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string? details = null)
        {
            // Every message of this task goes through the shared log proxy tagged with
            // job.Id.Value, so logging needs the job to have an id.
            this.applicationServerLog.LogFromWorkerTask(job.Id.Value, logLevel, logMessageKind, message, details);
        }
    }
}
