// Stand-in for OWIN/Katana (not served): the cookies a response sets or deletes. A cookie set stands for the
// browser's: the stand-in keeps it for the process (one browser), by name; paths are not modelled.
using System.Collections.Concurrent;

namespace Microsoft.Owin
{
    public class ResponseCookieCollection
    {
        internal static readonly ConcurrentDictionary<string, string> Browser = new ConcurrentDictionary<string, string>();

        public void Append(string key, string value)
        {
            Browser[key] = value;
        }

        public void Delete(string key, CookieOptions options)
        {
            Browser.TryRemove(key, out _);
        }
    }
}
