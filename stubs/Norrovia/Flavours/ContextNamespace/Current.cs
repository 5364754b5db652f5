// Stand-in for the Norrovia host API (namespace flavour, see ../README.md): Context.Current as
// namespace Norrovia.Context with class Current, handing on to the host context.
using Norrovia.Core.Hosting;

namespace Norrovia.Context
{
    public static class Current
    {
        public static HostServer Server => global::Norrovia.Core.Hosting.HostContextAccess.Current.Server;
    }
}
