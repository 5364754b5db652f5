/*
 * Reads and partially updates the Content Store client credentials kept in the settings database,
 * both at the same route. Both actions first require a license that enables the Content Store,
 * then open a settings store on the controller's connection string. The PATCH merges only the
 * fields the caller sent into the stored record, saves it and returns what Save hands back.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using NSwag.Annotations;
using Pims.Dal.Settings;
using Pims.Web.APIServices;
using Pims.Web.Authentication;
using Renraro.ClientAPI.Models.ContentStores;
using Renraro.Lib;
using Renraro.Lib.EntityFrameworkExtensions;
using Renraro.Lib.Exceptions;
using Renraro.Model;
using Renraro.ContentStore;
using Renraro.Web.Handlers;

namespace Renraro.ClientAPI.Controllers
{
    [SkipModelStateValidation]
    [SwaggerResponse(HttpStatusCode.BadRequest, typeof(ProblemDetails))]
    public class ContentStoreCredentialsController : ContentStoresBaseController
    {
        /// <summary>
        /// Gets content store credentials
        /// </summary>
        [HttpGet]
        [Route("content-stores/credentials")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiContentStoreCredentials))]
        public HttpResponseMessage GetContentStoreCredentials()
        {
            // Runs before any settings access, so an unlicensed installation gets the license
            // exception and the database is never opened.
            throwIfContentStoreLicenseIsInvalid();
            var settingsDb = new SettingsDb(GetConnectionString());
            var credentils = settingsDb.Get<ContentStoreCredentials>();
            // When no credentials are stored, the caller gets an empty credentials object with
            // status 200 rather than an error.
            var response = credentils != null ? new ApiContentStoreCredentials(credentils) : new ApiContentStoreCredentials();
            return Request.CreateResponse(HttpStatusCode.OK, response);
        }

        /// <summary>
        /// Update content store
        /// </summary>
        [HttpPatch]
        [Route("content-stores/credentials")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiContentStoreCredentials))]
        public HttpResponseMessage UpdateContentStore(ApiContentStoreCredentials credentials)
        {
            // The body is validated before the license check, so a missing payload fails argument
            // validation even on an unlicensed installation.
            ArgumentValidation.ThrowIfNull(credentials, nameof(credentials));

            throwIfContentStoreLicenseIsInvalid();

            var settingsDb = new SettingsDb(GetConnectionString());
            var modelCredentials = settingsDb.GetOrDefault<ContentStoreCredentials>();

            // Null means leave unchanged: a body carrying only ClientSecret keeps the stored
            // ClientId and ConnectionString and replaces just the secret.
            if (credentials.ClientId != null)
            {
                modelCredentials.ClientId = credentials.ClientId;
            }

            if (credentials.ClientSecret != null)
            {
                modelCredentials.ClientSecret = credentials.ClientSecret;
            }

            if (credentials.ConnectionString != null)
            {
                modelCredentials.ConnectionString = credentials.ConnectionString;
            }

            // The response is built from Save's return value, not from the merged object.
            var updatedCredentials = settingsDb.Save(modelCredentials);
            return Request.CreateResponse(HttpStatusCode.OK, new ApiContentStoreCredentials(updatedCredentials));
        }
    }
}
