// NativeHandleScope's private Win32 declarations.
using System;
using System.Runtime.InteropServices;

internal sealed partial class NativeHandleScope
{
	private static class NativeMethods
	{
		[DllImport("user32.dll", EntryPoint = "GetProcessWindowStation", SetLastError = true)]
		public static extern IntPtr GetProcessWindowStationHandle();

		[DllImport("user32.dll", EntryPoint = "SetProcessWindowStation", SetLastError = true)]
		public static extern bool SetProcessWindowStationHandle(dje_zREQG7Z3NS8HDT66ZL34UNUZ2NJ3RDCULT8X9JFDNLRMZB7HSQVR8BT7HNZVA_ejd station);
	}
}
