using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Data;
using Serilog;

namespace Renraro.ContentStore.Sync
{
    /// <summary>
    /// Synchronizes items with the remote Content Stores. The synchronization engine is not part of
    /// this build, so a run fails with that message (the scheduler records the task as failed).
    /// </summary>
    public static class ContentStoreSync
    {
        public static Task DoSyncAsync(List<Guid> contentStoreIds, IRenraroConnectionStringSettings connectionString, ILogger logger, CancellationToken cancellationToken)
        {
            logger.Warning("Content Store synchronization is not part of this build");
            throw new NotSupportedException("Content Store synchronization is not part of this build.");
        }
    }
}
