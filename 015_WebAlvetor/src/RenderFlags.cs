/*
 * Holds two on-off render options packed into one byte, which can be stored and restored through
 * ToByte and FromByte.
 */
using System;

internal struct RenderFlags
{
    [Flags]
    private enum RenderFlag : byte
    {
	    PreserveAlpha = 1,
	    Clamp = 2
    }

    private RenderFlag flags;

    private void SetFlag(RenderFlag flag, bool value)
    {
        if (value)
            flags |= flag;
        else
            flags &= ~flag;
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
    /// Stores the byte as it is, so bits other than the two known ones survive and come back from
    /// ToByte.
    /// </summary>
    public void FromByte(byte value)
    {
        flags = (RenderFlag)value;
    }

    public bool GetPreserveAlpha()
    {
		return (flags & RenderFlag.PreserveAlpha) != 0;
    }

    public void SetPreserveAlpha(bool value)
    {
        SetFlag(RenderFlag.PreserveAlpha, value);
    }

    public bool GetClamp()
    {
        return (flags & RenderFlag.Clamp) != 0;
    }

    public void SetClamp(bool value)
    {
        SetFlag(RenderFlag.Clamp, value);
    }
}
