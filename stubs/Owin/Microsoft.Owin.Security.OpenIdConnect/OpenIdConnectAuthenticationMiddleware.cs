// Stand-in for OWIN/Katana (not served): the OpenID Connect client. A challenge for its type becomes a redirect to
// the authorization endpoint (from the metadata document); a posted callback (id_token or error) is
// checked (state, nonce, signature, issuer, audience, lifetime) and signed in, or reported to
// Notifications.AuthenticationFailed.
using System;
using System.Collections.Concurrent;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;
using Owin;

namespace Microsoft.Owin.Security.OpenIdConnect
{
    public class OpenIdConnectAuthenticationMiddleware : Microsoft.Owin.OwinMiddleware
    {
        private static readonly ConcurrentDictionary<string, Tuple<string, Microsoft.Owin.Security.AuthenticationProperties>> Pending = new ConcurrentDictionary<string, Tuple<string, Microsoft.Owin.Security.AuthenticationProperties>>();

        private readonly OpenIdConnectAuthenticationOptions options;

        public OpenIdConnectAuthenticationMiddleware(object next, IAppBuilder app, OpenIdConnectAuthenticationOptions options)
        {
            this.options = options;
        }

        public override async Task<bool> Invoke(Microsoft.Owin.IOwinContext context)
        {
            var form = context.Request.Form;
            if (string.Equals(context.Request.Method, "POST", StringComparison.OrdinalIgnoreCase) && form.ContainsKey("state") && (form.ContainsKey("id_token") || form.ContainsKey("error")))
            {
                var message = new OpenIdConnectMessage(form.ToDictionary(pair => pair.Key, pair => new[] { pair.Value }));
                if (Pending.TryRemove(message.State ?? string.Empty, out var pending))
                {
                    await HandleCallback(context, message, pending.Item1, pending.Item2);
                    return true;
                }
            }

            var challenge = context.Authentication.AuthenticationResponseChallenge;
            if (challenge != null && challenge.AuthenticationTypes.Contains(options.AuthenticationType))
            {
                var configuration = await options.ConfigurationManager.GetConfigurationAsync(CancellationToken.None);
                string state = Guid.NewGuid().ToString("N");
                string nonce = Guid.NewGuid().ToString("N");
                Pending[state] = Tuple.Create(nonce, challenge.Properties);
                var request = new OpenIdConnectMessage
                {
                    IssuerAddress = configuration.AuthorizationEndpoint,
                    ClientId = options.ClientId,
                    RedirectUri = options.RedirectUri,
                    ResponseType = options.ResponseType,
                    ResponseMode = "form_post",
                    Scope = options.Scope,
                    State = state,
                    Nonce = nonce
                };
                context.Response.Redirect(request.CreateAuthenticationRequestUrl());
            }

            return false;
        }

        private async Task HandleCallback(Microsoft.Owin.IOwinContext context, OpenIdConnectMessage message, string nonce, Microsoft.Owin.Security.AuthenticationProperties properties)
        {
            try
            {
                if (!string.IsNullOrEmpty(message.Error))
                {
                    throw new OpenIdConnectProtocolException(message.Error + ": " + message.ErrorDescription);
                }

                var configuration = await options.ConfigurationManager.GetConfigurationAsync(CancellationToken.None);
                var parameters = options.TokenValidationParameters.Clone();
                parameters.ValidIssuer = configuration.Issuer;
                parameters.IssuerSigningKeys = configuration.SigningKeys;
                var principal = new JwtSecurityTokenHandler().ValidateToken(message.IdToken, parameters, out var token);
                if (!string.Equals(((JwtSecurityToken)token).Payload.Nonce, nonce, StringComparison.Ordinal))
                {
                    throw new OpenIdConnectProtocolInvalidNonceException("The nonce of the id_token does not match the request.");
                }

                var identity = (ClaimsIdentity)principal.Identity;
                var signedIn = new ClaimsIdentity(identity.Claims, options.SignInAsAuthenticationType ?? identity.AuthenticationType, identity.NameClaimType, identity.RoleClaimType);
                context.Authentication.SignIn(properties, signedIn);
                context.Response.Redirect(properties?.RedirectUri ?? "/");
            }
            catch (Exception ex)
            {
                var notification = new Microsoft.Owin.Security.Notifications.AuthenticationFailedNotification<OpenIdConnectMessage, OpenIdConnectAuthenticationOptions>(context, options)
                {
                    ProtocolMessage = message,
                    Exception = ex
                };
                await options.Notifications.AuthenticationFailed(notification);
                if (!notification.HandledResponse)
                {
                    throw;
                }
            }
        }
    }
}
