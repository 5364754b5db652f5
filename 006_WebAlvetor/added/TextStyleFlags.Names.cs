// Restored for the build: a font info record's flag byte read by RecordParser under other names: SetRaw = SetByte (as
// FlagSet/FontStyle2/StateFlags.SetRaw), IsWide = IsWideCode (the reader reads the code table as 16-bit codes when set:
// ReadCharArray(…, info.position.IsWide())).
internal partial struct TextStyleFlags
{
  public void SetRaw(byte value) => this.SetByte(value);

  public bool IsWide() => this.IsWideCode();
}
