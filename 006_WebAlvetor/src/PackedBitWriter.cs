/*
 * Buffers binary output for a stream, writing byte-aligned little-endian integers, floats,
 * zero-terminated UTF-8 strings and tagged values, plus bit-packed records filled from the high
 * bit down. Whole bytes collect in the first 80 bytes of a small buffer and go to the stream when
 * the next write would not fit. A half-filled byte is tracked by bitOffset and closed with
 * FlushPartialByte, which each record writer (WriteQuad, WriteCompact, WriteTile) calls at its
 * end. Each record starts with a width header from GetSignedBitLength and switches to clamped
 * fixed widths when values are too wide, and its static size function repeats the same arithmetic.
 * Fields already written can be patched by absolute position, and FinishByte pushes everything
 * out.
 */
using System;
using System.IO;
using System.Text;

internal sealed class PackedBitWriter
{
	private Stream stream;

	/// <summary>
	/// Bytes 0 to 79 hold pending output, capped by EnsureCapacity (80 bytes) and EnsureBitCapacity
	/// (640 bits); bytes 80 to 87 are scratch space where the patch methods stage a value before
	/// writing it at an earlier stream position.
	/// </summary>
	private byte[] buffer;

	/// <summary>
	/// Count of complete bytes waiting in buffer, which is also the index of the byte now receiving
	/// bits.
	/// </summary>
	private int bufferedBytes;

	/// <summary>
	/// Bits already used in buffer[bufferedBytes], from 0 to 7, filled from the most significant
	/// bit down; 0 means no partial byte is open.
	/// </summary>
	private int bitOffset;

