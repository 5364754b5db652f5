/*
 * Runs a long-lived background loop that moves buffered scheduler log entries from
 * SingletonSchedulerLog to the database through a callback and, on each change of the UTC hour,
 * deletes old log entries and completed task operations in chunks. After polling until global
 * settings are first fetched, it repeats: pick up new settings, clean up on an hour change, flush,
 * then sleep for the configured interval while answering pings. Cancellation ends the loop by
 * exception, and a final flush runs with this task's own messages silenced.
 */
using Renraro.DateTimeUtil;
using Renraro.Scheduling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Action = System.Action;
using Task = System.Threading.Tasks.Task;

namespace ElnoDex
{
    public class SchedulerLogFlushTask
    {
        private Task task;
        /// <summary>
        /// This is null until TryGetTaskGlobalSetting first succeeds in doWork; sleepUntilNext and
        /// the log cleanup read it.
        /// </summary>
        TaskGlobalSetting taskGlobalSetting;
        CancellationTokenSource cancellationTokenSource;
        CancellationToken token;
        Func<int, int, int> cleanUpLogEntriesCallback;
        Func<int, int> cleanUpCompletedTaskOperationsCallback;
        private Action<List<TaskLogEntry>> writeLogEntriesToDBCallback;

        /// <summary>
        /// Silenced suppresses this task's own status messages; the final flush uses it so that it
        /// does not refill the buffer it just emptied.
        /// </summary>
        private enum SilenceKind { Silenced, Log }

        public SchedulerLogFlushTask(Action<List<TaskLogEntry>> writeLogEntriesToDBCallback, Func<int, int, int> cleanUpLogEntriesCallback, Func<int, int> cleanUpCompletedTaskOperationsCallback)
        {
            this.writeLogEntriesToDBCallback = writeLogEntriesToDBCallback;
            this.cleanUpLogEntriesCallback = cleanUpLogEntriesCallback;
            this.cleanUpCompletedTaskOperationsCallback = cleanUpCompletedTaskOperationsCallback;

            cancellationTokenSource = new CancellationTokenSource();
            token = cancellationTokenSource.Token;
        }

