/*
 * Owns a native pointer and length; Release frees the pointer through AtomHandle and zeroes both
 * fields, so a second Release on the same copy does nothing.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct NativeBuffer2 {
	public NativeHandle9 Buffer;
	public NativeBuffer2(nint ptr, int length) {
		Buffer = new NativeHandle9(ptr, length);
	}

	public void Release() {
		// Because this is a struct, zeroing affects only this copy, and other copies keep the old
		// pointer.
		if (Buffer.Pointer != nint.Zero) {
			AtomHandle.FreeHandle(Buffer.Pointer);
			Buffer.Pointer = nint.Zero;
			Buffer.Length = 0;
		}
	}

	public byte[] ToArray() {
		return Buffer.ToArray();
	}
}
