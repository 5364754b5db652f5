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
