using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Api;
using Renraro.Lib.Exceptions;
using Serilog;

namespace Pims.Dal
{
    /// <summary>
    /// Moves binaries into the storage the database is set to keep them in (Metadata.BinaryStorage),
    /// a chunk at a time, until none is left elsewhere.
    /// </summary>
    public static class BinaryMigrationHelper
    {
        private const int ChunkSize = 100;

        /// <summary>
        /// Throws ConfigurationException when the storage setting is incomplete or changes during
        /// the run, and TaskCanceledException when cancelled.
        /// </summary>
        public static async Task RunMigration(ICache cache, IBinaries binaries, ILogger logger, CancellationToken token)
        {
            BinaryStorage storage = binaries.GetBinaryStorage(out string storageServer);
            if (storage == BinaryStorage.FileSystem && string.IsNullOrWhiteSpace(storageServer))
                throw new ConfigurationException("Binary storage is set to the file system, but no folder (BinaryStorageServer) is set.");

            int moved = 0;
            while (true)
            {
                if (token.IsCancellationRequested)
                    throw new TaskCanceledException();

                List<Guid> ids = binaries.GetBinaryIdsNotInStorage(storage, ChunkSize);
                if (ids.Count == 0)
                    break;

                foreach (Guid id in ids)
                {
                    if (token.IsCancellationRequested)
                        throw new TaskCanceledException();
                    binaries.MoveBinaryToStorage(id, storage, storageServer);
                    moved++;
                }
                logger.Debug($"Moved {moved} binaries to storage {storage}.");

                BinaryStorage currentStorage = binaries.GetBinaryStorage(out string currentServer);
                if (currentStorage != storage || currentServer != storageServer)
                    throw new ConfigurationException($"Binary storage changed from {storage} to {currentStorage}.");

                await Task.Yield();
            }
        }
    }
}
