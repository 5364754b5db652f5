using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Npgsql;
using Pims;
using Renraro.Model;
using Serilog;

namespace Renraro.ContentStore.Sync
{
    /// <summary>
    /// Keeps a Content Store's item configurations and their item data in step with the item store:
    /// an item configuration names an item (with the items below it) and the features to publish; the
    /// values of those features are sent to the store as the configuration's item data. The tenant is
    /// the one the session's licence names.
    /// </summary>
    public class ContentStoreSyncHelper
    {
        private readonly ISesInfo _sesInfo;
        private readonly ContentStoreCredentials _credentials;
        private readonly ILogger _logger;

        public ContentStoreSyncHelper(ISesInfo sesInfo, ContentStoreCredentials credentials, ILogger logger = null)
        {
            _sesInfo = sesInfo;
            _credentials = credentials;
            _logger = logger ?? Logging.LoggerFactory.Instance.CreateLogger<ContentStoreSyncHelper>();
        }

        private Guid? TenantId => _sesInfo.License?.ContentStoreTenantId;

        public async Task<Guid> CreateItemConfiguration(Guid contentStoreId, ItemConfiguration itemConfiguration, CancellationToken cancellationToken)
        {
            ContentStoreItemApi items = await ContentStoreItemApi.Create(TenantId, _credentials, _logger, cancellationToken);
            Guid id = await items.CreateItemConfiguration(contentStoreId, itemConfiguration, cancellationToken);
            await SyncItemData(contentStoreId, id, itemConfiguration, cancellationToken);
            return id;
        }

        public async Task UpdateItemConfiguration(Guid contentStoreId, Guid itemId, ItemConfiguration itemConfiguration, CancellationToken cancellationToken)
        {
            ContentStoreItemApi items = await ContentStoreItemApi.Create(TenantId, _credentials, _logger, cancellationToken);
            await items.UpdateItemConfiguration(contentStoreId, itemId, itemConfiguration, cancellationToken);
            await SyncItemData(contentStoreId, itemId, itemConfiguration, cancellationToken);
        }

        /// <summary>Sends the current item data of every item configuration of the store.</summary>
        public async Task SyncContentStore(Guid contentStoreId, CancellationToken cancellationToken)
        {
            ContentStoreItemApi items = await ContentStoreItemApi.Create(TenantId, _credentials, _logger, cancellationToken);
            IEnumerable<GetItemConfiguration> configurations = await items.GetItemConfigurations(contentStoreId, cancellationToken);
            foreach (GetItemConfiguration configuration in configurations)
            {
                cancellationToken.ThrowIfCancellationRequested();
                await SyncItemData(contentStoreId, configuration.Id, configuration, cancellationToken);
            }
        }

        private async Task SyncItemData(Guid contentStoreId, Guid itemConfigurationId, ItemConfiguration itemConfiguration, CancellationToken cancellationToken)
        {
            List<ItemData> itemDatas = ReadItemData(itemConfiguration);
            _logger.Information("Content Store {ContentStoreId}: item configuration {ItemConfigurationId} ({Name}), {Count} values", contentStoreId, itemConfigurationId, itemConfiguration.Name, itemDatas.Count);
            ContentStoreItemDataApi itemDataApi = await ContentStoreItemDataApi.Create(TenantId, _credentials, _logger, cancellationToken);
            await itemDataApi.UpdateItemDatas(contentStoreId, itemConfigurationId, itemDatas, cancellationToken);
        }

        /// <summary>The values of the configured features of the item and the items below it.</summary>
        private List<ItemData> ReadItemData(ItemConfiguration itemConfiguration)
        {
            var result = new List<ItemData>();
            using var connection = new NpgsqlConnection(_sesInfo.ConnectionString);
            connection.Open();
            using var command = new NpgsqlCommand(
                "WITH RECURSIVE Tree AS (SELECT Id FROM Items WHERE Id = @itemId UNION SELECT i.Id FROM Items i JOIN Tree t ON i.ParentId = t.Id) " +
                "SELECT v.ItemId, f.Name, v.Language, v.Value FROM ItemValues v JOIN Tree t ON v.ItemId = t.Id JOIN Features f ON f.Id = v.FeatureId " +
                "WHERE f.Name = ANY(@features) ORDER BY v.ItemId, f.Name, v.Language, v.Sequence", connection);
            command.Parameters.AddWithValue("itemId", itemConfiguration.ItemId);
            command.Parameters.AddWithValue("features", (itemConfiguration.Features ?? new List<string>()).ToArray());
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                result.Add(new ItemData
                {
                    ItemId = reader.GetInt32(0),
                    Feature = reader.GetString(1),
                    Language = reader.GetString(2),
                    Value = reader.IsDBNull(3) ? null : reader.GetString(3)
                });
            }
            return result;
        }
    }
}
