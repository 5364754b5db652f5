/*
 * Declares delegate shapes for native callbacks, fixing how strings cross the boundary as UTF-16
 * pointers and how an object crosses as a COM IDispatch interface.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace DocumentGlue.NET8;

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct NativeCallbacks : iw, adk
{
    /// <summary>
    /// Both the return value and the out result are marshaled as UTF-16 strings, and each data
    /// pointer travels with its own length.
    /// </summary>
    [return: MarshalAs(UnmanagedType.LPWStr)]
    internal delegate string StringResultCallback(NativeCallbacks.dmj owner, nint buffer, int bufferLength, nint handle1, nint handle2, nint handle3, nint handle4, nint data1, int data1Length, nint data2, int data2Length, nint data3, int data3Length, nint data4, int data4Length, [MarshalAs(UnmanagedType.LPWStr)] out string? result);

    /// <summary>
    /// A null target marshals as a null interface pointer.
    /// </summary>
    internal delegate void DispatchCallback([MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.IDispatch)] object? target);

    internal delegate void BufferCallback(nint source, int first, int second, nint context);

    internal delegate void NamedBufferCallback([MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.LPWStr)] string value, int mode, bool flag, nint data1, int data1Length, nint data2, int data2Length, nint context);
}
