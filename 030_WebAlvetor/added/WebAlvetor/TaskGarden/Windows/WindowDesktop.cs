// Restored for the build: the worker-process core's Win32 bridge is in no copy. Only the call that the safe
// handles make is written: it closes a desktop through the Windows API of the same name.
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.TaskGarden.Windows
{
	internal static class WindowDesktop
	{
		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool CloseDesktop(IntPtr handle);
	}
}
