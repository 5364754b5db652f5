using Renraro.Model;

namespace Pims.Dal.Admin
{
    /// <summary>
    /// Directory (Azure AD) integration and multi-factor sign-in settings of the database.
    /// </summary>
    public class ADIntegrationSettings : ISettings
    {
        public AzureADSettings AzureAD { get; set; }
        public MultiFactorAuthenticationSettings MultiFactorAuthentication { get; set; }

        /// <summary>True when no directory is configured and active.</summary>
        public bool IsADDisabled => AzureAD == null || !AzureAD.Active;

        public void Validate()
        {
        }

        public void PatchValues(ISettings existingValues)
        {
            ADIntegrationSettings existing = existingValues as ADIntegrationSettings;
            AzureAD ??= existing?.AzureAD;
            MultiFactorAuthentication ??= existing?.MultiFactorAuthentication;
        }
    }
}
