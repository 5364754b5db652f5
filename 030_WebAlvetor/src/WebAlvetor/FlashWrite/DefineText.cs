/*
 * Collects glyphs for runs of static text and writes them out as an SWF DefineText or DefineText2
 * tag. Callers add font character codes with AddGlyph and then call EndText. EndText maps the
 * codes through the font, removes glyphs whose font index is ushort.MaxValue or above while still
 * advancing the pen for them, and grows the transformed bounds. It then either opens a new text
 * record or extends the last one. All glyphs share one list, and each record marks the exclusive
 * end of its slice, so records are closed in order. WriteTo walks the records twice: once to size
 * bit fields and choose a scale, and once to emit them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite
{
  internal sealed class DefineText
  {
    /// <summary>
    /// Optional hook that turns _matrix into the matrix used for bounds and for the written tag; it
    /// is null when there is no hook.
    /// </summary>
    ToSwfMatrixDelegate _toSwfMatrix;

    RectD _bounds;
    MatrixD _matrix;
    /// <summary>
    /// Cached result of _toSwfMatrix, or _matrix itself when there is no hook. It is null when the
    /// result is identity, so bounds calculations skip the transform.
    /// </summary>
    MatrixD _swfMatrix;
    /// <summary>
    /// Shared by all records. Before EndText an entry holds a character code with zero advance;
    /// after EndText it holds a font glyph index and a pen advance.
    /// </summary>
    List<Glyph> _glyphList;
    List<TextRecord> _textRecordList;

    public DefineText()
    {
      _glyphList = new List<Glyph>();
      _textRecordList = new List<TextRecord>();
    }

    public ToSwfMatrixDelegate ToSwfMatrix
    {
      get { return _toSwfMatrix; }
      set
      {
        // Recomputes the cached matrix only when a different delegate is assigned. Assigning the
        // same delegate returns early and leaves the cache as it is.
        if (value == _toSwfMatrix)
          return;

        _toSwfMatrix = value;
        if (_toSwfMatrix == null)
          _swfMatrix = _matrix;
        else
        {
          var temp = new ShapeTransform(1.0, 0, 0);
          _swfMatrix = _toSwfMatrix(_matrix, ref temp);
          if (_swfMatrix.IsIdentity)
            _swfMatrix = null;
        }
      }
    }

    public bool IsEmpty
    {
      // True only when there are no pending glyphs and no closed records.
      get { return (_glyphList.Count <= 0 && _textRecordList.Count <= 0); }
    }

    public RectD Bounds
    {
      get { return _bounds; }
    }

    public MatrixD Matrix
    {
      get { return _matrix; }
      set
      {
        // Compares by reference, so assigning a different instance with equal values still
        // recomputes _swfMatrix.
        if (object.ReferenceEquals(value, _matrix))
          return;

        _matrix = value;
        if (_toSwfMatrix == null)
          _swfMatrix = _matrix;
        else
        {
          var temp = new ShapeTransform(1.0, 0, 0);
          _swfMatrix = _toSwfMatrix(_matrix, ref temp);
          if (_swfMatrix.IsIdentity)
            _swfMatrix = null;
        }
      }
    }

    public int TextCount
    {
      get { return _textRecordList.Count; }
    }

    public int CurrentGlyphCount
    {
      get
      {
        // Counts the glyphs added since the last record's GlyphEnd. These are the glyphs the next
        // EndText call will consume.
        if (_textRecordList.Count > 0)
          return (_glyphList.Count - _textRecordList[_textRecordList.Count - 1].GlyphEnd);

        return (_glyphList.Count);
      }
    }

    public PointD StartPoint
    {
      get
      {
        if (_textRecordList.Count > 0)
          return (_textRecordList[0].Point);

        return (new PointD());
      }
    }

    public double CurrentEndY
    {
      get
      {
        if (_textRecordList.Count > 0)
          return (_textRecordList[_textRecordList.Count - 1].Point.Y);

        return (0.0);
      }
    }

    public double CurrentEndX
    {
      get
      {
        if (_textRecordList.Count > 0)
          return (_textRecordList[_textRecordList.Count - 1].EndX);

        return (0.0);
      }
    }

    //---------------------------------------

    public void Clear(bool keepsDelegate)
    {
      // With keepsDelegate true, the hook stays and the cache is rebuilt from a null matrix.
      if (!keepsDelegate)
        _toSwfMatrix = null;

      _bounds = null;
      _matrix = null;
      if (_toSwfMatrix == null)
        _swfMatrix = null;
      else
      {
        var temp = new ShapeTransform(1.0, 0, 0);
        _swfMatrix = _toSwfMatrix(null, ref temp);
        if (_swfMatrix.IsIdentity)
          _swfMatrix = null;
      }

      _glyphList.Clear();
      _textRecordList.Clear();
    }

    //---------------------------------------

    public bool NeedsRecord(Color color, SwfFont font, double fontHeight, double y)
    {
      // A new record is needed when none exists, or when font id, color, height or baseline Y
      // differs from the last record. Doubles are compared exactly.
      if (_textRecordList.Count <= 0)
        return (true);

      var temp = _textRecordList[_textRecordList.Count - 1];
      return (
        temp.FontId.Id != font.Id.Id ||
        temp.Color != color ||
        temp.FontHeight != fontHeight ||
        temp.Point.Y != y);
    }

    public void AddGlyph(uint fontCh)
    {
      // The code is stored as the index and resolved later through font.GlyphMap in EndText.
      _glyphList.Add(new Glyph(fontCh, 0));
    }

    public void EndText(Color color, SwfFont font, 
      double fontHeight, double charSpacing, double wordSpacing, PointD point, out double outX)
    {
      // outX returns the pen X after this run; for now it starts at the given point.
      outX = point.X;

      // Font advance widths are scaled per 1000 units of height. For example, fontHeight 12 and
      // AdvanceWidth 500 give 12/1000*500 = 6, before char and word spacing are added.
      double advanceScale = fontHeight / 1000.0;
      // Only the glyphs after the previous record's GlyphEnd belong to this run.
      int start = (_textRecordList.Count <= 0 ? 0 : _textRecordList[_textRecordList.Count - 1].GlyphEnd);
      int end = _glyphList.Count;

      int di = start;
      Glyph glyph;
      SwfGlyph fontGlyph;
      while (true)
      {
        // Every pending glyph was undrawable, so they are removed and only outX moves; no record
        // is added.
        if (di >= end)
        {
          _glyphList.RemoveRange(start, di - start);
          return;
        }
        glyph = _glyphList[di];

        fontGlyph = font.GlyphMap[glyph.Index];
        // The first glyph with an index below ushort.MaxValue ends the scan, and outX becomes its
        // drawing X.
        if (fontGlyph.Index < ushort.MaxValue)
          break;

        outX += advanceScale * fontGlyph.AdvanceWidth + charSpacing;
        if (fontGlyph.IsSpace)
          outX += wordSpacing;

        di++;
      }

      double realX, realY, realW, realH;
      // Glyph bounds are scaled by fontHeight and offset from the pen and baseline. They pass
      // through _swfMatrix when one exists, then join the running bounds, which stay null until
      // the first glyph with bounds.
      if (fontGlyph.Bounds != null)
      {
        realX = outX + fontHeight * fontGlyph.Bounds.X;
        realY = point.Y + fontHeight * fontGlyph.Bounds.Y;
        realW = fontHeight * fontGlyph.Bounds.Width;
        realH = fontHeight * fontGlyph.Bounds.Height;
        if (_swfMatrix != null)
          _swfMatrix.GetRectBounds(realX, realY, realW, realH, out realX, out realY, out realW, out realH);

        if (_bounds == null)
          _bounds = new RectD(realX, realY, realW, realH);
        else
          _bounds.Union(realX, realY, realW, realH);
      }

      glyph.Index = fontGlyph.Index;
      glyph.Advance = advanceScale * fontGlyph.AdvanceWidth + charSpacing;
      if (fontGlyph.IsSpace)
        glyph.Advance += wordSpacing;

      // Glyph is a struct, so the changed copy has to be stored back into the list.
      _glyphList[di] = glyph;

      double endX = outX + glyph.Advance;
      // Removes the skipped leading glyphs so the drawable glyph sits at start. end is shifted
      // down to match.
      if (start < di)
      {
        _glyphList.RemoveRange(start, di - start);
        end -= (di - start);
        di = start;
      }

      while (true)
      {
        // Each pass looks for the next drawable glyph. The advance of any skipped glyph before it
        // is added to endX only.
        start = ++di;
        while (di < end)
        {
          glyph = _glyphList[di];

          fontGlyph = font.GlyphMap[glyph.Index];
          if (fontGlyph.Index < ushort.MaxValue)
            break;

          endX += advanceScale * fontGlyph.AdvanceWidth + charSpacing;
          if (fontGlyph.IsSpace)
            endX += wordSpacing;

          di++;
        }
        // No drawable glyph is left, so the pending run is complete.
        if (di >= end)
          break;

        if (fontGlyph.Bounds != null)
        {
          realX = endX + fontHeight * fontGlyph.Bounds.X;
          realY = point.Y + fontHeight * fontGlyph.Bounds.Y;
          realW = fontHeight * fontGlyph.Bounds.Width;
          realH = fontHeight * fontGlyph.Bounds.Height;
          if (_swfMatrix != null)
            _swfMatrix.GetRectBounds(realX, realY, realW, realH, out realX, out realY, out realW, out realH);

          if (_bounds == null)
            _bounds = new RectD(realX, realY, realW, realH);
          else
            _bounds.Union(realX, realY, realW, realH);
        }

        glyph.Index = fontGlyph.Index;
        glyph.Advance = advanceScale * fontGlyph.AdvanceWidth + charSpacing;
        if (fontGlyph.IsSpace)
          glyph.Advance += wordSpacing;

        _glyphList[di] = glyph;

        endX += glyph.Advance;
        // Removes the glyphs skipped between two drawable glyphs and pulls di and end back, so the
        // list holds only drawable glyphs up to end.
        if (start < di)
        {
          _glyphList.RemoveRange(start, di - start);
          end -= (di - start);
          di = start;
        }
      }

      // Removes undrawable glyphs left at the tail of the run.
      if (start < di)
      {
        _glyphList.RemoveRange(start, di - start);
        end -= (di - start);
      }

      if (NeedsRecord(color, font, fontHeight, point.Y))
      {
        // The record's X is the position of its first drawable glyph, not the caller's start
        // point.
        point.X = outX;
        _textRecordList.Add(new TextRecord(font.Id, color, point, endX, fontHeight, end));
      }
      else
      {
        var temp = _textRecordList[_textRecordList.Count - 1];

        // Char spacing hack.
        glyph = _glyphList[temp.GlyphEnd - 1];
        // Adds the gap between the previous run's end and this run's first glyph to the last glyph
        // of the previous run. Without it, the merged record would place this run's glyphs too far
        // left.
        glyph.Advance += outX - temp.EndX;
        _glyphList[temp.GlyphEnd - 1] = glyph;

        temp.EndX = endX;
        temp.GlyphEnd = end;
        // TextRecord is a struct, so the updated copy is written back.
        _textRecordList[_textRecordList.Count - 1] = temp;
      }
      outX = endX;
    }

    public VisualId WriteTo(SwfWriter writer, ushort characterId)
    {
      SwfMatrix swfMatrix;
      // With no records, a minimal tag is written: a zero rectangle, an identity matrix, and three
      // zero bytes.
      if (_textRecordList.Count <= 0)
      {
        swfMatrix = new SwfMatrix();
        swfMatrix.SetIdentity();

        // The 5 counts the two-byte character id and the three single bytes that follow the
        // matrix.
        var length = 5 + SwfWriter.GetRectByteCount(0, 0, 0, 0) + SwfWriter.GetMatrixByteCount(ref swfMatrix);
        writer.WriteTagHeader(length, SwfTagType.DefineText);

        writer.WriteUInt16(characterId);

        writer.WriteRect(0, 0, 0, 0);
        writer.WriteMatrix(ref swfMatrix);

        writer.WriteByte(0);
        writer.WriteByte(0);
        writer.WriteByte(0);

        // Gives the tag's start offset and total size, treating the tag header as two bytes.
        return (new VisualId(characterId,
          (writer.Position - (2 + length)), (2 + length)));
      }

      double startX = 0;
      double startY = 0;
      int tagType = 1;
      uint maxGlyphIndex = 0;
      double maxAdvance = 0.0;
      double maxAdvanceRx = 0.0;
      double maxCoordinate = 0;
      double maxCoordinateRx = 0;
      double maxHeight = 0.0;

      int textIndex = 0;
      TextRecord textRecord;

      int glyphIndex = 0;
      Glyph glyph;
      for (; textIndex < _textRecordList.Count; textIndex++)
      {
        textRecord = _textRecordList[textIndex];
        // Any record whose color alpha is below 255 switches the whole tag to DefineText2, which
        // stores colors as RGBA.
        if (tagType <= 1 && textRecord.Color.A < byte.MaxValue)
          tagType = 2;

        // The first record supplies the origin that later coordinates are measured against. Only
        // later records count toward the coordinate bit width.
        if (textIndex > 0)
        {
          StaticMath.GetMaxForBitCount(ref maxCoordinate, ref maxCoordinateRx, textRecord.Point.X);
          StaticMath.GetMaxForBitCount(ref maxCoordinate, ref maxCoordinateRx, textRecord.Point.Y);
        }
        else
        {
          startX = textRecord.Point.X;
          startY = textRecord.Point.Y;
        }
        if (textRecord.FontHeight > maxHeight)
          maxHeight = textRecord.FontHeight;

        while (glyphIndex < textRecord.GlyphEnd)
        {
          glyph = _glyphList[glyphIndex];
          if (glyph.Index > maxGlyphIndex)
            maxGlyphIndex = glyph.Index;

          StaticMath.GetMaxForBitCount(ref maxAdvance, ref maxAdvanceRx, glyph.Advance);
          glyphIndex++;
        }
      }

      int glyphIndexBits = SwfWriter.GetBitCountUnsigned(maxGlyphIndex);
      double advanceBits = StaticMath.GetBitCount(maxAdvance, maxAdvanceRx);
      double coordinateBits = StaticMath.GetBitCount(maxCoordinate, maxCoordinateRx);
      double heightBits = StaticMath.GetBitCountUnsigned(maxHeight);
      // Picks a power-of-two scale so that coordinates and heights fit 16-bit fields and advances
      // fit 32 bits. Scaling up is limited to 2^7. For example, coordinate 10, height 8 and
      // advance 12 bits give shift max(-7, -20, -6) = -6, so fontScale is 64.
      double shift = Math.Max(-7,
        Math.Max(advanceBits - 32,
        Math.Max(coordinateBits, heightBits) - 16));
      double fontScale = Math.Pow(0.5, shift);

      // Leave some space for record length.
      writer.WriteTagHeader(63, (tagType < 2 ? SwfTagType.DefineText : SwfTagType.DefineText2));
      // Marks where the 32-bit length was reserved, so that it can be filled in once all records
      // are written.
      var recordLengthPosition = writer.Position;
      writer.WriteUInt32(0);

      writer.WriteUInt16(characterId);
      // The matrix undoes fontScale and moves back to the start point, so the scaled local
      // coordinates draw at the original size and place. Without a delegate that undoing is
      // applied first and _matrix (identity when null) after it.
      var temp = new ShapeTransform(1.0 / fontScale, startX, startY);
      swfMatrix = new SwfMatrix(_toSwfMatrix != null ? _toSwfMatrix(_matrix, ref temp)
        : new MatrixD(_matrix ?? new MatrixD(), new MatrixD(1.0 / fontScale, 0, 0, 1.0 / fontScale, startX, startY)));
      temp = new ShapeTransform(fontScale, -startX, -startY);
      if (_swfMatrix != null)
        _swfMatrix.TransformPoint(-startX * fontScale, -startY * fontScale, out temp.TranslateX, out temp.TranslateY);

      // Starts at 5 for the character id, the two bit-width bytes and the final zero byte. The
      // byte counts of the rectangle and matrix are added to this.
      uint currentLength = (uint)(5
        + writer.WriteClampedRect(_bounds ?? new RectD())
        + writer.WriteMatrix(ref swfMatrix));

      writer.WriteByte((byte)glyphIndexBits);

      temp = new ShapeTransform(fontScale, -startX, -startY);

      // The advance field width after scaling. It is at least 1 so that every glyph writes some
      // advance bits.
      var byte1 = StaticMath.ClampToByte(advanceBits - shift);
      if (byte1 <= 0)
        byte1 = 1;
      writer.WriteByte(byte1);

      // prevX follows the pen across records, because glyph advances are added to it. A record
      // that starts where the previous glyphs ended can therefore leave out its X offset.
      int prevX = 0;
      short prevY = 0;
      Color prevColor = default(Color);
      ushort prevFontId = 0;
      ushort prevFontHeight = 0;

      glyphIndex = 0;
      for (textIndex = 0; textIndex < _textRecordList.Count; textIndex++)
      {
        textRecord = _textRecordList[textIndex];

        var flagRecord = new SwfTextRecordFlags();

        flagRecord.IsRecord = true;

        var realFontHeight = StaticMath.ClampToUInt16(fontScale * textRecord.FontHeight);
        // Font id and height are written together, so a change in either one writes both.
        if (textIndex <= 0 || realFontHeight != prevFontHeight || textRecord.FontId.Id != prevFontId)
        {
          prevFontHeight = realFontHeight;
          prevFontId = textRecord.FontId.Id;
          flagRecord.HasFont = true;
        }

        if (textIndex <= 0 || textRecord.Color != prevColor)
        {
          prevColor = textRecord.Color;
          flagRecord.HasColor = true;
        }

        var realX = StaticMath.ClampToInt32(temp.TransformX(textRecord.Point.X));
        if (realX != prevX)
        {
          prevX = realX;
          flagRecord.HasX = true;
        }

        var realY = StaticMath.ClampToInt16(temp.TransformY(textRecord.Point.Y));
        if (realY != prevY)
        {
          prevY = realY;
          flagRecord.HasY = true;
        }

        writer.WriteByte(flagRecord.RawByte);
        // Covers the flag byte here and the glyph-count byte written after the style fields.
        currentLength += 2;

        if (flagRecord.HasFont)
        {
          writer.WriteUInt16(prevFontId);
          currentLength += 2;
        }

        if (flagRecord.HasColor)
        {
          if (tagType < 2)
          {
            writer.WriteRgb(prevColor);
            currentLength += 3;
          }
          else
          {
            writer.WriteRgba(prevColor);
            currentLength += 4;
          }
        }

        if (flagRecord.HasX)
        {
          writer.WriteInt16(StaticMath.ClampToInt16(prevX));
          currentLength += 2;
        }

        if (flagRecord.HasY)
        {
          writer.WriteInt16(realY);
          currentLength += 2;
        }

        if (flagRecord.HasFont)
        {
          writer.WriteUInt16(prevFontHeight);
          currentLength += 2;
        }

        // SWF record glyph counts fit in one byte. Runs longer than 255 are split into further
        // records inside the loop.
        writer.WriteByte((textRecord.GlyphEnd - glyphIndex) >= byte.MaxValue ? byte.MaxValue : (byte)(textRecord.GlyphEnd - glyphIndex));
        var localGlyphBits = (int)(glyphIndexBits + byte1);
        int localLength = 0;

        byte localGlyphCount = byte.MaxValue;
        while (glyphIndex < textRecord.GlyphEnd)
        {
          // After 255 glyphs, the bits are aligned and a new record is opened. Its flag byte, 128,
          // has only the high bit set, so it keeps the current style. For example, 300 glyphs are
          // written as 255 and then 45.
          if (localGlyphCount <= 0)
          {
            localGlyphCount = byte.MaxValue;
            writer.Align();
            // Rounds the finished bits up to bytes and adds the two bytes of the new record
            // header.
            currentLength += (uint)(((localLength + 7) / 8) + 2);
            localLength = 0;
            writer.WriteByte(80 + 48);
            writer.WriteByte((textRecord.GlyphEnd - glyphIndex) >= byte.MaxValue ? byte.MaxValue : (byte)(textRecord.GlyphEnd - glyphIndex));
          }

          glyph = _glyphList[glyphIndex];

          writer.WriteBits((int)glyph.Index, glyphIndexBits);

          // The scaled advance is clamped to fit the byte1-bit field.
          var realLocation = StaticMath.ClampToInt(fontScale * glyph.Advance, byte1);
          writer.WriteBits(realLocation, byte1);

          prevX += realLocation;
          localLength += localGlyphBits;

          glyphIndex++;
          localGlyphCount--;
        }
        writer.Align();
        // Rounds bits up to bytes. For example, with 8 index bits and 10 advance bits, 3 glyphs
        // take 54 bits, which is 7 bytes.
        currentLength += (uint)((localLength + 7) / 8);
      }

      // End.
      writer.WriteByte(0);
      // Fills the reserved 32-bit length now that all records are written.
      writer.WriteUInt32At(recordLengthPosition, currentLength);

      // The tag starts two bytes before the length field. The 6 covers the header and the length
      // field.
      return (new VisualId(characterId,
        (recordLengthPosition - 2), (6 + currentLength)));
    }

    [StructLayout(LayoutKind.Auto)]
    struct Glyph
    {
      
      /// <summary>
      /// Holds the character code until EndText replaces it with the font's glyph index.
      /// </summary>
      public uint Index;
      public double Advance;
      
      public Glyph(uint index, double advance)
      {
        Index = index;
        Advance = advance;
      }
    }

    [StructLayout(LayoutKind.Auto)]
    struct TextRecord
    {
      public FontId FontId;
      public Color Color;
      public PointD Point;
      public double EndX;
      public double FontHeight;
      /// <summary>
      /// The exclusive end index of this record's glyphs in the shared list. It counts from the
      /// start of the list, not from the previous record.
      /// </summary>
      public int GlyphEnd;
      public TextRecord(FontId fontId, Color color, PointD point, double endX, double fontHeight, int glyphEnd)
      {
        FontId = fontId;
        Color = color;
        Point = point;
        EndX = endX;
        FontHeight = fontHeight;
        GlyphEnd = glyphEnd;
      }
    }
  }
}
