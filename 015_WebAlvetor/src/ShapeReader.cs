/*
 * Decodes binary shape records into lists of styled paths. The ShapeReader struct wraps a record
 * store and lazily creates one of four format readers. Those readers differ in flag width (one
 * byte or indexed), colour size (3-byte RGB or 4-byte RGBA) and record layout (fixed-size batches
 * or variable segments). The store calls back into a reader to parse records, fill styles,
 * gradients and bitmap fills, and into a PathBuilder that merges connected edges into paths. Every
 * parse step returns null on success or an error string, and adds the bytes it consumed to a
 * shared offset passed by ref.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct ShapeReader : IDisposable
{
    /// <summary>
    /// Holds the stream, the read position and the parsing state. Every public accessor here
    /// delegates to it.
    /// </summary>
    private RecordStore<DefaultStyle, WeightedNode> store;
    /// <summary>
    /// Each reader is created on first request and then reused. ShapeReader is a struct, so a
    /// reader created through a copy is not seen by the original.
    /// </summary>
    private CompactShapeReaderFlagged compactFlagReader;
    private CompactShapeReader compactReader;
    private WideFlatShapeReader wideFlatReader;
    private WideShapeReader wideReader;

    public BinaryRecordReader GetStream()
    {
        return store.slo();
    }

    public void SetStream(BinaryRecordReader stream)
    {
        store.slp(stream);
    }

    public uint GetOffset()
    {
        return store.slq();
    }

    public void SetOffset(uint offset)
    {
        store.slr(offset);
    }

    public ShapeReaderBase GetCompactFlagReader()
    {
        if (compactFlagReader == null)
        {
            compactFlagReader = new CompactShapeReaderFlagged();
        }
        return compactFlagReader;
    }

    public ShapeReaderBase GetCompactReader()
    {
        if (compactReader == null)
        {
            compactReader = new CompactShapeReader();
        }
        return compactReader;
    }

    public ShapeReaderBase GetWideFlatReader()
    {
        if (wideFlatReader == null)
        {
            wideFlatReader = new WideFlatShapeReader();
        }
        return wideFlatReader;
    }

    public ShapeReaderBase GetWideReader()
    {
        if (wideReader == null)
        {
            wideReader = new WideShapeReader();
        }
        return wideReader;
    }

    public void Dispose()
    {
        store.Dispose();
    }

    public void Reset()
    {
        store.sls();
    }

    /// <summary>
    /// Runs the store's two checks in order; the ?? stops at the first error, so slu is skipped if
    /// slt fails. On success the caller's list is cleared, or allocated if null, so one list can be
    /// reused across calls. A new PathBuilder then appends the decoded paths into it.
    /// </summary>
    public string ReadPaths(ref List<Argument> paths, ShapeReaderBase reader)
    {
        string error = store.slt(reader) ?? store.slu();
        if (error != null)
        {
            return error;
        }
        if (paths == null)
        {
            paths = new List<Argument>();
        }
        else
        {
            paths.Clear();
        }
        return store.slw(new PathBuilder(paths), reader);
    }

    /// <summary>
    /// Like ReadPaths but without the slt step. It resets the store to DefaultStyle.Instance before
    /// building paths into the cleared or new list.
    /// </summary>
    public string ReadPathsFresh(ref List<Argument> paths, ShapeReaderBase reader)
    {
        string error = store.slu();
        if (error != null)
        {
            return error;
        }
        store.slv(DefaultStyle.Instance);
        if (paths == null)
        {
            paths = new List<Argument>();
        }
        else
        {
            paths.Clear();
        }
        return store.slw(new PathBuilder(paths), reader);
    }

    /// <summary>
    /// Reads count fixed-size records, each a 2-byte priority followed by one colour entry. It
    /// reads in batches through a shared buffer that grows when too small. A count of zero reads
    /// zero bytes and returns with an empty list.
    /// </summary>
    private static string ReadFixedRecords(BinaryRecordReader reader, ref List<WeightedNode> records, int count, ref uint offset, ShapeReaderBase format)
    {
        int capacity = Math.Min(2048, count);
        if (records == null)
        {
            records = new List<WeightedNode>(capacity);
        }
        else
        {
            records.Clear();
            if (records.Capacity < capacity)
            {
                records.Capacity = capacity;
            }
        }
        BinaryStreamReader source = reader.GetSource();
        byte[] buffer = reader.GetBuffer();
        int stride = 2 + format.GetRecordSize();
        // The batch is capped near 8 KB. With 3-byte colours, stride is 5 and batch is 8192/5 =
        // 1638, so size is 8190 bytes.
        int batch = Math.Min(8192 / stride, count);
        int size = stride * batch;
        if (buffer.Length < size)
        {
            reader.SetBuffer(buffer = new byte[size]);
        }
        while (true)
        {
            // A short read of any batch fails the whole call. Records already added stay in the
            // list.
            if (source.ReadBytes(buffer, 0, size) != size)
            {
                return StringTable.adwg(1990521466);
            }
            offset += (uint)size;
            for (int position = 0; position < size; position += stride)
            {
                var record = new StyleHolder();
                record.Priority = BinaryStreamReader.ReadUInt16(buffer, position);
                record.Style = format.ReadEntry(buffer, position + 2);
                records.Add(record);
            }
            if (count <= batch)
            {
                break;
            }
            count -= batch;
            // Only the last batch shrinks. For count 2000 at stride 5, the first pass reads 1638,
            // leaving 362, so batch and size become 362 and 1810. The second pass then satisfies
            // count <= batch and stops.
            if (count < batch)
            {
                batch = count;
                size = stride * batch;
            }
        }
        return null;
    }

    /// <summary>
    /// Reads count variable-length segments. Each starts with 4 bytes (a 2-byte priority and a
    /// 2-byte value passed to zwl), followed by optional parts chosen by that value. The offset
    /// grows by exactly the bytes read at each step.
    /// </summary>
    private static string ReadSegmentRecords(BinaryRecordReader reader, ref List<WeightedNode> records, int count, ref uint offset, ShapeReaderBase format)
    {
        int capacity = Math.Min(2048, count);
        if (records == null)
        {
            records = new List<WeightedNode>(capacity);
        }
        else
        {
            records.Clear();
            if (records.Capacity < capacity)
            {
                records.Capacity = capacity;
            }
        }
        BinaryStreamReader source = reader.GetSource();
        byte[] buffer = reader.GetBuffer();
        uint colorSize = (uint)format.GetRecordSize();
        for (int index = 0; index < count; index++)
        {
            if (source.ReadBytes(buffer, 0, 4) != 4)
            {
                return StringTable.adwg(1990521466);
            }
            offset += 4u;
            var segment = new PathSegment();
            segment.Priority = BinaryStreamReader.ReadUInt16(buffer, 0);
            segment.zwl.ahgf(BinaryStreamReader.ReadUInt16(buffer, 2));
            // When zwl.ahgo() is non-zero, no extra bytes are read and zwm is set to 3. Otherwise
            // a further ushort is read into zwm.aihz and 2 bytes are counted.
            if (segment.zwl.ahgo() != 0)
            {
                segment.zwm.aiik(3);
            }
            else
            {
                if (!source.TryReadUInt16(buffer, ref segment.zwm.aihz))
                {
                    return StringTable.adwg(1990521466);
                }
                offset += 2u;
            }
            // ahgm() chooses between a full fill-style record (kind byte plus body) and a bare
            // colour of GetRecordSize() bytes wrapped in a solid brush.
            if (segment.zwl.ahgm())
            {
                string error = ReadFillStyle(reader, ref segment.zwn, ref offset, format);
                if (error != null)
                {
                    return error;
                }
            }
            else
            {
                var solid = new SolidBrushItem();
                if (!format.TryReadColor(reader, ref solid.Brush))
                {
                    return StringTable.adwg(1990521466);
                }
                offset += colorSize;
                segment.zwn = solid;
            }
            records.Add(segment);
        }
        return null;
    }

    /// <summary>
    /// Reads count fill styles in sequence. Each one comes back through the same ref variable as a
    /// new object, so each list entry is distinct.
    /// </summary>
    private static string ReadStyles(BinaryRecordReader reader, ref List<DefaultStyle> styles, int count, ref uint offset, ShapeReaderBase format)
    {
        int capacity = Math.Min(2048, count);
        if (styles == null)
        {
            styles = new List<DefaultStyle>();
        }
        else
        {
            styles.Clear();
            if (styles.Capacity < capacity)
            {
                styles.Capacity = capacity;
            }
        }
        reader.GetSource();
        DefaultStyle style = null;
        for (uint index = 0u; index < (uint)count; index++)
        {
            string error = ReadFillStyle(reader, ref style, ref offset, format);
            if (error != null)
            {
                return error;
            }
            styles.Add(style);
        }
        return null;
    }

    /// <summary>
    /// A one-byte fill kind selects the body that follows. On any error the ref style is left as it
    /// was. An unrecognised kind returns a different error string from a truncated read.
    /// </summary>
    private static string ReadFillStyle(BinaryRecordReader reader, ref DefaultStyle style, ref uint offset, ShapeReaderBase format)
    {
        byte kind = 0;
        if (!reader.TryReadByte(ref kind))
        {
            return StringTable.adwg(1990521466);
        }
        offset += 1u;
        string error;
        switch ((FillType)kind)
        {
            case FillType.Solid:
                var solid = new SolidBrushItem();
                if (!format.TryReadColor(reader, ref solid.Brush))
                {
                    return StringTable.adwg(1990521466);
                }
                offset += (uint)format.GetRecordSize();
                style = solid;
                break;
            case FillType.LinearGradient:
                var linear = new LinearGradientFill();
                error = ReadGradient(reader, linear, ref offset, format);
                if (error != null)
                {
                    return error;
                }
                style = linear;
                break;
            case FillType.RadialGradient:
                var radial = new RadialGradientFill();
                error = ReadGradient(reader, radial, ref offset, format);
                if (error != null)
                {
                    return error;
                }
                style = radial;
                break;
            case FillType.FocalGradient:
                var focal = new FocalGradientFill();
                error = ReadGradient(reader, focal, ref offset, format);
                if (error != null)
                {
                    return error;
                }
                // Focal gradients carry one extra 2-byte signed value after the shared gradient
                // body. It is converted through FocalPoint.ssz().
                var focalPoint = default(FocalPoint);
                if (!reader.TryReadShort(ref focalPoint.ssr))
                {
                    return StringTable.adwg(1990521466);
                }
                focal.vji = focalPoint.ssz();
                offset += 2u;
                style = focal;
                break;
            case FillType.AntiAliasedBitmapTile:
                var antiAliasedTile = new TileTypeSetting();
                error = ReadBitmapFill(reader, antiAliasedTile, ref offset);
                if (error != null)
                {
                    return error;
                }
                style = antiAliasedTile;
                break;
            case FillType.AntiAliasedBitmap:
                var antiAliased = new AntiAliasedBitmapFill();
                error = ReadBitmapFill(reader, antiAliased, ref offset);
                if (error != null)
                {
                    return error;
                }
                style = antiAliased;
                break;
            case FillType.AliasedBitmapTile:
                var aliasedTile = new AliasedTileFill();
                error = ReadBitmapFill(reader, aliasedTile, ref offset);
                if (error != null)
                {
                    return error;
                }
                style = aliasedTile;
                break;
            case FillType.AliasedBitmap:
                var aliased = new AliasedBitmapFill();
                error = ReadBitmapFill(reader, aliased, ref offset);
                if (error != null)
                {
                    return error;
                }
                style = aliased;
                break;
            default:
                return StringTable.adwg(1990521517);
        }
        return null;
    }

    /// <summary>
    /// Layout: a transform read by TryReadCurve, which advances offset itself; one byte passed to
    /// aebb; then aebb.ujh() stops. Each stop is a 1-byte value followed by one colour entry. A
    /// stop count of zero leaves aebc null rather than an empty array.
    /// </summary>
    private static string ReadGradient(BinaryRecordReader reader, GradientFillTarget target, ref uint offset, ShapeReaderBase format)
    {
        var transform = default(AffineTransform);
        if (!reader.TryReadCurve(ref transform, ref offset))
        {
            return StringTable.adwg(1990521466);
        }
        target.aeba = transform;
        BinaryStreamReader source = reader.GetSource();
        byte[] buffer = reader.GetBuffer();
        if (source.ReadBytes(buffer, 0, 1) != 1)
        {
            return StringTable.adwg(1990521466);
        }
        offset += 1u;
        target.aebb.ujg(buffer[0]);
        uint count = target.aebb.ujh();
        if (count <= 0u)
        {
            target.aebc = null;
        }
        else
        {
            // For 3 stops with 4-byte RGBA colours, stride is 5, so 15 bytes are read in one call.
            // The stop at index 1 is read from buffer[5], with its colour at buffer[6].
            int stride = 1 + format.GetRecordSize();
            int size = stride * (int)count;
            if (buffer.Length < size)
            {
                reader.SetBuffer(buffer = new byte[size]);
            }
            if (source.ReadBytes(buffer, 0, size) != size)
            {
                return StringTable.adwg(1990521466);
            }
            offset += (uint)size;
            var stops = new ItemMeasure[(int)count];
            int position = 0;
            for (uint index = 0u; index < count; index++, position += stride)
            {
                stops[index].akle = buffer[position];
                stops[index].Bounds = format.ReadEntry(buffer, position + 1);
            }
            target.aebc = stops;
        }
        return null;
    }

    /// <summary>
    /// A 2-byte id is resolved through the reader's type resolver. The result is null if it is not
    /// a BitmapSource, and that is not treated as an error. A transform follows, read into
    /// ThemeDefinition.
    /// </summary>
    private static string ReadBitmapFill(BinaryRecordReader reader, StyledBase fill, ref uint offset)
    {
        ushort id = 0;
        if (!reader.TryReadUShort(ref id))
        {
            return StringTable.adwg(1990521466);
        }
        offset += 2u;
        fill.StyleDefinition = reader.GetTypeResolver().Invoke(id) as BitmapSource;
        if (!reader.TryReadCurve(ref fill.ThemeDefinition, ref offset))
        {
            return StringTable.adwg(1990521466);
        }
        return null;
    }

    /// <summary>
    /// Indexed flags, 3-byte RGB colours and fixed-size record batches.
    /// </summary>
    private sealed class CompactShapeReader : ShapeReaderBase
    {
        public override bool ReadFlag(BinaryRecordReader reader, ref ushort value, ref uint offset)
        {
            return reader.TryReadIndexed(ref value, ref offset);
        }

        public override string ReadRecords(BinaryRecordReader reader, ref List<WeightedNode> records, int count, ref uint offset)
        {
            return ShapeReader.ReadFixedRecords(reader, ref records, count, ref offset, this);
        }

        public override int GetRecordSize()
        {
            return 3;
        }

        public override ColorValue2 ReadEntry(byte[] buffer, int index)
        {
            return BinaryRecordReader.ReadRgb(buffer, index);
        }

        public override bool TryReadColor(BinaryRecordReader reader, ref ColorValue2 color)
        {
            return reader.TryReadRgb(ref color);
        }
    }

    /// <summary>
    /// Indexed flags, 4-byte RGBA colours and variable-length segment records. It is the only
    /// format that reads segments.
    /// </summary>
    private sealed class WideShapeReader : ShapeReaderBase
    {
        public override bool ReadFlag(BinaryRecordReader reader, ref ushort value, ref uint offset)
        {
            return reader.TryReadIndexed(ref value, ref offset);
        }

        public override string ReadRecords(BinaryRecordReader reader, ref List<WeightedNode> records, int count, ref uint offset)
        {
            return ShapeReader.ReadSegmentRecords(reader, ref records, count, ref offset, this);
        }

        public override int GetRecordSize()
        {
            return 4;
        }

        public override ColorValue2 ReadEntry(byte[] buffer, int index)
        {
            return BinaryRecordReader.ReadRgba(buffer, index);
        }

        public override bool TryReadColor(BinaryRecordReader reader, ref ColorValue2 color)
        {
            return reader.TryReadRgba(ref color);
        }
    }

    /// <summary>
    /// The same as CompactShapeReader except that the flag is a single byte widened to ushort, so
    /// exactly 1 is added to offset.
    /// </summary>
    private sealed class CompactShapeReaderFlagged : ShapeReaderBase
    {
        public override bool ReadFlag(BinaryRecordReader reader, ref ushort value, ref uint offset)
        {
            if (!reader.TryReadByteAsUShort(ref value))
            {
                return false;
            }
            offset += 1u;
            return true;
        }

        public override string ReadRecords(BinaryRecordReader reader, ref List<WeightedNode> records, int count, ref uint offset)
        {
            return ShapeReader.ReadFixedRecords(reader, ref records, count, ref offset, this);
        }

        public override int GetRecordSize()
        {
            return 3;
        }

        public override ColorValue2 ReadEntry(byte[] buffer, int index)
        {
            return BinaryRecordReader.ReadRgb(buffer, index);
        }

        public override bool TryReadColor(BinaryRecordReader reader, ref ColorValue2 color)
        {
            return reader.TryReadRgb(ref color);
        }
    }

    /// <summary>
    /// Per-format hooks the store calls while parsing. GetRecordSize is the colour width in bytes,
    /// and ReadEntry and TryReadColor must agree with it because the batch readers compute strides
    /// from it.
    /// </summary>
    internal abstract class ShapeReaderBase : RecordStore<DefaultStyle, WeightedNode>.azl
    {
        public abstract bool ReadFlag(BinaryRecordReader reader, ref ushort value, ref uint offset);

        public abstract string ReadRecords(BinaryRecordReader reader, ref List<WeightedNode> records, int count, ref uint offset);

        public abstract int GetRecordSize();

        public abstract ColorValue2 ReadEntry(byte[] buffer, int index);

        public abstract bool TryReadColor(BinaryRecordReader reader, ref ColorValue2 color);

        protected ShapeReaderBase()
        {
        }

        public string ReadStyleList(BinaryRecordReader reader, ref List<DefaultStyle> styles, int count, ref uint offset)
        {
            return ShapeReader.ReadStyles(reader, ref styles, count, ref offset, this);
        }
    }

    /// <summary>
    /// Indexed flags, 4-byte RGBA colours and fixed-size record batches.
    /// </summary>
    private sealed class WideFlatShapeReader : ShapeReaderBase
    {
        public override bool ReadFlag(BinaryRecordReader reader, ref ushort value, ref uint offset)
        {
            return reader.TryReadIndexed(ref value, ref offset);
        }

        public override string ReadRecords(BinaryRecordReader reader, ref List<WeightedNode> records, int count, ref uint offset)
        {
            return ShapeReader.ReadFixedRecords(reader, ref records, count, ref offset, this);
        }

        public override int GetRecordSize()
        {
            return 4;
        }

        public override ColorValue2 ReadEntry(byte[] buffer, int index)
        {
            return BinaryRecordReader.ReadRgba(buffer, index);
        }

        public override bool TryReadColor(BinaryRecordReader reader, ref ColorValue2 color)
        {
            return reader.TryReadRgba(ref color);
        }
    }

    /// <summary>
    /// Receives edges from the store and joins consecutive ones into paths. A path continues while
    /// each edge starts where the last ended and the style still matches.
    /// </summary>
    private sealed class PathBuilder : RecordStore<DefaultStyle, WeightedNode>.azm
    {
        private List<Argument> paths;
        private Argument current;
        private IntPair lastPoint;
        private StyleSet<DefaultStyle, WeightedNode> currentStyle;
        private bool styleChanged;

        public PathBuilder(List<Argument> paths)
        {
            this.paths = paths;
        }

        /// <summary>
        /// Flushes the open path, if any. Without this final call, the last path is never added to
        /// the list.
        /// </summary>
        public void FinishPath()
        {
            if (current == null)
            {
                return;
            }
            current.aizd.TrimExcess();
            paths.Add(current);
            current = null;
        }

        /// <summary>
        /// Never asks the store to stop early.
        /// </summary>
        public bool IsDone()
        {
            return false;
        }

        /// <summary>
        /// Style and record events only mark the style as possibly changed. The next StartPath
        /// compares references to decide whether a new path is really needed.
        /// </summary>
        public void OnFillStyleSet(DefaultStyle style)
        {
            styleChanged = true;
        }

        public void OnLineStyleSet(DefaultStyle style)
        {
            styleChanged = true;
        }

        public void OnRecord(WeightedNode record)
        {
            styleChanged = true;
        }

        public void AddCurve(StyleSet<DefaultStyle, WeightedNode> style, IntPair start, IntPair control, IntPair end)
        {
            StartPath(style, start);
            var curve = new Argument.dgk();
            curve.aize = control;
            curve.aizf = lastPoint = end;
            current.aizd.Add(curve);
        }

        public void AddLine(StyleSet<DefaultStyle, WeightedNode> style, IntPair start, IntPair end)
        {
            StartPath(style, start);
            var line = new Argument.dgl();
            line.aizf = lastPoint = end;
            current.aizd.Add(line);
        }

        /// <summary>
        /// Extends the open path when the edge starts at lastPoint and the style is unchanged.
        /// Otherwise it closes the open path and starts a new one at start. For example,
        /// (0,0)→(10,0) then (10,0)→(10,10) share a path, but a following edge from (20,20) opens a
        /// new one.
        /// </summary>
        private void StartPath(StyleSet<DefaultStyle, WeightedNode> style, IntPair start)
        {
            if (current != null)
            {
                if (start == lastPoint)
                {
                    // && binds tighter than ||, so the path is kept if no style event occurred, or
                    // if all three style references are the same.
                    if (!styleChanged
                        || ReferenceEquals(style.Primary, currentStyle.Primary)
                        && ReferenceEquals(style.Secondary, currentStyle.Secondary)
                        && ReferenceEquals(style.Tag, currentStyle.Tag))
                    {
                        return;
                    }
                }
                current.aizd.TrimExcess();
                paths.Add(current);
            }
            current = new Argument();
            current.aizd = new List<Argument.dgm>();
            current.aizc = start;
            current.aizb = currentStyle = style;
            styleChanged = false;
        }
    }
}
