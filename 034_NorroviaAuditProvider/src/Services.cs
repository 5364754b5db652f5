namespace Norrovia.AuditProvider
{
    /// <summary>
    /// The services of the audit provider, reached as Services.Audit.
    /// </summary>
    public static class Services
    {
        public static AuditService Audit { get; } = new AuditService();
    }
}
