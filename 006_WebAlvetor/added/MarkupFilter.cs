using System.Text;

internal sealed class MarkupFilter : ByteRangeLocatorBase
{
	private readonly string baseUri;

	public MarkupFilter(string baseUri)
	{
		this.baseUri = baseUri;
	}

	public OrderedChunk ReadWithEncoding(byte[] data, Encoding encoding)
	{
		// No range: the downloaded bytes pass through unchanged.
		return null;
	}
}
