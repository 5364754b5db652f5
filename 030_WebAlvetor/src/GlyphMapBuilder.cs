/// <summary>
/// Turns the pages of a PdfDocument into the glyphs of a font written into a document. The
/// constructor gives each page a consecutive character code and records its metrics and content
/// reference. It takes a Unicode value from matching document tags and unions every page's metrics
/// into the shared layout. WriteFontObject copies page content from other object tables into the
/// target document and writes width and code arrays over the code range. It adds one drawing stream
/// per glyph that refers to its page content, attaches a Unicode mapping stream and a descriptor,
/// and returns the font's object id.
/// </summary>
internal sealed class GlyphMapBuilder
{
    /// <summary>
    /// One glyph: its character code, an optional Unicode value where 0 means none, its metrics,
    /// and a reference to the page content it draws.
    /// </summary>
    internal sealed class GlyphEntry
    {
        public readonly char Code;

        public readonly int UnicodeValue;

        public readonly ConfigBag Metrics;

        public readonly ObjectRef Source;

        public GlyphEntry(char code, int unicodeValue, ConfigBag metrics, ObjectRef source)
        {
            this.Code = code;
            this.UnicodeValue = unicodeValue;
            // The constructor passes document.PageMetrics, which is read again for every page, so
            // the entry keeps the result of Clone rather than the bag itself.
            this.Metrics = metrics.Clone();
            this.Source = source;
        }

        /// <summary>
        /// The name comes from the character code, so each glyph with its own code gets its own
        /// resource name.
        /// </summary>
        public string GetResourceName()
        {
            return StringTable.Get(1402944159) + ((int)this.Code).ToString(StringTable.Get(1402976392));
        }
    }

    /// <summary>
    /// Orders glyphs by ascending Code. WriteFontObject wraps Compare in CachedComparison the first
    /// time it sorts, then reuses it.
    /// </summary>
    [System.Serializable]
    private sealed class CodeComparer
    {
        public static readonly GlyphMapBuilder.CodeComparer Instance;

        public static System.Comparison<GlyphMapBuilder.GlyphEntry> CachedComparison;

        static CodeComparer()
        {
            GlyphMapBuilder.CodeComparer.Instance = new GlyphMapBuilder.CodeComparer();
        }

        public CodeComparer()
        {
        }

        internal int Compare(GlyphMapBuilder.GlyphEntry first, GlyphMapBuilder.GlyphEntry second)
        {
            return first.Code.CompareTo(second.Code);
        }
    }

    private System.Collections.Generic.List<GlyphMapBuilder.GlyphEntry> glyphs = new System.Collections.Generic.List<GlyphMapBuilder.GlyphEntry>();
    private ConfigBag layout = new ConfigBag();
    public GlyphMapBuilder()
    {
    }

    /// <summary>
    /// Codes start at firstCode and rise by one per page, so three pages with firstCode 'A' give
    /// glyphs 'A', 'B' and 'C'. Every page's metrics are also unioned into Layout, which later
    /// supplies the font box and the width of codes that have no glyph.
    /// </summary>
    public GlyphMapBuilder(PdfDocument document, char firstCode)
    {
        if (document.PageCount == 0)
        {
            throw new System.Exception(StringTable.Get(1402535177));
        }

        System.Collections.Generic.Dictionary<int, int> unicodeMap = new System.Collections.Generic.Dictionary<int, int>();
        // A tag whose text starts with the table prefix carries a hexadecimal Unicode value after
        // its first two characters, keyed by the tag's ObjectId. Text that does not parse as hex
        // is ignored, and a later tag for the same id overwrites an earlier one.
        if (document.Tags != null)
        {
            foreach (TagEntry tag in document.Tags)
            {
                if (tag.Text.StartsWith(StringTable.Get(1402535191)))
                {
                    int value = 0;
                    if (int.TryParse(tag.Text.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out value))
                    {
                        unicodeMap[tag.ObjectId] = value;
                    }
                }
            }
        }

        for (int index = 0; index < document.PageCount; index++)
        {
            // PageNumber is 1-based, so index 0 selects page 1. It is set before PageMetrics and
            // PageId are read for that page.
            document.PageNumber = index + 1;
            this.Layout().Union(document.PageMetrics);
            NativeContext page = (NativeContext)document.Objects[document.PageId];
            ObjectRef content = page.GetContentRef();
            int unicode = 0;
            // A page with no matching tag keeps unicode 0, which the code-mapping output later
            // replaces with the glyph's own code.
            unicodeMap.TryGetValue(page.Id, out unicode);
            this.Glyphs().Add(new GlyphMapBuilder.GlyphEntry(firstCode++, unicode, document.PageMetrics, content));
        }
    }

