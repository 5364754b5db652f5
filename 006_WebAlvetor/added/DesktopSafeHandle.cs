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
