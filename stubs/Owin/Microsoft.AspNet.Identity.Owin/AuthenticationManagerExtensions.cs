// Stand-in for OWIN/Katana (not served): reads the identity an external sign-in left behind.
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNet.Identity;
using Microsoft.Owin.Security;

namespace Microsoft.AspNet.Identity.Owin
{
    public static class AuthenticationManagerExtensions
    {
        public const string ExternalCookie = "ExternalCookie";

        public static ExternalLoginInfo GetExternalLoginInfo(this IAuthenticationManager manager)
        {
            var identity = manager.GetExternalIdentityAsync(ExternalCookie).Result;
            var idClaim = identity?.FindFirst(ClaimTypes.NameIdentifier);
            if (idClaim == null)
            {
                return null;
            }

            return new ExternalLoginInfo
            {
                ExternalIdentity = identity,
                Login = new UserLoginInfo(idClaim.Issuer, idClaim.Value),
                DefaultUserName = identity.Name?.Replace(" ", string.Empty),
                Email = identity.FindFirst(ClaimTypes.Email)?.Value
            };
        }

        public static async Task<ClaimsIdentity> GetExternalIdentityAsync(this IAuthenticationManager manager, string externalAuthenticationType)
        {
            var result = await manager.AuthenticateAsync(externalAuthenticationType);
            return result?.Identity;
        }
    }
}
