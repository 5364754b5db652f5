namespace Renraro.APIService.Model
{
    /// <summary>A change to a user group (its members or roles).</summary>
    public class APIAuthorizationAuditEntry : APIAuditEntry
    {
        public string PerformedByUserId { get; set; }
        public string GroupId { get; set; }
    }
}
