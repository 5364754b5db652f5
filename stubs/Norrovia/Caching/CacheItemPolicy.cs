// Stand-in for the Norrovia host API: when a cached value expires (on a change of its files).

namespace Norrovia.Caching
{
    public class CacheItemPolicy
    {
        public string[] FileDependencies { get; set; }
    }
}
