/*
 * Serves the supplier portal API: general portal settings, the list of features exposed to
 * suppliers, and create, read, update and delete for exposed base features. Every authenticated
 * action goes through initializeLanguageCheckRoleAndGetSesInfo, which builds the session, sets the
 * culture from the user's interface language and then applies the role check the action names. The
 * anonymous settings read uses a session built without authentication instead. Write actions
 * convert the posted API model to a domain model, call the data layer, then read the record back
 * by id so the response shows the stored state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Cors;
using NSwag.Annotations;
using Pims;
using Pims.Dal;
using Pims.Dal.SupplierPortalExposeBoth;
using Pims.Web.Authentication;
using Renraro.ClientAPI.Models;
using Renraro.ClientAPI.Models.Features;
using Renraro.ClientAPI.Models.SupplierPortal;
using Renraro.Lib;
using Renraro.Lib.Exceptions;
using Renraro.Model;
using Renraro.Web.Handlers;

namespace Renraro.ClientAPI.Controllers
{
    [EnableCors("*", "*", "*")]
    [SkipModelStateValidation]
    public class SupplierPortalController : BaseController
    {
        #region General Settings
        /// <summary>
        /// Gets Supplier Portal settings
        /// </summary>
        [HttpGet]
        [Route("supplier-portal")]
        [AllowAnonymous]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiSupplierPortalGeneralSettings))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(ApiException))]
        public HttpResponseMessage GetSupplierPortal()
        {
            // Anonymous endpoint: the session is created without authentication, so no culture
            // setup or role check happens here.
            var sesInfo = SesInfoFactory.CreateSesInfoNoAuth();
            // GetOrCreate is given the cached feature set and its result is wrapped straight into
            // the API model, so this read never fails for lack of stored settings.
            var generalSettings = new ApiSupplierPortalGeneralSettings(sesInfo.DAL.SupplierPortal.GetOrCreate(sesInfo.Cache.Features));
            return Request.CreateResponse(HttpStatusCode.OK, generalSettings);
        }

        /// <summary>
        /// Updates Supplier Portal settings
        /// </summary>
        [HttpPatch]
        [Route("supplier-portal")]
        [RenraroJwtAuthentication(RenraroJwtType.User | RenraroJwtType.Organization)]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiSupplierPortalGeneralSettings))]
        public ApiSupplierPortalGeneralSettings UpdateSupplierPortal([FromBody]ApiSupplierPortalGeneralSettings apiSupplierPortal, [FromUri]string language)
        {
            // Only users whose CanManageSupplierSettings access is Allow get past this line;
            // anyone else gets a UserRoleException before anything is written.
            var sesInfo = initializeLanguageCheckRoleAndGetSesInfo(RoleToCheck.CanManageSupplierSettings);
            var supplierPortalGeneralSettings = apiSupplierPortal.ToModel();
            sesInfo.DAL.SupplierPortal.UpdateSupplierPortal(sesInfo.Cache.Features, supplierPortalGeneralSettings);

            // The posted body must carry an Id, because the record is read back by it; without
            // one, Id.Value throws after the update has already run.
            var newSupplierPortalGeneralSettings = sesInfo.DAL.SupplierPortal.GetById(sesInfo.Cache.Features, supplierPortalGeneralSettings.Id.Value);
            // A null read-back produces a null result instead of an exception.
            return newSupplierPortalGeneralSettings != null ? new ApiSupplierPortalGeneralSettings(newSupplierPortalGeneralSettings) : null;
        }
        #endregion

        #region Supplier Features
        /// <summary>
        /// Retrieve all supplier features.
        /// </summary>
        /// <param name="language">Language Code.</param>
        /// <param name="exposeChoice">Choose the choice of how features are being exposed</param>
        [HttpGet]
        [Route("supplier-portal/supplierfeatures")]
        [RenraroJwtAuthentication(RenraroJwtType.User | RenraroJwtType.Organization)]
        [SwaggerResponse(HttpStatusCode.OK, typeof(List<ApiFeature>))]
        public List<ApiFeature> GetSupplierFeatures([FromUri] string language, [FromUri] ExposeChoice exposeChoice)
        {
            // No role check: any caller with a User or Organization token may list supplier
            // features.
            var sesInfo = initializeLanguageCheckRoleAndGetSesInfo();

            // Collects the base feature ids that have an exposure record; Distinct removes repeats
            // when several records point at the same base feature, and Value throws if any record
            // has no BaseFeatureId.
            var exposedBaseFeatures = sesInfo.DAL.SupplierPortalExposedBaseFeature.GetAll()
                .Select(e => e.BaseFeatureId.Value)
                .Distinct()
                .ToList();

            // Candidate features are restricted to the collected ids and the IsExposedBaseFeature
            // choice, then narrowed by the lambda, which sees each feature's config as c.
            return sesInfo.Cache.Configs.GetAllFeaturesMatchingConfigChoices(exposedBaseFeatures, new List<ConfigChoice> { ConfigChoice.IsExposedBaseFeature }, null, c =>
            {
                // HasFlag is true when every bit of the flag is set in Choices. For a config with
                // only IsExposedForSuppliers set, Internal keeps it, External drops it and
                // ExternalAndInternal keeps it.
                switch (exposeChoice)
                {
                    case ExposeChoice.External:
                        return c.Choices.HasFlag(ConfigChoice.IsExposedForSuppliersExternally);

                    case ExposeChoice.Internal:
                        return c.Choices.HasFlag(ConfigChoice.IsExposedForSuppliers);

                    case ExposeChoice.ExternalAndInternal:
                        return c.Choices.HasFlag(ConfigChoice.IsExposedForSuppliersExternally) || c.Choices.HasFlag(ConfigChoice.IsExposedForSuppliers);

                    // A value outside the three named members, for example a number bound from the
                    // query string, throws while the filter runs.
                    default:
                        throw new Exception($"Unknown {nameof(ExposeChoice)} '{exposeChoice}'");
                }
            }).Select(feature =>
            {
                // The session is passed along so the conversion can use the current session.
                return ApiFeature.FromCFeature(feature, sesInfo);
            }).ToList();
        }
        #endregion

        #region Available Features
        /// <summary>
        /// Gets all exposed base features.
        /// </summary>
        [HttpGet]
        [Route("supplier-portal/exposed-base-features")]
        [RenraroJwtAuthentication(RenraroJwtType.User | RenraroJwtType.Organization)]
        [SwaggerResponse(HttpStatusCode.OK, typeof(List<ApiSupplierPortalExposedBaseFeature>))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        public List<ApiSupplierPortalExposedBaseFeature> GetExposedBaseFeatures([FromUri] string language)
        {

            // No role check, as for the feature list; the token type alone decides what is
            // returned below.
            var sesInfo = initializeLanguageCheckRoleAndGetSesInfo();
            IEnumerable<ISupplierPortalExposedBaseFeature> exposedBaseFeatures;

            // Organization users see only the exposed features their organization grants; user
            // tokens see all exposed base features.
            if (sesInfo.CommonUserInfo.IsOrganizationUser)
            {
                // Value assumes that an organization user always carries an organization id and
                // throws otherwise.
                var organizationId = sesInfo.CommonUserInfo.OrganizationUserInfo.OrganizationId.Value;

                // Keeps only links with SupplierHasAccess set and a non-null feature id; links (5,
                // true), (7, false) and (null, true) give the id list [5].
                var hasAccessFeatures = sesInfo.DAL.Organizations.GetOrganizationById(organizationId).ExposedBaseFeatures
                            .Where(o => o.SupplierHasAccess && o.ExposedBaseFeatureId.HasValue)
                            .Select(o => o.ExposedBaseFeatureId.Value)
                            .ToList();

                exposedBaseFeatures = sesInfo.DAL.SupplierPortalExposedBaseFeature.GetAllByIds(hasAccessFeatures);
            }
            else
            {
                // Non-organization callers receive every exposed base feature without filtering.
                exposedBaseFeatures = sesInfo.DAL.SupplierPortalExposedBaseFeature.GetAll();
            }

            return exposedBaseFeatures
                .Select(e => new ApiSupplierPortalExposedBaseFeature(e))
                .ToList();
        }

        /// <summary>
        /// Gets exposed base feature by ID.
        /// </summary>
        /// <param name="id">Feature ID.</param>
        [HttpGet]
        [Route("supplier-portal/exposed-base-features/{id}")]
        [RenraroJwtAuthentication(RenraroJwtType.User)]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiSupplierPortalExposedBaseFeature))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        public HttpResponseMessage GetExposedBaseFeature([FromUri] int id)
        {
            // A null result from Get becomes a NotFoundException carrying the requested id.
            var exposedBaseFeature = initializeLanguageCheckRoleAndGetSesInfo().DAL.SupplierPortalExposedBaseFeature.Get(id) ??
                                      throw new NotFoundException($"Exposed Base Feature with id {id} was not found");

            return Request.CreateResponse(HttpStatusCode.OK, new ApiSupplierPortalExposedBaseFeature(exposedBaseFeature));
        }

        /// <summary>
        /// Creates a new exposed base feature.
        /// </summary>
        /// <param name="apiExposedBaseFeature">Details to use to create new exposed base feature.</param>
        [HttpPost]
        [Route("supplier-portal/exposed-base-features")]
        [RenraroJwtAuthentication(RenraroJwtType.User)]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiSupplierPortalExposedBaseFeature))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        public HttpResponseMessage InsertExposedBaseFeature([FromBody] ApiSupplierPortalExposedBaseFeature apiExposedBaseFeature)
        {
            // Requires CanManageConfigurationsExposedForSuppliers access; the role check runs
            // before the body is converted or stored.
            var sesInfo = initializeLanguageCheckRoleAndGetSesInfo(RoleToCheck.CanManagedExposedBaseFeatures);
            var exposedBaseFeature = apiExposedBaseFeature.ToModel();

            // Insert returns the new id, and the record is read back by that id so the response
            // shows what was stored rather than what was posted.
            var id = sesInfo.DAL.SupplierPortalExposedBaseFeature.Insert(sesInfo.Cache.Features, exposedBaseFeature);
            var createdExposedBaseFeature = sesInfo.DAL.SupplierPortalExposedBaseFeature.Get(id);
            return Request.CreateResponse(HttpStatusCode.OK, new ApiSupplierPortalExposedBaseFeature(createdExposedBaseFeature));
        }

        /// <summary>
        /// Updates an existing exposed base feature.
        /// </summary>
        /// <param name="apiExposedBaseFeature">Details used to update exposed base feature.</param>
        [HttpPut]
        [Route("supplier-portal/exposed-base-features")]
        [RenraroJwtAuthentication(RenraroJwtType.User)]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiSupplierPortalExposedBaseFeature))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        public HttpResponseMessage UpdateExposedBaseFeature([FromBody] ApiSupplierPortalExposedBaseFeature apiExposedBaseFeature)
        {
            // The same role check as insert, applied before the body is converted or stored.
            var sesInfo = initializeLanguageCheckRoleAndGetSesInfo(RoleToCheck.CanManagedExposedBaseFeatures);
            var exposedBaseFeature = apiExposedBaseFeature.ToModel();

            // The record to change is identified only by the Id inside the body; the route carries
            // no id.
            sesInfo.DAL.SupplierPortalExposedBaseFeature.Update(sesInfo.Cache.Features, exposedBaseFeature);
            // Id.Value throws when the body has no Id, after Update has already been called with
            // it.
            var updatedExposedBaseFeature = sesInfo.DAL.SupplierPortalExposedBaseFeature.Get(exposedBaseFeature.Id.Value);
            return Request.CreateResponse(HttpStatusCode.OK, new ApiSupplierPortalExposedBaseFeature(updatedExposedBaseFeature));
        }

        /// <summary>
        /// Deletes an exposed base feature.
        /// </summary>
        /// <param name="id">Feature ID to be deleted.</param>
        [HttpDelete]
        [Route("supplier-portal/exposed-base-features/{id}")]
        [RenraroJwtAuthentication(RenraroJwtType.User)]
        [SwaggerResponse(HttpStatusCode.OK, typeof(void))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        public HttpResponseMessage DeleteExposedBaseFeature([FromUri] int id)
        {
            // The role check runs inside the initializer before the delete; on success the
            // response is a bare 200 with no body.
            initializeLanguageCheckRoleAndGetSesInfo(RoleToCheck.CanManagedExposedBaseFeatures).DAL.SupplierPortalExposedBaseFeature.DeleteById(id);
            return Request.CreateResponse(HttpStatusCode.OK);
        }
        #endregion

        /// <summary>
        /// Order matters: the session must exist before the culture is read from it, and the role
        /// check needs that session. The default None skips the permission check but still sets the
        /// culture.
        /// </summary>
        private ISesInfo initializeLanguageCheckRoleAndGetSesInfo(RoleToCheck roleToCheck = RoleToCheck.None)
        {
            var sesInfo = CreateSesInfo();
            InitializeCulture(sesInfo.CommonUserInfo.InterfaceLanguage.Culture);
            checkCanManageSupplierSettingsRole(sesInfo, roleToCheck);
            return sesInfo;
        }

        /// <summary>
        /// Maps the requested role to the user's Access value and a message; anything other than
        /// Allow ends the request with a UserRoleException.
        /// </summary>
        private static void checkCanManageSupplierSettingsRole(ISesInfo sesInfo, RoleToCheck roleToCheck)
        {
            // The user's permission settings are built from the session, so the check reflects the
            // authenticated caller.
            var apiUser = new SessionUserSettings(sesInfo);

            Access access;
            string actionNotAllowedText;
            switch (roleToCheck)
            {
                // None grants access unconditionally, so the throw below cannot fire for it.
                case RoleToCheck.None:
                    access = Access.Allow;
                    actionNotAllowedText = "";
                    break;

                case RoleToCheck.CanManageSupplierSettings:
                    access = apiUser.CanManageSupplierSettings;
                    // The message embeds the actual Access value, so a denied caller sees which
                    // level they held.
                    actionNotAllowedText = $"User does not have access to managing supplier settings ({nameof(Access)} to role was '{access}')";
                    break;

                case RoleToCheck.CanManagedExposedBaseFeatures:
                    access = apiUser.CanManageConfigurationsExposedForSuppliers;
                    actionNotAllowedText = $"User does not have access to manage configurations exposed for suppliers ({nameof(Access)} to role was '{access}')";
                    break;

                // Only a value cast outside the three declared members reaches this branch.
                default:
                    throw new Exception($"Unknown {nameof(RoleToCheck)} '{roleToCheck}'");
            }

            // Any Access other than Allow is treated as denied, not just an explicit deny.
            if (access != Access.Allow)
            {
                throw new UserRoleException(actionNotAllowedText);
            }
        }

        /// <summary>
        /// Selects which permission checkCanManageSupplierSettingsRole enforces; None means no
        /// permission check.
        /// </summary>
        private enum RoleToCheck
        {
            None,
            CanManageSupplierSettings,
            CanManagedExposedBaseFeatures,
        }
    }
}
