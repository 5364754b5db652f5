using Pims.Dal.Admin;

namespace Pims
{
    /// <summary>The database-wide settings a session reads.</summary>
    public interface ISessionSettings
    {
        ADIntegrationSettings ADIntegration { get; }
    }
}
