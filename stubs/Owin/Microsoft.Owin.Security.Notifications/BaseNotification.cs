// Stand-in for OWIN/Katana (not served): what a notification handler sees, and how it ends the request.
using Microsoft.Owin;

namespace Microsoft.Owin.Security.Notifications
{
    public class BaseNotification<TOptions>
    {
        public BaseNotification(IOwinContext context, TOptions options)
        {
            OwinContext = context;
            Options = options;
        }

        public IOwinContext OwinContext { get; }

        public TOptions Options { get; }

        public IOwinResponse Response => OwinContext.Response;

        public bool HandledResponse { get; private set; }

        public void HandleResponse()
        {
            HandledResponse = true;
        }
    }
}
