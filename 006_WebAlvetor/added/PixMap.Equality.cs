using System;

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
