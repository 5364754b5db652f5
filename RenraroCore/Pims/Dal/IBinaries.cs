using System;

namespace Pims.Dal
{
    /// <summary>The stored binaries (files), by id.</summary>
    public interface IBinaries
    {
        /// <summary>Stores (or replaces) the binary under the id.</summary>
        void SaveBinaryData(Guid id, string fileName, byte[] data);

        /// <summary>Stores (or replaces) the stream's bytes under the id, in the transaction when one is given; a failure comes back as the status.</summary>
        IBinaryProcessingStatus SaveBinaryData(Guid id, Renraro.Model.BinaryVariantState variantState, System.IO.Stream data, Renraro.Model.Binaries.BinaryDataType binaryDataType, BinaryInfo binaryInfo, System.Data.IDbTransaction trans = null);

        /// <summary>The binary (its bytes are always read).</summary>
        IBinaryDataInfo GetBinaryData(Guid id, bool getData);

        /// <summary>Stores a copy of the source binary under the target id; throws when there is no source.</summary>
        System.Threading.Tasks.Task CopyBinaryToThrowsExceptions(Guid sourceBinaryId, Guid targetBinaryId, System.Data.IDbTransaction trans, Renraro.Model.BinaryVariantState sourceBinaryVariantState, int? commandTimeout, System.Threading.CancellationToken cancellationToken);

        /// <summary>Every stored binary by id, name and size (no bytes), for an import to reuse identical files.</summary>
        System.Collections.Generic.List<Renraro.Model.ImporterCommon.IBinaryData> GetBinaryDataForImportFromBinaries();

        /// <summary>The binary, or null when there is none under the id.</summary>
        IBinaryDataInfo GetBinaryData(Guid id);

        /// <summary>
        /// The binary split into name and extension; data only when getData. Images are stored in
        /// one rendition, so every imageSize reads that one. Null when there is none under the id.
        /// </summary>
        BinaryData GetBinaryData(Guid id, bool getData, ImageSize imageSize);

        /// <summary>
        /// The binary with its size (its data too, whatever getData says: one rendition and one
        /// version are stored). Null when there is none under the id.
        /// </summary>
        IBinaryDataInfo GetBinaryData(Guid id, bool getData, ImageSize imageSize, Renraro.Model.BinaryVariantState variantState, System.Data.IDbTransaction transaction)
#if NETFRAMEWORK
            ; // .NET Framework has no default interface members: Binaries gives this there.
#else
            => GetBinaryData(id);
#endif

        void DeleteBinaryData(Guid id);

        /// <summary>Where the database keeps its binaries (Metadata.BinaryStorage/BinaryStorageServer).</summary>
        BinaryStorage GetBinaryStorage(out string storageServer);

        /// <summary>Up to maxCount ids of binaries kept elsewhere than in this storage.</summary>
        System.Collections.Generic.List<Guid> GetBinaryIdsNotInStorage(BinaryStorage storage, int maxCount);

        /// <summary>Moves one binary's data into this storage (storageServer: the folder of FileSystem).</summary>
        void MoveBinaryToStorage(Guid id, BinaryStorage storage, string storageServer);

        /// <summary>
        /// Deletes the binaries whose stored data does not match their recorded size; error is
        /// set when that fails, msg tells what was done.
        /// </summary>
        void CleanupInvalidBinaries(Renraro.API.ILongJobInformer longJobInformer, out string error, out string msg, int commandTimeout);
    }
}
