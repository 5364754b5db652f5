// Stand-in for OWIN/Katana (not served): an incoming request.
using System;
using System.Collections.Generic;

namespace Microsoft.Owin
{
    public interface IOwinRequest
    {
        Uri Uri { get; }

        string Method { get; }

        IDictionary<string, string> Form { get; }

        RequestCookieCollection Cookies { get; }
    }
}