    public System.Collections.Generic.List<GlyphMapBuilder.GlyphEntry> Glyphs()
    {
        return this.glyphs;
    }

    public void SetGlyphs(System.Collections.Generic.List<GlyphMapBuilder.GlyphEntry> value)
    {
        this.glyphs = value;
    }

    public ConfigBag Layout()
    {
        return this.layout;
    }

    public void SetLayout(ConfigBag value)
    {
        this.layout = value;
    }

    public int WriteFontObject(PdfDocument document, bool colored, double widthScale)
    {
        // An empty list would leave firstCode at int.MaxValue and lastCode at int.MinValue, so
        // both checks must run before any range or width is built.
        if (this.Glyphs().Count == 0)
        {
            throw new System.Exception(StringTable.Get(1402528480));
        }

        if (!this.Layout().HasBounds)
        {
            throw new System.Exception(StringTable.Get(1402528457));
        }

        ImageContext font = null;
        int firstCode = int.MaxValue;
        int lastCode = int.MinValue;
        System.Collections.Generic.Dictionary<char, GlyphMapBuilder.GlyphEntry> byCode = new System.Collections.Generic.Dictionary<char, GlyphMapBuilder.GlyphEntry>();
        System.Collections.Generic.Dictionary<HandleWrapper, ResourceGroup> groups;
        // Finds the lowest and highest codes and indexes glyphs by code. When two glyphs share a
        // code, the later one wins in byCode.
        foreach (GlyphMapBuilder.GlyphEntry entry in this.Glyphs())
        {
            firstCode = System.Math.Min(firstCode, (int)entry.Code);
            lastCode = System.Math.Max(lastCode, (int)entry.Code);
            byCode[entry.Code] = entry;
        }

        groups = new System.Collections.Generic.Dictionary<HandleWrapper, ResourceGroup>();
        // Gathers only sources owned by another object table, one ResourceGroup per owner. CopyTo
        // then brings each group into document.Objects, and each group's IdMap is used below to
        // find the copied object's new id.
        foreach (GlyphMapBuilder.GlyphEntry entry in this.Glyphs())
        {
            if (entry.Source.Owner != document.Objects)
            {
                ResourceGroup group = null;
                groups.TryGetValue(entry.Source.Owner, out group);
                if (group == null)
                {
                    group = new ResourceGroup(entry.Source.Owner);
                    groups[entry.Source.Owner] = group;
                }

                group.Add(entry.Source);
            }
        }

        foreach (ResourceGroup group in groups.Values)
        {
            group.CopyTo(document.Objects);
        }

        System.Text.StringBuilder widths = new System.Text.StringBuilder();
        // Writes one width per code from firstCode to lastCode, including codes with no glyph,
        // which take Layout's width. With glyph widths 400 at code 65 and 600 at 67, layout width
        // 500 and widthScale 0.1, the values are about 440, 550 and 660.
        for (int code = firstCode; code <= lastCode; code++)
        {
            GlyphMapBuilder.GlyphEntry glyph = null;
            byCode.TryGetValue((char)code, out glyph);
            double width = (glyph == null ? this.Layout() : glyph.Metrics).Width * (1.0 + widthScale);
            if (widths.Length > 0)
            {
                widths.Append(' ');
            }

            widths.Append(NumberAtom.Format(width));
        }

        AtomConverter differences = new AtomConverter();
        // Glyphs returns the field itself, so sorting reorders the builder's own list and callers
        // see ascending order afterward. The differences, glyph streams and code mapping below all
        // follow this order.
        this.Glyphs().Sort(GlyphMapBuilder.CodeComparer.CachedComparison != null ? GlyphMapBuilder.CodeComparer.CachedComparison : (GlyphMapBuilder.CodeComparer.CachedComparison = new System.Comparison<GlyphMapBuilder.GlyphEntry>(GlyphMapBuilder.CodeComparer.Instance.Compare)));
        System.Collections.Generic.IDictionary<char, char> encoding = FontObject.GetEncoding(WebAlvetor.IG.LanguageType.Latin, false);
        foreach (GlyphMapBuilder.GlyphEntry entry in this.Glyphs())
        {
            char mapped = '\0';
            // Every glyph code must appear in the Latin encoding table, or the method throws with
            // the code in the message. Each found glyph adds its mapped number, then its resource
            // name.
            if (!encoding.TryGetValue(entry.Code, out mapped))
            {
                throw new System.Exception(string.Format(StringTable.Get(1402528429), (int)entry.Code));
            }

            differences.Add(new NumberAtom((int)mapped));
            differences.Add(new StringAtom(entry.GetResourceName()));
        }

        // Scales glyph space by the layout size: a layout 1000 wide and 500 high gives 0.001 and
        // 0.002 on the diagonal.
        Matrix2 fontMatrix = new Matrix2(1.0 / this.Layout().Width, 0.0, 0.0, 1.0 / this.Layout().Height, 0.0, 0.0);
        string fontSource = string.Format(System.Globalization.CultureInfo.InvariantCulture, StringTable.Get(1402528365), new object[]{this.Layout().Left, this.Layout().Bottom, this.Layout().Width, this.Layout().Height}) + string.Format(StringTable.Get(1402528288), new object[]{fontMatrix, firstCode, lastCode, widths}) + StringTable.Get(1402528742) + differences.ToString() + StringTable.Get(1402528694);
        font = document.Objects[document.AddObject(fontSource)];
        DictionaryAtom charProcs = new DictionaryAtom();
        WebAlvetor.IG.Atoms.Atom.SetItem(font.Atom, StringTable.Get(1402929527), charProcs);
        DictionaryAtom resources = new DictionaryAtom();
        WebAlvetor.IG.Atoms.Atom.SetItem(font.Atom, StringTable.Get(1402984646), resources);
        DictionaryAtom xObjects = new DictionaryAtom();
        WebAlvetor.IG.Atoms.Atom.SetItem(resources, StringTable.Get(1402962878), xObjects);
        // Each glyph gets a content stream holding its scaled width, computed exactly as in the
        // widths array, and its resource name. The non-colored form also carries the glyph's box
        // from its metrics.
        foreach (GlyphMapBuilder.GlyphEntry entry in this.Glyphs())
        {
            StreamObject stream = new StreamObject(document.Objects);
            ConfigBag metrics = entry.Metrics;
            double width = metrics.Width * (1.0 + widthScale);
            if (colored)
            {
                stream.SetData(System.Text.Encoding.ASCII.GetBytes(string.Format(System.Globalization.CultureInfo.InvariantCulture, StringTable.Get(1402528642), width, entry.GetResourceName())));
            }
            else
            {
                stream.SetData(System.Text.Encoding.ASCII.GetBytes(string.Format(System.Globalization.CultureInfo.InvariantCulture, StringTable.Get(1402528617), new object[]{width, metrics.Left, metrics.Bottom, metrics.Width, metrics.Height, entry.GetResourceName()})));
            }

            charProcs[entry.GetResourceName()] = new ImageReferenceAtom(stream);
            // A source already in document.Objects keeps its id. Any other source is looked up
            // through the IdMap of the group that copied it, so the copy step must run before this
            // loop.
            int objectId = entry.Source.Owner == document.Objects ? entry.Source.Id : groups[entry.Source.Owner].IdMap[entry.Source.Id];
            ObjectRef target = (ObjectRef)document.Objects[objectId];
            xObjects.Add(entry.GetResourceName(), new ImageReferenceAtom(target));
        }

        System.Text.StringBuilder cmap = new System.Text.StringBuilder(StringTable.Get(1402607328));
        cmap.AppendLine();
        cmap.AppendLine(StringTable.Get(1402607323));
        cmap.AppendLine(StringTable.Get(1402607279));
        cmap.AppendLine(StringTable.Get(1402607295));
        cmap.AppendLine(StringTable.Get(1402607236));
        cmap.AppendLine(StringTable.Get(1402607215));
        cmap.AppendLine(StringTable.Get(1402607194));
        cmap.AppendLine(StringTable.Get(1402607154));
        cmap.AppendLine(StringTable.Get(1402607128));
        cmap.AppendLine(StringTable.Get(1402528576));
        cmap.AppendLine(StringTable.Get(1402607588));
        cmap.AppendLine(StringTable.Get(1402528592));
        cmap.AppendLine(StringTable.Get(1402607568));
        cmap.AppendLine(string.Format(StringTable.Get(1402528549), this.Glyphs().Count));
        // Writes one line per glyph, pairing its code with its Unicode value in hex, or with the
        // code itself when UnicodeValue is 0.
        foreach (GlyphMapBuilder.GlyphEntry entry in this.Glyphs())
        {
            GlyphMapBuilder.AppendTaggedHex(cmap, entry.Code.ToString(), StringTable.Get(1402984006));
            cmap.Append(' ');
            GlyphMapBuilder.AppendTaggedHex(cmap, char.ConvertFromUtf32(entry.UnicodeValue != 0 ? entry.UnicodeValue : entry.Code), StringTable.Get(1402656039));
            cmap.AppendLine();
        }

        cmap.AppendLine(StringTable.Get(1402607540));
        cmap.AppendLine(StringTable.Get(1402607492));
        cmap.AppendLine(StringTable.Get(1402607506));
        cmap.AppendLine(StringTable.Get(1402626658));
        cmap.AppendLine(StringTable.Get(1402626658));
        StreamObject cmapStream = new StreamObject(document.Objects);
        cmapStream.SetTypeName(cmap.ToString());
        WebAlvetor.IG.Atoms.Atom.SetItem(font.Atom, StringTable.Get(1402930059), new ImageReferenceAtom(cmapStream));
        int descriptorId = document.AddObject(StringTable.Get(1402528523));
        ImageContext descriptor = document.Objects[descriptorId];
        WebAlvetor.IG.Atoms.Atom.SetItem(descriptor.Atom, StringTable.Get(1402960901), new StringAtom(string.Format(StringTable.Get(1402527989), descriptor.Id)));
        WebAlvetor.IG.Atoms.Atom.SetItem(font.Atom, StringTable.Get(1402978149), new ImageReferenceAtom(descriptor));
        return font.Id;
    }

    /// <summary>
    /// Writes every UTF-16 unit of text in the given number format between angle brackets. A value
    /// above 0xFFFF from char.ConvertFromUtf32 becomes a surrogate pair, so two units are written.
    /// ConvertFromUtf32 throws for surrogate code points and for values past 0x10FFFF.
    /// </summary>
    internal static void AppendTaggedHex(System.Text.StringBuilder builder, string text, string format)
    {
        builder.Append('<');
        string source = text;
        for (int index = 0; index < source.Length; index++)
        {
            char current = source[index];
            builder.Append(((int)current).ToString(format));
        }

        builder.Append('>');
    }
}
