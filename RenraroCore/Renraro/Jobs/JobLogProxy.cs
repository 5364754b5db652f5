using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Jobs
{
    /// <summary>
    /// Collects the Application Server's log entries in memory until the maintenance task takes them
    /// to the database. Entries below MasterLogLevel are dropped; every kept entry is also passed to
    /// OnLogEntry.
    /// </summary>
    public class JobLogProxy : IJobLogProxy
    {
        readonly object locker = new object();
        List<JobLogEntry> logEntries = new List<JobLogEntry>();

        public event DoLogEntry OnLogEntry;

        public LogLevel MasterLogLevel { get; set; } = LogLevel.Info;

        public void Log(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            add(JobLogSource.MaintenanceTask, null, logLevel, logMessageKind, message, details);
        }

        public void LogFromMainTask(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            add(JobLogSource.MainTask, null, logLevel, logMessageKind, message, details);
        }

        public void LogFromMaintenanceTask(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            add(JobLogSource.MaintenanceTask, null, logLevel, logMessageKind, message, details);
        }

        public void LogFromWorkerTask(int jobId, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            add(JobLogSource.WorkerTask, jobId, logLevel, logMessageKind, message, details);
        }

        /// <summary>
        /// Takes every collected entry out of the proxy; entries that could not be written are given
        /// back with ReenterLogEntries.
        /// </summary>
        public List<JobLogEntry> GetCloneOfAllLogEntries()
        {
            lock (locker)
            {
                var taken = logEntries;
                logEntries = new List<JobLogEntry>();
                return taken.Select(e => e.CloneJobLogEntry()).ToList();
            }
        }

        public void ReenterLogEntries(List<JobLogEntry> jobLogEntries)
        {
            lock (locker)
            {
                logEntries.InsertRange(0, jobLogEntries);
            }
        }

        void add(JobLogSource source, int? jobId, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            var masterLogLevel = MasterLogLevel;
            if (logLevel == LogLevel.None || masterLogLevel == LogLevel.None || logLevel < masterLogLevel)
            {
                return;
            }

            var entry = new JobLogEntry
            {
                Timestamp = DateTime.UtcNow,
                Source = source,
                JobId = jobId,
                LogLevel = logLevel,
                LogMessageKind = logMessageKind,
                Message = message,
                Details = details
            };

            lock (locker)
            {
                logEntries.Add(entry);
            }

            OnLogEntry?.Invoke(entry, masterLogLevel);
        }
    }
}
