/*
 * Shared base for Content Store controllers: it resolves the tenant id from the license, assembles
 * the Content Store credentials and builds the typed API clients from both. Each create*ApiClient
 * helper reads TenantId and the credentials again at call time, so the next client created picks
 * up a license or settings change. Credentials come from the settings cache, and the ContentStore
 * web connection string fills in a blank stored connection string.
 */
using System;
using System.Configuration;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Cors;
using Pims.Dal.Settings;
using Pims.Web.Authentication;
using Renraro.Data;
using Renraro.Lib;
using Renraro.Model;
using Renraro.Security;
using Renraro.ContentStore;
using Renraro.Web.Handlers;
using Serilog;

namespace Renraro.ClientAPI.Controllers
{
    [EnableCors("*", "*", "*")]
    [SkipModelStateValidation]
    [RenraroJwtAuthentication]
    public class ContentStoresBaseController : BaseController
    {
        /// <summary>
        /// Nullable and re-read from the license on every access; a license without a Content Store
        /// tenant yields null, which is passed unchanged to each client factory below.
        /// </summary>
        protected Guid? TenantId => GetPimsLicense().ContentStoreTenantId;

        protected Task<ContentStoreUserApi> createUserApiClient() => ContentStoreUserApi.Create(TenantId, getContentStoreCredentials());

        protected Task<ContentStoreCustomPageApi> createCustomPageApiClient() => ContentStoreCustomPageApi.Create(TenantId, getContentStoreCredentials());

        protected Task<ContentStoreItemApi> createItemConfigurationsApiClient() => ContentStoreItemApi.Create(TenantId, getContentStoreCredentials());

        protected Task<ContentStoreOrganizationApi> createOrganizationsApiClient() => ContentStoreOrganizationApi.Create(TenantId, getContentStoreCredentials());

        protected Task<ContentStoreApi> createContentStoresApiClient() => ContentStoreApi.Create(TenantId, getContentStoreCredentials());

        protected Task<ContentStoreTenantSettingsApi> createTenantSettingsApiClient() => ContentStoreTenantSettingsApi.Create(TenantId, getContentStoreCredentials());

        protected ContentStoreApiConnection getContentStoreConnection()
        {
            // Returns null instead of throwing when the ContentStore entry is absent or its
            // connection string is blank, so callers must handle null.
            var contentStoreEnv = ConfigurationUtils.TryGetWebConnectionString("ContentStore");

            if (string.IsNullOrWhiteSpace(contentStoreEnv?.ConnectionString))
            {
                return null;
            }

            return new ContentStoreApiConnection(contentStoreEnv.ConnectionString);
        }

        protected ContentStoreCredentials getContentStoreCredentials()
        {
            // Missing credentials are a configuration error here, while the credentials GET
            // endpoint answers the same case with an empty object.
            var dbSettingCredentials = Cache.Settings.Get<ContentStoreCredentials>() ?? throw new ConfigurationErrorsException("Content Store Credentials (ClientId and Secret) was not found.");

            if (string.IsNullOrWhiteSpace(dbSettingCredentials.ConnectionString))
            {
                // A stored non-blank connection string always wins; only a blank one is replaced
                // by the web configuration value, which may itself be missing.
                dbSettingCredentials.ConnectionString = ConfigurationUtils.TryGetWebConnectionString("ContentStore")?.ConnectionString;
            }

            // Checked again after the fallback, so this method only returns credentials whose
            // connection string is non-blank.
            if (string.IsNullOrWhiteSpace(dbSettingCredentials.ConnectionString))
            {
                throw new ConfigurationErrorsException("Content Store Connection String is invalid.");
            }

            return dbSettingCredentials;
        }

        protected void throwIfContentStoreLicenseIsInvalid()
        {
            // Derived actions call this first so that no Content Store client is built for an
            // installation whose license does not enable it.
            if (!LicenseValidator.IsContentStoreEnabled(GetPimsLicense()))
            {
                throw new ContentStoreLicenseException();
            }
        }
    }
}
