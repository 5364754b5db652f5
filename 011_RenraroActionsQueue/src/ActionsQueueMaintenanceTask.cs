/*
 * Runs a background loop that, until cancelled, flushes buffered queue log entries to the
 * database, deletes old completed executions and old logs, records that this instance is alive,
 * marks executions of instances that stopped marking themselves alive as abnormally terminated,
 * and reloads the global job setting. Each step runs only when its own timestamp field shows that
 * its interval has passed. All steps share the in-memory logEntries buffer, which doLog fills and
 * the flush drains. Start must be called before Wait. Cancel ends the loop at its next check or
 * during its delay, and a final silent flush then writes what is still buffered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pims.Dal;
using Pims.Dal.ActionsQueue;
using Serilog;

namespace Renraro.ActionsQueue
{
    public class ActionsQueueMaintenanceTask
    {
        /// <summary>
        /// Holds the unwrapped task of the running loop, so waiting on it waits for all of the
        /// async doWork and not just its first synchronous part. It stays null until Start runs.
        /// </summary>
        private Task task;
        private IActionsExecutionQueue actionsExecutionQueue;
        private IActionsExecutionQueueLog actionsExecutionQueueLog;
        private IActionsExecutionInstance actionsExecutionInstance;
        private IJobGlobalSettings jobGlobalSettings;
        private ActionsExecutionLogEntries logEntries;
        private int instanceId;
        /// <summary>
        /// Created once per object and never replaced. After Cancel, a second Start gets an already
        /// cancelled token, and the loop does not run again.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        private CancellationToken token;

        //Timers to decide if we do maintenance tasks.
        private DateTime? lastAlive = null;
        private DateTime? lastCleanUp = null;
        private DateTime? lastCheckForFailedApplicationsInstance = null;
        private DateTime? lastFlush = null;
        private DateTime? laseRefreshGlobalSetting = null;

        public ActionsQueueMaintenanceTask(IActionsExecutionQueue actionsExecutionQueue, 
                                            IActionsExecutionQueueLog actionsExecutionQueueLog,
                                            IActionsExecutionInstance actionsExecutionInstance,
                                            ActionsExecutionLogEntries logEntries,
                                            IJobGlobalSettings jobGlobalSettings,
                                            int instanceId)
        {
            this.actionsExecutionQueue = actionsExecutionQueue;
            this.actionsExecutionQueueLog = actionsExecutionQueueLog;
            this.actionsExecutionInstance = actionsExecutionInstance;
            this.logEntries = logEntries;
            this.jobGlobalSettings = jobGlobalSettings;
            this.instanceId = instanceId;

            this.cancellationTokenSource = new CancellationTokenSource();
            this.token = cancellationTokenSource.Token;
        }

        public void Start()
        {
            // Unwrap turns the Task<Task> produced for an async lambda into one task that
            // completes when doWork returns. LongRunning affects only the code before the first
            // await; later passes resume on thread-pool threads.
            task = Task.Factory.StartNew(() => doWork(), token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
        }

        public void Cancel()
        {
            try
            {
                // This only signals the token, and the loop notices it at
                // ThrowIfCancellationRequested or inside Task.Delay. Any exception from Cancel is
                // swallowed, so stopping does not throw here.
                cancellationTokenSource.Cancel();
            }
            catch
            {
                //NOP
            }
        }

        public void Wait()
        {
            // WaitAny returns once the task finishes, even if it faulted or was cancelled, without
            // rethrowing its exception. Calling this before Start fails because task is still
            // null.
            Task.WaitAny(task);
        }

        private async Task doWork()
        {
            try
            {
                DateTime now = DateTime.UtcNow;
         
                // This entry sits in the buffer until the first flush, which happens one
                // TimeBetweenLogFlush later or at the final flush.
                doLog(LogLevel.Information, LogMessageKind.ActionsQueueMaintenanceTaskStarted, "Maintenance Task started");   

                while (true)
                {
                    // Checked at the top of each pass, so a cancel that arrives while a step runs
                    // ends the loop before the next pass.
                    token.ThrowIfCancellationRequested();
                    // Because flushing comes first, entries logged by the later steps of this pass
                    // stay buffered until a later flush.
                    doFlushLogEntriesIfNeeded();
                    cleanUpLogEntriesAndJobOperationsIfNeeded();
                    setLastAliveTimeStampIfNeeded();
                    checkForFailedApplicationsInstanceIfNeeded();
                    refreshGlobalSettingIfNeeded();

                    // wait before next maintenance iteration
                    await Task.Delay(ApplicationServerConstants.TimeBetweenMaintenanceTaskIteration, token);
                }
            }
            catch (Exception ex) when (ex is TaskCanceledException || ex is OperationCanceledException)
            {
                // This entry is still written, because it is buffered before the final flush below
                // runs.
                doLog(LogLevel.Information, LogMessageKind.ActionsQueueMaintenanceTaskEnded, "Maintenance Task ended");
            }
            catch (Exception ex)
            {
                // Any exception that escapes a step ends the whole task, not just the pass.
                // Refreshing the global setting logs its failures, so a failed refresh is tried
                // again on a later pass.
                doLog(LogLevel.Error, LogMessageKind.ActionsQueueMaintenanceTaskEndedWithError, $"Maintenance Task ended with an exception: '{ex.Message}'", $"Stack Trace: {ex.StackTrace}");
            }

            // Runs after both the normal end and the error end. It is silenced so that the flush
            // does not add its own debug and error entries to a buffer that nothing will write
            // anymore. Entries that fail to insert are put back into logEntries but are not
            // retried here.
            doFlushLogEntries(SilenceKind.Silenced);

            return;
        }

        private void setLastAliveTimeStampIfNeeded()
        {
            // The first call only starts the clock, so the first alive mark is written one
            // TimeBetweenAliveMarks after the loop starts, not at once.
            if(lastAlive == null)
            {
                lastAlive = DateTime.UtcNow;
            }

            if ((DateTime.UtcNow - lastAlive.Value) >= ApplicationServerConstants.TimeBetweenAliveMarks)
            {
                doSetLastAliveTimeStamp();
                // Reset even when SetLastAlive failed, because doSetLastAliveTimeStamp catches its
                // own exceptions. A failed mark is retried only after a full interval.
                lastAlive = DateTime.UtcNow;
            }
        }

        private void doSetLastAliveTimeStamp()
        {
            doLog(LogLevel.Debug, LogMessageKind.MaintenanceTaskRequestToUpdateLastAliveMarker, $"Mark that Application Server is Alive.");
            try
            {
                actionsExecutionInstance.SetLastAlive(instanceId);
                return;
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Error, LogMessageKind.MaintenanceTaskSetAlivilityMarkerFailure, $"Maintenance Task failed to set alive marker in database. Job ended with the following exception: '{ex.Message}'", $"Stack Trace: {ex.StackTrace}");
            }
            finally
            {
                doLog(LogLevel.Debug, LogMessageKind.MaintenanceTaskSetAlivilityMarkerCompleted, $"Alive marker was set succesfully.");
            }
        }

        private void cleanUpLogEntriesAndJobOperationsIfNeeded()
        {
            if (lastCleanUp == null)
            {
                // Backdated by one full interval so the comparison below already holds on the
                // first call. For example, with a 24 h interval this becomes now minus 24 h, and
                // the difference is at least 24 h.
                lastCleanUp = DateTime.UtcNow.Add(-ApplicationServerConstants.TimeBetweenCleanUp);
            }

            // Since this is a cleanup process that removes data from our database, the first cleanup is done right away,
            // after which ApplicationServerConstants.TimeBetweenCleanUp dictates how often we do this.
            // Old completed Actions Executions and old log entries are both deleted in chunks.
            if ((DateTime.UtcNow - lastCleanUp.Value) >= ApplicationServerConstants.TimeBetweenCleanUp)
            {
                doCleanUpOldactionsExecutionsAndLogEntriesInDatabase();
                lastCleanUp = DateTime.UtcNow;
            }
        }

        private void checkForFailedApplicationsInstanceIfNeeded()
        {
            if (lastCheckForFailedApplicationsInstance == null)
            {
                lastCheckForFailedApplicationsInstance = DateTime.UtcNow;
            }

            // Uses the alive-mark interval, so other instances are checked about as often as this
            // one marks itself alive.
            if ((DateTime.UtcNow - lastCheckForFailedApplicationsInstance.Value) >= ApplicationServerConstants.TimeBetweenAliveMarks)
            {
                checkForFailedApplicationsInstanceAndUpdateStatus();
                lastCheckForFailedApplicationsInstance = DateTime.UtcNow;
            }
        }

        private enum SilenceKind { Silenced, Log}
        /// <summary>
        /// The loop calls this only in Log mode. The silenced flush at shutdown calls
        /// doFlushLogEntries directly.
        /// </summary>
        private void doFlushLogEntriesIfNeeded(SilenceKind silenceKind = SilenceKind.Log) 
        {
            if (lastFlush == null)
            {
                lastFlush = DateTime.UtcNow;
            }

            if ((DateTime.UtcNow - lastFlush.Value) >= ApplicationServerConstants.TimeBetweenLogFlush)
            {
                doFlushLogEntries(silenceKind);
                lastFlush = DateTime.UtcNow;
            }
        }

        private void doFlushLogEntries(SilenceKind silenceKind = SilenceKind.Log)
        {
            doLog(LogLevel.Debug, LogMessageKind.MaintenanceTaskLogFlushInitiated, $"Log Flush initiated", null, silenceKind);

            List<ActionsExecutionQueueLog> logEntriesToFlush = null;

            try
            {
                // Takes the buffered entries and empties the buffer, so entries logged during the
                // insert go to the next flush. If this call throws, the inner try is never entered
                // and its finally does not touch the null list.
                logEntriesToFlush = logEntries.CloneAndClear();

                try
                {
                    doLog(LogLevel.Debug, LogMessageKind.MaintenanceTaskLogFlushCurrentCount, $"Log Flush needs to write {logEntriesToFlush.Count} entries.", null, silenceKind);
                    if (logEntriesToFlush.Any())
                    {
                        // sort log entries with timestamp, so that each job instance with see in renraro's job console log, a sequential log
                        logEntriesToFlush.Sort(delegate (ActionsExecutionQueueLog x, ActionsExecutionQueueLog y) { return x.Timestamp.CompareTo(y.Timestamp); });
                        actionsExecutionQueueLog.BulkInsert(logEntriesToFlush);
                        // Emptying the list after a successful insert tells the finally below not
                        // to put the entries back. Without it, every entry would be inserted again
                        // on the next flush.
                        logEntriesToFlush.Clear();
                    }
                }
                finally
                {
                    //This is executed even when some code excepts this to avoid losing logs!
                    if (logEntriesToFlush.Count > 0)
                    {
                        // This runs when the sort or BulkInsert threw. The entries go back into
                        // the buffer for the next flush, and the exception goes on to the outer
                        // catch, which logs it.
                        logEntries.ReenterLogEntries(logEntriesToFlush);
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Error, LogMessageKind.MaintenanceTaskAddLogEntriesFailed, $"Maintenance Task failed to flush log entries to database with the following exception: '{ex.Message}'", $"Stack Trace: {ex.StackTrace}", silenceKind);
            }
            finally
            {
                doLog(LogLevel.Debug, LogMessageKind.MaintenanceTaskLogFlushCompleted, $"Log Flush completed", null, silenceKind);
            }
        }

        private void doCleanUpOldactionsExecutionsAndLogEntriesInDatabase()
        {
            doLog(LogLevel.Debug, LogMessageKind.MaintenanceTaskRemoveOldActionsExecutionsInitiated, $"Clean up old Actions Execution and their log entries");
            int actionsExecutionDeleted = 0;
            int actionsExecutionLogDeleted = 0;

            try
            {
                // Read from the singleton that refreshGlobalSetting updates. When it is null,
                // nothing is deleted and the completion entry reports 0 and 0.
                int? deleteLogEntriesAfter = SingletonJobGlobalSetting.Instance.Log_DeleteLogEntriesAfter;
                if (deleteLogEntriesAfter != null)
                {
                    int chunkSize = ApplicationServerConstants.CleanUpJobsChunkSize;
                    int actionsExecutionDeletedInCurrentChunk = 0;
                    do
                    {
                        // Deletes in chunks until a chunk comes back short. For example, with
                        // chunkSize 1000 and 2340 old rows, the calls return 1000, 1000 and 340,
                        // and the loop stops after the third with 2340 counted. An exact multiple
                        // such as 2000 needs one extra call that returns 0.
                        actionsExecutionDeletedInCurrentChunk = actionsExecutionQueue.DeleteAllCompletedActionsExecutionOlderThanMaxDays(deleteLogEntriesAfter.Value, chunkSize);
                        actionsExecutionDeleted += actionsExecutionDeletedInCurrentChunk;
                    }
                    while (actionsExecutionDeletedInCurrentChunk >= chunkSize);


                    // Log entries use their own chunk size but the same day limit and the same
                    // stop rule.
                    chunkSize = ApplicationServerConstants.CleanUpLogEntriesChunkSize;
                    int actionsExecutionLogDeletedInCurrentChunk = 0;
                    do
                    {
                        actionsExecutionLogDeletedInCurrentChunk = actionsExecutionQueueLog.DeleteAllLogsOlderThanMaxDays(deleteLogEntriesAfter.Value, chunkSize);
                        actionsExecutionLogDeleted += actionsExecutionLogDeletedInCurrentChunk;
                    }
                    while (actionsExecutionLogDeletedInCurrentChunk >= chunkSize);

                    // Cancellation is checked only after both deletions finish, not between
                    // chunks.
                    token.ThrowIfCancellationRequested();
                }

                doLog(LogLevel.Debug, LogMessageKind.MaintenanceTaskRemoveOldActionsExecutionsCompleted, $"Clean up old Actions Execution and their log entries completed succesfully. {actionsExecutionDeleted} Actions Execution were deleted, while {actionsExecutionLogDeleted} log entries were deleted.");
                return;
            }
            catch (Exception ex)
            {
                // Rethrown so that cancellation reaches doWork and ends the loop as a normal
                // cancel instead of being logged as a cleanup failure. TaskCanceledException also
                // matches, since it derives from OperationCanceledException.
                if(ex is OperationCanceledException){ throw; }

                doLog(LogLevel.Error, LogMessageKind.MaintenanceTaskRemoveOldActionsExecutionsFailed, $"Maintenance Task failed to clean old Actions Execution and log entries in database. Job ended with the following exception: '{ex.Message}'", $"Stack Trace: {ex.StackTrace}");
            }
        }

        private void checkForFailedApplicationsInstanceAndUpdateStatus()
        {
            doLog(LogLevel.Debug, LogMessageKind.MaintenanceTaskRequestToCheckForAbnormalTermination, $"Check For Failed Applications Instance");
            try
            {
                // TotalSeconds is the whole length of the interval, so an interval of 30 s gives
                // 30*2+2 = 62 s and an interval of 1 min gives 60*2+2 = 122 s.
                int maxSecondsNotAlive = (int)ApplicationServerConstants.TimeBetweenAliveMarks.TotalSeconds*2+2; //2 Alivness marks + 2 seconds
                // Only one not-alive instance is handled per check. Any others wait for later
                // checks, which are one alive interval apart.
                ActionsExecutionInstance applicationInstanceFound = actionsExecutionInstance.GetNextActionsExecutionInstanceNotAlive(maxSecondsNotAlive);
                if (applicationInstanceFound != null)
                {
                    doLog(LogLevel.Error, LogMessageKind.MaintenanceTaskFoundEndOfLifeInstance, $"Application with instance id {applicationInstanceFound.Id} was abnormal terminated ");
                    // The instance's executions are marked first and the instance itself second.
                    // If this first update throws, the instance status stays unchanged and the
                    // catch logs the error.
                    actionsExecutionQueue.UpdateAllAbnormalTerminatedExecutionStatusByInstanceId(applicationInstanceFound.Id, Pims.Dal.ActionsQueue.ActionsQueueExecutionStatus.AbnormalTermination);
                    actionsExecutionInstance.UpdateStatusByInstanceId(applicationInstanceFound.Id, Pims.Dal.ActionsQueue.ActionsExecutionInstanceStatus.AbnormalTermination);
                    doLog(LogLevel.Debug, LogMessageKind.MaintenanceTaskCompleteAbnormalTerminationHandel, $"Status updated to Abnormal Termination.");
                }
            }
            catch (Exception ex)
            {
                if (ex is OperationCanceledException) { throw; }
                doLog(LogLevel.Error, LogMessageKind.MaintenanceTaskRemoveOldActionsExecutionsFailed, $"Maintenance Task failed to handel Abnormal Terminated jobs. Job ended with the following exception: '{ex.Message}'", $"Stack Trace: {ex.StackTrace}");
            }
        }


        private void refreshGlobalSettingIfNeeded()
        {
            if (laseRefreshGlobalSetting == null)
            {
                // The first call only starts the clock, so no refresh happens on the first pass.
                laseRefreshGlobalSetting = DateTime.UtcNow;
            }

            if ((DateTime.UtcNow - laseRefreshGlobalSetting.Value) >= ApplicationServerConstants.TimeBetweenRefreshGlobalSetting)
            {
                refreshGlobalSetting();
                // Reset even on failure, because refreshGlobalSetting catches its own exceptions.
                laseRefreshGlobalSetting = DateTime.UtcNow;
            }
        }

        private void refreshGlobalSetting()
        {
            try
            {
                doLog(LogLevel.Debug, LogMessageKind.MaintenanceTaskRequestToRefreshGlobalSetting, $"Refreshing Job Global Setting");
                Renraro.Jobs.JobGlobalSetting jobGlobalSetting = this.jobGlobalSettings.GetJobGlobalSetting();
                // Stored before the value is rendered as XML, so the cleanup step sees the new
                // setting even if the rendering below throws.
                SingletonJobGlobalSetting.Instance.SetJobGlobalSetting(jobGlobalSetting);
                // The whole setting, as XML text, becomes the details of the completion entry.
                string jobGlobalSettingAsString = jobGlobalSetting.GlobalSettingValue.AsXDocument().ToString();
                doLog(LogLevel.Debug, LogMessageKind.MaintenanceTaskRefreshGlobalSettingCompleted, $"Done refreshing Job Global Setting", jobGlobalSettingAsString);
            }
            catch (Exception ex)
            {
                // The failure is logged and the refresh is tried again after the next interval.
                doLog(LogLevel.Error, LogMessageKind.MaintenanceTaskRequestToRefreshGlobalSetting, $"Error refreshing JobGlobalSetting. Error message returned was '{ex.Message}'.", $"Stack Trace: {ex.StackTrace}");
            }
        }

        private void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null, SilenceKind silenceKind = SilenceKind.Log)
        {
            // In Silenced mode nothing is buffered, whatever the level.
            if (silenceKind == SilenceKind.Log)
            {
                // The entry is handed over as a factory, so building it is left to logEntries
                // along with the level check. Each accepted entry waits in the buffer until the
                // next flush writes it.
                logEntries.AddIfLogLevelFulfilled(logLevel,
                    () => new ActionsExecutionQueueLog(LogSource.Listener,
                                                            logLevel,
                                                            logMessageKind,
                                                            message,
                                                            details,
                                                            null));
            }
        }
    }
}
