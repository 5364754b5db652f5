internal partial class StreamObject
{
	internal void CopyFrom(StreamObject source)
	{
		AddData(source);
	}
}
