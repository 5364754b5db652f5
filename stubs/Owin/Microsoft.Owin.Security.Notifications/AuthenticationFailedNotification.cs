// Stand-in for OWIN/Katana (not served): a sign-in callback that failed.
using System;
using Microsoft.Owin;

namespace Microsoft.Owin.Security.Notifications
{
    public class AuthenticationFailedNotification<TMessage, TOptions> : BaseNotification<TOptions>
    {
        public AuthenticationFailedNotification(IOwinContext context, TOptions options)
            : base(context, options)
        {
        }

        public TMessage ProtocolMessage { get; set; }

        public Exception Exception { get; set; }
    }
}
