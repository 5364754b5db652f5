// The native colour pipe a ColorPipeMapHandle hands out.
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal partial struct NativeHandle8 : IValidatable
{
	private System.IntPtr handle;

	internal NativeHandle8(System.IntPtr value)
	{
		handle = value;
	}

	public bool IsSatisfied()
	{
		return handle == System.IntPtr.Zero;
	}

	internal System.IntPtr GetHandle()
	{
		return handle;
	}

	public override bool Equals(object other) { return other is NativeHandle8 && this == (NativeHandle8)other; }

	public override int GetHashCode() { return handle.GetHashCode(); }

	public static bool operator ==(NativeHandle8 left, NativeHandle8 right) { return left.handle == right.handle; }

	public static bool operator !=(NativeHandle8 left, NativeHandle8 right) { return !(left.handle == right.handle); }

	public int ConvertColor(double[] input, double[] output)
	{
		throw new System.NotSupportedException("NativeHandle8.ConvertColor: no native entry point converting a colour through a colour pipe is declared in this library.");
	}
}
