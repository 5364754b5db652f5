/*
 * Keeps two stroke flags, scaling and non-scaling, in one byte that can be read or replaced whole
 * through ToByte and SetRawValue.
 */
using System;

internal struct StrokeFlags
{
	private StrokeFlag _flags;

	private void Set(StrokeFlag flag, bool value)
	{
		if (value)
		{
			_flags |= flag;
			return;
		}
		_flags &= ~flag;
	}

	public override string ToString()
	{
		return _flags.ToString();
	}

	public byte ToByte()
	{
		return (byte)_flags;
	}

	public void SetRawValue(byte value)
	{
		// Any byte is stored as is, so bits beyond the two named flags survive and come back from
		// ToByte.
		_flags = (StrokeFlag)value;
	}

	public bool IsScalingStrokesSet()
	{
		return (_flags & StrokeFlag.HasScalingStrokes) != 0;
	}

	public void SetScalingStrokes(bool value)
	{
		Set(StrokeFlag.HasScalingStrokes, value);
	}

	public bool IsNonScalingStrokesSet()
	{
		return (_flags & StrokeFlag.HasNonScalingStrokes) != 0;
	}

	public void SetNonScalingStrokes(bool value)
	{
		Set(StrokeFlag.HasNonScalingStrokes, value);
	}

	[Flags]
	private enum StrokeFlag : byte
	{
		HasScalingStrokes = 1,
		HasNonScalingStrokes = 2,
	}
}
