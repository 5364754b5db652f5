namespace ImageStoreNET.Classes.Data
{
    /// <summary>The image file types the converter tells apart.</summary>
    public enum ImageTypes
    {
        Unknown = 0,
        Jpeg,
        Gif,
        Png,
        Tiff,
        Eps
    }
}
