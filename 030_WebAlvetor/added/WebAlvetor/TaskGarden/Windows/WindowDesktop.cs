// The worker process's Win32 call that closes a desktop.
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
