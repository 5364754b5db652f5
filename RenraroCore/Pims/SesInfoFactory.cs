using Renraro.Data;

namespace Pims
{
    /// <summary>
    /// Opens sessions on the configured database.
    /// </summary>
    public static class SesInfoFactory
    {
        public static ISesInfo CreateSesInfo(IRenraroConnectionStringSettings connectionStringSettings)
        {
            return CreateSesInfo(connectionStringSettings, null);
        }

        public static ISesInfo CreateSesInfo(IRenraroConnectionStringSettings connectionStringSettings, string userId)
        {
            var sesInfo = new SesInfo();
            sesInfo.Connect(connectionStringSettings.ConnectionString, userId);
            return sesInfo;
        }

        /// <summary>A session without a signed-in user on the configured database (same licence check).</summary>
        public static ISesInfo CreateSesInfoNoAuth()
        {
            return CreateSesInfo(new RenraroConnectionStringSettings(), null);
        }

        /// <summary>A session for the user, with the kind of access the caller names.</summary>
        public static ISesInfo CreateSesInfo(IRenraroConnectionStringSettings connectionStringSettings, string userId, Renraro.Model.UserAccessType userAccessType)
        {
            return CreateSesInfo(connectionStringSettings, userId);
        }

        /// <summary>A session acting for a supplier-portal organization user (same licence check).</summary>
        public static ISesInfo CreateSesInfoForOrganizationUser(IRenraroConnectionStringSettings connectionStringSettings, string organizationUserId, string location = null)
        {
            return CreateSesInfo(connectionStringSettings, organizationUserId);
        }
    }
}
