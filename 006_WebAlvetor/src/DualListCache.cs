/*
 * Decodes a bit-packed stream of shape records, holding a RecordParser, a byte position and two
 * style lists that records refer to by index. ReadLists pulls a count and then a list of each type
 * through an IListReader. ReadFlags then reads the bit widths used for indices into those lists.
 * ReadPaths walks the records and turns style changes and edges into calls on an IPathSink. The
 * lists and widths are shared state: ReadPaths relies on them being loaded first and replaces them
 * in place when a record carries new styles.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct DualListCache<TFirst, TSecond> : IDisposable where TFirst : class where TSecond : class {
  /// <summary>
  /// fillBits and lineBits are the widths, in bits, of fill and line style indices read by
  /// ReadPaths; both come from one byte in ReadFlags, so each ranges from 0 to 15.
  /// </summary>
  RecordParser parser; uint position; List<TFirst> firstList; List<TSecond> secondList; Int32 fillBits; Int32 lineBits;
  public RecordParser GetStream() => parser;
  public void SetStream(RecordParser value) { parser = value; }
  public uint GetPosition() => position;
  public void SetPosition(uint value) { position = value; }
  /// <summary>
  /// Either list may be null here and is then skipped; existing lists are cleared, shrunk to zero
  /// capacity and dropped.
  /// </summary>
  public void Dispose() { if (firstList != null) { firstList.Clear(); firstList.Capacity = 0; firstList = null; } if (secondList != null) { secondList.Clear(); secondList.Capacity = 0; secondList = null; } }
  /// <summary>
  /// Unlike Dispose, this keeps the list objects and their capacity for reuse, and leaves the
  /// parser and both widths as they are.
  /// </summary>
  public void Reset() { position = 0; firstList?.Clear(); secondList?.Clear(); }
  public String ReadLists(IListReader reader) => ReadLists(reader, false);
  /// <summary>
  /// Returns null on success or an error string. With skip set, lists are still read so that the
  /// parser and position move past them, but into a throwaway list, leaving firstList and
  /// secondList untouched.
  /// </summary>
  String ReadLists(IListReader reader, Boolean skip) { UInt16 firstCount = 0;
    // A failed count read returns the same error string used for every short read in this type.
    if (!reader.ReadCount(parser, ref firstCount, ref position)) return ManifestStrings.ResolveString(-42048684);
    // A zero count reads nothing and leaves an empty list, allocating one if needed.
    if (firstCount <= 0) { if (!skip) { if (firstList == null) { firstList = new List<TFirst>(); } else { firstList.Clear(); } } }
    else { String error;
      // ReadFirstList gets the field by ref, so it may fill the existing list or replace it.
      if (!skip) { error = reader.ReadFirstList(parser, ref firstList, firstCount, ref position); }
      else { List<TFirst> discarded = null; error = reader.ReadFirstList(parser, ref discarded, firstCount, ref position); }
      // An error in the first list stops before the second count is read.
      if (error != null) { return error; } }
    UInt16 secondCount = 0;
    if (!reader.ReadCount(parser, ref secondCount, ref position)) return ManifestStrings.ResolveString(-42048684);
    if (secondCount <= 0) { if (!skip) { if (secondList == null) { secondList = new List<TSecond>(); } else { secondList.Clear(); } } }
    else { String error;
      if (!skip) { error = reader.ReadSecondList(parser, ref secondList, secondCount, ref position); }
      else { List<TSecond> discarded = null; error = reader.ReadSecondList(parser, ref discarded, secondCount, ref position); }
      if (error != null) { return error; } }
    return null; }
  public String ReadFlags() { Byte bits = 0;
    if (!parser.ReadByte(ref bits)) return ManifestStrings.ResolveString(-42048684);
    // The byte counts toward position; the high nibble is the fill index width and the low nibble
    // the line width, so 0x35 gives fillBits 3 and lineBits 5.
    position++; fillBits = bits >> 4; lineBits = bits & 0xF; return null; }
  /// <summary>
  /// Leaves firstList holding exactly item at index 0, reusing any existing list, so a fill index
  /// of 1 resolves to it.
  /// </summary>
  public void SetFirstItem(TFirst item) { if (firstList == null) { firstList = new List<TFirst>(1); firstList.Add(item); } else if (firstList.Count > 1) { firstList.Clear(); firstList.Add(item); } else if (firstList.Count == 1) { firstList[0] = item; } else { if (firstList.Capacity < 1) { firstList.Capacity = 1; } firstList.Add(item); }
    // The second list is emptied, so every line index then resolves to null.
    if (secondList == null) { secondList = new List<TSecond>(); } else { secondList.Clear(); } }
  public String ReadPaths(IPathSink sink, IListReader reader) {
    BitStreamReader bitReader = parser.GetReader();
    Byte[] buffer = parser.GetBytes();
    // When the sink asks to skip fills, style indices are still consumed to keep the bit cursor in
    // step, but no lookups or sink calls are made and new lists are read without being kept.
    Boolean skipStyles = sink.ShouldSkipFill();
    Int32 bit = 0; Int32 available = 0;
    // pen is the running point that every edge delta is added to; current holds the last style of
    // each kind sent to the sink.
    IntPair pen = default(IntPair);
    Triple<TFirst, TSecond> current = default(Triple<TFirst, TSecond>);
    // bit is the read offset in buffer and available a byte count kept with AlignToByte. Before
    // each read, AlignToByte is asked to cover the offset the read ends at, and a false result
    // returns the error string.
    ShapeRecordFlags flags = default(ShapeRecordFlags);
    while (true) { if (!bitReader.AlignToByte(buffer, ref available, bit + 6)) return ManifestStrings.ResolveString(-42048684);
      // A six-bit header of zero ends the records, and sink.Finish runs below.
      flags.SetByte((Byte)BitStreamReader.GetUnsignedBits(buffer, bit, 6)); if (flags.GetByte() == 0) break;
      // For a non-edge record, end adds one index width for each style present, so a single
      // alignment covers all of them together with any move.
      bit += 6; if (!flags.IsEdge2()) { Int32 end = bit;
        if (flags.HasFillStyle02()) { end += fillBits; }
        if (flags.HasFillStyle12()) { end += fillBits; }
        if (flags.HasLineStyle2()) { end += lineBits; }
        if (!flags.HasMoveTo2()) { if (!bitReader.AlignToByte(buffer, ref available, end)) return ManifestStrings.ResolveString(-42048684);
        }
        else { if (!bitReader.AlignToByte(buffer, ref available, end + 5)) return ManifestStrings.ResolveString(-42048684);
          // A five-bit field gives the width of both move coordinates, from 0 to 31; a second
          // alignment then covers both values.
          Int32 moveBits = (Int32)BitStreamReader.GetUnsignedBits(buffer, bit, 5); bit += 5;
          if (!bitReader.AlignToByte(buffer, ref available, end + 5 + 2 * moveBits)) return ManifestStrings.ResolveString(-42048684);
          // Move coordinates replace pen instead of adding to it.
          pen.First = BitStreamReader.GetSignedBits(buffer, bit, moveBits); bit += moveBits;
          pen.Second = BitStreamReader.GetSignedBits(buffer, bit, moveBits); bit += moveBits; }
        if (flags.HasFillStyle02()) { Int32 index = (Int32)BitStreamReader.GetUnsignedBits(buffer, bit, fillBits); bit += fillBits;
          if (!skipStyles) { TFirst style = default(TFirst);
            // Indices are one-based, and 0 or anything past the list end gives null; index 2, for
            // example, picks firstList[1].
            if (index > 0 && index <= firstList.Count)
              style = firstList[index - 1];
            // The sink hears only changes, compared by reference, so repeating the current style
            // costs no call.
            if (!ReferenceEquals(style, current.First)) {
              sink.ApplyFirstPaint(style);
              current.First = style; } } }
        if (flags.HasFillStyle12()) { Int32 index = (Int32)BitStreamReader.GetUnsignedBits(buffer, bit, fillBits); bit += fillBits;
          if (!skipStyles) { TFirst style = default(TFirst);
            if (index > 0 && index <= firstList.Count)
              style = firstList[index - 1];
            if (!ReferenceEquals(style, current.Second)) {
              sink.ApplySecondPaint(style);
              current.Second = style; } } }
        if (flags.HasLineStyle2()) { Int32 index = (Int32)BitStreamReader.GetUnsignedBits(buffer, bit, lineBits); bit += lineBits;
          if (!skipStyles) { TSecond style = default(TSecond);
            if (index > 0 && index <= secondList.Count)
              style = secondList[index - 1];
            if (!ReferenceEquals(style, current.Third)) {
              sink.ApplyStroke(style);
              current.Third = style; } } }
        // Whole bytes read are added to position and removed from available; the byte that still
        // has unread bits is copied to index available - 1, and bit keeps only the offset inside
        // it.
        if (!flags.HasNewStyles2()) { position += (uint)(bit / 8); available -= bit / 8;
          if (bit % 8 != 0) { buffer[available - 1] = buffer[bit / 8]; }
          bit %= 8; }
        else { String error; if ((error = ReadLists(reader, skipStyles) ?? ReadFlags()) != null)
            return error;
          // New lists and flags were read through the parser, so the bytes still buffered count as
          // consumed and the bit cursor restarts at zero.
          position += (uint)available;
          available = 0;
          bit = 0; } }
      else { Int32 deltaBits = 2 + flags.GetEdgeBitCount();
        // When HasNewStylesBit is false the edge is a curve with four deltas: the control point is
        // relative to pen and the end is relative to the control point.
        if (!flags.HasNewStylesBit()) { if (!bitReader.AlignToByte(buffer, ref available, bit + 4 * deltaBits)) return ManifestStrings.ResolveString(-42048684);
          IntPair start = pen;
          IntPair control = new IntPair(pen.First + BitStreamReader.GetSignedBits(buffer, bit, deltaBits), pen.Second + BitStreamReader.GetSignedBits(buffer, bit + deltaBits, deltaBits));
          bit += 2 * deltaBits;
          pen.First = control.First + BitStreamReader.GetSignedBits(buffer, bit, deltaBits); bit += deltaBits;
          pen.Second = control.Second + BitStreamReader.GetSignedBits(buffer, bit, deltaBits); bit += deltaBits;
          // The curve's end is now the pen.
          sink.AddCurve(current, start, control, pen); }
        else { if (!bitReader.AlignToByte(buffer, ref available, bit + 2 + deltaBits))
          return ManifestStrings.ResolveString(-42048684);
          // For a line, a set first bit means both deltas follow; otherwise a second bit picks the
          // axis, clear for First and set for Second.
          IntPair start = pen;
          if (BitStreamReader.GetBit(buffer, bit++))
            { if (!bitReader.AlignToByte(buffer, ref available, bit + 2 * deltaBits))
              return ManifestStrings.ResolveString(-42048684);
              pen.First += BitStreamReader.GetSignedBits(buffer, bit, deltaBits); bit += deltaBits;
              pen.Second += BitStreamReader.GetSignedBits(buffer, bit, deltaBits); }
          else if (!BitStreamReader.GetBit(buffer, bit++))
            pen.First += BitStreamReader.GetSignedBits(buffer, bit, deltaBits);
          else pen.Second += BitStreamReader.GetSignedBits(buffer, bit, deltaBits);
          // Completes the last delta in all three cases; the two-delta branch leaves its second
          // step to here.
          bit += deltaBits;
          sink.AddLine(current, start, pen); }
        // The same byte carry as for non-edge records.
        position += (uint)(bit / 8); available -= bit / 8;
        if (bit % 8 != 0) { buffer[available - 1] = buffer[bit / 8]; }
        bit %= 8; }
    }
    // Bytes still buffered at the end count as consumed, and null signals success.
    sink.Finish(); position += (uint)available; return null; }
  /// <summary>
  /// ReadCount returns false on failure; the list readers return null on success or an error
  /// string, and each receives position by ref.
  /// </summary>
  internal interface IListReader {
    Boolean ReadCount(RecordParser parser, ref UInt16 count, ref UInt32 position);
    String ReadSecondList(RecordParser parser, ref List<TSecond> list, Int32 count, ref UInt32 position);
    String ReadFirstList(RecordParser parser, ref List<TFirst> list, Int32 count, ref UInt32 position);
  }
  /// <summary>
  /// Style calls come before the edges they apply to, and each edge also carries the current
  /// styles.
  /// </summary>
  internal interface IPathSink {
    void Finish();
    Boolean ShouldSkipFill();
    void ApplyFirstPaint(TFirst style);
    void ApplySecondPaint(TFirst style);
    void ApplyStroke(TSecond style);
    void AddCurve(Triple<TFirst, TSecond> styles, IntPair start, IntPair control, IntPair end);
    void AddLine(Triple<TFirst, TSecond> styles, IntPair start, IntPair end);
  }
}
