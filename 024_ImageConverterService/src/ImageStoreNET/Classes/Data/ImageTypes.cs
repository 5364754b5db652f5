// ImageStoreNET type that only the converter service uses (the shared core is ImageStoreNET.Core): the image file types the converter tells apart.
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
