// SharedFileCache's calls into the job helper library.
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
