/*
 * Packs button-state and display flags into one byte. The four state bits (up, over, down and hit
 * test) sit in the low nibble, and the filter and blend-mode bits are 16 and 32.
 */
using System;

internal partial struct StateFlags
{
	private StateFlag flags;

	/// <summary>
	/// Setting ORs the bit in and clearing masks it out, so every other bit stays as it was.
	/// </summary>
	private void SetFlag(StateFlag flag, bool value)
	{
		if (value)
		{
			flags |= flag;
		}
		else
		{
			flags = (StateFlag)((byte)flags & (byte)~flag);
		}
	}

	public override string ToString()
	{
		return flags.ToString();
	}

	public byte GetBits()
	{
		return (byte)flags;
	}

	/// <summary>
	/// The byte is stored as given with no check, so bits 64 and 128 survive and come back from
	/// GetBits.
	/// </summary>
	public void SetBits(byte value)
	{
		flags = (StateFlag)value;
	}

	public bool GetForUpState()
	{
		return (flags & StateFlag.ForUpState) != 0;
	}

	public void SetForUpState(bool value)
	{
		SetFlag(StateFlag.ForUpState, value);
	}

	public bool GetForOverState()
	{
		return (flags & StateFlag.ForOverState) != 0;
	}

	public void SetForOverState(bool value)
	{
		SetFlag(StateFlag.ForOverState, value);
	}

	public bool GetForDownState()
	{
		return (flags & StateFlag.ForDownState) != 0;
	}

	public void SetForDownState(bool value)
	{
		SetFlag(StateFlag.ForDownState, value);
	}

	public bool GetForHitTest()
	{
		return (flags & StateFlag.ForHitTest) != 0;
	}

	public void SetForHitTest(bool value)
	{
		SetFlag(StateFlag.ForHitTest, value);
	}

	/// <summary>
	/// Keeps only the low four state bits; for example, raw bits 0x2D give 0x0D, because
	/// HasBlendMode (32) is masked off.
	/// </summary>
	public byte GetStateMask()
	{
		return (byte)(flags & StateFlag.StateMask);
	}

	public bool GetHasFilters()
	{
		return (flags & StateFlag.HasFilters) != 0;
	}

	public void SetHasFilters(bool value)
	{
		SetFlag(StateFlag.HasFilters, value);
	}

	public bool GetHasBlendMode()
	{
		return (flags & StateFlag.HasBlendMode) != 0;
	}

	public void SetHasBlendMode(bool value)
	{
		SetFlag(StateFlag.HasBlendMode, value);
	}

	[Flags]
	private enum StateFlag : byte
	{
		ForUpState = 1,
		ForOverState = 2,
		ForDownState = 4,
		ForHitTest = 8,
		StateMask = ForUpState | ForOverState | ForDownState | ForHitTest,
		HasFilters = 16,
		HasBlendMode = 32,
	}
}
