/*
 * Packs sixteen text-field options into one ushort, one bit each, from HasFont at bit 0 to
 * HasFontClass at bit 15. Each Get method tests its bit, and each Set method goes through SetFlag,
 * which sets or clears that bit alone. GetBits and SetBits read or replace the whole word, so a
 * stored 16-bit value round-trips unchanged.
 */
using System;

internal partial struct TextFieldFlags
{
    /// <summary>
    /// The default value is 0, with every option off.
    /// </summary>
    private TextFieldFlags.Flags2 flags;

    private void SetFlag(TextFieldFlags.Flags2 flag, bool value)
    {
        if (value)
        {
            // Setting ORs the bit in, so other bits keep their values, and setting a bit that is
            // already set changes nothing.
            flags |= flag;
        }
        else
        {
            // The complement is cast back to ushort because ~ on a ushort yields an int. For
            // example, flags 10 (HasMaxLength and ReadOnly) with ReadOnly (8) cleared gives 10 &
            // 0xFFF7 = 2.
            flags = (TextFieldFlags.Flags2)((ushort)flags & (ushort)~(ushort)flag);
        }
    }

    public override string ToString()
    {
        // With [Flags], the set bits print as a comma-separated list of names, such as "HasFont,
        // ReadOnly" for 9. A value of 0 prints as "0", since no member has the value zero.
        return flags.ToString();
    }

    public ushort GetBits()
    {
        return (ushort)flags;
    }

    public void SetBits(ushort value)
    {
        // All 16 bits are named, so any ushort is a valid combination.
        flags = (TextFieldFlags.Flags2)value;
    }

    public bool GetHasFont()
    {
        // Each getter returns true when its single bit is set, whatever the other bits hold.
        return (flags & TextFieldFlags.Flags2.HasFont) != 0;
    }

    public void SetHasFont(bool value)
    {
        SetFlag(TextFieldFlags.Flags2.HasFont, value);
    }

    public bool GetHasMaxLength()
    {
        return (flags & TextFieldFlags.Flags2.HasMaxLength) != 0;
    }

    public void SetHasMaxLength(bool value)
    {
        SetFlag(TextFieldFlags.Flags2.HasMaxLength, value);
    }

    public bool GetHasColor()
    {
        return (flags & TextFieldFlags.Flags2.HasColor) != 0;
    }

    public void SetHasColor(bool value)
    {
        SetFlag(TextFieldFlags.Flags2.HasColor, value);
    }

    public bool GetReadOnly()
    {
        return (flags & TextFieldFlags.Flags2.ReadOnly) != 0;
    }

    public void SetReadOnly(bool value)
    {
        SetFlag(TextFieldFlags.Flags2.ReadOnly, value);
    }

    public bool GetPassword()
    {
        return (flags & TextFieldFlags.Flags2.Password) != 0;
    }

    public void SetPassword(bool value)
    {
        SetFlag(TextFieldFlags.Flags2.Password, value);
    }

    public bool GetMultiline()
    {
        return (flags & TextFieldFlags.Flags2.Multiline) != 0;
    }

    public void SetMultiline(bool value)
    {
        SetFlag(TextFieldFlags.Flags2.Multiline, value);
    }

    public bool GetWordWrap()
    {
        return (flags & TextFieldFlags.Flags2.WordWrap) != 0;
    }

    public void SetWordWrap(bool value)
    {
        SetFlag(TextFieldFlags.Flags2.WordWrap, value);
    }

    public bool GetHasText()
    {
        return (flags & TextFieldFlags.Flags2.HasText) != 0;
    }

    public void SetHasText(bool value)
    {
        SetFlag(TextFieldFlags.Flags2.HasText, value);
    }

    public bool GetUseOutlines()
    {
        return (flags & TextFieldFlags.Flags2.UseOutlines) != 0;
    }

    public void SetUseOutlines(bool value)
    {
        SetFlag(TextFieldFlags.Flags2.UseOutlines, value);
    }

    public bool GetHtml()
    {
        return (flags & TextFieldFlags.Flags2.Html) != 0;
    }

    public void SetHtml(bool value)
    {
        SetFlag(TextFieldFlags.Flags2.Html, value);
    }

    public bool GetStatic()
    {
        return (flags & TextFieldFlags.Flags2.Static) != 0;
    }

    public void SetStatic(bool value)
    {
        SetFlag(TextFieldFlags.Flags2.Static, value);
    }

    public bool GetBorder()
    {
        return (flags & TextFieldFlags.Flags2.Border) != 0;
    }

    public void SetBorder(bool value)
    {
        SetFlag(TextFieldFlags.Flags2.Border, value);
    }

    public bool GetNoSelect()
    {
        return (flags & TextFieldFlags.Flags2.NoSelect) != 0;
    }

    public void SetNoSelect(bool value)
    {
        SetFlag(TextFieldFlags.Flags2.NoSelect, value);
    }

    public bool GetHasLayout()
    {
        return (flags & TextFieldFlags.Flags2.HasLayout) != 0;
    }

    public void SetHasLayout(bool value)
    {
        SetFlag(TextFieldFlags.Flags2.HasLayout, value);
    }

    public bool GetAutoSize()
    {
        return (flags & TextFieldFlags.Flags2.AutoSize) != 0;
    }

    public void SetAutoSize(bool value)
    {
        SetFlag(TextFieldFlags.Flags2.AutoSize, value);
    }

    public bool GetHasFontClass()
    {
        return (flags & TextFieldFlags.Flags2.HasFontClass) != 0;
    }

    public void SetHasFontClass(bool value)
    {
        SetFlag(TextFieldFlags.Flags2.HasFontClass, value);
    }

    [Flags]
    private enum Flags2 : ushort
    {
        HasFont = 1,
        HasMaxLength = 2,
        HasColor = 4,
        ReadOnly = 8,
        Password = 16,
        Multiline = 32,
        WordWrap = 64,
        HasText = 128,
        UseOutlines = 256,
        Html = 512,
        Static = 1024,
        Border = 2048,
        NoSelect = 4096,
        HasLayout = 8192,
        AutoSize = 16384,
        HasFontClass = 32768,
    }
}
