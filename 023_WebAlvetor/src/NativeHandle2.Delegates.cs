/*
 * Declares the delegate signatures NativeHandle2 uses for callbacks across the native boundary.
 * LPWStr parameters marshal as null-terminated UTF-16 strings, and the IDispatch parameter passes
 * the object as a COM IDispatch pointer. NativeStringCallback returns both its result and its out
 * error string the same way.
 */
using System.Runtime.InteropServices;
using System.Security;
using int32 = System.Int32;

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct NativeHandle2 : INativeResource, INativeHandle {
    [return: MarshalAs(UnmanagedType.LPWStr)]
    internal delegate string NativeStringCallback(NativeHandle2.dmd owner, nint data, int32 dataLength, nint arg1, nint arg2, nint arg3, nint arg4, nint arg5, int32 count, nint buffer1, int32 length1, nint buffer2, int32 length2, nint buffer3, int32 length3, [MarshalAs(UnmanagedType.LPWStr)] out string error);

    internal delegate void HostCallback([MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.IDispatch)] object target);

    internal delegate void FormatFlags(nint source, int32 first, int32 second, nint context);

    internal delegate void HtmlEmbedCallback([MarshalAs(UnmanagedType.LPWStr)] string address, [MarshalAs(UnmanagedType.LPWStr)] string path, int32 mode, bool flag, nint data, int32 dataLength, nint extra, int32 extraLength, nint context);
}
