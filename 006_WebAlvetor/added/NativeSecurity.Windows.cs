// Restored for the build: the Windows queries the Office hosts and the cache set-up call on NativeSecurity, written
// from their callers:
// - Is64BitOperatingSystem() (OfficeInstallLocator: `IntPtr.Size != 4 || !Is64BitOperatingSystem()`) and IsWow64()
//   (CacheManager: `IntPtr.Size == 4 && IsWow64()`, the 32-bit process on a 64-bit system);
// - FindWindow(caption) / FindWindowByCaption(caption): the Office hosts set a fresh GUID as the application's
//   caption and find its top-level window by it ("so the new application window can be found by FindWindow"),
//   then read the owning process id from that window; a zero handle means not found;
// - ResourceHandle: CacheManager creates the 32-bit system directory (under the system root) inside
//   `using (new ResourceHandle())` only when a 32-bit process runs on a 64-bit system: the file-system
//   redirection of such a process is switched off for the block and restored on Dispose.
using System;
using System.Runtime.InteropServices;

internal partial class NativeSecurity
{
	[DllImport("user32.dll", EntryPoint = "FindWindowW", CharSet = CharSet.Unicode)]
	private static extern IntPtr FindWindowNative(string className, string windowName);

	[DllImport("kernel32.dll", EntryPoint = "Wow64DisableWow64FsRedirection", SetLastError = true)]
	private static extern bool DisableRedirection(out IntPtr oldValue);

	[DllImport("kernel32.dll", EntryPoint = "Wow64RevertWow64FsRedirection", SetLastError = true)]
	private static extern bool RevertRedirection(IntPtr oldValue);

	public static bool Is64BitOperatingSystem()
	{
		return Environment.Is64BitOperatingSystem;
	}

	public static bool IsWow64()
	{
		return Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess;
	}

	public static IntPtr FindWindow(string caption)
	{
		return FindWindowNative(null, caption);
	}

	public static IntPtr FindWindowByCaption(string caption)
	{
		return FindWindow(caption);
	}

	internal sealed class ResourceHandle : IDisposable
	{
		private IntPtr oldValue;
		private bool disabled;

		public ResourceHandle()
		{
			disabled = DisableRedirection(out oldValue);
		}

		public void Dispose()
		{
			if (disabled)
			{
				disabled = false;
				RevertRedirection(oldValue);
			}
		}
	}
}
