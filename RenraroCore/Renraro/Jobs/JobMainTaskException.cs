using System;

namespace Renraro.Jobs
{
    /// <summary>
    /// A failure while the main task handles a job operation; carries the operation id and the log
    /// kind the failure is logged under.
    /// </summary>
    public class JobMainTaskException : Exception
    {
        public JobMainTaskException(int? jobOperationId, LogMessageKind logMessageKind, string message) : base(message)
        {
            JobOperationId = jobOperationId;
            LogMessageKind = logMessageKind;
        }

        public int? JobOperationId { get; }

        public LogMessageKind LogMessageKind { get; }
    }
}
