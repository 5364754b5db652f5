// Stand-in for the Norrovia host API: the request context the host hands to add-ins (session, server, request).

namespace Norrovia.Core.Hosting
{
    public class HostContext
    {
        public HostSession Session { get; } = new HostSession();

        public HostServer Server { get; } = new HostServer();

        public HostRequest Request { get; set; } = new HostRequest();
    }
}
