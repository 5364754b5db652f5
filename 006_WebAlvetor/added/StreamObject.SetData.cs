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
}
