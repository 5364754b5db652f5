// Stand-in for the Leadtools toolkit (not served): hands out GDI+ drawing surfaces on raster images.
namespace Leadtools.Drawing
{
    public static class RasterImagePainter
    {
        public static RasterGraphics CreateGraphics(RasterImage image)
        {
            return new RasterGraphics(image);
        }
    }
}
