using System;

// Restored for the build: abot(other, flags), the full comparison DocumentOptimizer makes after grouping candidates by
// abow's hash ("the full comparison decides, so a hash collision never merges different masks") = NThing_Compare
// (NativeThingHandle.Compare, third argument blobLimit), a nonzero result read as equal (as the twin NAtom_Compare callers
// do). abow(h) hands on to abow(int) (PixMap.Compare.cs); `h` (h.cs) holds a placeholder value, native value not shown.
internal sealed partial class PixMap
{
    internal bool abot(PixMap other, h flags)
    {
        bool result = this.NativeHandle.Compare(other.NativeHandle, (int)flags) != 0;
        GC.KeepAlive(this);
        GC.KeepAlive(other);
        return result;
    }

    internal int abow(h flags)
    {
        return abow((int)flags);
    }
}
