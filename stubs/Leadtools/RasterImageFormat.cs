// Stand-in for the Leadtools toolkit (not served): the file formats the stand-in codecs read and write.
namespace Leadtools
{
    public enum RasterImageFormat
    {
        Unknown = 0,
        Bmp,
        Gif,
        Jpeg,
        Png,
        Tif,
        RasPdf,
    }
}
