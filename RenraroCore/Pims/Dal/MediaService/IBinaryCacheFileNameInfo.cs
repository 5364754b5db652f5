namespace Pims.Dal.MediaService
{
    /// <summary>A stored binary as the media service names it.</summary>
    public interface IBinaryCacheFileNameInfo
    {
        /// <summary>The cache id: the binary id with the stored file's extension ("binaryid.ext").</summary>
        string ID { get; }

        /// <summary>The binary's own file name.</summary>
        string FileName { get; }
    }
}
