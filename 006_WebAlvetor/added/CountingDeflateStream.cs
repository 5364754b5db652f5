using System;
using System.IO;
using System.IO.Compression;

// Restored for the build: missing from every copy; its members follow from the callers.
// The inflating stream of a compressed movie (PdfDocumentReader.PrepareDecoding, the ImageGlue8 reader) and of a
// zlib bitmap body (CompressedStreamReader.Inflate): a DeflateStream that keeps a logical position, because
// RecordParser.ReadTag measures each record by the reader's stream Position and a DeflateStream has none. The
// position counts the bytes read, starting from SetPosition (8: the uncompressed header already consumed).
internal sealed class CountingDeflateStream : DeflateStream
{
	private long position;

	public CountingDeflateStream(Stream stream, CompressionMode mode)
		: base(stream, mode)
	{
	}

	public CountingDeflateStream(Stream stream, CompressionMode mode, bool leaveOpen)
		: base(stream, mode, leaveOpen)
	{
	}

	public void SetPosition(long value)
	{
		position = value;
	}

	public override long Position
	{
		get { return position; }
		set { throw new NotSupportedException(); }
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		int read = base.Read(buffer, offset, count);
		position += read;
		return read;
	}

	public override int Read(Span<byte> buffer)
	{
		int read = base.Read(buffer);
		position += read;
		return read;
	}

	public override int ReadByte()
	{
		byte[] one = new byte[1];
		return Read(one, 0, 1) == 1 ? one[0] : -1;
	}
}
