/*
 * Compresses written bytes through a StreamConverter and writes the output to a base stream.
 * Writes smaller than 4096 bytes are gathered in the first part of a 10240-byte work buffer. The
 * rest of that buffer receives compressed output. Larger runs are passed straight from the
 * caller's data. Compress drains the pending bytes down to a threshold. Flush requests a sync
 * drain, and Dispose does a finishing drain, then closes the base stream unless leaveOpen is set.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using WebAlvetor.ImageGlue.Internal;

internal sealed class ZlibOutputStream : Stream
{
	private enum FlushMode
	{
		None = 0,
		Finish = 1,
		Sync = 2
	}

	private Stream baseStream;

	private StreamConverter converter;

	private bool leaveOpen;

	private byte[] workBuffer;

	private int pendingOffset;

	private int pendingCount;

	public ZlibOutputStream(Stream stream)
		: this(stream, 15)
	{
	}

	/// <summary>
	/// Chains through the single-argument constructor, so this overload always uses a windowBits of
	/// 15.
	/// </summary>
	public ZlibOutputStream(Stream stream, bool leaveOpen)
		: this(stream)
	{
		this.leaveOpen = leaveOpen;
	}

	public ZlibOutputStream(Stream stream, int windowBits)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42058102));
		}
		if (!stream.CanWrite)
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42058111));
		}
		// windowBits is shifted into the upper 16 bits, above the constant 9, to form the second
		// argument.
		converter = StreamConverter.Create(2053925218, 9 | (windowBits << 16), 2, null);
		if (converter.IsSatisfied())
		{
			throw IGException.Create(ManifestStrings.ResolveString(-42058013));
		}
		baseStream = stream;
	}

	public ZlibOutputStream(Stream stream, int windowBits, bool leaveOpen)
		: this(stream, windowBits)
	{
		this.leaveOpen = leaveOpen;
	}

	public static ZlibOutputStream Create(Stream stream)
	{
		return new ZlibOutputStream(stream, -13);
	}

	public static ZlibOutputStream Create(Stream stream, bool leaveOpen)
	{
		return new ZlibOutputStream(stream, -13, leaveOpen);
	}

	public Stream BaseStream()
	{
		return baseStream;
	}

	public override long Length => throw new NotSupportedException();

	public override long Position
	{
		get
		{
			throw new NotSupportedException();
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	public override bool CanRead => false;

	public override bool CanWrite => true;

	public override bool CanSeek => false;

	protected override void Dispose(bool disposing)
	{
		if (disposing && baseStream != null)
		{
			Compress(0, FlushMode.Finish);
			if (!leaveOpen)
			{
				baseStream.Close();
			}
			// Clearing baseStream makes a second Dispose skip the finishing drain and the close.
			baseStream = null;
		}
		if (!converter.IsSatisfied())
		{
			converter.Commit();
			converter = default(StreamConverter);
		}
		base.Dispose(disposing);
	}

	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException();
	}

	public override void Flush()
	{
		Compress(0, FlushMode.Sync);
	}

	/// <summary>
	/// Returns at once when no more than threshold bytes are pending and no flush is requested.
	/// Otherwise it loops until the pending count is at or below the threshold. For Sync, the loop
	/// also needs the last output to have fallen short of the free space. For Finish, it also needs
	/// a negative result. A result above the pending count, or a negative result other than
	/// ~pendingCount, ends the loop and throws.
	/// </summary>
	private void Compress(int threshold, FlushMode mode)
	{
		if (threshold >= pendingCount && mode == FlushMode.None)
		{
			return;
		}
		if (workBuffer == null)
		{
			workBuffer = new byte[10240];
		}
		int flush = 0;
		// FlushMode values map to the converter's flush argument: None 0, Finish 1, Sync 2.
		switch (mode)
		{
		case FlushMode.Finish:
			flush = 1;
			break;
		case FlushMode.Sync:
			flush = 2;
			break;
		}
		while (true)
		{
			if (pendingCount <= 0)
			{
				pendingOffset = 0;
			}
			int outputOffset = pendingOffset + pendingCount;
			int written = 0;
			// Output goes directly after the pending input in the same buffer, so the free space
			// is 10240 minus (pendingOffset + pendingCount).
			int result = converter.Convert(flush, workBuffer, pendingOffset, pendingCount, workBuffer, outputOffset, 10240 - outputOffset, out written);
			if (result > pendingCount || (result < 0 && result != ~pendingCount))
			{
				break;
			}
			if (written > 0)
			{
				baseStream.Write(workBuffer, outputOffset, written);
			}
			// A negative result carries the consumed count as its complement. For example, ~300
			// means 300 bytes were consumed.
			int consumed = ((result >= 0) ? result : (~result));
			pendingOffset += consumed;
			pendingCount -= consumed;
			// pendingOffset + pendingCount does not change within an iteration, so this compares
			// the bytes written with the output space that was offered.
			if (pendingCount <= threshold && (mode != FlushMode.Sync || written < 10240 - (pendingOffset + pendingCount)) && (mode != FlushMode.Finish || result < 0))
			{
				// Keeps this instance reachable until after the converter calls have finished.
				GC.KeepAlive(this);
				return;
			}
		}
		throw IGException.Create(ManifestStrings.ResolveString(-42058021));
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42057926));
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42057935));
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42057972));
		}
		if (offset + count > buffer.Length)
		{
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42057957));
		}
		if (count <= 0)
		{
			return;
		}
		if (pendingCount > 0)
		{
			if (pendingOffset > 0)
			{
				// Pending bytes are moved to the start of the buffer so that the new data fits
				// before the 4096-byte limit.
				Array.Copy(workBuffer, pendingOffset, workBuffer, 0, pendingCount);
				pendingOffset = 0;
			}
			int room = 4096 - pendingCount;
			if (count < room)
			{
				Array.Copy(buffer, offset, workBuffer, pendingCount, count);
				pendingCount += count;
				return;
			}
			Array.Copy(buffer, offset, workBuffer, pendingCount, room);
			pendingCount += room;
			// When count equals room exactly, the pending area is now full at 4096 bytes, and
			// draining to 4095 is enough.
			if (count <= room)
			{
				Compress(4095, FlushMode.None);
				return;
			}
			Compress(room, FlushMode.None);
			// Any bytes still pending are the last ones copied from the caller, so they are taken
			// again from the caller's buffer. For example, with room 3096 and 500 still pending,
			// offset advances 2596 and count drops by 2596.
			offset += room - pendingCount;
			count -= room - pendingCount;
			pendingCount = 0;
			pendingOffset = 0;
		}
		if (workBuffer == null)
		{
			workBuffer = new byte[10240];
		}
		// Runs of at least 4096 bytes are compressed straight from the caller's buffer. The output
		// goes into the whole work buffer and is written out after each call.
		while (count >= 4096)
		{
			int written = 0;
			int consumed = converter.Convert(0, buffer, offset, count, workBuffer, 0, 10240, out written);
			if (consumed < 0 || consumed > count)
			{
				throw IGException.Create(ManifestStrings.ResolveString(-42058021));
			}
			if (written > 0)
			{
				baseStream.Write(workBuffer, 0, written);
			}
			offset += consumed;
			count -= consumed;
		}
		GC.KeepAlive(this);
		// A tail shorter than 4096 bytes is kept as pending input for the next write or drain.
		if (count > 0)
		{
			Array.Copy(buffer, offset, workBuffer, 0, count);
			pendingCount = count;
			pendingOffset = 0;
		}
	}

	public override void Write(ReadOnlySpan<byte> buffer)
	{
		if (buffer.IsEmpty)
		{
			return;
		}
		if (pendingCount > 0)
		{
			if (pendingOffset > 0)
			{
				Array.Copy(workBuffer, pendingOffset, workBuffer, 0, pendingCount);
				pendingOffset = 0;
			}
			// The destination covers everything after the pending bytes. The copies below still
			// stay within the 4096-byte pending area.
			Span<byte> destination = workBuffer.AsSpan(pendingCount, workBuffer.Length - pendingCount);
			int room = 4096 - pendingCount;
			if (buffer.Length < room)
			{
				buffer.CopyTo(destination);
				pendingCount += buffer.Length;
				return;
			}
			buffer.Slice(0, room).CopyTo(destination);
			pendingCount += room;
			if (buffer.Length <= room)
			{
				Compress(4095, FlushMode.None);
				return;
			}
			Compress(room, FlushMode.None);
			// Same rewind as the array overload: bytes still pending are sliced back in from the
			// caller's span.
			buffer = buffer.Slice(room - pendingCount);
			pendingCount = 0;
			pendingOffset = 0;
		}
		if (workBuffer == null)
		{
			workBuffer = new byte[10240];
		}
		while (buffer.Length >= 4096)
		{
			int written = 0;
			int consumed = converter.Convert(0, buffer, workBuffer, out written);
			if (consumed < 0 || consumed > buffer.Length)
			{
				throw IGException.Create(ManifestStrings.ResolveString(-42058021));
			}
			if (written > 0)
			{
				baseStream.Write(workBuffer, 0, written);
			}
			buffer = buffer.Slice(consumed);
		}
		GC.KeepAlive(this);
		if (!buffer.IsEmpty)
		{
			buffer.CopyTo(workBuffer);
			pendingCount = buffer.Length;
			pendingOffset = 0;
		}
	}

	public override void WriteByte(byte value)
	{
		// Wraps the byte in a one-element span so that it follows the span overload's buffering
		// path.
		Write(new ReadOnlySpan<byte>(in value));
	}
}
