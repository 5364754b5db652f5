// Stand-in for the Leadtools toolkit (not served): dispatch block of a filter's CMYK save; Images is a
// GCHandle of a RasterImage[] whose images become the pages, in CMYK.
using System;

namespace Leadtools.Internal
{
    public unsafe struct _SAVECMYKARRAYDISPATCH
    {
        public char* FileName;
        public IntPtr Images;
    }
}
