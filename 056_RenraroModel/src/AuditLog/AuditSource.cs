/*
 * Where an audit entry comes from, numbered 0 to 6; Unknown is 0, which is also the enum's default
 * value.
 */
namespace Renraro.Model.AuditLog
{
    public enum AuditSource
    {
        Unknown = 0,
        WindowsClient = 1,
        WebClient = 2,
        RenraroApi = 3,
        System = 4,
        Service = 5,
        JobSendingEmail = 6
    }
}
