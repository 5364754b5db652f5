using System.Runtime.InteropServices;
using System.Security;

internal sealed partial class TempFileCleaner
{
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		[DllImport("kernel32.dll", EntryPoint = "DeleteFileW", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
		public static extern bool DeleteFile(string path);
	}
}
