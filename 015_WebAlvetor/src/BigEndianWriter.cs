using System;
using System.IO;
using System.Text;

/// <summary>
/// BinaryWriter writes little-endian, so the 16- and 32-bit overloads swap bytes first. For
/// example, 0x1234 is written as 12 34.
/// </summary>
internal sealed class BigEndianWriter : BinaryWriter
{
	public BigEndianWriter(Stream a)
		: base(a)
	{
	}

	public override void Write(short a)
	{
		base.Write((short)SwapUInt16((ushort)a));
	}

	public override void Write(ushort a)
	{
		base.Write(SwapUInt16(a));
	}

	public override void Write(int a)
	{
		base.Write((int)SwapUInt32((uint)a));
	}

	public override void Write(uint a)
	{
		base.Write(SwapUInt32(a));
	}

	/// <summary>
	/// 64-bit values are rejected rather than being written in the base class's little-endian
	/// order.
	/// </summary>
	public override void Write(long a)
	{
		throw new NotSupportedException();
	}

	public override void Write(ulong a)
	{
		throw new NotSupportedException();
	}

	public void WriteFourCC(string a)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(a);
		// The string must give at least 4 ASCII bytes, or this throws; anything past 4 is dropped.
		Write(bytes, 0, 4);
	}

	public void WritePascalString(string a)
	{
		// The length byte is capped at 255 and the text is cut to match. Byte 0 pads the total to
		// an even size, so "abc" is written as 03 61 62 63 with no padding, and "ab" as 02 61 62
		// 00.
		byte b = (byte)Math.Min(a.Length, 255);
		byte[] bytes = Encoding.ASCII.GetBytes(a);
		Write(b);
		Write(bytes, 0, b);
		if ((b + 1) % 2 == 1)
		{
			Write((byte)0);
		}
	}

	public void WriteCString(string a)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(a);
		Write(bytes, 0, bytes.Length);
		Write((byte)0);
	}

	public void WritePadded(byte[] a)
	{
		Write(a, 0, a.Length);
		// Pads to an even length, so 3 bytes are written as 4.
		if (a.Length % 2 == 1)
		{
			Write((byte)0);
		}
	}

	internal static ushort SwapUInt16(ushort a)
	{
		return (ushort)(((a & 0xFF00) >> 8) | ((a & 0xFF) << 8));
	}

	internal static uint SwapUInt32(uint a)
	{
		return ((a & 0xFF000000u) >> 24) | ((a & 0xFF0000) >> 8) | ((a & 0xFF00) << 8) | ((a & 0xFFu) << 24);
	}
}
