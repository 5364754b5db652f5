/*
 * Keeps a process-wide, lock-guarded buffer of scheduler log entries. Producers append clones of
 * entries at or above the master level, and the flush task drains the buffer in one step and hands
 * back any batch it failed to write. Every entry, whether kept or not, is also raised through
 * OnLogEntry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Scheduling;

namespace ElnoDex
{
    public class SingletonSchedulerLog
    {
        internal static SingletonSchedulerLog Instance { get; } = new SingletonSchedulerLog();

        private object locker = new object();

        /// <summary>
        /// Debug until Scheduler.Start sets it from the global settings.
        /// </summary>
        private LogLevel masterLogLevel = LogLevel.Debug;
        private DateTime lastFlush = TaskHelper.GetUtcNow();
        private List<TaskLogEntry> internalLogEntries = new List<TaskLogEntry>();

        private SingletonSchedulerLog()
        {
        }

        public delegate void DoLogEntry(TaskLogEntry schedulerLogEntry, LogLevel logLevel);
        public event DoLogEntry OnLogEntry;

        public LogLevel MasterLogLevel
        {
            get { lock (locker) { return masterLogLevel; } }
            set
            {
                lock (locker)
                {
                    if (value != masterLogLevel)
                    {
                        masterLogLevel = value;
                    }
                }
            }
        }

        public void doLog(TaskLogEntry entry)
        {
            lock (locker) // lock added, because without the lock it would still throw the occasional exception...
            {
                // This relies on the ordering of LogLevel. For example, with the master level at
                // Informational, a Debug entry is not buffered but is still raised below. The
                // buffer stores the clone, not the caller's instance.
                if (entry.LogLevel >= masterLogLevel)
                    internalLogEntries.Add(entry.CloneTaskLogEntry());

                // The event is raised while the lock is held, so handlers run one at a time and
                // any thread that logs meanwhile waits for them.
                OnLogEntry?.Invoke(entry, masterLogLevel);
            }
        }

        public void LogFromWorker(int taskId, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            doLog(TaskLogEntry.CreateEntryForWorker(taskId, logLevel, logMessageKind, message, details));
        }

        public void LogFromScheduler(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            doLog(TaskLogEntry.CreateEntryForScheduler(logLevel, logMessageKind, message, details));
        }

        public void LogFromRefreshTask(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            doLog(TaskLogEntry.CreateEntryForRefreshTask(logLevel, logMessageKind, message, details));
        }

        public void LogFromFlushLogTask(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            doLog(TaskLogEntry.CreateEntryForFlushLogTask(logLevel, logMessageKind, message, details));
        }

        public List<TaskLogEntry> GetAllLogEntries()
        {
            List<TaskLogEntry> retval = new List<TaskLogEntry>();
            // Copying and clearing under one lock means an entry logged concurrently lands either
            // in this batch or in the buffer for the next one, never in both and never in neither.
            lock (locker)
            {
                // Lock should be a single atomic operation ...
                retval.AddRange(internalLogEntries.Select(x => x.CloneTaskLogEntry()));
                internalLogEntries.Clear();
            }

            return retval;
        }

        public void ReenterLogEntries(List<TaskLogEntry> logEntriesToReenter)
        {
            lock (locker)
            {
                internalLogEntries.AddRange(logEntriesToReenter.Select(x => x.CloneTaskLogEntry()));
                // Empties the caller's list, which is how the flush task's finally block sees its
                // batch as handed back.
                logEntriesToReenter.Clear();
            }
        }

    }
}
