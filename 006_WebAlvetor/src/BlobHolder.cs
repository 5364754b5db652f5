/*
 * Holds a byte array and opens it as a new MemoryStream, or returns null when there is none.
 */
using System.IO;

internal sealed class BlobHolder
{
	public byte[] Bytes;

	public long Size;

	public Stream OpenStream()
	{
		if (Bytes == null)
		{
			return null;
		}
		return new MemoryStream(Bytes);
	}
}
