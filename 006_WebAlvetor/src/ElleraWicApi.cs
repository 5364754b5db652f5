/*
 * Defines two interop types. RuntimeVersionInfo is a sequential struct that records the unmanaged
 * sizes of itself and three layout structs, the executing assembly's version and the runtime
 * directory; SafeKernelHandle owns a Win32 handle and closes it on release.
 */
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

[StructLayout(LayoutKind.Sequential)]
internal struct RuntimeVersionInfo
{
  public int StructSize;
  public int HeaderSize;
  public int Reserved;
  public int RecordSize;
  public int VersionMajor;
  public int VersionMinor;
  public int VersionBuild;
  public int VersionRevision;
  [MarshalAs (UnmanagedType.LPWStr)]
  public string RuntimeDirectory;
  public int TrailerSize;


  public RuntimeVersionInfo (bool initialize)
  {
    // Marshal.SizeOf gives the unmanaged size, which can differ from the managed one; the string
    // field counts as a pointer.
    this.StructSize = Marshal.SizeOf (typeof (RuntimeVersionInfo));
    this.HeaderSize = Marshal.SizeOf (typeof (ModuleHeaderLayout));
    this.Reserved = 0;
    this.RecordSize = Marshal.SizeOf (typeof (ModuleRecordLayout));

    // Build and Revision are -1 when the assembly version leaves them unset.
    var version = System.Reflection.Assembly.GetExecutingAssembly ().GetName ().Version;
    this.VersionMajor = version.Major;
    this.VersionMinor = version.Minor;
    this.VersionBuild = version.Build;
    this.VersionRevision = version.Revision;

    this.RuntimeDirectory = System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory ();
    this.TrailerSize = Marshal.SizeOf (typeof (ModuleTrailerLayout));
  }
}





[System.Security.SecurityCritical]
internal sealed class SafeKernelHandle :
    SafeHandleZeroOrMinusOneIsInvalid
{

  [DllImport ("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  [ReliabilityContract (Consistency.WillNotCorruptState, Cer.Success)]
  private static extern bool CloseHandle (nint handle);


  [System.Security.SecurityCritical]
  private SafeKernelHandle () : base (true) { }
  [System.Security.SecurityCritical]
  public SafeKernelHandle (nint existingHandle, bool ownsHandle) : base (ownsHandle)
  {
    base.SetHandle (existingHandle);
  }


  [System.Security.SecurityCritical]
  protected override bool ReleaseHandle ()
  {
    // Runs only for owned handles that are not 0 or -1; false reports a failed close.
    return CloseHandle (this.handle);
  }

}
