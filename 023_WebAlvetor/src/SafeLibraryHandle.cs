/*
 * Owns a loaded module handle and frees it with FreeLibrary when released. Zero and -1 count as
 * invalid and are never freed.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

[SecurityCritical]
internal sealed class SafeLibraryHandle : SafeHandleZeroOrMinusOneIsInvalid {
    [DllImport("kernel32.dll", EntryPoint = "FreeLibrary", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    private static extern bool FreeLibrary(nint library);

    /// <summary>
    /// Interop marshaling uses this parameterless constructor to create the handle when a native
    /// call returns one.
    /// </summary>
    [SecurityCritical]
    private SafeLibraryHandle() : base(true) { }

    [SecurityCritical]
    public SafeLibraryHandle(nint existingHandle, bool ownsHandle) : base(ownsHandle) {
        SetHandle(existingHandle);
    }

    [SecurityCritical]
    protected override bool ReleaseHandle() {
        return FreeLibrary(handle);
    }
}
