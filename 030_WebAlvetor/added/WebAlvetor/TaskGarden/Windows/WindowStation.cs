// The worker process's Win32 call that closes a window station.
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.TaskGarden.Windows
{
	internal static class WindowStation
	{
		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool CloseWindowStation(IntPtr handle);
	}
}
