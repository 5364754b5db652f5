// Stand-in for OWIN/Katana (not served): the OWIN context of an ASP.NET request (made on first use and kept
// with the request).
using System.Collections.Generic;
using System.Linq;
using Microsoft.Owin;

namespace System.Web
{
    public static class HttpContextExtensions
    {
        private const string OwinContextKey = "owin.Environment";

        public static IOwinContext GetOwinContext(this HttpContext context)
        {
            if (!(context.Items[OwinContextKey] is IOwinContext owinContext))
            {
                var form = context.Request.Form.AllKeys.Where(key => key != null).ToDictionary(key => key, key => context.Request.Form[key]);
                owinContext = new OwinContext(new OwinRequest(context.Request.Url, context.Request.HttpMethod, form));
                context.Items[OwinContextKey] = owinContext;
            }

            return owinContext;
        }
    }
}
