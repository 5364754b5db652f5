using System;

namespace Renraro.Jobs
{
    /// <summary>
    /// A request to the Application Server (start or stop a job, reload the global settings), queued
    /// in the database until the server has handled it.
    /// </summary>
    public class JobOperation
    {
        public int? Id { get; set; }

        public int? JobId { get; set; }

        public JobOperationType OperationType { get; set; }

        public string CreatedBy { get; set; }

        public DateTime? Created { get; set; }

        public DateTime? Completed { get; set; }

        public string ErrorMessage { get; set; }
    }
}
