// Stand-in for the Norrovia host API: the request of the current context (none outside a web request: defaults).
using System.Collections.Specialized;

namespace Norrovia.Core.Hosting
{
    public class HostRequest
    {
        public string RawUrl { get; set; } = "/";

        public System.Uri Url { get; set; } = new System.Uri("http://localhost/");

        public NameValueCollection QueryString { get; } = new NameValueCollection();

        public NameValueCollection Headers { get; } = new NameValueCollection();

        /// <summary>A request value by name (the query string is all the stand-in request has).</summary>
        public string this[string key] => QueryString[key];
    }
}
