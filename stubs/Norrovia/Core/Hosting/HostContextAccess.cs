// Stand-in for the Norrovia host API: the current host context under a second name, for add-in
// projects where "Norrovia.Context" names a namespace (see Flavours/README.md).

namespace Norrovia.Core.Hosting
{
    public static class HostContextAccess
    {
        public static HostContext Current => global::Norrovia.Context.Current;
    }
}
