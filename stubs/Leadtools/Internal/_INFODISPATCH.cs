// Stand-in for the Leadtools toolkit (not served): dispatch block of a filter's info call; the filter
// fills in the fields after FileName and PageNumber.
namespace Leadtools.Internal
{
    public unsafe struct _INFODISPATCH
    {
        public char* FileName;
        public int PageNumber;
        public int Width;
        public int Height;
        public int BitsPerPixel;
        public int XResolution;
        public int YResolution;
        public int TotalPages;
    }
}
