// A clip-event record's flags from a 16-bit (files before version 6) or 32-bit field.
internal partial struct ElementEventFlags
{
  public void SetFromUInt16(ushort value) => this.SetUShort(value);

  public void SetFromUInt32(uint value) => this.SetUInt(value);
}
