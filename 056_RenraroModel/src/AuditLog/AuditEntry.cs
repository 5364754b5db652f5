/*
 * One audit log record: who acted, on which entity, what action and severity, and when as a UTC
 * offset, plus context details. ContextData starts non-null.
 */
using System;

namespace Renraro.Model.AuditLog
{
    public class AuditEntry
    {
        public long AuditId { get; set; }

        public DateTimeOffset TimestampUtc { get; set; }

        public string PerformerUserId { get; set; }

        public string EntityId { get; set; }

        public AuditActionType ActionType { get; set; }

        public AuditEntityType EntityType { get; set; }

        public AuditSeverity Severity { get; set; }

        public AuditEventContext ContextData { get; set; } = new AuditEventContext();
    }
}
