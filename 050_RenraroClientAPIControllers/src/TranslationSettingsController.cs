/*
 * Handles administrator-only HTTP endpoints for machine-translation settings and for glossaries
 * kept with the translation service. The settings endpoints read and patch TranslationSettings
 * through a SettingsDb on the connection string. Every glossary endpoint takes the same path. It
 * reads TranslationSettings from the session DAL and copies the chosen service, both API keys and
 * the DeepL account type into a new DeepLTranslationHandler. It then makes a single handler call
 * and maps the result, or answers OK with no body. No handler outlives its request, so changed
 * settings take effect on the next call.
 */
using Renraro.ClientAPI.Models.Settings;
using Pims.Dal;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using NSwag.Annotations;
using Pims.Dal.Settings;
using Pims.Web.Authentication;
using Renraro.Translation;
using Pims.Dal.Translation;
using Renraro.Model;
using System;
using Renraro.ClientAPI.Models.Translations;

namespace Renraro.ClientAPI.Controllers
{
    public class TranslationSettingsController : BaseController
    {
        [HttpGet]
        [Route("settings/translations")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiTranslationSettings))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
        public HttpResponseMessage GetTranslationsSettings()
        {
            // The stored TranslationSettings are wrapped in the API shape just as they come back,
            // with no defaults applied here.
            var model = new SettingsDb(this.GetConnectionString()).Get<TranslationSettings>();
            return this.Request.CreateResponse(HttpStatusCode.OK, new ApiTranslationSettings(model));
        }

        [HttpPatch]
        [Route("settings/translations")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(void))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
        public HttpResponseMessage SaveTranslationsSettings(ApiTranslationSettings translationSettings)
        {
            // The HTTP PATCH verb pairs with SavePatch here, unlike the password settings
            // endpoint, which stores its model with Save.
            new SettingsDb(this.GetConnectionString()).SavePatch(translationSettings.ToModel());
            return this.Request.CreateResponse(HttpStatusCode.OK);
        }

        [HttpGet]
        [Route("settings/translations/glossaries")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiTranslationGlossaries))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
        public HttpResponseMessage GetTranslationGlossaries()
        {
            var ses = this.CreateSesInfo();
            // Each glossary call reloads the settings, so a key changed through the PATCH endpoint
            // is used from the next request on.
            var translationSettings = ses.DAL.SettingsDb.Get<TranslationSettings>();

			// The handler is configured only from the stored settings; nothing in the request
			// feeds its service, keys or account type.
			var translationHandler = new DeepLTranslationHandler
			{
				TranslationService = translationSettings.TranslationService,
				GoogleTranslateAPIKey = translationSettings.GoogleTranslateAPIKey,
				DeepLAPIKey = translationSettings.DeepLAPIKey,
				DeepLAccountType = translationSettings.DeepLAccountType
			};
			var glossaries = translationHandler.GetGlossaries();

            return this.Request.CreateResponse(HttpStatusCode.OK, new ApiTranslationGlossaries(glossaries));
        }

        [HttpGet]
        [Route("settings/translations/glossaries/{glossaryId}")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiTranslationGlossary))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
		public HttpResponseMessage GetTranslationGlossaryEntries(Guid glossaryId, string sourceLanguage = null, string targetLanguage = null)
		{
			var ses = this.CreateSesInfo();
			var translationSettings = ses.DAL.SettingsDb.Get<TranslationSettings>();

			var translationHandler = new DeepLTranslationHandler
			{
				TranslationService = translationSettings.TranslationService,
				GoogleTranslateAPIKey = translationSettings.GoogleTranslateAPIKey,
				DeepLAPIKey = translationSettings.DeepLAPIKey,
				DeepLAccountType = translationSettings.DeepLAccountType
			};
			// glossaryId is bound from the route. sourceLanguage and targetLanguage are optional
			// query values that reach GetGlossary as null when they are omitted.
			var glossary = translationHandler.GetGlossary(glossaryId, sourceLanguage, targetLanguage);

            return this.Request.CreateResponse(HttpStatusCode.OK, new ApiTranslationGlossary(glossary));
        }

        [HttpPost]
        [Route("settings/translations/glossaries")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(void))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
        public HttpResponseMessage CreateTranslationGlossary(ApiTranslationGlossary deepLGlossary)
        {
            var ses = this.CreateSesInfo();
            var translationSettings = ses.DAL.SettingsDb.Get<TranslationSettings>();

			var translationHandler = new DeepLTranslationHandler
			{
				TranslationService = translationSettings.TranslationService,
				GoogleTranslateAPIKey = translationSettings.GoogleTranslateAPIKey,
				DeepLAPIKey = translationSettings.DeepLAPIKey,
				DeepLAccountType = translationSettings.DeepLAccountType
			};
			// The glossary in the body is converted to the model before the handler creates it,
			// and the created glossary is not echoed back to the caller.
			translationHandler.CreateGlossaryAndDictionary(deepLGlossary.ToModel());

            return this.Request.CreateResponse(HttpStatusCode.OK);
        }

        [HttpPut]
        [Route("settings/translations/glossaries")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(void))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
        public HttpResponseMessage UpdateTranslationGlossary(ApiTranslationGlossary deepLGlossary)
        {
            var ses = this.CreateSesInfo();
            var translationSettings = ses.DAL.SettingsDb.Get<TranslationSettings>();

			var translationHandler = new DeepLTranslationHandler
			{
				TranslationService = translationSettings.TranslationService,
				GoogleTranslateAPIKey = translationSettings.GoogleTranslateAPIKey,
				DeepLAPIKey = translationSettings.DeepLAPIKey,
				DeepLAccountType = translationSettings.DeepLAccountType
			};
			// This route carries no id, so the glossary to edit is identified only by the data in
			// the request body.
			translationHandler.EditGlossary(deepLGlossary.ToModel());
			return this.Request.CreateResponse(HttpStatusCode.OK);
        }

        [HttpDelete]
        [Route("settings/translations/glossaries/{glossaryId}")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(void))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
		public HttpResponseMessage DeleteTranslationGlossary(Guid glossaryId, string sourceLanguage = null, string targetLanguage = null)
		{
			var ses = this.CreateSesInfo();
			var translationSettings = ses.DAL.SettingsDb.Get<TranslationSettings>();

			var translationHandler = new DeepLTranslationHandler
			{
				TranslationService = translationSettings.TranslationService,
				GoogleTranslateAPIKey = translationSettings.GoogleTranslateAPIKey,
				DeepLAPIKey = translationSettings.DeepLAPIKey,
				DeepLAccountType = translationSettings.DeepLAccountType
			};
			// Deletion takes the same route id and optional language pair as the entries lookup,
			// passing the languages to the handler unchanged.
			translationHandler.DeleteGlossary(glossaryId, sourceLanguage, targetLanguage);

            return this.Request.CreateResponse(HttpStatusCode.OK);
        }
    }
}
