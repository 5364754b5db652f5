// Stand-in for the Norrovia host API: the current request context. The stand-in host runs
// add-ins outside a web request, with one context object and the default language as UI language.
using Norrovia.Core.Hosting;

namespace Norrovia
{
    public class Context
    {
        public static HostContext Current { get; set; } = new HostContext();

        public static string GetUiLanguageId()
        {
            return Norrovia.Ecommerce.Services.Languages.GetDefaultLanguageId();
        }
    }
}
