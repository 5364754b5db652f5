// Stand-in for the Norrovia host API: base of the external (OAuth/OpenID) login providers the host
// registers at start-up and calls on a login request and on the provider's callback.
using System.IO;
using System.Net.Http;
using Microsoft.Owin.Security.OpenIdConnect;
using Norrovia.Security.UserManagement.ExternalAuthentication;
using Owin;

namespace Norrovia.Content.Social.Adapters.ExternalAuthentication
{
    public abstract class LoginProvider
    {
        public int ProviderID { get; set; }

        public string Name { get; set; }

        public string RedirectUrl { get; set; }

        public string NewUserGroups { get; set; }

        public virtual bool CreateLocalAccountWithoutPage { get; set; }

        public abstract void RegisterProvider(IAppBuilder app);

        public abstract void Login();

        public abstract ExternalLoginResult GetLoginResult();

        public virtual void RenderAdditionalContent(TextWriter output)
        {
        }

        /// <summary>
        /// The handler for calls to the provider's server. A server certificate the system does not trust is
        /// accepted when its thumbprint is the one NORROVIA_TRUSTED_CERT names (a local identity server).
        /// </summary>
        protected HttpMessageHandler ResolveHttpMessageHandler(OpenIdConnectAuthenticationOptions options)
        {
            if (options.BackchannelHttpHandler != null)
            {
                return options.BackchannelHttpHandler;
            }

            string trusted = System.Environment.GetEnvironmentVariable("NORROVIA_TRUSTED_CERT");
            return new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
                    errors == System.Net.Security.SslPolicyErrors.None || (!string.IsNullOrEmpty(trusted) && string.Equals(certificate.Thumbprint, trusted, System.StringComparison.OrdinalIgnoreCase))
            };
        }
    }
}
