namespace Renraro.APIService.Model
{
    /// <summary>A change to a user (by an administrator or the system).</summary>
    public class APIUserManagementAuditEntry : APIAuditEntry
    {
        public string PerformedByUserId { get; set; }
        public string UserId { get; set; }
    }
}
