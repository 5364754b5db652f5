/*
 * Three audit severity levels, numbered 0, 1 and 2 in rising order.
 */
namespace Renraro.Model.AuditLog
{
    public enum AuditSeverity
    {
        Info = 0,
        Warning = 1,
        Critical = 2
    }
}
