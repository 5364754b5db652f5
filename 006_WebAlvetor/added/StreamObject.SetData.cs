// Restored for the build: StreamObject.SetData, missing from every copy under that name (IccProfile overrides it and
// calls the base; PixMap, the JPEG writer, FormXObject and others call it with (bytes), (bytes, offset, length) and
// (bytes, clear)). The older copy's StreamObject (030/src/StreamObject.cs) declares, in this order, CopyFrom(stream),
// SetData(bytes), SetDataRange(bytes, offset, count), SetDataClearing(bytes, restoreFilter: clear the filters first),
// SetDataRangeClearing(…), SetDataFromPointer(ptr, count); this copy declares the same bodies in the same order as
// AddData(stream), AddData(bytes), AddData(bytes, offset, length), AddData(bytes, released: Decode() first),
// AddData(bytes, offset, length, released), AddData(ptr, length). SetData forwards to those: plain SetData does not
// clear the filters (DocumentOptimizer sets a re-encoded copy's Content, filters included, and then its bytes).
// The obfuscated name __nfbb794e5617d381bfac2f28b (DocumentOptimizer, CharsetEncoder: replace a stream's bytes with
// a re-encoded/rewritten copy, (bytes) and (bytes, 0, written)) is this pair.
internal partial class StreamObject
{
	/// <summary>
	///   Set the raw binary content of the stream.
	/// </summary>
	public virtual void SetData(byte[] data)
	{
		AddData(data);
	}

	/// <summary>
	///   Set the raw binary content of the stream from part of an array.
	/// </summary>
	public virtual void SetData(byte[] data, int offset, int length)
	{
		AddData(data, offset, length);
	}

	/// <summary>
	///   Set the raw binary content of the stream, clearing its filters first when asked to.
	/// </summary>
	public virtual void SetData(byte[] data, bool clear)
	{
		AddData(data, clear);
	}

	internal void __nfbb794e5617d381bfac2f28b(byte[] data)
	{
		SetData(data);
	}

	internal void __nfbb794e5617d381bfac2f28b(byte[] data, int offset, int length)
	{
		SetData(data, offset, length);
	}
}
