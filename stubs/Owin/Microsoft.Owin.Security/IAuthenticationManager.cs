// Stand-in for OWIN/Katana (not served): challenges, sign-ins and their lookup.
using System.Security.Claims;
using System.Threading.Tasks;

namespace Microsoft.Owin.Security
{
    public interface IAuthenticationManager
    {
        AuthenticationResponseChallenge AuthenticationResponseChallenge { get; }

        void Challenge(AuthenticationProperties properties, params string[] authenticationTypes);

        void SignIn(AuthenticationProperties properties, params ClaimsIdentity[] identities);

        Task<AuthenticateResult> AuthenticateAsync(string authenticationType);
    }
}
