/*
 * Wraps a native pointer; IsNull tests it against IntPtr.Zero.
 */
using System;

internal struct NativeHandle7
{
    internal nint Pointer;

    public NativeHandle7(nint pointer)
    {
        this.Pointer = pointer;
    }

    public bool IsNull()
    {
        return this.Pointer == IntPtr.Zero;
    }
}
