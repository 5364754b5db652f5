/*
 * Packs a group's pass count and four mode bits into one byte. The pass count uses the low four
 * bits (0–15). OnTop, CompositeSource, KnockOut and Inner each use one of the high four bits.
 * GetValue and SetValue expose the raw byte, and the other accessors read or change one field
 * while keeping the rest.
 */
using System;

internal struct GroupFlags
{
    private GroupFlag flags;

    /// <summary>
    /// Sets the bit when value is true and clears it otherwise. The other bits are untouched.
    /// </summary>
    private void SetFlag(GroupFlag flag, bool value)
    {
        if (value)
        {
            flags |= flag;
            return;
        }
        flags &= ~flag;
    }

    public override string ToString()
    {
        return flags.ToString();
    }

    public byte GetValue()
    {
        return (byte)flags;
    }
    public void SetValue(byte value)
    {
        flags = (GroupFlag)value;
    }

    /// <summary>
    /// Masks with 15, so only the low nibble comes back; for a raw byte of 0x9A (154) this yields
    /// 10.
    /// </summary>
    public byte GetPassCount()
    {
        return (byte)(flags & GroupFlag.PassCountMask);
    }
    /// <summary>
    /// Keeps the four high flag bits and ORs value in unmasked. Only values 0–15 stay inside the
    /// pass-count bits. The old pass count is dropped first, so 3 followed by 5 gives 5, not 7.
    /// </summary>
    public void SetPassCount(byte value)
    {
        flags = (flags & (GroupFlag.OnTop | GroupFlag.CompositeSource | GroupFlag.KnockOut | GroupFlag.Inner)) | (GroupFlag)value;
    }

    public bool IsOnTop()
    {
        return (flags & GroupFlag.OnTop) != 0;
    }
    public void SetOnTop(bool value)
    {
        SetFlag(GroupFlag.OnTop, value);
    }

    public bool IsCompositeSource()
    {
        return (flags & GroupFlag.CompositeSource) != 0;
    }
    public void SetCompositeSource(bool value)
    {
        SetFlag(GroupFlag.CompositeSource, value);
    }

    public bool IsKnockOut()
    {
        return (flags & GroupFlag.KnockOut) != 0;
    }
    public void SetKnockOut(bool value)
    {
        SetFlag(GroupFlag.KnockOut, value);
    }

    public bool IsInner()
    {
        return (flags & GroupFlag.Inner) != 0;
    }
    public void SetInner(bool value)
    {
        SetFlag(GroupFlag.Inner, value);
    }

    /// <summary>
    /// OnTop is tested first, so it wins when both OnTop and Inner are set. For example, flags 144
    /// (16 | 128) reports OnTop. Inner is reported only when OnTop is clear.
    /// </summary>
    public BlendMode4 GetMode()
    {
        if ((flags & GroupFlag.OnTop) == 0)
        {
            if ((flags & GroupFlag.Inner) == 0)
            {
                return BlendMode4.Normal;
            }
            return BlendMode4.Inner;
        }
        return BlendMode4.OnTop;
    }
    /// <summary>
    /// Clears both OnTop and Inner, then sets at most one of them. The pass count, CompositeSource
    /// and KnockOut survive. A BlendMode4 value outside the three cases returns early and leaves
    /// the flags as they were.
    /// </summary>
    public void SetMode(BlendMode4 value)
    {
        GroupFlag modeFlag;
        switch (value)
        {
            case BlendMode4.Inner:
                modeFlag = GroupFlag.Inner;
                break;
            case BlendMode4.Normal:
                modeFlag = 0;
                break;
            case BlendMode4.OnTop:
                modeFlag = GroupFlag.OnTop;
                break;
            default:
                return;
        }
        flags = (flags & (GroupFlag.PassCountMask | GroupFlag.CompositeSource | GroupFlag.KnockOut)) | modeFlag;
    }

    /// <summary>
    /// The values are chosen so the mask and the four single bits never overlap and together fill
    /// the byte: 15 + 16 + 32 + 64 + 128 = 255.
    /// </summary>
    [Flags]
    private enum GroupFlag : byte
    {
        PassCountMask = 15,
        OnTop = 16,
        CompositeSource = 32,
        KnockOut = 64,
        Inner = 128,
    }
}
