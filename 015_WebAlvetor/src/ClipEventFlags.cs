/*
 * Packs up to nineteen per-event handler switches into one flags value, one bit each. Each
 * Handles/SetHandles pair reads or changes exactly one bit through SetFlag and leaves the others
 * alone. The whole word can also be read or replaced at once as a ushort or a uint, which is how
 * the value is moved in and out as a single number.
 */
using System;
internal struct ClipEventFlags
{
    /// <summary>
    /// The default struct value is zero, so no event is marked as handled until a bit is set.
    /// </summary>
    private ClipEventFlags.ClipEventKind flags;
    /// <summary>
    /// Sets the bit for true and clears it with an and-not for false; for example, clearing
    /// HasUnload (4) on flags 7 leaves 3.
    /// </summary>
    private void SetFlag(ClipEventFlags.ClipEventKind kind, bool value)
    {
        if (value)
        {
            flags |= kind;
            return;
        }
        flags &= ~kind;
    }
    /// <summary>
    /// Uses the Flags enum formatting, so flags 3 prints as "HasLoad, HasEnterFrame" and 0 prints
    /// as "0".
    /// </summary>
    public override string ToString()
    {
        return flags.ToString();
    }
    /// <summary>
    /// The ushort cast keeps only bits 0 to 15, so HasDragOut, HasKeyPress and HasConstruct are
    /// dropped; for example, 65537 (HasDragOut plus HasLoad) reads back as 1.
    /// </summary>
    public ushort GetFlagsUShort()
    {
        return (ushort)flags;
    }
    /// <summary>
    /// Replaces every flag, so the three bits above 15 are always cleared by this setter.
    /// </summary>
    public void SetFlagsUShort(ushort value)
    {
        flags = (ClipEventFlags.ClipEventKind)value;
    }
    public uint GetFlagsUInt()
    {
        return ((uint)flags);
    }
    /// <summary>
    /// Replaces every flag with no check, so bits that match no named value are kept and come back
    /// unchanged from GetFlagsUInt.
    /// </summary>
    public void SetFlagsUInt(uint value)
    {
        flags = (ClipEventFlags.ClipEventKind)value;
    }
    /// <summary>
    /// Every pair from here on follows the same pattern: the getter tests one bit with a mask and
    /// the setter routes through SetFlag.
    /// </summary>
    public bool HandlesLoad()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasLoad) != 0);
    }
    public void SetHandlesLoad(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasLoad, value);
    }
    public bool HandlesEnterFrame()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasEnterFrame) != 0);
    }
    public void SetHandlesEnterFrame(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasEnterFrame, value);
    }
    public bool HandlesUnload()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasUnload) != 0);
    }
    public void SetHandlesUnload(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasUnload, value);
    }
    public bool HandlesMouseMove()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasMouseMove) != 0);
    }
    public void SetHandlesMouseMove(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasMouseMove, value);
    }
    public bool HandlesMouseDown()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasMouseDown) != 0);
    }
    public void SetHandlesMouseDown(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasMouseDown, value);
    }
    public bool HandlesMouseUp()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasMouseUp) != 0);
    }
    public void SetHandlesMouseUp(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasMouseUp, value);
    }
    public bool HandlesKeyDown()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasKeyDown) != 0);
    }
    public void SetHandlesKeyDown(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasKeyDown, value);
    }
    public bool HandlesKeyUp()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasKeyUp) != 0);
    }
    public void SetHandlesKeyUp(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasKeyUp, value);
    }
    public bool HandlesData()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasData) != 0);
    }
    public void SetHandlesData(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasData, value);
    }
    public bool HandlesInitialize()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasInitialize) != 0);
    }
    public void SetHandlesInitialize(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasInitialize, value);
    }
    public bool HandlesPress()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasPress) != 0);
    }
    public void SetHandlesPress(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasPress, value);
    }
    public bool HandlesRelease()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasRelease) != 0);
    }
    public void SetHandlesRelease(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasRelease, value);
    }
    public bool HandlesReleaseOutside()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasReleaseOutside) != 0);
    }
    public void SetHandlesReleaseOutside(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasReleaseOutside, value);
    }
    public bool HandlesRollOver()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasRollOver) != 0);
    }
    public void SetHandlesRollOver(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasRollOver, value);
    }
    public bool HandlesRollOut()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasRollOut) != 0);
    }
    public void SetHandlesRollOut(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasRollOut, value);
    }
    public bool HandlesDragOver()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasDragOver) != 0);
    }
    public void SetHandlesDragOver(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasDragOver, value);
    }
    public bool HandlesDragOut()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasDragOut) != 0);
    }
    public void SetHandlesDragOut(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasDragOut, value);
    }
    public bool HandlesKeyPress()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasKeyPress) != 0);
    }
    public void SetHandlesKeyPress(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasKeyPress, value);
    }
    public bool HandlesConstruct()
    {
        return ((flags & ClipEventFlags.ClipEventKind.HasConstruct) != 0);
    }
    public void SetHandlesConstruct(bool value)
    {
        SetFlag(ClipEventFlags.ClipEventKind.HasConstruct, value);
    }
    /// <summary>
    /// Each member is one distinct power of two, from 1 (bit 0) to 262144 (bit 18), so any mix of
    /// them combines with bitwise or.
    /// </summary>
    [Flags]
    private enum ClipEventKind : uint
    {
        HasLoad = 1u,
        HasEnterFrame = 2u,
        HasUnload = 4u,
        HasMouseMove = 8u,
        HasMouseDown = 16u,
        HasMouseUp = 32u,
        HasKeyDown = 64u,
        HasKeyUp = 128u,
        HasData = 256u,
        HasInitialize = 512u,
        HasPress = 1024u,
        HasRelease = 2048u,
        HasReleaseOutside = 4096u,
        HasRollOver = 8192u,
        HasRollOut = 16384u,
        HasDragOver = 32768u,
        HasDragOut = 65536u,
        HasKeyPress = 131072u,
        HasConstruct = 262144u,
    }
}
