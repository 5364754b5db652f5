/*
 * Reads and writes the categories of one content store, using the retry policy and client set up
 * by the shared base. Create builds the instance and awaits initialize before returning it, and
 * each method wraps a single generated client call in the inherited retry policy, passing the
 * caller's cancellation token through.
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
    public class ContentStoreCategoryApi : ContentStoreApiBase
    {
        private ContentStoreCategoryApi(ILogger logger) : base(logger) { }

        #region Create
        public static async Task<ContentStoreCategoryApi> Create(Guid? tenantId, ContentStoreCredentials credentials, ILogger logger = null, CancellationToken cancellationToken = default)
        {
            ContentStoreCategoryApi result = new ContentStoreCategoryApi(logger ?? Logging.LoggerFactory.Instance.CreateLogger<ContentStoreCategoryApi>());

            await result.initialize(new Guid?(tenantId.Value), credentials, cancellationToken);
            return result;
        }
        #endregion
        #region Categories
        public async Task<IEnumerable<GetCategory>> GetCategories(Guid contentStoreId, CancellationToken cancellationToken)
        {
            return await retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.CategoriesAllAsync(contentStoreId, cancellationToken);
            });
        }
        /// <summary>
        /// Posts the whole collection in one request, and a retried attempt resends the same
        /// collection.
        /// </summary>
        public Task UpdateCategories(Guid contentStoreId, IEnumerable<Category> category, CancellationToken cancellationToken)
        {
            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.CategoriesPOSTAsync(contentStoreId, category, cancellationToken);
            });
        }

        #endregion
    }
}
