/*
 * Builds an OrderedBytes from the input's length, given twice, and the stored text encoded with
 * the given encoding.
 */
using System.Text;

internal class TextEncoder : IBytesDecoder
{
	private string text;

	public TextEncoder(string a)
	{
		text = a;
	}

	public OrderedBytes DecodeText(byte[] a, Encoding b)
	{
		return new OrderedBytes(a.Length, a.Length, b.GetBytes(text));
	}
}
