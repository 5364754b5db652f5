/*
 * Runs one job on a background task. Start launches doWorkAsync, which reports the start and then
 * runs each action of the job through a worker chosen by action type. On failure it retries the
 * whole action list up to the configured count, persists any binaries from the outputs, reports
 * completion and removes the job from the container. Cancel records why the job stopped and
 * signals the one token that the retry wait, StartNew and every worker observe. Failures in the
 * start, progress and completion callbacks are caught and logged, so they never change the job's
 * outcome. Wait blocks on the task stored by Start, so Start must come first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Renraro.ApplicationServer;
using Renraro.Jobs;
using Renraro.JobsUtil;
using System.Threading.Tasks;
using Renraro.Model;

namespace ZendeNia {
	public class WorkerTask : ICancellableTask {
		// All fields set from the constructor
		private readonly CancellableTaskContainer workerTaskContainer;
		private readonly JobLogProxy applicationServerLog;
		private readonly Job job;
		private readonly WorkerStarted workerStarted;
		private readonly WorkerProgress workerProgress;
		private readonly WorkerPersistBinary workerPersistBinary;
		private readonly WorkerCompleted workerCompleted;

		// Task and cancellation fields
		private Task task;
		/// <summary>
		/// Created in the constructor; its token is shared by StartNew, the retry wait and every
		/// worker call, so one Cancel reaches all of them.
		/// </summary>
		private CancellationTokenSource cancellationTokenSource;
		private CancellationToken token;
		/// <summary>
		/// Written by Cancel and read only in the finally block of doWorkAsync, to choose between
		/// the Stop and the shutdown wording and log kinds.
		/// </summary>
		private CancellationType cancellationType;

		// Progress tracking fields
		private byte? lastProgress;
		private DateTime? lastProgressCall;

		public WorkerTask(CancellableTaskContainer workerTaskContainer, JobLogProxy applicationServerLog, Job job, 
			WorkerStarted workerStarted, WorkerProgress workerProgress, WorkerPersistBinary workerPersistBinary, WorkerCompleted workerCompleted) {
			this.workerTaskContainer = workerTaskContainer;
			this.applicationServerLog = applicationServerLog;
			this.job = job.CloneJob();
			this.workerStarted = workerStarted;
			this.workerPersistBinary = workerPersistBinary;
			this.workerCompleted = workerCompleted;
			this.workerProgress = workerProgress;

			this.cancellationTokenSource = new CancellationTokenSource();
			this.token = this.cancellationTokenSource.Token;
		}

		/// <summary>
		/// StartNew with an async delegate returns a Task&lt;Task&gt;; it is unwrapped so the stored
		/// task ends when doWorkAsync finishes, and Wait returns only once the job is done.
		/// </summary>
		public void Start() {
			// Because the token is passed to StartNew, a Cancel that lands before the delegate
			// starts cancels the task outright. In that case doWorkAsync never runs, and neither
			// the completion callback nor removal from the container happens.
			this.task = Task.Factory.StartNew(
				async delegate {
					await this.doWorkAsync();
				},
				this.token,
				TaskCreationOptions.LongRunning,
				TaskScheduler.Default
			).Unwrap();
		}

		public void Cancel(CancellationType cancellationType) {
			// The reason is stored before the token is signalled, so the finally block that
			// catches the resulting OperationCanceledException reads the reason that belongs to
			// it.
			this.cancellationType = cancellationType;
			this.cancellationTokenSource.Cancel();
		}

		public void Wait(TimeSpan waitFor) {
			// Returns when the job ends or the timeout passes, whichever comes first; the bool
			// from the timed wait is not returned, so callers cannot tell which happened.
			this.task.Wait(waitFor);
		}

		/// <summary>
		/// The outer try only records the exception and never rethrows it, so the finally block
		/// alone decides the outcome: a cancellation, an error or a success, each with its own log
		/// line and the completion callback.
		/// </summary>
		private async Task doWorkAsync() {
			
			// Declared outside the retry loop so the finally block can hand the outputs of the
			// last attempt to the completion callback.
			var jobOutputList = new List<JobOutputBase>();
			Exception caughtException = null;

			var utcStartTime = DateTime.UtcNow;
			// Kept outside the loop so the final messages can report how many attempts ran; the
			// inner catch rethrows before incrementing it, so it equals the attempt that ended the
			// job.
			var attemptNo = 1;

			try {
				this.doLog(LogLevel.Information, LogMessageKind.Job_Starting, $"Job '{this.job.Name}' (id: {this.job.Id}) started");
				this.doLog(LogLevel.Debug, LogMessageKind.Software_Version, "Application Server v. " + Pims.APP.FullyNamedVersion);
				this.callWorkStarted();

				var noOfJobActions = this.job.ActionList.Count;

				// Get number of attempts
				int maxNoOfAttempts;
				int secondsToWaitBetweenAttempts;
				this.readRetrySettings(out maxNoOfAttempts, out secondsToWaitBetweenAttempts);
	
				bool jobSucceeded = false;
				// The count condition never ends the loop by itself: the last failing attempt
				// rethrows first. The loop therefore exits either on success or through an
				// exception.
				while (attemptNo <= maxNoOfAttempts && !jobSucceeded) {

					var attemptStartTime = utcStartTime;
	
					try {
						if(attemptNo > 1) {
							if (secondsToWaitBetweenAttempts > 0) {
								this.doLog(LogLevel.Debug, LogMessageKind.Job_Started, $"Waiting {Renraro.DateTimeUtil.TimeSpanHelper.ToDisplay(TimeSpan.FromSeconds(secondsToWaitBetweenAttempts))} before retrying...");

								// Wait for X seconds (checking for cancellation requests while waiting)
								var secondsWaited = 0;
								var waitStart = DateTime.UtcNow;
								// Polls every 200 ms and truncates the elapsed seconds. With 5
								// seconds configured, the loop exits once 5 whole seconds have
								// passed, roughly 5.0 to 5.2 s. A cancel makes Task.Delay throw
								// TaskCanceledException, which the inner catch rethrows as a
								// cancellation.
								while (secondsWaited < secondsToWaitBetweenAttempts) {
									this.token.ThrowIfCancellationRequested();
									await Task.Delay(200, this.token);
									secondsWaited = (int)(DateTime.UtcNow - waitStart).TotalSeconds;
								}
							}

							attemptStartTime = DateTime.UtcNow;
							this.doLog(LogLevel.Information, LogMessageKind.Generic_Retrying, $"Retrying (Attempt no {attemptNo})...");
						}

						// Drops outputs left by a failed earlier attempt, so only the successful
						// attempt's outputs are persisted and reported.
						jobOutputList.Clear();
						var jobActionNo = 1;
						foreach (var jobAction in this.job.ActionList) {
							if(noOfJobActions > 1) {
								this.doLog(LogLevel.Debug, LogMessageKind.Job_Action_Starting, $"Starting Job Action {jobActionNo} out of a total of {noOfJobActions}...");
							}

							// A new worker is created per action and per attempt. Each one gets
							// the attempt number, the shared token, the throttled progress
							// callback and the job logger.
							var jobOutput = await instantiateWorker(jobAction).DoWorkAsync(this.job, jobAction, attemptNo, this.token, this.internalWorkerProgress, this.doLog);
							// A null output is replaced so that every action contributes one entry
							// to the list used for binaries and the job result.
							jobOutputList.Add(jobOutput ?? new JobOutput_NoOutput());

							if(noOfJobActions > 1) { 
								this.doLog(LogLevel.Debug, LogMessageKind.Job_Action_Ending, $"Ending Job Action {jobActionNo}.");
							}

							jobActionNo++;
						}

						// Runs inside the attempt's try, so a persistence failure counts as a
						// failed attempt and the whole action list is run again.
						persistBinaries(jobOutputList);
			
						jobSucceeded = true;
					} catch(Exception e) {
						// Cancellations, including TaskCanceledException from the retry wait, skip
						// any retry. So does JobNoNeedToRetryException, which instantiateWorker
						// throws for an unknown action type.
						if(e is OperationCanceledException || e is JobNoNeedToRetryException) {
							throw;
						}

						if(attemptNo >= maxNoOfAttempts) {
							throw;
						}

						var retryInfoMessage = this.job.Settings.RetryAfterXSeconds > 0 ? $"Retrying in {this.job.Settings.RetryAfterXSeconds} secs" : "Retrying immediately";
						this.doLog(LogLevel.Warning, LogMessageKind.Generic_NoNeedToRetry, $"After attempt number {attemptNo} has runned for " + Renraro.DateTimeUtil.TimeSpanHelper.ToDisplay(DateTime.UtcNow - attemptStartTime) + " the Job ended with an exception: '" + e.Message + "'. " + retryInfoMessage + "...", "Stack Trace: " + e.StackTrace);
						// The only place attemptNo grows; the warning above has already logged
						// this attempt's failure and duration.
						attemptNo++;
					}

					
				}
			} catch(Exception e) {
				// Swallowed here so the task itself completes normally; the finally block logs the
				// failure and passes it to the completion callback.
				caughtException = e;
			} finally {
				// Log job result:
				var utcNow = DateTime.UtcNow;
				// Measured from the job start, so it includes every attempt and every retry wait.
				var duration = utcNow - utcStartTime;
				var durationDisplayString = Renraro.DateTimeUtil.TimeSpanHelper.ToDisplay(duration);
				String jobEndedReasonDisplay = null;
				// A cancellation is logged twice: once here before the callback, and again after
				// removal from the container with the duration and attempt count.
				if (caughtException is OperationCanceledException) {
					jobEndedReasonDisplay = this.cancellationType == CancellationType.Stop ? "(Stop operation received)" : "(Application Server shut down)";
					var message = $"Job cancelled. {jobEndedReasonDisplay}";
					this.doLog(LogLevel.Information, LogMessageKind.Job_Cancelled, message);
				}

				// Call WorkerCompleted delegate
				this.callWorkerCompleted(this.job, jobOutputList, caughtException, utcNow, duration);
	
				// Remove this job from job container (it's not downloaded for doing any more work)
				this.removeJobFromWorkerTaskContainer();
	
				// Log final completed status
				if (caughtException != null) {
					if (caughtException is OperationCanceledException) {
						// For example, a cancel during the third attempt gives "Job cancelled in
						// its 3. attempt, after having run in a total of …" followed by the reason
						// text.
						var message = (attemptNo > 1 ? $"Job cancelled in its {attemptNo}. attempt, after having run in a total of {durationDisplayString}." : "Job cancelled after having run in " + durationDisplayString + ".");
						message += " " + jobEndedReasonDisplay;
						this.doLog(LogLevel.Information, this.cancellationType == CancellationType.Stop ? LogMessageKind.Job_Ended_Stopped : LogMessageKind.Job_Ended_Canceled, message);
					} else {
						// attemptNo above 1 means earlier attempts failed and were retried, so the
						// message reports the attempt count together with the last exception.
						var message = (attemptNo > 1 ? $"Application Server did {attemptNo} attempts in a total of {durationDisplayString}. " + 
							"The final attempt ended with an exception: '" + caughtException.Message + "'." 
							: "After running for " + durationDisplayString + " the Job ended with an exception: '" + caughtException.Message + "'.");
						this.doLog(LogLevel.Error, LogMessageKind.Job_Ended_Error, message, "Stack Trace: " + caughtException.StackTrace);
					}
				} else {
					var message = (attemptNo > 1 ? $"Job completed succesfully in {durationDisplayString} in attempt number {attemptNo}." : "Job completed succesfully in " + durationDisplayString + ".");
					this.doLog(LogLevel.Information, LogMessageKind.Job_Ended_Success, message);
				}
			}
		}

		/// <summary>
		/// Collects the binary info of every output in action order and hands each binary to the
		/// persist callback, summing byte lengths for the closing log. Nothing here catches
		/// exceptions, so a failing callback fails the current attempt.
		/// </summary>
		private void persistBinaries(List<JobOutputBase> jobOutputList) {
			this.doLog(LogLevel.Debug, LogMessageKind.Job_Persisting_Binaries, "Persisting any binaries...");

			var binaries = new List<JobBinaryInfo>();
			foreach(var jobOutput in jobOutputList) { 
				binaries.AddRange(jobOutput.GetJobOutputBinaryInfoList());
			}

			var binaryNo = 0;
			var noOfBinaries = binaries.Count;
			var totalByteCount = 0L;
			foreach (var binary in binaries) {
			    this.doLog(LogLevel.Debug, LogMessageKind.Job_Persisting_Binary, $"Persisting Binary {binaryNo++} out of {noOfBinaries}: '{binary.FileName}'...");

			    this.workerPersistBinary(binary.FileName, binary.BinaryId, binary.Bytes);

                totalByteCount += binary.Bytes.Length;
			}

			this.doLog(LogLevel.Debug, LogMessageKind.Job_Persisting_Binaries_Completed, $"Done persisting {noOfBinaries} binaries ({Renraro.Utils.DisplayHelper.BytesToDisplayString(totalByteCount)}).");
		}


		/// <summary>
		/// A new worker object is returned for each call, selected by the action type;
		/// ExportActions, for example, maps to WorkerTask_ExportActions.
		/// </summary>
		private static IWorkerTask instantiateWorker(JobAction_Base jobAction) {
			switch (jobAction.ActionType) {
				case JobActionType.Ping:
					return new WorkerTask_Ping();
	
				case JobActionType.ExecuteAction:
					return new WorkerTask_ExecuteAction();
	
				case JobActionType.Import:
					return new WorkerTask_Import();

				case JobActionType.LoadFromCustomProcedure:
					return new WorkerTask_SupplierItemsImport();

				case JobActionType.LoadFromNewImporter:
					return new Renraro.ApplicationServer.WorkerTasks.WorkerTask_StandardItemsImport();

				case JobActionType.SupplierItemsExport:
					return new WorkerTask_SupplierItemsExport();
	
				case JobActionType.RenraroQuery:
					return new WorkerTask_RenraroQuery();
	
				case JobActionType.ExportActions:
					return new WorkerTask_ExportActions();
	
				case JobActionType.ExportReportData:
					return new WorkerTask_ExportReportData();
	
				case JobActionType.Report_InDevelopment:
					return new WorkerTask_Report();

				case JobActionType.Report_Native:
					return new WorkerTask_Report_Native();

				case JobActionType.Publication:
					return new WorkerTask_Publication();

				case JobActionType.SendOrganizationUserEmail:
					return new WorkerTask_SendOrganizationUserEmail();

				case JobActionType.SendTestEmail:
					return new WorkerTask_SendTestEmail();

				case JobActionType.Asset_Download:
					return new WorkerTask_AssetDownload();

				case JobActionType.Debug_LogsEveryXSecondsInYSeconds:
					return new WorkerTask_LogsEveryXSecondsInYSeconds();

				case JobActionType.Debug_FailsAfterXSec_OnlyFirstYAttempts:
					return new WorkerTask_FailsAfterXSec_OnlyFirstYAttempts();

				case JobActionType.Debug_ByteArray:
					return new WorkerTask_Test_ByteArray();

				case JobActionType.Debug_CountNoOfBytes:
					return new WorkerTask_Test_CountNoOfBytes();

				default:
					// Thrown as JobNoNeedToRetryException, so an unrecognised action type fails
					// the job at once instead of using up retry attempts.
					throw new JobNoNeedToRetryException($"{nameof(JobAction_Base.ActionType)} set to unknown value '{jobAction.ActionType}'");
			}
		}

		/// <summary>
		/// The attempt count is the retry count plus one. For example, RetryAttemptsIfFailed 2
		/// gives 3 attempts; null settings give 1 attempt with no wait. Negative values are
		/// clamped: -5 becomes -4 and then 1, and a negative wait becomes 0.
		/// </summary>
		private void readRetrySettings(out int maxAttemptNo, out int secsToWait) {
			maxAttemptNo = this.job.Settings != null ? (this.job.Settings.RetryAttemptsIfFailed)+1 : 1;
			secsToWait = this.job.Settings != null ? (this.job.Settings.RetryAfterXSeconds) : 0;

			// Safety
			if (maxAttemptNo < 1) {
				maxAttemptNo = 1;
			}
			if (secsToWait < 0) {
				secsToWait = 0;
			}
		}

		/// <summary>
		/// Errors, including one from a missing job id, are logged as warnings and not thrown, so
		/// the rest of the finally block still runs.
		/// </summary>
		private void removeJobFromWorkerTaskContainer() {
			try {
				this.doLog(LogLevel.Debug, LogMessageKind.Job_RemoveJobFromContainer, "Removing job " + this.job.ToDisplayNameWithId() + " from container...");
				this.workerTaskContainer.RemoveTask(this.job.Id.Value);
				this.doLog(LogLevel.Debug, LogMessageKind.Job_RemoveJobFromContainerCompleted, "Done removing Job from container");
			} catch(Exception e) {
				this.doLog(LogLevel.Warning, LogMessageKind.Job_RemoveJobFromContainerFailed, "Error removing Job from container. Error message returned was '" + e.Message + "'.");
			}
		}

		/// <summary>
		/// Called once before the first attempt; a failing callback only produces a warning and the
		/// job still runs.
		/// </summary>
		private void callWorkStarted() {
			try {
				this.doLog(LogLevel.Debug, LogMessageKind.Job_WorkerStarted_Starting, "Calling Worker Started for Job " + this.job.ToDisplayNameWithId() + "...");
				this.workerStarted(job);
				this.doLog(LogLevel.Debug, LogMessageKind.Job_WorkerStarted_Completed, "Done calling Worker Started.");
			} catch(Exception e) {
				this.doLog(LogLevel.Warning, LogMessageKind.Job_WorkerStarted_Failed, "Failed to call Worker Started for job " + this.job.ToDisplayNameWithId() + ". Exception was: '" + e.Message + "'.", "Stack Trace: " + e.StackTrace);
			}
		}

		/// <summary>
		/// At most one check per MinTimeBetweenProgress. doGetProgress is not even called while
		/// throttled. A value is reported when it changes between null and non-null, or when it
		/// moves strictly more than MinProgressDistance from the last reported value; a move of
		/// exactly that distance is not reported.
		/// </summary>
		private void internalWorkerProgress(Job job, Func<byte?> doGetProgress) {
			try {
				if (this.lastProgressCall == null || DateTime.UtcNow - this.lastProgressCall.Value > ApplicationServerConstants.MinTimeBetweenProgress) {
					var currentProgress = doGetProgress();
					if ((!this.lastProgress.HasValue && currentProgress.HasValue) || (this.lastProgress.HasValue && !currentProgress.HasValue) || (this.lastProgress.HasValue && currentProgress.HasValue) && (Math.Abs(this.lastProgress.Value - currentProgress.Value) > ApplicationServerConstants.MinProgressDistance)) {
						var currentProgressDisplay = (currentProgress == null) ? "(null)" : string.Format("{0}%", currentProgress.Value);
						this.doLog(LogLevel.Debug, LogMessageKind.Job_WorkerProgress_Starting, "Calling Worker Progress with '" + currentProgressDisplay + "' for Job " + job.ToDisplayNameWithId() + "...");
						this.workerProgress(job, currentProgress);
						this.lastProgress = currentProgress;
						this.doLog(LogLevel.Debug, LogMessageKind.Job_WorkerProgress_Completed, "Done calling Worker Progress.");
					}

					// Updated after every check, including checks that report nothing, so the time
					// window restarts from the latest check.
					this.lastProgressCall = DateTime.UtcNow;
				}
			} catch(Exception e) {
				this.doLog(LogLevel.Warning, LogMessageKind.Job_WorkerProgress_Failed, "Failed to call Worker Progress for job " + job.ToDisplayNameWithId() + ". Exception was: '" + e.Message + "'.", "Stack Trace: " + e.StackTrace);
			}
		}

		private void callWorkerCompleted(Job job, List<JobOutputBase> jobOutputList, Exception caughtException, DateTime completed, TimeSpan duration) {
		    try {
		        this.doLog(LogLevel.Debug, LogMessageKind.Job_WorkerCompleted_Starting, "Calling Worker Completed for Job " + job.ToDisplayNameWithId() + "...");
		        // Any caught exception, a cancellation included, gives a null result and
		        // JobStatus.Failed; only a run with no exception builds a result from the outputs
		        // and reports Completed.
		        var jobResult = caughtException == null ? JobResult.CreateFromJobOutputList(jobOutputList) : null;
		        var jobEndedStatus = caughtException == null ? JobStatus.Completed : JobStatus.Failed;
		        this.workerCompleted(job, jobResult, caughtException, jobEndedStatus, completed, duration);
		        this.doLog(LogLevel.Debug, LogMessageKind.Job_WorkerCompleted_Completed, "Done calling Worker Completed.");
		    } catch (Exception e) {
		        this.doLog(LogLevel.Warning, LogMessageKind.Job_WorkerCompleted_Failed, "Failed to call Worker Completed for Job " + job.ToDisplayNameWithId() + ". Exception was: '" + e.Message + "'.", "Stack Trace: " + e.StackTrace);
		    }
		}

		/// <summary>
		/// Every log line, including those from workers, goes through here tagged with the job id.
		/// </summary>
		void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null) {
			this.applicationServerLog.LogFromWorkerTask(this.job.Id.Value, logLevel, logMessageKind, message, details);
		}
	}
}
