/*
 * Packs up to ten independent on/off flags into the single Int32 field, flag N at bit value
 * 2^(N-1), from flag 1 at 0x0001 to flag 10 at 0x0200. The constructors start from zero and set
 * flags 1 to 5, and the longer one also sets flags 8 and 9, so flags 6, 7 and 10 stay clear until
 * their setters are called. Every setter goes through SetBit, so changing one flag leaves all the
 * others as they were.
 */
using System;
using System.Security.Cryptography;
using System.Net.Http;
using WebAlvetor.ImageGlue.Internal;

////////////////////////////////////////////////////////////////////////////////
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct BitFlags
{
  /// <summary>
  /// Public and writable, so a direct assignment skips SetBit and can set bits above 0x0200 that no
  /// getter reads.
  /// </summary>
  public Int32 bits;

  public BitFlags(Boolean redacted, Boolean greenLocked, Boolean blueLocked, 
    Boolean zoomed, Boolean hideCredits)
  {
    // A struct constructor must assign the field before calling instance methods such as SetFlag1,
    // and starting at zero means any flag not passed stays off.
    bits = 0;
    SetFlag1(redacted);
    SetFlag2(greenLocked);
    SetFlag3(blueLocked);
    SetFlag4(zoomed);
    SetFlag5(hideCredits);
  }

  /// <summary>
  /// Runs the five-flag constructor first, then adds flags 8 and 9 on top of its result.
  /// </summary>
  public BitFlags(Boolean redacted, Boolean greenLocked, Boolean blueLocked,
    Boolean zoomed, Boolean hideCredits, Boolean want_anXray, Boolean want_lqxray) : this(redacted, greenLocked, blueLocked, zoomed, hideCredits)
  { SetFlag8(want_anXray); SetFlag9(want_lqxray); }

  /// <summary>
  /// ORing sets the masked bit, and ANDing with its complement clears it; for example bits 0x0003
  /// with SetBit(0x0002, false) gives 0x0003 &amp; ~0x0002 = 0x0001.
  /// </summary>
  private void SetBit(Int32 bit, Boolean value)
  {
    if (value) bits |= bit;
    else bits &= ~bit;
  }

  //-------------------------------------------------------------------------
  public Boolean GetFlag1() { return (bits & 0x0001) != 0; }
  public void SetFlag1(Boolean value) { SetBit(0x0001, value); }

  //-------------------------------------------------------------------------
  public Boolean GetFlag2() { return (bits & 0x0002) != 0; }
  public void SetFlag2(Boolean value) { SetBit(0x0002, value); }

  //-------------------------------------------------------------------------
  public Boolean GetFlag3() { return (bits & 0x0004) != 0; }
  public void SetFlag3(Boolean value) { SetBit(0x0004, value); }

  //-------------------------------------------------------------------------
  public Boolean GetFlag4() { return (bits & 0x0008) != 0; }
  public void SetFlag4(Boolean value) { SetBit(0x0008, value); }

  //-------------------------------------------------------------------------
  public Boolean GetFlag5() { return (bits & 0x0010) != 0; }
  public void SetFlag5(Boolean value) { SetBit(0x0010, value); }

  //-------------------------------------------------------------------------
  public Boolean GetFlag6() { return (bits & 0x0020) != 0; }
  public void SetFlag6(Boolean value) { SetBit(0x0020, value); }

  //-------------------------------------------------------------------------
  public Boolean GetFlag7() { return (bits & 0x0040) != 0; }
  public void SetFlag7(Boolean value) { SetBit(0x0040, value); }

  //-------------------------------------------------------------------------
  public Boolean GetFlag8() { return (bits & 0x0080) != 0; }
  public void SetFlag8(Boolean value) { SetBit(0x0080, value); }

  //-------------------------------------------------------------------------
  public Boolean GetFlag9() { return (bits & 0x0100) != 0; }
  public void SetFlag9(Boolean value) { SetBit(0x0100, value); }

  //-------------------------------------------------------------------------
  public Boolean GetFlag10() { return (bits & 0x0200) != 0; }
  public void SetFlag10(Boolean value) { SetBit(0x0200, value); }
}
