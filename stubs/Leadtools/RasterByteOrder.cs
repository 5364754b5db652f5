// Stand-in for the Leadtools toolkit (not served): the order of the colour bytes of a pixel.
namespace Leadtools
{
    public enum RasterByteOrder
    {
        Rgb = 0,
        Bgr = 1,
        Gray = 2,
    }
}
