/*
 * Declares how tightly Active Directory is integrated and the contract for logging a user in from
 * a token.
 */
using Renraro.Model;
using Renraro.Model.AuditLog;

namespace Renraro.Logic.ActiveDirectory
{
    public enum ADIntegrationType
    {
        SimpleIntegration = 0,
        AdvancedIntegration = 1
    }

    public interface IADTokenValidator
    {
        ICommonUserInfo LoginUserFromToken(string token, AuditSource source, string location, UserAccessType userAccessType = UserAccessType.Read);
    }
}
