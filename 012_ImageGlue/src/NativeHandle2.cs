/*
 * Owns a native handle that is released through PdfNative.CloseHandle. The base class treats zero
 * and -1 as invalid and does not release them, so the zero handle from the parameterless
 * constructor is never closed.
 */
using System;
using System.Security;
using Microsoft.Win32.SafeHandles;

[SecurityCriticalAttribute]
internal sealed class NativeHandle2 : SafeHandleZeroOrMinusOneIsInvalid
{
    public NativeHandle2() : this(IntPtr.Zero, true)
    {
    }

    public NativeHandle2(IntPtr existingHandle, bool ownsHandle) : base(ownsHandle)
    {
        SetHandle(existingHandle);
    }

    [SecurityCriticalAttribute]
    protected override Boolean ReleaseHandle()
    {
        return PdfNative.CloseHandle(handle);
    }
}
