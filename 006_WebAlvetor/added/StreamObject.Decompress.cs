// Restored for the build: StreamObject.Decompress() (bjd.LoadData, ElementTransformHelper ×3: `if (!stream.Decompress())
// throw …; data = stream.GetBytes();`). The older copy (030, ABCpdf8 StreamObject.Decompress) reads the stream's
// decompress property with index 0 and returns whether it is nonzero, between its compress members and ClearData.
// NativeHandle6.GetFlag() is that read (HasProp(LookupKey074, 0)), between the compress-flag wrappers (071-073) and
// ClearState (075, which Decode() calls: ClearData's place); ImageGlueHelpers2 uses it in the same shape:
// `if (!handle.GetFlag()) throw …; data = handle.GetBytesValue();`.
internal partial class StreamObject
{
	/// <summary>
	///  Decompress the data in the stream.
	/// </summary>
	public bool Decompress()
	{
		bool result = this.GetHandle().GetFlag();
		System.GC.KeepAlive(this);
		return result;
	}
}
