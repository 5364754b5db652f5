namespace Renraro.Api.Import
{
    /// <summary>How an import file is stored: as it is, or zipped.</summary>
    public enum BinaryStorageKind
    {
        None,
        Zipped
    }
}
