// Stand-in for the Norrovia host API: renders a navigation; the host outputs it where this placeholder stands.
using System.Collections.Specialized;
using System.Linq;

namespace Norrovia.Frontend.Navigation
{
    public static class XmlNavigation
    {
        public static string GetNavigationHtml(NameValueCollection settings, NameValueCollection attributes)
        {
            return "<!--@Navigation(" + string.Join(";", settings.AllKeys.Select(key => key + ":" + settings[key])) + ")-->";
        }
    }
}