        public void Start()
        {
            // The token is passed to StartNew as well as checked inside doWork; LongRunning asks
            // for a dedicated thread, since the loop blocks with Thread.Sleep.
            task = Task.Factory.StartNew(() => doWork(), token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        public void Cancel(int timeOutInMilliSeconds = 0)
        {
            try
            {
                // Schedules cancellation after the given delay, 0 by default, and swallows any
                // exception CancelAfter throws.
                cancellationTokenSource.CancelAfter(timeOutInMilliSeconds);
            }
            catch { }
        }

        public void Wait()
        {
            task.Wait();
        }

        /// <summary>
        /// Takes every buffered entry out of the singleton, writes them oldest first, and on a
        /// failed write hands them back so the next flush retries them. The initiated message is
        /// logged before the take, so it is part of this batch, while the completed message goes to
        /// the next one.
        /// </summary>
        private void writeSubmittedLogEntriesToDatabase(SilenceKind silenceKind = SilenceKind.Log)
        {
            doLog(LogLevel.Verbose10, LogMessageKind.FlushLogInitiated, "Flush log initiated", null, silenceKind);

            List<TaskLogEntry> logEntries = null;

            try
            {
                if (writeLogEntriesToDBCallback == null)
                {
                    // This is thrown before the take, so a missing callback leaves the buffer
                    // untouched and only an error entry is added.
                    throw new Exception("Callback for writing log entries to database is not assigned.");
                }

                logEntries = SingletonSchedulerLog.Instance.GetAllLogEntries();

                try
                {
                    doLog(LogLevel.Verbose10, LogMessageKind.FlushLogHasEntries, $"Flush log needs to write {logEntries.Count} entries.", null, silenceKind);
                    if (logEntries.Any())
                    {
                        //Important: We need to sort by timestamp first, since we need the oldest one first to ensure the right timestamp.
                        logEntries.Sort((TaskLogEntry x, TaskLogEntry y) => {
                            // Example: entries stamped 10:00:02 then 10:00:01 are written as
                            // 10:00:01, 10:00:02; entries with equal timestamps may swap, since
                            // List.Sort is not stable.
                            return x.Timestamp.CompareTo(y.Timestamp);
                        });

                        writeLogEntriesToDBCallback(logEntries);
                        // Clearing only after a successful write is what tells the finally block
                        // below whether anything must be re-entered.
                        logEntries.Clear();
                    }
                }
                finally
                {
                    if (logEntries.Count > 0)
                    {
                        // This is reached when the callback threw; the entries go back to the end
                        // of the buffer and are sorted again by timestamp on the next flush.
                        SingletonSchedulerLog.Instance.ReenterLogEntries(logEntries);
                    }
                }


            }
            catch (Exception ex)
            {
                doLog(LogLevel.Error40, LogMessageKind.DatabaseException, "Log Flush Task failed to flush entries to database with the following exception: '" + ex.Message + "'", "Stack Trace: " + ex.StackTrace, silenceKind);
            }
            finally
            {
                doLog(LogLevel.Verbose10, LogMessageKind.FlushLogCompleted, "Flush log completed", null, silenceKind);
            }
        }

        /// <summary>
        /// Deletes log entries older than the MaxDaysKeepLog setting in chunks, and skips deletion
        /// when that setting is null. The loop stops when a call deletes fewer than the chunk size:
        /// with a chunk of 1000, calls returning 1000, 1000 and 340 stop after the third, with 2340
        /// deleted.
        /// </summary>
        private void cleanUpLogEntriesInDatabase()
        {
            doLog(LogLevel.Verbose10, LogMessageKind.CleanUpLogEntries, "Clean up old log entries", null);
            int nrOfDeletedEntries = 0;

            try
            {
                if (cleanUpLogEntriesCallback == null)
                {
                    throw new Exception("Callback for cleaning old log entries from database is not assigned.");
                }

                object cabObject = taskGlobalSetting.GetSettingValueProtected(TaskGlobalSettingType.MaxDaysKeepLog);
                if (cabObject != null)
                {
                    int DaysKeepLog = (int)cabObject;
                    int chunckSize = ScheduleConstants.CleanUpLogEntriesChunkSize;

                    int deletes = 0;
                    do
                    {
                        deletes = cleanUpLogEntriesCallback(DaysKeepLog, chunckSize);
                        nrOfDeletedEntries += deletes;

                        token.ThrowIfCancellationRequested();
                    }
                    while (deletes >= chunckSize);
                }

            }
            catch (Exception ex)
            {
                // Cancellation is rethrown so it ends doWork's loop; any other failure is only
                // logged and the loop carries on.
                if (ex is OperationCanceledException)
                {
                    throw;
                }

                doLog(LogLevel.Error40, LogMessageKind.DatabaseException, "Log Flush Task failed to clean old leg entries in database with the following exception: '" + ex.Message + "'", "Stack Trace: " + ex.StackTrace);
            }
            finally
            {
                doLog(LogLevel.Verbose10, LogMessageKind.CleanUpLogEntriesCompleted, $"Clean up old log entries completed succesfully. {nrOfDeletedEntries} entries were deleted.", null);
            }
        }

        /// <summary>
        /// Uses the same chunked loop as the log cleanup but has no setting to read, so it runs on
        /// every hour change; it stops once a call returns fewer than the chunk size and rethrows
        /// only cancellation.
        /// </summary>
        private void cleanUpCompletedTaskOperations()
        {
            doLog(LogLevel.Verbose10, LogMessageKind.CleanUpDoneTaskOperations, "Clean up completed task operations", null);
            int nrOfDeletedEntries = 0;

            try
            {
                if (cleanUpCompletedTaskOperationsCallback == null)
                {
                    throw new Exception("Callback for cleaning completed operations from database is not assigned.");
                }

                int chunckSize = ScheduleConstants.CleanUpCompletedTaskOperationsChunkSize;

                int deletes = 0;
                do
                {
                    deletes = cleanUpCompletedTaskOperationsCallback(chunckSize);
                    nrOfDeletedEntries += deletes;

                    token.ThrowIfCancellationRequested();
                }
                while (deletes >= chunckSize);

            }
            catch (Exception ex)
            {
                if (ex is OperationCanceledException)
                {
                    throw;
                }

                doLog(LogLevel.Error40, LogMessageKind.DatabaseException, "Log Flush Task failed to clean completed task operations in database with the following exception: '" + ex.Message + "'", "Stack Trace: " + ex.StackTrace);
            }
            finally
            {
                doLog(LogLevel.Verbose10, LogMessageKind.CleanUpDoneTaskOperationsCompleted, $"Clean up completed task operations completed succesfully. {nrOfDeletedEntries} entries were deleted.", null);
            }
        }

        /// <summary>
        /// The for loop has no exit other than an exception, so result is always set when the
        /// finally block reads it.
        /// </summary>
        private void doWork()
        {
            Exception result = null;

            try
            {
                doLog(LogLevel.Info20, LogMessageKind.SchedulerLogFlushTaskStarted, "Flush Log Task started");


                // Polls every 200 ms until the settings singleton reports a first fetch, checking
                // cancellation on each pass.
                while (!SingletonForTaskGlobalSetting.Instance.IsTaskGlobalInfoFetchedFirstTime)
                {
                    token.ThrowIfCancellationRequested();
                    doLog(LogLevel.Verbose10, LogMessageKind.SchedulerLogFlushTaskWait, "Log Flush Task waits for settings to be fetched first time");
                    Thread.Sleep(200);
                }

                // The starting hour is recorded, so the first cleanup happens at the first UTC
                // hour change after start, not at start.
                int lastHourOfDay = TaskHelper.GetCurrentUtcHourOfDay();
                DateTime next = TaskHelper.GetUtcNow().RoundToSeconds(DateTimeKind.Utc);

                for(;;)
                {
                    TaskGlobalSetting newSetting = null;

                    // The held setting is replaced only when TryGetTaskGlobalSetting returns true;
                    // otherwise the previous one stays.
                    if (SingletonForTaskGlobalSetting.Instance.TryGetTaskGlobalSetting(SchedulerTaskType.LogFlushTask, out newSetting))
                    {
                        taskGlobalSetting = newSetting;
                        doLog(LogLevel.Verbose10, LogMessageKind.LogFound_NewTaskSettingsFound, "Found new settings");
                    }

                    token.ThrowIfCancellationRequested();

                    int currentHourOfDay = TaskHelper.GetCurrentUtcHourOfDay();
                    if (lastHourOfDay != currentHourOfDay)
                    {
                        lastHourOfDay = currentHourOfDay;
                        cleanUpLogEntriesInDatabase();
                        cleanUpCompletedTaskOperations();
                    }

                    writeSubmittedLogEntriesToDatabase();
                    next = sleepUntilNext(next);
                }
            }
            catch (Exception ex)
            {
                result = ex;
            }
            finally
            {
                if (result is OperationCanceledException)
                {
                    doLog(LogLevel.Info20, LogMessageKind.SchedulerLogFlushTaskEnded, "Flush Log Task ended");
                }
                else
                {
                    doLog(LogLevel.Error40, LogMessageKind.SchedulerLogFlushTaskEndedWithException, "Log Flush Task ended with an exception: '" + result.Message + "'", "Stack Trace: " + result.StackTrace);
                }
            }

            // This runs after the finally, so the ended message just logged is included; it is
            // silenced so this flush adds no new entries.
            writeSubmittedLogEntriesToDatabase(SilenceKind.Silenced);
        }

        private void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null, SilenceKind silenceKind = SilenceKind.Log)
        {
            if (silenceKind == SilenceKind.Log)
            {
                SingletonSchedulerLog.Instance.LogFromFlushLogTask(logLevel, logMessageKind, message, details);
            }
        }

        /// <summary>
        /// Adds the LogFlushInterval setting, in milliseconds, to the previous base and polls every
        /// 200 ms, checking cancellation and pings, until the RoundToSeconds time reaches it. The
        /// actual time is returned, so a slow flush pushes the schedule back: with 5000 ms and base
        /// 12:00:00 the target is 12:00:05, but a flush that ran to 12:00:07 skips the wait and the
        /// next target is 12:00:12.
        /// </summary>
        private DateTime sleepUntilNext(DateTime next)
        {
            int sleeptime = (int)taskGlobalSetting.GetSettingValueProtected(TaskGlobalSettingType.LogFlushInterval);

            next = next.AddMilliseconds(sleeptime);

            DateTime itrNow = TaskHelper.GetUtcNow().RoundToSeconds(DateTimeKind.Utc);

            while (itrNow < next)
            {
                token.ThrowIfCancellationRequested();
                handlePing();

                Thread.Sleep(200);

                itrNow = TaskHelper.GetUtcNow().RoundToSeconds(DateTimeKind.Utc);
            }

            return itrNow;
        }

        private void handlePing()
        {
            // A clear flag means a ping is pending, and setting it answers the ping; this check
            // only happens during the sleep, so a ping waits out any flush or cleanup in progress.
            if (SingletonForPing.Instance.IsFlagClear(SchedulerTaskType.LogFlushTask))
            {
                SingletonForPing.Instance.SetFlag(SchedulerTaskType.LogFlushTask);

                doLog(LogLevel.Info20, LogMessageKind.PingAnswered_SchedulerLogFlushTask, "Ping answered by Log Flush Task");
            }
        }
    }
}
