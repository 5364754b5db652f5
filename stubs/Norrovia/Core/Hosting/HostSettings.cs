// Stand-in for the Norrovia host API: settings of the stand-in host. Module access is part of the
// host's licence, which the stand-in host has none of: it grants no module (only the tests' own call
// does). NORROVIA_URL_MAP: "from=to;..." prefixes that outgoing requests are sent to instead, e.g. a
// fixed service address to a local stand-in.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NorroviaTasks.Tests")]

namespace Norrovia.Core.Hosting
{
    public static class HostSettings
    {
        private static readonly HashSet<string> GrantedModules = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static bool HasModule(string module)
        {
            lock (GrantedModules)
            {
                return GrantedModules.Contains(module);
            }
        }

        /// <summary>For the tests: the modules granted from now on (none when empty).</summary>
        internal static void GrantModules(params string[] modules)
        {
            lock (GrantedModules)
            {
                GrantedModules.Clear();
                GrantedModules.UnionWith(modules);
            }
        }

        public static string MapUrl(string url)
        {
            foreach (string pair in (System.Environment.GetEnvironmentVariable("NORROVIA_URL_MAP") ?? string.Empty).Split(';'))
            {
                int split = pair.IndexOf('=');
                if (split > 0 && url.StartsWith(pair.Substring(0, split), StringComparison.OrdinalIgnoreCase))
                {
                    return pair.Substring(split + 1) + url.Substring(split);
                }
            }

            return url;
        }
    }
}
