// Stand-in for the Leadtools toolkit (not served): a size in pixels.
namespace Leadtools
{
    public struct LeadSize
    {
        public LeadSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
