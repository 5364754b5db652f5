/*
 * Exposes content store operations for a tenant: listing all stores, reading one tenant's stores
 * or a single store, creating, patching and deleting stores, and uploading or removing their logo,
 * header and background images. Instances come only from the static Create, which builds the
 * object with a logger and then awaits the base initialize, so the authenticated client is ready
 * before any call. Each operation hands a lambda to the inherited retry policy, which re-invokes
 * the generated client call on transient failures and lets other exceptions reach the caller.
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
    public class ContentStoreApi : ContentStoreApiBase
    {
        /// <summary>
        /// Private, so the only way to get an instance is through Create, which runs initialize
        /// before returning.
        /// </summary>
        private ContentStoreApi(ILogger logger) : base(logger) 
        { 
        }
        #region Create
        /// <summary>
        /// Falls back to a logger from the shared factory when none is given, because the base
        /// constructor rejects a null logger. A null tenantId or credentials makes initialize
        /// throw, so the returned task faults instead of yielding an object without a client.
        /// </summary>
        public static async Task<ContentStoreApi> Create(Guid? tenantId, ContentStoreCredentials credentials, ILogger logger = null, CancellationToken cancellationToken = default)
        {
            ContentStoreApi result = new ContentStoreApi(logger ?? Logging.LoggerFactory.Instance.CreateLogger<ContentStoreApi>());

            await result.initialize(tenantId, credentials, cancellationToken);
            return result;
        }
        #endregion Create
        #region Stores
        /// <summary>
        /// The lambda runs again on each retry, so each attempt issues a fresh request; cancelling
        /// through the token is not retried, since the policy skips a TaskCanceledException whose
        /// token was cancelled.
        /// </summary>
        public Task<ICollection<GetContentStoreBase>> GetAll(CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.ContentStoresAllAsync(cancellationToken);
            });
        }
        public Task<TenantStores> GetTenantStores(Guid tenantId, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.StoresAsync(tenantId, cancellationToken);
            });
        }
        public Task<GetContentStore> Get(Guid apiContentStoreId, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.ContentStoresGETAsync(apiContentStoreId, cancellationToken);
            });
        }

        /// <summary>
        /// Returns the Guid the service assigns to the new store; a retry after a timeout sends the
        /// POST again.
        /// </summary>
        public Task<Guid> CreateContentStore(ContentStore contentStore, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.ContentStoresPOSTAsync(contentStore, cancellationToken);
            });
        }

        public Task UpdateContentStore(Guid contentStoreId, ContentStore contentStore, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.ContentStoresPATCHAsync(contentStoreId, contentStore, cancellationToken);
            });
        }
        /// <summary>
        /// Sends the file as a PATCH to the store's logo, and the same FileParameter object is
        /// handed to every attempt.
        /// </summary>
        public Task SaveContentStoreLogoImage(Guid contentStoreId, FileParameter file, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return retryPolicy.ExecuteAsync(() =>
                {
                    return contentStoreSyncClient.LogoPATCHAsync(contentStoreId, file, cancellationToken);
                });
            });
        }
        public Task SaveContentStoreHeaderImage(Guid contentStoreId, FileParameter file, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.HeaderPATCHAsync(contentStoreId, file, cancellationToken);
            });
        }
        public Task SaveContentStoreBackgroundImage(Guid contentStoreId, FileParameter file, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.BackgroundPATCHAsync(contentStoreId, file, cancellationToken);
            });
        }

        #endregion Stores
        #region Delete

        /// <summary>
        /// Deletes the store itself, while the three methods after it each remove only one image of
        /// the store.
        /// </summary>
        public Task DeleteContentStore(Guid contentStoreId, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.ContentStoresDELETEAsync(contentStoreId, cancellationToken);
            });
        }
        public Task DeleteContentStoreLogoImage(Guid contentStoreId, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.LogoDELETEAsync(contentStoreId, cancellationToken);
            });
        }

        public Task DeleteContentStoreHeaderImage(Guid contentStoreId, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.HeaderDELETEAsync(contentStoreId, cancellationToken);
            });
        }

        public Task DeleteContentStoreBackgroundImage(Guid contentStoreId, CancellationToken cancellationToken = default)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.BackgroundDELETEAsync(contentStoreId, cancellationToken);
            });
        }
        #endregion Delete
    }
}
