/*
 * Wraps one native handle; IsNull tests it against IntPtr.Zero.
 */
using System;

internal struct IntPtrHandle {
	internal IntPtr Handle;

	public IntPtrHandle(IntPtr handle) {
		this.Handle = handle;
	}

	public Boolean IsNull() {
		return Handle == IntPtr.Zero;
	}
}
