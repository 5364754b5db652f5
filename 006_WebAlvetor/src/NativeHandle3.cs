/*
 * Wraps a native pointer value and tests it against IntPtr.Zero.
 */
using System;

internal struct NativeHandle3
{
	internal nint Pointer;

	public NativeHandle3(nint pointer)
	{
		Pointer = pointer;
	}

	public bool IsNull()
	{
		return Pointer == IntPtr.Zero;
	}
}
