// Stand-in for the Leadtools toolkit (not served): kind of data a filter hands out and frees again.
namespace Leadtools.Internal
{
    public enum DATATYPE
    {
        /// <summary>A loaded RasterImage, held by a GCHandle.</summary>
        Image = 0,
    }
}
