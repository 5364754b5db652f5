/*
 * Optional context for an audit entry: source, location, user agent, correlation and session ids,
 * and free notes.
 */
namespace Renraro.Model.AuditLog
{
    public class AuditEventContext
    {
        public AuditSource Source { get; set; }

        public string Location { get; set; }

        public string UserAgent { get; set; }

        public string CorrelationId { get; set; }

        public string SessionId { get; set; }

        public string Notes { get; set; }
    }
}
