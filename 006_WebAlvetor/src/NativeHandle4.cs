/*
 * Wraps a raw native pointer and reports whether it is zero.
 */
using System;

internal struct NativeHandle4
{
    public nint Pointer;

    public NativeHandle4(nint pointer)
    {
        Pointer = pointer;
    }

    public bool IsNull()
    {
        return Pointer == IntPtr.Zero;
    }
}
