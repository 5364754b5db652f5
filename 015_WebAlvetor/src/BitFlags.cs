/*
 * Packs up to ten on/off flags into the single int field bits, one flag per power-of-two mask from
 * 1 to 512. Each HasBitN tests its own mask, and each SetBitN goes through one shared helper, so
 * setting one flag never disturbs another. The constructors start from zero and set 1, 2, 4, 8, 16
 * and optionally 128 and 256, leaving 32, 64 and 512 clear until they are set explicitly.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct BitFlags
{
	public int bits;
	public BitFlags(bool bit1, bool bit2, bool bit4, bool bit8, bool bit16)
	{
		bits = 0;
		SetBit1(bit1);
		SetBit2(bit2);
		SetBit4(bit4);
		SetBit8(bit8);
		SetBit16(bit16);
	}
	public BitFlags(bool bit1, bool bit2, bool bit4, bool bit8, bool bit16, bool bit128, bool bit256) : this(bit1, bit2, bit4, bit8, bit16)
	{
		SetBit128(bit128);
		SetBit256(bit256);
	}
	/// <summary>
	/// Sets with OR and clears with AND of the complement, touching only the mask's bits: with bits
	/// 5 (binary 101), SetBit(4, false) gives 1 and SetBit(2, true) gives 7.
	/// </summary>
	private void SetBit(int mask, bool value)
	{
		if (value)
		{
			bits |= mask;
		}
		else
		{
			bits &= ~mask;
		}
	}
	public bool HasBit1()
	{
		return (bits & 1) != 0;
	}
	public void SetBit1(bool value)
	{
		SetBit(1, value);
	}
	public bool HasBit2()
	{
		return (bits & 2) != 0;
	}
	public void SetBit2(bool value)
	{
		SetBit(2, value);
	}
	public bool HasBit4()
	{
		return (bits & 4) != 0;
	}
	public void SetBit4(bool value)
	{
		SetBit(4, value);
	}
	public bool HasBit8()
	{
		return (bits & 8) != 0;
	}
	public void SetBit8(bool value)
	{
		SetBit(8, value);
	}
	public bool HasBit16()
	{
		return (bits & 0x10) != 0;
	}
	public void SetBit16(bool value)
	{
		SetBit(16, value);
	}
	public bool HasBit32()
	{
		return (bits & 0x20) != 0;
	}
	public void SetBit32(bool value)
	{
		SetBit(32, value);
	}
	public bool HasBit64()
	{
		return (bits & 0x40) != 0;
	}
	public void SetBit64(bool value)
	{
		SetBit(64, value);
	}
	public bool HasBit128()
	{
		return (bits & 0x80) != 0;
	}
	public void SetBit128(bool value)
	{
		SetBit(128, value);
	}
	public bool HasBit256()
	{
		return (bits & 0x100) != 0;
	}
	public void SetBit256(bool value)
	{
		SetBit(256, value);
	}
	public bool HasBit512()
	{
		return (bits & 0x200) != 0;
	}
	public void SetBit512(bool value)
	{
		SetBit(512, value);
	}
}
