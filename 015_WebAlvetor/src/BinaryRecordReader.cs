/*
 * Parses a binary stream of tagged records into operand objects. ReadRecord reads each record
 * header, dispatches on its kind to a static reader, and then compares the bytes actually consumed
 * with the declared length, skipping any remainder. All the per-kind readers share one scratch
 * byte array and a set of TryRead helpers that decode numbers, packed bit fields, colors, strings
 * and arrays through the BinaryStreamReader held in source. References between records go through
 * the TypeResolver delegate, nested sprite bodies through the ContentReader delegate, and shape
 * and morph geometry through the owned ShapeReader and RangeTracker, which are reset after each
 * use. The version byte switches action-header widths and string encodings; it defaults to 0, so
 * SetVersion must be called before any record is parsed.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Record readers return null on success and write the parsed object through a ref parameter; on
/// failure they return a message string. The code returns StringTable.Get(1990521466) when the
/// stream runs short and StringTable.Get(1990521517) when counts, sizes or offsets contradict each
/// other. After a failure the stream is left wherever the failing read stopped, so the caller
/// cannot assume it sits at a record boundary.
/// </summary>
internal sealed class BinaryRecordReader : IDisposable
{
    /// <summary>
    /// Looks up the object a record refers to by its 16-bit id. Callers cast the result with as, so
    /// an unknown id, or an id of another type, yields null rather than an error.
    /// </summary>
    internal delegate ShortOperandBase TypeResolver(ushort id);
    /// <summary>
    /// Reads the body of a nested sprite into an OperandContext. ReadSprite passes the frame count
    /// by reference and the number of bytes left in the record after its 4-byte header.
    /// </summary>
    internal delegate string ContentReader(ref OperandContext context, ref int count, uint length);
    internal delegate void WarningCallback(string message, GoToAction action);

    /// <summary>
    /// Stream wrapper behind every read helper. Dispose disposes the stream it wraps and detaches
    /// it.
    /// </summary>
    private BinaryStreamReader source;

    /// <summary>
    /// Shared scratch array for all fixed-size reads. It starts at 80 bytes, which fits the
    /// 20-float color matrix read by TryReadHeaderBlock, and the batch and filter readers only ever
    /// replace it with a larger array. Values must be copied out before the next read. Any local
    /// alias must be refreshed after a call that can replace the array, as ReadButton2 does around
    /// Advance.
    /// </summary>
    private byte[] buffer;

    /// <summary>
    /// Reusable char array for string decoding. The string helpers create it on first use and grow
    /// it to whatever count the decoder reports it needs.
    /// </summary>
    private char[] charBuffer;

    /// <summary>
    /// Below 6, clip-action flags are 16 bits wide and strings use the encoding field; from 6
    /// upward, flags are 32 bits and strings are decoded as UTF-8. It stays 0 until SetVersion is
    /// called.
    /// </summary>
    private byte version;

    /// <summary>
    /// Consulted only while version is below 6; at 6 and above, TryReadFixedString and
    /// TryReadPrefixedString use UTF-8 instead.
    /// </summary>
    private Encoding encoding;

    /// <summary>
    /// Attached to buttons, edit-text fields and sprites as they are read. ReadJpeg also takes the
    /// JPEG tables from its document, so this must be set before such records are parsed.
    /// </summary>
    private ImageSource imageSource;

    /// <summary>
    /// Must be set before any record that refers to another object by id, since readers invoke it
    /// without a null check.
    /// </summary>
    private TypeResolver typeResolver;

    /// <summary>
    /// Invoked only by ReadSprite, which calls it without a null check.
    /// </summary>
    private ContentReader contentReader;

    private WarningCallback warningCallback;

    /// <summary>
    /// Path decoder used for shapes and font glyphs. It keeps state between reads, which is why
    /// every ReadPaths and ReadPathsFresh call here is followed by Reset in a finally block.
    /// </summary>
    private ShapeReader shapeReader;

    /// <summary>
    /// Segment decoder for the two morph-shape records. It is reset in a finally block after each
    /// ReadSegments call.
    /// </summary>
    private RangeTracker rangeTracker;

    public BinaryRecordReader(BinaryStreamReader stream)
    {
        source = stream;
        // 80 bytes is the largest fixed read the helpers make into this array without first
        // checking its size (TryReadHeaderBlock).
        buffer = new byte[80];
        shapeReader = new ShapeReader();
        // The helper keeps a back-reference so it can pull bytes through this reader and its
        // scratch buffer.
        shapeReader.SetStream(this);
        rangeTracker = new RangeTracker();
        rangeTracker.SetReader(this);
    }

    /// <summary>
    /// Reads a list of clip-event handlers and groups them by event bit into state.segments. The
    /// header gives the event flags for the whole list, followed by the flags of the first handler.
    /// Each handler then gives its byte size, an optional one-byte key, its actions, and the flags
    /// of the following handler; flags of zero end the list. Before version 6 the flag fields are
    /// 16 bits, otherwise 32.
    /// </summary>
    private string ReadClipActions(ref ScanState state)
    {
        int bit;
        uint flags;

        if (version < 6)
        {
            // Version-below-6 header: two leading bytes are passed over, the all-events flags sit
            // at offset 2 and the first handler's flags at offset 4.
            if (source.ReadBytes(buffer, 0, 6) != 6)
                return StringTable.Get(1990521466);
            state.context.SetEventFlags(BinaryStreamReader.ReadUInt16(buffer, 2));
            flags = BinaryStreamReader.ReadUInt16(buffer, 4);
        }
        else
        {
            // Same layout with 32-bit fields: all-events flags at offset 2, first handler's flags
            // at offset 6.
            if (source.ReadBytes(buffer, 0, 10) != 10)
                return StringTable.Get(1990521466);
            state.context.SetEventFlagsWide(BinaryStreamReader.ReadUInt32(buffer, 2));
            flags = BinaryStreamReader.ReadUInt32(buffer, 6);
        }
        // One list per event bit 0 to 18. Bits that no handler uses keep a null list, so consumers
        // must null-check; the array is assigned even when there are no handlers.
        var lists = new List<CallSiteInfo>[19];

        if (flags != 0)
        {
            var actionReader = new ActionReader(this);
            do
            {
                CallSiteInfo entry;
                uint size = 0;
                // The size counts the handler bytes that follow it: the optional key byte plus the
                // actions. The ActionReader offset is started at 0 or 1 so that it measures the
                // same span.
                if (!TryReadUInt(ref size))
                    return StringTable.Get(1990521466);

                entry = new CallSiteInfo();
                // Bit 17 (131072) marks a handler with a one-byte key before its actions. Reading
                // that key moves the action reader's starting offset to 1.
                if ((flags & 131072u) == 0)
                    actionReader.SetCurrentOffset(0u);
                else
                {
                    if (source.ReadBytes(buffer, 0, 1) != 1)
                        return StringTable.Get(1990521466);
                    entry.binder = (BindingInfo)buffer[0];
                    actionReader.SetCurrentOffset(1u);
                }
                string error = actionReader.ReadActions(ref entry.binders);
                if (error != null)
                    return error;
                // If the actions end before size bytes, the gap is skipped so the next flags field
                // is read in the right place; ending past size means the lengths disagree, and
                // parsing stops. Example: size 20 with actions ending at offset 17 advances 3
                // bytes.
                if (actionReader.GetCurrentOffset() != size)
                {
                    if (actionReader.GetCurrentOffset() > size)
                        return StringTable.Get(1990521517);
                    if (!source.Advance(ref buffer, size - actionReader.GetCurrentOffset()))
                        return StringTable.Get(1990521466);
                }
                entry.binders.TrimExcess();
                // The same entry object is shared by every list whose bit is set. Flags 0x00000005
                // put it in lists[0] and lists[2], and a keyed handler (bit 17) also lands in
                // lists[17]. Bits 19 and above do not place the entry in any list.
                for (bit = 0; bit < 19; bit++)
                {
                    if (((int)flags & 1 << bit) != 0)
                    {
                        if (lists[bit] == null)
                            lists[bit] = new List<CallSiteInfo>(1);
                        lists[bit].Add(entry);
                    }
                }

                // The next handler's flags, whose width again depends on the version; zero ends
                // the loop.
                if (version < 6)
                {
                    if (source.ReadBytes(buffer, 0, 2) != 2)
                        return StringTable.Get(1990521466);
                    flags = BinaryStreamReader.ReadUInt16(buffer, 0);
                }
                else if (!TryReadUInt(ref flags))
                    return StringTable.Get(1990521466);
            } while (flags != 0);

            for (int index = 0; index < 19; index++)
            {
                if (lists[index] != null)
                    lists[index].TrimExcess();
            }
        }
        state.segments = lists;
        return null;
    }

    /// <summary>
    /// The record body is one action list. Any bytes after the actions are skipped afterwards by
    /// ReadRecord, using the declared length.
    /// </summary>
    private static string ReadDoAction(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var actionReader = new ActionReader(reader);
        var block = new ActionBlock();
        string error = actionReader.ReadActions(ref block.Actions);
        if (error != null)
            return error;
        block.Actions.TrimExcess();
        result = block;
        return null;
    }

    /// <summary>
    /// Reads a 16-bit sprite id and then actions. The id is resolved and cast to NullOperator, the
    /// type ReadSprite produces, so a missing or non-sprite id leaves Sprite null instead of
    /// failing.
    /// </summary>
    private static string ReadInitAction(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        ushort id = 0;
        if (!reader.TryReadUShort(ref id))
            return StringTable.Get(1990521466);

        var block = new InitActionBlock();
        block.Sprite = reader.typeResolver(id) as NullOperator;
        var actionReader = new ActionReader(reader);
        string error = actionReader.ReadActions(ref block.Actions);
        if (error != null)
            return error;
        block.Actions.TrimExcess();
        result = block;
        return null;
    }

    /// <summary>
    /// Layout: a 16-bit code, then character records each introduced by a nonzero flag byte, then a
    /// zero flag byte, then actions. The first flag byte is read together with the code, so the
    /// 3-byte read covers both.
    /// </summary>
    private static string ReadButton(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var stream = reader.source;
        var data = reader.buffer;
        if (stream.ReadBytes(data, 0, 3) != 3)
            return StringTable.Get(1990521466);

        var button = new ButtonDefinition();
        button.Code = BinaryStreamReader.ReadUInt16(data, 0);
        var records = new List<ElementRecord>();
        // A zero first flag byte means there are no records; Records is still assigned an empty
        // list.
        if (data[2] != 0)
        {
            byte flags = data[2];
            do
            {
                var record = new ElementRecord();
                record.Parent.SetBits(flags);
                // Each record holds a character id and an order (4 bytes) followed by a matrix.
                // The flag byte after the matrix belongs to the next record, and zero ends the
                // list.
                if (stream.ReadBytes(data, 0, 4) != 4)
                    return StringTable.Get(1990521466);
                record.Element = reader.typeResolver(BinaryStreamReader.ReadUInt16(data, 0)) as GeometryHitTester;
                record.Order = BinaryStreamReader.ReadUInt16(data, 2);
                if (!reader.TryReadCurve(ref record.Context))
                    return StringTable.Get(1990521466);
                records.Add(record);
                if (!stream.TryReadByte(data, ref flags))
                    return StringTable.Get(1990521466);
            } while (flags != 0);

            records.TrimExcess();
        }
        button.Records = records;

        var actionReader = new ActionReader(reader);
        string error = actionReader.ReadActions(ref button.Actions);
        if (error != null)
            return error;
        button.Actions.TrimExcess();

        // Links the button to the context that is current while it is parsed.
        button.Surface = reader.imageSource;

        result = button;
        return null;
    }

    /// <summary>
    /// Reads a button id and an RGB color transform without alpha. The transform is attached only
    /// when the id resolves to a ButtonDefinition that has none yet, so a later transform for the
    /// same button does not replace an earlier one. The tag object is returned either way.
    /// </summary>
    private static string ReadButtonTransform(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var data = reader.buffer;
        if (reader.source.ReadBytes(data, 0, 2) != 2)
            return StringTable.Get(1990521466);
        ButtonDefinition button = reader.typeResolver(BinaryStreamReader.ReadUInt16(data, 0)) as ButtonDefinition;

        var transform = new ButtonDefinition.ColorTransformTag();
        if (!reader.TryReadEdgeSet(ref transform.Transform))
            return StringTable.Get(1990521466);

        if (button != null && button.ColorTransform == null)
            button.ColorTransform = transform;

        result = transform;
        return null;
    }

    /// <summary>
    /// Six header bytes: 16-bit code, header flag byte, 16-bit action offset measured from the
    /// start of its own field, and the first record flag byte. position counts the bytes read after
    /// the offset field so it can be checked against that offset. It starts at 1 because the first
    /// record flag byte has already been read.
    /// </summary>
    private static string ReadButton2(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var stream = reader.source;
        var data = reader.buffer;
        if (stream.ReadBytes(data, 0, 6) != 6)
            return StringTable.Get(1990521466);

        var container = new NodeContainer();
        container.Code = BinaryStreamReader.ReadUInt16(data, 0);
        container.Header.SetBits(data[2]);
        ushort actionOffset = BinaryStreamReader.ReadUInt16(data, 3);
        // An offset of 1 would point inside its own 2-byte field, so it is rejected; 0 means there
        // are no actions.
        if (actionOffset == 1)
            return StringTable.Get(1990521517);

        var items = new List<ExtendedElementRecord>();
        var position = 1;
        if (data[5] != 0)
        {
            byte flags = data[5];
            do
            {
                // Each record holds 4 bytes of id and order, a matrix, an RGBA color transform,
                // optional filters, an optional blend byte and then the next flag byte. Each read
                // adds its byte count to position.
                var record = new ExtendedElementRecord();
                record.Parent.SetBits(flags);
                if (stream.ReadBytes(data, 0, 4) != 4)
                    return StringTable.Get(1990521466);
                position += 4;
                record.Element = reader.typeResolver(BinaryStreamReader.ReadUInt16(data, 0)) as GeometryHitTester;
                record.Order = BinaryStreamReader.ReadUInt16(data, 2);
                if (!reader.TryReadCurve(ref record.Context, ref position))
                    return StringTable.Get(1990521466);
                if (!reader.TryReadTransform(ref record.ColorTransform, ref position))
                    return StringTable.Get(1990521466);

                if (record.Parent.HasFilters())
                {
                    string error = reader.ReadFilters(ref record.Filters, ref position);
                    if (error != null)
                        return error;
                }
                if (record.Parent.HasBlendMode())
                {
                    if (stream.ReadBytes(data, 0, 1) != 1)
                        return StringTable.Get(1990521466);
                    position++;
                    record.BlendMode = (BlendKind)data[0];
                }

                items.Add(record);
                if (!stream.TryReadByte(data, ref flags))
                    return StringTable.Get(1990521466);
                position++;
            } while (flags != 0);

            items.TrimExcess();
            // Records are sorted by Order, ascending. List.Sort is not stable, so records with
            // equal Order may end up in any relative order.
            items.Sort((first, second) =>
                   {
                       if (first.Order >= second.Order)
                           return first.Order > second.Order ? 1 : 0;
                       return -1;
                   });
        }
        container.Items = items;

        // Example: actionOffset 30 with position 25 after the records gives a target of 28 once
        // the field's own 2 bytes are removed, so 3 bytes are skipped before the first condition
        // record.
        if (actionOffset >= 2)
        {
            actionOffset -= 2;
            if (position != actionOffset)
            {
                if (position > actionOffset)
                    return StringTable.Get(1990521517);
                // Advance takes the buffer by ref and can replace it. The local alias is cleared
                // and reloaded so that later reads do not use a stale array.
                data = null;
                if (!stream.Advance(ref reader.buffer, (uint)(actionOffset - position)))
                    return StringTable.Get(1990521466);
                data = reader.buffer;
            }
            // The first condition record starts with its own 16-bit offset to the next record; 0
            // marks the last record.
            if (!stream.TryReadUInt16(data, ref actionOffset))
                return StringTable.Get(1990521466);

            // Ten condition groups. Group 9 also collects every record whose key byte is nonzero.
            var groups = new List<CallSiteInfo>[10];
            var actionReader = new ActionReader(reader);
            var conditions = default(ConditionFlags);
            for (; ; )
            {
                if (stream.ReadBytes(data, 0, 2) != 2)
                    return StringTable.Get(1990521466);

                conditions.SetValue(BinaryStreamReader.ReadUInt16(data, 0));
                var entry = new CallSiteInfo();
                entry.binder = conditions.GetKey();
                // The action reader's offset starts at 4 to count the record's 2-byte next-offset
                // and 2-byte condition fields. That makes it directly comparable with
                // actionOffset, which is measured from the start of the record.
                actionReader.SetCurrentOffset(4u);
                string error = actionReader.ReadActions(ref entry.binders);
                if (error != null)
                    return error;
                entry.binders.TrimExcess();

                // Each set bit among the low 10 bits of the condition flags adds the shared entry
                // to that group.
                ushort mask = conditions.GetFlags();
                for (int bit = 0; bit < 10; bit++)
                {
                    if ((mask & 1 << bit) != 0)
                    {
                        if (groups[bit] == null)
                            groups[bit] = new List<CallSiteInfo>(1);
                        groups[bit].Add(entry);
                    }
                }

                if ((byte)entry.binder != 0)
                {
                    var keyIndex = 9;
                    if (groups[keyIndex] == null)
                        groups[keyIndex] = new List<CallSiteInfo>(1);
                    groups[keyIndex].Add(entry);
                }

                // An offset of 0 marks this as the last record; any trailing bytes are left to
                // ReadRecord's length check.
                if (actionOffset == 0)
                    break;

                // As with the header, a gap is skipped and an overrun stops parsing. Example: a
                // next offset of 12 after 10 consumed bytes skips 2.
                if (actionReader.GetCurrentOffset() != actionOffset)
                {
                    if (actionReader.GetCurrentOffset() > actionOffset)
                        return StringTable.Get(1990521517);
                    data = null;
                    if (!stream.Advance(ref reader.buffer, actionOffset - actionReader.GetCurrentOffset()))
                        return StringTable.Get(1990521466);
                    data = reader.buffer;
                }
                if (!stream.TryReadUInt16(data, ref actionOffset))
                    return StringTable.Get(1990521466);
            }

            for (int index = 0; index < 10; index++)
            {
                if (groups[index] != null)
                    groups[index].TrimExcess();
            }

            container.Groups = groups;
        }
        container.Surface = reader.imageSource;

        result = container;
        return null;
    }

    /// <summary>
    /// Three bytes in red, green, blue order become an opaque color. Example: bytes 10, 20, 30 give
    /// alpha 255, red 10, green 20, blue 30.
    /// </summary>
    public static ColorValue2 ReadRgb(byte[] data, int offset)
    {
        return ColorValue2.FromArgb((byte)255, data[offset], data[offset + 1], data[offset + 2]);
    }

    /// <summary>
    /// Four bytes in red, green, blue, alpha order. Alpha is taken from offset + 3 and passed as
    /// the first FromArgb argument.
    /// </summary>
    public static ColorValue2 ReadRgba(byte[] data, int offset)
    {
        return ColorValue2.FromArgb(data[offset + 3], data[offset], data[offset + 1], data[offset + 2]);
    }

    /// <summary>
    /// Widens a single byte into the ushort.
    /// </summary>
    public bool TryReadByteAsUShort(ref ushort value)
    {
        if (source.ReadBytes(buffer, 0, 1) != 1)
            return false;
        value = buffer[0];
        return true;
    }

    /// <summary>
    /// A first byte below 255 is the value itself; 255 escapes to a following 16-bit value.
    /// consumed grows by 1 or 3. Example: 0x07 gives 7 and adds 1, while 0xFF followed by 300 gives
    /// 300 and adds 3.
    /// </summary>
    public bool TryReadIndexed(ref ushort value, ref uint consumed)
    {
        byte first = 0;
        if (!TryReadByte(ref first))
            return false;
        if (first != 255)
        {
            value = first;
            consumed = consumed + 1u;
            return true;
        }
        if (!TryReadUShort(ref value))
            return false;
        consumed = consumed + 3u;
        return true;
    }

    /// <summary>
    /// The typed helpers delegate to source with buffer as scratch, so each call overwrites its
    /// first bytes.
    /// </summary>
    public bool TryReadByte(ref byte value)
    {
        return source.TryReadByte(buffer, ref value);
    }

    public bool TryReadShort(ref short value)
    {
        return source.TryReadInt16(buffer, ref value);
    }

    public bool TryReadUShort(ref ushort value)
    {
        return source.TryReadUInt16(buffer, ref value);
    }

    public bool TryReadInt(ref int value)
    {
        return source.TryReadInt32(buffer, ref value);
    }

    public bool TryReadUInt(ref uint value)
    {
        return source.TryReadUInt32(buffer, ref value);
    }

    public bool TryReadFloat(ref float value)
    {
        return source.TryReadSingle(buffer, ref value);
    }

    public bool TryReadDouble(ref double value)
    {
        return source.TryReadDouble(buffer, ref value);
    }

    public bool TryReadRgb(ref ColorValue2 color)
    {
        if (source.ReadBytes(buffer, 0, 3) != 3)
            return false;
        color = ReadRgb(buffer, 0);
        return true;
    }

    public bool TryReadRgba(ref ColorValue2 color)
    {
        if (source.ReadBytes(buffer, 0, 4) != 4)
            return false;
        color = ReadRgba(buffer, 0);
        return true;
    }

    /// <summary>
    /// Fills a fresh array and assigns it only on success; on failure colors keeps its old value.
    /// </summary>
    public bool TryReadRgbArray(ref ColorValue2[] colors, int count)
    {
        var values = new ColorValue2[count];
        if (!TryReadRgbArray(values, 0, count))
            return false;
        colors = values;
        return true;
    }

    /// <summary>
    /// Reads count RGB triples into colors from start, in batches of at most 2730 entries (8190
    /// bytes), growing buffer only when needed. Example: count 5000 reads a batch of 2730, then one
    /// of 2270 (6810 bytes). A count of 0 reads nothing and returns true.
    /// </summary>
    public bool TryReadRgbArray(ColorValue2[] colors, int start, int count)
    {
        int size, index;
        ushort batch = count >= 2730 ? (ushort)2730 : (ushort)count;
        size = 3 * batch;
        if (buffer.Length < size)
            buffer = new byte[size];
        index = start;
        int position;
        int end = start + count;
        for (; ; )
        {
            if (source.ReadBytes(buffer, 0, size) != size)
                return false;
            for (position = 0; position < size; position += 3)
            {
                colors[index] = ReadRgb(buffer, position);
                index++;
            }
            if (index >= end)
                break;
            // Shrinks the last batch to the entries left, so no bytes beyond this array's share of
            // the stream are consumed.
            if (batch > end - index)
            {
                batch = (ushort)(end - index);
                size = 3 * batch;
            }
        }
        return true;
    }

    public bool TryReadRgbaArray(ref ColorValue2[] colors, int count)
    {
        var values = new ColorValue2[count];
        if (!TryReadRgbaArray(values, 0, count))
            return false;
        colors = values;
        return true;
    }

    /// <summary>
    /// Same batching for RGBA quads: at most 2048 entries, or 8192 bytes, per read. Example: count
    /// 3000 reads 2048, then 952.
    /// </summary>
    public bool TryReadRgbaArray(ColorValue2[] colors, int start, int count)
    {
        int size, index;
        ushort batch = count >= 2048 ? (ushort)2048 : (ushort)count;
        size = 4 * batch;
        if (buffer.Length < size)
            buffer = new byte[size];
        index = start;
        int position;
        int end = start + count;
        for (; ; )
        {
            if (source.ReadBytes(buffer, 0, size) != size)
                return false;
            for (position = 0; position < size; position += 4)
            {
                colors[index] = ReadRgba(buffer, position);
                index++;
            }
            if (index >= end)
                break;
            if (batch > end - index)
            {
                batch = (ushort)(end - index);
                size = 4 * batch;
            }
        }
        return true;
    }

    /// <summary>
    /// Reads exactly length bytes and decodes them, dropping one trailing NUL character if present.
    /// chunk is capped at 8192 unless both scratch arrays are already larger, and buffer grows to
    /// chunk.
    /// </summary>
    public bool TryReadFixedString(ref string value, int length)
    {
        int chunk = Math.Min(length, charBuffer == null ? 8192 : Math.Max(8192, Math.Min(buffer.Length, charBuffer.Length)));
        if (buffer.Length < chunk)
            buffer = new byte[chunk];
        StringBuilder builder;
        int count;
        Encoding textEncoding = version < 6 ? encoding : Encoding.UTF8;
        // A string that fits in one chunk is read and decoded in a single step.
        if (chunk >= length)
        {
            if (source.ReadBytes(buffer, 0, chunk) != chunk)
                return false;
            value = textEncoding.GetString(buffer, 0, chunk);
            if (value.Length > 0 && value[value.Length - 1] == 0)
                value = value.Substring(0, value.Length - 1);
            return true;
        }
        // Longer strings are streamed through one Decoder, which keeps the state of a multibyte
        // sequence split across a chunk boundary. Example: length 20000 with chunk 8192 reads
        // 8192, then 8192, then 3616.
        if (charBuffer == null || charBuffer.Length < chunk)
            charBuffer = new char[chunk];
        Decoder decoder = textEncoding.GetDecoder();
        builder = new StringBuilder();
        for (; ; )
        {
            if (source.ReadBytes(buffer, 0, chunk) != chunk)
                return false;
            count = decoder.GetCharCount(buffer, 0, chunk);
            if (charBuffer.Length < count)
                charBuffer = new char[count];
            count = decoder.GetChars(buffer, 0, chunk, charBuffer, 0);
            builder.Append(charBuffer, 0, count);
            // length counts the bytes still unread. The final chunk shrinks to that count, and the
            // loop ends once a chunk covers it.
            if (length <= chunk)
                break;
            length -= chunk;
            if (length < chunk)
                chunk = length;
        }
        if (builder.Length > 0 && builder[builder.Length - 1] == 0)
            value = builder.ToString(0, builder.Length - 1);
        else
            value = builder.ToString();
        return true;
    }

    public bool TryReadPrefixedString(ref string value)
    {
        int consumed = 0;
        return TryReadPrefixedString(ref value, ref consumed);
    }

    /// <summary>
    /// Reads a zero-terminated string one byte at a time. consumed grows by every byte read,
    /// including the terminator; a lone zero byte yields an empty string and counts 1. Example:
    /// "Hi" then 0 gives "Hi" and adds 3.
    /// </summary>
    public bool TryReadPrefixedString(ref string value, ref int consumed)
    {
        if (source.ReadBytes(buffer, 0, 1) != 1)
            return false;
        consumed = consumed + 1;
        if (buffer[0] == 0)
        {
            value = string.Empty;
            return true;
        }
        int index, count;
        int size = Math.Min(8192, buffer.Length);
        if (charBuffer == null || charBuffer.Length < size)
            charBuffer = new char[size];
        index = 1;
        Decoder decoder = (version < 6 ? encoding : Encoding.UTF8).GetDecoder();
        var builder = new StringBuilder();
        for (; ; )
        {
            // Each byte is stored at buffer[index]. A zero byte does not advance index, so the
            // terminator is left out of the decoded text.
            if (source.ReadBytes(buffer, index, 1) != 1)
                return false;
            if (buffer[index] != 0)
            {
                // When the buffer fills without a terminator, the whole buffer is decoded, index
                // restarts at 0 and reading continues. The decoder carries any partial multibyte
                // sequence across the refill.
                if ((index = index + 1) < buffer.Length)
                    continue;
            }
            count = decoder.GetCharCount(buffer, 0, index);
            if (charBuffer.Length < count)
                charBuffer = new char[count];
            count = decoder.GetChars(buffer, 0, index, charBuffer, 0);
            builder.Append(charBuffer, 0, count);
            // The first pass's index includes the first byte, which was already counted, while the
            // terminator is never counted in index. The two cancel, so the total equals the bytes
            // read: "Hi" then 0 gives 1 + 2.
            consumed = consumed + index;
            if (index < buffer.Length)
                break;
            index = 0;
        }
        value = builder.ToString();
        return true;
    }

    public bool TryReadRange(ref BoundingBox box)
    {
        int consumed = 0;
        return TryReadRange(ref box, ref consumed);
    }

    /// <summary>
    /// The first byte's top field gives a bit width N, and four signed N-bit values follow from bit
    /// 5. Width and Height are the second and fourth values minus X and Y. The extra bytes are (5 +
    /// 4N − 1) / 8; for N = 15 that is 64 / 8 = 8, so 9 bytes cover 65 bits. N = 0 gives an
    /// all-zero box from one byte.
    /// </summary>
    public bool TryReadRange(ref BoundingBox box, ref int consumed)
    {
        if (source.ReadBytes(buffer, 0, 1) != 1)
            return false;
        int bits = BinaryStreamReader.ExtractHighBits(buffer[0], 5);
        if (bits <= 0)
        {
            box.X = 0;
            box.Width = 0;
            box.Y = 0;
            box.Height = 0;
            consumed = consumed + 1;
            return true;
        }
        int extra = (5 + 4 * bits - 1) / 8;
        if (source.ReadBytes(buffer, 1, extra) != extra)
            return false;
        int position = 5;
        box.X = BinaryStreamReader.ReadSignedBits(buffer, position, bits);
        position += bits;
        box.Width = BinaryStreamReader.ReadSignedBits(buffer, position, bits) - box.X;
        position += bits;
        box.Y = BinaryStreamReader.ReadSignedBits(buffer, position, bits);
        box.Height = BinaryStreamReader.ReadSignedBits(buffer, position + bits, bits) - box.Y;
        consumed = consumed + (1 + extra);
        return true;
    }

    public bool TryReadCurve(ref AffineTransform transform)
    {
        int consumed = 0;
        return TryReadCurve(ref transform, ref consumed);
    }

    public bool TryReadCurve(ref AffineTransform transform, ref uint consumed)
    {
        int count = 0;
        if (!TryReadCurve(ref transform, ref count))
            return false;
        consumed = consumed + (uint)count;
        return true;
    }

    /// <summary>
    /// Reads a bit-packed matrix: a scale flag with an optional 5-bit width and two values, a
    /// rotate flag with an optional width and two values, and then always a 5-bit width and two
    /// translate values. loaded counts the bytes pulled into buffer so far; TryReadBitBytes is
    /// asked for enough bits before each group, and consumed grows by loaded. A missing scale group
    /// sets M11 and M22 to one; a missing rotate group sets M12 and M21 to zero.
    /// </summary>
    public bool TryReadCurve(ref AffineTransform transform, ref int consumed)
    {
        if (source.ReadBytes(buffer, 0, 1) != 1)
            return false;
        int bit, scaleBits, rotateBits, translateBits;
        int loaded = 1;
        bit = 1;
        if (!BinaryStreamReader.TestBit(buffer[0]))
        {
            transform.M11.ResetToOne();
            transform.M22.ResetToOne();
        }
        else
        {
            scaleBits = (int)BinaryStreamReader.ReadUnsignedBits(buffer, bit, 5);
            bit += 5;
            // The extra 6 bits cover the next flag bit and the 5-bit width that follows it,
            // whether that width belongs to the rotate or the translate group.
            if (!source.TryReadBitBytes(buffer, ref loaded, bit + 2 * scaleBits + 6))
                return false;
            transform.M11.Value = BinaryStreamReader.ReadSignedBits(buffer, bit, scaleBits);
            bit += scaleBits;
            transform.M22.Value = BinaryStreamReader.ReadSignedBits(buffer, bit, scaleBits);
            bit += scaleBits;
        }
        if (!BinaryStreamReader.TestBitInArray(buffer, bit++))
        {
            transform.M12.ResetToZero();
            transform.M21.ResetToZero();
        }
        else
        {
            rotateBits = (int)BinaryStreamReader.ReadUnsignedBits(buffer, bit, 5);
            bit += 5;
            // The extra 5 bits cover the translate width that always follows.
            if (!source.TryReadBitBytes(buffer, ref loaded, bit + 2 * rotateBits + 5))
                return false;
            transform.M12.Value = BinaryStreamReader.ReadSignedBits(buffer, bit, rotateBits);
            bit += rotateBits;
            transform.M21.Value = BinaryStreamReader.ReadSignedBits(buffer, bit, rotateBits);
            bit += rotateBits;
        }
        translateBits = (int)BinaryStreamReader.ReadUnsignedBits(buffer, bit, 5);
        bit += 5;
        // Example: no scale, no rotate and a translate width of 10 put the width at bits 2 to 6
        // and the offsets at bits 7 to 26. That is 27 bits, so loaded ends at 4.
        if (!source.TryReadBitBytes(buffer, ref loaded, bit + 2 * translateBits))
            return false;
        transform.OffsetX = BinaryStreamReader.ReadSignedBits(buffer, bit, translateBits);
        transform.OffsetY = BinaryStreamReader.ReadSignedBits(buffer, bit + translateBits, translateBits);
        consumed = consumed + loaded;
        return true;
    }

    public bool TryReadEdgeSet(ref IRenderContext context)
    {
        var transform = default(ColorTransform);
        if (!TryReadEdgeSet(ref transform))
            return false;
        context = transform;
        return true;
    }

    /// <summary>
    /// The first byte holds two flags and a 4-bit width N starting at bit 2; values start at bit 6.
    /// The offsets flag is the first bit, but multipliers are stored before offsets. Each present
    /// group adds 3N bits. Example: both groups with N = 9 end at bit 60, which is 8 bytes. This
    /// overload does not report a byte count.
    /// </summary>
    public bool TryReadEdgeSet(ref ColorTransform transform)
    {
        if (source.ReadBytes(buffer, 0, 1) != 1)
            return false;
        int bit;
        int bits = BinaryStreamReader.ExtractBits(buffer[0], 2, 4);
        int end;
        bool hasOffsets, hasMultipliers;
        int loaded = 1;
        bit = 6;
        end = bit;
        hasOffsets = BinaryStreamReader.TestBit(buffer[0]);
        if (hasOffsets)
            end += 3 * bits;
        else
        {
            transform.RedOffset = 0;
            transform.GreenOffset = 0;
            transform.BlueOffset = 0;
        }
        hasMultipliers = BinaryStreamReader.TestBitAt(buffer[0], 1);
        if (hasMultipliers)
            end += 3 * bits;
        else
        {
            transform.RedMultiplier.Reset();
            transform.GreenMultiplier.Reset();
            transform.BlueMultiplier.Reset();
        }
        // With neither flag set, the single byte already read is the whole transform.
        if (end > bit)
        {
            if (!source.TryReadBitBytes(buffer, ref loaded, end))
                return false;
            if (hasMultipliers)
            {
                transform.RedMultiplier.Value = (short)BinaryStreamReader.ReadSignedBits(buffer, bit, bits);
                bit += bits;
                transform.GreenMultiplier.Value = (short)BinaryStreamReader.ReadSignedBits(buffer, bit, bits);
                bit += bits;
                transform.BlueMultiplier.Value = (short)BinaryStreamReader.ReadSignedBits(buffer, bit, bits);
                bit += bits;
            }
            if (hasOffsets)
            {
                transform.RedOffset = (short)BinaryStreamReader.ReadSignedBits(buffer, bit, bits);
                bit += bits;
                transform.GreenOffset = (short)BinaryStreamReader.ReadSignedBits(buffer, bit, bits);
                transform.BlueOffset = (short)BinaryStreamReader.ReadSignedBits(buffer, bit + bits, bits);
            }
        }
        return true;
    }

    public bool TryReadTransform(ref IRenderContext context)
    {
        int consumed = 0;
        var color = default(RgbaColor);
        if (!TryReadTransform(ref color, ref consumed))
            return false;
        context = color;
        return true;
    }

    public bool TryReadTransform(ref IRenderContext context, ref int consumed)
    {
        var color = default(RgbaColor);
        if (!TryReadTransform(ref color, ref consumed))
            return false;
        context = color;
        return true;
    }

    public bool TryReadTransform(ref RgbaColor color)
    {
        int consumed = 0;
        return TryReadTransform(ref color, ref consumed);
    }

    /// <summary>
    /// The same layout as TryReadEdgeSet, with a fourth (alpha) value per group, so each present
    /// group adds 4N bits. Example: both groups with N = 9 end at bit 78, which is 10 bytes;
    /// consumed grows by loaded.
    /// </summary>
    public bool TryReadTransform(ref RgbaColor color, ref int consumed)
    {
        if (source.ReadBytes(buffer, 0, 1) != 1)
            return false;
        int bit;
        int bits = BinaryStreamReader.ExtractBits(buffer[0], 2, 4);
        int end;
        bool hasOffsets, hasMultipliers;
        int loaded = 1;
        bit = 6;
        end = bit;
        hasOffsets = BinaryStreamReader.TestBit(buffer[0]);
        if (hasOffsets)
            end += 4 * bits;
        else
        {
            color.RedOffset = 0;
            color.GreenOffset = 0;
            color.BlueOffset = 0;
            color.AlphaOffset = 0;
        }
        hasMultipliers = BinaryStreamReader.TestBitAt(buffer[0], 1);
        if (hasMultipliers)
            end += 4 * bits;
        else
        {
            color.Red.Reset();
            color.Green.Reset();
            color.Blue.Reset();
            color.Alpha.Reset();
        }
        if (end > bit)
        {
            if (!source.TryReadBitBytes(buffer, ref loaded, end))
                return false;
            if (hasMultipliers)
            {
                color.Red.Value = (short)BinaryStreamReader.ReadSignedBits(buffer, bit, bits);
                bit += bits;
                color.Green.Value = (short)BinaryStreamReader.ReadSignedBits(buffer, bit, bits);
                bit += bits;
                color.Blue.Value = (short)BinaryStreamReader.ReadSignedBits(buffer, bit, bits);
                bit += bits;
                color.Alpha.Value = (short)BinaryStreamReader.ReadSignedBits(buffer, bit, bits);
                bit += bits;
            }
            if (hasOffsets)
            {
                color.RedOffset = (short)BinaryStreamReader.ReadSignedBits(buffer, bit, bits);
                bit += bits;
                color.GreenOffset = (short)BinaryStreamReader.ReadSignedBits(buffer, bit, bits);
                bit += bits;
                color.BlueOffset = (short)BinaryStreamReader.ReadSignedBits(buffer, bit, bits);
                color.AlphaOffset = (short)BinaryStreamReader.ReadSignedBits(buffer, bit + bits, bits);
            }
        }
        consumed = consumed + loaded;
        return true;
    }

    /// <summary>
    /// Reads 80 bytes as 20 floats, five per row for four rows: M00 at offset 0, M14 at 36, M34 at
    /// 76. It reads straight into buffer, so buffer must hold at least 80 bytes.
    /// </summary>
    public bool TryReadHeaderBlock(ref ColorMatrix matrix)
    {
        if (source.ReadBytes(buffer, 0, 80) != 80)
            return false;
        matrix.M00 = BinaryStreamReader.ReadSingle(buffer, 0);
        int offset = 4;
        matrix.M01 = BinaryStreamReader.ReadSingle(buffer, offset);
        matrix.M02 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M03 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M04 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M10 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M11 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M12 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M13 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M14 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M20 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M21 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M22 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M23 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M24 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M30 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M31 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M32 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M33 = BinaryStreamReader.ReadSingle(buffer, offset = offset + 4);
        matrix.M34 = BinaryStreamReader.ReadSingle(buffer, offset + 4);
        return true;
    }

    public bool TryReadShortArray(ref short[] values, int count)
    {
        var items = new short[count];
        if (!TryReadShortArray(items, 0, count))
            return false;
        values = items;
        return true;
    }

    /// <summary>
    /// Reads count signed 16-bit values in batches of at most 4096 (8192 bytes). The last batch
    /// shrinks to the remainder, and a count of 0 reads nothing.
    /// </summary>
    public bool TryReadShortArray(short[] values, int start, int count)
    {
        int size, index;
        ushort batch = count >= 4096 ? (ushort)4096 : (ushort)count;
        size = 2 * batch;
        if (buffer.Length < size)
            buffer = new byte[size];
        index = start;
        int position;
        int end = start + count;
        for (; ; )
        {
            if (source.ReadBytes(buffer, 0, size) != size)
                return false;
            for (position = 0; position < size; position += 2)
            {
                values[index] = BinaryStreamReader.ReadInt16(buffer, position);
                index++;
            }
            if (index >= end)
                break;
            if (batch > end - index)
            {
                batch = (ushort)(end - index);
                size = 2 * batch;
            }
        }
        return true;
    }

    public bool TryReadCharArray(ref char[] values, int count, bool wide)
    {
        var items = new char[count];
        if (!TryReadCharArray(items, 0, count, wide))
            return false;
        values = items;
        return true;
    }

    /// <summary>
    /// The wide form reads 16-bit codes in batches of 4096; the narrow form takes one byte per code
    /// in batches of 8192. A count of 0 reads nothing and returns true.
    /// </summary>
    public bool TryReadCharArray(char[] values, int start, int count, bool wide)
    {
        ushort batch;
        int index;
        if (wide)
        {
            int size, wideIndex;
            ushort wideBatch = count >= 4096 ? (ushort)4096 : (ushort)count;
            size = 2 * wideBatch;
            if (buffer.Length < size)
                buffer = new byte[size];
            wideIndex = start;
            int position;
            int wideEnd = start + count;
            for (; ; )
            {
                if (source.ReadBytes(buffer, 0, size) != size)
                    return false;
                for (position = 0; position < size; position += 2)
                {
                    values[wideIndex] = (char)BinaryStreamReader.ReadUInt16(buffer, position);
                    wideIndex++;
                }
                if (wideIndex >= wideEnd)
                    break;
                if (wideBatch > wideEnd - wideIndex)
                {
                    wideBatch = (ushort)(wideEnd - wideIndex);
                    size = 2 * wideBatch;
                }
            }
        }
        else
        {
            batch = count >= 8192 ? (ushort)8192 : (ushort)count;
            if (buffer.Length < batch)
                buffer = new byte[batch];
            index = start;
            int end = start + count;
            for (; ; )
            {
                if (source.ReadBytes(buffer, 0, batch) != batch)
                    return false;
                for (int position = 0; position < batch; position++)
                {
                    values[index] = (char)buffer[index];
                    index++;
                }
                if (index >= end)
                    break;
                if (batch > end - index)
                    batch = (ushort)(end - index);
            }
        }
        return true;
    }

    /// <summary>
    /// Reads a 4-byte id and depth, then a matrix. consumed starts at 4 so it measures from the
    /// record start. An RGB color transform without alpha is read only when the declared length
    /// exceeds what has been read. Example: length 10 with a 3-byte matrix gives 7 &lt; 10, so the
    /// transform is read.
    /// </summary>
    private static string ReadPlaceObject(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var stream = reader.source;
        var data = reader.buffer;
        int consumed = 4;
        if (stream.ReadBytes(data, 0, 4) != 4)
            return StringTable.Get(1990521466);

        var placement = new PlacementRecord();
        placement.Painter = reader.typeResolver(BinaryStreamReader.ReadUInt16(data, 0)) as GeometryHitTester;
        placement.Depth = BinaryStreamReader.ReadUInt16(data, 2);
        var transform = default(AffineTransform);
        if (!reader.TryReadCurve(ref transform, ref consumed))
            return StringTable.Get(1990521466);
        placement.Clip = transform;
        if (length > consumed)
        {
            var colorTransform = default(ColorTransform);
            if (!reader.TryReadEdgeSet(ref colorTransform))
                return StringTable.Get(1990521466);
            placement.Container = colorTransform;
        }
        result = placement;
        return null;
    }

    /// <summary>
    /// Reads a flag byte and a 16-bit depth; the flags decide which fields follow. The length
    /// passed on excludes this 3-byte header and is clamped at 0.
    /// </summary>
    private static string ReadPlaceObject2(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var stream = reader.source;
        var data = reader.buffer;
        if (stream.ReadBytes(data, 0, 3) != 3)
            return StringTable.Get(1990521466);

        var placement = new CloneableCql();
        placement.Source.SetBits(data[0]);
        placement.Depth = BinaryStreamReader.ReadUInt16(data, 1);
        string error = reader.ReadPlacementFields(placement, length <= 3u ? 0u : length - 3u);
        if (error != null)
            return error;
        if (placement.Source.HasClipActions())
        {
            error = reader.ReadClipActions(ref placement.Scope);
            if (error != null)
                return error;
        }
        result = placement;
        return null;
    }

    /// <summary>
    /// Reads 16-bit flags and a depth. A class name string comes first if its flag is set, or if
    /// both the image and character flags are set. The rest follows in fixed order: placement
    /// fields, filters, blend byte, cache byte, clip actions.
    /// </summary>
    private static string ReadPlaceObject3(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var stream = reader.source;
        var data = reader.buffer;
        if (stream.ReadBytes(data, 0, 4) != 4)
            return StringTable.Get(1990521466);

        var placement = new PlacementRecord3();
        placement.Source.SetWideBits(BinaryStreamReader.ReadUInt16(data, 0));
        placement.Depth = BinaryStreamReader.ReadUInt16(data, 2);
        if (placement.Source.HasClassName() || placement.Source.HasImage() && placement.Source.HasCharacter())
        {
            if (!reader.TryReadPrefixedString(ref placement.ClassName))
                return StringTable.Get(1990521466);
        }
        string error = reader.ReadPlacementFields(placement, length <= 4u ? 0u : length - 4u);
        if (error != null)
            return error;
        if (placement.Source.HasFilters())
        {
            error = reader.ReadFilters(ref placement.Filters);
            if (error != null)
                return error;
        }
        if (placement.Source.HasBlendMode())
        {
            if (stream.ReadBytes(data, 0, 1) != 1)
                return StringTable.Get(1990521466);
            placement.BlendMode = (BlendKind)data[0];
        }
        if (placement.Source.HasCacheAsBitmap() && !reader.TryReadByte(ref placement.CacheAsBitmap))
            return StringTable.Get(1990521466);
        if (placement.Source.HasClipActions())
        {
            error = reader.ReadClipActions(ref placement.Scope);
            if (error != null)
                return error;
        }
        result = placement;
        return null;
    }

    /// <summary>
    /// Reads the optional fields in fixed stream order: character id, matrix, RGBA color transform,
    /// ratio, name, clip depth. Each is read only when its flag is set; unflagged fields keep their
    /// current values.
    /// </summary>
    private string ReadPlacementFields(TemplateNode node, uint length)
    {
        if (node.Source.HasCharacter())
        {
            ushort id = 0;
            if (!TryReadUShort(ref id))
                return StringTable.Get(1990521466);

            node.Painter = typeResolver(id) as GeometryHitTester;
        }

        if (node.Source.HasMatrix())
        {
            var transform = default(AffineTransform);
            if (!TryReadCurve(ref transform))
                return StringTable.Get(1990521466);

            node.Clip = transform;
        }

        if (node.Source.HasColorTransform() && !TryReadTransform(ref node.Container))
            return StringTable.Get(1990521466);

        if (node.Source.HasRatio() && !TryReadUShort(ref node.SlotIndex))
            return StringTable.Get(1990521466);

        if (node.Source.HasName() && !TryReadPrefixedString(ref node.Name))
            return StringTable.Get(1990521466);

        if (node.Source.HasClipDepth() && !TryReadUShort(ref node.Depth2))
            return StringTable.Get(1990521466);

        return null;
    }

    private string ReadFilters(ref IDescriptor[] filters)
    {
        int consumed = 0;
        return ReadFilters(ref filters, ref consumed);
    }

    /// <summary>
    /// A count byte is followed by that many filters, each a 1-byte kind plus a body. The array is
    /// allocated with count slots before any filter is read, so after a failure it is only partly
    /// filled. consumed grows by the kind byte plus the body, e.g. 1 + 23 = 24 for a drop shadow.
    /// </summary>
    private string ReadFilters(ref IDescriptor[] filters, ref int consumed)
    {
        uint index;
        StyleDefinition bevel;
        LayoutItem shadow;
        GlowEffect glow;
        ConvolutionEffect convolution;
        int size, column, row;
        MeasureSource blur;
        byte columns, rows;

        byte count = 0;
        if (!TryReadByte(ref count))
            return StringTable.Get(1990521466);
        consumed = consumed + 1;
        filters = new IDescriptor[count];
        for (index = 0; index < count; index++)
        {
            if (source.ReadBytes(buffer, 0, 1) != 1)
                return StringTable.Get(1990521466);
            switch ((ObjectKind)buffer[0])
            {
                case ObjectKind.DropShadow:
                    // Drop shadow body: RGBA color, then blur X, blur Y, angle and distance (4
                    // bytes each), 2-byte strength and an options byte, for 23 bytes.
                    if (source.ReadBytes(buffer, 0, 23) != 23)
                        return StringTable.Get(1990521466);
                    shadow = new LayoutItem();
                    shadow.Frame = ReadRgba(buffer, 0);
                    shadow.BlurX.Value = BinaryStreamReader.ReadInt32(buffer, 4);
                    shadow.BlurY.Value = BinaryStreamReader.ReadInt32(buffer, 8);
                    shadow.Angle.Value = BinaryStreamReader.ReadInt32(buffer, 12);
                    shadow.Distance.Value = BinaryStreamReader.ReadInt32(buffer, 16);
                    shadow.Strength.Value = BinaryStreamReader.ReadInt16(buffer, 20);
                    shadow.Options.SetBits(buffer[22]);
                    filters[index] = shadow;
                    consumed = consumed + 24;
                    break;

                case ObjectKind.Blur:
                    // Blur body: two 4-byte blur amounts and an options byte, for 9 bytes.
                    if (source.ReadBytes(buffer, 0, 9) != 9)
                        return StringTable.Get(1990521466);
                    blur = new MeasureSource();
                    blur.widthSource.Value = BinaryStreamReader.ReadInt32(buffer, 0);
                    blur.heightSource.Value = BinaryStreamReader.ReadInt32(buffer, 4);
                    blur.indexSource.SetBits(buffer[8]);
                    filters[index] = blur;
                    consumed = consumed + 10;
                    break;

                case ObjectKind.Glow:
                    // Glow body: RGBA color, two 4-byte blur amounts, 2-byte strength and an
                    // options byte, for 15 bytes.
                    if (source.ReadBytes(buffer, 0, 15) != 15)
                        return StringTable.Get(1990521466);
                    glow = new GlowEffect();
                    glow.Color = ReadRgba(buffer, 0);
                    glow.BlurX.Value = BinaryStreamReader.ReadInt32(buffer, 4);
                    glow.BlurY.Value = BinaryStreamReader.ReadInt32(buffer, 8);
                    glow.Strength.Value = BinaryStreamReader.ReadInt16(buffer, 12);
                    glow.Options.SetBits(buffer[14]);
                    filters[index] = glow;
                    consumed = consumed + 16;
                    break;

                case ObjectKind.Bevel:
                    // Bevel body: shadow and highlight colors, then four 4-byte fields, 2-byte
                    // strength and an options byte, for 27 bytes.
                    if (source.ReadBytes(buffer, 0, 27) != 27)
                        return StringTable.Get(1990521466);
                    bevel = new StyleDefinition();
                    bevel.ShadowColor = ReadRgba(buffer, 0);
                    bevel.HighlightColor = ReadRgba(buffer, 4);
                    bevel.BlurX.Value = BinaryStreamReader.ReadInt32(buffer, 8);
                    bevel.BlurY.Value = BinaryStreamReader.ReadInt32(buffer, 12);
                    bevel.Angle.Value = BinaryStreamReader.ReadInt32(buffer, 16);
                    bevel.Distance.Value = BinaryStreamReader.ReadInt32(buffer, 20);
                    bevel.Strength.Value = BinaryStreamReader.ReadInt16(buffer, 24);
                    bevel.Options.SetBits(buffer[26]);
                    filters[index] = bevel;
                    consumed = consumed + 28;
                    break;

                case ObjectKind.GradientGlow:
                    {
                        var gradientGlow = new GradientGlowEffect();
                        if (!ReadGradientFilter(gradientGlow, ref consumed))
                            return StringTable.Get(1990521466);
                        filters[index] = gradientGlow;
                        // Adds the kind byte; ReadGradientFilter has already added its own count
                        // byte and body.
                        consumed = consumed + 1;
                        break;
                    }

                case ObjectKind.Convolution:
                    {
                        // Ten header bytes give columns, rows, divisor and bias. They are followed
                        // by columns × rows floats, an RGBA default color and an options byte.
                        // Example: a 3 × 3 matrix gives matrixSize 36 and size 41, and consumed
                        // grows by 1 + 10 + 41 = 52.
                        if (source.ReadBytes(buffer, 0, 10) != 10)
                            return StringTable.Get(1990521466);
                        columns = buffer[0];
                        rows = buffer[1];
                        convolution = new ConvolutionEffect();
                        convolution.Divisor = BinaryStreamReader.ReadSingle(buffer, 2);
                        convolution.Bias = BinaryStreamReader.ReadSingle(buffer, 6);
                        int matrixSize = 4 * rows * columns;
                        size = matrixSize + 5;
                        if (buffer.Length < size)
                            buffer = new byte[size];
                        if (source.ReadBytes(buffer, 0, size) != size)
                            return StringTable.Get(1990521466);
                        var matrix = new float[columns, rows];
                        for (column = 0; column < columns; column++)
                            for (row = 0; row < rows; row++)
                                matrix[column, row] = BinaryStreamReader.ReadSingle(buffer, 4 * (column + columns * row));
                        convolution.Matrix = matrix;
                        convolution.DefaultColor = ReadRgba(buffer, matrixSize);
                        convolution.Options.SetBits(buffer[matrixSize + 4]);
                        filters[index] = convolution;
                        consumed = consumed + (11 + size);
                        break;
                    }

                case ObjectKind.ColorMatrix:
                    {
                        var colorMatrix = new ResourceRecord();
                        if (!TryReadHeaderBlock(ref colorMatrix.Target))
                            return StringTable.Get(1990521466);
                        filters[index] = colorMatrix;
                        // The 80-byte matrix plus the kind byte.
                        consumed = consumed + 81;
                        break;
                    }

                case ObjectKind.GradientBevel:
                    {
                        var gradientBevel = new ObjectKindProvider();
                        if (!ReadGradientFilter(gradientBevel, ref consumed))
                            return StringTable.Get(1990521466);
                        filters[index] = gradientBevel;
                        consumed = consumed + 1;
                        break;
                    }

                default:
                    // An unknown kind has no known body size, so parsing cannot continue past it.
                    return StringTable.Get(1990521517);
            }
        }
        return null;
    }

    /// <summary>
    /// A count byte is followed by count RGBA colors, then count ratio bytes, then 19 bytes: blur
    /// X, blur Y, angle and distance (4 bytes each), 2-byte strength and an options byte. Example:
    /// count 2 puts colors at 0 and 4, ratios at 8 and 9, blur X at 10 and options at 28; size is
    /// 29 and consumed grows by 30.
    /// </summary>
    private bool ReadGradientFilter(ObjectBase filter, ref int consumed)
    {
        int index, offset, size;
        byte count = 0;
        if (!TryReadByte(ref count))
            return false;

        offset = 5 * count;
        size = offset + 19;
        if (buffer.Length < size)
            buffer = new byte[size];

        if (source.ReadBytes(buffer, 0, size) != size)
            return false;

        var stops = new ItemMeasure[count];
        for (index = 0; index < count; index++)
        {
            stops[index].Bounds = ReadRgba(buffer, 4 * index);
            stops[index].Ratio = buffer[4 * count + index];
        }
        filter.Stops = stops;
        filter.BlurX.Value = BinaryStreamReader.ReadInt32(buffer, offset);
        filter.BlurY.Value = BinaryStreamReader.ReadInt32(buffer, 4 + offset);
        filter.Angle.Value = BinaryStreamReader.ReadInt32(buffer, 8 + offset);
        filter.Distance.Value = BinaryStreamReader.ReadInt32(buffer, 12 + offset);
        filter.Strength.Value = BinaryStreamReader.ReadInt16(buffer, 16 + offset);
        filter.Options.SetBits(buffer[18 + offset]);
        consumed = consumed + (1 + size);
        return true;
    }

    /// <summary>
    /// Reads a 16-bit character id and a 16-bit depth.
    /// </summary>
    private static string ReadRemoveObject(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var stream = reader.source;
        var data = reader.buffer;
        if (stream.ReadBytes(data, 0, 4) != 4)
            return StringTable.Get(1990521466);

        var removal = new FlagNode();
        removal.Flag = reader.typeResolver(BinaryStreamReader.ReadUInt16(data, 0)) as GeometryHitTester;
        removal.Layer = BinaryStreamReader.ReadUInt16(data, 2);
        result = removal;
        return null;
    }

    /// <summary>
    /// Only a 16-bit depth follows.
    /// </summary>
    private static string ReadRemoveObject2(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var removal = new FixedKindProvider();
        if (!reader.TryReadUShort(ref removal.Layer))
            return StringTable.Get(1990521466);

        result = removal;
        return null;
    }

    /// <summary>
    /// The first 16-bit offset is read together with the code and taken as the offset table's byte
    /// size, so the glyph count is that size divided by 2. Example: tableSize 10 gives 5 glyphs,
    /// and 8 more table bytes are read. Glyph paths are then read in order, with the shape reader
    /// reset in a finally block.
    /// </summary>
    private static string ReadFont(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var stream = reader.source;
        var data = reader.buffer;
        if (stream.ReadBytes(data, 0, 4) != 4)
            return StringTable.Get(1990521466);

        var font = new FontDefinition();
        font.Code = BinaryStreamReader.ReadUInt16(data, 0);

        ushort tableSize = BinaryStreamReader.ReadUInt16(data, 2);
        var glyphCount = tableSize / 2;
        // Allocated before reading. A table size of 0 or 1 gives an empty array, and nothing more
        // is read.
        font.Glyphs = new List<Argument>[glyphCount];
        if (glyphCount > 0)
        {
            var table = new byte[tableSize];
            table[0] = data[2];
            table[1] = data[3];
            if (stream.ReadBytes(table, 2, tableSize - 2) != tableSize - 2)
                return StringTable.Get(1990521466);
            string error;
            try
            {
                for (int index = 0; index < glyphCount; index++)
                {
                    error = reader.shapeReader.ReadPathsFresh(ref font.Glyphs[index], reader.shapeReader.GetCompactFlagReader());
                    if (error != null)
                        return error;
                    font.Glyphs[index].TrimExcess();
                }
            }
            finally
            {
                reader.shapeReader.Reset();
            }
        }
        result = font;
        return null;
    }

    /// <summary>
    /// Reads a font id, a name-length byte, the name, a flags byte, and one code per glyph of the
    /// referenced font; an unresolved font gives zero codes. The info is attached only if the font
    /// has none, but is returned either way.
    /// </summary>
    private static string ReadFontInfo(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var stream = reader.source;
        var data = reader.buffer;
        if (stream.ReadBytes(data, 0, 3) != 3)
            return StringTable.Get(1990521466);
        FontDefinition font = reader.typeResolver(BinaryStreamReader.ReadUInt16(data, 0)) as FontDefinition;
        var info = new FontDefinition.FontInfo();
        if (data[2] > 0 && !reader.TryReadFixedString(ref info.Name, data[2]))
            return StringTable.Get(1990521466);
        if (stream.ReadBytes(data, 0, 1) != 1)
            return StringTable.Get(1990521466);
        info.Flags.SetBits(data[0]);
        if (!reader.TryReadCharArray(ref info.Codes, font == null ? 0 : font.Glyphs.Length, info.Flags.IsWide()))
            return StringTable.Get(1990521466);
        if (font != null && font.Info == null)
            font.Info = info;
        result = info;
        return null;
    }

    /// <summary>
    /// Unlike ReadFontInfo, the font must resolve, and the new info always replaces the existing
    /// one. A language byte follows the flags.
    /// </summary>
    private static string ReadFontInfo2(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var stream = reader.source;
        var data = reader.buffer;
        if (stream.ReadBytes(data, 0, 3) != 3)
            return StringTable.Get(1990521466);

        var font = reader.typeResolver(BinaryStreamReader.ReadUInt16(data, 0)) as FontDefinition;
        if (font == null)
            return StringTable.Get(1990521517);
        var info = new FontDefinition.FontInfo2();
        if (data[2] > 0 && !reader.TryReadFixedString(ref info.Name, data[2]))
            return StringTable.Get(1990521466);
        if (stream.ReadBytes(data, 0, 2) != 2)
            return StringTable.Get(1990521466);

        info.Flags.SetBits(data[0]);
        info.Language = data[1];
        if (!reader.TryReadCharArray(ref info.Codes, font.Glyphs.Length, info.Flags.IsWide()))
            return StringTable.Get(1990521466);
        font.Info = info;
        result = info;
        return null;
    }

    /// <summary>
    /// Shares ReadFontLayout with ReadFont3; only the path reader taken from shapeReader differs.
    /// </summary>
    private static string ReadFont2(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var font = new EndMarker();
        string error = reader.ReadFontLayout(font, length, reader.shapeReader.GetWideFlatReader());
        if (error != null)
            return error;
        result = font;
        return null;
    }

    private static string ReadFont3(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var font = new ExtendedEndMarker();
        string error = reader.ReadFontLayout(font, length, reader.shapeReader.GetWideReader());
        if (error != null)
            return error;
        result = font;
        return null;
    }

    /// <summary>
    /// Five header bytes: 16-bit code, owner flags, a flags byte and the name length. Then come the
    /// name and a 16-bit glyph count. Glyph paths, codes and the optional layout block follow.
    /// </summary>
    private string ReadFontLayout(StreamDataBase font, uint length, ShapeReader.ShapeReaderBase pathReader)
    {
        if (source.ReadBytes(buffer, 0, 5) != 5)
            return StringTable.Get(1990521466);

        font.Code = BinaryStreamReader.ReadUInt16(buffer, 0);
        font.Owner.SetBits(buffer[2]);
        font.Flags = buffer[3];
        if (buffer[4] > 0 && !TryReadFixedString(ref font.Label, buffer[4]))
            return StringTable.Get(1990521466);

        ushort kerningCount;
        ushort glyphCount = 0;
        if (!TryReadUShort(ref glyphCount))
            return StringTable.Get(1990521466);

        font.Glyphs = new List<Argument>[glyphCount];

        // With no glyphs there are no offset or code tables. The 12 or 10 bytes read here are
        // placed so that ascent, descent, leading and the kerning count land at bytes 4, 6, 8 and
        // 10, whatever the offset width.
        if (glyphCount <= 0)
        {
            if (font.Owner.HasLayout())
            {
                if (font.Owner.HasWideOffsets())
                {
                    if (source.ReadBytes(buffer, 0, 12) != 12)
                        return StringTable.Get(1990521466);
                }
                else
                {
                    if (source.ReadBytes(buffer, 2, 10) != 10)
                        return StringTable.Get(1990521466);
                }
            }
        }
        else
        {
            bool wideOffsets = font.Owner.HasWideOffsets();
            // The offset table has glyphCount + 1 entries; the last one is the code-table offset.
            // Example: 3 glyphs with narrow offsets give 8 bytes, with the code-table offset at
            // bytes 6 and 7.
            int tableSize = wideOffsets ? 4 * (glyphCount + 1) : 2 * (glyphCount + 1);
            var table = new byte[tableSize];
            if (source.ReadBytes(table, 0, tableSize) != tableSize)
                return StringTable.Get(1990521466);

            uint codeTableOffset = wideOffsets ? BinaryStreamReader.ReadUInt32(table, tableSize - 4) : BinaryStreamReader.ReadUInt16(table, tableSize - 2);
            uint offset;
            try
            {
                // Starting the shape reader's offset at tableSize makes its position comparable
                // with codeTableOffset, which is measured from the table start.
                shapeReader.SetOffset((uint)tableSize);
                for (var index = 0; index < glyphCount; index++)
                {
                    string error = shapeReader.ReadPathsFresh(ref font.Glyphs[index], pathReader);
                    if (error != null)
                        return error;
                    font.Glyphs[index].TrimExcess();
                }
                offset = shapeReader.GetOffset();
            }
            finally
            {
                shapeReader.Reset();
            }
            // A gap before the code table is skipped; reading past it means the offsets are
            // inconsistent.
            if (offset != codeTableOffset)
            {
                if (offset > codeTableOffset)
                    return StringTable.Get(1990521517);
                if (!source.Advance(ref buffer, codeTableOffset - offset))
                    return StringTable.Get(1990521466);
            }

            if (!TryReadCharArray(ref font.Buffer, glyphCount, font.Owner.HasWideCodes()))
                return StringTable.Get(1990521466);

            // Layout header fields go to buffer[4..9], the same positions the zero-glyph branch
            // uses, so the code below reads them from one place.
            if (font.Owner.HasLayout() && source.ReadBytes(buffer, 4, 6) != 6)
                return StringTable.Get(1990521466);
        }

        if (font.Owner.HasLayout())
        {
            var layout = new FontLayout();
            // These must be read before TryReadShortArray and TryReadRange, which reuse buffer and
            // may replace it.
            layout.Ascent = BinaryStreamReader.ReadInt16(buffer, 4);
            layout.Descent = BinaryStreamReader.ReadInt16(buffer, 6);
            layout.Leading = BinaryStreamReader.ReadInt16(buffer, 8);

            kerningCount = 0;
            if (glyphCount <= 0)
                kerningCount = BinaryStreamReader.ReadUInt16(buffer, 10);
            else
            {
                // Per-glyph advances, then a bounds box per glyph, then the kerning count.
                if (!TryReadShortArray(ref layout.Advances, glyphCount))
                    return StringTable.Get(1990521466);
                var bounds = new BoundingBox[glyphCount];

                for (int index = 0; index < glyphCount; index++)
                {
                    if (!TryReadRange(ref bounds[index]))
                        return StringTable.Get(1990521466);
                }
                layout.Bounds = bounds;

                if (!TryReadUShort(ref kerningCount))
                    return StringTable.Get(1990521466);
            }
            if (kerningCount > 0)
            {
                var pairs = new FontLayout.KerningPair[kerningCount];
                // Wide pairs take 6 bytes (two 16-bit codes and a signed adjustment) in batches of
                // 1365, or 8190 bytes. Narrow pairs take 4 bytes (two byte codes and an
                // adjustment) in batches of 2048.
                if (font.Owner.HasWideCodes())
                {
                    var batch = Math.Min((ushort)1365, kerningCount);
                    var size = 6 * batch;
                    if (buffer.Length < size)
                        buffer = new byte[size];
                    var index = 0;
                    for (; ; )
                    {
                        if (source.ReadBytes(buffer, 0, size) != size)
                            return StringTable.Get(1990521466);
                        for (int position = 0; position < size; position += 6)
                        {
                            pairs[index].First = (char)BinaryStreamReader.ReadUInt16(buffer, position);
                            pairs[index].Second = (char)BinaryStreamReader.ReadUInt16(buffer, position + 2);
                            pairs[index].Adjustment = BinaryStreamReader.ReadInt16(buffer, position + 4);
                            ++index;
                        }
                        if (index >= kerningCount)
                            break;
                        if (batch > kerningCount - index)
                        {
                            batch = (ushort)(kerningCount - index);
                            size = 6 * batch;
                        }
                    }
                }
                else
                {
                    var batch = Math.Min((ushort)2048, kerningCount);
                    var size = 4 * batch;
                    if (buffer.Length < size)
                        buffer = new byte[size];
                    for (var index = 0; ; )
                    {
                        if (source.ReadBytes(buffer, 0, size) != size)
                            return StringTable.Get(1990521466);

                        for (int position = 0; position < size; position += 4)
                        {
                            pairs[index].First = (char)buffer[position];
                            pairs[index].Second = (char)buffer[position + 1];
                            pairs[index].Adjustment = BinaryStreamReader.ReadInt16(buffer, position + 2);
                            ++index;
                        }
                        if (index >= kerningCount)
                            break;
                        if (batch > kerningCount - index)
                        {
                            batch = (ushort)(kerningCount - index);
                            size = 4 * batch;
                        }
                    }
                }
                layout.Kerning = pairs;
            }
            font.Source = layout;
        }
        return null;
    }

    private static string ReadText(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var text = new TextBlock();
        string error = reader.ReadTextRecords(text, length, reader.shapeReader.GetCompactFlagReader());
        if (error != null)
            return error;
        result = text;
        return null;
    }

    private static string ReadText2(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var text = new ActionTagSet();
        string error = reader.ReadTextRecords(text, length, reader.shapeReader.GetWideFlatReader());
        if (error != null)
            return error;
        result = text;
        return null;
    }

    /// <summary>
    /// Reads a code, bounds and a matrix, then three bytes: glyph bit width, advance bit width and
    /// the first record's flag byte. Records continue while the flag byte is nonzero. If the
    /// combined entry width is zero, no records are read, and ReadRecord skips the rest.
    /// </summary>
    private string ReadTextRecords(TextDefinition text, uint length, ShapeReader.ShapeReaderBase entryReader)
    {
        if (!TryReadUShort(ref text.Code))
            return StringTable.Get(1990521466);
        if (!TryReadRange(ref text.Bounds))
            return StringTable.Get(1990521466);
        if (!TryReadCurve(ref text.Transform))
            return StringTable.Get(1990521466);

        if (source.ReadBytes(buffer, 0, 3) != 3)
            return StringTable.Get(1990521466);
        ushort glyphBits = buffer[0];
        ushort advanceBits = buffer[1];
        var entryBits = (ushort)(glyphBits + advanceBits);
        var records = new List<TextRecord>();
        if (buffer[2] != 0 && entryBits > 0)
        {
            byte flags = buffer[2];
            // The byte size of a color, as given by the entry reader passed in.
            int colorSize = entryReader.GetRecordSize();
            ushort maxBatch;
            // Limits the glyph entries per batch so that a batch's bits, plus a partial byte
            // carried over from the previous batch, stay within 65536 bits (8192 bytes). Example:
            // widths 7 + 5 = 12 have remainder 4, giving 5461 entries, or 65532 bits.
            var remainder = entryBits % 8;
            if (remainder == 0 || remainder == 4)
                maxBatch = (ushort)(65536 / entryBits);
            else
                maxBatch = (ushort)(65529 / entryBits);

            do
            {
                var record = new TextRecord();
                record.Style.SetBits(flags);
                // One glyph-count byte plus optional fields. Stream order is font id, color, X, Y,
                // font height, glyph count, and the offsets below follow that order.
                var size = 1;
                if (record.Style.HasXOffset())
                    size += 2;
                if (record.Style.HasYOffset())
                    size += 2;
                if (record.Style.HasColor())
                    size += colorSize;
                if (record.Style.HasFont())
                    size += 4;

                if (source.ReadBytes(buffer, 0, size) != size)
                    return StringTable.Get(1990521466);
                int offset;
                offset = 0;
                if (record.Style.HasFont())
                {
                    record.Font = typeResolver(BinaryStreamReader.ReadUInt16(buffer, 0)) as FontResource;
                    offset = 2;
                }
                if (record.Style.HasColor())
                {
                    record.Color = entryReader.ReadEntry(buffer, offset);
                    offset += colorSize;
                }
                if (record.Style.HasXOffset())
                {
                    record.Offset.X = BinaryStreamReader.ReadInt16(buffer, offset);
                    offset += 2;
                }
                if (record.Style.HasYOffset())
                {
                    record.Offset.Y = BinaryStreamReader.ReadInt16(buffer, offset);
                    offset += 2;
                }
                if (record.Style.HasFont())
                {
                    record.Height = BinaryStreamReader.ReadUInt16(buffer, offset);
                    offset += 2;
                }

                ushort glyphCount = buffer[offset];
                var glyphs = new TextRecord.GlyphEntry[glyphCount];
                if (glyphCount > 0)
                {
                    // Example: 3 glyphs with 12-bit entries give 36 bits, read as 5 bytes, with
                    // entries at bits 0, 12 and 24.
                    var batch = Math.Min(maxBatch, glyphCount);
                    var batchBits = entryBits * batch;
                    var byteCount = (batchBits + 7) / 8;
                    if (buffer.Length < byteCount)
                        buffer = new byte[byteCount];
                    int glyphIndex = 0;
                    int bitPosition = 0;
                    int loaded = 0;
                    for (;;)
                    {
                        var end = bitPosition + batchBits;
                        // Extends loaded until bits up to end are in buffer; bits of a byte
                        // carried from the last batch are already there.
                        if (!source.TryReadBitBytes(buffer, ref loaded, end))
                            return StringTable.Get(1990521466);
                        // The widths choose one of four loops. A field wider than 32 bits is read
                        // from its last 32 bits only.
                        if (glyphBits <= 32 && advanceBits <= 32)
                        {
                            while (bitPosition < end)
                            {
                                glyphs[glyphIndex].Index = BinaryStreamReader.ReadUnsignedBits(buffer, bitPosition, glyphBits);
                                glyphs[glyphIndex].Advance = BinaryStreamReader.ReadSignedBits(buffer, bitPosition + glyphBits, advanceBits);
                                ++glyphIndex;
                                bitPosition += entryBits;
                            }
                        }
                        else if (glyphBits <= 32)
                        {
                            while (bitPosition < end)
                            {
                                glyphs[glyphIndex].Index = BinaryStreamReader.ReadUnsignedBits(buffer, bitPosition, glyphBits);
                                glyphs[glyphIndex].Advance = BinaryStreamReader.ReadSignedBits(buffer, bitPosition + glyphBits + (advanceBits - 32), 32);
                                ++glyphIndex;
                                bitPosition += entryBits;
                            }
                        }
                        else if (advanceBits <= 32)
                        {
                            while (bitPosition < end)
                            {
                                glyphs[glyphIndex].Index = BinaryStreamReader.ReadUnsignedBits(buffer, bitPosition + (glyphBits - 32), 32);
                                glyphs[glyphIndex].Advance = BinaryStreamReader.ReadSignedBits(buffer, bitPosition + glyphBits, advanceBits);
                                ++glyphIndex;
                                bitPosition += entryBits;
                            }
                        }
                        else
                        {
                            while (bitPosition < end)
                            {
                                glyphs[glyphIndex].Index = BinaryStreamReader.ReadUnsignedBits(buffer, bitPosition + (glyphBits - 32), 32);
                                glyphs[glyphIndex].Advance = BinaryStreamReader.ReadSignedBits(buffer, bitPosition + glyphBits + (advanceBits - 32), 32);
                                ++glyphIndex;
                                bitPosition += entryBits;
                            }
                        }
                        if (glyphIndex >= glyphCount)
                            break;
                        if (batch > glyphCount - glyphIndex)
                        {
                            batch = (ushort)(glyphCount - glyphIndex);
                            batchBits = entryBits * batch;
                        }
                        // The last byte, if partly used, moves to buffer[0]; loaded becomes 1 and
                        // bitPosition becomes its count of used bits, so the next batch continues
                        // mid-byte. Example: 36 bits over 5 bytes moves byte 4 to 0 and sets
                        // bitPosition to 4.
                        loaded -= bitPosition / 8;
                        if ((bitPosition % 8) != 0)
                            buffer[loaded - 1] = buffer[bitPosition / 8];
                        bitPosition %= 8;
                    }
                }
                record.Glyphs = glyphs;
                records.Add(record);

                if (!TryReadByte(ref flags))
                    return StringTable.Get(1990521466);
            } while (flags != 0);
            records.TrimExcess();
        }
        text.Records = records;
        return null;
    }

    /// <summary>
    /// Reads a code, bounds and 16-bit options, then one block sized by those options: font id and
    /// height 4, color 4, max length 2, layout 9. The largest block, 19 bytes, fits in buffer.
    /// </summary>
    private static string ReadEditText(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var stream = reader.source;
        var data = reader.buffer;
        if (stream.ReadBytes(data, 0, 2) != 2)
            return StringTable.Get(1990521466);
        var field = new EditTextDefinition();
        field.Code = BinaryStreamReader.ReadUInt16(data, 0);

        if (!reader.TryReadRange(ref field.Bounds))
            return StringTable.Get(1990521466);
        if (stream.ReadBytes(data, 0, 2) != 2)
            return StringTable.Get(1990521466);
        field.Options.SetBits(BinaryStreamReader.ReadUInt16(data, 0));
        var size = 0;

        if (field.Options.HasFont())
            size += 4;
        if (field.Options.HasTextColor())
            size += 4;
        if (field.Options.HasMaxLength())
            size += 2;
        if (field.Options.HasLayout())
            size += 9;

        if (stream.ReadBytes(data, 0, size) != size)
            return StringTable.Get(1990521466);
        int offset = 0;

        if (field.Options.HasFont())
        {
            field.Font = reader.typeResolver(BinaryStreamReader.ReadUInt16(data, 0)) as StreamDataBase;
            field.FontHeight = BinaryStreamReader.ReadUInt16(data, 2);
            offset = 4;
        }
        if (field.Options.HasTextColor())
        {
            field.TextColor = ReadRgba(data, offset);
            offset += 4;
        }
        else
        {
            // Without the color flag the field gets an empty color rather than a default one.
            field.TextColor = ColorValue2.Empty();
        }
        if (field.Options.HasMaxLength())
        {
            field.MaxLength = BinaryStreamReader.ReadUInt16(data, offset);
            offset += 2;
        }
        if (field.Options.HasLayout())
        {
            // The 9 layout bytes are an alignment byte, then left margin, right margin and indent
            // (16-bit each), then a signed 16-bit leading.
            field.Alignment = (TextAlignment)data[offset];
            field.LeftMargin = BinaryStreamReader.ReadUInt16(data, offset = offset + 1);
            field.RightMargin = BinaryStreamReader.ReadUInt16(data, offset = offset + 2);
            field.Indent = BinaryStreamReader.ReadUInt16(data, offset = offset + 2);
            field.Leading = BinaryStreamReader.ReadInt16(data, offset = offset + 2);
        }

        // The variable name is always present; the initial text only when its flag is set.
        if (!reader.TryReadPrefixedString(ref field.VariableName))
            return StringTable.Get(1990521466);
        if (field.Options.HasText() && !reader.TryReadPrefixedString(ref field.InitialText))
            return StringTable.Get(1990521466);

        field.Context = reader.imageSource;

        result = field;
        return null;
    }

    /// <summary>
    /// Disposes and detaches the wrapped stream, so a second call skips it. Then drops the scratch
    /// arrays and delegates and disposes both helpers. With buffer null, no further reads can work.
    /// </summary>
    public void Dispose()
    {
        if (source.GetStream() != null)
        {
            source.GetStream().Dispose();
            source.SetStream(null);
        }

        buffer = null;
        charBuffer = null;
        encoding = null;
        typeResolver = null;
        contentReader = null;
        shapeReader.Dispose();
        rangeTracker.Dispose();
    }

    public BinaryStreamReader GetSource()
    {
        return source;
    }

    public void SetSource(BinaryStreamReader value)
    {
        source = value;
    }

    internal byte[] GetBuffer()
    {
        return buffer;
    }

    /// <summary>
    /// A replacement should hold at least 80 bytes, because TryReadHeaderBlock and several fixed
    /// reads write into it without checking its size.
    /// </summary>
    internal void SetBuffer(byte[] value)
    {
        buffer = value;
    }

    public byte GetVersion()
    {
        return version;
    }

    /// <summary>
    /// Changes how later clip actions and strings are read; see version.
    /// </summary>
    public void SetVersion(byte value)
    {
        version = value;
    }

    public Encoding GetEncoding()
    {
        return encoding;
    }

    public void SetEncoding(Encoding value)
    {
        encoding = value;
    }

    public ImageSource GetContext()
    {
        return imageSource;
    }

    public void SetContext(ImageSource value)
    {
        imageSource = value;
    }

    public TypeResolver GetTypeResolver()
    {
        return typeResolver;
    }

    public void SetTypeResolver(TypeResolver value)
    {
        typeResolver = value;
    }

    public ContentReader GetContentReader()
    {
        return contentReader;
    }

    public void SetContentReader(ContentReader value)
    {
        contentReader = value;
    }

    public WarningCallback GetWarningCallback()
    {
        return warningCallback;
    }

    public void SetWarningCallback(WarningCallback value)
    {
        warningCallback = value;
    }

    /// <summary>
    /// Eight bytes: byte 0 selects compressed or uncompressed, bytes 1 and 2 must match fixed
    /// values, byte 3 is the version and bytes 4 to 7 the file length. It does not call SetVersion,
    /// and its errors come from separate table entries.
    /// </summary>
    public string ReadHeaderMagic(ref FileHeader header)
    {
        if (source.ReadBytes(buffer, 0, 8) != 8)
            return StringTable.Get(1990502481);

        if (buffer[2] != 0x53 || buffer[1] != 0x57)
            return StringTable.Get(1990502535);

        if (buffer[0] == 0x46)
            header.IsCompressed = false;
        else if (buffer[0] == 0x43)
            header.IsCompressed = true;
        else
            return StringTable.Get(1990502535);

        header.Version = buffer[3];
        header.FileLength = BinaryStreamReader.ReadUInt32(buffer, 4);
        return null;
    }

    /// <summary>
    /// Reads the frame-size box, then 4 bytes: a raw 16-bit frame rate and the frame count.
    /// consumed counts both.
    /// </summary>
    public string ReadHeaderExtra(ref FileHeader header, ref int consumed)
    {
        if (!TryReadRange(ref header.FrameSize, ref consumed))
            return StringTable.Get(1990502576);

        if (source.ReadBytes(buffer, 0, 4) != 4)
            return StringTable.Get(1990502576);
        consumed = consumed + 4;

        header.FrameRate.RawValue = BinaryStreamReader.ReadUInt16(buffer, 0);
        header.FrameCount = BinaryStreamReader.ReadUInt16(buffer, 2);
        return null;
    }

    /// <summary>
    /// A 16-bit header holds the kind in its top 10 bits and the length in its low 6 bits; a length
    /// of 63 means a 32-bit length follows. Example: 0x0086 gives kind 2 and length 6, while 0x00BF
    /// gives kind 2 with a 32-bit length next.
    /// </summary>
    public string ReadRecord(ref BaseOperand record)
    {
        uint length;
        string error;
        AtomKind kind;
        long consumed;

        ushort header = 0;
        if (!TryReadUShort(ref header))
            return StringTable.Get(1990521466);

        kind = (AtomKind)(ushort)(header >> 6);
        length = header & 63u;
        if (length == 63u && !TryReadUInt(ref length))
            return StringTable.Get(1990521466);

        // The position is taken after the header, so consumed is compared with the body length
        // alone. The wrapped stream must report Position.
        long start = source.GetStream().Position;

        switch (kind)
        {
            case AtomKind.End:
                error = ReadEnd(this, ref record, length);
                break;
            case AtomKind.ShowFrame:
                error = ReadShowFrame(this, ref record, length);
                break;
            case AtomKind.SetBackgroundColor:
                error = ReadBackgroundColor(this, ref record, length);
                break;
            case AtomKind.DefineShape:
                error = ReadShape(this, ref record, length);
                break;
            case AtomKind.DefineShape2:
                error = ReadShape2(this, ref record, length);
                break;
            case AtomKind.DefineShape3:
                error = ReadShape3(this, ref record, length);
                break;
            case AtomKind.DefineShape4:
                error = ReadShape4(this, ref record, length);
                break;
            case AtomKind.DefineMorphShape:
                error = ReadMorphShape(this, ref record, length);
                break;
            case AtomKind.DefineMorphShape2:
                error = ReadMorphShape2(this, ref record, length);
                break;
            case AtomKind.PlaceObject:
                error = ReadPlaceObject(this, ref record, length);
                break;
            case AtomKind.PlaceObject2:
                error = ReadPlaceObject2(this, ref record, length);
                break;
            case AtomKind.PlaceObject3:
                error = ReadPlaceObject3(this, ref record, length);
                break;
            case AtomKind.RemoveObject:
                error = ReadRemoveObject(this, ref record, length);
                break;
            case AtomKind.RemoveObject2:
                error = ReadRemoveObject2(this, ref record, length);
                break;
            case AtomKind.DefineFont:
                error = ReadFont(this, ref record, length);
                break;
            case AtomKind.DefineFontInfo:
                error = ReadFontInfo(this, ref record, length);
                break;
            case AtomKind.DefineFontInfo2:
                error = ReadFontInfo2(this, ref record, length);
                break;
            case AtomKind.DefineFont2:
                error = ReadFont2(this, ref record, length);
                break;
            case AtomKind.DefineFont3:
                error = ReadFont3(this, ref record, length);
                break;
            case AtomKind.DefineText:
                error = ReadText(this, ref record, length);
                break;
            case AtomKind.DefineText2:
                error = ReadText2(this, ref record, length);
                break;
            case AtomKind.DefineEditText:
                error = ReadEditText(this, ref record, length);
                break;
            case AtomKind.DefineSprite:
                error = ReadSprite(this, ref record, length);
                break;
            case AtomKind.DefineBits:
                error = ReadJpeg(this, ref record, length);
                break;
            case AtomKind.JpegTables:
                error = ReadJpegTables(this, ref record, length);
                break;
            case AtomKind.DefineBitsJpeg2:
                error = ReadJpeg2(this, ref record, length);
                break;
            case AtomKind.DefineBitsJpeg3:
                error = ReadJpeg3(this, ref record, length);
                break;
            case AtomKind.DefineBitsJpeg4:
                error = ReadJpeg4(this, ref record, length);
                break;
            case AtomKind.DefineBitsLossless:
                error = ReadLossless(this, ref record, length);
                break;
            case AtomKind.DefineBitsLossless2:
                error = ReadLossless2(this, ref record, length);
                break;
            case AtomKind.DefineButton:
                error = ReadButton(this, ref record, length);
                break;
            case AtomKind.DefineButtonTransform:
                error = ReadButtonTransform(this, ref record, length);
                break;
            case AtomKind.DefineButton2:
                error = ReadButton2(this, ref record, length);
                break;
            case AtomKind.DoAction:
                error = ReadDoAction(this, ref record, length);
                break;
            case AtomKind.DoInitAction:
                error = ReadInitAction(this, ref record, length);
                break;
            case AtomKind.FrameLabel:
                error = ReadFrameLabel(this, ref record, length);
                break;
            case AtomKind.ExportAssets:
                error = ReadExports(this, ref record, length);
                break;
            default:
                // Unknown kinds are skipped by length, and the record is set to null.
                error = SkipRecord(ref record, length, null);
                break;
        }

        if (error != null)
            return error;

        // Handlers may stop before the declared end, and the rest is skipped here. Going past the
        // end, or a negative difference, is an error. Example: length 40 with 32 bytes read skips
        // 8.
        consumed = source.GetStream().Position - start;

        if (consumed != length)
        {
            if (consumed < 0L || consumed > length)
                return StringTable.Get(1990521517);
            if (!source.Advance(ref buffer, length - (uint)consumed))
                return StringTable.Get(1990521466);
        }
        return null;
    }

    public bool SkipBytes(uint count)
    {
        return source.Advance(ref buffer, count);
    }

    /// <summary>
    /// A length of 0 skips nothing. The record is set to the given value, which is null for unknown
    /// kinds.
    /// </summary>
    private string SkipRecord(ref BaseOperand record, uint length, BaseOperand value)
    {
        if (length > 0 && !source.Advance(ref buffer, length))
            return StringTable.Get(1990521466);
        record = value;
        return null;
    }

    /// <summary>
    /// End and show-frame records carry no parsed body and map to shared singleton instances.
    /// </summary>
    private static string ReadEnd(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        return reader.SkipRecord(ref result, length, ZeroOperand.Instance);
    }

    private static string ReadShowFrame(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        return reader.SkipRecord(ref result, length, FrameMarker.Instance);
    }

    /// <summary>
    /// Three RGB bytes, read as an opaque color.
    /// </summary>
    private static string ReadBackgroundColor(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var background = new BorderShape();
        if (!reader.TryReadRgb(ref background.ShapeStyleValue))
            return StringTable.Get(1990521466);

        result = background;
        return null;
    }

    private static string ReadShape(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        return reader.ReadShapeRecord(ref result, length, new DefaultKindSource(), reader.shapeReader.GetCompactFlagReader());
    }

    private static string ReadShape2(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        return reader.ReadShapeRecord(ref result, length, new CategoryProvider(), reader.shapeReader.GetCompactReader());
    }

    private static string ReadShape3(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        return reader.ReadShapeRecord(ref result, length, new EmptyStatement(), reader.shapeReader.GetWideFlatReader());
    }

    /// <summary>
    /// Reads a code, bounds, and then paths through the shared shape reader with the given path
    /// reader. The finally block resets the shape reader even when path reading fails.
    /// </summary>
    private string ReadShapeRecord(ref BaseOperand result, uint length, CallableBase shape, ShapeReader.ShapeReaderBase pathReader)
    {
        if (!TryReadUShort(ref shape.Code))
            return StringTable.Get(1990521466);

        if (!TryReadRange(ref shape.Source))
            return StringTable.Get(1990521466);
        try
        {
            string error = shapeReader.ReadPaths(ref shape.Arguments, pathReader);
            if (error != null)
                return error;
        }
        finally
        {
            shapeReader.Reset();
        }
        shape.Arguments.TrimExcess();
        result = shape;
        return null;
    }

    /// <summary>
    /// Like ReadShapeRecord, but with a second bounds box and a flags byte before the paths.
    /// </summary>
    private static string ReadShape4(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var shape = new OutlinedShape();
        if (!reader.TryReadUShort(ref shape.Code))
            return StringTable.Get(1990521466);
        if (!reader.TryReadRange(ref shape.Source))
            return StringTable.Get(1990521466);

        if (!reader.TryReadRange(ref shape.EdgeBounds))
            return StringTable.Get(1990521466);

        byte flags = 0;
        if (!reader.TryReadByte(ref flags))
            return StringTable.Get(1990521466);
        shape.Flags.SetBits(flags);

        try
        {
            string error = reader.shapeReader.ReadPaths(ref shape.Arguments, reader.shapeReader.GetWideReader());
            if (error != null)
                return error;
        }
        finally
        {
            reader.shapeReader.Reset();
        }
        shape.Arguments.TrimExcess();

        result = shape;
        return null;
    }

    /// <summary>
    /// Reads a code, two bounds boxes and a 32-bit offset for the range tracker. result is set only
    /// when segments come back non-null; otherwise the method reports success and leaves the record
    /// unchanged.
    /// </summary>
    private static string ReadMorphShape(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var shape = new ConstantOperator();
        if (!reader.TryReadUShort(ref shape.Code))
            return StringTable.Get(1990521466);

        if (!reader.TryReadRange(ref shape.Stroke))
            return StringTable.Get(1990521466);

        if (!reader.TryReadRange(ref shape.Fill))
            return StringTable.Get(1990521466);

        uint offset = 0;
        if (!reader.TryReadUInt(ref offset))
            return StringTable.Get(1990521466);
        try
        {
            string error = reader.rangeTracker.ReadSegments(ref shape.Segments, offset, reader.rangeTracker.GetNarrowReader());
            if (error != null)
                return error;
        }
        finally
        {
            reader.rangeTracker.Reset();
        }
        if (shape.Segments != null)
        {
            shape.Segments.TrimExcess();
            result = shape;
        }
        return null;
    }

    /// <summary>
    /// Like ReadMorphShape, with two extra edge boxes and a flags byte before the offset.
    /// </summary>
    private static string ReadMorphShape2(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var shape = new OutlinedMorphShape();
        if (!reader.TryReadUShort(ref shape.Code))
            return StringTable.Get(1990521466);
        if (!reader.TryReadRange(ref shape.Stroke))
            return StringTable.Get(1990521466);
        if (!reader.TryReadRange(ref shape.Fill))
            return StringTable.Get(1990521466);
        if (!reader.TryReadRange(ref shape.StartEdgeBounds))
            return StringTable.Get(1990521466);
        if (!reader.TryReadRange(ref shape.EndEdgeBounds))
            return StringTable.Get(1990521466);

        byte flags = 0;
        if (!reader.TryReadByte(ref flags))
            return StringTable.Get(1990521466);
        shape.Flags.SetBits(flags);
        uint offset = 0;
        if (!reader.TryReadUInt(ref offset))
            return StringTable.Get(1990521466);
        try
        {
            string error = reader.rangeTracker.ReadSegments(ref shape.Segments, offset, reader.rangeTracker.GetWideReader());
            if (error != null)
                return error;
        }
        finally
        {
            reader.rangeTracker.Reset();
        }
        if (shape.Segments != null)
        {
            shape.Segments.TrimExcess();
            result = shape;
        }
        return null;
    }

    /// <summary>
    /// Reads a code and frame count, then hands the remaining length (record length − 4, or 0 if
    /// shorter) to contentReader, which must be set.
    /// </summary>
    private static string ReadSprite(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var data = reader.buffer;
        if (reader.source.ReadBytes(data, 0, 4) != 4)
            return StringTable.Get(1990521466);

        var sprite = new NullOperator();
        sprite.Code = BinaryStreamReader.ReadUInt16(data, 0);
        int frameCount = BinaryStreamReader.ReadUInt16(data, 2);
        string error = reader.contentReader(ref sprite.Context, ref frameCount, length <= 4u ? 0u : length - 4u);
        if (error != null)
            return error;

        sprite.Context.Records.TrimExcess();
        sprite.Options = reader.imageSource;

        result = sprite;
        return null;
    }

    /// <summary>
    /// After a 16-bit code, the rest of the record is image data; a length of 2 or less is
    /// rejected. Takes JpegTables from the context's document, so the context must be set.
    /// </summary>
    private static string ReadJpeg(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var image = new BufferedStreamView();
        if (!reader.TryReadUShort(ref image.Code))
            return StringTable.Get(1990521466);

        var size = (int)length - 2;
        if (size <= 0)
            return StringTable.Get(1990521517);

        var data = new byte[size];
        if (reader.source.ReadBytes(data, 0, size) != size)
            return StringTable.Get(1990521466);
        image.Data = data;

        image.reader = reader.GetContext().GetDocument().JpegTables;
        result = image;
        return null;
    }

    /// <summary>
    /// The whole record is table data. Lengths above int.MaxValue turn negative in the cast and are
    /// rejected; 0 gives an empty array.
    /// </summary>
    private static string ReadJpegTables(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var size = (int)length;
        if (size < 0)
            return StringTable.Get(1990521517);

        var data = new byte[size];
        if (size > 0 && reader.source.ReadBytes(data, 0, size) != size)
            return StringTable.Get(1990521466);

        var tables = new TableData();
        tables.Data = data;
        result = tables;
        return null;
    }

    private static string ReadJpeg2(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var image = new JpegImage();
        if (!reader.TryReadUShort(ref image.Code))
            return StringTable.Get(1990521466);

        var size = (int)length - 2;
        if (size <= 0)
            return StringTable.Get(1990521517);

        var data = new byte[size];
        if (reader.source.ReadBytes(data, 0, size) != size)
            return StringTable.Get(1990521466);
        image.Data = data;
        result = image;
        return null;
    }

    /// <summary>
    /// Reads a code and a 32-bit image size, then the image bytes; the remainder is alpha data.
    /// Example: length 1000 and size 900 leave 1000 − 6 − 900 = 94 alpha bytes. Sizes of 2^31 or
    /// more turn negative in the cast and are rejected.
    /// </summary>
    private static string ReadJpeg3(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var data = reader.buffer;
        if (reader.source.ReadBytes(data, 0, 6) != 6)
            return StringTable.Get(1990521466);
        var image = new JpegImageWithAlpha();
        image.Code = BinaryStreamReader.ReadUInt16(data, 0);
        var size = (int)BinaryStreamReader.ReadUInt32(data, 2);
        if (size <= 0 || size > (long)length - 6)
            return StringTable.Get(1990521517);
        var bytes = new byte[size];
        if (reader.source.ReadBytes(bytes, 0, size) != size)
            return StringTable.Get(1990521466);
        image.Data = bytes;
        size = (int)length - 6 - size;
        if (size < 0)
            return StringTable.Get(1990521517);
        // Alpha bytes are read only when HasAlpha is true, and must then be non-empty; otherwise
        // ReadRecord skips them.
        if (image.HasAlpha())
        {
            if (size <= 0)
                return StringTable.Get(1990521517);
            bytes = new byte[size];
            if (reader.source.ReadBytes(bytes, 0, size) != size)
                return StringTable.Get(1990521466);
            image.AlphaData = new ZlibDecoder(bytes);
        }
        result = image;
        return null;
    }

    /// <summary>
    /// Like ReadJpeg3, with an 8-byte header that ends in a 16-bit deblocking value at offset 6.
    /// </summary>
    private static string ReadJpeg4(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var data = reader.buffer;
        if (reader.source.ReadBytes(data, 0, 8) != 8)
            return StringTable.Get(1990521466);
        var image = new JpegImageWithDeblocking();
        image.Code = BinaryStreamReader.ReadUInt16(data, 0);
        var size = (int)BinaryStreamReader.ReadUInt32(data, 2);
        if (size <= 0 || size > (long)length - 8)
            return StringTable.Get(1990521517);
        image.Deblocking.RawValue = BinaryStreamReader.ReadUInt16(data, 6);
        var bytes = new byte[size];
        if (reader.source.ReadBytes(bytes, 0, size) != size)
            return StringTable.Get(1990521466);
        image.Data = bytes;
        size = (int)length - 8 - size;
        if (size < 0)
            return StringTable.Get(1990521517);
        if (image.HasAlpha())
        {
            if (size <= 0)
                return StringTable.Get(1990521517);
            bytes = new byte[size];
            if (reader.source.ReadBytes(bytes, 0, size) != size)
                return StringTable.Get(1990521466);
            image.AlphaData = new ZlibDecoder(bytes);
        }
        result = image;
        return null;
    }

    /// <summary>
    /// Reads a code, a format byte and two 16-bit values. The color-mapped format adds a
    /// last-palette-index byte and a palette array one longer (255 gives 256), making the header 8
    /// bytes. The rest is compressed data; palette entries are only allocated here.
    /// </summary>
    private static string ReadLossless(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var data = reader.buffer;
        if (reader.source.ReadBytes(data, 0, 7) != 7)
            return StringTable.Get(1990521466);
        var image = new ByteSourceNode();
        image.Code = BinaryStreamReader.ReadUInt16(data, 0);
        image.Reader = (ByteSourceNode.PixelFormat)data[2];
        image.OriginX = BinaryStreamReader.ReadUInt16(data, 3);
        image.OriginY = BinaryStreamReader.ReadUInt16(data, 5);
        int headerSize = 7;
        if (image.Reader == ByteSourceNode.PixelFormat.ColorMapped)
        {
            byte lastIndex = 0;
            if (!reader.TryReadByte(ref lastIndex))
                return StringTable.Get(1990521466);
            image.Records = new ColorValue2[lastIndex + 1];
            ++headerSize;
        }
        var size = (int)length - headerSize;
        if (size <= 0)
            return StringTable.Get(1990521517);
        var bytes = new byte[size];
        if (reader.source.ReadBytes(bytes, 0, size) != size)
            return StringTable.Get(1990521466);
        image.Style = new ZlibDecoder(bytes);
        result = image;
        return null;
    }

    /// <summary>
    /// Same layout as ReadLossless, producing a BitmapTag.
    /// </summary>
    private static string ReadLossless2(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var data = reader.buffer;
        if (reader.source.ReadBytes(data, 0, 7) != 7)
            return StringTable.Get(1990521466);
        var image = new BitmapTag();
        image.Code = BinaryStreamReader.ReadUInt16(data, 0);
        image.Bitmap = (BitmapTag.PixelFormat)data[2];
        image.OriginX = BinaryStreamReader.ReadUInt16(data, 3);
        image.OriginY = BinaryStreamReader.ReadUInt16(data, 5);
        int headerSize = 7;
        if (image.Bitmap == BitmapTag.PixelFormat.ColorMapped)
        {
            byte lastIndex = 0;
            if (!reader.TryReadByte(ref lastIndex))
                return StringTable.Get(1990521466);
            image.Records = new ColorValue2[lastIndex + 1];
            ++headerSize;
        }
        var size = (int)length - headerSize;
        if (size <= 0)
            return StringTable.Get(1990521517);
        var bytes = new byte[size];
        if (reader.source.ReadBytes(bytes, 0, size) != size)
            return StringTable.Get(1990521466);
        image.Style = new ZlibDecoder(bytes);
        result = image;
        return null;
    }

    /// <summary>
    /// A zero-terminated string, then an optional flag byte that is read only when bytes remain in
    /// the record.
    /// </summary>
    private static string ReadFrameLabel(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        var consumed = 0;
        var label = new TextMatchOptions();
        if (!reader.TryReadPrefixedString(ref label.Text, ref consumed))
            return StringTable.Get(1990521466);
        if (consumed < length)
        {
            byte anchor = 0;
            if (!reader.TryReadByte(ref anchor))
                return StringTable.Get(1990521466);

            label.IsEnabled = anchor != 0;
        }

        result = label;
        return null;
    }

    /// <summary>
    /// A 16-bit count, then for each entry a 16-bit id and a zero-terminated name.
    /// </summary>
    private static string ReadExports(BinaryRecordReader reader, ref BaseOperand result, uint length)
    {
        ushort count = 0;
        if (!reader.TryReadUShort(ref count))
            return StringTable.Get(1990521466);

        var entries = new ExportEntry[count];
        for (ushort index = 0; index < count; index++)
        {
            if (!reader.TryReadUShort(ref entries[index].Id))
                return StringTable.Get(1990521466);
            if (!reader.TryReadPrefixedString(ref entries[index].Name))
                return StringTable.Get(1990521466);
        }
        var list = new ListNode();
        list.Entries = entries;
        result = list;
        return null;
    }
}
