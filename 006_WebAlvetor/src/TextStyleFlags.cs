/*
 * Packs text style bits into one byte, with a query and a setter for each style. SmallText and
 * Unicode share the value 32, and the Alt accessors use that same bit, so all three names read and
 * write one flag.
 */
using System;

#nullable disable
internal partial struct TextStyleFlags
{
  private TextStyleFlags.TextStyleFlag flags;

  /// <summary>
  /// Clearing ANDs with 255 minus the bit, which equals its complement in a byte: Bold and Italic
  /// (6) with Bold cleared give 6 &amp; 253 = 4.
  /// </summary>
  private void SetFlag(TextStyleFlags.TextStyleFlag a, bool b)
  {
    if (b)
      this.flags |= a;
    else
      this.flags = (TextStyleFlags.TextStyleFlag) ((byte)this.flags & byte.MaxValue - (byte)a);
  }

  /// <summary>
  /// Two names share the value 32, and which of them formatting prints for that bit is not fixed.
  /// </summary>
  public override string ToString() => this.flags.ToString();

  public byte ToByte() => (byte) this.flags;

  public void SetByte(byte a) => this.flags = (TextStyleFlags.TextStyleFlag) a;

  public bool IsWideCode() => (this.flags & TextStyleFlags.TextStyleFlag.WideCode) != 0;

  public void SetWideCode(bool a) => this.SetFlag(TextStyleFlags.TextStyleFlag.WideCode, a);

  public bool IsBold() => (this.flags & TextStyleFlags.TextStyleFlag.Bold) != 0;

  public void SetBold(bool a) => this.SetFlag(TextStyleFlags.TextStyleFlag.Bold, a);

  public bool IsItalic() => (this.flags & TextStyleFlags.TextStyleFlag.Italic) != 0;

  public void SetItalic(bool a) => this.SetFlag(TextStyleFlags.TextStyleFlag.Italic, a);

  public bool IsSmallText() => (this.flags & TextStyleFlags.TextStyleFlag.SmallText) != 0;

  public void SetSmallText(bool a) => this.SetFlag(TextStyleFlags.TextStyleFlag.SmallText, a);

  public bool IsAnsi() => (this.flags & TextStyleFlags.TextStyleFlag.Ansi) != 0;

  public void SetAnsi(bool a) => this.SetFlag(TextStyleFlags.TextStyleFlag.Ansi, a);

  public bool IsShiftJis() => (this.flags & TextStyleFlags.TextStyleFlag.ShiftJis) != 0;

  public void SetShiftJis(bool a) => this.SetFlag(TextStyleFlags.TextStyleFlag.ShiftJis, a);

  public bool IsSmallTextAlt() => (this.flags & TextStyleFlags.TextStyleFlag.SmallText) != 0;

  public void SetSmallTextAlt(bool a) => this.SetFlag(TextStyleFlags.TextStyleFlag.SmallText, a);

  /// <summary>
  /// Bits 64 and 128 have no name.
  /// </summary>
  [Flags]
  private enum TextStyleFlag : byte
  {
    WideCode = 1,
    Bold = 2,
    Italic = 4,
    SmallText = 32, // 0x20
    Ansi = 8,
    ShiftJis = 16, // 0x10
    Unicode = 32, // 0x20
  }
}
