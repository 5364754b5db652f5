using System;

namespace Pims.Dal.ActionsQueue
{
    /// <summary>A running actions queue (table ActionsExecutionInstance) and its alive marker.</summary>
    public class ActionsExecutionInstance
    {
        public int Id { get; set; }
        public ActionsExecutionInstanceStatus Status { get; set; }
        public DateTime Created { get; set; }
        public DateTime LastAlive { get; set; }
    }
}
