using System;

namespace Renraro.Jobs
{
    /// <summary>
    /// One line of the Application Server's log; JobId is set when a worker wrote it for a job.
    /// </summary>
    public class JobLogEntry
    {
        public DateTime Timestamp { get; set; }

        public JobLogSource Source { get; set; }

        public int? JobId { get; set; }

        public LogLevel LogLevel { get; set; }

        public LogMessageKind LogMessageKind { get; set; }

        public string Message { get; set; }

        public string Details { get; set; }

        public JobLogEntry CloneJobLogEntry()
        {
            return (JobLogEntry)MemberwiseClone();
        }
    }
}
