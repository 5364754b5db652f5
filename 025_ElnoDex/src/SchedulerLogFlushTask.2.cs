/*
 * Runs a long-lived background loop that periodically moves buffered scheduler log entries into
 * the database. Whenever the UTC hour changes, it also deletes old log entries and completed task
 * operations in chunks. Start launches doWork on its own task. The loop waits for the global
 * settings, then repeatedly picks up new settings, runs the hourly cleanup, flushes the buffer and
 * sleeps while answering pings. Cancellation is observed at fixed checkpoints, and after the loop
 * ends one last flush runs with its own progress messages silenced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Renraro.DateTimeUtil;
using Renraro.Scheduling;

using Task = System.Threading.Tasks.Task;

namespace ElnoDex
{
    public class SchedulerLogFlushTask
    {
        /// <summary>
        /// Silenced suppresses this class's own progress messages. It is used only for the final
        /// flush after the loop ends, when nothing would write those messages out.
        /// </summary>
        enum SilenceKind { Silenced = 0, Log = 1}

        private Task task = null;
        /// <summary>
        /// Holds the latest settings handed over by the global-setting singleton. It is assigned
        /// only inside doWork's loop and is read by the cleanup and sleep steps.
        /// </summary>
        private TaskGlobalSetting taskGlobalSetting = null;

        private CancellationTokenSource cancellationTokenSource;
        private CancellationToken token;

        private Func<int, int, int> cleanUpLogEntriesCallback = null;
        private Func<int, int> cleanUpCompletedTaskOperationsCallback = null;

        Action<List<TaskLogEntry>> writeLogEntriesToDBCallback = null;

        public SchedulerLogFlushTask( Action<List<TaskLogEntry>> writeLogEntriesToDBCallback, Func<int, int, int> cleanUpLogEntriesCallback, Func<int, int> cleanUpCompletedTaskOperationsCallback)
        {
            this.writeLogEntriesToDBCallback = writeLogEntriesToDBCallback;
            this.cleanUpLogEntriesCallback = cleanUpLogEntriesCallback;
            this.cleanUpCompletedTaskOperationsCallback = cleanUpCompletedTaskOperationsCallback;

            cancellationTokenSource = new CancellationTokenSource();
            token = cancellationTokenSource.Token;
        }

        public void Start()
        {
            // LongRunning hints the scheduler to use a dedicated thread, which suits a loop that
            // mostly sleeps. Because the token is passed here as well, a cancellation requested
            // before the task starts keeps doWork from running at all, and Wait then throws.
            task = Task.Factory.StartNew(() => doWork(), token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        public void Cancel(int timeOutInMilliSeconds = 0)
        {
            try
            {
                // Schedules cancellation after the given delay, which is zero by default. The
                // worker notices it at its next checkpoint, not immediately.
                cancellationTokenSource.CancelAfter(timeOutInMilliSeconds);
            }
            catch
            {
                //e.g. ObjectDisposedException
            }
        }

        public void Wait()
        {
            // Blocks until doWork has returned, which includes its final flush.
            task.Wait();
        }

        private void writeSubmittedLogEntriesToDatabase(SilenceKind silenceKind = SilenceKind.Log)
        {
            doLog(LogLevel.Informational, LogMessageKind.LogEntryFlushInitiated, "Flush log initiated", null, silenceKind);
            List<TaskLogEntry> allLogEntries = null;
            try
            {
                if (writeLogEntriesToDBCallback == null)
                    throw new Exception("Callback for writing log entries to database is not assigned.");

                // Drains the shared buffer in one step. The 'initiated' entry logged above is part
                // of this batch, while the entries logged below land in the next one.
                allLogEntries = SingletonSchedulerLog.Instance.GetAllLogEntries();
                try
                {
                    doLog(LogLevel.Informational, LogMessageKind.FlushLogEntriesProcessing, string.Format("Flush log needs to write {0} entries.", allLogEntries.Count), null, silenceKind);
                    if (allLogEntries.Any())
                    {
                        // Sorting by timestamp makes the database receive entries in time order.
                        // Entries that were re-entered sit at the end of the buffer, and this sort
                        // puts them back in place on the next flush.
                        allLogEntries.Sort((x, y) => x.Timestamp.CompareTo(y.Timestamp));
                        writeLogEntriesToDBCallback(allLogEntries);
                        // The list is cleared only after a successful write, so the finally block
                        // re-enters the batch only when the callback threw. Example: with 3
                        // entries and a failing write, Count stays at 3 and all 3 go back to the
                        // buffer for the next cycle.
                        allLogEntries.Clear();
                    }
                }
                finally
                {
                    if (allLogEntries.Count > 0)
                    {
                        SingletonSchedulerLog.Instance.ReenterLogEntries(allLogEntries);
                    }
                }
            }
            catch ( Exception ex )
            {
                // Errors are logged rather than rethrown, so one failed flush does not stop the
                // loop. A missing callback fails before the buffer is drained, which leaves its
                // entries in place.
                doLog(LogLevel.Error, LogMessageKind.LogFlushTaskSQLError, "Log Flush Task failed to flush entries to database with the following exception: '" + ex.Message + "'", "Stack Trace: " + ex.StackTrace, silenceKind);
            }
            finally
            {
                doLog(LogLevel.Informational, LogMessageKind.LogEntryFlushCompleted, "Flush log completed", null, silenceKind);
            }
        }

        private void cleanUpLogEntriesInDatabase()
        {
            doLog(LogLevel.Informational, LogMessageKind.CleanupLogTableInitiated, "Clean up old log entries", null, SilenceKind.Log);
            int deletedRows = 0;
            try
            {
                if (cleanUpLogEntriesCallback == null)
                    throw new Exception("Callback for cleaning old log entries from database is not assigned.");

                object valueInDays = taskGlobalSetting.GetSettingValueProtected(TaskGlobalSettingType.KeepLogEntriesForDays);
                if ( valueInDays != null)
                {
                    int keepInDays = (int)valueInDays;
                    int chunkSize = ScheduleConstants.CleanUpLogEntriesChunkSize;
                    int recentlyDeleted = 0;
                    // Deletes in chunks until a call removes fewer rows than a full chunk. Example
                    // with a chunk size of 1000: calls returning 1000, 1000 and 250 mean three
                    // calls and 2250 deleted rows.
                    do
                    {
                        recentlyDeleted = cleanUpLogEntriesCallback(keepInDays, chunkSize);
                        deletedRows += recentlyDeleted;
                        // The token is checked between chunks so that a long cleanup can be
                        // stopped. The catch below rethrows cancellation so that doWork ends
                        // instead of logging it as an error.
                        token.ThrowIfCancellationRequested();
                    } while (recentlyDeleted >= chunkSize);
                }
            }
            catch ( Exception ex )
            {
                if (ex is OperationCanceledException)
                    throw;
                doLog(LogLevel.Error, LogMessageKind.CleanupLogTableSQLError, "Log Flush Task failed to clean old leg entries in database with the following exception: '" + ex.Message + "'", "Stack Trace: " + ex.StackTrace, SilenceKind.Log);
            }
            finally
            {
                // This runs after errors and cancellation as well, so the message appears in every
                // case with the count reached so far.
                doLog(LogLevel.Informational, LogMessageKind.CleanupLogTableCompleted, string.Format("Clean up old log entries completed succesfully. {0} entries were deleted.", deletedRows), null, SilenceKind.Log);
            }
        }

        private void cleanUpCompletedTaskOperations()
        {
            doLog(LogLevel.Informational, LogMessageKind.CleanupTaskOperationTableInitiated, "Clean up completed task operations", null, SilenceKind.Log);
            int deletedRows = 0;
            try
            {
                if (cleanUpCompletedTaskOperationsCallback == null)
                    throw new Exception("Callback for cleaning completed operations from database is not assigned.");

                int chunkSize = ScheduleConstants.CleanUpCompletedTaskOperationsChunkSize;
                int recentlyDeleted = 0;
                do
                {
                    recentlyDeleted = cleanUpCompletedTaskOperationsCallback(chunkSize);
                    deletedRows += recentlyDeleted;
                    token.ThrowIfCancellationRequested();
                } while (recentlyDeleted >= chunkSize);
            }
            catch (Exception ex)
            {
                if (ex is OperationCanceledException)
                    throw;
                doLog(LogLevel.Error, LogMessageKind.CleanupTaskOperationTableSQLError, "Log Flush Task failed to clean completed task operations in database with the following exception: '" + ex.Message + "'", "Stack Trace: " + ex.StackTrace, SilenceKind.Log);
            }
            finally
            {
                doLog(LogLevel.Informational, LogMessageKind.CleanupTaskOperationTableCompleted, string.Format("Clean up completed task operations completed succesfully. {0} entries were deleted.", deletedRows), null, SilenceKind.Log);
            }
        }

        private void doWork()
        {
            Exception ex = null;
            try
            {
                DateTime now = TaskHelper.GetUtcNow();
                doLog(LogLevel.Debug, LogMessageKind.LogFlushTaskStarted, "Flush Log Task started", null, SilenceKind.Log);
                // The interval and retention values come from the settings, so this loop polls
                // every 200 ms, still honoring cancellation, until the first fetch has happened.
                while (!SingletonForTaskGlobalSetting.Instance.IsTaskGlobalInfoFetchedFirstTime)
                {
                    token.ThrowIfCancellationRequested();
                    doLog(LogLevel.Informational, LogMessageKind.LogFlushTaskWaitsForGlobalSetting, "Log Flush Task waits for settings to be fetched first time", null, SilenceKind.Log);
                    Thread.Sleep(200);
                }

                // The hour is captured at start, so the first cleanup runs at the next change of
                // UTC hour rather than immediately.
                int hourOfDay = TaskHelper.GetCurrentUtcHourOfDay();
                DateTime next = DateTimeHelper.RoundToSeconds(TaskHelper.GetUtcNow(), DateTimeKind.Utc);

                while (true)
                {
                    TaskGlobalSetting newTaskGlobalSetting;
                    if (SingletonForTaskGlobalSetting.Instance.TryGetTaskGlobalSetting( SchedulerTaskType.FlushLogTask, out newTaskGlobalSetting))
                    {
                        taskGlobalSetting = newTaskGlobalSetting;
                        doLog(LogLevel.Informational, LogMessageKind.LogFlushTaskIsInformedAboutNewSettings, "Found new settings", null, SilenceKind.Log);
                    }
                    token.ThrowIfCancellationRequested();

                    int newHourOfDay = TaskHelper.GetCurrentUtcHourOfDay();
                    // This fires once per change of hour. For example, a captured hour of 9 and a
                    // current hour of 10 trigger one cleanup and store 10.
                    if ( hourOfDay != newHourOfDay )
                    {
                        hourOfDay = newHourOfDay;
                        cleanUpLogEntriesInDatabase();
                        cleanUpCompletedTaskOperations();
                    }

                    writeSubmittedLogEntriesToDatabase(SilenceKind.Log);

                    next = sleepUntilNext(next);
                }
            }
            catch (Exception caughtEx)
            {
                ex = caughtEx;
            }
            finally
            {
                // Cancellation counts as a normal end, while any other exception is logged as an
                // error with its stack trace.
                if ( ex is OperationCanceledException)
                {
                    doLog(LogLevel.Debug, LogMessageKind.LogFlushTaskEnded , "Flush Log Task ended", null, SilenceKind.Log);
                }
                else
                {
                    doLog(LogLevel.Error, LogMessageKind.LogFlushTaskEndedWithException , $"Log Flush Task ended with an exception: '{ex.Message}'", $"Stack Trace: {ex.StackTrace}", SilenceKind.Log);
                }
            }

            // The final flush after the loop catches entries logged during shutdown, including the
            // end message above. It is silenced so that it adds no progress entries to a buffer
            // that will not be flushed again.
            writeSubmittedLogEntriesToDatabase(SilenceKind.Silenced);
        }

        private void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null, SilenceKind silenceKind = SilenceKind.Log)
        {
            if ( silenceKind == SilenceKind.Log )
                SingletonSchedulerLog.Instance.LogFromFlushLogTask(logLevel, logMessageKind, message, details);
        }

        /// <summary>
        /// Sleeps in 200 ms steps until the interval measured from the previous start has passed,
        /// so time spent flushing and cleaning counts toward the interval. Example: next at
        /// 10:00:00 with a 5000 ms interval gives a deadline of 10:00:05. If the work already took
        /// 6 s, the loop is skipped and the method returns at once.
        /// </summary>
        private DateTime sleepUntilNext(DateTime next)
        {
            DateTime deadline = next.AddMilliseconds((int)taskGlobalSetting.GetSettingValueProtected(TaskGlobalSettingType.FlushLogCheckForEntriesIntervalMs));
            next = DateTimeHelper.RoundToSeconds(TaskHelper.GetUtcNow(), DateTimeKind.Utc);
            while (next < deadline)
            {
                token.ThrowIfCancellationRequested();
                // Pings are answered only between these sleeps, so a reply can wait about 200 ms,
                // or longer while a flush or cleanup is running.
                handlePing();

                Thread.Sleep(200);
                next = DateTimeHelper.RoundToSeconds(TaskHelper.GetUtcNow(), DateTimeKind.Utc);
            }

            return next;
        }

        private void handlePing()
        {
            // A ping is answered only when the flag is clear, so after one answer it is answered
            // again only once the flag has been cleared.
            if (SingletonForPing.Instance.IsFlagClear(SchedulerTaskType.FlushLogTask ))
            {
                SingletonForPing.Instance.SetFlag(SchedulerTaskType.FlushLogTask);
                doLog(LogLevel.Debug, LogMessageKind.LogFlushTaskAnsweredPing, "Ping answered by Log Flush Task", null, SilenceKind.Log);
            }
        }
    }
}
