/*
 * Runs a long-lived background loop for the application server. On each pass it flushes buffered
 * job log entries to the database once their interval has passed. It also deletes old jobs, old
 * log entries and completed job operations once the clean-up interval has passed. Database work
 * goes through delegates given to the constructor, while JobLogProxy is the buffer the task both
 * drains and writes its own messages to. Start launches the loop, Cancel signals the shared token,
 * and Wait blocks until the loop and its final flush are done.
 */
using Renraro.Jobs;
using Renraro.JobsUtil;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZendeNia
{
    /// <summary>
    /// <para>The Class Maintenance Task is meant to maintain tasks within the Application Server, that must be processed regularly</para>
    /// </summary>
    public class MaintenanceTask
    {
        #region Declarations

        /// <summary>
        /// Log routes a message to the log proxy; Silenced drops it. The final flush uses Silenced
        /// so it writes nothing back into the buffer it is emptying.
        /// </summary>
        private enum SilenceKind { Silenced, Log };

        /// <summary>
        /// Shared buffer of log entries: doFlushLogEntries drains it and puts entries back on
        /// failure, and doLog appends to it.
        /// </summary>
        private JobLogProxy applicationServerLog;

        private Task task;
        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Taken from cancellationTokenSource once in the constructor. StartNew, Task.Delay and
        /// every ThrowIfCancellationRequested use this one token, so a single Cancel stops all of
        /// them.
        /// </summary>
        private CancellationToken token;

        private FlushLogEntries flushLogEntries;
        private CleanUpCompletedJobOperations cleanUpCompletedJobOperations;
        private CleanUpLogEntries cleanUpLogEntries;
        private CleanUpJobs cleanUpJobs;

        /// <summary>
        /// Both stay null until the first loop pass, where each IfNeeded method seeds its own
        /// starting value.
        /// </summary>
        private DateTime? lastCleanUp;
        private DateTime? lastFlush;

        #endregion
        #region public

        public MaintenanceTask(
                JobLogProxy applicationServerLog, FlushLogEntries flushLogEntries, 
                CleanUpCompletedJobOperations cleanUpCompletedJobOperations,
                CleanUpLogEntries cleanUpLogEntries,
                CleanUpJobs cleanUpJobs
            )
        {
            this.applicationServerLog = applicationServerLog;
            this.flushLogEntries = flushLogEntries;
            this.cleanUpCompletedJobOperations = cleanUpCompletedJobOperations;
            this.cleanUpLogEntries = cleanUpLogEntries;
            this.cleanUpJobs = cleanUpJobs;
            this.cancellationTokenSource = new CancellationTokenSource();
            this.token = cancellationTokenSource.Token;
        }

        /// <summary>
        /// Because the token is passed to StartNew, a Cancel that comes before the delegate starts
        /// leaves the task canceled. Wait then throws an AggregateException.
        /// </summary>
        public void Start()
        {
            // The Task<Task> is unwrapped, so Wait returns only after doWork has finished.
            task = Task.Factory.StartNew(
                async () => await doWork(),
            token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
        }

        /// <summary>
        /// Swallows any exception from Cancel, so stopping never throws here. The loop notices the
        /// token at its next check or during its delay.
        /// </summary>
        public void Cancel()
        {
            try
            {
                cancellationTokenSource.Cancel();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Blocks the caller. doWork catches exceptions from its own work, so after a normal
        /// cancellation Wait returns without throwing.
        /// </summary>
        public void Wait()
        {
            task.Wait();
        }

        #endregion
        #region private

        /// <summary>
        /// Ends only by exception: cancellation is logged as a stop and any other exception as an
        /// error. In both cases a last silenced flush then writes whatever entries remain.
        /// </summary>
        private async Task doWork()
        {
            try
            {
                var started = DateTime.UtcNow;
                doLog(LogLevel.Information, LogMessageKind.ApplicationServer_MaintenanceTask_Started, "Maintenance Task started", silenceKind: SilenceKind.Log);             

                DateTime lastIterationUtc = DateTime.UtcNow;

                var currentHour = JobHelper.GetCurrentUtcHourOfDay();

                while (true)
                {
                    token.ThrowIfCancellationRequested();
                    doFlushLogEntriesIfNeeded(SilenceKind.Log);
                   
                    cleanUpLogEntriesAndJobOperationsIfNeeded();
               

                    // Each pass is flush, then clean-up, then this delay. A cancel during the
                    // delay throws TaskCanceledException, which derives from
                    // OperationCanceledException and so lands in the first catch below.
                    await Task.Delay(ApplicationServerConstants.TimeBetweenMainTaskIteration, token);
                }
            }
            catch (Exception exception) when ((exception is OperationCanceledException || exception is TaskCanceledException))
            {
                doLog(LogLevel.Information, LogMessageKind.ApplicationServer_MaintenanceTask_Stopped, "Maintenance Task ended", silenceKind: SilenceKind.Log);
            }
            catch (Exception exception)
            {
                doLog(LogLevel.Error, LogMessageKind.ApplicationServer_MaintenanceTask_FailedWithError, $"Maintenance Task ended with an exception: '{exception.Message}'", "Stack Trace: " + exception.StackTrace, SilenceKind.Log);
            }
            // Runs after either catch, so entries buffered up to the end, including the stop or
            // error message just logged, are written before Wait returns.
            doFlushLogEntries(SilenceKind.Silenced);
        }     

        /// <summary>
        /// Seeding lastCleanUp one interval in the past makes the first pass clean up at once.
        /// After that, clean-up runs at most once per TimeBetweenCleanUp.
        /// </summary>
        private void cleanUpLogEntriesAndJobOperationsIfNeeded()
        {
            if (!lastCleanUp.HasValue)
                lastCleanUp = DateTime.UtcNow.Add(-ApplicationServerConstants.TimeBetweenCleanUp);

            if (DateTime.UtcNow - lastCleanUp >= ApplicationServerConstants.TimeBetweenCleanUp)
            {
                doCleanUpOldJobsAndLogEntriesInDatabase();
                doCleanUpCompletedJobOperations();
                // Set after both clean-ups even when they logged errors, since both catch their
                // own failures. A failing clean-up therefore waits a full interval before it is
                // tried again.
                lastCleanUp = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Unlike clean-up, lastFlush is seeded with the current time, so the first flush happens
        /// only after one TimeBetweenLogFlush has passed.
        /// </summary>
        private void doFlushLogEntriesIfNeeded(SilenceKind silenceKind = SilenceKind.Log)
        {
            if (!lastFlush.HasValue)
                lastFlush = DateTime.UtcNow;

            if (DateTime.UtcNow - lastFlush >= ApplicationServerConstants.TimeBetweenLogFlush)
            {
                doFlushLogEntries(silenceKind);
                lastFlush = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Takes a copy of all buffered entries, sorts it by Timestamp oldest first, and hands it
        /// to flushLogEntries in one call. On success the copy is emptied; otherwise the inner
        /// finally returns the whole copy to the proxy.
        /// </summary>
        private void doFlushLogEntries(SilenceKind silenceKind = SilenceKind.Log)
        {
            doLog(LogLevel.Debug, LogMessageKind.ApplicationServer_MaintenanceTask_FlashLogEntriesStarted, "Log Flush initiated", silenceKind: silenceKind);
            List<JobLogEntry> jobLogEntryList = null;

            try
            {
                jobLogEntryList = applicationServerLog.GetCloneOfAllLogEntries();

                try
                {
                    doLog(LogLevel.Debug, LogMessageKind.ApplicationServer_MaintenanceTask_FlashLogEntriesLogged, $"Log Flush needs to write {jobLogEntryList.Count} entries.", silenceKind: silenceKind);

                    if (jobLogEntryList.Any())
                    {
                        jobLogEntryList.Sort((x,y)=>x.Timestamp.CompareTo(y.Timestamp));
                        flushLogEntries.Invoke(jobLogEntryList);
                        // Clearing marks the batch as written. The finally tests Count, so only an
                        // exception before this line makes it re-enter the entries.
                        jobLogEntryList.Clear();
                    }
                }
                finally
                {
                    if (jobLogEntryList.Count > 0)     // Can only happen when exceptions occured
                        applicationServerLog.ReenterLogEntries(jobLogEntryList);
                }
            }
            catch (Exception exception)
            {
                // A failure is only logged. If it came after the copy was taken, the inner finally
                // has already re-entered the entries, so the next flush writes them again.
                doLog(LogLevel.Error, LogMessageKind.ApplicationServer_MaintenanceTask_FlushLogEntries_Failed, "Maintenance Task failed to flush log entries to database with the following exception: '" + exception.Message + "'", "Stack Trace: " + exception.StackTrace, silenceKind: silenceKind);
            }
            finally
            {
                doLog(LogLevel.Debug, LogMessageKind.ApplicationServer_MaintenanceTask_FlashLogEntriesEnded, "Log Flush completed", silenceKind: silenceKind);
            }
        }

        /// <summary>
        /// Deletes jobs first, then log entries, both using the configured day count. Each runs in
        /// chunks until a call returns fewer than a full chunk. With a chunk size of 500, calls
        /// returning 500, 500 and 120 total 1120 and stop; a call returning exactly 500 always
        /// causes one more call.
        /// </summary>
        private void doCleanUpOldJobsAndLogEntriesInDatabase()
        {
            doLog(LogLevel.Debug, LogMessageKind.ApplicationServer_MaintenanceTask_DatabaseCleanUpOldJobLogHitory, "Clean up old Jobs and their log entries", silenceKind: SilenceKind.Log);
            int jobsDeleted = 0;
            int logEntriesDeleted = 0;
            try
            {
                int? maxDays = SingletonJobGlobalSetting.Instance.Log_DeleteLogEntriesAfter;
                if (maxDays != null)
                {
                    int jobsChunckSize = ApplicationServerConstants.CleanUpJobsChunkSize;
                    List<Job> completedJobsDeleted;
                    do
                    {
                        completedJobsDeleted = cleanUpJobs(maxDays.Value, jobsChunckSize);
                        jobsDeleted += completedJobsDeleted.Count;
                    } while (completedJobsDeleted.Count >= jobsChunckSize);

                    int logEntriesChunkSize = ApplicationServerConstants.CleanUpLogEntriesChunkSize;
                    int logEntriesDeletedInIteration;
                    do
                    {
                        logEntriesDeletedInIteration = cleanUpLogEntries(maxDays.Value, logEntriesChunkSize);
                        logEntriesDeleted += logEntriesDeletedInIteration;
                    } while (logEntriesDeletedInIteration >= logEntriesChunkSize);

                    // Cancellation is checked only after both loops finish, so a cancel during
                    // them takes effect here.
                    token.ThrowIfCancellationRequested();
                }

                doLog(LogLevel.Debug, LogMessageKind.ApplicationServer_MaintenanceTask_DatabaseCleanUpOldJobLogHitory_Completed, $"Clean up old Jobs and their log entries completed succesfully. {jobsDeleted} Jobs were deleted, while {logEntriesDeleted} log entries were deleted.", silenceKind: SilenceKind.Log);
            }
            catch (Exception exception)
            {
                // Rethrown so cancellation reaches doWork's first catch and ends the loop instead
                // of being logged as a clean-up error.
                if (exception is OperationCanceledException)
                    throw;

                doLog(LogLevel.Error, LogMessageKind.ApplicationServer_MaintenanceTask_DatabaseCleanUpOldJobLogHitory_FailedWithError, "Maintenance Task failed to clean old Jobs and log entries in database. Job ended with the following exception: '" + exception.Message + "'", "Stack Trace: " + exception.StackTrace, SilenceKind.Log);
            }
        }

        /// <summary>
        /// Deletes completed job operations chunk by chunk, checking the token after every chunk so
        /// a long clean-up stops between chunks. The finally logs the running total in every case,
        /// including after an error or cancellation.
        /// </summary>
        private void doCleanUpCompletedJobOperations()
        {
            doLog(LogLevel.Debug, LogMessageKind.ApplicationServer_MaintenanceTask_DatabaseCleanUpCompletedJobOperations, "Clean up completed Job Operations", silenceKind: SilenceKind.Log);
            int jobOperationsDeleted = 0;
            try
            {
                int chunkSize = ApplicationServerConstants.CleanUpCompletedJobOperationsChunkSize;

                int deleted;
                do
                {
                    deleted = cleanUpCompletedJobOperations(chunkSize);
                    jobOperationsDeleted += deleted;

                    token.ThrowIfCancellationRequested();
                } while (deleted >= chunkSize);

            }
            catch (Exception exception)
            {
                if (exception is OperationCanceledException)
                    throw;


                doLog(LogLevel.Error, LogMessageKind.ApplicationServer_MaintenanceTask_DatabaseCleanUpCompletedJobOperations_FailedWithError, "Maintenance Task failed to clean completed Job Operations in database. Job ended with the following exception: '" + exception.Message + "'", "Stack Trace: " + exception.StackTrace, SilenceKind.Log);
            }
            finally
            {
                doLog(LogLevel.Debug, LogMessageKind.ApplicationServer_MaintenanceTask_DatabaseCleanUpCompletedJobOperations_Completed, $"Clean up completed Job Operations completed succesfully. {jobOperationsDeleted} entries were deleted.", silenceKind: SilenceKind.Log);
            }
        }


        /// <summary>
        /// Every message from this task passes through here; Silenced drops it entirely rather than
        /// lowering its level.
        /// </summary>
        private void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null, SilenceKind silenceKind = SilenceKind.Log)
        {
            if (silenceKind == SilenceKind.Log)
                applicationServerLog.LogFromMaintenanceTask(logLevel, logMessageKind, message, details);
        }

        #endregion
    }
}
