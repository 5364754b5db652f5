/*
 * Packs two flags into one byte, read and set one at a time or as raw bits. As this is a struct,
 * setters change only the copy they are called on.
 */
using System; 

internal struct StrokeState
{
	private StrokeFlags flags;

	private void SetFlag(StrokeFlags flag, bool value)
	{
		if (value)
		{
			flags |= flag;
		}
		else
		{
			// Clearing keeps every other bit of the byte; for example clearing HasScalingStrokes (1)
			// from 3 leaves 2.
			flags = (StrokeFlags)((byte)flags & ~(byte)flag);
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
	/// Any byte is stored unchecked; for example, 6 sets HasNonScalingStrokes plus an unnamed bit
	/// 4, which GetBits keeps.
	/// </summary>
	public void SetBits(byte value)
	{
		flags = (StrokeFlags)value;
	}

	public bool GetScalingStrokes()
	{
		return 0 != (flags & StrokeFlags.HasScalingStrokes);
	}

	public void SetScalingStrokes(bool value)
	{
		SetFlag(StrokeFlags.HasScalingStrokes, value);
	}

	public bool GetNonScalingStrokes()
	{
		return 0 != (flags & StrokeFlags.HasNonScalingStrokes);
	}

	public void SetNonScalingStrokes(bool value)
	{
		SetFlag(StrokeFlags.HasNonScalingStrokes, value);
	}

	[Flags]
	private enum StrokeFlags : byte
	{
		HasScalingStrokes = 1,
		HasNonScalingStrokes = 2
	}
}
