// Stand-in for OWIN/Katana (not served): state carried through a sign-in round trip.
using System.Collections.Generic;

namespace Microsoft.Owin.Security
{
    public class AuthenticationProperties
    {
        public string RedirectUri { get; set; }

        public IDictionary<string, string> Dictionary { get; } = new Dictionary<string, string>();
    }
}
