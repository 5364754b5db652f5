// NativeHandleScope2's private Win32 declarations.
using System;
using System.Runtime.InteropServices;

internal sealed partial class NativeHandleScope2
{
	private static class NativeMethods
	{
		[DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId")]
		public static extern uint GetCurrentThreadId();

		[DllImport("user32.dll", EntryPoint = "GetThreadDesktop", SetLastError = true)]
		public static extern IntPtr GetThreadDesktopHandle(uint threadId);

		[DllImport("user32.dll", EntryPoint = "SetThreadDesktop", SetLastError = true)]
		public static extern bool SetThreadDesktopHandle(DesktopSafeHandle desktop);
	}
}
