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
