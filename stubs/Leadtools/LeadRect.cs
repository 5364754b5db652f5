// Stand-in for the Leadtools toolkit (not served): a rectangle in pixels.
namespace Leadtools
{
    public struct LeadRect
    {
        public LeadRect(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public LeadRect(LeadPoint location, LeadSize size)
            : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        public int X { get; set; }

        public int Y { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
