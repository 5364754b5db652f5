/*
 * Manages the custom pages of a content store: reading one or all, creating, replacing and
 * deleting them. A static Create builds the instance and awaits the base initialize, so the
 * authenticated client exists before any call; each operation runs one generated client call
 * through the inherited retry policy.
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
    public class ContentStoreCustomPageApi : ContentStoreApiBase
    {
        private ContentStoreCustomPageApi(ILogger logger) : base(logger) { }

        #region Create
        public static async Task<ContentStoreCustomPageApi> Create(Guid? tenantId, ContentStoreCredentials credentials, ILogger logger = null, CancellationToken cancellationToken = default)
        {
            ContentStoreCustomPageApi result = new ContentStoreCustomPageApi(logger ?? Logging.LoggerFactory.Instance.CreateLogger<ContentStoreCustomPageApi>());

            await result.initialize(tenantId, credentials, cancellationToken);
            return result;
        }
        #endregion
        #region CustomPages

        public Task<GetCustomPage> GetCustomPage(Guid contentStoreId, Guid customPageId)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.CustomPagesGETAsync(contentStoreId, customPageId);
            });
        }
        public async Task<IEnumerable<GetCustomPage>> GetCustomPages(Guid contentStoreId)
        {
            return await retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.CustomPagesAllAsync(contentStoreId);
            });
        }
        /// <summary>
        /// Returns the Guid the service assigns to the new page.
        /// </summary>
        public Task<Guid> CreateCustomPage(Guid contentStoreId, CustomPage customPage)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.CustomPagesPOSTAsync(contentStoreId, customPage);
            });
        }
        /// <summary>
        /// Sends the full page with PUT, unlike the content store update, which uses PATCH.
        /// </summary>
        public Task UpdateCustomPage(Guid contentStoreId, Guid customPageId, CustomPage customPage)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.CustomPagesPUTAsync(contentStoreId, customPageId, customPage);
            });
        }

        /// <summary>
        /// Needs both ids because the page is addressed within its store.
        /// </summary>
        public Task DeleteCustomPage(Guid contentStoreId, Guid customPageId)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.CustomPagesDELETEAsync(contentStoreId, customPageId);
            });
        }

        #endregion
    }
}
