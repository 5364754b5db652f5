using System.Runtime.InteropServices;

// Restored for the build: missing from every copy; its members follow from the callers. One HTML parameter record
// as the native engine exchanges them with HtmlParameterDictionary: an array of these is read from the engine's
// buffer (FromBuffer: record index times the record size the engine passes) and one is handed back to it
// (Doc.OnFontRequest passes Marshal.SizeOf of it as the record size), so it is a sequential struct. The code names
// it also UpdateItem, dje_zTU67…_ejd and NativeInitEntry (the record HtmlParameter.ToRecord builds is what
// HtmlParameterDictionary.Entry2.ToRecord returns as UpdateItem, ExportEntries hands out as dje_zTU67…_ejd[] and
// Doc.OnFontRequest passes to NativeHandle5.Initialize as NativeInitEntry[]):
// global aliases. Fields in the order ToRecord sets them: the entry state, the slot, the key, the value, the
// conversion.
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
