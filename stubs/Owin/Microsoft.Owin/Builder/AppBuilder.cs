// Stand-in for OWIN/Katana (not served): the pipeline: middleware types are created with their arguments and run in order
// for each request the host hands to Invoke.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Owin;

namespace Microsoft.Owin.Builder
{
    public class AppBuilder : IAppBuilder
    {
        private readonly List<OwinMiddleware> middlewares = new List<OwinMiddleware>();

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public IAppBuilder Use(object middleware, params object[] args)
        {
            var type = (Type)middleware;
            var arguments = new object[args.Length + 1];
            Array.Copy(args, 0, arguments, 1, args.Length);
            middlewares.Add((OwinMiddleware)Activator.CreateInstance(type, arguments));
            return this;
        }

        public async Task Invoke(IOwinContext context)
        {
            foreach (var middleware in middlewares)
            {
                if (await middleware.Invoke(context))
                {
                    return;
                }
            }
        }
    }
}
