// Restored for the build: RecordParser fills a clip-event record's flags as SetFromUInt16 (files before version 6,
// a 16-bit field) and SetFromUInt32 (a 32-bit field): SetUShort and SetUInt.
internal partial struct ElementEventFlags
{
  public void SetFromUInt16(ushort value) => this.SetUShort(value);

  public void SetFromUInt32(uint value) => this.SetUInt(value);
}
