/*
 * Runs a background loop that periodically writes buffered job log entries through a flush
 * delegate. Less often, it deletes old jobs, old log entries and completed job operations in
 * chunks through the other delegates. Start launches the loop, Cancel signals the shared token and
 * Wait blocks until the loop ends; Start must come before Wait, because only Start sets the task.
 * Step failures are logged and the loop goes on, while cancellation ends it and a last silent
 * flush follows.
 */
using Renraro.Actions;
using Renraro.Api.Filtering;
using Renraro.Api.Queries;
using Renraro.Jobs;
using Renraro.JobsUtil;
using Pims.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.ApplicationServer
{
    public class MaintenanceTask
    {
        private JobLogProxy applicationServerLog;
        private Task task;
        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Taken once from the source and shared by the loop checks, the delay and the clean-up
        /// loops, so one Cancel stops all of them.
        /// </summary>
        private CancellationToken token;
        private FlushLogEntries flushLogEntries;
        private CleanUpCompletedJobOperations cleanUpCompletedJobOperations;
        private CleanUpLogEntries cleanUpLogEntries;
        private CleanUpJobs cleanUpJobs;
        private DateTime? lastCleanUp;
        private DateTime? lastFlush;

        private enum SilenceKind
        {
            Silenced,
            Log
        }

        public MaintenanceTask(JobLogProxy applicationServerLog, FlushLogEntries flushLogEntries, CleanUpCompletedJobOperations cleanUpCompletedJobOperations, CleanUpLogEntries cleanUpLogEntries, CleanUpJobs cleanUpJobs)
        {
            this.applicationServerLog = applicationServerLog;
            this.flushLogEntries = flushLogEntries;
            this.cleanUpCompletedJobOperations = cleanUpCompletedJobOperations;
            this.cleanUpLogEntries = cleanUpLogEntries;
            this.cleanUpJobs = cleanUpJobs;
            cancellationTokenSource = new CancellationTokenSource();
            token = cancellationTokenSource.Token;
        }

        public void Start()
        {
            // Unwrap yields a task that completes only when the whole doWork loop ends, not at its
            // first await; if the token is already cancelled, the delegate never runs.
            task = Task.Factory.StartNew(() => doWork(), token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
        }

        public void Cancel()
        {
            // Any exception raised by Cancel, including one from a callback registered on the
            // token, is swallowed.
            try
            {
                cancellationTokenSource.Cancel();
            }
            catch
            {
                // Do nothing...
            }
        }

        public void Wait()
        {
            // WhenAny completes once the task ends in any state, so Wait blocks but never rethrows
            // the loop's fault or cancellation.
            Task.WhenAny(task).GetAwaiter().GetResult();
        }

        async Task doWork()
        {
            try
            {
                doLog(LogLevel.Info, LogMessageKind.BCKG_MaintenanceTaskStarted, "Maintenance Task started");

                while (true)
                {
                    // The delay below also observes the token, so a Cancel during the sleep ends
                    // the loop without another pass.
                    token.ThrowIfCancellationRequested();
                    doFlushLogEntriesIfNeeded();
                    await cleanUpLogEntriesAndJobOperationsIfNeeded();
                    await Task.Delay(ApplicationServerConstants.TimeBetweenMainTaskIteration, token);
                }
            }
            catch (Exception ex) when (ex is OperationCanceledException || ex is TaskCanceledException)
            {
                doLog(LogLevel.Info, LogMessageKind.BCKG_MaintenanceTaskEnded, "Maintenance Task ended");
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Error, LogMessageKind.BCKG_MaintenanceTaskErrored, "Maintenance Task ended with an exception: '" + ex.Message + "'", "Stack Trace: " + ex.StackTrace);
            }

            // Runs after either catch and skips the interval check, so entries still buffered at
            // shutdown get one more write; the flush's own status messages are silenced.
            doFlushLogEntries(SilenceKind.Silenced);
        }

        private async Task cleanUpLogEntriesAndJobOperationsIfNeeded()
        {
            // The first call sets lastCleanUp one interval back so clean-up runs at once: with a
            // one-hour interval and a first call at 10:00, lastCleanUp becomes 09:00, the elapsed
            // time is at least an hour, and both clean-ups run.
            if (!lastCleanUp.HasValue)
            {
                lastCleanUp = DateTime.UtcNow.Add(-ApplicationServerConstants.TimeBetweenCleanUp);
            }

            var timeSincelastCleanUp = DateTime.UtcNow - lastCleanUp;

            if (timeSincelastCleanUp >= ApplicationServerConstants.TimeBetweenCleanUp)
            {
                await doCleanUpOldJobsAndLogEntriesInDatabase();
                doCleanUpCompletedJobOperations();

                // Stamped even when a clean-up logged an error, so a failure waits a full interval
                // from here before the next try.
                lastCleanUp = DateTime.UtcNow;
            }
        }

        private void doFlushLogEntriesIfNeeded(SilenceKind silenceKind = SilenceKind.Log)
        {
            // Unlike the clean-up check, the first call stamps the current time, so the first
            // flush waits one full TimeBetweenLogFlush.
            if (!lastFlush.HasValue)
            {
                lastFlush = DateTime.UtcNow;
            }

            var timeSinceLastFlush = DateTime.UtcNow - lastFlush;

            if (timeSinceLastFlush >= ApplicationServerConstants.TimeBetweenLogFlush)
            {
                doFlushLogEntries(silenceKind);
                lastFlush = DateTime.UtcNow;
            }
        }

        private void doFlushLogEntries(SilenceKind silenceKind = SilenceKind.Log)
        {
            doLog(LogLevel.Debug, LogMessageKind.BCKG_LogFlushInitiaded, "Log Flush initiated", null, silenceKind);

            List<JobLogEntry> jobLogEntries = null;

            try
            {
                jobLogEntries = applicationServerLog.GetCloneOfAllLogEntries();

                try
                {
                    doLog(LogLevel.Debug, LogMessageKind.BCKG_LogFlushNeedsToWriteLogEntries, string.Format("Log Flush needs to write {0} entries.", jobLogEntries.Count), null, silenceKind);

                    if (jobLogEntries.Any())
                    {
                        jobLogEntries.Sort((x, y) => x.Timestamp.CompareTo(y.Timestamp));
                        flushLogEntries(jobLogEntries);
                        // Cleared only once the delegate returns; if the sort or the write throws,
                        // the list keeps its already sorted entries for the finally block.
                        jobLogEntries.Clear();
                    }
                }
                finally
                {
                    // If there was an error flushing to database, the job log entries could still be populated. Hence re-enter them to applicationServerLog.
                    if (jobLogEntries.Count > 0)
                    {
                        applicationServerLog.ReenterLogEntries(jobLogEntries);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures of the clone, the write or the re-entry all end here, so a failed flush
                // never stops the task.
                doLog(LogLevel.Error, LogMessageKind.BCKG_LogFlushErrored, "Maintenance Task failed to flush log entries to database with the following exception: '" + ex.Message + "'", "Stack Trace: " + ex.StackTrace, silenceKind);
            }
            finally
            {
                doLog(LogLevel.Debug, LogMessageKind.BCKG_LogFlushEnded, "Log Flush completed", null, silenceKind);
            }
        }

        private async Task doCleanUpOldJobsAndLogEntriesInDatabase()
        {
            doLog(LogLevel.Debug, LogMessageKind.BCKG_CleanUpOldJobsAndLogEntriesStarted, "Clean up old Jobs and their log entries");

            int totalJobsDeleted = 0;
            int totalLogEntriesDeleted = 0;

            try
            {
                // Retention in days; when null nothing is deleted and the completion message
                // reports zero jobs and zero log entries.
                int? days = SingletonJobGlobalSetting.Instance.Log_DeleteLogEntriesAfter;

                if (days != null)
                {
                    var jobsChunkSize = ApplicationServerConstants.CleanUpJobsChunkSize;
                    IEnumerable<Job> jobsDeleted;

                    // Deletes in chunks until a call returns fewer than the chunk size: with a
                    // chunk size of 100 and 237 old jobs the calls return 100, 100 and 37 for a
                    // total of 237, and with exactly 200 a third call returns 0 and ends the loop.
                    // The chunk size must be positive, or the condition never fails.
                    do
                    {
                        jobsDeleted = await cleanUpJobs(days.Value, jobsChunkSize);
                        totalJobsDeleted += jobsDeleted.Count();
                    }
                    while (jobsDeleted.Count() >= jobsChunkSize);

                    // Technically, the count of deleted log entries is usually way much higher than the count of deleted jobs. To avoid imbalance choose different chunk sizes.
                    var logentriesChunkSize = ApplicationServerConstants.CleanUpLogEntriesChunkSize;
                    int logEntriesDeleted;

                    do
                    {
                        logEntriesDeleted = cleanUpLogEntries(days.Value, logentriesChunkSize);
                        totalLogEntriesDeleted += logEntriesDeleted;
                    }
                    while (logEntriesDeleted >= logentriesChunkSize);

                    token.ThrowIfCancellationRequested();
                }

                doLog(LogLevel.Debug, LogMessageKind.BCKG_CleanUpOldJobsAndLogEntriesCompleted, string.Format("Clean up old Jobs and their log entries completed succesfully. {0} Jobs were deleted, while {1} log entries were deleted.", totalJobsDeleted, totalLogEntriesDeleted));
            }
            catch (Exception ex)
            {
                // Cancellation, checked only after both loops finish, is rethrown to end doWork;
                // other failures are logged and swallowed, so the loop continues and partial
                // totals go unreported.
                if (ex is OperationCanceledException)
                {
                    throw;
                }

                doLog(LogLevel.Error, LogMessageKind.BCKG_CleanUpOldJobsAndLogEntriesErrored, "Maintenance Task failed to clean old Jobs and log entries in database. Job ended with the following exception: '" + ex.Message + "'", "Stack Trace: " + ex.StackTrace);
            }
        }

        private void doCleanUpCompletedJobOperations()
        {
            doLog(LogLevel.Debug, LogMessageKind.BCKG_CleanUpCompletedJobOperationsStarted, "Clean up completed Job Operations");

            var totalEntriesDeleted = 0;

            try
            {
                var entriesChunkSize = ApplicationServerConstants.CleanUpCompletedJobOperationsChunkSize;
                int entriesDeleted;

                // Same stop rule as the job clean-up, but the token is checked after each chunk,
                // so Cancel stops deletion between chunks.
                do
                {
                    entriesDeleted = cleanUpCompletedJobOperations(entriesChunkSize);
                    totalEntriesDeleted += entriesDeleted;
                    token.ThrowIfCancellationRequested();
                }
                while (entriesDeleted >= entriesChunkSize);
            }
            catch (Exception ex)
            {
                if (ex is OperationCanceledException)
                {
                    throw;
                }

                doLog(LogLevel.Error, LogMessageKind.BCKG_CleanUpCompletedJobOperationsErrored, "Maintenance Task failed to clean completed Job Operations in database. Job ended with the following exception: '" + ex.Message + "'", "Stack Trace: " + ex.StackTrace);
            }
            finally
            {
                // Runs on every exit, including error and cancellation, and reports the entries
                // deleted up to that point.
                doLog(LogLevel.Debug, LogMessageKind.BCKG_CleanUpCompletedJobOperationsCompleted, string.Format("Clean up completed Job Operations completed succesfully. {0} entries were deleted.", totalEntriesDeleted));
            }
        }

        void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null, SilenceKind silenceKind = SilenceKind.Log)
        {
            // Silenced discards the message; only Log forwards it to the application-server log.
            if (silenceKind == SilenceKind.Log)
            {
                applicationServerLog.LogFromMaintenanceTask(logLevel, logMessageKind, message, details);
            }
        }
    }
}
