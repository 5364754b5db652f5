/*
 * Wraps one native pointer; IsEmpty tests it against IntPtr.Zero.
 */
using System;

internal struct IntPtrCell {
	internal IntPtr Pointer;

	public IntPtrCell(IntPtr pointer) {
		this.Pointer = pointer;
	}

	public Boolean IsEmpty() {
		return Pointer == IntPtr.Zero;
	}
}
