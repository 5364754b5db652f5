/*
 * Packs five boolean properties into one byte, with a getter and setter per named bit and byte
 * conversion for storage.
 */
using System;

internal partial struct FlagSet
{
	private FlagBits flags;

	/// <summary>
	/// Sets the bit with OR or clears it with AND NOT, leaving the other bits alone; for example
	/// 0x89 with HasX cleared becomes 0x88.
	/// </summary>
	private void SetFlag(FlagBits bit, bool value)
	{
		if (value)
		{
			flags |= bit;
		}
		else
		{
			flags &= ~bit;
		}
	}

	public override string ToString()
	{
		return flags.ToString();
	}

	public byte ToByte()
	{
		return (byte)flags;
	}

	/// <summary>
	/// The byte is stored unchanged, so bits 16, 32 and 64, which have no name, survive a FromByte
	/// then ToByte round trip.
	/// </summary>
	public void FromByte(byte value)
	{
		flags = (FlagBits)value;
	}

	public bool HasXFlag()
	{
		return (flags & FlagBits.HasX) != 0;
	}

	public void SetXFlag(bool value)
	{
		SetFlag(FlagBits.HasX, value);
	}

	public bool HasYFlag()
	{
		return (flags & FlagBits.HasY) != 0;
	}

	public void SetYFlag(bool value)
	{
		SetFlag(FlagBits.HasY, value);
	}

	public bool HasColorFlag()
	{
		return (flags & FlagBits.HasColor) != 0;
	}

	public void SetColorFlag(bool value)
	{
		SetFlag(FlagBits.HasColor, value);
	}

	public bool HasFontFlag()
	{
		return (flags & FlagBits.HasFont) != 0;
	}

	public void SetFontFlag(bool value)
	{
		SetFlag(FlagBits.HasFont, value);
	}

	public bool IsRecordFlag()
	{
		return (flags & FlagBits.IsRecord) != 0;
	}

	public void SetRecordFlag(bool value)
	{
		SetFlag(FlagBits.IsRecord, value);
	}

	[Flags]
	private enum FlagBits : byte
	{
		HasX = 1,
		HasY = 2,
		HasColor = 4,
		HasFont = 8,
		IsRecord = 128
	}
}
