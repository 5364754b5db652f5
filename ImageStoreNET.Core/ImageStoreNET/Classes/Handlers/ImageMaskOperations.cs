namespace ImageStoreNET.Classes.Handlers
{
    /// <summary>What an image mask does: nothing, set the alpha channel, or draw the mask image over.</summary>
    public enum ImageMaskOperations
    {
        None = 0,
        Alpha,
        Image
    }
}
