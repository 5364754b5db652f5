using System;
using System.Web;
using System.Web.Caching;

namespace ImageStoreNET.Classes.Util
{
    /// <summary>
    /// The image store's entries in the ASP.NET cache.
    /// </summary>
    public static class CacheUtil
    {
        public static object GetFromCache(string key)
        {
            return HttpRuntime.Cache[key];
        }

        public static void AddToCache(string key, object value, CacheDependency dependency, DateTime absoluteExpiration, TimeSpan slidingExpiration, CacheItemPriority priority, CacheItemRemovedCallback onRemoved)
        {
            HttpRuntime.Cache.Insert(key, value, dependency, absoluteExpiration, slidingExpiration == TimeSpan.Zero ? Cache.NoSlidingExpiration : slidingExpiration, priority, onRemoved);
        }

        public static void RemoveFromCache(string key)
        {
            HttpRuntime.Cache.Remove(key);
        }
    }
}
