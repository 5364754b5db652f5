using System;
using System.Xml.Linq;

namespace Pims.Dal.ActionsQueue
{
    /// <summary>
    /// An action queued by an event (table ActionsExecutionQueue): which action, the event's
    /// values (XML with Previous/New/Coalesced rows), its batch and its execution status.
    /// </summary>
    public class ActionsExecutionQueue
    {
        public int Id { get; set; }
        public int ActionId { get; set; }
        public XDocument ActionInput { get; set; }
        public Guid? BatchId { get; set; }
        public string CreatedBy { get; set; }
        public DateTime Created { get; set; }
        public ActionsQueueExecutionStatus Status { get; set; }
        public int? InstanceId { get; set; }
    }
}
