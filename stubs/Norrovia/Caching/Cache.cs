// Stand-in for the Norrovia host API: the host cache, in memory; a value expires when one of its files changes.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;

namespace Norrovia.Caching
{
    public class Cache
    {
        private readonly ConcurrentDictionary<string, Tuple<object, CacheItemPolicy, DateTime>> items = new ConcurrentDictionary<string, Tuple<object, CacheItemPolicy, DateTime>>();

        public static Cache Current { get; } = new Cache();

        public bool TryGet<T>(string key, out T value)
        {
            value = default(T);
            if (!items.TryGetValue(key, out var item))
            {
                return false;
            }

            if (item.Item2?.FileDependencies != null && item.Item2.FileDependencies.Any(file => !File.Exists(file) || File.GetLastWriteTimeUtc(file) > item.Item3))
            {
                items.TryRemove(key, out item);
                return false;
            }

            value = (T)item.Item1;
            return true;
        }

        public void Set(string key, object value, CacheItemPolicy policy)
        {
            items[key] = Tuple.Create(value, policy, DateTime.UtcNow);
        }
    }
}
