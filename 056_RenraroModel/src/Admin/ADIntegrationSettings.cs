/*
 * Directory integration settings: a flag to disable it, a simple-integration flag, and nested
 * Azure AD client, tenant and group-prefix values. Both classes carry their own simple-integration
 * flag.
 */
namespace Renraro.Model.Admin
{
    public class ADIntegrationSettings
    {
        public AzureADSettings AzureAD { get; set; }
        public bool IsADDisabled { get; set; }
        public bool IsSimpleIntegration { get; set; }
    }

    public class AzureADSettings
    {
        public string ClientID { get; set; }
        public string ClientSecret { get; set; }
        public string TenantID { get; set; }
        public string GroupPrefix { get; set; }
        public bool SimpleIntegration { get; set; }
    }
}
