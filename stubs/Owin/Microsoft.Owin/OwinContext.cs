// Stand-in for OWIN/Katana (not served): the context of one request.
using Microsoft.Owin.Security;

namespace Microsoft.Owin
{
    public class OwinContext : IOwinContext
    {
        public OwinContext(IOwinRequest request)
        {
            Request = request;
            Response = new OwinResponse();
            Authentication = new AuthenticationManager();
        }

        public IOwinRequest Request { get; }

        public IOwinResponse Response { get; }

        public IAuthenticationManager Authentication { get; }
    }
}
