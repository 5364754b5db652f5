// Stand-in for the Leadtools toolkit (not served): dispatch block of a filter's load call; Image receives
// a GCHandle of the loaded RasterImage (freed with fltFreeData, DATATYPE.Image).
using System;

namespace Leadtools.Internal
{
    public unsafe struct _LOADDISPATCH
    {
        public char* FileName;
        public int PageNumber;
        public int Resolution;
        public IntPtr Image;
    }
}
