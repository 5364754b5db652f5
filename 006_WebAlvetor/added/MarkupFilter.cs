using System.Text;

// Restored for the build: the locator CookieAwareWebClient.DownloadDocument adds, with the page's address, when the
// downloaded page carries its marker text. The code's other locators show what such a filter does (RegexByteRangeLocator:
// patterns matched in the first 1024 decoded characters, a replacement spliced in), but this filter's patterns and the
// markup it would splice in are hidden and have no id anywhere, so none is written: the filter finds no range and
// ReplacementWriter writes the page unchanged. The page address is kept as given.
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
