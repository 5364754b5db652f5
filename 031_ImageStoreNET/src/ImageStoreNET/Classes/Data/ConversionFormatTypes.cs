namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// What a conversion format produces.
    /// </summary>
    public enum ConversionFormatTypes
    {
        Original = 0,
        Jpeg = 1,
        Gif = 2,
        Png = 3,
        ImageTag = 4
    }
}
