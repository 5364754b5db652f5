/*
 * Holds a NativeCallback delegate, formats its function pointer as text, and lets callers keep the
 * delegate reachable with GC.KeepAlive.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
struct KeepAliveHandle
{
	private NativeCallback callback;

	public KeepAliveHandle(NativeCallback callback)
	{
		this.callback = callback;
	}

	public string GetHandleText()
	{
		return Utilities.FormatFunctionPointer(callback);
	}

	public void KeepAlive()
	{
		GC.KeepAlive(callback);
	}
}
