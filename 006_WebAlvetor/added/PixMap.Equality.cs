using System;

internal sealed partial class PixMap
{
    internal bool Matches(PixMap other, h flags)
    {
        bool result = this.NativeHandle.Compare(other.NativeHandle, (int)flags) != 0;
        GC.KeepAlive(this);
        GC.KeepAlive(other);
        return result;
    }

    internal int GetHash(h flags)
    {
        return GetHash((int)flags);
    }
}
