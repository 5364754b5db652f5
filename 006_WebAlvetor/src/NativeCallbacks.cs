/*
 * Declares delegate types that carry calls across the native boundary, with attributes fixing how
 * each string and object argument is marshalled.
 */
using System;
using System.Runtime.InteropServices;

internal partial struct NativeCallbacks : INativeInterop, ICallbackTable
{
    /// <summary>
    /// Only plain ints and raw pointers here, so msg arrives unconverted and must be read by the
    /// receiver itself.
    /// </summary>
    internal delegate void BufferCallback(IntPtr userParam, int done, int total, IntPtr msg);

    /// <summary>
    /// The returned string and argsOut are marshalled as null-terminated UTF-16 strings.
    /// </summary>
    [return: MarshalAs(UnmanagedType.LPWStr)]
    internal delegate string QueryCallback(
        NativeContext cmd,
        IntPtr userParam,
        int width,
        IntPtr imgClrspcIf,
        IntPtr imgClrbuf,
        IntPtr imgClrbufBytes,
        IntPtr imgClrbufEltype,
        IntPtr imgClrbufPixps,
        int imgClrbufWidthBytes,
        IntPtr imgMaskbuf,
        int imgMaskbufWidthBytes,
        IntPtr imgMaskbufBytes,
        int imgMaskbufEltype,
        IntPtr imgMaskbufPixps,
        int imgMaskbufPixpsBytes,
        [MarshalAs(UnmanagedType.LPWStr)] out string argsOut
    );

    /// <summary>
    /// The bool uses default delegate marshalling, a 4-byte Win32 BOOL.
    /// </summary>
    internal delegate void LogCallback([MarshalAs(UnmanagedType.LPWStr)] string msg,
        [MarshalAs(UnmanagedType.LPWStr)] string msgDetails, int overrideMinSeverity, bool isTransient,
        IntPtr sr, int H1, IntPtr sg, int H2, IntPtr sb);

    /// <summary>
    /// val crosses as an IDispatch COM interface pointer.
    /// </summary>
    internal delegate void ObjectCallback([MarshalAs(UnmanagedType.LPWStr)] string key,
        [MarshalAs(UnmanagedType.IDispatch)] object val);
}
