// Stand-in for the Leadtools toolkit (not served): one palette colour.
namespace Leadtools
{
    public struct RasterColor
    {
        public RasterColor(int r, int g, int b)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
        }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }
    }
}
