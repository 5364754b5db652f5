using System.Runtime.InteropServices;
using System.Security;

// Restored for the build: the class's native methods, which its static file delete calls as
// NativeMethods.DeleteFile(path) and which the class no longer declares. DeleteFile is the Win32 API of that name
// (kernel32 DeleteFileW: BOOL DeleteFileW(LPCWSTR lpFileName)), declared in this code's own way for kernel32 entry
// points (SafeLibraryHandle.FreeLibrary, ElleraWicApi.CloseHandle: SetLastError, no security check).
internal sealed partial class TempFileCleaner
{
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		[DllImport("kernel32.dll", EntryPoint = "DeleteFileW", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
		public static extern bool DeleteFile(string path);
	}
}
