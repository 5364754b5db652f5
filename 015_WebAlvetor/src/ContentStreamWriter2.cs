/*
 * Builds a page's content as text in a chunked byte buffer and hands it, with its references
 * resolved, to a Canvas3. Write methods format numbers with the invariant culture, limit them to
 * the Int32 range, and append fixed strings from StringTable. Some of them also bump an operation
 * counter, which BeginPage resets along with the buffer. Font, image, shading and font-size writes
 * log an ObjectRecord at the current buffer position instead of final bytes. EmitTo later asks the
 * canvas for each record's bytes, so FlushTo must follow all writes for the page.
 * NormalizeTransform rescales a six-value matrix before writing it and emits extra strings for
 * each scaling step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

#region CLASSES

internal sealed partial class ContentStreamWriter2 : INumericGuard
{
  /// <summary>
  /// A mutable struct held in a field, so every call here changes this instance in place; its lists
  /// and array are created on first use.
  /// </summary>
  private StreamBuffer buffer;
  public readonly PathForwarder Target;
  /// <summary>
  /// Raised by one on each BeginPage and never lowered here.
  /// </summary>
  private int pageCount;
  /// <summary>
  /// Reset to zero by BeginPage; raised by WriteStroke, WriteFill, WriteEndPath, WriteFontSize,
  /// WriteFontName and AddOperations.
  /// </summary>
  private int operationCount;

  public ContentStreamWriter2()
  {
    Target = new PathForwarder(this);
  }

  public int GetPageCount() { return pageCount; }
  private void SetPageCount(int a) { pageCount = a; }
  public int GetOperationCount() { return operationCount; }
  private void SetOperationCount(int a) { operationCount = a; }

  public void BeginPage()
  {
    // Clears the lists and rewinds position but keeps the current array, so the next page reuses
    // it from offset 0.
    buffer.Reset();
    SetOperationCount(0);
    int a = GetPageCount();
    SetPageCount(a + 1);
  }

  public void FlushTo(Canvas3 a)
  {
    // Does not clear the buffer; a second call before BeginPage would resolve and emit the same
    // records again.
    buffer.EmitTo(a);
  }

  public void AddOperations(int a)
  {
    SetOperationCount(GetOperationCount() + a);
  }

  public void WriteFillPath()
  {
    WriteString(StringTable.adwg(1990645886));
  }

  public void WriteStrokePath()
  {
    WriteString(StringTable.adwg(1990645888));
  }

  /// <summary>
  /// Works on a copy b, so the caller's matrix is never changed. The original values in a are still
  /// read in the loop below to decide whether a column needs scaling.
  /// </summary>
  public void NormalizeTransform([In] ref AffineMatrix2 a)
  {
    AffineMatrix2 b = a;
    ReplaceNonFinite(ref b.aite);
    ReplaceNonFinite(ref b.aitf);
    ReplaceNonFinite(ref b.aitg);
    ReplaceNonFinite(ref b.aith);
    ReplaceNonFinite(ref b.aiti);
    ReplaceNonFinite(ref b.aitj);

    // When the exponent from xsr, less 30, is g, three components are divided by 2^g. For example,
    // g = 5 divides them by 32. Above 30, Math.Pow is used because 1 << 31 would overflow int to a
    // negative value.
    int g = 0;
    double p;
    if (Math.Abs(b.aiti) > 2147483647.0)
    {
      p = AngleConverter.xsr(b.aiti, out g);
      g -= 30;
      if (g <= 30)
      {
        int scale = 1 << g;
        b.aiti /= scale;
        b.aitg /= scale;
        b.aite /= scale;
      }
      else
      {
        double scale = Math.Pow(2d, g);
        b.aiti /= scale;
        b.aitg /= scale;
        b.aite /= scale;
      }
    }

    int i = 0;
    if (Math.Abs(b.aitj) > 2147483647.0)
    {
      p = AngleConverter.xsr(b.aitj, out i);
      i -= 30;
      if (i <= 30)
      {
        int scale = 1 << i;
        b.aitj /= scale;
        b.aith /= scale;
        b.aitf /= scale;
      }
      else
      {
        double scale = Math.Pow(2d, i);
        b.aitj /= scale;
        b.aith /= scale;
        b.aitf /= scale;
      }
    }

    // Pass y = 0 and 1 treat the aite/aitf column with r and rFactor; passes 2 and 3 treat
    // aitg/aith with s and sFactor. The refs are rebound in the switch, so the loop body updates
    // whichever column is current.
    int r = 0;
    int s = 0;
    int rFactor = 1;
    int sFactor = 1;
    ref int shift = ref r;
    ref int factor = ref rFactor;
    ref double e = ref b.aite;
    ref double first = ref b.aite;
    double x = Math.Max(Math.Abs(b.aite), Math.Abs(b.aitf));
    p = a.aite;

    for (int y = 0; y < 4; y++)
    {
      switch (y)
      {
      case 1:
        e = ref b.aitf;
        p = a.aitf;
        break;

      case 2:
        shift = ref s;
        factor = ref sFactor;
        x = Math.Max(Math.Abs(b.aitg), Math.Abs(b.aith));
        e = ref b.aitg;
        first = ref b.aitg;
        p = a.aitg;
        break;

      case 3:
        e = ref b.aith;
        p = a.aith;
        break;
      }

      ReplaceNonFinite(ref p);
      // On the second component of a column, this applies the factor that the first component's
      // loop already built up, so both share one scale. For example, one step on aite makes factor
      // 32, and aitf is multiplied by 32 on entry.
      if (factor != 1)
      {
        e = e * factor;
      }

      // The threshold is 2^-23. Scaling runs only when the original value from a has a remainder
      // above it. Each step multiplies by 32 and counts one shift, until the scaled remainder
      // times 20 no longer exceeds x.
      double fraction = Math.Abs(Remainder(p));
      if (fraction > 1.1920928955078125E-07)
      {
        fraction = Math.Abs(Remainder(e));
        while (fraction * 20d > x)
        {
          shift = shift + 1;
          factor = factor * 32;
          x *= 32d;
          e = e * 32d;
          // The column's first component, already passed, takes each later step too.
          if (y == 1 || y == 3)
          {
            first = first * 32d;
          }
          fraction = Math.Abs(Remainder(e));
        }
      }
    }

    // Writes the leftover powers of two, g % 30 and i % 30, then one string per 30-step. For
    // example, g = 65 and i = 35 give m = 2 and v = 1: the loop for m > v writes one string and
    // leaves m = 1, then the last block writes once for the shared step.
    if (g > 0 || i > 0)
    {
      int gRest = g % 30;
      int iRest = i % 30;
      if (gRest > 0 || iRest > 0)
      {
        WriteFormatted(StringTable.adwg(1990645898), new object[] { 1 << gRest, 1 << iRest });
      }

      int m = g / 30;
      int v = i / 30;
      if (v > m)
      {
        while ((v = v - 1) > m)
        {
          WriteString(StringTable.adwg(1990645949));
        }
        WriteString(StringTable.adwg(1990645980));
      }
      if (m > v)
      {
        while ((m = m - 1) > v)
        {
          WriteString(StringTable.adwg(1990646012));
        }
        WriteString(StringTable.adwg(1990647571));
      }
      if (m > 0)
      {
        while ((m = m - 1) > 0)
        {
          WriteString(StringTable.adwg(1990647603));
        }
        WriteString(StringTable.adwg(1990647643));
      }
    }

    // Runs after scaling, so only values still outside the Int32 range are cut, and NaN becomes 0.
    ClampToInt32(ref b.aite);
    ClampToInt32(ref b.aitf);
    ClampToInt32(ref b.aitg);
    ClampToInt32(ref b.aith);
    ClampToInt32(ref b.aiti);
    ClampToInt32(ref b.aitj);

    // The six values are written only if they fail the checks, where the first and fourth
    // components are compared to one and the rest to zero.
    if (!IsNearOne(b.aite) || !IsNearZero(b.aitf) || !IsNearZero(b.aitg) || !IsNearOne(b.aith) || !IsNearZero(b.aiti) || !IsNearZero(b.aitj))
    {
      WriteFormatted(StringTable.adwg(1990647692), new object[] { b.aite, b.aitf, b.aitg, b.aith, b.aiti, b.aitj });
    }

    // The non-short-circuit & decrements both counters on every test, so shared steps are written
    // as combined strings and the remainder falls to the blocks below. For example, r = 3 and s =
    // 1 give one combined string, then two strings from the r block.
    if (r > 0 && s > 0)
    {
      while ((r = r - 1) > 0 & (s = s - 1) > 0)
      {
        WriteString(StringTable.adwg(1990647775));
      }
      WriteString(StringTable.adwg(1990647801));
    }

    if (r > 0)
    {
      while ((r = r - 1) > 0)
      {
        WriteString(StringTable.adwg(1990647332));
      }
      WriteString(StringTable.adwg(1990647352));
    }

    if (s > 0)
    {
      while ((s = s - 1) > 0)
      {
        WriteString(StringTable.adwg(1990647389));
      }
      WriteString(StringTable.adwg(1990647409));
    }
  }

  public static string FormatColor(ColorValue3 a, bool b)
  {
    // Clamp runs before the mode is read, so the components are formatted after clamping. The
    // invariant culture keeps '.' as the decimal mark whatever the thread culture.
    a.Clamp();
    switch (a.GetMode())
    {
    case ColorSpace3.Gray:
      // ClampToInt32 returns a double, so fractions survive; b chooses between two suffix strings,
      // true from WriteFillColor and false from WriteStrokeColor.
      return string.Format(NumberFormatInfo.InvariantInfo, StringTable.adwg(1990647446), ClampToInt32(a.Quinary), b ? StringTable.adwg(1990524654) : StringTable.adwg(1990524288));
    case ColorSpace3.Rgb:
      return string.Format(NumberFormatInfo.InvariantInfo, StringTable.adwg(1990647470), new object[] { ClampToInt32(a.Secondary), ClampToInt32(a.adgr), ClampToInt32(a.adgs), b ? StringTable.adwg(1990524305) : StringTable.adwg(1990524296) });
    case ColorSpace3.Cmyk:
    // Any mode other than Gray or Rgb is formatted with four components, like Cmyk.
    default:
      return string.Format(NumberFormatInfo.InvariantInfo, StringTable.adwg(1990647518), new object[] { ClampToInt32(a.GetSecondary()), ClampToInt32(a.GetTertiary()), ClampToInt32(a.GetQuaternary()), ClampToInt32(a.Quinary), b ? StringTable.adwg(1990497803) : StringTable.adwg(1990467392) });
    }
  }

  public static string FormatNamedRef(string a, bool b)
  {
    // b chooses between two strings placed between the name and the closing string.
    return StringTable.adwg(1990647058) + a + StringTable.adwg(1990514570) + (b ? StringTable.adwg(1990524341) : StringTable.adwg(1990524323)) + StringTable.adwg(1990524837);
  }

  public void WriteFillColor(ColorValue3 a)
  {
    WriteRaw(FormatColor(a, true));
  }

  public void WriteStrokeColor(ColorValue3 a)
  {
    WriteRaw2(FormatColor(a, false));
  }

  public void WriteRaw(string a)
  {
    WriteString(a);
  }

  public void WriteRaw2(string a)
  {
    WriteString(a);
  }

  public void WriteSaveState()
  {
    WriteString(StringTable.adwg(1990647086));
  }

  public void WriteRestoreState()
  {
    WriteString(StringTable.adwg(1990647090));
  }

  public void WriteClosePath()
  {
    WriteString(StringTable.adwg(1990647111));
  }

  public void WriteStroke()
  {
    WriteString(StringTable.adwg(1990647113));
    int a = GetOperationCount() + 1;
    SetOperationCount(a);
  }

  public void WriteFill()
  {
    WriteString(StringTable.adwg(1990647123));
    int a = GetOperationCount() + 1;
    SetOperationCount(a);
  }

  public void WriteEndPath()
  {
    WriteString(StringTable.adwg(1990647142));
    int a = GetOperationCount() + 1;
    SetOperationCount(a);
  }

  public void WriteCurve(double a, double b, double e, double g)
  {
    WriteFormatted(StringTable.adwg(1990647144), new object[] { ClampToInt32(a), ClampToInt32(b), ClampToInt32(e), ClampToInt32(g) });
  }

  public void WriteMoveTo(double a, double b)
  {
    WriteFormatted(StringTable.adwg(1990647203), new object[] { ClampToInt32(a), ClampToInt32(b) });
  }

  public void WriteLineTo(double a, double b)
  {
    WriteFormatted(StringTable.adwg(1990647245), new object[] { ClampToInt32(a), ClampToInt32(b) });
  }

  public void WriteCurveTo(double a, double b, double e, double g, double i, double j)
  {
    // When the second coordinate pair equals the third, the shorter four-value format is written
    // with the first and third pairs.
    if ((e == i) && (g == j))
    {
      WriteFormatted(StringTable.adwg(1990647279), new object[] { ClampToInt32(a), ClampToInt32(b), ClampToInt32(i), ClampToInt32(j) });
      return;
    }

    WriteFormatted(StringTable.adwg(1990646817), new object[] { ClampToInt32(a), ClampToInt32(b), ClampToInt32(e), ClampToInt32(g), ClampToInt32(i), ClampToInt32(j) });
  }

  public void WriteCurveSegment(double a, double b, double e, double g)
  {
    WriteFormatted(StringTable.adwg(1990646899), new object[] { ClampToInt32(a), ClampToInt32(b), ClampToInt32(e), ClampToInt32(g) });
  }

  public void WriteLineWidth(double a)
  {
    WriteFormatted(StringTable.adwg(1990646965), new object[] { ClampToInt32(a) });
  }

  public void WriteLineCap(LineCap a)
  {
    WriteFormatted(StringTable.adwg(1990646979), new object[] { (int)a });
  }

  public void WriteLineJoin(LineJoin a)
  {
    WriteFormatted(StringTable.adwg(1990646993), new object[] { (int)a });
  }

  public void WriteMiterLimit(double a)
  {
    WriteFormatted(StringTable.adwg(1990647015), new object[] { ClampToInt32(a) });
  }

  public void WriteDashPattern(double[] a, double b)
  {
    // With no dash entries, only b is written; otherwise an opening format with the first entry,
    // one format per further entry, and a closing format with b.
    if (a == null || a.Length == 0)
    {
      WriteFormatted(StringTable.adwg(1990647037), new object[] { ClampToInt32(b) });
      return;
    }

    WriteFormatted(StringTable.adwg(1990644502), new object[] { ClampToInt32(a[0]) });
    for (int i = 1; i < a.Length; i++)
    {
      WriteFormatted(StringTable.adwg(1990644513), new object[] { ClampToInt32(a[i]) });
    }
    WriteFormatted(StringTable.adwg(1990644540), new object[] { ClampToInt32(b) });
  }

  public void WriteFontResource(Canvas3.FontResource a)
  {
    // The record is logged before the string so its offset is the position where EmitTo's resolved
    // bytes belong.
    AddFontReference(a);
    WriteString(StringTable.adwg(1990468502));
  }

  public void WriteXObjectResource(Canvas3.FontResource a)
  {
    AddImageReference(a);
    WriteString(StringTable.adwg(1990468502));
  }

  public void WriteTextRenderMode(int a)
  {
    WriteFormatted(StringTable.adwg(1990644564), new object[] { a });
  }

  /// <summary>
  /// The size itself becomes the record's Index, with Integer kind, to be turned into bytes by the
  /// canvas at emit time.
  /// </summary>
  public void WriteFontSize(int a)
  {
    AddIntegerRecord(a);
    WriteString(StringTable.adwg(1990644571));
    int b = GetOperationCount() + 1;
    SetOperationCount(b);
  }

  public void WriteFontName(string a)
  {
    WriteString(StringTable.adwg(1990524890));
    WriteString(a);
    WriteString(StringTable.adwg(1990644571));
    int b = GetOperationCount() + 1;
    SetOperationCount(b);
  }

  /// <summary>
  /// Only logs a record; no text is appended and the operation count is unchanged.
  /// </summary>
  public void WriteShadingResource(Canvas3.ShadingResource a)
  {
    buffer.AddShadingRecord(a);
  }

  public void WriteOffset(nint a, long b)
  {
    buffer.AppendText(a, b);
  }

  public static int GetFontObjectId(Canvas3 a, Canvas3.FontResource b)
  {
    return a.abfo.__n371444ea244a82b1ad2c9efe(string.Format(NumberFormatInfo.InvariantInfo, StringTable.adwg(1990644591), b.abhl));
  }

  public static int GetImageObjectId(Canvas3 a, Canvas3.FontResource b)
  {
    return a.abfo.__n371444ea244a82b1ad2c9efe(string.Format(NumberFormatInfo.InvariantInfo, StringTable.adwg(1990644626), b.abhl));
  }

  public bool IsPositive(double a)
  {
    // && binds tighter than ||, so values at or above 1e-5 pass at once; smaller ones need xsl to
    // hold for both the raw and the rounded value.
    return a >= 1.0E-05 || AngleConverter.xsl(a) && AngleConverter.xsl(RoundToPrecision(a));
  }

  public bool IsNegligible(double a)
  {
    return AngleConverter.xsi(a) || AngleConverter.xsi(RoundToPrecision(a));
  }

  public double Normalize(double a)
  {
    return RoundToPrecision(a);
  }

  public double Clamp(double a)
  {
    return RoundToPrecision(a);
  }

  public double RoundValue(double a)
  {
    return RoundToPrecision(a);
  }

  /// <summary>
  /// Exactly 0, 1 and -1 are returned unchanged; any other value has Remainder(a), from xsq with
  /// 100000.0, subtracted.
  /// </summary>
  public static double RoundToPrecision(double a)
  {
    if (a != 0.0 && a != 1.0 && a != -1.0)
    {
      return a - Remainder(a);
    }
    return a;
  }

  private static double Remainder(double a)
  {
    return AngleConverter.xsq(a, 100000.0);
  }

  private bool IsNearZero(double a)
  {
    return a == 0.0 || AngleConverter.xsk(RoundToPrecision(a));
  }

  private bool IsNearOne(double a)
  {
    return a == 1.0 || AngleConverter.xsf(RoundToPrecision(a) - 1.0);
  }

  private static double ClampToInt32(double a)
  {
    ClampToInt32(ref a);
    return a;
  }

  private static void ClampToInt32(ref double a)
  {
    // The negated test is also true for NaN, which this branch maps to 0; values below the range
    // become int.MinValue. Fractions inside the range are kept, and positive infinity falls to the
    // upper cap.
    if (!(a >= -2147483648.0))
    {
      a = double.IsNaN(a) ? 0 : int.MinValue;
      return;
    }
    if (!(a <= 2147483647.0))
    {
      a = 2147483647.0;
    }
  }

  private static void ReplaceNonFinite(ref double a)
  {
    // Positive and negative infinity become the largest and most negative finite doubles; any
    // other value that fails the xsn check becomes 0.
    if (!AngleConverter.xsn(a))
    {
      a = double.IsPositiveInfinity(a) ? double.MaxValue : (double.IsNegativeInfinity(a) ? double.MinValue : 0d);
    }
  }

  public void WriteString(string a)
  {
    buffer.AppendText(a);
  }

  public void WriteFormatted(string a, object[] b)
  {
    buffer.AppendFormatted(a, b);
  }

  private void AddIntegerRecord(int a)
  {
    buffer.AddRecord(RecordKind.Integer, a);
  }

  private void AddFontReference(Canvas3.FontResource a)
  {
    buffer.AddFontRecord(a);
  }

  private void AddImageReference(Canvas3.FontResource a)
  {
    buffer.AddImageRecord(a);
  }

  #region STRUCTS

  [StructLayout(LayoutKind.Auto)]
  private partial struct StreamBuffer
  {
    /// <summary>
    /// Full 8192-byte arrays, in order; current is the array being filled and position its fill
    /// level.
    /// </summary>
    private List<byte[]> chunks;
    private List<ObjectRecord> records;
    private byte[] current;
    private int position;
    /// <summary>
    /// The fonts, images and shadings lists hold distinct resources; a record's Index points into
    /// the list matching its kind until EmitTo replaces it.
    /// </summary>
    private List<Canvas3.FontResource> fonts;
    private List<Canvas3.FontResource> images;
    private List<Canvas3.ShadingResource> shadings;

    public void Reset()
    {
      if (chunks != null)
      {
        chunks.Clear();
      }
      if (records != null)
      {
        records.Clear();
      }
      position = 0;
      if (fonts != null)
      {
        fonts.Clear();
      }
      if (images != null)
      {
        images.Clear();
      }
      if (shadings != null)
      {
        shadings.Clear();
      }
    }

    /// <summary>
    /// Stores one byte per char, keeping only the low 8 bits. When current is full, it is pushed to
    /// chunks and a same-sized array replaces it. For example, at position 8190 a 5-char string
    /// puts 2 bytes in the old array and 3 in the new one. An empty string allocates nothing.
    /// </summary>
    public void AppendText(string a)
    {
      int i = 0;
      while (i < a.Length)
      {
        if (current == null)
        {
          current = new byte[8192];
        }
        else if (position >= current.Length)
        {
          if (chunks == null)
          {
            chunks = new List<byte[]>();
          }
          chunks.Add(current);
          current = new byte[current.Length];
          position = 0;
        }

        int end = Math.Min(a.Length, i + (current.Length - position));
        do
        {
          current[position] = (byte)a[i];
          position++;
        }
        while (++i < end);
      }
    }

    public void AppendFormatted(string a, object[] b)
    {
      AppendText(string.Format(NumberFormatInfo.InvariantInfo, a, b));
    }

    public void AddRecord(RecordKind a, int b)
    {
      ObjectRecord record = default(ObjectRecord);
      record.Kind = a;
      record.Index = b;
      if (chunks != null)
      {
        record.ChunkIndex = chunks.Count;
      }
      // If current is exactly full, the next append will move it to chunks, so the record points
      // at offset 0 of the following chunk instead.
      if (current == null || position < current.Length)
      {
        record.ChunkOffset = position;
      }
      else
      {
        record.ChunkIndex++;
      }
      if (records == null)
      {
        records = new List<ObjectRecord>();
      }
      records.Add(record);
    }

    public void AddFontRecord(Canvas3.FontResource a)
    {
      AddRecord(ref fonts, RecordKind.FontName, a);
    }

    public void AddImageRecord(Canvas3.FontResource a)
    {
      AddRecord(ref images, RecordKind.ImageName, a);
    }

    public void AddShadingRecord(Canvas3.ShadingResource a)
    {
      AddRecord(ref shadings, RecordKind.ShadingName, a);
    }

    private void AddRecord<T>(ref List<T> a, RecordKind b, T c)
    {
      ObjectRecord record = default(ObjectRecord);
      record.Kind = b;
      if (a == null)
      {
        a = new List<T>();
        a.Add(c);
        record.Index = 0;
      }
      else
      {
        // LastIndexOf with default equality reuses the index of a resource already listed, so
        // repeats share one entry.
        record.Index = a.LastIndexOf(c);
        if (record.Index < 0)
        {
          record.Index = a.Count;
          a.Add(c);
        }
      }

      if (chunks != null)
      {
        record.ChunkIndex = chunks.Count;
      }
      if (current == null || position < current.Length)
      {
        record.ChunkOffset = position;
      }
      else
      {
        record.ChunkIndex++;
      }
      if (records == null)
      {
        records = new List<ObjectRecord>();
      }
      records.Add(record);
    }

    public void EmitTo(Canvas3 a)
    {
      // Records are resolved first and their byte lengths summed, then the text bytes are added.
      int total = 0;
      SortedDictionary<int, byte[]> integers = null;
      SortedDictionary<int, byte[]> names = null;
      SortedDictionary<int, byte[]> patterns = null;
      ChunkList<byte[]> list = null;

      if (records != null)
      {
        list = new ChunkList<byte[]>(records);
        for (int i = 0; i < records.Count; i++)
        {
          byte[] data = null;
          ObjectRecord record = records[i];
          RecordKind kind = record.Kind;

          switch (kind)
          {
          case RecordKind.FontName:
            // The canvas turns the list entry into a number. The change is made to a local copy,
            // so records keep their original indices and a later call resolves them again.
            record.Index = a.abgs(fonts[record.Index]);
            kind = RecordKind.Name;
            break;

          case RecordKind.ImageName:
            record.Index = a.abgt(images[record.Index]);
            kind = RecordKind.Name;
            break;

          case RecordKind.ShadingName:
            record.Index = a.abgu(shadings[record.Index]);
            kind = RecordKind.Pattern;
            break;
          }

          switch (kind)
          {
          case RecordKind.Integer:
            // Bytes are cached per kind and resolved number, so repeated references ask the canvas
            // only once.
            if (integers == null || !integers.TryGetValue(record.Index, out data))
            {
              data = a.abhb(a.abgo().aceh(), record.Index, 47);
              if (integers == null)
              {
                integers = new SortedDictionary<int, byte[]>();
              }
              integers.Add(record.Index, data);
            }
            break;

          case RecordKind.Name:
            if (names == null || !names.TryGetValue(record.Index, out data))
            {
              data = a.abhb(a.abgo().acei(), record.Index, 47);
              if (names == null)
              {
                names = new SortedDictionary<int, byte[]>();
              }
              names.Add(record.Index, data);
            }
            break;

          case RecordKind.Pattern:
            if (patterns == null || !patterns.TryGetValue(record.Index, out data))
            {
              data = a.abhb(a.abgo().acej(), record.Index, 47);
              if (patterns == null)
              {
                patterns = new SortedDictionary<int, byte[]>();
              }
              patterns.Add(record.Index, data);
            }
            break;
          }

          // Reached when abhb gives null or a record's kind fits none of the three cases.
          if (data == null)
          {
            throw new NullReferenceException(StringTable.adwg(1990645849));
          }

          list.SetItem(i, data);
          total += data.Length;
        }
      }

      if (current != null)
      {
        if (chunks != null)
        {
          // Every chunk has current's length, since each replacement array copies that size, so
          // full chunks count as length times count.
          total += current.Length * chunks.Count;
        }
        total += position;
      }

      // Nothing is emitted when there is neither text nor a record; list may be null when no
      // records exist.
      if (total > 0)
      {
        bul<byte> content = new bul<byte>(chunks, current, position, list);
        a.abhf(a.abgo().acef(), total, content);
      }
    }

    /// <summary>
    /// A read-only list that pairs each record's resolved bytes with its chunk index and offset.
    /// SetItem is the only way to fill it, and all mutating members throw.
    /// </summary>
    internal sealed class ChunkList<T0> : IList<TaggedValue<T0>>
    {
      private List<ObjectRecord> records;
      private T0[] items;

      public ChunkList(List<ObjectRecord> a)
      {
        records = a;
        items = new T0[records.Count];
      }

      public int Count { get { return records.Count; } }

      public bool IsReadOnly { get { return true; } }

      public TaggedValue<T0> this[int a]
      {
        get
        {
          ObjectRecord record = records[a];
          return new TaggedValue<T0>(items[a], record.ChunkIndex, record.ChunkOffset);
        }
        set { throw new NotSupportedException(); }
      }

      public void SetItem(int a, T0 b)
      {
        items[a] = b;
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return GetEnumerator();
      }

      public IEnumerator<TaggedValue<T0>> GetEnumerator()
      {
        for (int i = 0; i < items.Length; i++)
        {
          ObjectRecord record = records[i];
          yield return new TaggedValue<T0>(items[i], record.ChunkIndex, record.ChunkOffset);
        }
      }

      void ICollection<TaggedValue<T0>>.Clear()
      {
        throw new NotSupportedException();
      }

      bool ICollection<TaggedValue<T0>>.Contains(TaggedValue<T0> a)
      {
        throw new NotSupportedException();
      }

      void ICollection<TaggedValue<T0>>.Add(TaggedValue<T0> a)
      {
        throw new NotSupportedException();
      }

      bool ICollection<TaggedValue<T0>>.Remove(TaggedValue<T0> a)
      {
        throw new NotSupportedException();
      }

      void ICollection<TaggedValue<T0>>.CopyTo(TaggedValue<T0>[] a, int b)
      {
        throw new NotSupportedException();
      }

      int IList<TaggedValue<T0>>.IndexOf(TaggedValue<T0> a)
      {
        throw new NotSupportedException();
      }

      void IList<TaggedValue<T0>>.Insert(int a, TaggedValue<T0> b)
      {
        throw new NotSupportedException();
      }

      void IList<TaggedValue<T0>>.RemoveAt(int a)
      {
        throw new NotSupportedException();
      }
    }

    [StructLayout(LayoutKind.Auto)]
    internal struct ObjectRecord
    {
      public RecordKind Kind;
      /// <summary>
      /// Holds the font size for Integer records or a list index for resource kinds, until EmitTo
      /// resolves it through the canvas.
      /// </summary>
      public int Index;
      public int ChunkIndex;
      public int ChunkOffset;
    }
  }

  #endregion
}

#endregion
