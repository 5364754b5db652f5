using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace Renraro.Authentication
{
    /// <summary>The identity of a multi-factor token: names the pending sign-in code.</summary>
    public class MultiFactorAuthenticationClaimsIdentity : ClaimsIdentity
    {
        public MultiFactorAuthenticationClaimsIdentity(IEnumerable<Claim> claims) : base(claims, "RenraroMfa")
        {
        }

        public string SignInCodeValidId => Claims.FirstOrDefault(c => c.Type == RenraroClaimTypes.SignInCodeValidId)?.Value;
    }
}
