// Stand-in for the Leadtools toolkit (not served): where an image keeps its pixels.
namespace Leadtools
{
    public enum RasterMemoryFlags
    {
        None = 0,
        Conventional = 1,
    }
}
