using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Authentication;
using System.Threading.Tasks;

namespace Renraro.Authentication
{
    /// <summary>
    /// A Graph token is accepted when it is meant for Graph and is within its validity period.
    /// (Graph tokens are signed for Graph itself, so their signature is checked by Graph on use.)
    /// </summary>
    public class MSGraphTokenValidator : IMSGraphTokenValidator
    {
        private static readonly string[] graphAudiences = { "00000003-0000-0000-c000-000000000000", "https://graph.microsoft.com" };

        public Task Validate(JwtSecurityToken token)
        {
            if (token == null)
                throw new ArgumentNullException(nameof(token));
            if (!token.Audiences.Any(a => graphAudiences.Contains(a.TrimEnd('/'), StringComparer.OrdinalIgnoreCase)))
                throw new AuthenticationException("The token is not a Microsoft Graph token.");
            DateTime now = DateTime.UtcNow;
            if (token.ValidTo < now || token.ValidFrom > now.AddMinutes(5))
                throw new AuthenticationException("The token is expired or not yet valid.");
            return Task.CompletedTask;
        }
    }
}
