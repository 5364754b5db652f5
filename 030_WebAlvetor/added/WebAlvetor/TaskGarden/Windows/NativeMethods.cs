// The worker process's Win32 call that closes a process handle.
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.TaskGarden.Windows
{
	internal static class NativeMethods
	{
		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool CloseHandle(IntPtr handle);
	}
}
