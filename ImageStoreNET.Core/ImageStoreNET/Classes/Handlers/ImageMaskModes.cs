namespace ImageStoreNET.Classes.Handlers
{
    /// <summary>Whether the mask image also becomes the image's alpha channel.</summary>
    public enum ImageMaskModes
    {
        Normal = 0,
        Alpha
    }
}
