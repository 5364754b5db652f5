/*
 * Lists, uploads and updates file metadata for a tenant's files in the content store. A static
 * Create awaits the base initialize so the authenticated client is ready; each method checks its
 * arguments through ArgumentValidation before any request and then passes them to the generated
 * client, with the listing and the metadata update run through the inherited retry policy.
 */
using Renraro.Lib.Exceptions;
using Renraro.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ILogger = Serilog.ILogger;

namespace Renraro.ContentStore
{
    public class ContentStoreFileApi : ContentStoreApiBase
    {
        private ContentStoreFileApi(ILogger logger) : base(logger) { }

        #region Create
        public static async Task<ContentStoreFileApi> Create(Guid? tenantId, ContentStoreCredentials credentials, ILogger logger = null, CancellationToken cancellationToken = default)
        {
            ContentStoreFileApi result = new ContentStoreFileApi(logger ?? Logging.LoggerFactory.Instance.CreateLogger<ContentStoreFileApi>());

            await result.initialize(tenantId, credentials, cancellationToken);
            return result;
        }
        #endregion
        public async Task<IEnumerable<FileMetadata>> GetFileReferences(Guid tenantId, CancellationToken cancellationToken)
        {
            // Validation runs before the retry policy, so an invalid argument throws at once and
            // is never retried.
            ArgumentValidation.ThrowIfNullOrEmpty(tenantId, nameof(tenantId));
            return await retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.FilesAllAsync(tenantId, cancellationToken);
            });
        }
        /// <summary>
        /// A missing point of interest becomes coordinates 0 and 0, so metadata whose
        /// PointOfInterest is null is sent with X = 0 and Y = 0.
        /// </summary>
        public Task CreateFile(Guid tenantId, Guid fileId, FileParameter body, ContentStoreFileMetadata metadata, CancellationToken cancellationToken)
        {
            ArgumentValidation.ThrowIfNullOrEmpty(tenantId, nameof(tenantId));
            ArgumentValidation.ThrowIfNull(body, nameof(body));
            ArgumentValidation.ThrowIfNull(metadata, nameof(metadata));

            return contentStoreSyncClient.FilesPOSTAsync(tenantId, fileId, fileId, metadata.FileName, metadata.SyncToken, metadata.PointOfInterest?.X ?? 0, metadata.PointOfInterest?.Y ?? 0,
                body, cancellationToken);
        }
        /// <summary>
        /// Copies the caller's metadata into the service's FileMetadata shape once, outside the
        /// lambda, so every retry sends the same object; an absent point of interest becomes (0,
        /// 0).
        /// </summary>
        public Task UpdateFileMetadata(Guid tenantId, Guid fileId, ContentStoreFileMetadata metadata, CancellationToken cancellationToken)
        {
            ArgumentValidation.ThrowIfNullOrEmpty(tenantId, nameof(tenantId));
            ArgumentValidation.ThrowIfNullOrEmpty(fileId, nameof(fileId));
            ArgumentValidation.ThrowIfNull(metadata, nameof(metadata));

            FileMetadata fileMetadata = new FileMetadata()
            {
                FileId = fileId,
                FileName = metadata.FileName,
                SyncToken = metadata.SyncToken,
                PointOfInterest = new PointOfInterest()
                {
                    X = metadata.PointOfInterest?.X ?? 0,
                    Y = metadata.PointOfInterest?.Y ?? 0
                }
            };

            return retryPolicy.ExecuteAsync(() =>
            {
                return contentStoreSyncClient.MetadataAsync(tenantId, fileId, fileMetadata, cancellationToken);
            });
        }
    }
}
