using System;

namespace Renraro.Scheduling
{
    /// <summary>
    /// One line of the scheduler's log (table TaskLog).
    /// </summary>
    public class TaskLogEntry
    {
        public long? Id { get; set; }
        public DateTime Timestamp { get; set; }
        public TaskLogSource Source { get; set; }
        public int? TaskId { get; set; }
        public LogLevel LogLevel { get; set; }
        public LogMessageKind LogMessageKind { get; set; }
        public string Message { get; set; }
        public string Details { get; set; }

        static TaskLogEntry create(TaskLogSource source, int? taskId, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            return new TaskLogEntry
            {
                Timestamp = TaskHelper.GetUtcNow(),
                Source = source,
                TaskId = taskId,
                LogLevel = logLevel,
                LogMessageKind = logMessageKind,
                Message = message,
                Details = details
            };
        }

        public static TaskLogEntry CreateEntryForWorker(int taskId, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            return create(TaskLogSource.Worker, taskId, logLevel, logMessageKind, message, details);
        }

        public static TaskLogEntry CreateEntryForScheduler(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            return create(TaskLogSource.Scheduler, null, logLevel, logMessageKind, message, details);
        }

        public static TaskLogEntry CreateEntryForRefreshTask(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            return create(TaskLogSource.RefreshTask, null, logLevel, logMessageKind, message, details);
        }

        public static TaskLogEntry CreateEntryForFlushLogTask(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            return create(TaskLogSource.FlushLogTask, null, logLevel, logMessageKind, message, details);
        }

        public TaskLogEntry CloneTaskLogEntry()
        {
            return (TaskLogEntry)MemberwiseClone();
        }
    }
}
