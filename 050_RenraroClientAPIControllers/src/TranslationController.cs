using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Cors;
using Renraro.Authentication;
using Renraro.Lib.Exceptions;
using Renraro.Model;
using Renraro.Translation;
using Renraro.ClientAPI.Models;
using Renraro.Localization;
using Renraro.ClientAPI.Models.Translations;
using Renraro.Web.Handlers;
using Pims.Dal;
using Pims.Web.Authentication;
using NSwag.Annotations;

namespace Renraro.ClientAPI.Controllers
{
    /// <summary>
    /// CORS allows any origin, header and method for every action in this controller.
    /// </summary>
    [SkipModelStateValidation]
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public class TranslationController : BaseController
    {
        /// <summary>
        /// Checks whether the API has been configured to translate item values or not. 
        /// </summary>
        /// <returns>True, if a translation service was configured, otherwise false.</returns>
        [HttpGet]
        [Route("translation/translationEnabled")]
        [RenraroJwtAuthentication(RenraroJwtType.UserVerification)]
        public bool TranslationEnabled()
        {
            // Translation counts as enabled for any configured service type other than None.
            return CreateSesInfo().Cache.Settings.Get<TranslationSettings>().TranslationService != Translation.TranslationServiceType.None;
        }

        /// <summary>
        /// Translates item values from a specific language to another specific language.
        /// The response is 1:1 mapped with the input values array.
        /// </summary>
        /// <returns>List of translated item values from input values.</returns>
        /// <param name="sourceLanguage">Language from which to translate item values.</param>
        /// <param name="destinationLanguage">Language to which to translate item values.</param>
        /// <param name="values">The array of values to translate</param>
        [HttpPost]
        [Route("translation/translateValues")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(List<string>))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.UserVerification)]
        public HttpResponseMessage TranslatedValues([FromBody] string[] values, [FromUri] string sourceLanguage, [FromUri] string destinationLanguage)
        {
            // Both languages are validated before the culture is initialized from the source
            // language.
            ArgumentValidation.ThrowIfNullOrWhitespace(sourceLanguage, nameof(sourceLanguage));
            ArgumentValidation.ThrowIfNullOrWhitespace(destinationLanguage, nameof(destinationLanguage));

            InitializeCulture(sourceLanguage);

            // An empty array is rejected the same way as a missing body.
            if (values == null || values.Length == 0)
            {
                throw new ArgumentException(LOC.TEXT(LOC.ID.PORTAL_CANNOT_BE_NULL_OR_EMPTY, "values"));
            }
            var translatedValues = CreateSesInfo().DAL.Items.TranslateValues(values, sourceLanguage, destinationLanguage);
            return Request.CreateResponse(HttpStatusCode.OK, translatedValues);
        }

        /// <summary>
        /// Translates itemID values of multi language feature from a specific language to another specific language.
        /// It will be translated feature values of all the sections defined in the "Repository" parameter.
        /// The response will contain the itemIds which value(for the provided featureId) was changed
        /// </summary>
        /// <param name="request">The request with the necessary data.</param>
        /// <param name="language">Original language.</param>
        /// <returns>Translated itemIds from input values.</returns>
        [HttpPost]
        [Route("translation/translateItemIDValues")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(List<int>))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.UserVerification)]
        public HttpResponseMessage TranslateItemIDValues([FromBody] ApiTranslationItemIdValues request, [FromUri] string language)
        {
            // Culture is initialized before ValidateRequest, so validation runs under the
            // requested language.
            InitializeCulture(language);

            request.ValidateRequest();

            var dal = CreateSesInfo().DAL.Items;
            // Only items within the sections named by Repository are considered. Access follows
            // inherited workflow permits, the same handling used by the filter queries.
            var translatedItemIds = dal.TranslateItemIDValues(request.BaseFeatureId, request.FeatureId, request.ItemIds, request.SourceLanguage, request.DestinationLanguage, request.Repository, SecurityHandling.InheritedWorkflowPermits);
            return Request.CreateResponse(HttpStatusCode.OK, translatedItemIds);
        }
    }
}
