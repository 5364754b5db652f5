// Stand-in for the Norrovia host API: the file formats the image converter writes.

namespace Norrovia.Imaging.ImageHandling
{
    public enum OutputFormat
    {
        Jpeg,
        Png,
        Gif,
        Tiff,
        Bmp,
        WEBP
    }
}
