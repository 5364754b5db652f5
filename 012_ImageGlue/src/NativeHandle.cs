/*
 * Wraps a raw native pointer so callers can test for zero.
 */
using System;

internal struct NativeHandle
{
	public IntPtr Value;
	public NativeHandle(IntPtr value) {
        Value = value;
	}

	public bool IsNull() {
        return Value == IntPtr.Zero;
	}
}
