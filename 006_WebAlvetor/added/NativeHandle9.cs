using System.Runtime.InteropServices;

// Restored for the build: missing from every copy; its members follow from the callers (NativeBuffer2): a block of
// native memory, its pointer and its length in bytes (a struct: NativeBuffer2 clears both on its own copy after
// freeing), and ToArray copying the block into a managed array.
[StructLayout(LayoutKind.Auto)]
internal partial struct NativeHandle9
{
	public nint Pointer;
	public int Length;

	public NativeHandle9(nint pointer, int length) {
		Pointer = pointer;
		Length = length;
	}

	public byte[] ToArray() {
		byte[] data = new byte[Length];
		if (Length > 0) Marshal.Copy(Pointer, data, 0, Length);
		return data;
	}
}
