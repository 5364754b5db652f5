/*
 * Switches the calling thread to a given desktop for the lifetime of a using block. The
 * constructor saves the thread's current desktop and throws if the switch fails. Dispose restores
 * the saved desktop unless it was zero, and throws if the restore fails.
 */
using System;
using System.Security;

internal sealed partial class NativeHandleScope2 : IDisposable
{
	private nint previousDesktop;

	[SecuritySafeCritical]
	public NativeHandleScope2(DesktopSafeHandle desktop)
	{
		previousDesktop = NativeMethods.GetThreadDesktopHandle(NativeMethods.GetCurrentThreadId());
		if (!NativeMethods.SetThreadDesktopHandle(desktop))
		{
			throw new Exception(ManifestStrings.ResolveString(-42360100));
		}
	}

	[SecuritySafeCritical]
	public void Dispose()
	{
		if (previousDesktop != IntPtr.Zero && !NativeMethods.SetThreadDesktopHandle(new DesktopSafeHandle(previousDesktop, false)))
		{
			throw new Exception(ManifestStrings.ResolveString(-42360009));
		}
	}
}
