/*
 * Declares the delegate signatures that native code calls back through, with marshalling
 * attributes setting how strings, COM objects and out values cross the native boundary.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using static NativeCallbacks;

#pragma warning disable CA1416

internal partial struct NativeCallbacks : ICallbackHost, IHostCallbacks {

    /// <summary>
    /// Native code passes each LPWStr argument as a null-terminated UTF-16 pointer, and the
    /// marshaller converts it to a managed string.
    /// </summary>
    internal delegate void NotifyCallback(
        [MarshalAs(UnmanagedType.LPWStr)]string oldogp,
        [MarshalAs(UnmanagedType.LPWStr)]string odt,
        int olrow,
        bool ofile,
        nint act,
        int par,
        nint pic,
        int pageinfo,
        nint hffile
    );


    /// <summary>
    /// Both the returned string and errinfo go back to native code as UTF-16 strings, while the
    /// nint parameters arrive as raw values.
    /// </summary>
    [return: MarshalAs(UnmanagedType.LPWStr)]
    internal delegate string QueryStringCallback(
        ContextHandle path,
        nint extension,
        int filesize,
        nint password,
        nint act,
        nint par,
        nint newact,
        nint newpar,
        int pic,
        nint defaultmark,
        int parainfo,
        nint hffile,
        int forcermlf,
        nint ptnperchar,
        int minwordlen,

        [MarshalAs(UnmanagedType.LPWStr)]
        out string errinfo
    );


    /// <summary>
    /// The marshaller turns server into a managed object from a COM IDispatch interface.
    /// </summary>
    internal delegate void ScriptObjectCallback(
        [MarshalAs(UnmanagedType.LPWStr)]string name,
        [MarshalAs(UnmanagedType.IDispatch)]object server
    );

    /// <summary>
    /// No argument is marshalled: ptr and pageinfo are raw native values.
    /// </summary>
    internal delegate void BufferCallback(
        nint ptr,
        int par,
        int pic,
        nint pageinfo
    );

}
#pragma warning restore CA1416
