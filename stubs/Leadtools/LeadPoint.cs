// Stand-in for the Leadtools toolkit (not served): a point in pixels.
namespace Leadtools
{
    public struct LeadPoint
    {
        public LeadPoint(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }

        public int Y { get; set; }
    }
}
