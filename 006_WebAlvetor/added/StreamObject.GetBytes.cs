internal partial class StreamObject
{
	/// <summary>
	///  Returns a copy of all stream data in the stream.
	/// </summary>
	public byte[] GetBytes()
	{
		byte[] data = this.GetHandle().GetBytesValue();
		System.GC.KeepAlive(this);
		return data;
	}
}
