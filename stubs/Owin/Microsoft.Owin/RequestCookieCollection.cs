// Stand-in for OWIN/Katana (not served): the cookies a request brings, those the process's one browser keeps
// (see ResponseCookieCollection); null for a cookie it does not have.

namespace Microsoft.Owin
{
    public class RequestCookieCollection
    {
        public string this[string key] => ResponseCookieCollection.Browser.TryGetValue(key, out var value) ? value : null;
    }
}
