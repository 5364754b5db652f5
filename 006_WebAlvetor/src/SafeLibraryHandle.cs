/*
 * Owns a Windows module handle and frees it with FreeLibrary when the handle is disposed or
 * finalized. Zero and -1 count as invalid, so those values are never freed.
 */
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

[SecurityCritical]
internal sealed class SafeLibraryHandle : SafeHandleZeroOrMinusOneIsInvalid
{
    [DllImport("kernel32.dll", EntryPoint = "FreeLibrary", SetLastError = true)]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    private static extern bool FreeLibrary(nint hModule);

    /// <summary>
    /// Needed so P/Invoke can create the handle when returning it from a native call.
    /// </summary>
    [SecurityCritical]
    private SafeLibraryHandle()
        : base(ownsHandle: true)
    {
    }

    /// <summary>
    /// With ownsHandle false, ReleaseHandle is never run and the module stays loaded.
    /// </summary>
    [SecurityCritical]
    public SafeLibraryHandle(nint existingHandle, bool ownsHandle)
        : base(ownsHandle)
    {
        SetHandle(existingHandle);
    }

    [SecurityCritical]
    protected override bool ReleaseHandle()
    {
        // A false result reports a failed release to the runtime.
        return FreeLibrary(handle);
    }
}
