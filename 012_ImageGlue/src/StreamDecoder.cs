internal sealed partial class StreamDecoder : DecoderBase
{
	public StreamState State;

	/// <summary>
	/// Passes the buffer and offset unchanged to StreamFactory.advx.
	/// </summary>
	public static BoxStyle OpenStream(byte[] aaBuffer, int aaOffset)
	{
		return StreamFactory.advx(aaBuffer, aaOffset);
	}

	public override CodecKind GetKind()
	{
		return CodecKind.Stream;
	}
}
