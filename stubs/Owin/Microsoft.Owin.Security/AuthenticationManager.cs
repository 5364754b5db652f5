// Stand-in for OWIN/Katana (not served): challenges and sign-ins. A signed-in identity stands for its cookie: the
// stand-in keeps it for the process (one browser), by authentication type.
using System.Collections.Concurrent;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Microsoft.Owin.Security
{
    public class AuthenticationManager : IAuthenticationManager
    {
        private static readonly ConcurrentDictionary<string, AuthenticateResult> SignedIn = new ConcurrentDictionary<string, AuthenticateResult>();

        public AuthenticationResponseChallenge AuthenticationResponseChallenge { get; private set; }

        public void Challenge(AuthenticationProperties properties, params string[] authenticationTypes)
        {
            AuthenticationResponseChallenge = new AuthenticationResponseChallenge(authenticationTypes, properties);
        }

        public void SignIn(AuthenticationProperties properties, params ClaimsIdentity[] identities)
        {
            foreach (var identity in identities)
            {
                SignedIn[identity.AuthenticationType] = new AuthenticateResult(identity, properties);
            }
        }

        public Task<AuthenticateResult> AuthenticateAsync(string authenticationType)
        {
            SignedIn.TryGetValue(authenticationType, out var result);
            return Task.FromResult(result);
        }
    }
}
