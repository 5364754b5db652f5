/*
 * Turns each page of a document into a glyph with a consecutive character code, then writes those
 * glyphs into a target document as a font object. The document constructor reads codepoints from
 * the bookmarks enumerated from TopBookmark and grows the settings rectangle to enclose every page
 * size. It also stores one GlyphEntry per page. WriteToUnicodeMap needs at least one glyph and a
 * settings rectangle with area. It copies glyphs from other object collections, builds widths and
 * a differences array, and adds one procedure stream and resource entry per glyph. Finally it
 * attaches a code-to-Unicode program and returns the font's object id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using WebAlvetor.IG.Atoms;

/// <summary>
/// Builds a font whose glyphs are taken from the pages of a document.
/// </summary>
sealed class FontBuilder
{
    /// <summary>
    /// Entries are kept in the order they were added; WriteToUnicodeMap sorts this list by code in
    /// place.
    /// </summary>
    private List<GlyphEntry> glyphs = new List<GlyphEntry>();
    /// <summary>
    /// Rectangle enclosing every page size seen. It supplies the bounding values, the scaling
    /// transform and the width for codes that have no glyph.
    /// </summary>
    private XRect2 settings = new XRect2();

    public FontBuilder()
    {
    }

    public FontBuilder(Document2 document, char firstChar)
    {
        // A document without pages would yield no glyphs, so it is rejected at once.
        if (document.PageCount == 0)
            throw new Exception(ManifestStrings.ResolveString(-42384555));

        // Maps a bookmark's destination object id to the codepoint written in its title. Pages
        // without such a bookmark get no entry and end up with UnicodeValue 0.
        Dictionary<int, int> unicodeValues = new Dictionary<int, int>();

        if (document.TopBookmark != null)
        {
            foreach (Bookmark bookmark in document.TopBookmark)
            {
                // Only titles starting with the resolved prefix count, and the hex digits are read
                // from index 2 onward. A title with unparsable digits is skipped, and a later
                // bookmark to the same destination overwrites an earlier one.
                if (bookmark.Title.StartsWith(ManifestStrings.ResolveString(-42384457)) &&
                    int.TryParse(bookmark.Title.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int unicode))
                {
                    unicodeValues[bookmark.DestinationId] = unicode;
                }
            }
        }

        for (int page = 0; page < document.PageCount; page++)
        {
            // PageNumber is 1-based, hence page + 1. It is set before PageSize and CurrentPage are
            // read for this page.
            document.PageNumber = page + 1;
            GetSettings().Enclose(document.PageSize);
            PageRef pageRef = (PageRef)document.IndirectObjectStore[document.CurrentPage];
            // The page is duplicated into a form object. WriteToUnicodeMap copies it into the
            // target document when the two collections differ.
            FormXObject glyph = pageRef.Duplicate();

            // A missing lookup leaves unicodeValue at 0, which later makes the Unicode map fall
            // back to the code itself.
            unicodeValues.TryGetValue(pageRef.ObjectId, out int unicodeValue);

            // Map codepoint to next available character
            char code = firstChar;
            firstChar++;

            // Codes run consecutively per page, so firstChar 'A' with three pages gives 'A', 'B'
            // and 'C'. Bounds here are this page's own size, not the enclosing settings rectangle.
            GlyphEntry entry = new GlyphEntry(code, unicodeValue, document.PageSize, glyph);
            GetGlyphs().Add(entry);
        }
    }

    public List<GlyphEntry> GetGlyphs() => glyphs;

    public void SetGlyphs(List<GlyphEntry> value) => glyphs = value;

    public XRect2 GetSettings() => settings;

    public void SetSettings(XRect2 value) => settings = value;

    public int WriteToUnicodeMap(Document2 document, bool compact, double widthPadding)
    {
        // Both checks run before anything is added to the target document.
        if (GetGlyphs().Count == 0)
            throw new Exception(ManifestStrings.ResolveString(-42384500));

        if (!GetSettings().HasArea)
            throw new Exception(ManifestStrings.ResolveString(-42384491));

        IndirectObject font = null;

        int minCode = int.MaxValue,
            maxCode = int.MinValue;

        // Indexes entries by code for the width loop. If two entries share a code, the later one
        // wins here, but both are still walked by the loops further down.
        Dictionary<char, GlyphEntry> byCode = new Dictionary<char, GlyphEntry>();

        foreach (GlyphEntry entry in GetGlyphs())
        {
            minCode = Math.Min(minCode, entry.Code);
            maxCode = Math.Max(maxCode, entry.Code);
            byCode[entry.Code] = entry;
        }

        // Copy glyphs held by other documents into this one
        Dictionary<ObjectCollection, ObjectSubset> subsets = new Dictionary<ObjectCollection, ObjectSubset>();

        foreach (GlyphEntry entry in GetGlyphs())
        {
            // Glyphs already in the target collection are used as they are. The rest are grouped
            // by source collection, so each collection is copied as one subset.
            if (!ReferenceEquals(entry.Glyph.ObjectSoup, document.IndirectObjectStore))
            {
                subsets.TryGetValue(entry.Glyph.ObjectSoup, out ObjectSubset subset);

                if (subset == null)
                {
                    subset = new ObjectSubset(entry.Glyph.ObjectSoup);
                    subsets[entry.Glyph.ObjectSoup] = subset;
                }

                subset.AddObject(entry.Glyph);
            }
        }

        foreach (ObjectSubset subset in subsets.Values)
        {
            // After CopyTo, each subset's RemappedIds gives the new id of every glyph copied from
            // it; the resource loop below relies on this.
            subset.CopyTo(document.IndirectObjectStore);
        }

        // Widths
        StringBuilder widths = new StringBuilder();

        // One width is written per code from minCode to maxCode, gaps included. For example,
        // bounds with Right 500 and widthPadding 0.1 give 550. A code with no glyph takes the
        // settings rectangle's Right instead.
        for (int code = minCode; code <= maxCode; code++)
        {
            byCode.TryGetValue((char)code, out GlyphEntry entry);

            double width = ((entry != null) ? entry.Bounds : GetSettings()).Right * (1d + widthPadding);

            if (widths.Length > 0)
                _ = widths.Append(' ');

            _ = widths.Append(NumberAtom.FormatNumber(width));
        }

        ArrayAtom differences = new ArrayAtom();
        // Sorting fixes an ascending code order for the differences array, the procedure streams
        // and the Unicode map. It reorders the stored list itself.
        GetGlyphs().Sort((x, y) => x.Code.CompareTo(y.Code));
        IDictionary<char, char> latinMap = FontObject.GetUnicodeMap(TextEncoding.Latin, false);

        foreach (GlyphEntry entry in GetGlyphs())
        {
            // Every code must have an entry in the Latin map from FontObject.GetUnicodeMap;
            // otherwise the write stops with an exception that includes the code.
            if (!latinMap.TryGetValue(entry.Code, out char latin))
                throw new Exception($"{ManifestStrings.ResolveString(-42384439)}{(int)entry.Code}{ManifestStrings.ResolveString(-42384426)}");

            // Each pair holds the mapped Latin value as a number, followed by the glyph's resource
            // name.
            differences.Append(new NumberAtom(latin));
            differences.Append(new NameAtom(entry.GetResourceName()));
        }

        // Scales by the inverse of the settings' Right and Top, so Right 500 and Top 1000 give
        // factors of 0.002 and 0.001.
        AffineTransform transform = new AffineTransform(1d / GetSettings().Right, 0d, 0d, 1d / GetSettings().Top, 0d, 0d);

        // The object text is assembled from the settings rectangle, the transform, the code range,
        // the widths and the differences. The rectangle values use the invariant culture so that
        // no decimal comma is written.
        string content = ManifestStrings.ResolveString(-42385395) +
                         GetSettings().Left.ToString(CultureInfo.InvariantCulture) + ManifestStrings.ResolveString(-42056028) +
                         GetSettings().Bottom.ToString(CultureInfo.InvariantCulture) + ManifestStrings.ResolveString(-42056028) +
                         GetSettings().Right.ToString(CultureInfo.InvariantCulture) + ManifestStrings.ResolveString(-42056028) +
                         GetSettings().Top.ToString(CultureInfo.InvariantCulture) + ManifestStrings.ResolveString(-42045824) +
                         ManifestStrings.ResolveString(-42385293) +
                         transform +
                         ManifestStrings.ResolveString(-42385339) +
                         minCode + ManifestStrings.ResolveString(-42385234) +
                         maxCode + ManifestStrings.ResolveString(-42385220) +
                         widths + ManifestStrings.ResolveString(-42061233) +
                         ManifestStrings.ResolveString(-42385267) +
                         differences.ToString() + ManifestStrings.ResolveString(-42385187);

        // AddObject returns the new object's id. Looking that id up gives the font object that the
        // dictionaries below are attached to.
        font = document.IndirectObjectStore[document.AddObject(content)];

        DictAtom charProcs = new DictAtom();

        Atom.SetChild(font.Content, ManifestStrings.ResolveString(-42031710), charProcs);

        DictAtom resources = new DictAtom();

        Atom.SetChild(font.Content, ManifestStrings.ResolveString(-42045604), resources);

        DictAtom xobjects = new DictAtom();

        Atom.SetChild(resources, ManifestStrings.ResolveString(-42064151), xobjects);

        // Create glyphs
        foreach (GlyphEntry entry in GetGlyphs())
        {
            StreamObject charProc = new StreamObject(document.IndirectObjectStore);
            XRect2 bounds = entry.Bounds;
            double width = bounds.Right * (1d + widthPadding);

            // Compact streams hold the width and a draw of the glyph's resource; the full form
            // also writes the glyph's bounds between them. Both forms take the width from the
            // entry's own Right times one plus widthPadding.
            if (compact)
            {
                charProc.SetData(Encoding.ASCII.GetBytes(width.ToString(CultureInfo.InvariantCulture) + ManifestStrings.ResolveString(-42385111) + entry.GetResourceName() + ManifestStrings.ResolveString(-42216876)));
            }
            else
            {
                charProc.SetData(Encoding.ASCII.GetBytes(width.ToString(CultureInfo.InvariantCulture) + ManifestStrings.ResolveString(-42385093) + bounds.Left.ToString(CultureInfo.InvariantCulture) + ManifestStrings.ResolveString(-42056028) + bounds.Bottom.ToString(CultureInfo.InvariantCulture) + ManifestStrings.ResolveString(-42056028) + bounds.Right.ToString(CultureInfo.InvariantCulture) + ManifestStrings.ResolveString(-42056028) + bounds.Top.ToString(CultureInfo.InvariantCulture) + ManifestStrings.ResolveString(-42385103) + entry.GetResourceName() + ManifestStrings.ResolveString(-42216876)));
            }

            // Procedure and resource entries are keyed by the same resource name, which is what
            // ties each procedure to its glyph.
            charProcs[entry.GetResourceName()] = new ReferenceAtom2(charProc);

            // A copied glyph is found through its remapped id in the subset for its source
            // collection. A glyph already in the target keeps its own id.
            int glyphId = ReferenceEquals(entry.Glyph.ObjectSoup, document.IndirectObjectStore) ? entry.Glyph.ObjectId : subsets[entry.Glyph.ObjectSoup].RemappedIds[entry.Glyph.ObjectId];
            FormXObject glyph = (FormXObject)document.IndirectObjectStore[glyphId];

            xobjects.Add(entry.GetResourceName(), new ReferenceAtom2(glyph));
        }

        StringBuilder program = new StringBuilder(ManifestStrings.ResolveString(-42216043));
        _ = program.AppendLine();
        _ = program.AppendLine(ManifestStrings.ResolveString(-42216000));
        _ = program.AppendLine(ManifestStrings.ResolveString(-42215980));
        _ = program.AppendLine(ManifestStrings.ResolveString(-42227164));
        _ = program.AppendLine(ManifestStrings.ResolveString(-42227191));
        _ = program.AppendLine(ManifestStrings.ResolveString(-42227180));
        _ = program.AppendLine(ManifestStrings.ResolveString(-42227133));
        _ = program.AppendLine(ManifestStrings.ResolveString(-42227013));
        _ = program.AppendLine(ManifestStrings.ResolveString(-42227059));
        _ = program.AppendLine(ManifestStrings.ResolveString(-42385139));
        _ = program.AppendLine(ManifestStrings.ResolveString(-42226967));
        _ = program.AppendLine(ManifestStrings.ResolveString(-42385123));
        _ = program.AppendLine(ManifestStrings.ResolveString(-42227003));
        // The count written here covers every entry, and one line per entry follows.
        _ = program.AppendLine($"{GetGlyphs().Count}{ManifestStrings.ResolveString(-42226902)}");

        // <code> <unicode> map
        foreach (GlyphEntry entry in GetGlyphs())
        {
            AppendHex(program, entry.Code.ToString(), ManifestStrings.ResolveString(-42046938));
            _ = program.Append(' ');
            // A zero UnicodeValue falls back to the code. char.ConvertFromUtf32 throws for
            // surrogate values or values above 0x10FFFF. For values above 0xFFFF it returns two
            // UTF-16 units, and AppendHex writes each one.
            AppendHex(program, char.ConvertFromUtf32(entry.UnicodeValue != 0 ? entry.UnicodeValue : entry.Code), ManifestStrings.ResolveString(-42243656));
            _ = program.AppendLine();
        }

        _ = program.AppendLine(ManifestStrings.ResolveString(-42226887));
        _ = program.AppendLine(ManifestStrings.ResolveString(-42226935));
        _ = program.AppendLine(ManifestStrings.ResolveString(-42226917));
        _ = program.AppendLine(ManifestStrings.ResolveString(-42219929));
        _ = program.AppendLine(ManifestStrings.ResolveString(-42219929));

        StreamObject programStream = new StreamObject(document.IndirectObjectStore);
        programStream.WriteText(program.ToString());

        Atom.SetChild(font.Content, ManifestStrings.ResolveString(-42031258), new ReferenceAtom2(programStream));

        // The child name is built from a resolved prefix plus the new object's own id, so it can
        // only be set after AddObject returns; the font then refers to this object.
        IndirectObject source = document.IndirectObjectStore[document.AddObject(ManifestStrings.ResolveString(-42385050))];

        Atom.SetChild(source.Content, ManifestStrings.ResolveString(-42024817), new NameAtom(ManifestStrings.ResolveString(-42072043) + source.ObjectId));

        Atom.SetChild(font.Content, ManifestStrings.ResolveString(-42073340), new ReferenceAtom2(source));

        // The caller gets the same id that AddObject returned for the font.
        return font.ObjectId;
    }

    /// <summary>
    /// Writes text inside angle brackets, formatting each UTF-16 unit in turn with format and
    /// putting no separator between units.
    /// </summary>
    internal static void AppendHex(StringBuilder builder, string text, string format)
    {
        _ = builder.Append('<');
        foreach (char c in text)
        {
            _ = builder.Append(((int)c).ToString(format));
        }
        _ = builder.Append('>');
    }

    internal sealed class GlyphEntry
    {
        /// <summary>
        /// The code the glyph is used under in the font. UnicodeValue below is 0 when no bookmark
        /// supplied a codepoint.
        /// </summary>
        public readonly char Code;

        public readonly int UnicodeValue;

        public readonly XRect2 Bounds;

        public readonly FormXObject Glyph;

        public GlyphEntry(char code, int unicodeValue, XRect2 bounds, FormXObject glyph)
        {
            Code = code;
            UnicodeValue = unicodeValue;
            // Cloned so the entry keeps the bounds it had when it was made, even if the rectangle
            // passed in changes later.
            Bounds = bounds.Clone();
            Glyph = glyph;
        }

        /// <summary>
        /// The name comes from the character code, so each glyph with its own code gets its own
        /// name, and their char procs and resource entries stay separate.
        /// </summary>
        public string GetResourceName() => ManifestStrings.ResolveString(-42037682) + ((int)Code).ToString(ManifestStrings.ResolveString(-42070997));
    }
}
