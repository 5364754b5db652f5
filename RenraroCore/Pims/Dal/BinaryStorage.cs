namespace Pims.Dal
{
    /// <summary>Where binaries are kept (Metadata.BinaryStorage).</summary>
    public enum BinaryStorage
    {
        Database = 0,
        FileSystem = 1
    }
}
