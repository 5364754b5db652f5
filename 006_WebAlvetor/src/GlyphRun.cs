/*
 * Turns the bytes of a text string into character codes for one font, then into vertical offsets,
 * widths, scaled widths and Unicode text. Simple fonts take one byte per code. Composite fonts
 * decode through a CMap, which also gives each code's byte length. Each mapping method clears and
 * returns a buffer owned by the instance, and GetYPositions and MapGlyphIds share the same int
 * buffer, so a caller must copy one result before calling the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed class GlyphRun
{
  public readonly FontObject Font;
  public readonly bool IsSingleByte;
  public readonly bool IsVertical;
  public readonly bool UsesSpaceCode;
  public readonly int SpaceCharCode;
  readonly CMap cmap;
  public readonly List<int> CharCodes = new List<int>();
  public readonly List<int> CharByteLengths = new List<int>();
  readonly List<int> intBuffer = new List<int>();
  readonly List<double> doubleBuffer = new List<double>();
  readonly StringBuilder charBuffer = new StringBuilder();
  readonly List<string> stringBuffer = new List<string>();
  
  public GlyphRun(FontObject a, List<string> b)
  {
    Font = a;
    IsSingleByte = !a.IsComposite;
    IsVertical = a.IsVertical;
    UsesSpaceCode = IsSingleByte;
    SpaceCharCode = Font.ReadIntProperty();
    // Only composite fonts load a CMap. For them, space-code handling is on only if some range in
    // the first codespace group matches code 32.
    if (!IsSingleByte)
    {
      cmap = CMap.Load(a, b);
      if (cmap.CodespaceRanges.Count > 0)
      {
        foreach (CMap.CodespaceRange c in cmap.CodespaceRanges[0])
        {
          UsesSpaceCode = c.Matches(32);
          if (UsesSpaceCode) break;
        }
      }
    }
  }
  
  public void Decode(byte[] a, List<string> b)
  {
    CharCodes.Clear();
    CharByteLengths.Clear();
    if (IsSingleByte)
    {
      foreach (byte a2 in a)
      {
        CharCodes.Add(a2);
        CharByteLengths.Add(1);
      }
    }
    else
    {
      // Decoded text is added to b only when it differs from the last entry, which removes repeats
      // in a row.
      string text = cmap.Decode(a, CharCodes, CharByteLengths);
      if (text != null && b != null)
      {
        if (b.Count == 0 || b[b.Count - 1] != text) b.Add(text);
      }
    }
  }
  
  public List<int> GetYPositions(List<int> a)
  {
    intBuffer.Clear();
    for (int i = 0; i < a.Count; i++)
    {
      FontObject.GlyphOffset c = Font.GetGlyphOffset(a[i]);
      // Math.Round uses banker's rounding by default, so a displacement of 2.5 becomes 2.
      intBuffer.Add((int)Math.Round(c.Displacement.Y));
    }
    return intBuffer;
  }
  
  public List<int> MapGlyphIds(List<int> a, List<int> b)
  {
    intBuffer.Clear();
    IDictionary<int, int> a3 = Font.CharWidthsByCode;
    int defaultWidth = Font.DefaultWidth;
    for (int i = 0; i < a.Count; i++)
    {
      int d = 0;
      int num = a[i];
      // a and b are parallel lists, the codes and their byte lengths from Decode, so b must be at
      // least as long as a.
      if (cmap != null) num = cmap.GetCid(num, b[i]);
      // A one-byte code 32 is looked up under SpaceCharCode when that value is 0 or more; for
      // example, with SpaceCharCode 3 the width of code 3 is used. Codes with no entry get the
      // font's default width.
      if (num == 32 && b[i] == 1 && SpaceCharCode >= 0) num = SpaceCharCode;
      if (a3.TryGetValue(num, out d))
      {
        intBuffer.Add(d);
      }
      else
      {
        intBuffer.Add(defaultWidth);
      }
    }
    return intBuffer;
  }
  
  public List<double> ScaleToUnits(List<int> a)
  {
    doubleBuffer.Clear();
    for (int i = 0; i < a.Count; i++)
    {
      // Converts thousandths to units, so 500 becomes 0.5.
      doubleBuffer.Add(a[i] / 1000.0);
    }
    return doubleBuffer;
  }

  public StringBuilder MapToChars (List<int> a)
  {
    charBuffer.Clear();
    IDictionary<char, char> b = Font.GlyphToUnicode;
    for (int i = 0; i < a.Count; i++)
    {
      char c;
      // Each code is cast to char, and a code with no mapping becomes U+FFFD.
      if (b.TryGetValue ((char)a[i], out c))
      {
        charBuffer.Append(c);
      }
      else
      {
        charBuffer.Append('\uFFFD');
      }
    }
    return charBuffer;
  }
  
  public List<string> MapToStrings(List<int> a)
  {
    stringBuffer.Clear();
    IDictionary<char, string> a3 = Font.GlyphToUnicodeStrings;
    for (int i = 0; i < a.Count; i++)
    {
      string item;
      if (a3.TryGetValue((char)a[i], out item))
      {
        stringBuffer.Add(item);
      }
      else
      {
        // A code with no mapping gets a null entry, so the list stays aligned with the input.
        stringBuffer.Add(null);
      }
    }
    return stringBuffer;
  }
}
