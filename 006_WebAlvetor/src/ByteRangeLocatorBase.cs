/*
 * Declares one method that decodes a byte array with a given Encoding into an OrderedChunk.
 */
using System.Text;

internal interface ByteRangeLocatorBase
{
	OrderedChunk ReadWithEncoding(byte[] data, Encoding encoding);
}
