namespace Pims
{
    /// <summary>
    /// A session on the Renraro database: its connection and data access.
    /// </summary>
    public interface ISesInfo
    {
        string ConnectionString { get; }

        Dal.DAL DAL { get; }

        /// <summary>Cached definitions and settings of the database.</summary>
        Renraro.Api.ICache Cache { get; }

        ISessionSettings Settings { get; }

        Renraro.Security.IPimsLicense License { get; }

        /// <summary>The application functions the logged-on user may use.</summary>
        IApplicationPermission ApplicationPermission { get; }

        /// <summary>The logged-on user (null before a logon).</summary>
        Renraro.Model.ICommonUserInfo CommonUserInfo { get; }

        /// <summary>Whether the logged-on user may use the session.</summary>
        AccessValidationResult ValidateAccess();

        /// <summary>Logs on the directory user the access token names.</summary>
        void LogonUserFromToken(string token, Renraro.Model.UserAccessType accessType, Renraro.Model.AuditLog.AuditSource source, string location);
    }
}
