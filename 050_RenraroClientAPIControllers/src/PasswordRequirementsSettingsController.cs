/*
 * Serves and stores the password-requirements settings over HTTP. Reading is open to
 * administrators and to organization editors or viewers, while saving is for administrators only.
 * Both endpoints go through SettingsDb on the request's connection string. They map between the
 * API type ApiPasswordRequirementsSettings and the stored PasswordRequirementsSettings model.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using NSwag.Annotations;
using Renraro.ClientAPI.Models.Settings;
using Renraro.Model;
using Pims.Dal;
using Pims.Dal.Settings;
using Pims.Web.Authentication;

namespace Renraro.ClientAPI.Controllers
{
	public class PasswordRequirementsSettingsController : BaseController
	{
		[HttpGet]
		[Route("settings/password-requirements")]
		[SwaggerResponse(HttpStatusCode.OK, typeof(ApiPasswordRequirementsSettings))]
		[SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
		[RenraroJwtAuthentication(RenraroJwtType.Administrator | RenraroJwtType.OrganizationEditor | RenraroJwtType.OrganizationViewer)]
		public HttpResponseMessage GetPasswordRequirementsSettings()
		{
			var settingsDb = new SettingsDb(this.GetConnectionString());
			var settings = settingsDb.GetOrDefault<PasswordRequirementsSettings>();
			return this.Request.CreateResponse(HttpStatusCode.OK, new ApiPasswordRequirementsSettings(settings));
		}

        [HttpPost]
		[Route("settings/password-requirements")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiPasswordRequirementsSettings))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
		public HttpResponseMessage SavePasswordRequirementsSettings(
			ApiPasswordRequirementsSettings passwordRequirementsSettings, 
			[FromUri] bool forceChangePasswordForAll = false)
		{
			CheckUserIsAdmin();
			var connectionString = GetConnectionString();
			var settingsDb = new SettingsDb(connectionString);
			var newSettingsModel = passwordRequirementsSettings.ToModel();
			// The stored values are read before the save so that HasChanges compares the new
			// settings with what was in place; read after Save, they would already match the new
			// ones.
			var previousSettingsModel = settingsDb.GetOrDefault<PasswordRequirementsSettings>();
			var saved = settingsDb.Save(newSettingsModel);

			// Users are made to change their password only when the caller sets the
			// forceChangePasswordForAll query flag and the settings actually differ, so an
			// unchanged resubmission leaves users alone.
			if (forceChangePasswordForAll && newSettingsModel.HasChanges(previousSettingsModel))
			{
				new UsersDB(connectionString).SetChangePasswordRequiredForAllActiveUsers();
			}

			// The response is built from what Save returned, not from the request body.
			return this.Request.CreateResponse(HttpStatusCode.OK, new ApiPasswordRequirementsSettings(saved));
		}
	}
}
