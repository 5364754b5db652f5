// Restored for the build: the native colour pipe a ColorPipeMapHandle hands out (XpsDocumentWriter._GetColorPipe,
// RecolorOperation, ColorResolver): a value wrapper over the native pointer, as ColorPipeMapHandle is: the callers
// take default(NativeHandle8) as "no pipe" and test IsSatisfied(), true only for the zero pointer. Equality over the
// pointer as ColorPipeMapHandle declares it (RecolorCache finds a pipe "by native identity"). ConvertColor(input,
// output) -> count throws NotSupportedException: no copy declares an entry point converting through a pipe alone (the
// older copy, 030 ABCpdf8, converts through the page object's NThing_ConvertColor(thing, pipe, color, comps, outColor,
// size), and the pipe's callers here hold no page object).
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
