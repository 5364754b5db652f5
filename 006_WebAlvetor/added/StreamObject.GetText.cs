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
