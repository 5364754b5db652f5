/*
 * Manages the item configurations of a content store: fetching one or all, creating, patching and
 * deleting them. A static Create builds the instance with a logger and awaits the base initialize,
 * so the authenticated client exists before any call. Each method passes its arguments and
 * cancellation token to one generated client call wrapped in the inherited retry policy, so
 * transient HTTP failures are retried and caller cancellation is not.
 */
using Renraro.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ILogger = Serilog.ILogger;

namespace Renraro.ContentStore
{
    public class ContentStoreItemApi : ContentStoreApiBase
    {
        private ContentStoreItemApi(ILogger logger) : base(logger) { }

        #region Create
        public static async Task<ContentStoreItemApi> Create(Guid? tenantId, ContentStoreCredentials credentials, ILogger logger = null, CancellationToken cancellationToken = default)
        {
            ContentStoreItemApi result = new ContentStoreItemApi(logger ?? Logging.LoggerFactory.Instance.CreateLogger<ContentStoreItemApi>());

            await result.initialize(tenantId, credentials, cancellationToken);
            return result;
        }
        #endregion Create
        #region ItemConfigurations

        /// <summary>
        /// Takes both the store id and the configuration id, so a configuration is looked up within
        /// its store.
        /// </summary>
        public Task<GetItemConfiguration> GetItemConfiguration(Guid contentStoreId, Guid itemConfigurationId, CancellationToken cancellationToken)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.ItemConfigurationsGETAsync(contentStoreId, itemConfigurationId, cancellationToken);
            });
        }
        public async Task<IEnumerable<GetItemConfiguration>> GetItemConfigurations(Guid contentStoreId, CancellationToken cancellationToken)
        {
            return await retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.ItemConfigurationsAllAsync(contentStoreId, cancellationToken);
            });
        }
        /// <summary>
        /// Returns the Guid the service assigns to the new configuration.
        /// </summary>
        public Task<Guid> CreateItemConfiguration(Guid contentStoreId, ItemConfiguration itemConfiguration, CancellationToken cancellationToken)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.ItemConfigurationsPOSTAsync(contentStoreId, itemConfiguration, cancellationToken);
            });
        }

        /// <summary>
        /// Sends a PATCH; itemId is the configuration's id and is passed as the second path value.
        /// </summary>
        public Task UpdateItemConfiguration(Guid contentStoreId, Guid itemId, ItemConfiguration itemConfiguration, CancellationToken cancellationToken)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.ItemConfigurationsPATCHAsync(contentStoreId, itemId, itemConfiguration, cancellationToken);
            });
        }
        /// <summary>
        /// Removes one configuration, addressed within its store by both ids.
        /// </summary>
        public Task DeleteItemConfiguration(Guid contentStoreId, Guid itemConfigurationId, CancellationToken cancellationToken)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.ItemConfigurationsDELETEAsync(contentStoreId, itemConfigurationId, cancellationToken);
            });
        }
        #endregion ItemConfigurations
    }
}
