/// <summary>
/// Packs a key state into 16 bits. The low nine bits are independent flags, one per button
/// transition among the idle, over-up, over-down and out-down states, and the upper seven bits hold
/// a key code. Each Has/Set pair tests or changes one flag through SetFlag. SetKeyCode replaces
/// only the upper field, and GetRaw/SetRaw expose the whole word for storage.
/// </summary>
internal struct KeyStateFlags
{
    private KeyStateFlags.KeyTransition bits;

    private void SetFlag(KeyStateFlags.KeyTransition flag, bool value)
    {
        if (value)
        {
            bits |= flag;
            return;
        }
        // Clearing ANDs with the flag's complement; the ushort casts keep the result within
        // sixteen bits.
        bits = (KeyStateFlags.KeyTransition)((ushort)((ushort)bits & (ushort)~(ushort)flag));
    }

    public override string ToString()
    {
        return bits.ToString();
    }

    public ushort GetRaw()
    {
        return (ushort)bits;
    }

    public void SetRaw(ushort value)
    {
        bits = (KeyStateFlags.KeyTransition)value;
    }

    public bool HasIdleToOverUp()
    {
        return (bits & KeyStateFlags.KeyTransition.IdleToOverUp) != 0;
    }

    public void SetIdleToOverUp(bool value)
    {
        SetFlag(KeyStateFlags.KeyTransition.IdleToOverUp, value);
    }

    public bool HasOverUpToIdle()
    {
        return (bits & KeyStateFlags.KeyTransition.OverUpToIdle) != 0;
    }

    public void SetOverUpToIdle(bool value)
    {
        SetFlag(KeyStateFlags.KeyTransition.OverUpToIdle, value);
    }

    public bool HasOverUpToOverDown()
    {
        return (bits & KeyStateFlags.KeyTransition.OverUpToOverDown) != 0;
    }

    public void SetOverUpToOverDown(bool value)
    {
        SetFlag(KeyStateFlags.KeyTransition.OverUpToOverDown, value);
    }

    public bool HasOverDownToOverUp()
    {
        return (bits & KeyStateFlags.KeyTransition.OverDownToOverUp) != 0;
    }

    public void SetOverDownToOverUp(bool value)
    {
        SetFlag(KeyStateFlags.KeyTransition.OverDownToOverUp, value);
    }

    public bool HasOverDownToOutDown()
    {
        return (bits & KeyStateFlags.KeyTransition.OverDownToOutDown) != 0;
    }

    public void SetOverDownToOutDown(bool value)
    {
        SetFlag(KeyStateFlags.KeyTransition.OverDownToOutDown, value);
    }

    public bool HasOutDownToOverDown()
    {
        return (bits & KeyStateFlags.KeyTransition.OutDownToOverDown) != 0;
    }

    public void SetOutDownToOverDown(bool value)
    {
        SetFlag(KeyStateFlags.KeyTransition.OutDownToOverDown, value);
    }

    public bool HasOutDownToIdle()
    {
        return (bits & KeyStateFlags.KeyTransition.OutDownToIdle) != 0;
    }

    public void SetOutDownToIdle(bool value)
    {
        SetFlag(KeyStateFlags.KeyTransition.OutDownToIdle, value);
    }

    public bool HasIdleToOverDown()
    {
        return (bits & KeyStateFlags.KeyTransition.IdleToOverDown) != 0;
    }

    public void SetIdleToOverDown(bool value)
    {
        SetFlag(KeyStateFlags.KeyTransition.IdleToOverDown, value);
    }

    public bool HasOverDownToIdle()
    {
        return (bits & KeyStateFlags.KeyTransition.OverDownToIdle) != 0;
    }

    public void SetOverDownToIdle(bool value)
    {
        SetFlag(KeyStateFlags.KeyTransition.OverDownToIdle, value);
    }

    public ushort GetNonKeyPressBits()
    {
        // 511 is 0x1FF, the nine transition bits.
        return (ushort)((ushort)bits & 511u);
    }

    public KeyCode GetKeyCode()
    {
        // 65024 is 0xFE00, the top seven bits; for raw 0x0A03 this returns code 5, while
        // GetNonKeyPressBits returns 3 (IdleToOverUp and OverUpToIdle).
        return (KeyCode)(byte)(((ushort)bits & 65024u) >>> 9);
    }

    public void SetKeyCode(KeyCode value)
    {
        // Only the low seven bits of the code survive the shift and ushort cast, so 130 is stored
        // as 2.
        ushort shifted = (ushort)((byte)value << 9);
        // & binds tighter than |, so the transition bits are kept and the old code bits are
        // replaced.
        bits = bits & KeyStateFlags.KeyTransition.NonKeyPressMask | (KeyStateFlags.KeyTransition)shifted;
    }

    [System.Flags]
    private enum KeyTransition : ushort
    {
        IdleToOverUp = 1,
        OverUpToIdle = 2,
        OverUpToOverDown = 4,
        OverDownToOverUp = 8,
        OverDownToOutDown = 16,
        OutDownToOverDown = 32,
        OutDownToIdle = 64,
        IdleToOverDown = 128,
        OverDownToIdle = 256,
        /// <summary>
        /// NonKeyPressMask and KeyCodeMask cover the two fields; they are not transitions.
        /// </summary>
        NonKeyPressMask = 511,
        KeyCodeMask = 65024,
    }
}
