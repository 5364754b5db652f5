/*
 * Reads a record-based binary stream into lookup tables of core items, and also defines an element
 * type whose numeric entries are read and written by string key. The reader connects a
 * RecordParser to its own object table, name table and label maps through delegates. ReadEntry
 * prepares the stream and reads header data, then ParseContent fills a LookupTable by calling
 * ReadElements, which the parser can also call back into. Each step reports failure as a non-null
 * string and success as null. The object and name tables hold data for one ParseContent call and
 * are emptied at its end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class PdfDocumentReader : System.IDisposable
{
    /// <summary>
    /// ObjectTable and NameTable2 are struct fields, so Init must run before the resolver delegate
    /// is created. Binding a delegate to this.objectTable.Lookup boxes a copy of the struct, and
    /// that copy shares the dictionary only because Init already assigned it. The value sink
    /// resolves a goto against labels already seen. Otherwise it sets LabelIndex to -1 and queues
    /// the statement under its label, so ReadElements can fill in the index when the marker
    /// arrives.
    /// </summary>
    public PdfDocumentReader(System.IO.Stream stream, bool leaveOpen)
    {
        this.stream = stream;
        this.objectTable.Init();
        this.nameTable.Init();
        this.parser = new RecordParser(new BitStreamReader(stream));
        this.parser.SetObjectResolver(new RecordParser.ObjectResolver(this.objectTable.Lookup));
        this.parser.SetElementReader(new RecordParser.ElementReader(ReadElements));
        this.parser.SetValueSink(new RecordParser.ValueSink(delegate (string label, GoToLabelStatement statement)
        {
            if (this.labels.TryGetValue(label, out statement.LabelIndex))
            {
                return;
            }
            statement.LabelIndex = -1;
            List<GoToLabelStatement> waiting;
            if (this.pendingGotos.TryGetValue(label, out waiting))
            {
                waiting.Add(statement);
                return;
            }
            waiting = new List<GoToLabelStatement>();
            waiting.Add(statement);
            this.pendingGotos.Add(label, waiting);
        }));
        this.leaveOpen = leaveOpen;
    }

    /// <summary>
    /// Closes the stream of the parser's current reader unless leaveOpen is set. After
    /// PrepareDecoding this may be a buffering or inflating wrapper rather than the constructor's
    /// stream. PrepareDecoding clears leaveOpen when it installs an inflater, so that wrapper is
    /// closed here.
    /// </summary>
    public void Close2()
    {
        if (!this.leaveOpen)
        {
            this.parser.GetReader().GetStream().Close();
        }
        this.stream = null;
    }

    public void Dispose()
    {
        this.Close2();
    }

    /// <summary>
    /// Runs three steps in order and stops at the first one that returns a non-null string: header
    /// read, stream preparation, then frame info. count starts at 8 and only ReadFrameInfo can
    /// change it. A null result means all three succeeded.
    /// </summary>
    public string ReadEntry(ref GlyphRunInfo info, out int count)
    {
        count = 8;
        string text = this.parser.ReadHeader(ref info);
        string result;
        if (text != null)
        {
            result = text;
        }
        else
        {
            text = PdfDocumentReader.PrepareDecoding(ref info, this.parser, ref this.leaveOpen);
            if (text != null)
            {
                result = text;
            }
            else
            {
                result = this.parser.ReadFrameInfo(ref info, ref count);
            }
        }
        return result;
    }

    /// <summary>
    /// The read limit comes from info.Color and start. With Color 1000 and start 200 the limit is
    /// 800, while a negative start, or a start at or past Color, gives 0. info.Weight is the number
    /// of segment slots requested. Named objects are copied into objects only when the result is
    /// null, and the per-call state is cleared either way.
    /// </summary>
    public string ParseContent(ScriptDocument document, ref GlyphRunInfo info, int start, ref LookupTable table, Dictionary<string, IndexedObjectBase> objects)
    {
        this.parser.SetDocument(document);
        int num = info.Weight;
        string text = this.ReadElements(ref table, ref num, (start < 0 || info.Color <= start) ? 0U : (info.Color - (uint)start));
        // This one result string counts as success only when the stream position equals
        // info.Color. Otherwise it is replaced by a formatted message that carries the string and
        // both positions.
        if (text != null && object.ReferenceEquals(text, ManifestStrings.ResolveString(-42048684)))
        {
            long position = this.parser.GetReader().GetStream().Position;
            if (position != info.Color)
            {
                text = string.Format(ManifestStrings.ResolveString(-42058950), text, info.Color, position);
            }
            else
            {
                text = null;
                // Trims Codes to the boundaries actually recorded, for example from 4 slots to 2.
                if (num < info.Weight)
                {
                    Array.Resize<int>(ref table.Codes, num);
                }
            }
        }
        if (text == null)
        {
            this.nameTable.Apply(this.objectTable, objects);
        }
        // Detaches the document and empties both tables so nothing carries over into the next
        // call.
        this.parser.SetDocument(null);
        this.objectTable.Reset();
        this.nameTable.Reset();
        return text;
    }

    /// <summary>
    /// Fills table.Items with core elements and table.Codes with segment boundaries, each the item
    /// count at which a segment ends. Reused lists and arrays are cleared, and Codes is reallocated
    /// unless its length already equals count. It returns the parser's first non-null tag result,
    /// or null when a boundary or end marker stops the loop; count then becomes the number of
    /// boundaries recorded.
    /// </summary>
    private string ReadElements(ref LookupTable table, ref int count, uint length)
    {
        List<CoreBase> list = table.Items;
        if (list == null)
        {
            table.Items = (list = new List<CoreBase>());
        }
        else
        {
            list.Clear();
        }
        // A count below 1 is raised to 1 so there is always a slot for the first boundary.
        if (count < 1)
        {
            count = 1;
        }
        int[] array = table.Codes;
        if (array == null || array.Length != count)
        {
            table.Codes = (array = new int[count]);
        }
        else
        {
            Array.Clear(array, 0, array.Length);
        }
        // Labels and pending gotos are swapped for this table's own maps and restored after the
        // loop, so a nested call through the element reader delegate keeps its own label scope.
        Dictionary<string, int> dictionary = this.labels;
        this.labels = table.Index;
        if (this.labels == null)
        {
            table.Index = (this.labels = new Dictionary<string, int>(StringComparer.Ordinal));
        }
        else
        {
            this.labels.Clear();
        }
        // Gotos still pending when the loop ends keep LabelIndex -1, and their queues are dropped
        // when the previous map is restored.
        Dictionary<string, List<GoToLabelStatement>> dictionary2 = this.pendingGotos;
        this.pendingGotos = new Dictionary<string, List<GoToLabelStatement>>(StringComparer.Ordinal);
        StateHolder state = this.parser.GetDocument().GetGlobals();
        int num = 0;
        ElementHolder element = null;
        string text = null;
        for (;;)
        {
            text = this.parser.ReadTag(ref element);
            if (text != null)
            {
                break;
            }
            // Core elements become items. Indexed objects go to the object table, where the first
            // object with a given index is kept. Every other element is a control marker or a
            // special kind handled below.
            CoreBase core = element as CoreBase;
            if (core != null)
            {
                list.Add(core);
            }
            else if (element != null)
            {
                IndexedObjectBase indexed = element as IndexedObjectBase;
                if (indexed != null)
                {
                    this.objectTable.Add(indexed);
                }
                else
                {
                    // A boundary marker records the current item count as the end of segment num.
                    // With count 2 and items A and B followed by a boundary, Codes[0] becomes 2
                    // and reading continues. A second boundary fills Codes[1] and stops the loop.
                    if (element == DefaultKindProvider.Instance)
                    {
                        array[num] = list.Count;
                        if (++num < count)
                        {
                            continue;
                        }
                        break;
                    }
                    else if (element == NoneState.Instance)
                    {
                        // An end marker closes a last segment only if items were added since the
                        // previous boundary. After Codes[0] = 2 and one more item C, Codes[1]
                        // becomes 3 and count returns 2; with no new items nothing is recorded.
                        if ((((num > 0) ? array[num - 1] : 0) < list.Count))
                        {
                            array[num++] = list.Count;
                        }
                        break;
                    }
                    switch (element.Holder())
                    {
                        case ElementKind2.Profile:
                            {
                                // Only the first Profile buffer seen is stored in the document
                                // globals.
                                if (state.Profile == null)
                                {
                                    state.Profile = (element as DataBuffer);
                                }
                                break;
                            }
                        case ElementKind2.Marker:
                            {
                                // A marker's caption maps to the index of the segment being read.
                                // A repeated caption keeps its first index. Gotos queued for the
                                // caption receive that index, and their queue is removed.
                                MarkerElement marker = (MarkerElement)element;
                                if (this.labels.ContainsKey(marker.Caption))
                                {
                                    break;
                                }
                                this.labels.Add(marker.Caption, num);
                                List<GoToLabelStatement> waiting;
                                if (!this.pendingGotos.TryGetValue(marker.Caption, out waiting))
                                {
                                    break;
                                }
                                this.pendingGotos.Remove(marker.Caption);
                                int index = 0;
                                while (index < waiting.Count)
                                {
                                    waiting[index].LabelIndex = num;
                                    index++;
                                }
                                break;
                            }
                        case ElementKind2.NameTable:
                            {
                                // Names are merged by code, so a later name for the same code
                                // replaces an earlier one.
                                ShapeList shapes = (ShapeList)element;
                                this.nameTable.SetRange(shapes.Items);
                                break;
                            }
                    }
                }
            }
        }
        this.labels = dictionary;
        this.pendingGotos = dictionary2;
        count = num;
        return text;
    }

    /// <summary>
    /// Replaces the parser's reader so later reads go through a wrapper whose position is set to 8.
    /// When info.IsVisible is false, a stream that is neither seekable nor already buffering is
    /// wrapped in a BufferingStream. When it is true, a 16-bit big-endian value is read from the
    /// base stream and must pass the checks below before the data is read through a
    /// CountingDeflateStream. Returns an error string or null.
    /// </summary>
    public static string PrepareDecoding([System.Runtime.InteropServices.In] ref GlyphRunInfo info, RecordParser parser, ref bool leaveOpen)
    {
        System.IO.Stream stream = parser.GetReader().GetStream();
        if (!info.IsVisible)
        {
            if (!(stream is BufferingStream) && !stream.CanSeek)
            {
                BufferingStream buffered = new BufferingStream(stream);
                buffered.SetPosition(8L);
                parser.SetReader(new BitStreamReader(buffered));
            }
        }
        else
        {
            ushort num = 0;
            parser.GetReader().TryReadUInt16BigEndian(parser.GetBytes(), ref num);
            // The value must be a multiple of 31, its bits under 0xF00 must equal 0x800, and bit
            // 0x20 must be clear. For 0x789C, 30876 = 31 × 996, 0x789C & 0xF00 is 0x800 and bit
            // 0x20 is clear, so it passes.
            if ((num % 31 != 0))
            {
                return ManifestStrings.ResolveString(-42058908);
            }
            if (((num & 3872) != 2048))
            {
                if (((num & 3840) != 2048))
                {
                    return ManifestStrings.ResolveString(-42058923);
                }
                if (((num & 32) != 0))
                {
                    return ManifestStrings.ResolveString(-42058862);
                }
            }

            CountingDeflateStream inflater = new CountingDeflateStream(stream, System.IO.Compression.CompressionMode.Decompress, leaveOpen);
            inflater.SetPosition(8L);
            parser.SetReader(new BitStreamReader(inflater));
            leaveOpen = false;
        }
        parser.SetVersion(info.Alpha);
        // Below version 6, the system default encoding is used when its code page is 932 or 1252.
        // If only its Windows code page is 932, code page 932 is taken from
        // CodePagesEncodingProvider; in every other case 1252 is used.
        if (info.Alpha < 6)
        {
            Encoding encoding = Encoding.Default;
            if ((encoding.CodePage == 932 || encoding.CodePage == 1252))
            {
                parser.SetEncoding(encoding);
            }
            else if ((encoding.WindowsCodePage == 932))
            {
                parser.SetEncoding(System.Text.CodePagesEncodingProvider.Instance.GetEncoding(932));
            }
            else
            {
                parser.SetEncoding(System.Text.CodePagesEncodingProvider.Instance.GetEncoding(1252));
            }
        }
        return null;
    }

    private System.IO.Stream stream;

    private bool leaveOpen;

    private ObjectTable objectTable;

    private NameTable2 nameTable;

    /// <summary>
    /// Maps each label to a segment index for the table being read. ReadElements swaps it in and
    /// out, and the value sink reads it.
    /// </summary>
    private Dictionary<string, int> labels;

    /// <summary>
    /// Gotos seen before their label's marker, grouped by label.
    /// </summary>
    private Dictionary<string, List<GoToLabelStatement>> pendingGotos;

    private RecordParser parser;

    /// <summary>
    /// Maps object index to object in ascending index order. Add ignores an object whose index is
    /// already present, and Lookup returns null for an unknown index.
    /// </summary>
    private struct ObjectTable
    {
        public void Init()
        {
            this.items = new SortedDictionary<ushort, IndexedObjectBase>();
        }

        public void Reset()
        {
            this.items.Clear();
        }

        public void Add(IndexedObjectBase item)
        {
            if (!this.items.ContainsKey(item.Index))
            {
                this.items[item.Index] = item;
            }
        }

        public IndexedObjectBase Lookup(ushort index)
        {
            IndexedObjectBase result;
            this.items.TryGetValue(index, out result);
            return result;
        }

        private SortedDictionary<ushort, IndexedObjectBase> items;
    }

    /// <summary>
    /// Maps codes to names. Apply writes each name whose code resolves in the ObjectTable into the
    /// caller's dictionary, overwriting entries already there and skipping codes with no object.
    /// Codes are walked in ascending order, so when two codes carry the same name the higher code's
    /// object is kept.
    /// </summary>
    private struct NameTable2
    {
        public void Init()
        {
            this.names = new SortedDictionary<ushort, string>();
        }

        public void Reset()
        {
            this.names.Clear();
        }

        public void Set(NamedTag tag)
        {
            this.names[tag.Code] = tag.Label;
        }

        public void SetRange(NamedTag[] tags)
        {
            for (int i = 0; i < tags.Length; i++)
            {
                this.names[tags[i].Code] = tags[i].Label;
            }
        }

        public void Apply(ObjectTable table, Dictionary<string, IndexedObjectBase> objects)
        {
            foreach (KeyValuePair<ushort, string> keyValuePair in this.names)
            {
                IndexedObjectBase item = table.Lookup(keyValuePair.Key);
                if (item != null)
                {
                    objects[keyValuePair.Value] = item;
                }
            }
        }

        private SortedDictionary<ushort, string> names;
    }
}

internal sealed partial class FieldLayoutElement : Element
{
    public FieldLayoutElement()
    {
    }

    /// <summary>
    /// Both wrapping constructors throw ArgumentException when Initialize rejects the input, so an
    /// instance built this way holds a DictAtom.
    /// </summary>
    public FieldLayoutElement(Atom atom, IndirectObject obj) : this()
    {
        if (!this.Initialize(atom, obj))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public FieldLayoutElement(IndirectObject obj) : this()
    {
        if (!this.Initialize(obj))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Owned sets atom ownership to true and Shared sets it to false; any other mode leaves it
    /// untouched. Only the document is taken from source.
    /// </summary>
    public FieldLayoutElement(Element source, CreateMode mode = default) : this()
    {
        if (mode == CreateMode.Owned)
        {
            this.SetOwnsAtom(true);
        }
        if (mode == CreateMode.Shared)
        {
            this.SetOwnsAtom(false);
        }
        this.AttachDocument(source.GetDocument());
    }

    /// <summary>
    /// Succeeds only if the base accepts the atom and the resulting atom is a DictAtom. The
    /// &amp;&amp; skips the type test when the base fails.
    /// </summary>
    public override bool Initialize(Atom atom, IndirectObject obj)
    {
        return base.Initialize(atom, obj) && this.GetAtom() is DictAtom;
    }

    /// <summary>
    /// Appends seven keys after the base keys.
    /// </summary>
    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange(new string[]
        {
            ManifestStrings.ResolveString(-42021823),
            ManifestStrings.ResolveString(-42054987),
            ManifestStrings.ResolveString(-42072751),
            ManifestStrings.ResolveString(-42070639),
            ManifestStrings.ResolveString(-42055399),
            ManifestStrings.ResolveString(-42059125),
            ManifestStrings.ResolveString(-42055035)
        });
    }

    /// <summary>
    /// A non-default base kind is returned as is. Otherwise the single-letter keys E, H, L, N, O, P
    /// and T are Number, as is a ten-character key equal to the key GetVersion uses. Any other key,
    /// or null, gives the default.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags flags = base.GetKeyKind(key);
        if (flags != default(ElementFlags))
        {
            return flags;
        }
        if (key != null)
        {
            switch (key.Length)
            {
                case 1:
                    switch (key[0])
                    {
                        case 'E':
                        case 'H':
                        case 'L':
                        case 'N':
                        case 'O':
                        case 'P':
                        case 'T':
                            flags = ElementFlags.Number;
                            break;
                    }
                    break;
                case 10:
                    if ((key == ManifestStrings.ResolveString(-42021823)))
                    {
                        flags = ElementFlags.Number;
                    }
                    break;
            }
        }
        return flags;
    }

    /// <summary>
    /// Walks the keys in a fixed order: BeginKey, then the getter, then BeginBlock when the getter
    /// returns null. The final key gets no BeginBlock. Because the early return sits inside try,
    /// finally still clears the visitor and calls EndElement even when BeginElement declines. An
    /// exception goes to ReportError and is not rethrown, which ends the walk at the failing key.
    /// </summary>
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            this.SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42021823));
            if (this.GetVersion() == null)
            {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42054987));
            if (this.GetHeight() == null)
            {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42072751));
            // Each index is read while cachedValues carries the current visitor, and finally
            // detaches it even if a read throws.
            IList<int> indices = this.GetIndices();
            if (indices == null)
            {
                visitor.BeginBlock();
            }
            if (indices != null)
            {
                int count = indices.Count;
                try
                {
                    this.cachedValues.SetVisitor(this.GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        _ = indices[i];
                    }
                }
                finally
                {
                    this.cachedValues.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42070639));
            if (this.GetWidth() == null)
            {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42055399));
            if (this.GetLeft() == null)
            {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42059125));
            if (this.GetTop() == null)
            {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42055035));
            if (this.GetRight() == null)
            {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42071027));
            this.GetBottom();
        }
        catch (Exception ex)
        {
            visitor.ReportError(this, ex);
        }
        finally
        {
            this.SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    /// <summary>
    /// Each getter and setter pair reads and writes through the same key string.
    /// </summary>
    public double? GetVersion()
    {
        return this.GetDoubleValue(ManifestStrings.ResolveString(-42021823));
    }

    public void SetVersion(double? value)
    {
        this.SetDoubleValue(ManifestStrings.ResolveString(-42021823), value);
    }

    public int? GetHeight()
    {
        return this.GetIntValue(ManifestStrings.ResolveString(-42054987));
    }

    public void SetHeight(int? value)
    {
        this.SetIntValue(ManifestStrings.ResolveString(-42054987), value);
    }

    public int? GetWidth()
    {
        return this.GetIntValue(ManifestStrings.ResolveString(-42070639));
    }

    public void SetWidth(int? value)
    {
        this.SetIntValue(ManifestStrings.ResolveString(-42070639), value);
    }

    public int? GetLeft()
    {
        return this.GetIntValue(ManifestStrings.ResolveString(-42055399));
    }

    public void SetLeft(int? value)
    {
        this.SetIntValue(ManifestStrings.ResolveString(-42055399), value);
    }

    public int? GetTop()
    {
        return this.GetIntValue(ManifestStrings.ResolveString(-42059125));
    }

    public void SetTop(int? value)
    {
        this.SetIntValue(ManifestStrings.ResolveString(-42059125), value);
    }

    public int? GetRight()
    {
        return this.GetIntValue(ManifestStrings.ResolveString(-42055035));
    }

    public void SetRight(int? value)
    {
        this.SetIntValue(ManifestStrings.ResolveString(-42055035), value);
    }

    public int? GetBottom()
    {
        return this.GetIntValue(ManifestStrings.ResolveString(-42071027));
    }

    public void SetBottom(int? value)
    {
        this.SetIntValue(ManifestStrings.ResolveString(-42071027), value);
    }

    /// <summary>
    /// Drops cachedValues after the base reset so no cached values from before the reset are kept.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();
        this.cachedValues = null;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> cachedValues;
}
