using System;
using System.IO;

internal sealed class BufferingStream : Stream
{
	private readonly Stream inner;
	private long position;

	public BufferingStream(Stream inner)
	{
		this.inner = inner;
	}

	public void SetPosition(long value)
	{
		position = value;
	}

	public override bool CanRead { get { return true; } }
	public override bool CanSeek { get { return false; } }
	public override bool CanWrite { get { return false; } }
	public override long Length { get { throw new NotSupportedException(); } }

	public override long Position
	{
		get { return position; }
		set { throw new NotSupportedException(); }
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		int read = inner.Read(buffer, offset, count);
		position += read;
		return read;
	}

	public override void Flush()
	{
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException();
	}
}
