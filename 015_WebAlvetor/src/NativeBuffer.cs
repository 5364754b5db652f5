/*
 * Pairs an unmanaged pointer with a byte length and copies that memory into a new managed array on
 * request.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
struct NativeBuffer
{
    public IntPtr Handle;
    public int Length;

    public NativeBuffer(IntPtr handle, int length)
    {
        Handle = handle;
        Length = length;
    }

    public byte[] ToByteArray()
    {
        if (Length < 0)
        {
            return null;
        }
        // Negative length gives null, a zero handle an empty array.
        byte[] array = new byte[(Handle == IntPtr.Zero) ? 0 : Length];
        if (array.Length != 0)
        {
            Marshal.Copy(Handle, array, 0, array.Length);
        }
        return array;
    }
}
