using System;

namespace Pims.Dal.ActionsQueue
{
    /// <summary>One line of the actions queue's log (table ActionsExecutionQueueLog).</summary>
    public class ActionsExecutionQueueLog
    {
        public ActionsExecutionQueueLog()
        {
        }

        public ActionsExecutionQueueLog(LogSource source, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details, int? actionsExecutionQueueId)
        {
            Timestamp = DateTime.UtcNow;
            Source = source;
            LogLevel = logLevel;
            LogMessageKind = logMessageKind;
            Message = message;
            Details = details;
            ActionsExecutionQueueId = actionsExecutionQueueId;
        }

        public long? Id { get; set; }
        public DateTime Timestamp { get; set; }
        public LogSource Source { get; set; }
        public LogLevel LogLevel { get; set; }
        public LogMessageKind LogMessageKind { get; set; }
        public string Message { get; set; }
        public string Details { get; set; }
        public int? ActionsExecutionQueueId { get; set; }

        public ActionsExecutionQueueLog Clone()
        {
            return (ActionsExecutionQueueLog)MemberwiseClone();
        }
    }
}
