using System;
using System.IO;
using System.IO.Compression;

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
