/*
 * Keeps one process-wide buffer that all scheduler components log into: entries at or above the
 * master level are cloned into a list under a lock, and every entry, kept or not, is raised
 * through OnLogEntry. The flush task empties the buffer with GetAllLogEntries and returns
 * unwritten entries through ReenterLogEntries.
 */
using Renraro.Scheduling;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElnoDex
{
    /// <summary>
    /// Singleton pattern collecting scheduler log entries until they are flushed
    /// </summary>
    public class SingletonSchedulerLog
    {
        public delegate void DoLogEntry(TaskLogEntry schedulerLogEntry, LogLevel logLevel);
        public event DoLogEntry OnLogEntry;
        internal static SingletonSchedulerLog Instance { get; } = new SingletonSchedulerLog();
        private object locker = new object();

        /// <summary>
        /// This holds its default until Scheduler.Start sets it from the global setting.
        /// </summary>
        private LogLevel masterLogLevel = LogLevel.Info20;
        private DateTime lastFlush = TaskHelper.GetUtcNow();

        List<TaskLogEntry> internalLogEntries = new List<TaskLogEntry>();
        
        /// <summary>
        /// Private constructor for making a singleton so there can only be one object of this type type.
        /// </summary>
        private SingletonSchedulerLog() { }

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

        /// <summary>
        /// Example: with the master level at Info20, a Verbose10 entry is not buffered but is still
        /// raised to OnLogEntry.
        /// </summary>
        public void doLog(TaskLogEntry entry)
        {
            lock (locker)
            {
                if (entry.LogLevel >= masterLogLevel)
                {
                    internalLogEntries.Add(entry.CloneTaskLogEntry());
                }

                // Handlers run while the lock is held and receive the original entry and the
                // master level, not whether the entry was kept.
                OnLogEntry?.Invoke(entry, masterLogLevel);
            }
        }

        public void LogFromWorker(int taskId, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            TaskLogEntry entry = TaskLogEntry.CreateEntryForWorker(taskId, logLevel, logMessageKind, message, details);
            doLog(entry);
        }

        public void LogFromScheduler(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            TaskLogEntry entry = TaskLogEntry.CreateEntryForScheduler(logLevel, logMessageKind, message, details);
            doLog(entry);
        }

        public void LogFromRefreshTask(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            TaskLogEntry entry = TaskLogEntry.CreateEntryForRefreshTask(logLevel, logMessageKind, message, details);
            doLog(entry);
        }

        public void LogFromFlushLogTask(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            TaskLogEntry entry = TaskLogEntry.CreateEntryForFlushLogTask(logLevel, logMessageKind, message, details);
            doLog(entry);
        }

        /// <summary>
        /// Copies and clears under one lock, so an entry logged concurrently lands either in this
        /// batch or in the buffer for the next, never both.
        /// </summary>
        public List<TaskLogEntry> GetAllLogEntries()
        {
            List<TaskLogEntry> result = new List<TaskLogEntry>();
            lock (locker)
            {
                if (internalLogEntries != null)
                {
                    result.AddRange(internalLogEntries.Select(x => { return x.CloneTaskLogEntry(); }));
                    internalLogEntries.Clear();
                }
                
            }

            return result;
        }

        /// <summary>
        /// Clones go to the end of the buffer, after any entries logged since the take; the flush
        /// sorts by timestamp, so their order is restored when written. The caller's list is
        /// cleared.
        /// </summary>
        public void ReenterLogEntries(List<TaskLogEntry> logEntriesToReenter)
        {
            lock (locker)
            {
                internalLogEntries.AddRange(logEntriesToReenter.Select(x => { return x.CloneTaskLogEntry(); }));
                logEntriesToReenter.Clear();
            }
        }
    }
}
