/// <summary>
/// Holds a byte of flags in which only TrackAsMenu (bit 0) is named. SetFlag sets or clears one bit
/// and leaves the rest, and GetByte and SetByte pass the raw byte so unnamed bits survive.
/// </summary>
internal struct MenuTrackFlags
{
	private TrackFlags flags;

	private void SetFlag(TrackFlags flag, bool value)
	{
		if (value)
		{
			flags |= flag;
		}
		else
		{
			flags = (TrackFlags)((byte)flags & (byte)(~(byte)flag));
		}
	}

	public override string ToString()
	{
		return flags.ToString();
	}

	public byte GetByte()
	{
		return (byte)flags;
	}

	public void SetByte(byte value)
	{
		flags = (TrackFlags)value;
	}

	public bool IsTrackAsMenu()
	{
		return (flags & TrackFlags.TrackAsMenu) != 0;
	}

	public void SetTrackAsMenu(bool value)
	{
		SetFlag(TrackFlags.TrackAsMenu, value);
	}

	[System.Flags]
	private enum TrackFlags : byte
	{
		TrackAsMenu = 1
	}
}
