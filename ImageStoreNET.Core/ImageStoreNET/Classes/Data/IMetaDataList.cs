namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// A list of metadata fields read by position.
    /// </summary>
    public interface IMetaDataList
    {
        MetaData this[int i] { get; }

        int Count { get; }
    }
}
