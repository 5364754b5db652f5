/*
 * Reads, creates, updates and deletes a tenant's settings, and uploads or removes its logo,
 * favicon and background image through the content store client. As with the other content store
 * APIs, the private constructor and static Create factory ensure that initialize has finished with
 * the tenant id and credentials before any method is used. Every operation passes its client call
 * as a lambda to the inherited retry policy and forwards its own cancellation token to that call.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Duende.IdentityModel.Client;
using Renraro.Logging;
using Renraro.Model;
using Polly;

namespace Renraro.ContentStore
{
    public class ContentStoreTenantSettingsApi : ContentStoreApiBase
    {
        #region Constructors
        private ContentStoreTenantSettingsApi(Serilog.ILogger logger) : base(logger)
        {
        }

        /// <summary>
        /// When logger is null, a logger for this class is taken from LoggerFactory.Instance; this
        /// cancellationToken applies only to initialize, while each settings method takes its own.
        /// </summary>
        public static async Task<ContentStoreTenantSettingsApi> Create(Guid? tenantId, ContentStoreCredentials credentials, Serilog.ILogger logger = null, CancellationToken cancellationToken = default)
        {
            var result = new ContentStoreTenantSettingsApi(logger ?? LoggerFactory.Instance.CreateLogger<ContentStoreTenantSettingsApi>());
            await result.initialize(tenantId, credentials, cancellationToken);
            return result;
        }
        #endregion
 
        #region TenantSettings

        /// <summary>
        /// The tenantId argument is passed straight to the client on each request and is not taken
        /// from the tenant id given to Create.
        /// </summary>
        public Task<TenantSettings> GetTenantSettings(Guid tenantId, CancellationToken cancellationToken = default)
        {
            // The cancellationToken is captured by the lambda, so every attempt the policy makes
            // receives the same token.
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.SettingsGETAsync(tenantId, cancellationToken);
            });
         }

        public Task<TenantSettings> CreateTenantSettings(Guid tenantId, TenantSettings settings, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.SettingsPOSTAsync(tenantId, settings, cancellationToken);
            });
        }

        /// <summary>
        /// Unlike CreateTenantSettings, this returns a plain Task, so no updated settings come back
        /// to the caller.
        /// </summary>
        public Task UpdateTenantSettings(Guid tenantId, TenantSettings settings, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.SettingsPUTAsync(tenantId, settings, cancellationToken);
            });
        }

        public Task DeleteTenantSettings(Guid tenantId, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.SettingsDELETEAsync(tenantId, cancellationToken);
            });
        }

        /// <summary>
        /// The FileParameter goes to the client unchanged, and the same object is passed again on
        /// every attempt the policy makes.
        /// </summary>
        public Task SaveLogo(Guid tenantId, FileParameter file, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.LogoPATCH2Async(tenantId, file, cancellationToken);
            });
        }

        public Task DeleteLogo(Guid tenantId, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.LogoDELETE2Async(tenantId, cancellationToken);
            });
        }

        public Task SaveFavIcon(Guid tenantId, FileParameter file, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.FavIconPATCHAsync(tenantId, file, cancellationToken);
            });
        }

        /// <summary>
        /// Takes only the tenant id, because removal needs no file content, unlike SaveFavIcon.
        /// </summary>
        public Task DeleteFavIcon(Guid tenantId, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.FavIconDELETEAsync(tenantId, cancellationToken);
            });
        }

        public Task SaveBackground(Guid tenantId, FileParameter file, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.BackgroundPATCH2Async(tenantId, file, cancellationToken);
            });
        }

        public Task DeleteBackground(Guid tenantId, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.BackgroundDELETE2Async(tenantId, cancellationToken);
            });
        }
        #endregion
    }
}
