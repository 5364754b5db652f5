// Stand-in for OWIN/Katana (not served): a challenge asked for during a request.

namespace Microsoft.Owin.Security
{
    public class AuthenticationResponseChallenge
    {
        public AuthenticationResponseChallenge(string[] authenticationTypes, AuthenticationProperties properties)
        {
            AuthenticationTypes = authenticationTypes;
            Properties = properties;
        }

        public string[] AuthenticationTypes { get; }

        public AuthenticationProperties Properties { get; }
    }
}
