using Pims.Dal;
using Renraro.Authentication;
using Renraro;
using Renraro.Model;
using Renraro.Model.AuditLog;

namespace Pims
{
    public partial class SesInfo
    {
        public Renraro.Api.ICache Cache { get; private set; }

        public ISessionSettings Settings { get; private set; }

        public Renraro.Security.IPimsLicense License { get; private set; }

        public ICommonUserInfo CommonUserInfo { get; private set; }

        public IApplicationPermission ApplicationPermission => new ApplicationPermission(CommonUserInfo?.UserInfo?.Roles);

        public AccessValidationResult ValidateAccess()
        {
            if (DAL == null)
                return new AccessValidationResult(true, "The session is not connected.");
            return new AccessValidationResult(false, null);
        }

        /// <summary>
        /// The token's e-mail names the user; only an active directory user is logged on.
        /// </summary>
        public void LogonUserFromToken(string token, UserAccessType accessType, AuditSource source, string location)
        {
            var jwt = new Token(token);
            UserExtended user = DAL.Users?.GetRenraroUserWithEmail(jwt.Email, ActivityState.Active, FromADState.IsFromAD);
            if (user == null)
                throw new PUserDoesNotExistException();
            user.AccessType = accessType;
            UserId = user.Id;
            CommonUserInfo = user;
        }
    }
}
