/*
 * Reads and writes big-endian integers over a replaceable underlying Stream, taking one byte at a
 * time so each multi-byte value is built high byte first. The fixed-size reads throw
 * EndOfStreamException if the stream ends partway through a value, while ReadUntil and
 * CopyStreamTo stop quietly at the end.
 */
using System;
using System.IO;

internal sealed class BigEndianStream
{
	private Stream _stream;

	public BigEndianStream(Stream stream)
	{
		SetStream(stream);
	}

	public Stream GetStream()
	{
		return _stream;
	}

	public void SetStream(Stream stream)
	{
		_stream = stream;
	}

	public byte ReadByteOrThrow()
	{
		int value = GetStream().ReadByte();
		if (value < 0)
			throw new EndOfStreamException();
		return (byte)value;
	}

	public short ReadInt16()
	{
		// C# evaluates operands left to right, so the first byte read is the high byte; bytes FF
		// FE give -2 here but 65534 from ReadUInt16.
		return (short)(ReadByteOrThrow() << 8 | ReadByteOrThrow());
	}

	internal void WriteUInt16(int value)
	{
		if (value < 0 || value > 65535)
			throw new Exception(ManifestStrings.ResolveString(-42343401));
		GetStream().WriteByte((byte)(value >> 8));
		GetStream().WriteByte((byte)value);
	}

	public int ReadUInt16()
	{
		return ReadByteOrThrow() << 8 | ReadByteOrThrow();
	}

	public int ReadInt32()
	{
		return ReadByteOrThrow() << 24 | ReadByteOrThrow() << 16 | ReadByteOrThrow() << 8 | ReadByteOrThrow();
	}

	public long ReadInt64()
	{
		// Casting through uint stops sign extension: a word of FFFFFFFF, read as -1, would
		// otherwise set every upper bit of the result.
		long high = (uint)ReadInt32();
		long low = (uint)ReadInt32();
		return high << 32 | low;
	}

	public int ReadUntil(byte marker)
	{
		int value;
		do
		{
			value = GetStream().ReadByte();
		}
		while (value >= 0 && value != marker);
		return value;
	}

	public byte[] ReadBytes(int count, bool allowShort)
	{
		byte[] buffer = new byte[count];
		// Reads until count bytes arrive or the stream ends. With allowShort set, the unread tail of
		// the buffer stays zero.
		int read = GetStream().ReadAtLeast(buffer, count, false);
		if (!allowShort && read < count)
			throw new EndOfStreamException();
		return buffer;
	}

	public void CopyStreamTo(Stream destination, int count)
	{
		byte[] buffer = new byte[32768];
		while (true)
		{
			// Once count reaches zero the requested length is zero, Read returns 0 and the loop
			// ends; an early end of the stream ends it the same way.
			int read = GetStream().Read(buffer, 0, Math.Min(buffer.Length, count));
			if (read == 0)
				break;
			destination.Write(buffer, 0, read);
			count -= read;
		}
	}
}
