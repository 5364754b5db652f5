/*
 * Writes binary data in big-endian order on top of BinaryWriter, which writes little-endian. 16-
 * and 32-bit values are byte-swapped before the base write, and 64-bit writes throw. Helpers write
 * four-character codes, length-prefixed and zero-terminated ASCII strings, and data zero-padded to
 * an even length.
 */
using System;
using System.IO;
using System.Text;

internal sealed class BigEndianWriter : BinaryWriter
{
	public BigEndianWriter(Stream output)
		: base(output)
	{
	}

	public override void Write(short value)
	{
		base.Write((short)SwapUInt16((ushort)value));
	}

	public override void Write(ushort value)
	{
		base.Write(SwapUInt16(value));
	}

	public override void Write(int value)
	{
		base.Write((int)SwapUInt32((uint)value));
	}

	public override void Write(uint value)
	{
		base.Write(SwapUInt32(value));
	}

	public override void Write(long value)
	{
		throw new NotSupportedException();
	}

	public override void Write(ulong value)
	{
		throw new NotSupportedException();
	}

	public void WriteFourCC(string code)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(code);
		Write(bytes, 0, 4);
	}

	/// <summary>
	/// Writes a length byte, then up to 255 ASCII bytes, then a pad byte if needed so the total is
	/// even. For example, "ab" gives 3 bytes plus a pad, while "abc" gives 4 bytes and no pad.
	/// </summary>
	public void WritePascalString(string text)
	{
		byte length = (byte)Math.Min(text.Length, 255);
		byte[] bytes = Encoding.ASCII.GetBytes(text);
		Write(length);
		Write(bytes, 0, length);
		if ((length + 1) % 2 == 1)
		{
			Write((byte)0);
		}
	}

	public void WriteCString(string text)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(text);
		Write(bytes, 0, bytes.Length);
		Write((byte)0);
	}

	public void WritePadded(byte[] data)
	{
		Write(data, 0, data.Length);
		if (data.Length % 2 == 1)
		{
			Write((byte)0);
		}
	}

	internal static ushort SwapUInt16(ushort value)
	{
		return (ushort)(((value & 0xFF00) >> 8) | ((value & 0xFF) << 8));
	}

	internal static uint SwapUInt32(uint value)
	{
		// Reverses the byte order, so 0x12345678 becomes 0x78563412.
		return ((value & 0xFF000000u) >> 24) | ((value & 0xFF0000) >> 8) | ((value & 0xFF00) << 8) | ((value & 0xFFu) << 24);
	}
}
