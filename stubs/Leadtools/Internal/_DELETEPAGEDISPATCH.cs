// Stand-in for the Leadtools toolkit (not served): dispatch block of a filter's delete-page call.
namespace Leadtools.Internal
{
    public unsafe struct _DELETEPAGEDISPATCH
    {
        public char* FileName;
        public int PageNumber;
    }
}
