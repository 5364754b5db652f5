// Stand-in for OWIN/Katana (not served): an identity found for an authentication type.
using System.Security.Claims;

namespace Microsoft.Owin.Security
{
    public class AuthenticateResult
    {
        public AuthenticateResult(ClaimsIdentity identity, AuthenticationProperties properties)
        {
            Identity = identity;
            Properties = properties;
        }

        public ClaimsIdentity Identity { get; }

        public AuthenticationProperties Properties { get; }
    }
}
