/*
 * Reads the style arrays and edge records of a shape from a tag and counts every byte consumed in
 * ByteCount. ReadStyleArrays and ReadStyleBitCounts fill the fill and line style lists and set the
 * bit widths of style indices. ReadEdgeArray then walks the bit-packed records, resolves style
 * indices against those lists, and forwards style changes, curves and straight lines to an
 * IEdgeSink. An IConditionalReader reads the arrays themselves, both at the start and whenever a
 * record brings new styles. TagReader must be set before any read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  [StructLayout(LayoutKind.Auto)]
  internal struct SwfBaseStyleReader<FillStyleT, LineStyleT>: IDisposable
  where FillStyleT: class
  where LineStyleT: class {
    // ----------------------------------------------------------------------
    private SwfTagReader  _reader;
    /// <summary>
    /// Each read method adds to this counter and Clear resets it. Because this is a struct, calls
    /// made on a copy advance only that copy's counter and bit counts, so callers need to keep a
    /// single instance in a variable.
    /// </summary>
    private UInt32        _byteCount;
    private List<FillStyleT> _fillStyles;
    private List<LineStyleT> _lineStyles;
    /// <summary>
    /// Bit widths of the fill and line style indices in style change records. ReadStyleBitCounts
    /// takes them from the high and low nibbles of one byte, so they need to be read before
    /// ReadEdgeArray.
    /// </summary>
    private Int32         _fillBitCount;
    private Int32         _lineBitCount;

    // ----------------------------------------------------------------------
    public SwfTagReader TagReader {
      get {return _reader;}
      set {_reader = value;}
    }
    public UInt32 ByteCount {
      get {return _byteCount;}
      set {_byteCount = value;}
    }

    // ----------------------------------------------------------------------
    public interface IConditionalReader {
      // --------------------------------------------------------------------
      Boolean ReadCountUInt16(SwfTagReader reader, ref UInt16 outV, ref UInt32 outByteCount);
      /// <summary>
      /// Array readers return null on success or an error string otherwise, and take the target
      /// list by ref so that they may fill or replace it.
      /// </summary>
      String  ReadLineStyleArray(SwfTagReader reader, ref List<LineStyleT> outV, Int32 count, ref UInt32 outByteCount);
      String  ReadFillStyleArray(SwfTagReader reader, ref List<FillStyleT> outV, Int32 count, ref UInt32 outByteCount);
    }
    // ----------------------------------------------------------------------
    public interface IEdgeSink {
      // ---------------------------------------------------------------------
      void Close();
      /// <summary>
      /// When true, ReadEdgeArray still consumes style indices and new style arrays from the stream
      /// but neither resolves nor reports them.
      /// </summary>
      Boolean IgnoreStyles {get;}
      void SetFillStyle0(FillStyleT fillStyle);
      void SetFillStyle1(FillStyleT fillStyle);
      void SetLineStyle(LineStyleT lineStyle);
      /// <summary>
      /// Edges arrive with the current styles and absolute points. Close is called only when the
      /// end record is reached, not when reading fails.
      /// </summary>
      void AddCurve(SwfStyle<FillStyleT, LineStyleT> style, Point startPoint, Point controlPoint, Point endPoint);
      void AddLine(SwfStyle<FillStyleT, LineStyleT> style, Point startPoint, Point endPoint);
    };
    // ----------------------------------------------------------------------
    public void Dispose() {
      // After this both lists are null; ReadStyleArrays and SetStylesToDefault recreate them.
      if (_fillStyles != null) {
        _fillStyles.Clear();
        _fillStyles.Capacity = 0;
        _fillStyles = null;
      }
      if (_lineStyles != null) {
        _lineStyles.Clear();
        _lineStyles.Capacity = 0;
        _lineStyles = null;
      }
    }
    // ----------------------------------------------------------------------
    public void Clear() {
      // Unlike Dispose, this keeps both lists allocated for reuse and leaves the bit counts
      // untouched.
      _byteCount = 0;
      if (_fillStyles != null)
        _fillStyles.Clear();
      if (_lineStyles != null)
        _lineStyles.Clear();
    }
    // ----------------------------------------------------------------------
    public String ReadStyleArrays(IConditionalReader condReader) {
      // The public form always keeps the arrays it reads.
      return ReadStyleArrays(condReader, false);
    }
    // ----------------------------------------------------------------------
    private String ReadStyleArrays(IConditionalReader condReader, Boolean discard) {
      // The order is fill count, fill array, line count, line array. A short count returns
      // StrShortDataL and an array error is returned as is, leaving the later parts unread.
      UInt16  fillStyleCount = 0;

      // FillStyleArray ----------------------------------------------------
      if (!condReader.ReadCountUInt16(_reader, ref fillStyleCount, ref _byteCount))
        return SwfTagReader.StrShortDataL;
      if (fillStyleCount > 0) {
        String  fillErr;
        if (!discard) {
          fillErr = condReader.ReadFillStyleArray(_reader, ref _fillStyles, fillStyleCount, ref _byteCount);
        } else {
          // With discard set, the array is still read so that the stream and _byteCount move past
          // it, but the result is dropped and the current lists are kept.
          List<FillStyleT>  fills = null;
          fillErr = condReader.ReadFillStyleArray(_reader, ref fills, fillStyleCount, ref _byteCount);
        }
        if (fillErr != null)
          return fillErr;
      } else {
        // A zero count still replaces the previous fill styles with an empty list, so indices that
        // referred to an earlier array now resolve to null.
        if (!discard) {
          if (_fillStyles == null)
            _fillStyles = new List<FillStyleT>();
          else
            _fillStyles.Clear();
        }
      }

      // LineStyleArray ----------------------------------------------------
      UInt16  lineStyleCount = 0;

      if (!condReader.ReadCountUInt16(_reader, ref lineStyleCount, ref _byteCount))
        return SwfTagReader.StrShortDataL;
      if (lineStyleCount > 0) {
        String  lineErr;
        if (!discard) {
          lineErr = condReader.ReadLineStyleArray(_reader, ref _lineStyles, lineStyleCount, ref _byteCount);
        } else {
          List<LineStyleT>  lines = null;
          lineErr = condReader.ReadLineStyleArray(_reader, ref lines, lineStyleCount, ref _byteCount);
        }
        if (lineErr != null)
          return lineErr;
      } else {
        if (!discard) {
          if (_lineStyles == null)
            _lineStyles = new List<LineStyleT>();
          else
            _lineStyles.Clear();
        }
      }

      // null signals that both arrays were read.
      return null;
    }
    // ----------------------------------------------------------------------
    public String ReadStyleBitCounts() {
      Byte  bitCounts = 0;

      if (!_reader.ReadByte(ref bitCounts))
        return SwfTagReader.StrShortDataL;
      // The byte is counted only after a successful read.
      _byteCount++;

      // For the byte 0x21, fill indices become 2 bits wide and line indices 1 bit wide.
      _fillBitCount = (bitCounts >> 4);
      _lineBitCount = (bitCounts & 0x0F);

      return null;
    }
    // ----------------------------------------------------------------------
    // modifies _fillStyles
    public void SetStylesToDefault(FillStyleT fillStyle) {
      // Afterwards _fillStyles holds exactly the given style at index 0, so index 1 resolves to
      // it, and _lineStyles is empty, whatever the lists held before.
      if (_fillStyles == null) {
        _fillStyles = new List<FillStyleT>(1);
        _fillStyles.Add(fillStyle);
      } else if (_fillStyles.Count > 1) {
        _fillStyles.Clear();
        _fillStyles.Add(fillStyle);
      } else if (_fillStyles.Count == 1) {
        _fillStyles[0] = fillStyle;
      } else {
        if (_fillStyles.Capacity < 1)
          _fillStyles.Capacity = 1;
        _fillStyles.Add(fillStyle);
      }

      if (_lineStyles == null)
        _lineStyles = new List<LineStyleT>();
      else
        _lineStyles.Clear();
    }
    // ----------------------------------------------------------------------
    public String ReadEdgeArray(IEdgeSink edgeSink, IConditionalReader condReader) {
      // tagBuf is a sliding window over the bit stream: boundary is the number of bytes it holds
      // and start is the bit offset of the next unread field. Each ReadBits call asks for the bits
      // up to the given offset before any field is decoded, and running short returns
      // StrShortDataL.
      Int32             start, boundary;
      Byte[]            tagBuf;
      SwfShapeRecordFlags   edgeFlags;
      Point             pos;
      Boolean           ignoreStyles;
      BitStream         tagReader = _reader.BaseStream;

      start              = 0;
      boundary           = 0;
      // The pen starts at (0,0). Move-to fields set it absolutely and every edge moves it by its
      // deltas.
      pos                = new Point();
      edgeFlags          = new SwfShapeRecordFlags();
      tagBuf             = _reader.Buffer;
      ignoreStyles       = edgeSink.IgnoreStyles;

      // Tracks the styles in force so that the sink hears only about real changes; it is passed
      // with every edge.
      SwfStyle<FillStyleT, LineStyleT>  curStyle = new SwfStyle<FillStyleT, LineStyleT>();
      while (true) {
        if (!tagReader.ReadBits(tagBuf, ref boundary, start + 6))
          return SwfTagReader.StrShortDataL;
        // The first 6 bits of each record hold its flags, and all zeros marks the end record.
        edgeFlags.RawByte = (Byte)BitStream.BitsToUInt32(tagBuf, start, 6);
        if (edgeFlags.RawByte == 0)       // done
          break;
        start += 6;

        if (!edgeFlags.IsEdge) {          // not edge record
          // end is the bit offset past the style indices and sets the size of the reads; when
          // move-to fields are present, they come before the indices in the stream.
          Int32 end = start;

          // are the numbers in a num bits field
          if (edgeFlags.HasFillStyle0)
            end += _fillBitCount;
          if (edgeFlags.HasFillStyle1)
            end += _fillBitCount;
          if (edgeFlags.HasLineStyle)
            end += _lineBitCount;

          if (!edgeFlags.HasMoveTo) {     // no x & y
            if (!tagReader.ReadBits(tagBuf, ref boundary, end))
              return SwfTagReader.StrShortDataL;
          } else {
            if (!tagReader.ReadBits(tagBuf, ref boundary, end + 5))
              return SwfTagReader.StrShortDataL;

            // A 5-bit width precedes the signed X and Y; a width of 10 makes the move-to part 5 +
            // 20 bits long.
            Int32 xyBitCount = (Int32)BitStream.BitsToUInt32(tagBuf, start, 5);
            start += 5;

            if (!tagReader.ReadBits(tagBuf, ref boundary, end + 5 + 2 * xyBitCount))
              return SwfTagReader.StrShortDataL;

            pos.X   = BitStream.BitsToInt32(tagBuf, start, xyBitCount);
            start  += xyBitCount;

            pos.Y   = BitStream.BitsToInt32(tagBuf, start, xyBitCount);
            start  += xyBitCount;
          }

          if (edgeFlags.HasFillStyle0) {
            Int32 fillStyle = (Int32)BitStream.BitsToUInt32(tagBuf, start, _fillBitCount);
            start += _fillBitCount;
            if (!ignoreStyles) {
              // Indices are 1-based, so index 2 picks _fillStyles[1], and 0 or any index beyond
              // the list resolves to null.
              FillStyleT fillStyle0 = (fillStyle > 0 && fillStyle <= _fillStyles.Count) ? _fillStyles[fillStyle-1] : null;
              // With a class constraint, != compares references, so selecting the same style
              // object again sends nothing to the sink.
              if (fillStyle0 != curStyle.FillStyle0) {
                edgeSink.SetFillStyle0(fillStyle0);
                curStyle.FillStyle0 = fillStyle0;
              }
            }
          }

          if (edgeFlags.HasFillStyle1) {
            Int32 fillStyle = (Int32)BitStream.BitsToUInt32(tagBuf, start, _fillBitCount);
            start += _fillBitCount;
            if (!ignoreStyles) {
              FillStyleT fillStyle1 = (fillStyle > 0 && fillStyle <= _fillStyles.Count) ? _fillStyles[fillStyle-1] : null;
              if (fillStyle1 != curStyle.FillStyle1) {
                edgeSink.SetFillStyle1(fillStyle1);
                curStyle.FillStyle1 = fillStyle1;
              }
            }
          }

          if (edgeFlags.HasLineStyle) {
            Int32 lineStyle = (Int32)BitStream.BitsToUInt32(tagBuf, start, _lineBitCount);
            start += _lineBitCount;
            if (!ignoreStyles) {
              LineStyleT lineStyle0 = (lineStyle > 0 && lineStyle <= _lineStyles.Count) ? _lineStyles[lineStyle-1] : null;
              if (lineStyle0 != curStyle.LineStyle) {
                edgeSink.SetLineStyle(lineStyle0);
                curStyle.LineStyle = lineStyle0;
              }
            }
          }

          // Do we have a new Style defined ?
          if (!edgeFlags.HasNewStyles) {
            // Whole consumed bytes are counted and dropped from the window. A partly used byte
            // moves to tagBuf[boundary-1] and start keeps only its bit offset: start 13 with
            // boundary 2 becomes boundary 1, tagBuf[0] = tagBuf[1] and start 5.
            _byteCount += (UInt32)(start / 8);
            boundary -= (start / 8);
            if ((start % 8) != 0)
              tagBuf[boundary-1] = tagBuf[start / 8];
            start %= 8;
          } else {
            // New style arrays and bit widths follow this record; with ignoreStyles they are read
            // but discarded. The ?? operator skips the bit counts when the arrays fail.
            String err = ReadStyleArrays(condReader, ignoreStyles) ?? ReadStyleBitCounts();
            if (err != null)
              return err;

            // The rest of the window, including the unused bits of its last byte, is counted and
            // dropped, so the next record starts on a fresh byte.
            _byteCount  += (UInt32)boundary;
            boundary     = 0;
            start        = 0;
          }
        } else {
          // Edge deltas are numBits wide, 2 more than the raw count in the flags.
          Int32   numBits = 2 + edgeFlags.RawEdgeBitCount;
          // it's an edge
          if (!edgeFlags.IsStraightEdge) {
            // A curve has four signed fields: the control delta from the pen, then the anchor
            // delta from the control point. Pen (10,10) with deltas (5,0) and (5,5) gives control
            // (15,10) and end (20,15).
            if (!tagReader.ReadBits(tagBuf, ref boundary, start + 4 * numBits))
              return SwfTagReader.StrShortDataL;

            Point   pOrigin = pos;
            Point   pControl = new Point(pos.X + BitStream.BitsToInt32(tagBuf, start, numBits), pos.Y + BitStream.BitsToInt32(tagBuf, start + numBits, numBits));

            pos.X         = pControl.X + BitStream.BitsToInt32(tagBuf, start += (2 * numBits), numBits);
            pos.Y         = pControl.Y + BitStream.BitsToInt32(tagBuf, start += numBits, numBits);
            // Together with the increments inside the calls above, start has now advanced by 4 *
            // numBits.
            start += numBits;

            edgeSink.AddCurve(curStyle, pOrigin, pControl, pos);
          } else {
            Point   pOrigin = pos;
            // This covers both flag bits and one delta; a general line asks for more bits below.
            if (!tagReader.ReadBits(tagBuf, ref boundary, start + 2 + numBits))
              return SwfTagReader.StrShortDataL;

            // A set first bit marks a line with both X and Y deltas. Otherwise a second bit of 0
            // moves only X and a bit of 1 moves only Y.
            if (BitStream.BitToBool(tagBuf, start++)) {
              if (!tagReader.ReadBits(tagBuf, ref boundary, start + 2 * numBits))
                return SwfTagReader.StrShortDataL;

              pos.X       +=  BitStream.BitsToInt32(tagBuf, start, numBits);
              pos.Y       +=  BitStream.BitsToInt32(tagBuf, start += numBits, numBits);
            } else if (!BitStream.BitToBool(tagBuf, start++)) {
              pos.X       +=  BitStream.BitsToInt32(tagBuf, start, numBits);
            } else {
              pos.Y       +=  BitStream.BitsToInt32(tagBuf, start, numBits);
            }
            // Skips the last delta; a two-delta line has used 1 + 2 * numBits bits, the others 2 +
            // numBits.
            start += numBits;
            edgeSink.AddLine(curStyle, pOrigin, pos);
          }

          // The same window compaction as after a style change record.
          _byteCount += (UInt32)(start / 8);
          boundary -= (start / 8);
          if ((start % 8) != 0)
            tagBuf[boundary-1] = tagBuf[start / 8];
          start %= 8;
        }
      }
      // Reached only through the end record; error returns leave the sink open.
      edgeSink.Close();
      // Counts the bytes of the end record still in the window, padding bits included.
      _byteCount += (UInt32)boundary;

      return null;
    }
  }
}
