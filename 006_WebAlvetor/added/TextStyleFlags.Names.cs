internal partial struct TextStyleFlags
{
  public void SetRaw(byte value) => this.SetByte(value);

  public bool IsWide() => this.IsWideCode();
}
