// Stand-in for the Norrovia host API: the file type an image editor saves as.

namespace Norrovia.Imaging
{
    public enum ImageType
    {
        Unknown,
        Bitmap,
        Jpg,
        Gif,
        Png,
        WebP
    }
}
