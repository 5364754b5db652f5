// Restored for the build: StreamObject.GetText() (ElementTransformHelper ×3, RenderCache): the reader beside
// WriteText(text) (NativeHandle6.SetString: the data property LookupKey063 as a string). NativeHandle6.GetString reads
// that property back; the older copy (030, ABCpdf8 StreamObject.GetText/SetText) reads and writes its data property as
// a string the same way, keeping the object alive after.
internal partial class StreamObject
{
	/// <summary>
	///  Get the raw content of the stream as a string.
	/// </summary>
	public string GetText()
	{
		string text = this.GetHandle().GetString();
		System.GC.KeepAlive(this);
		return text;
	}
}
