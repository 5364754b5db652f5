internal partial class StreamObject
{
	internal void __nfbb794e5617d381bfac2f28b(StreamObject source)
	{
		AddData(source);
	}
}
