// Stand-in for the Web API CORS package (Microsoft.AspNet.WebApi.Cors, not served): the EnableCors
// attribute. A response to a request that carries an Origin header gets the allow headers for the
// origins, headers and methods named ("*" = any).
using System;
using System.Linq;
using System.Net.Http;
using System.Web.Http.Filters;

namespace System.Web.Http.Cors
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public sealed class EnableCorsAttribute : ActionFilterAttribute
    {
        public EnableCorsAttribute(string origins, string headers, string methods)
        {
            Origins = origins;
            Headers = headers;
            Methods = methods;
        }

        public string Origins { get; }
        public string Headers { get; }
        public string Methods { get; }

        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            HttpRequestMessage request = actionExecutedContext.Request;
            HttpResponseMessage response = actionExecutedContext.Response;
            if (response == null || !request.Headers.TryGetValues("Origin", out var values))
            {
                return;
            }
            string origin = values.First();
            bool allowed = Origins == "*" || Origins.Split(',').Select(o => o.Trim()).Contains(origin, StringComparer.OrdinalIgnoreCase);
            if (!allowed)
            {
                return;
            }
            response.Headers.Add("Access-Control-Allow-Origin", Origins == "*" ? "*" : origin);
            response.Headers.Add("Access-Control-Allow-Headers", Headers);
            response.Headers.Add("Access-Control-Allow-Methods", Methods);
        }
    }
}
