using Pims.Dal;

namespace Renraro.Api
{
    /// <summary>
    /// Where the database keeps its binaries (Metadata.BinaryStorage/BinaryStorageServer), as
    /// loaded. The storage outside the database (a folder of the file system here) is the cloud
    /// storage of the image tools.
    /// </summary>
    public class BinaryStorageCache
    {
        public BinaryStorageCache(BinaryStorage storage, string storageServer)
        {
            Storage = storage;
            StorageServer = storageServer;
        }

        public BinaryStorage Storage { get; }

        public string StorageServer { get; }

        /// <summary>The binaries are kept outside the database, in a storage that is named.</summary>
        public bool CloudStorageIsSetUp => Storage != BinaryStorage.Database && !string.IsNullOrWhiteSpace(StorageServer);

        public static BinaryStorageCache Load(string connectionString)
        {
            BinaryStorage storage = new Binaries(connectionString).GetBinaryStorage(out string storageServer);
            return new BinaryStorageCache(storage, storageServer);
        }
    }
}
