// Stand-in for OWIN/Katana (not served): the request, response and authentication of one request.
using Microsoft.Owin.Security;

namespace Microsoft.Owin
{
    public interface IOwinContext
    {
        IOwinRequest Request { get; }

        IOwinResponse Response { get; }

        IAuthenticationManager Authentication { get; }
    }
}
