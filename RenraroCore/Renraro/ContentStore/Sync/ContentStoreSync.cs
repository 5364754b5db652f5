using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using System.Threading.Tasks;
using Pims;
using Renraro.Data;
using Renraro.Lib;
using Renraro.Model;
using Serilog;

namespace Renraro.ContentStore.Sync
{
    /// <summary>
    /// Synchronizes the given Content Stores with the item store: opens a session, reads the stored
    /// Content Store credentials (the connection string from the settings, else the "ContentStore"
    /// connection string) and sends each store's item data (<see cref="ContentStoreSyncHelper"/>).
    /// </summary>
    public static class ContentStoreSync
    {
        public static async Task DoSyncAsync(List<Guid> contentStoreIds, IRenraroConnectionStringSettings connectionString, ILogger logger, CancellationToken cancellationToken)
        {
            ISesInfo sesInfo = SesInfoFactory.CreateSesInfo(connectionString);

            ContentStoreCredentials credentials = sesInfo.Cache.Settings.Get<ContentStoreCredentials>() ?? throw new ConfigurationErrorsException("Content Store Credentials (ClientId and Secret) was not found.");
            if (string.IsNullOrWhiteSpace(credentials.ConnectionString))
            {
                credentials.ConnectionString = ConfigurationUtils.TryGetWebConnectionString("ContentStore")?.ConnectionString;
            }

            await DoSyncAsync(contentStoreIds, sesInfo, credentials, logger, cancellationToken);
        }

        public static async Task DoSyncAsync(List<Guid> contentStoreIds, ISesInfo sesInfo, ContentStoreCredentials credentials, ILogger logger, CancellationToken cancellationToken)
        {
            var helper = new ContentStoreSyncHelper(sesInfo, credentials, logger);
            foreach (Guid contentStoreId in contentStoreIds ?? new List<Guid>())
            {
                cancellationToken.ThrowIfCancellationRequested();
                logger.Information("Synchronizing Content Store {ContentStoreId}", contentStoreId);
                await helper.SyncContentStore(contentStoreId, cancellationToken);
            }
        }
    }
}
