using Pims.Dal.Admin;

namespace Pims
{
    /// <summary>The database-wide settings of a session, as loaded at connect.</summary>
    public class SessionSettings : ISessionSettings
    {
        public ADIntegrationSettings ADIntegration { get; set; } = new ADIntegrationSettings();
    }
}
