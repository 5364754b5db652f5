// Stand-in for the Norrovia host API: the visitor's data-processing consents (none given outside a web request).

namespace Norrovia.DataProcessing
{
    public class ConsentManager
    {
        public static ConsentManager Current { get; } = new ConsentManager();
    }
}
