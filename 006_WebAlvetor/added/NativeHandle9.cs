using System.Runtime.InteropServices;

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
