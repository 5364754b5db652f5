using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Text;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using Microsoft.IdentityModel.Tokens;
using Pims.Dal.Settings;
using Renraro.Authentication;
using Renraro.Data;
using Renraro.Model;

namespace Pims.Web.Authentication
{
    /// <summary>
    /// Lets a request through only with a valid bearer token issued by this system (HMAC-SHA256,
    /// signed with the API secret: app setting Renraro:SecretKey, else the stored ClientApiSecret)
    /// whose kind fits the route's RenraroJwtType; anything else is answered 401. The accepted
    /// token becomes the request's principal.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class RenraroJwtAuthenticationAttribute : AuthorizationFilterAttribute
    {
        public const string DefaultIssuer = "Renraro";
        public const string DefaultAudience = "Renraro.ClientAPI";

        public RenraroJwtAuthenticationAttribute() : this(RenraroJwtType.User | RenraroJwtType.API | RenraroJwtType.Administrator | RenraroJwtType.UserVerification)
        {
        }

        public RenraroJwtAuthenticationAttribute(RenraroJwtType jwtType)
        {
            JwtType = jwtType;
        }

        public RenraroJwtType JwtType { get; }

        public override void OnAuthorization(HttpActionContext actionContext)
        {
            var authorization = actionContext.Request.Headers.Authorization;
            ClaimsPrincipal principal = null;
            if (authorization != null && authorization.Scheme == "Bearer" && !string.IsNullOrWhiteSpace(authorization.Parameter))
            {
                principal = Validate(authorization.Parameter);
            }

            if (principal == null || !Accepts(principal))
            {
                actionContext.Response = actionContext.Request.CreateResponse(HttpStatusCode.Unauthorized, "A valid token is required.");
                return;
            }

            actionContext.RequestContext.Principal = principal;
        }

        /// <summary>The token's principal, or null when the token is not valid.</summary>
        public static ClaimsPrincipal Validate(string token)
        {
            string secretKey = SecretKey();
            if (string.IsNullOrWhiteSpace(secretKey))
            {
                return null;
            }
            var parameters = new TokenValidationParameters
            {
                ValidIssuer = System.Configuration.ConfigurationManager.AppSettings["Renraro:Issuer"] ?? DefaultIssuer,
                ValidAudiences = new[] { System.Configuration.ConfigurationManager.AppSettings["Renraro:Audience"] ?? DefaultAudience, RenraroJwtTokenGenerator.SupplierAudience },
                IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(secretKey)),
                ClockSkew = TimeSpan.Zero
            };
            try
            {
                var handler = new JwtSecurityTokenHandler { MapInboundClaims = false };
                return handler.ValidateToken(token, parameters, out _);
            }
            catch (Exception exception) when (exception is SecurityTokenException || exception is ArgumentException)
            {
                return null;
            }
        }

        static string SecretKey()
        {
            string fromAppSettings = System.Configuration.ConfigurationManager.AppSettings["Renraro:SecretKey"];
            if (!string.IsNullOrWhiteSpace(fromAppSettings))
            {
                return fromAppSettings;
            }
            return new SettingsDb(new RenraroConnectionStringSettings().ConnectionString).Get<ClientApiSecret>()?.Key;
        }

        public static bool IsAdministrator(ClaimsPrincipal principal)
        {
            return kind(principal) == "user" && (flag(principal, RenraroClaimTypes.IsAdmin) || flag(principal, RenraroClaimTypes.IsSuper));
        }

        bool Accepts(ClaimsPrincipal principal)
        {
            string tokenKind = kind(principal);
            if (tokenKind == "user")
            {
                if ((JwtType & (RenraroJwtType.User | RenraroJwtType.API | RenraroJwtType.UserVerification)) != 0)
                {
                    return true;
                }
                return (JwtType & RenraroJwtType.Administrator) != 0 && IsAdministrator(principal);
            }
            if (tokenKind == "supplier")
            {
                return (JwtType & (RenraroJwtType.Organization | RenraroJwtType.OrganizationEditor | RenraroJwtType.OrganizationViewer)) != 0;
            }
            return false;
        }

        static string kind(ClaimsPrincipal principal) => principal?.Claims.FirstOrDefault(c => c.Type == RenraroClaimTypes.TokenKind)?.Value;

        static bool flag(ClaimsPrincipal principal, string type) => bool.TryParse(principal.Claims.FirstOrDefault(c => c.Type == type)?.Value, out bool value) && value;
    }
}
