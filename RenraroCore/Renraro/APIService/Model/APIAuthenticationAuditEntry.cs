namespace Renraro.APIService.Model
{
    /// <summary>A sign-in or sign-out of a user.</summary>
    public class APIAuthenticationAuditEntry : APIAuditEntry
    {
        public string UserId { get; set; }
    }
}
