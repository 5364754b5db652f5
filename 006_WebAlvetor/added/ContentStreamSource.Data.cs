internal sealed partial class ContentStreamSource
{
	public byte[] Data;

	private byte[] jnn { get { return Data; } }
}
