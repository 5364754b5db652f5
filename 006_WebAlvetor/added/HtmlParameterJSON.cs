using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal partial struct HtmlParameterJSON
{
	public int Reserved;
	public int Count;
	public string Name;
	public string Title;
	public int Priority;

	internal static HtmlParameterJSON FromBuffer(int recordSize, nint buffer, int index) {
		return Marshal.PtrToStructure<HtmlParameterJSON>(buffer + (nint)index * recordSize);
	}
}
