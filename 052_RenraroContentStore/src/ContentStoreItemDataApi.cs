/*
 * Reads and writes the data rows of one item in a content store, along with their references.
 * Writes are split into chunks whose size comes from the app setting
 * ContentStore:ItemData:ChunkSize, with 500 as the default, and each chunk is sent in order as its
 * own retried request.
 */
using Renraro.EnumerableUtils;
using Renraro.Lib.Utils;
using Renraro.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using System.Threading.Tasks;
using ILogger = Serilog.ILogger;

namespace Renraro.ContentStore
{
    public class ContentStoreItemDataApi : ContentStoreApiBase
    {
        private ContentStoreItemDataApi(ILogger logger) : base(logger) 
        {
            // The chunk size is read on each construction into a static field, so the value read
            // by the latest instance applies to every instance.
            _chunkSize = SettingsUtils.GetIntegerSettingOrDefault(ConfigurationManager.AppSettings, "ContentStore:ItemData:ChunkSize", 500);
        }
        #region Create
        public static async Task<ContentStoreItemDataApi> Create(Guid? tenantId, ContentStoreCredentials credentials, ILogger logger = null, CancellationToken cancellationToken = default)
        {
            ContentStoreItemDataApi result = new ContentStoreItemDataApi(logger ?? Logging.LoggerFactory.Instance.CreateLogger<ContentStoreItemDataApi>());

            await result.initialize(tenantId, credentials, cancellationToken);
            return result;
        }
        #endregion
        #region ItemData

        public async Task<IEnumerable<GetItemData>> GetItemDatas(Guid contentStoreId, Guid itemId, CancellationToken cancellationToken)
        {
            return await retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.ItemDataAllAsync(contentStoreId, itemId);
            });
        }
        public async Task<IEnumerable<GetItemDataReference>> GetItemDataReferences(Guid contentStoreId, Guid itemId, CancellationToken cancellationToken)
        {
            return await retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.ReferenceAsync(contentStoreId, itemId);
            });
        }
        /// <summary>
        /// Chunks are sent one after another; for example 1,200 items with a size of 500 go out as
        /// 500, 500 and 200. Each chunk is retried on its own, so if a later chunk fails for good,
        /// the earlier chunks have already been sent.
        /// </summary>
        public async Task UpdateItemDatas(Guid contentStoreId, Guid itemId, IEnumerable<ItemData> itemDatas, CancellationToken cancellationToken)
        {
            foreach (ItemData[] itemChunks in itemDatas.Chunk(_chunkSize))
            {
                await retryPolicy.ExecuteAsync(() =>
                {
                    return contentStoreSyncClient.ItemDataAsync(contentStoreId, itemId, itemChunks);
                });
            }
        }
        #endregion ItemData

        private static int _chunkSize = 500;
    }
}
