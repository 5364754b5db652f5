// Stand-in for the Norrovia host API: settings of the stand-in host, from environment variables
// (NORROVIA_MODULES: comma-separated installed modules; NORROVIA_URL_MAP: "from=to;..." prefixes
// that outgoing requests are sent to instead, e.g. a fixed service address to a local stand-in).
using System;
using System.Linq;

namespace Norrovia.Core.Hosting
{
    public static class HostSettings
    {
        public static bool HasModule(string module)
        {
            return (System.Environment.GetEnvironmentVariable("NORROVIA_MODULES") ?? string.Empty)
                .Split(',').Any(m => m.Trim().Equals(module, StringComparison.OrdinalIgnoreCase));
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
