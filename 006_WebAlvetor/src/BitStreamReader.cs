/// <summary>
/// Decodes integers, floats and bit fields from byte arrays, and wraps a Stream for fixed-size
/// reads and skips. The static helpers work on caller-supplied buffers, and the Try methods fill a
/// caller's scratch array from the stream before decoding it with those helpers. Bit positions
/// count from the most significant bit of each byte, so bit 0 is 0x80 of the first byte.
/// </summary>
internal struct BitStreamReader
{
	private System.IO.Stream stream;

	public BitStreamReader(System.IO.Stream value)
	{
		stream = value;
	}

	public static ushort GetUInt16BigEndian(byte[] buffer, int offset)
	{
		return (ushort)((buffer[offset] << 8) | buffer[offset + 1]);
	}

	public static short GetInt16LittleEndian(byte[] buffer, int offset)
	{
		return (short)(buffer[offset] | (buffer[offset + 1] << 8));
	}

	public static ushort GetUInt16LittleEndian(byte[] buffer, int offset)
	{
		return (ushort)(buffer[offset] | (buffer[offset + 1] << 8));
	}

	public static int GetInt32LittleEndian(byte[] buffer, int offset)
	{
		return buffer[offset] | (buffer[offset + 1] << 8) | (buffer[offset + 2] << 16) | (buffer[offset + 3] << 24);
	}

	public static uint GetUInt32LittleEndian(byte[] buffer, int offset)
	{
		return buffer[offset] | ((uint)buffer[offset + 1] << 8) | ((uint)buffer[offset + 2] << 16) | ((uint)buffer[offset + 3] << 24);
	}

	/// <summary>
	/// On a big-endian host the four bytes are reversed first, so the input is always read as
	/// little-endian.
	/// </summary>
	public static float GetSingle(byte[] buffer, int offset)
	{
		if (System.BitConverter.IsLittleEndian)
		{
			return System.BitConverter.ToSingle(buffer, offset);
		}
		byte[] reversed = new byte[4];
		for (int j = 0; j < 4; j++)
		{
			reversed[j] = buffer[offset + (3 - j)];
		}
		return System.BitConverter.ToSingle(reversed, 0);
	}

	public static double GetDouble(byte[] buffer, int offset)
	{
		byte[] ordered = new byte[8];
		// The input holds the high 32-bit word first, each word little-endian. On a little-endian
		// host the two halves are swapped; on a big-endian host each half is byte-reversed
		// instead.
		if (System.BitConverter.IsLittleEndian)
		{
			for (int j = 0; j < 4; j++)
			{
				ordered[j] = buffer[offset + j + 4];
				ordered[j + 4] = buffer[offset + j];
			}
		}
		else
		{
			for (int k = 0; k < 4; k++)
			{
				ordered[k] = buffer[offset + (3 - k)];
				ordered[k + 4] = buffer[offset + (7 - k)];
			}
		}
		return System.BitConverter.ToDouble(ordered, 0);
	}

	public static bool GetBit(byte value)
	{
		return (value & 0x80) != 0;
	}

	public static bool GetBit(byte value, int index)
	{
		return (value & (128 >>> index)) != 0;
	}

	public static bool GetBit(byte[] buffer, int index)
	{
		// Index spans the whole array MSB-first: index 10 reads byte 1 shifted right by 5, which
		// tests mask 0x20.
		return ((buffer[index / 8] >>> 7 - index % 8) & 1) != 0;
	}

	public static byte GetHighBits(byte value, int bits)
	{
		return (byte)(value >>> 8 - bits);
	}

	public static byte GetBitRange(byte value, int index, int bits)
	{
		// Shifting left by index drops the leading bits, the mask trims the result to one byte,
		// and the top bits remain: 0xB4 with index 2 and bits 3 gives 0xD0, then 6.
		return (byte)(((value << index) & 0xFF) >>> 8 - bits);
	}

	public static int GetSignedBits(byte[] buffer, int index, int bits)
	{
		if (bits <= 0)
		{
			return 0;
		}
		uint value = ReadBitsCore(buffer, index, bits);
		// Sign-extends from bit bits-1: with bits 4, raw 10 has sign bit 8, and ORing with -8
		// yields -6.
		return (int)value | -(int)(value & (1 << bits - 1));
	}

	public static uint GetUnsignedBits(byte[] buffer, int index, int bits)
	{
		if (bits <= 0)
		{
			return 0u;
		}
		return ReadBitsCore(buffer, index, bits);
	}

