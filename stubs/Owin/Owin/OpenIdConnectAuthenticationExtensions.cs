// Stand-in for OWIN/Katana (not served): registers the OpenID Connect middleware.
using Microsoft.Owin.Security.OpenIdConnect;

namespace Owin
{
    public static class OpenIdConnectAuthenticationExtensions
    {
        public static IAppBuilder UseOpenIdConnectAuthentication(this IAppBuilder app, OpenIdConnectAuthenticationOptions openIdConnectOptions)
        {
            return app.Use(typeof(OpenIdConnectAuthenticationMiddleware), app, openIdConnectOptions);
        }
    }
}
