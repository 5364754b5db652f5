// Restored for the build: the one-argument overloads StreamObject's own IsWellFormed()/IsWellFormed(bool)/CanDecode()/
// CanEncode()/IsDecodable() call (IsWellFormed(check, -1), CanDecode(false) …). They are the older copy's compress
// members (030, ABCpdf8 StreamObject: CompressFlate(force), CompressAsciiHex(force), CompressAscii85(force),
// CompressRunLength(force), each a property read with index force ? 1 : 0, nonzero = done, in that order before
// Decompress and ClearData) and the wrappers NativeHandle6 declares in the same order and shape and nobody calls:
// TrySetFlag(value, flag) (the Flate call with its level: NThing_CompressFlate(thing, bool, int) is the one native
// entry of that shape), SetFirstFlag/SetSecondFlag/SetThirdFlag(value) = HasProp(LookupKey071/072/073, value ? 1 : 0).
internal partial class StreamObject
{
	public bool IsWellFormed(bool check, int level)
	{
		bool result = this.GetHandle().TrySetFlag(check, level);
		System.GC.KeepAlive(this);
		return result;
	}

	public bool CanDecode(bool force)
	{
		bool result = this.GetHandle().SetFirstFlag(force);
		System.GC.KeepAlive(this);
		return result;
	}

	public bool CanEncode(bool force)
	{
		bool result = this.GetHandle().SetSecondFlag(force);
		System.GC.KeepAlive(this);
		return result;
	}

	public bool IsDecodable(bool force)
	{
		bool result = this.GetHandle().SetThirdFlag(force);
		System.GC.KeepAlive(this);
		return result;
	}
}