	public PackedBitWriter(Stream output)
	{
		if (!output.CanWrite)
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42058361), ManifestStrings.ResolveString(-42058266));
		}
		stream = output;
		buffer = new byte[88];
	}

	public long GetPosition()
	{
		// Flushed bytes plus complete buffered bytes; bits in an open partial byte are not counted
		// until FlushPartialByte.
		return stream.Position + bufferedBytes;
	}

	public Stream GetBaseStream()
	{
		return stream;
	}

	/// <summary>
	/// Compares two already-written entries in the underlying MemoryStream, so any other stream
	/// type makes the cast throw InvalidCastException. Flushing first makes every buffered byte
	/// visible through GetBuffer.
	/// </summary>
	public bool AreEncodedEqual(EntryHeader first, EntryHeader second)
	{
		if (first.GetSize() != second.GetSize())
		{
			return false;
		}
		MemoryStream memoryStream = (MemoryStream)stream;
		if (bufferedBytes > 0)
		{
			FlushBuffer();
		}
		byte[] data = memoryStream.GetBuffer();
		long firstOffset = first.GetOffset();
		long secondOffset = second.GetOffset();
		if (data[firstOffset] != data[secondOffset] || data[firstOffset + 1] != data[secondOffset + 1])
		{
			return false;
		}
		uint index;
		// When the low six bits of the first byte are all set (63), bytes 2 to 5 must also match
		// and the byte loop starts at 8; otherwise it starts at 4, so bytes 2 and 3 of a short
		// header, or 6 and 7 of a long one, are not compared.
		if ((data[firstOffset] & 0x3F) == 63)
		{
			if (data[firstOffset + 2] != data[secondOffset + 2] || data[firstOffset + 3] != data[secondOffset + 3] || data[firstOffset + 4] != data[secondOffset + 4] || data[firstOffset + 5] != data[secondOffset + 5])
			{
				return false;
			}
			index = 8u;
		}
		else
		{
			index = 4u;
		}
		// If size is no larger than the header length, the loop does nothing and the header checks
		// alone decide.
		for (uint size = first.GetSize(); index < size; index++)
		{
			if (data[firstOffset + index] != data[secondOffset + index])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Moves the logical position back by count. If the buffer holds enough bytes it just drops
	/// them; otherwise it discards the buffer and seeks back by the rest, e.g. 3 buffered and count
	/// 10 seek back 7. bitOffset is left as it is.
	/// </summary>
	public void SkipBytes(uint count)
	{
		if (count <= bufferedBytes)
		{
			bufferedBytes -= (int)count;
			return;
		}
		// int minus uint is computed as long, so this is a negative offset, not a wrapped unsigned
		// value.
		stream.Seek(bufferedBytes - count, SeekOrigin.Current);
		bufferedBytes = 0;
	}

	public void WriteUInt16At(long position, ushort value)
	{
		WriteInt16At(position, (short)value);
	}

	/// <summary>
	/// Patches a little-endian 16-bit value. A position at or past stream.Position is still in the
	/// buffer, so the bytes go there at position minus the stream position. Otherwise they are
	/// written to the stream through scratch bytes 80 and 81, and the stream position is restored
	/// so later flushes append at the end.
	/// </summary>
	public void WriteInt16At(long position, short value)
	{
		long current = stream.Position;
		if (position >= current)
		{
			StoreInt16((int)(position - current), value);
			return;
		}
		// A value starting before stream.Position and ending after it spans flushed and buffered
		// bytes; flushing first puts both bytes in the stream, e.g. stream at 100 and position 99.
		if (position + 2 > current)
		{
			FlushBuffer();
			current = stream.Position;
		}
		stream.Position = position;
		StoreInt16(80, value);
		stream.Write(buffer, 80, 2);
		stream.Position = current;
	}

	public void WriteUInt32At(long position, uint value)
	{
		WriteInt32At(position, (int)value);
	}

	/// <summary>
	/// Same scheme as WriteInt16At for four bytes, staged in scratch bytes 80 to 83.
	/// </summary>
	public void WriteInt32At(long position, int value)
	{
		long current = stream.Position;
		if (position >= current)
		{
			StoreInt32((int)(position - current), value);
			return;
		}
		if (position + 4 > current)
		{
			FlushBuffer();
			current = stream.Position;
		}
		stream.Position = position;
		StoreInt32(80, value);
		stream.Write(buffer, 80, 4);
		stream.Position = current;
	}

	/// <summary>
	/// Puts value in the low six bits and kind above them, e.g. value 5 with kind 2 gives 5 | 128 =
	/// 133; value bits above bit 5 are not masked off.
	/// </summary>
	public void WriteOperandAt(long position, uint value, ElementKind2 kind)
	{
		WriteInt16At(position, (short)((int)value | (ushort)kind << 6));
	}

	/// <summary>
	/// Counts an open partial byte as complete; its unused low bits are zero because WriteBits
	/// assigns, rather than ORs, the first bits of each new byte.
	/// </summary>
	public void FlushPartialByte()
	{
		if (bitOffset <= 0)
		{
			return;
		}
		bitOffset = 0;
		bufferedBytes++;
	}

	/// <summary>
	/// Pads any open bit field and writes every buffered byte; the final call after the last write.
	/// </summary>
	public void FinishByte()
	{
		FlushPartialByte();
		if (bufferedBytes > 0)
		{
			FlushBuffer();
		}
	}

	/// <summary>
	/// Adler-32 over the buffered bytes only; flushed bytes are not included, and an empty buffer
	/// returns seed unchanged.
	/// </summary>
	public uint ComputeChecksum(uint seed)
	{
		if (bufferedBytes <= 0)
		{
			return seed;
		}
		return Adler32.UpdateChecksum(seed, buffer, 0, bufferedBytes);
	}

	/// <summary>
	/// Byte-aligned writes append at bufferedBytes without looking at bitOffset, so they belong
	/// after a closed bit field.
	/// </summary>
	public void WriteByte(byte value)
	{
		EnsureCapacity(1u);
		buffer[bufferedBytes] = value;
		bufferedBytes++;
	}

	public void WriteUInt16(ushort value)
	{
		WriteInt16((short)value);
	}

	public void WriteInt16(short value)
	{
		EnsureCapacity(2u);
		StoreInt16(bufferedBytes, value);
		bufferedBytes += 2;
	}

	public void WriteUInt32(uint value)
	{
		WriteInt32((int)value);
	}

	public void WriteInt32(int value)
	{
		EnsureCapacity(4u);
		StoreInt32(bufferedBytes, value);
		bufferedBytes += 4;
	}

	public void WriteUInt32BigEndian(uint value)
	{
		WriteInt32BigEndian((int)value);
	}

	public void WriteInt32BigEndian(int value)
	{
		EnsureCapacity(4u);
		StoreInt32BigEndian(bufferedBytes, value);
		bufferedBytes += 4;
	}

	public void WriteSingle(float value)
	{
		EnsureCapacity(4u);
		// The float's host-order bytes are reread as an int and stored little-endian, giving the
		// IEEE 754 pattern in little-endian order on a little-endian host.
		byte[] bytes = BitConverter.GetBytes(value);
		StoreInt32(bufferedBytes, BitConverter.ToInt32(bytes, 0));
		bufferedBytes += 4;
	}

	public void WriteDouble(double value)
	{
		// StoreInt64 writes the high 32-bit word first, then the low word, each little-endian.
		EnsureCapacity(8u);
		StoreInt64(bufferedBytes, BitConverter.DoubleToInt64Bits(value));
		bufferedBytes += 8;
	}

	/// <summary>
	/// Same six-bit packing as WriteOperandAt, appended instead of patched.
	/// </summary>
	public void WriteInt16WithOperand(uint value, ElementKind2 kind)
	{
		WriteInt16((short)((int)value | (ushort)kind << 6));
	}

	public void WriteRgb(Color32 color)
	{
		// Passes the color's G, B and A fields, in that order.
		WriteRgb(color.G, color.B, color.A);
	}

	public void WriteRgb(byte first, byte second, byte third)
	{
		EnsureCapacity(3u);
		buffer[bufferedBytes] = first;
		buffer[bufferedBytes + 1] = second;
		buffer[bufferedBytes + 2] = third;
		bufferedBytes += 3;
	}

	public void WriteRgba(Color32 color)
	{
		// Passes G, B, A, then R.
		WriteRgba(color.G, color.B, color.A, color.R);
	}

	public void WriteRgba(byte first, byte second, byte third, byte fourth)
	{
		EnsureCapacity(4u);
		buffer[bufferedBytes] = first;
		buffer[bufferedBytes + 1] = second;
		buffer[bufferedBytes + 2] = third;
		buffer[bufferedBytes + 3] = fourth;
		bufferedBytes += 4;
	}

	public static uint ComputeQuadSize(ref Bounds2 bounds)
	{
		return ComputeQuadSize(bounds.Left(), bounds.Top(), bounds.Right(), bounds.Bottom());
	}

	public static uint ComputeQuadSize(int left, int top, int right, int bottom)
	{
		int bits = Math.Max(GetSignedBitLength(left), Math.Max(GetSignedBitLength(top), Math.Max(GetSignedBitLength(right), GetSignedBitLength(bottom))));
		// WriteQuad emits 5 + 4*bits bits rounded up, which equals (4*bits + 12) / 8. Example:
		// left 100, top -20, right 300, bottom 50: 300 needs 9 magnitude bits, so bits is 10 and
		// the size is 52 / 8 = 6 bytes.
		return (uint)(4 * Math.Min(31, bits) + 12) / 8u;
	}

	/// <summary>
	/// Writes a quad: edges are mapped through map, clamped to int and passed to WriteQuad, whose
	/// byte count is returned; an identity map goes through GetRectSize unmapped.
	/// </summary>
	public uint GetTransformedRectSize(Rectangle2 rect, ref AffineMap map)
	{
		if (map.IsIdentity())
		{
			return GetRectSize(rect);
		}
		int first = NumericHelper.ClampToInt32(map.ApplyX(rect.X));
		int right = NumericHelper.ClampToInt32(map.ApplyX(rect.X + rect.Width));
		int bottom;
		int left;
		// The swap is decided by the sign of the source width, before mapping, so left receives
		// the mapped X + Width.
		if (rect.Width < 0.0)
		{
			left = right;
			right = first;
		}
		else
		{
			left = first;
		}
		first = NumericHelper.ClampToInt32(map.ApplyY(rect.Y));
		bottom = NumericHelper.ClampToInt32(map.ApplyY(rect.Y + rect.Height));
		int top;
		if (rect.Height < 0.0)
		{
			top = bottom;
			bottom = first;
		}
		else
		{
			top = first;
		}
		return WriteQuad(left, top, right, bottom);
	}

	/// <summary>
	/// Also writes a quad, after normalising a negative width or height so left and top hold the
	/// smaller coordinate, e.g. X 10 with width -4 gives left 6 and right 10.
	/// </summary>
	public uint GetRectSize(Rectangle2 rect)
	{
		double left;
		double top;
		double right;
		if (rect.Width < 0.0)
		{
			left = rect.X + rect.Width;
			right = rect.X;
		}
		else
		{
			left = rect.X;
			right = rect.X + rect.Width;
		}
		double bottom;
		if (rect.Height < 0.0)
		{
			top = rect.Y + rect.Height;
			bottom = rect.Y;
		}
		else
		{
			top = rect.Y;
			bottom = rect.Y + rect.Height;
		}
		return GetRectSize(left, top, right, bottom);
	}

	public uint GetRectSize(double left, double top, double right, double bottom)
	{
		return WriteQuad(NumericHelper.ClampToInt32(left), NumericHelper.ClampToInt32(top), NumericHelper.ClampToInt32(right), NumericHelper.ClampToInt32(bottom));
	}

	public uint WriteQuad(ref Bounds2 bounds)
	{
		return WriteQuad(bounds.Left(), bounds.Top(), bounds.Right(), bounds.Bottom());
	}

	/// <summary>
	/// Writes a five-bit width, then left, right, top and bottom (x pair before y pair) as
	/// two's-complement fields of that width, pads to a byte and returns bytes written.
	/// </summary>
	public uint WriteQuad(int left, int top, int right, int bottom)
	{
		int bits = Math.Max(GetSignedBitLength(left), Math.Max(GetSignedBitLength(top), Math.Max(GetSignedBitLength(right), GetSignedBitLength(bottom))));
		int totalBits = 5 + 4 * Math.Min(31, bits);
		// Reserving the whole record first means EnsureBitCapacity never flushes partway through
		// it.
		EnsureBitCapacity(totalBits);
		if (bits <= 31)
		{
			WriteBits(bits, 5);
			WriteBits(left, bits);
			WriteBits(right, bits);
			WriteBits(top, bits);
			WriteBits(bottom, bits);
		}
		else
		{
			// A width above 31 (magnitude of 2^30 or more) cannot fit the header, so the header
			// says 31 and each value is clamped to the 31-bit signed range.
			WriteBits(31, 5);
			WriteClamped31(left);
			WriteClamped31(right);
			WriteClamped31(top);
			WriteClamped31(bottom);
		}
		FlushPartialByte();
		return (uint)(totalBits + 7) / 8u;
	}

	/// <summary>
	/// Size-only twin of WriteCompact; a layout change there must be repeated here.
	/// </summary>
	public static uint ComputeCompactSize(ref TransformState state)
	{
		int offsetBits = Math.Max(GetSignedBitLength(state.OffsetX), GetSignedBitLength(state.OffsetY));
		// The base 7 bits are two presence flags plus the five-bit offset width; each present pair
		// adds a five-bit width and two values.
		int totalBits = 7 + 2 * Math.Min(31, offsetBits);
		int secondBits = Math.Max(state.CornerThree.IsZero() ? 0 : GetSignedBitLength(state.CornerThree.Raw), state.CornerFour.IsZero() ? 0 : GetSignedBitLength(state.CornerFour.Raw));
		if (secondBits > 0)
		{
			totalBits += 5 + 2 * Math.Min(31, secondBits);
		}
		int firstBits = (state.CornerOne.IsOne() && state.CornerTwo.IsOne()) ? 0 : Math.Max(GetSignedBitLength(state.CornerOne.Raw), GetSignedBitLength(state.CornerTwo.Raw));
		if (firstBits > 0)
		{
			totalBits += 5 + 2 * Math.Min(31, firstBits);
		}
		return (uint)(totalBits + 7) / 8u;
	}

	/// <summary>
	/// Writes up to three sections: CornerOne/CornerTwo, left out when both are one;
	/// CornerThree/CornerFour, left out when both are zero; then OffsetX/OffsetY, always present. A
	/// present optional section starts with a 1 flag bit, an absent one is a single 0 bit.
	/// </summary>
	public uint WriteCompact(ref TransformState state)
	{
		int offsetBits = Math.Max(GetSignedBitLength(state.OffsetX), GetSignedBitLength(state.OffsetY));
		int totalBits = 7 + 2 * Math.Min(31, offsetBits);
		int secondBits = Math.Max(state.CornerThree.IsZero() ? 0 : GetSignedBitLength(state.CornerThree.Raw), state.CornerFour.IsZero() ? 0 : GetSignedBitLength(state.CornerFour.Raw));
		if (secondBits > 0)
		{
			totalBits += 5 + 2 * Math.Min(31, secondBits);
		}
		int firstBits = (state.CornerOne.IsOne() && state.CornerTwo.IsOne()) ? 0 : Math.Max(GetSignedBitLength(state.CornerOne.Raw), GetSignedBitLength(state.CornerTwo.Raw));
		if (firstBits > 0)
		{
			totalBits += 5 + 2 * Math.Min(31, firstBits);
		}
		EnsureBitCapacity(totalBits);
		if (firstBits > 0)
		{
			if (firstBits <= 31)
			{
				// 32 + firstBits in six bits is the 1 flag followed by the five-bit width.
				WriteBits(32 + firstBits, 6);
				WriteBits(state.CornerOne.Raw, firstBits);
				WriteBits(state.CornerTwo.Raw, firstBits);
			}
			else
			{
				WriteBits(63, 6);
				WriteClamped31(state.CornerOne.Raw);
				WriteClamped31(state.CornerTwo.Raw);
			}
		}
		if (secondBits > 0)
		{
			if (secondBits <= 31)
			{
				// With the first section absent, seven bits carry its 0 flag ahead of this
				// section's 1 flag and width.
				WriteBits(32 + secondBits, (firstBits > 0) ? 6 : 7);
				WriteBits(state.CornerThree.Raw, secondBits);
				WriteBits(state.CornerFour.Raw, secondBits);
			}
			else
			{
				WriteBits(63, (firstBits > 0) ? 6 : 7);
				WriteClamped31(state.CornerThree.Raw);
				WriteClamped31(state.CornerFour.Raw);
			}
		}
		if (offsetBits <= 31)
		{
			// The width field takes 5, 6 or 7 bits depending on how many 0 flags it must carry.
			// Example: no optional pairs and 10-bit offsets write 0, 0, 01010, then two 10-bit
			// values: 27 bits, 4 bytes.
			WriteBits(offsetBits, (secondBits > 0) ? 5 : ((firstBits > 0) ? 6 : 7));
			WriteBits(state.OffsetX, offsetBits);
			WriteBits(state.OffsetY, offsetBits);
		}
		else
		{
			WriteBits(31, (secondBits > 0) ? 5 : ((firstBits > 0) ? 6 : 7));
			WriteClamped31(state.OffsetX);
			WriteClamped31(state.OffsetY);
		}
		FlushPartialByte();
		return (uint)(totalBits + 7) / 8u;
	}

	/// <summary>
	/// Size-only twin of WriteTile.
	/// </summary>
	public static uint ComputeTileSize(ref ColorTransform2 transform)
	{
		int multiplierBits = (transform.redMultiplier.IsOne() && transform.greenMultiplier.IsOne() && transform.blueMultiplier.IsOne() && transform.alphaMultiplier.IsOne()) ? 0 : Math.Max(GetSignedBitLength(transform.redMultiplier.Raw), Math.Max(GetSignedBitLength(transform.greenMultiplier.Raw), Math.Max(GetSignedBitLength(transform.blueMultiplier.Raw), GetSignedBitLength(transform.alphaMultiplier.Raw))));
		int offsetBits = (transform.redOffset == 0 && transform.greenOffset == 0 && transform.blueOffset == 0 && transform.alphaOffset == 0) ? 0 : Math.Max(GetSignedBitLength(transform.redOffset), Math.Max(GetSignedBitLength(transform.greenOffset), Math.Max(GetSignedBitLength(transform.blueOffset), GetSignedBitLength(transform.alphaOffset))));
		int bits = Math.Min(15, Math.Max(multiplierBits, offsetBits));
		int totalBits = 6;
		if (multiplierBits > 0)
		{
			totalBits += 4 * bits;
		}
		if (offsetBits > 0)
		{
			totalBits += 4 * bits;
		}
		return (uint)(totalBits + 7) / 8u;
	}

	public uint WriteTile(ref ColorTransform2 transform)
	{
		int multiplierBits = (transform.redMultiplier.IsOne() && transform.greenMultiplier.IsOne() && transform.blueMultiplier.IsOne() && transform.alphaMultiplier.IsOne()) ? 0 : Math.Max(GetSignedBitLength(transform.redMultiplier.Raw), Math.Max(GetSignedBitLength(transform.greenMultiplier.Raw), Math.Max(GetSignedBitLength(transform.blueMultiplier.Raw), GetSignedBitLength(transform.alphaMultiplier.Raw))));
		int offsetBits = (transform.redOffset == 0 && transform.greenOffset == 0 && transform.blueOffset == 0 && transform.alphaOffset == 0) ? 0 : Math.Max(GetSignedBitLength(transform.redOffset), Math.Max(GetSignedBitLength(transform.greenOffset), Math.Max(GetSignedBitLength(transform.blueOffset), GetSignedBitLength(transform.alphaOffset))));
		// Both groups share one width, capped at 15 to fit the header's four-bit field.
		int bits = Math.Min(15, Math.Max(multiplierBits, offsetBits));
		int totalBits = 6;
		if (multiplierBits > 0)
		{
			totalBits += 4 * bits;
		}
		if (offsetBits > 0)
		{
			totalBits += 4 * bits;
		}
		// Header is the width plus 0x10 when multipliers follow and 0x20 when offsets follow.
		// Example: multipliers all one, offsets 10, -3, 0, 0: width 5, header 0x25, 26 bits, 4
		// bytes.
		EnsureBitCapacity(totalBits);
		int header = bits;
		if (multiplierBits > 0)
		{
			header |= 0x10;
		}
		if (offsetBits > 0)
		{
			header |= 0x20;
		}
		WriteBits(header, 6);
		if (multiplierBits > 0)
		{
			if (multiplierBits <= 15)
			{
				WriteBits(transform.redMultiplier.Raw, bits);
				WriteBits(transform.greenMultiplier.Raw, bits);
				WriteBits(transform.blueMultiplier.Raw, bits);
				WriteBits(transform.alphaMultiplier.Raw, bits);
			}
			else
			{
				// Values wider than 15 bits are clamped to the 15-bit signed range, matching the
				// capped width.
				WriteClamped15(transform.redMultiplier.Raw);
				WriteClamped15(transform.greenMultiplier.Raw);
				WriteClamped15(transform.blueMultiplier.Raw);
				WriteClamped15(transform.alphaMultiplier.Raw);
			}
		}
		if (offsetBits > 0)
		{
			if (offsetBits <= 15)
			{
				WriteBits(transform.redOffset, bits);
				WriteBits(transform.greenOffset, bits);
				WriteBits(transform.blueOffset, bits);
				WriteBits(transform.alphaOffset, bits);
			}
			else
			{
				WriteClamped15(transform.redOffset);
				WriteClamped15(transform.greenOffset);
				WriteClamped15(transform.blueOffset);
				WriteClamped15(transform.alphaOffset);
			}
		}
		FlushPartialByte();
		return (uint)(totalBits + 7) / 8u;
	}

	public uint WriteString(string text)
	{
		// String bytes go straight to the stream, so the buffer is flushed first to keep them
		// after earlier output; the terminator is buffered.
		if (bufferedBytes > 0)
		{
			FlushBuffer();
		}
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		stream.Write(bytes, 0, bytes.Length);
		WriteByte(0);
		return (uint)(bytes.Length + 1);
	}

	public static uint GetStringSize(string text)
	{
		return (uint)(Encoding.UTF8.GetByteCount(text) + 1);
	}

	/// <summary>
	/// Writes a one-byte kind tag then the payload, returning the total: 1 plus string size, 5 for
	/// Single and Int32, 2 for Register and Boolean, 9 for Double, 1 for Null and Undefined.
	/// ConstantIndex16 and other kinds throw ArgumentException.
	/// </summary>
	public uint WriteValue(RegisterOperandBase value)
	{
		switch (value.RegisterKind())
		{
		case ValueKind2.String:
			WriteByte((byte)ValueKind2.String);
			return 1 + WriteString(((Expression2.StringValue)(object)value).Value);
		case ValueKind2.Single:
			WriteByte((byte)ValueKind2.Single);
			WriteSingle(((Expression2.FloatValue)(object)value).Value);
			return 5u;
		case ValueKind2.Register:
			WriteByte((byte)ValueKind2.Register);
			WriteByte(((RegisterOperandBase.RegisterOperand)value).RegisterIndex);
			return 2u;
		case ValueKind2.Boolean:
			WriteByte((byte)ValueKind2.Boolean);
			WriteByte((byte)(((Expression2.BooleanValue2)(object)value).ToBool() ? 1 : 0));
			return 2u;
		case ValueKind2.Double:
			WriteByte((byte)ValueKind2.Double);
			WriteDouble(((Expression2.NumberValue)(object)value).Value);
			return 9u;
		case ValueKind2.Int32:
			WriteByte((byte)ValueKind2.Int32);
			WriteInt32(((Expression2.IntegerValue)(object)value).Value);
			return 5u;
		case ValueKind2.Null:
		case ValueKind2.Undefined:
			WriteByte((byte)value.RegisterKind());
			return 1u;
		case ValueKind2.ConstantIndex16:
		default:
			throw new ArgumentException(ManifestStrings.ResolveString(-42058243), ManifestStrings.ResolveString(-42058283));
		}
	}

	/// <summary>
	/// Like WriteQuad for two values, but the bit field stays open and the result is in bits; on
	/// the clamped path the caller's variables receive the encoded values.
	/// </summary>
	public int WriteSignedPair(ref int first, ref int second)
	{
		int bits = Math.Max(GetSignedBitLength(first), GetSignedBitLength(second));
		int totalBits = 5 + 2 * Math.Min(31, bits);
		EnsureBitCapacity(totalBits);
		if (bits <= 31)
		{
			WriteBits(bits, 5);
			WriteBits(first, bits);
			WriteBits(second, bits);
		}
		else
		{
			WriteBits(31, 5);
			first = WriteClamped31(first);
			second = WriteClamped31(second);
		}
		return totalBits;
	}

	/// <summary>
	/// Writes in a caller-chosen width with no header; widths over 17 write 17 bits of the clamped
	/// value and store it back through value.
	/// </summary>
	public void WriteBounded(ref int value, int bits)
	{
		if (bits <= 17)
		{
			EnsureBitCapacity(bits);
			WriteBits(value, bits);
		}
		else
		{
			EnsureBitCapacity(17);
			value = WriteClamped17(value);
		}
	}

	public void WriteBounded(ref int first, ref int second, int bits)
	{
		if (bits <= 17)
		{
			EnsureBitCapacity(2 * bits);
			WriteBits(first, bits);
			WriteBits(second, bits);
		}
		else
		{
			EnsureBitCapacity(34);
			first = WriteClamped17(first);
			second = WriteClamped17(second);
		}
	}

	/// <summary>
	/// Reserves 4 * bits, or 68 bits (four 17-bit fields) on the clamped path.
	/// </summary>
	public void WriteBounded(ref int first, ref int second, ref int third, ref int fourth, int bits)
	{
		if (bits <= 17)
		{
			EnsureBitCapacity(4 * bits);
			WriteBits(first, bits);
			WriteBits(second, bits);
			WriteBits(third, bits);
			WriteBits(fourth, bits);
		}
		else
		{
			EnsureBitCapacity(68);
			first = WriteClamped17(first);
			second = WriteClamped17(second);
			third = WriteClamped17(third);
			fourth = WriteClamped17(fourth);
		}
	}

	public void WriteFixedBits(int value, int bits)
	{
		EnsureBitCapacity(bits);
		WriteBits(value, bits);
	}

	/// <summary>
	/// Two's-complement field width: magnitude bits plus a sign bit, e.g. 5 gives 4, -4 gives 4
	/// (range -8 to 7), 0 gives 1. int.MinValue negates to itself, the uint cast reads 2^31, giving
	/// 33.
	/// </summary>
	public static int GetSignedBitLength(int value)
	{
		return 1 + CountBits((uint)((value >= 0) ? value : (-value)));
	}

	/// <summary>
	/// Unsigned width, with 0 counted as one bit.
	/// </summary>
	public static int GetBitLength(uint value)
	{
		if (value != 0)
		{
			return CountBits(value);
		}
		return 1;
	}

	/// <summary>
	/// Finds the highest set bit by narrowing in 16-, 8- and 4-bit steps; 0 gives 0. Example: 300
	/// is at least 256, shifts to 1 with count 8, and returns 9.
	/// </summary>
	private static int CountBits(uint value)
	{
		int count = 0;
		if (value >= 65536)
		{
			value >>= 16;
			count += 16;
		}
		if (value >= 256)
		{
			value >>= 8;
			count += 8;
		}
		if (value >= 16)
		{
			value >>= 4;
			count += 4;
		}
		if (value >= 8)
		{
			return count + 4;
		}
		if (value >= 4)
		{
			return count + 3;
		}
		if (value >= 2)
		{
			return count + 2;
		}
		if (value >= 1)
		{
			return count + 1;
		}
		return count;
	}

	/// <summary>
	/// Writes whole bytes only; a partial byte at buffer[bufferedBytes] is not moved, unlike in
	/// EnsureBitCapacity.
	/// </summary>
	private void FlushBuffer()
	{
		stream.Write(buffer, 0, bufferedBytes);
		bufferedBytes = 0;
	}

	private void EnsureCapacity(uint count)
	{
		if (bufferedBytes + count > 80)
		{
			FlushBuffer();
		}
	}

	/// <summary>
	/// Flushes complete bytes when the new bits would pass 640, moving the open partial byte to
	/// index 0 so writing continues inside it. Example: 78 bytes, bitOffset 3 and 20 more bits make
	/// 647, so 78 bytes go out.
	/// </summary>
	private void EnsureBitCapacity(int bits)
	{
		if (8 * bufferedBytes + bitOffset + bits > 640)
		{
			stream.Write(buffer, 0, bufferedBytes);
			if (bitOffset > 0)
			{
				buffer[0] = buffer[bufferedBytes];
			}
			bufferedBytes = 0;
		}
	}

	/// <summary>
	/// Returns the clamped value so callers can report what was actually encoded.
	/// </summary>
	private int WriteClamped31(int value)
	{
		value = NumericHelper.ClampToInt31(value);
		WriteBits(value, 31);
		return value;
	}

	private int WriteClamped17(int value)
	{
		value = NumericHelper.ClampToInt17(value);
		WriteBits(value, 17);
		return value;
	}

	private int WriteClamped15(int value)
	{
		value = NumericHelper.ClampToInt15(value);
		WriteBits(value, 15);
		return value;
	}

	/// <summary>
	/// Appends the low bits of value, most significant first. Example: bitOffset 3, six bits
	/// 101101: free is 5, so 10110 completes the current byte and the last bit starts a new byte as
	/// 0x80 with bitOffset 1.
	/// </summary>
	private void WriteBits(int value, int bits)
	{
		value &= (1 << bits) - 1;
		int free = 8 - bitOffset;
		if (bits < free)
		{
			if (bitOffset <= 0)
			{
				// Assignment rather than OR clears whatever an earlier use of this slot left
				// behind.
				buffer[bufferedBytes] = (byte)(value << free - bits);
			}
			else
			{
				buffer[bufferedBytes] |= (byte)(value << free - bits);
			}
			bitOffset += bits;
			return;
		}
		bits -= free;
		// The field exactly fills the current byte.
		if (bits <= 0)
		{
			if (bitOffset <= 0)
			{
				buffer[bufferedBytes] = (byte)value;
			}
			else
			{
				buffer[bufferedBytes] |= (byte)value;
			}
			bitOffset = 0;
			bufferedBytes++;
			return;
		}
		if (bitOffset <= 0)
		{
			buffer[bufferedBytes] = (byte)(value >> bits);
		}
		else
		{
			buffer[bufferedBytes] |= (byte)(value >> bits);
		}
		bitOffset = 0;
		bufferedBytes++;
		// Whole middle bytes follow; leftover low bits start a new byte left-aligned.
		while (bits >= 8)
		{
			bits -= 8;
			buffer[bufferedBytes] = (byte)(value >> bits);
			bufferedBytes++;
		}
		if (bits > 0)
		{
			buffer[bufferedBytes] = (byte)(value << 8 - bits);
			bitOffset = bits;
		}
	}

	/// <summary>
	/// Little-endian, low byte first.
	/// </summary>
	private void StoreInt16(int index, short value)
	{
		buffer[index] = (byte)value;
		buffer[index + 1] = (byte)(value >> 8);
	}

	private void StoreInt32(int index, int value)
	{
		buffer[index] = (byte)value;
		buffer[index + 1] = (byte)(value >> 8);
		buffer[index + 2] = (byte)(value >> 16);
		buffer[index + 3] = (byte)(value >> 24);
	}

	private void StoreInt64(int index, long value)
	{
		buffer[index] = (byte)(value >> 32);
		buffer[index + 1] = (byte)(value >> 40);
		buffer[index + 2] = (byte)(value >> 48);
		buffer[index + 3] = (byte)(value >> 56);
		buffer[index + 4] = (byte)value;
		buffer[index + 5] = (byte)(value >> 8);
		buffer[index + 6] = (byte)(value >> 16);
		buffer[index + 7] = (byte)(value >> 24);
	}

	/// <summary>
	/// Big-endian, high byte first.
	/// </summary>
	private void StoreInt32BigEndian(int index, int value)
	{
		buffer[index] = (byte)(value >> 24);
		buffer[index + 1] = (byte)(value >> 16);
		buffer[index + 2] = (byte)(value >> 8);
		buffer[index + 3] = (byte)value;
	}
}
