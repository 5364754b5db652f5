// Stand-in for the Leadtools toolkit (not served): dispatch block of a filter's save call; Image is a
// GCHandle of the RasterImage to save; Append adds it as the last page of an existing file.
using System;

namespace Leadtools.Internal
{
    public unsafe struct _SAVEDISPATCH
    {
        public char* FileName;
        public IntPtr Image;
        public int Append;
    }
}
