internal partial class StreamObject
{
	public bool hro()
	{
		return Decompress();
	}
}
