// Stand-in for the Leadtools toolkit (not served): the corner the first pixel row starts at.
namespace Leadtools
{
    public enum RasterViewPerspective
    {
        TopLeft = 1,
        BottomLeft = 4,
    }
}
