using System;
using System.IO;

internal sealed class NonClosingWriteStream : Stream
{
	private readonly Stream inner;

	public NonClosingWriteStream(Stream inner)
	{
		this.inner = inner;
	}

	public override bool CanRead { get { return false; } }
	public override bool CanSeek { get { return false; } }
	public override bool CanWrite { get { return true; } }
	public override long Length { get { throw new NotSupportedException(); } }

	public override long Position
	{
		get { throw new NotSupportedException(); }
		set { throw new NotSupportedException(); }
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		inner.Write(buffer, offset, count);
	}

	public override void Flush()
	{
		inner.Flush();
	}

	public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
	public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
	public override void SetLength(long value) { throw new NotSupportedException(); }

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			inner.Flush();
		}
		base.Dispose(disposing);
	}
}
