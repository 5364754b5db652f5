using System;

internal sealed partial class PixMap
{
    internal bool Matches(PixMap other, PixMapCompareFlags flags)
    {
        bool result = this.NativeHandle.Compare(other.NativeHandle, (int)flags) != 0;
        GC.KeepAlive(this);
        GC.KeepAlive(other);
        return result;
    }

    internal int GetHash(PixMapCompareFlags flags)
    {
        return GetHash((int)flags);
    }
}
