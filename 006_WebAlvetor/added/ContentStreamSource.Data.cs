internal sealed partial class ContentStreamSource
{
	public byte[] Data;
}
