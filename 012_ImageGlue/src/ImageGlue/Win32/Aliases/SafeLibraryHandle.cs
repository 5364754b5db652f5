/*
 * Wraps a loaded Windows module handle so that disposing or finalizing it calls kernel32
 * FreeLibrary. Zero and minus one count as invalid, so release runs only for other values and only
 * when the handle is owned.
 */
namespace ImageGlue.Win32.Aliases{using System;using System.Security;using System.Security.Permissions;using Microsoft.Win32.SafeHandles;using System.Runtime.InteropServices;[SecurityCriticalAttribute]sealed class SafeLibraryHandle:Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid{[System.Runtime.InteropServices.DllImport("kernel32.dll",EntryPoint = "FreeLibrary",SetLastError=true)][System.Security.SuppressUnmanagedCodeSecurity][System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState,System.Runtime.ConstrainedExecution.Cer.Success)]private static extern bool FreeLibrary(System.IntPtr hModule);[System.Security.SecurityCritical]SafeLibraryHandle():base(true){}[System.Security.SecurityCritical]public SafeLibraryHandle(System.IntPtr existingHandle, bool ownsHandle):base(ownsHandle){
// Stores the pointer unchecked; with ownsHandle false, the module stays loaded afterward.
SetHandle(existingHandle);
}
/// <summary>
/// A false result from FreeLibrary reports a failed release.
/// </summary>
[System.Security.SecurityCriticalAttribute]protected override bool ReleaseHandle(){return FreeLibrary(handle);}}}
