using System;
using Renraro.Model.AuditLog;

namespace Renraro.APIService.Model
{
    /// <summary>An audit-log entry as the API returns it.</summary>
    public abstract class APIAuditEntry
    {
        public string Event { get; set; }
        public DateTimeOffset TimestampUtc { get; set; }
        public AuditSource Interface { get; set; }
        public string Source { get; set; }
        public string UserAgent { get; set; }
        public string SessionId { get; set; }
    }
}
