// Restored for the build: the desktop handle NativeHandleScope2 switches the thread to, ported from the other copy of the
// library (030_WebAlvetor/src/WebAlvetor/TaskGarden/Windows/SafeWindowDesktopHandle.cs: the same (handle, ownsHandle)
// constructor, zero and -1 invalid, released with CloseDesktop; user32 CloseDesktop declared here, as that copy's
// WindowDesktop helper is missing too).
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

internal partial class DesktopSafeHandle : SafeHandleZeroOrMinusOneIsInvalid
{
	public DesktopSafeHandle() : this(IntPtr.Zero, true)
	{
	}

	public DesktopSafeHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle)
	{
		SetHandle(handle);
	}

	[DllImport("user32.dll", EntryPoint = "CloseDesktop", SetLastError = true)]
	private static extern bool CloseDesktop(IntPtr desktop);

	protected override bool ReleaseHandle()
	{
		return CloseDesktop(handle);
	}
}
