/*
 * Packs nineteen per-element event markers into one 32-bit flag value, one bit each from bit 0
 * upward, with a query and a setter for each marker. Marker setters change only their own bit,
 * while the raw setters replace the whole value at once. The struct's default value has no marker
 * set.
 */
using System;

#nullable disable
internal partial struct ElementEventFlags
{
  /// <summary>
  /// Every named marker is a distinct power of two, so markers combine freely with OR and never
  /// overlap.
  /// </summary>
  private ElementEventFlags.ElementEventFlag flags;

  /// <summary>
  /// Setting ORs the bit in; clearing ANDs with the bit's complement, so other bits stay as they
  /// were. Example: flags 5 (HasLoad and HasUnload) with HasLoad cleared become 4.
  /// </summary>
  private void SetFlag(ElementEventFlags.ElementEventFlag a, bool b)
  {
    if (b)
      this.flags |= a;
    else
      this.flags = (ElementEventFlags.ElementEventFlag) ((uint) this.flags & ~(uint) a);
  }

  /// <summary>
  /// Flags-enum formatting yields comma-separated names such as "HasLoad, HasUnload", or a plain
  /// number when an unnamed bit is set.
  /// </summary>
  public override string ToString() => this.flags.ToString();

  /// <summary>
  /// Keeps only the low 16 bits, so HasDragOut, HasKeyPress and HasConstruct are lost; 262145
  /// (HasLoad and HasConstruct) becomes 1.
  /// </summary>
  public ushort ToUShort() => (ushort) this.flags;

  /// <summary>
  /// Replaces every bit, so the three markers above bit 15 always end up cleared after this call.
  /// </summary>
  public void SetUShort(ushort a) => this.flags = (ElementEventFlags.ElementEventFlag) a;

  public uint ToUInt() => (uint) this.flags;

  /// <summary>
  /// Stores the value as given, including bits that match no named marker.
  /// </summary>
  public void SetUInt(uint a) => this.flags = (ElementEventFlags.ElementEventFlag) a;

  /// <summary>
  /// Each query masks its own bit and is true when that bit is set, whatever the other bits hold.
  /// </summary>
  public bool HasLoad2() => (this.flags & ElementEventFlags.ElementEventFlag.HasLoad) != 0;

  public void SetHasLoad(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasLoad, a);

  public bool HasEnterFrame2() => (this.flags & ElementEventFlags.ElementEventFlag.HasEnterFrame) != 0;

  public void SetHasEnterFrame(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasEnterFrame, a);

  public bool HasUnload2() => (this.flags & ElementEventFlags.ElementEventFlag.HasUnload) != 0;

  public void SetHasUnload(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasUnload, a);

  public bool HasMouseMove2() => (this.flags & ElementEventFlags.ElementEventFlag.HasMouseMove) != 0;

  public void SetHasMouseMove(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasMouseMove, a);

  public bool HasMouseDown2() => (this.flags & ElementEventFlags.ElementEventFlag.HasMouseDown) != 0;

  public void SetHasMouseDown(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasMouseDown, a);

  public bool HasMouseUp2() => (this.flags & ElementEventFlags.ElementEventFlag.HasMouseUp) != 0;

  public void SetHasMouseUp(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasMouseUp, a);

  public bool HasKeyDown2() => (this.flags & ElementEventFlags.ElementEventFlag.HasKeyDown) != 0;

  public void SetHasKeyDown(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasKeyDown, a);

  public bool HasKeyUp2() => (this.flags & ElementEventFlags.ElementEventFlag.HasKeyUp) != 0;

  public void SetHasKeyUp(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasKeyUp, a);

  public bool HasData2() => (this.flags & ElementEventFlags.ElementEventFlag.HasData) != 0;

  public void SetHasData(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasData, a);

  public bool HasInitialize2() => (this.flags & ElementEventFlags.ElementEventFlag.HasInitialize) != 0;

  public void SetHasInitialize(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasInitialize, a);

  public bool HasPress2() => (this.flags & ElementEventFlags.ElementEventFlag.HasPress) != 0;

  public void SetHasPress(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasPress, a);

  public bool HasRelease2() => (this.flags & ElementEventFlags.ElementEventFlag.HasRelease) != 0;

  public void SetHasRelease(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasRelease, a);

  public bool HasReleaseOutside2() => (this.flags & ElementEventFlags.ElementEventFlag.HasReleaseOutside) != 0;

  public void SetHasReleaseOutside(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasReleaseOutside, a);

  public bool HasRollOver2() => (this.flags & ElementEventFlags.ElementEventFlag.HasRollOver) != 0;

  public void SetHasRollOver(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasRollOver, a);

  public bool HasRollOut2() => (this.flags & ElementEventFlags.ElementEventFlag.HasRollOut) != 0;

  public void SetHasRollOut(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasRollOut, a);

  public bool HasDragOver2() => (this.flags & ElementEventFlags.ElementEventFlag.HasDragOver) != 0;

  public void SetHasDragOver(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasDragOver, a);

  public bool HasDragOut2() => (this.flags & ElementEventFlags.ElementEventFlag.HasDragOut) != 0;

  public void SetHasDragOut(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasDragOut, a);

  public bool HasKeyPress2() => (this.flags & ElementEventFlags.ElementEventFlag.HasKeyPress) != 0;

  public void SetHasKeyPress(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasKeyPress, a);

  public bool HasConstruct2() => (this.flags & ElementEventFlags.ElementEventFlag.HasConstruct) != 0;

  public void SetHasConstruct(bool a) => this.SetFlag(ElementEventFlags.ElementEventFlag.HasConstruct, a);

  /// <summary>
  /// Values run from 1 up to 262144 (bit 18); a new marker needs the next free bit, and any marker
  /// at bit 16 or higher does not survive the 16-bit conversion.
  /// </summary>
  [Flags]
  private enum ElementEventFlag : uint
  {
    HasLoad = 1,
    HasEnterFrame = 2,
    HasUnload = 4,
    HasMouseMove = 8,
    HasMouseDown = 16, // 0x00000010
    HasMouseUp = 32, // 0x00000020
    HasKeyDown = 64, // 0x00000040
    HasKeyUp = 128, // 0x00000080
    HasData = 256, // 0x00000100
    HasInitialize = 512, // 0x00000200
    HasPress = 1024, // 0x00000400
    HasRelease = 2048, // 0x00000800
    HasReleaseOutside = 4096, // 0x00001000
    HasRollOver = 8192, // 0x00002000
    HasRollOut = 16384, // 0x00004000
    HasDragOver = 32768, // 0x00008000
    HasDragOut = 65536, // 0x00010000
    HasKeyPress = 131072, // 0x00020000
    HasConstruct = 262144, // 0x00040000
  }
}
