namespace ImageStoreNET.Classes.Data
{
    /// <summary>What a conversion format produces; None, IDOL and Unknown keep the source's type.</summary>
    public enum ConversionFormatTypes
    {
        Original = 0,
        Jpeg = 1,
        Gif = 2,
        Png = 3,
        ImageTag = 4,
        Tiff = 5,
        None = 6,
        IDOL = 7,
        Unknown = 8
    }
}
