/// <summary>
/// Packs text style options into one byte through a private flags enum. Getters test a bit, setters
/// go through SetBit, and ToByte and FromByte move the raw byte in and out unchanged.
/// </summary>
internal struct TextFlags {
  private TextFlags.TextFlagBits bits;
  /// <summary>
  /// Clearing masks with the complement in byte arithmetic; for example, bits 0x23 with Italic (2)
  /// cleared gives 0x21.
  /// </summary>
  private void SetBit(TextFlags.TextFlagBits bit, bool value) { if (value) bits |= bit; else bits = (TextFlags.TextFlagBits)((byte)bits & ~(byte)bit); }
  public override string ToString() => bits.ToString();
  public byte ToByte() => (byte)bits;
  /// <summary>
  /// Accepts any byte, including bit combinations that no getter names.
  /// </summary>
  public void FromByte(byte value) => bits = (TextFlags.TextFlagBits)value;
  public bool GetBold() => (bits & TextFlags.TextFlagBits.Bold) != 0;
  public void SetBold(bool value) => SetBit(TextFlags.TextFlagBits.Bold, value);
  public bool GetItalic() => (bits & TextFlags.TextFlagBits.Italic) != 0;
  public void SetItalic(bool value) => SetBit(TextFlags.TextFlagBits.Italic, value);
  public bool GetWideCode() => (bits & TextFlags.TextFlagBits.WideCode) != 0;
  public void SetWideCode(bool value) => SetBit(TextFlags.TextFlagBits.WideCode, value);
  public bool GetWideOffset() => (bits & TextFlags.TextFlagBits.WideOffset) != 0;
  public void SetWideOffset(bool value) => SetBit(TextFlags.TextFlagBits.WideOffset, value);
  public bool GetSmallText() => (bits & TextFlags.TextFlagBits.SmallText) != 0;
  public void SetSmallText(bool value) => SetBit(TextFlags.TextFlagBits.SmallText, value);
  public bool GetAnsi() => (bits & TextFlags.TextFlagBits.Ansi) != 0;
  public void SetAnsi(bool value) => SetBit(TextFlags.TextFlagBits.Ansi, value);
  /// <summary>
  /// Tests the same bit as GetSmallText.
  /// </summary>
  public bool GetSmallTextFlag() => (bits & TextFlags.TextFlagBits.SmallText) != 0;
  public void SetSmallTextFlag(bool value) => SetBit(TextFlags.TextFlagBits.SmallText, value);
  public bool GetShiftJis() => (bits & TextFlags.TextFlagBits.ShiftJis) != 0;
  public void SetShiftJis(bool value) => SetBit(TextFlags.TextFlagBits.ShiftJis, value);
  public bool GetHasLayout() => (bits & TextFlags.TextFlagBits.HasLayout) != 0;
  public void SetHasLayout(bool value) => SetBit(TextFlags.TextFlagBits.HasLayout, value);
  /// <summary>
  /// SmallText and Unicode share value 32, so setting one sets both, and ToString may print either
  /// name for that bit.
  /// </summary>
  [System.Flags]
  private enum TextFlagBits : byte { Bold = 1, Italic = 2, WideCode = 4, WideOffset = 8, SmallText = 32, Ansi = 16, Unicode = 32, ShiftJis = 64, HasLayout = 128 } }
