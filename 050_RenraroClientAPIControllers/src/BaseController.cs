using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Threading;
using System.Web.Http;
using System.Web.Http.Filters;
using Pims;
using Pims.Web.Authentication;
using Renraro.Api;
using Renraro.Authentication;
using Renraro.ClientAPI.Models;
using Renraro.Data;
using Renraro.Security;

namespace Renraro.ClientAPI.Controllers
{
    /// <summary>
    /// Base of the client API's controllers: the configured database, the signed-in user (from the
    /// token RenraroJwtAuthentication accepted) and a session for that user. A session is only had
    /// with a valid license; a license error is answered 403 (NoLicenseError), any other error 400.
    /// </summary>
    [BaseController.ErrorResponse]
    public abstract class BaseController : ApiController
    {
        private ISesInfo _sesInfo;
        private SessionUserSettings _sessionUserSettings;

        protected string GetConnectionString() => new RenraroConnectionStringSettings().ConnectionString;

        /// <summary>A session on the database for the signed-in user (checks the license).</summary>
        protected ISesInfo CreateSesInfo()
        {
            return _sesInfo ?? (_sesInfo = SesInfoFactory.CreateSesInfo(new RenraroConnectionStringSettings(), UserId));
        }

        protected string UserId => claim(RenraroClaimTypes.UserId);

        protected string Username => claim(ClaimTypes.Name) ?? UserId;

        protected SessionUserSettings SessionUserSettings => _sessionUserSettings ?? (_sessionUserSettings = new SessionUserSettings(CreateSesInfo()));

        protected ICache Cache => CreateSesInfo().Cache;

        protected IPimsLicense GetPimsLicense() => CreateSesInfo().License;

        protected void InitializeCulture(string language)
        {
            if (string.IsNullOrWhiteSpace(language))
            {
                return;
            }
            CultureInfo culture = CultureInfo.GetCultureInfo(language);
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        /// <summary>Throws UnauthorizedAccessException unless the token is an administrator's.</summary>
        protected void CheckUserIsAdmin()
        {
            if (!RenraroJwtAuthenticationAttribute.IsAdministrator(User as ClaimsPrincipal))
            {
                throw new UnauthorizedAccessException("The user is not an administrator.");
            }
        }

        private string claim(string type) => (User as ClaimsPrincipal)?.Claims.FirstOrDefault(c => c.Type == type)?.Value;

        [AttributeUsage(AttributeTargets.Class, Inherited = true)]
        internal sealed class ErrorResponseAttribute : ExceptionFilterAttribute
        {
            public override void OnException(HttpActionExecutedContext context)
            {
                Exception exception = context.Exception;
                if (exception is PLicenseException)
                {
                    context.Response = context.Request.CreateResponse(HttpStatusCode.Forbidden, new NoLicenseError());
                }
                else if (exception is UnauthorizedAccessException)
                {
                    context.Response = context.Request.CreateResponse(HttpStatusCode.Forbidden, exception.Message);
                }
                else
                {
                    context.Response = context.Request.CreateResponse(HttpStatusCode.BadRequest, exception.Message);
                }
            }
        }
    }
}
