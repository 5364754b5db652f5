namespace Pims.Dal
{
    /// <summary>Which rendition of an image binary to read.</summary>
    public enum ImageSize
    {
        Original,
        Normal,
        Small,
        Thumbnail
    }
}
