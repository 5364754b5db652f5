// Stand-in for an OpenID Connect identity server on https://127.0.0.1:<port>/oauth2/default: serves the
// discovery document and signing keys, shows a sign-in form for /v1/authorize, checks the client and the
// user's password, and answers with a form_post of an RS256 id_token (sub, name, email, preferred_username,
// phone_number, groups when the "groups" scope is asked, nonce) or of an error.
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;

namespace OpenIdServer
{
    public sealed class OpenIdStandInServer : IAsyncDisposable
    {
        private const string BasePath = "/oauth2/default";

        private readonly string clientId;
        private readonly List<OpenIdUser> users;
        private readonly RSA signingKey = RSA.Create(2048);
        private readonly string keyId = Guid.NewGuid().ToString("N");
        private WebApplication app;

        public OpenIdStandInServer(string clientId, IEnumerable<OpenIdUser> users)
        {
            this.clientId = clientId;
            this.users = users.ToList();
        }

        /// <summary>The authorization server URL (issuer), e.g. https://127.0.0.1:5001/oauth2/default/.</summary>
        public string Authority { get; private set; }

        public X509Certificate2 Certificate { get; private set; }

        public async Task StartAsync()
        {
            Certificate = CreateCertificate();
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, 0, listen => listen.UseHttps(Certificate)));
            app = builder.Build();
            app.MapGet(BasePath + "/.well-known/openid-configuration", (HttpContext context) => Results.Json(new Dictionary<string, object>
            {
                ["issuer"] = Issuer,
                ["authorization_endpoint"] = Issuer + "/v1/authorize",
                ["token_endpoint"] = Issuer + "/v1/token",
                ["jwks_uri"] = Issuer + "/v1/keys",
                ["response_types_supported"] = new[] { "code id_token", "id_token" },
                ["response_modes_supported"] = new[] { "form_post" },
                ["subject_types_supported"] = new[] { "public" },
                ["id_token_signing_alg_values_supported"] = new[] { "RS256" }
            }));
            app.MapGet(BasePath + "/v1/keys", () =>
            {
                var parameters = signingKey.ExportParameters(false);
                return Results.Json(new { keys = new[] { new { kty = "RSA", use = "sig", alg = "RS256", kid = keyId, n = Base64UrlEncoder.Encode(parameters.Modulus), e = Base64UrlEncoder.Encode(parameters.Exponent) } } });
            });
            app.MapGet(BasePath + "/v1/authorize", (HttpContext context) => Html(SignInForm(context.Request.Query.ToDictionary(pair => pair.Key, pair => pair.Value.ToString()))));
            app.MapPost(BasePath + "/v1/authorize", async (HttpContext context) =>
            {
                var form = await context.Request.ReadFormAsync();
                return Html(Authorize(form.ToDictionary(pair => pair.Key, pair => pair.Value.ToString())));
            });
            await app.StartAsync();
            var address = new Uri(app.Urls.First());
            Authority = "https://127.0.0.1:" + address.Port + BasePath + "/";
        }

        public async ValueTask DisposeAsync()
        {
            if (app != null)
            {
                await app.DisposeAsync();
            }
        }

        private string Issuer => Authority.TrimEnd('/');

        private static IResult Html(string html)
        {
            return Results.Content(html, "text/html; charset=utf-8");
        }

        private static string SignInForm(IDictionary<string, string> request)
        {
            var html = new StringBuilder("<html><body><form method=\"post\">");
            foreach (var pair in request)
            {
                html.Append(Hidden(pair.Key, pair.Value));
            }

            html.Append("<input name=\"username\"/><input name=\"password\" type=\"password\"/><button>Sign in</button></form></body></html>");
            return html.ToString();
        }

        private string Authorize(IDictionary<string, string> request)
        {
            request.TryGetValue("redirect_uri", out var redirectUri);
            request.TryGetValue("state", out var state);
            var answer = new Dictionary<string, string> { ["state"] = state };
            request.TryGetValue("username", out var userName);
            request.TryGetValue("password", out var password);
            var user = users.FirstOrDefault(candidate => string.Equals(candidate.UserName, userName, StringComparison.OrdinalIgnoreCase) && candidate.Password == password);
            if (!string.Equals(request.TryGetValue("client_id", out var client) ? client : null, clientId, StringComparison.Ordinal))
            {
                answer["error"] = "invalid_client";
                answer["error_description"] = "The client is not known to this authorization server.";
            }
            else if (user == null)
            {
                answer["error"] = "access_denied";
                answer["error_description"] = "The user name or password is wrong.";
            }
            else
            {
                answer["id_token"] = CreateIdToken(user, request);
                answer["code"] = Guid.NewGuid().ToString("N");
            }

            var html = new StringBuilder("<html><body onload=\"document.forms[0].submit()\"><form method=\"post\" action=\"" + WebUtility.HtmlEncode(redirectUri) + "\">");
            foreach (var pair in answer)
            {
                html.Append(Hidden(pair.Key, pair.Value));
            }

            return html.Append("</form></body></html>").ToString();
        }

        private string CreateIdToken(OpenIdUser user, IDictionary<string, string> request)
        {
            var claims = new List<Claim>
            {
                new Claim("sub", user.UserName),
                new Claim("name", user.Name ?? user.UserName),
                new Claim("email", user.Email ?? string.Empty),
                new Claim("preferred_username", user.UserName),
                new Claim("phone_number", user.Phone ?? string.Empty),
                new Claim("nonce", request.TryGetValue("nonce", out var nonce) ? nonce : string.Empty)
            };
            string scope = request.TryGetValue("scope", out var scopes) ? scopes : string.Empty;
            if (scope.Split(' ').Contains("groups"))
            {
                claims.AddRange(user.Groups.Select(group => new Claim("groups", group)));
            }

            var key = new RsaSecurityKey(signingKey) { KeyId = keyId };
            var token = new JwtSecurityToken(Issuer, clientId, claims, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(10), new SigningCredentials(key, SecurityAlgorithms.RsaSha256));
            return new JwtSecurityTokenHandler().WriteToken(token);
        }

        private static string Hidden(string name, string value)
        {
            return "<input type=\"hidden\" name=\"" + WebUtility.HtmlEncode(name) + "\" value=\"" + WebUtility.HtmlEncode(value) + "\"/>";
        }

        private static X509Certificate2 CreateCertificate()
        {
            using (var rsa = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=127.0.0.1", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var names = new SubjectAlternativeNameBuilder();
                names.AddIpAddress(IPAddress.Loopback);
                request.CertificateExtensions.Add(names.Build());
                using (var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1)))
                {
                    return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
                }
            }
        }
    }
}