	/// <summary>
	/// Reads bits MSB-first starting at bit index: for {0xAB, 0xCD} with index 4 and bits 8, the
	/// first byte gives 0xB, no middle bytes follow, and the top four bits 0xC of the next byte
	/// make 0xBC.
	/// </summary>
	private static uint ReadBitsCore(byte[] buffer, int index, int bits)
	{
		int byteIndex = index / 8;
		int bitOffset = index % 8;
		uint value = (uint)(buffer[byteIndex] & (255 >>> bitOffset));
		int totalBits = bits + bitOffset;
		if (totalBits <= 8)
		{
			return value >> 8 - totalBits;
		}
		int wholeBytes = totalBits / 8;
		for (int i = 1; i < wholeBytes; i++)
		{
			value = (value << 8) | buffer[byteIndex + i];
		}
		int remainingBits = totalBits % 8;
		if (remainingBits <= 0)
		{
			return value;
		}
		return (value << remainingBits) | (uint)(buffer[byteIndex + wholeBytes] >> 8 - remainingBits);
	}

	public System.IO.Stream GetStream()
	{
		return stream;
	}

	public void SetStream(System.IO.Stream value)
	{
		stream = value;
	}

	/// <summary>
	/// A seekable stream is advanced and true is returned without checking its length. Otherwise
	/// the bytes are read and discarded into buffer. When buffer is too small it is replaced by a
	/// 2048, 4096 or 8192 byte array, and the caller keeps that array through the ref. Counts above
	/// 8192 are read in 8192-byte chunks, so 20000 reads 8192, 8192 and then 3616. Any short read
	/// returns false.
	/// </summary>
	public bool SkipOrReadBytes(ref byte[] buffer, uint count)
	{
		if (stream.CanSeek)
		{
			stream.Seek(count, System.IO.SeekOrigin.Current);
			return true;
		}
		if (buffer.Length >= (long)(ulong)count)
		{
			return stream.Read(buffer, 0, (int)count) == (long)(ulong)count;
		}
		if (count <= 8192)
		{
			buffer = new byte[((count <= 2048) ? 2048 : ((count <= 4096) ? 4096 : 8192))];
			return stream.Read(buffer, 0, (int)count) == (long)(ulong)count;
		}
		if (buffer.Length < 8192)
		{
			buffer = new byte[8192];
		}
		do
		{
			if (stream.Read(buffer, 0, 8192) != 8192)
			{
				return false;
			}
			count -= 8192;
		}
		while (count > 8192);
		return stream.Read(buffer, 0, (int)count) == (long)(ulong)count;
	}

	public int ReadRaw(byte[] dst, int dstOffset, int count)
	{
		return stream.Read(dst, dstOffset, count);
	}

	public bool TryReadUInt16BigEndian(byte[] tmp, ref ushort s)
	{
		// Unlike the other Try readers, this one decodes big-endian; on a short read it returns
		// false and leaves s unchanged.
		if (stream.Read(tmp, 0, 2) != 2)
		{
			return false;
		}
		s = GetUInt16BigEndian(tmp, 0);
		return true;
	}

	public bool TryReadByte(byte[] tmp, ref byte b)
	{
		if (stream.Read(tmp, 0, 1) != 1)
		{
			return false;
		}
		b = tmp[0];
		return true;
	}

	public bool TryReadInt16(byte[] tmp, ref short s)
	{
		if (stream.Read(tmp, 0, 2) != 2)
		{
			return false;
		}
		s = GetInt16LittleEndian(tmp, 0);
		return true;
	}

	public bool TryReadUInt16(byte[] tmp, ref ushort s)
	{
		if (stream.Read(tmp, 0, 2) != 2)
		{
			return false;
		}
		s = GetUInt16LittleEndian(tmp, 0);
		return true;
	}

	public bool TryReadInt32(byte[] tmp, ref int i)
	{
		if (stream.Read(tmp, 0, 4) != 4)
		{
			return false;
		}
		i = GetInt32LittleEndian(tmp, 0);
		return true;
	}

	public bool TryReadUInt32(byte[] tmp, ref uint i)
	{
		if (stream.Read(tmp, 0, 4) != 4)
		{
			return false;
		}
		i = GetUInt32LittleEndian(tmp, 0);
		return true;
	}

	public bool TryReadSingle(byte[] tmp, ref float f)
	{
		if (stream.Read(tmp, 0, 4) != 4)
		{
			return false;
		}
		f = GetSingle(tmp, 0);
		return true;
	}

	public bool TryReadDouble(byte[] tmp, ref double d)
	{
		if (stream.Read(tmp, 0, 8) != 8)
		{
			return false;
		}
		d = GetDouble(tmp, 0);
		return true;
	}

	/// <summary>
	/// Tops buffer up so it holds enough bytes to cover bits, where index is the count already
	/// present: bits 20 with index 1 reads two bytes into positions 1 and 2 and sets index to 3.
	/// </summary>
	public bool AlignToByte(byte[] buffer, ref int index, int bits)
	{
		int needed = (bits + 7) / 8 - index;
		if (needed <= 0)
		{
			return true;
		}
		if (stream.Read(buffer, index, needed) != needed)
		{
			return false;
		}
		index += needed;
		return true;
	}
}
