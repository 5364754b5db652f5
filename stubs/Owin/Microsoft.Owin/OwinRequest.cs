// Stand-in for OWIN/Katana (not served): an incoming request (URL, method, posted form fields).
using System;
using System.Collections.Generic;

namespace Microsoft.Owin
{
    public class OwinRequest : IOwinRequest
    {
        public OwinRequest(Uri uri, string method, IDictionary<string, string> form)
        {
            Uri = uri;
            Method = method;
            Form = form ?? new Dictionary<string, string>();
        }

        public Uri Uri { get; }

        public string Method { get; }

        public IDictionary<string, string> Form { get; }

        public RequestCookieCollection Cookies { get; } = new RequestCookieCollection();
    }
}
