namespace Renraro.Drawing
{
    /// <summary>Image file formats the media service writes.</summary>
    public enum PImageFormat
    {
        Original,
        Jpeg,
        Png,
        Gif,
        Tiff,
        Bmp,
        Webp
    }
}
