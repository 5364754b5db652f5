// Stand-in for OWIN/Katana (not served): settings of an OpenID Connect client.
using System;
using System.Net.Http;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin.Security;

namespace Microsoft.Owin.Security.OpenIdConnect
{
    public class OpenIdConnectAuthenticationOptions : AuthenticationOptions
    {
        public OpenIdConnectAuthenticationOptions(string authenticationType)
            : base(authenticationType)
        {
        }

        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public string Authority { get; set; }

        public string MetadataAddress { get; set; }

        public string RedirectUri { get; set; }

        public string ResponseType { get; set; } = "code id_token";

        public string Scope { get; set; } = "openid profile";

        public bool UseTokenLifetime { get; set; } = true;

        public string SignInAsAuthenticationType { get; set; }

        public TimeSpan BackchannelTimeout { get; set; } = TimeSpan.FromMinutes(1);

        public HttpMessageHandler BackchannelHttpHandler { get; set; }

        public TokenValidationParameters TokenValidationParameters { get; set; } = new TokenValidationParameters();

        public IConfigurationManager<OpenIdConnectConfiguration> ConfigurationManager { get; set; }

        public OpenIdConnectAuthenticationNotifications Notifications { get; set; } = new OpenIdConnectAuthenticationNotifications();
    }
}
