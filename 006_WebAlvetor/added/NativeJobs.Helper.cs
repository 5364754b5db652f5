// Restored for the build: SharedFileCache's calls into the job helper library, from its calls:
// - LoadLibrary(Location): the helper library is kept loaded while the job starts (`using`); SafeLibraryHandle is
//   the handle kernel32 returns for a loaded module ("the marshaller fills in the handle itself when an API returns
//   this type") and frees it on Dispose: kernel32 LoadLibraryW.
// - StartJob(keys, flags, config, out errorCode, out error): starts the job in the helper library and returns its job
//   handle; the library's entry point is not shown anywhere and the library is a Windows one: it fails plainly here.
// - Report(path) (SharedFileCache.SetLogPath): the helper library's log path; kept, as the library is not
//   available to hand it to (open).
using System;
using System.Runtime.InteropServices;

internal static partial class NativeJobs
{
	[DllImport("kernel32.dll", EntryPoint = "LoadLibraryW", CharSet = CharSet.Unicode, SetLastError = true)]
	public static extern SafeLibraryHandle LoadLibrary(string path);

	private static string logPath;

	public static SafeKernelHandle StartJob(string primaryKey, string secondaryKey, int flags, string tertiaryKey, string config, out int errorCode, out string error)
	{
		throw new PlatformNotSupportedException("The job helper library's start entry is not available on this platform.");
	}

	public static void Report(string path)
	{
		logPath = path;
	}
}
