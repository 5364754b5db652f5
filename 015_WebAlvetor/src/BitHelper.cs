/// <summary>
/// Integer bit helpers: sign tests, reading the low 16 bits, a 13-bit field starting at bit 16, and
/// bit 0, plus Pack, which places high at bit 31, middle at bit 16 and low beneath them without
/// masking.
/// </summary>
internal static class BitHelper
{
  public static bool IsNonNegative(int value) => value >= 0;

  public static bool IsNegative(int value) => value < 0;

  public static bool HasSignBit(int value) => (value & int.MinValue) != 0;

  public static int LowWord(int value) => value & ushort.MaxValue;

  public static int MidBits(int value) => value >> 16 /*0x10*/ & 8191 /*0x1FFF*/;

  public static int LowBit(int value) => value & 1;

  public static int Pack(int high, int middle, int low) => high << 31 /*0x1F*/ | middle << 16 | low;

  public static int EncodeLength(int length)
  {
    // A positive length 5 packs to 1<<31 | 7<<16 | 5, so the result is negative; zero or negative
    // input passes through unchanged.
    return length <= 0 ? length : BitHelper.Pack(1, 7, length & ushort.MaxValue);
  }

  public static int WithFlag28(int value) => value | 268435456 /*0x10000000*/;
}
