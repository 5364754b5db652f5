namespace ImageStoreNET.Developer.Core
{
    /// <summary>
    /// A control that holds the current file for the image controls inside it.
    /// </summary>
    public interface IFileSource
    {
        IVFileData CurrentFile { get; }
    }
}
