/*
 * Converts embedded composite fonts used by page text to a character set that covers every code
 * point the text uses, then rewrites the font objects and splices re-encoded strings into content
 * streams. Run resets the shared maps and calls the stages in a fixed order, because each stage
 * reads what the previous one filled. Fonts are keyed by their amud id and replacements by stream
 * object number. Stages that find nothing stop the run before any font or stream is changed. The
 * finally step writes back the saved Resources values for fonts that RewriteFonts changed but that
 * got no encoding.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

internal sealed class CidFontConverter
    {
    /// <summary>
    /// Supplies the document via adje().GetDocument() and the page entries; its tjd hook is called
    /// before each font or stream change and its Cancel flag read, and tjf is called afterwards.
    /// </summary>
    private readonly cmm owner;
    /// <summary>
    /// RewriteFonts may replace entries with the result of nwp(), so later stages see the replaced
    /// objects.
    /// </summary>
    private readonly FontObject[] fonts;
    /// <summary>
    /// Owned by the caller; set to true for the PageKey of every run whose text is written back.
    /// </summary>
    private readonly IDictionary<int, bool> changedPages;
    /// <summary>
    /// Holds each font's Resources value from before RewriteFonts changed it; entries for fonts
    /// that end up in encodings are dropped by RestoreFontNames, and the rest are written back.
    /// </summary>
    private IDictionary<int, string> originalResources;
    /// <summary>
    /// Only fonts that passed CollectCandidateFonts and got a non-null name from bvg.ypx are
    /// present; membership gates which runs count in CollectGlyphSets.
    /// </summary>
    private IDictionary<int, FontInfo> fontInfos;
    /// <summary>
    /// Sorted by page entry key, so later stages visit pages in ascending key order.
    /// </summary>
    private IDictionary<int, List<TextRun>> textRuns;
    /// <summary>
    /// Caches GetFontObject results, zero included, so each (page, object, name) triple is looked
    /// up in the document only once.
    /// </summary>
    private Dictionary<FontKey, int> fontLookup;
    /// <summary>
    /// The distinct code points used by each font's runs, sorted; ChooseEncodings checks them
    /// against a charset map and BuildCidWidths uses them to pick which widths to emit.
    /// </summary>
    private IDictionary<int, SortedSet<int>> usedCodes;
    /// <summary>
    /// A font is converted only if it has an entry here; ApplyFontEncodings, BuildReplacements and
    /// AppendEncodedText all key off it.
    /// </summary>
    private IDictionary<int, CharsetKind> encodings;
    /// <summary>
    /// The Unicode-to-code map that proved coverage for the font's chosen charset, reused when
    /// encoding Latin text.
    /// </summary>
    private IDictionary<int, IDictionary<int, char>> unicodeMaps;
    private IDictionary<int, List<StringReplacement>> replacements;
    /// <summary>
    /// Dedupes ranges by stream, offset and length, so a range reported by more than one page entry
    /// is rewritten only once.
    /// </summary>
    private Dictionary<StringReplacement, bool> seenReplacements;
    /// <summary>
    /// May be null; ApplyFontEncodings adds to it only when it is set.
    /// </summary>
    List<string> warnings;

    public CidFontConverter(cmm context, FontObject[] fontList, IDictionary<int, bool> pages)
        {
        owner = context;
        fonts = fontList;
        changedPages = pages;
        }

    public List<string> GetWarnings()
        {
        return warnings;
        }

    public void SetWarnings(List<string> list)
        {
        warnings = list;
        }


    /// <summary>
    /// Not reentrant: every call replaces all shared maps, so results from an earlier call are
    /// discarded.
    /// </summary>
    public void Run()
        {
        originalResources = new SortedDictionary<int, string>();
        fontInfos = new SortedDictionary<int, FontInfo>();
        textRuns = new SortedDictionary<int, List<TextRun>>();
        fontLookup = new Dictionary<FontKey, int>();
        usedCodes = new SortedDictionary<int, SortedSet<int>>();
        encodings = new SortedDictionary<int, CharsetKind>();
        unicodeMaps = new SortedDictionary<int, IDictionary<int, char>>();
        replacements = new SortedDictionary<int, List<StringReplacement>>();
        seenReplacements = new Dictionary<StringReplacement, bool>();

        // RewriteFonts runs before the try, so the Resources values it saves are restored in the
        // finally even when a later stage returns early or throws.
        if (owner.adjm())
            RewriteFonts();

        try {
            // Zero candidates means no font can be converted, so nothing after this point runs.
            if (CollectCandidateFonts() <= 0)
                return;

            ReadTextRuns();
            CollectGlyphSets();
            // If no font has a charset that covers all its code points, the run stops before any
            // font or stream is rewritten.
            if (ChooseEncodings() == 0)
                return;

            BuildReplacements();
            ApplyFontEncodings();
            WriteContentStreams();
            }
        finally {
            RestoreFontNames();
            }
        }


    /// <summary>
    /// First loop: for each font whose value under "rFontDictRef.R" is "X", with an empty
    /// "Thousands" value, a nonzero FirstChar, an embedded font file, LastChar at most 0xFF, a
    /// Widths.[0] count between LastChar and 0xFF and a non-empty EmbeddedFile, it saves Resources
    /// and rewrites the dictionary as Type0 with an Identity-H encoding. Second loop: it points
    /// every font whose "Thousands" entry starts with "Identity-H" at a single shared stream.
    /// </summary>
    public void RewriteFonts()
        {
        for (int index = 0; index < fonts.Length; ++index) {
            Document3 doc = owner.adje().GetDocument();
            FontObject font = fonts[index];
            if ((doc.__n76126fbaae91aded22f5007c(font.amud, "rFontDictRef.R") != "X") ||
                    !String.IsNullOrEmpty(doc.__n76126fbaae91aded22f5007c(font.amud, "Thousands"))) continue;

            int firstChar = doc.__n476064b9206420a88e5e5667(font.amud, "FirstChar");
            if (firstChar == 0 || font.EmbeddedFontFile == null) continue;

            int lastChar = doc.__n476064b9206420a88e5e5667(font.amud, "LastChar");
            if (lastChar > 0xFF) continue;

            int widthCount = doc.__n476064b9206420a88e5e5667(font.amud, "Widths.[0]");
            if (widthCount < lastChar || widthCount > 0xFF) continue;

            if (doc.__n76126fbaae91aded22f5007c(font.amud, "EmbeddedFile") == String.Empty) continue;

            // Saved before any write so RestoreFontNames can put it back if this font never
            // receives an encoding.
            originalResources[font.amud] = doc.__n76126fbaae91aded22f5007c(font.amud, "Resources");

            string baseFont = doc.__n76126fbaae91aded22f5007c(font.amud, "NamedBaseFont");

            string postScriptName = font.PostScriptName;
            // Holds widthCount - lastChar + 1 entries; for example, LastChar 126 and a count of
            // 130 give five widths, read from Widths.[0] through Widths.[4], and the list "[126[w0
            // w1 w2 w3 w4 ]".
            int[] widths = new int[(widthCount - lastChar) + 1];
            StringBuilder widthList = new StringBuilder("[" + lastChar.ToString() + "[");
            for (int widthIndex = 0; widthIndex < widths.Length; ++widthIndex) {
                int width = doc.__n476064b9206420a88e5e5667(font.amud, "Widths.[" + widthIndex.ToString() + "]");
                widthList.Append(width.ToString());
                widthList.Append(' ');
                }

            widthList.Append("]");

            doc.__n039cc3082ed3eba64d31e107(font.amud, "Subtype", "Type0");

            doc.__n039cc3082ed3eba64d31e107(font.amud, "Encoding", "Identity-H");
            doc.__n039cc3082ed3eba64d31e107(font.amud, "Widths", widthList.ToString());
            if (!String.IsNullOrEmpty(baseFont))
                doc.__n039cc3082ed3eba64d31e107(font.amud, "BaseFont", baseFont.ToString());
            doc.__n039cc3082ed3eba64d31e107(font.amud, "Encoding", String.Empty);
            doc.__n039cc3082ed3eba64d31e107(font.amud, "FirstChar", String.Empty);
            doc.__n039cc3082ed3eba64d31e107(font.amud, "LastChar", String.Empty);

            string resources = doc.__n76126fbaae91aded22f5007c(font.amud, "Resources");

            // The Resources string is read back after the writes above and resolved to an object
            // id, which is later stored under Widths.[0].
            int descendantId = doc.__n371444ea244a82b1ad2c9efe(resources);

            doc.__n039cc3082ed3eba64d31e107(font.amud, "Resources", "R");
            doc.__n039cc3082ed3eba64d31e107(font.amud, "EmbeddedFile", postScriptName);
            doc.__n039cc3082ed3eba64d31e107(font.amud, "FirstChar", firstChar);
            doc.__n039cc3082ed3eba64d31e107(font.amud, "Widths.[0]", descendantId);

            // The slot is replaced so that the second loop and every later stage work on nwp()'s
            // result rather than the old object.
            fonts[index] = font.nwp() as FontObject;
            }

        // Created lazily, so at most one shared stream is made per call, and only if some font
        // needs it.
        ContentStream identityStream = null;
        for (int index = 0; index < fonts.Length; ++index) {
            FontObject font = fonts[index];
            // The atom stored under "Thousands" in amuj is turned into a string; fonts with no
            // such string are skipped.
            string encodingString = Atom.albc(font.nxd(Atom.albi(font.amuj, "Thousands")));
            if (encodingString == null) continue;
            if (!encodingString.StartsWith("Identity-H")) continue;

            if (identityStream == null) {
                identityStream = new ContentStream(owner.adje().GetDocument().ansl);
                identityStream.qkh("Internal_tmp");
                identityStream.qkj();
                }

            Atom.albk(font.amuj, "Thousands", new ReferenceAtom(identityStream));
            }
        }


    /// <summary>
    /// Returns the number of fonts recorded in fontInfos for this run; Run stops when it is zero.
    /// </summary>
    public int CollectCandidateFonts()
        {
        foreach (FontObject font in fonts) {
            if (!font.IsComposite) continue;
            if (owner.adje().GetDocument().__n476064b9206420a88e5e5667(font.amud, "EmbeddedFile") == 0) continue;
            bool identity = font.IsIdentityEncoded;
            int firstChar = owner.adje().GetDocument().__n476064b9206420a88e5e5667(font.amud, "Widths.[0]");
            // An identity-encoded font is kept only when its Widths.[0] value is nonzero; a
            // non-identity font is kept only when it has an embedded font file.
            if (!identity || firstChar != 0) {
                if (identity || font.EmbeddedFontFile != null) {
                    FrameEventArgs args = new FrameEventArgs(font, new FrameBuilder(OperationSource.Font));
                    owner.tjd(args);
                    // A cancelled font gets no FontInfo and no tjf call; a font that is not
                    // cancelled always gets tjf, even when bvg.ypx returns null and the font is
                    // not recorded.
                    if (!args.Cancel) {
                        FontInfo info = new FontInfo();
                        string fontName = bvg.ypx(font.PostScriptName, owner.adjk(), info);
                        if (fontName != null) {
                            info.Font = font;
                            info.FontName = fontName;
                            fontInfos.Add(font.amud, info);
                            }
                        FrameResult result = new FrameResult(font, true);
                        result.UserData = args.amnf;
                        owner.tjf(result);
                        }
                    }
                }
            }

        return fontInfos.Count;
        }


    /// <summary>
    /// Parses every page entry into TextRuns; Add rather than the indexer is used, so a repeated
    /// key throws instead of overwriting.
    /// </summary>
    public void ReadTextRuns()
        {
        Document3 doc = owner.adje().GetDocument();
        foreach (KeyValuePair<int, PageContents.CacheEntry> entry in owner.adje().GetEntries()) {
            List<TextRun> runs = ParseTextRuns(doc, entry.Value);
            textRuns.Add(entry.Key, runs);
            }
        }


    /// <summary>
    /// Gathers, per candidate font, the set of code points its runs use; runs whose font is not in
    /// fontInfos are ignored.
    /// </summary>
    public void CollectGlyphSets()
        {
        Document3 doc = owner.adje().GetDocument();
        foreach (KeyValuePair<int, List<TextRun>> page in textRuns) {
            // doc.anse is set to the page key and doc.anrm read, with the value discarded, before
            // the page's runs are handled; BuildReplacements does the same.
            doc.anse = page.Key;
            _ = doc.anrm;
            foreach (TextRun run in page.Value) {
                if (!fontInfos.ContainsKey(run.FontId)) continue;
                if (!usedCodes.TryGetValue(run.FontId, out SortedSet<int> codes)) {
                    codes = new SortedSet<int>();
                    usedCodes.Add(run.FontId, codes);
                    }
                for (int index = 0; index < run.Texts.Length; ++index) {
                    string text = run.Texts[index];
                    for (int position = 0; position < text.Length;) {
                        bool isPair = position + 1 < text.Length && char.IsSurrogatePair(text, position);
                        int codePoint = isPair ? char.ConvertToUtf32(text, position) : text[position];
                        codes.Add(codePoint);
                        position += isPair ? 2 : 1;
                        }
                    }
                }
            }
        }


    /// <summary>
    /// Picks, per font, the first tried charset whose Unicode map has every used code point as a
    /// key, and records that charset and map; returns how many fonts got one.
    /// </summary>
    public int ChooseEncodings()
        {
        foreach (KeyValuePair<int, SortedSet<int>> entry in usedCodes) {
            CharsetKind[] candidates = new CharsetKind[] {
                CharsetKind.Latin, CharsetKind.Japanese, CharsetKind.ChineseS, CharsetKind.ChineseT, CharsetKind.Korean
                };

            // Only Latin is tried at first; other charsets enter the trial order only if the
            // font's own Encodings list names them.
            int candidateCount = 1;

            int fontId = entry.Key;
            FontInfo info = fontInfos[fontId];
            for (int i = 0; i < candidateCount; ++i) {
                CharsetKind charset = candidates[i];
                bool vertical = info.Font.IsVertical;
                // Latin is never chosen for a vertical font; its map is not even fetched, so map
                // stays null in that case.
                bool covered = !(charset == CharsetKind.Latin && vertical);
                IDictionary<int, char> map = null;
                if (covered) {
                    map = LayerRenderer.hac(charset.ToString(), vertical);
                    // An empty code set passes this check, so such a font gets Latin unless it is
                    // vertical.
                    foreach (int code in entry.Value) {
                        if (!map.ContainsKey(code)) {
                            covered = false;
                            break;
                            }
                        }
                    }

                if (covered) {
                    encodings[fontId] = charset;
                    unicodeMaps[fontId] = map;
                    break;
                    }
                // After Latin fails, each charset in info.Encodings is moved into the next trial
                // slot, shifting the rest right. For example, Encodings [Korean, Japanese] turns
                // the array into Latin, Korean, Japanese, ChineseS, ChineseT with candidateCount
                // 3, so Korean and then Japanese are tried.
                if (i == 0 && info.Encodings != null) {
                    for (int j = 0; j < info.Encodings.Count; ++j) {
                        charset = info.Encodings[j];
                        // The search starts at candidateCount, so Latin, repeated entries and
                        // values not in the array (such as Unicode) return -1 and are skipped.
                        int position = Array.IndexOf(candidates, charset, candidateCount);
                        if (position < 0) continue;
                        if (position > candidateCount) {
                            Array.Copy(candidates, candidateCount, candidates, candidateCount + 1, position - candidateCount);
                            candidates[candidateCount] = charset;
                            }
                        if (++candidateCount >= candidates.Length) break;
                        }
                    }
                }
            }

        return encodings.Count;
        }


    /// <summary>
    /// Both map helpers reject Unicode, because the maps are fetched by the charset's name plus the
    /// vertical flag.
    /// </summary>
    private static IDictionary<char, int> GetCodeToUnicode(CharsetKind charset, bool vertical)
        {
        if (charset == CharsetKind.Unicode) throw IGException.Create(StringTable.adwg(1990459168));
        return LayerRenderer.had(charset.ToString(), vertical);
        }

    private static IDictionary<int, char> GetUnicodeToCode(CharsetKind charset, bool vertical)
        {
        if (charset == CharsetKind.Unicode) throw IGException.Create(StringTable.adwg(1990459168));
        return LayerRenderer.hac(charset.ToString(), vertical);
        }


    /// <summary>
    /// Groups replacements by stream object number, in page order and then run order within each
    /// page; WriteContentStreams relies on this order matching ascending, non-overlapping offsets
    /// in each stream.
    /// </summary>
    public void BuildReplacements()
        {
        Document3 doc = owner.adje().GetDocument();
        foreach (KeyValuePair<int, List<TextRun>> page in textRuns) {
            doc.anse = page.Key;
            _ = doc.anrm;
            foreach (TextRun run in page.Value) {
                if (!encodings.ContainsKey(run.FontId)) continue;
                StringReplacement replacement = CreateReplacement(run, page.Key);
                if (replacement == null) continue;
                if (!replacements.TryGetValue(replacement.StreamObject, out List<StringReplacement> list)) {
                    list = new List<StringReplacement>();
                    replacements[replacement.StreamObject] = list;
                    }
                list.Add(replacement);
                }
            }
        }


    private StringReplacement CreateReplacement(TextRun run, int pageKey)
        {
        // Runs without an object number, with a missing offset (stored as -1) or with zero length
        // cannot be spliced.
        if (run.ObjectNumber == 0 || run.Offset < 0 || run.Length <= 0) return null;
        StringReplacement replacement = new StringReplacement(run.ObjectNumber, run.Offset, run.Length);
        // The range is marked as seen before the EncodingName check, so a run rejected below still
        // blocks later runs with the same range.
        if (seenReplacements.ContainsKey(replacement)) return null;
        seenReplacements[replacement] = true;
        replacement.PageKey = pageKey;
        if (run.EncodingName == null) return null;
        string[] terminators = new string[] {
                ")TJ", ")Tj", "Tw", "\'"
            };
        // The first matching suffix in this order wins; if none matches, Terminator stays null and
        // nothing is appended after the text.
        foreach (string terminator in terminators) {
            if (run.EncodingName.EndsWith(terminator, StringComparison.InvariantCulture)) {
                replacement.Terminator = terminator;
                break;
                }
            }

        replacement.Texts = run.Texts;
        // Widths gets one slot before each text plus a trailing slot. Atoms are consumed up to
        // each TextAtom, and the final slot takes all remaining atoms. For the atom sequence (A)
        // -120 (B) 30 20, the slots become null, "-120" and "50".
        if (replacement.Texts.Length > 1) {
            AtomList atoms = (AtomList)Atom.alaz(run.EncodingName);
            int count = atoms.Count;
            replacement.Widths = new string[replacement.Texts.Length + 1];
            for (int i = 0, slot = 0; i < count && slot < replacement.Widths.Length; ++slot) {
                double total = 0;
                bool combined = false;
                while (i < count) {
                    Atom atom = atoms[i++];
                    if (slot < replacement.Texts.Length && atom is TextAtom) break;
                    AtomValue number = atom as AtomValue;
                    if (number != null) {
                        total += number.RealValue;
                        if (replacement.Widths[slot] == null) {
                            replacement.Widths[slot] = number.ToString();
                            }
                        else {
                            combined = true;
                            }
                        }
                    }

                // A zero sum drops the slot; when a slot held more than one number, the sum is
                // formatted and replaces the first number's text.
                if (total == 0) replacement.Widths[slot] = null;
                else if (combined) replacement.Widths[slot] = AtomValue.FormatNumber(total);
                }
            }

        replacement.FontId = run.FontId;
        return replacement;
        }


    /// <summary>
    /// For each font in encodings, moves its names and widths onto the descendant object and
    /// rewrites the parent's Ordering, CMap and width keys for the chosen charset.
    /// </summary>
    public void ApplyFontEncodings()
        {
        Document3 doc;
        foreach (KeyValuePair<int, CharsetKind> entry in encodings) {
            int fontId = entry.Key;
            CharsetKind charset = entry.Value;
            FontInfo info = fontInfos[fontId];
            doc = owner.adje().GetDocument();
            bool vertical = info.Font.IsVertical;
            IDictionary<char, int> widthsByChar = info.Font.CharWidthsByChar;
            IDictionary<char, char> glyphMap = charset == CharsetKind.Latin ? info.Font.GlyphToUnicodeMap : null;
            // The descendant id is found in two steps: the int under the font's Resources names an
            // object whose Resources string is then resolved to an id.
            int descendantId = doc.__n476064b9206420a88e5e5667(fontId, "Resources");
            descendantId = doc.__n371444ea244a82b1ad2c9efe(doc.__n76126fbaae91aded22f5007c(descendantId, "Resources"));
            doc.__n039cc3082ed3eba64d31e107(fontId, "Resources", String.Empty);
            doc.__n039cc3082ed3eba64d31e107(fontId, "Widths.[0]", descendantId);
            doc.__n039cc3082ed3eba64d31e107(descendantId, "EmbeddedFile", info.FontName);
            FontObject descendant = (FontObject)doc.ansl[descendantId];
            // A RegisterSubset result of zero or less only adds a warning; the conversion carries
            // on.
            if (descendant.RegisterSubset() <= 0 && GetWarnings() != null)
                GetWarnings().Add("Modify API producing unusable content on page: " + fontId + StringTable.adwg(1990440764));
            int descriptorId = doc.__n476064b9206420a88e5e5667(descendantId, "NamedBaseFont");
            doc.__n039cc3082ed3eba64d31e107(fontId, "NamedBaseFont", String.Empty);
            doc.__n039cc3082ed3eba64d31e107(fontId, "EmbeddedFile", descendant.PostScriptName);
            doc.__n039cc3082ed3eba64d31e107(descendantId, StringTable.adwg(1990440835), String.Empty);

            // Used only by the four CJK cases; the Latin case is never vertical, because
            // ChooseEncodings rejects Latin for vertical fonts.
            char direction = vertical ? 'V' : 'H';
            switch (charset) {
                // The four CJK cases differ only in their string table entries; each emits widths
                // from BuildCidWidths with a default of 1000.
                case CharsetKind.Korean:
                    doc.__n039cc3082ed3eba64d31e107(fontId, "Ordering", StringTable.adwg(1990440874) + direction.ToString());
                    doc.__n039cc3082ed3eba64d31e107(descendantId, "CMapName", String.Empty);
                    doc.__n039cc3082ed3eba64d31e107(descendantId, "CIDSystemInfo", StringTable.adwg(1990440913));
                    doc.__n039cc3082ed3eba64d31e107(descendantId, "Encoding", String.Empty);
                    doc.__n039cc3082ed3eba64d31e107(descendantId, "Widths", BuildCidWidths(charset, vertical, widthsByChar, 1000, usedCodes[fontId]));
                    doc.__n76126fbaae91aded22f5007c(fontId, "BaseFont");
                    break;
                case CharsetKind.Japanese:
                    doc.__n039cc3082ed3eba64d31e107(fontId, "Ordering", StringTable.adwg(1990440486) + direction.ToString());
                    doc.__n039cc3082ed3eba64d31e107(descendantId, "CMapName", String.Empty);
                    doc.__n039cc3082ed3eba64d31e107(descendantId, "CIDSystemInfo", StringTable.adwg(1990440498));
                    doc.__n039cc3082ed3eba64d31e107(descendantId, "Encoding", String.Empty);
                    doc.__n039cc3082ed3eba64d31e107(descendantId, "Widths", BuildCidWidths(charset, vertical, widthsByChar, 1000, usedCodes[fontId]));
                    doc.__n76126fbaae91aded22f5007c(fontId, "BaseFont");
                    break;
                case CharsetKind.ChineseS:
                    doc.__n039cc3082ed3eba64d31e107(fontId, "Ordering", StringTable.adwg(1990440561) + direction.ToString());
                    doc.__n039cc3082ed3eba64d31e107(descendantId, "CMapName", String.Empty);
                    doc.__n039cc3082ed3eba64d31e107(descendantId, "CIDSystemInfo", StringTable.adwg(1990440588));
                    doc.__n039cc3082ed3eba64d31e107(descendantId, "Encoding", String.Empty);
                    doc.__n039cc3082ed3eba64d31e107(descendantId, "Widths", BuildCidWidths(charset, vertical, widthsByChar, 1000, usedCodes[fontId]));
                    doc.__n76126fbaae91aded22f5007c(fontId, "BaseFont");
                    break;
                case CharsetKind.ChineseT:
                    doc.__n039cc3082ed3eba64d31e107(fontId, "Ordering", StringTable.adwg(1990440640) + direction.ToString());
                    doc.__n039cc3082ed3eba64d31e107(descendantId, "CMapName", String.Empty);
                    doc.__n039cc3082ed3eba64d31e107(descendantId, "CIDSystemInfo", StringTable.adwg(1990440668));
                    doc.__n039cc3082ed3eba64d31e107(descendantId, "Encoding", String.Empty);
                    doc.__n039cc3082ed3eba64d31e107(descendantId, "Widths", BuildCidWidths(charset, vertical, widthsByChar, 1000, usedCodes[fontId]));
                    doc.__n76126fbaae91aded22f5007c(fontId, "BaseFont");
                    break;
                case CharsetKind.Latin:
                    doc.__n039cc3082ed3eba64d31e107(fontId, "Ordering", "Identity-H");
                    doc.__n039cc3082ed3eba64d31e107(fontId, "BaseFont", StringTable.adwg(1990440232));
                    doc.__n039cc3082ed3eba64d31e107(fontId, "CMapName", String.Empty);
                    doc.__n039cc3082ed3eba64d31e107(fontId, "CIDSystemInfo", descendant.PostScriptName);
                    // FontBBox.[3] of the descriptor is overwritten only when the descendant's
                    // value parses and differs from the descriptor's parsed value.
                    NumberParser.gdh(doc.__n76126fbaae91aded22f5007c(descriptorId, "FontBBox.[3]"), out int top);
                    if (NumberParser.gdh(doc.__n76126fbaae91aded22f5007c(descendantId, "FontBBox.[3]"), out int fileTop) && fileTop != top) {
                        doc.__n039cc3082ed3eba64d31e107(descriptorId, "FontBBox.[3]", fileTop);
                        }
                    // Clears the Symbolic bit and sets Nonsymbolic, leaving all other descriptor
                    // flags as they were.
                    FontObject.DescriptorFlagsEnum flags =
                        (info.Font.DescriptorFlags & ~FontObject.DescriptorFlagsEnum.Symbolic) | FontObject.DescriptorFlagsEnum.Nonsymbolic;
                    doc.__n039cc3082ed3eba64d31e107(descriptorId, "Flags", (int)flags);
                    int fontFileId = doc.__n476064b9206420a88e5e5667(descriptorId, "FontDescriptor");
                    ContentStream fontFile = (fontFileId != 0) ? doc.ansl[fontFileId] as ContentStream : null;
                    int firstChar;
                    int lastChar;
                    string widths;
                    // When there is no font file stream, the pointer is zero and the size 0, which
                    // makes BuildSimpleWidths skip its glyph scan; otherwise the native handle is
                    // released by the using block.
                    using (NativeHandle data = fontFile?.nxi(false)) {
                        widths = BuildSimpleWidths(charset, vertical, widthsByChar, 1000,
                            data == null ? IntPtr.Zero : data.handle, data == null ? 0u : data.size,
                            glyphMap, out firstChar, out lastChar);
                        }
                    doc.__n039cc3082ed3eba64d31e107(fontId, "FirstChar", firstChar);
                    doc.__n039cc3082ed3eba64d31e107(fontId, "LastChar", lastChar);
                    doc.__n039cc3082ed3eba64d31e107(fontId, "Widths.[0]", widths);
                    doc.__n039cc3082ed3eba64d31e107(fontId, "Resources", descriptorId);
                    doc.__n76126fbaae91aded22f5007c(fontId, "NamedBaseFont");
                    break;
                }
            }
        }


    /// <summary>
    /// Returns a single-byte width array string and the FirstChar and LastChar it covers. The range
    /// spans codes whose width differs from the default, widened by codes reached from glyphs set
    /// in the font-file bitmap.
    /// </summary>
    private static string BuildSimpleWidths(CharsetKind charset, bool vertical, IDictionary<char, int> widthsByChar, int defaultWidth,
        IntPtr glyphBits, uint glyphByteCount, IDictionary<char, char> glyphMap, out int firstChar, out int lastChar)
        {
        IDictionary<char, int> codeToUnicode = GetCodeToUnicode(charset, vertical);
        int[] widths = new int[256];
        for (int code = 0; code <= 255; ++code) {
            int width = defaultWidth;
            // Short-circuit: if the code has no mapping or maps outside the BMP, width keeps the
            // default; a failed width lookup zeroes width, so it is reset to the default.
            if (codeToUnicode.TryGetValue((char)code, out int unicode) && unicode >= 0 && unicode <= 65535 &&
                !widthsByChar.TryGetValue((char)unicode, out width)) {
                width = defaultWidth;
                }

            widths[code] = width;
            }

        // Starts inverted, so the range stays empty (255 > 0) unless some code has a non-default
        // width.
        firstChar = 255;
        lastChar = 0;

        for (int code = 0; code <= 255; ++code) {
            if (widths[code] == defaultWidth) continue;
            if (code < firstChar) firstChar = code;
            lastChar = code;
            }
        // The bitmap is scanned only when the range does not already cover 0 to 255.
        if (firstChar > 0 || lastChar < 255) {
            if (glyphByteCount > 0) {
                IDictionary<int, char> unicodeToCode = GetUnicodeToCode(charset, vertical);
                // Caps the scan at 8192 bytes, which is 65536 glyph ids at eight per byte.
                int byteCount = (int)(glyphByteCount >= 8192u ? 8192u : glyphByteCount);

                for (int index = 0; index < byteCount; ++index) {
                    int glyph = index * 8;
                    // Bits are read most significant first; for example, byte 3 holding 0xA0
                    // yields glyphs 24 and 26, and the loop stops once the remaining bits are
                    // zero.
                    for (byte bits = NativeMemory.ymu(glyphBits, index); bits != 0; bits <<= 1) {
                        // A set glyph widens the range only if it maps to a Unicode char and that
                        // char maps to a code; LastChar is capped at 255.
                        if ((bits & 0x80) != 0 && glyphMap.TryGetValue((char)glyph, out char mapped) &&
                                unicodeToCode.TryGetValue(mapped, out char charCode)) {
                            if (charCode < firstChar) firstChar = charCode;
                            if (charCode > lastChar) lastChar = Math.Min(255, (int)charCode);
                            }
                        ++glyph;
                        }
                    }
                }
            }
        // An empty range yields "[0]" with FirstChar and LastChar both 0.
        if (firstChar > lastChar) {
            firstChar = lastChar;
            return "[0]";
            }
        else {
            // Emits one width per code from FirstChar to LastChar, space separated; for example,
            // 32 to 34 gives "[w32 w33 w34]".
            StringBuilder list = new StringBuilder("[");
            for (int code = firstChar; code <= lastChar; ++code) {
                list.Append(widths[code].ToString());
                list.Append((code < lastChar) ? ' ' : ']');
                }

            return list.ToString();
            }
        }


    /// <summary>
    /// Builds a CID width list covering codes 0 to the highest code in the charset map; only codes
    /// whose Unicode value is in the used set and has a known width differ from the default.
    /// </summary>
    private static string BuildCidWidths(CharsetKind charset, bool vertical, IDictionary<char, int> widthsByChar, int defaultWidth,
        SortedSet<int> used)
        {
        IDictionary<char, int> codeToUnicode = GetCodeToUnicode(charset, vertical);
        char maxCode = '\0';
        foreach (KeyValuePair<char, int> pair in codeToUnicode) {
            if (pair.Key > maxCode) maxCode = pair.Key;
            }

        int[] widths = new int[maxCode + 1];
        int width;
        for (int cid = 0; cid <= maxCode; ++cid) {
            width = defaultWidth;
            if (codeToUnicode.TryGetValue((char)cid, out int unicode) && unicode >= 0 && unicode <= 65535 &&
                used.Contains(unicode) &&
                !widthsByChar.TryGetValue((char)unicode, out width)) {
                width = defaultWidth;
                }

            widths[cid] = width;
            }

        // Each run of consecutive non-default widths is written as its first CID and a bracketed
        // list. For example, with maxCode 10 and widths at 5, 6 and 9, the output is "[5[w5 w6
        // ]\n9[w9 ]\n]".
        bool open = false;
        StringBuilder list = new StringBuilder("[");
        for (int cid = 0; cid <= maxCode; ++cid) {
            if (widths[cid] == defaultWidth) {
                if (open) {
                    list.Append("]\n");
                    open = false;
                    }
                continue;
                }

            if (!open) {
                list.Append(cid.ToString());
                list.Append('[');
                open = true;
                }

            list.Append(widths[cid].ToString());
            list.Append(' ');
            }

        list.Append(open ? "]" : "]");
        return list.ToString();
        }


    /// <summary>
    /// Fonts that received an encoding keep their new Resources value; every other font saved by
    /// RewriteFonts gets its old value back.
    /// </summary>
    public void RestoreFontNames()
        {
        foreach (KeyValuePair<int, CharsetKind> converted in encodings) {
            originalResources.Remove(converted.Key);
            }

        foreach (KeyValuePair<int, string> saved in originalResources) {
            owner.adje().GetDocument().__n039cc3082ed3eba64d31e107(saved.Key, "Resources", saved.Value);
            }
        }


    /// <summary>
    /// For each stream with replacements, rebuilds its bytes by copying the untouched spans and
    /// inserting re-encoded text for each range, unless the tjd hook cancels it.
    /// </summary>
    public void WriteContentStreams()
        {
        int index;
        foreach (KeyValuePair<int, List<StringReplacement>> entry in replacements) {
            int streamId = entry.Key;
            List<StringReplacement> list = entry.Value;
            ContentStream stream = (ContentStream)owner.adje().GetDocument().ansl[streamId];
            FrameEventArgs args = new FrameEventArgs(stream, new FrameBuilder(OperationSource.Stream));
            owner.tjd(args);
            if (args.Cancel) continue;
            // qkn() is called before the bytes are read, and qkj() after the new bytes are
            // written.
            stream.qkn();
            int position = 0;
            byte[] data = stream.qkd();
            using (MemoryStream output = new MemoryStream(data.Length * 2)) {
                foreach (StringReplacement replacement in list) {
                    // Requires the list to be in ascending, non-overlapping offset order; a range
                    // that starts before position would give Write a negative count.
                    output.Write(data, position, replacement.Offset - position);
                    position = replacement.Offset + replacement.Length;
                    // Only ")TJ" strings are wrapped in brackets; the other terminators are
                    // appended after the bare text.
                    bool isArray = replacement.Terminator == ")TJ";
                    StringBuilder text = new StringBuilder(isArray ? "[" : String.Empty);

                    // Widths[i] goes before Texts[i]; index is declared outside the loop so the
                    // trailing slot Widths[Texts.Length] can be added after the last text, and
                    // null slots append nothing.
                    for (index = 0; index < replacement.Texts.Length; ++index) {
                        if (replacement.Widths != null && index < replacement.Widths.Length) {
                            text.Append(replacement.Widths[index]);
                            }

                        AppendEncodedText(replacement.FontId, replacement.Texts[index], text);
                        }
                    if (replacement.Widths != null && index < replacement.Widths.Length) {
                        text.Append(replacement.Widths[index]);
                        }

                    if (isArray) text.Append("]");
                    text.Append(replacement.Terminator);
                    byte[] bytes = LayerRenderer.hai(text);
                    output.Write(bytes, 0, bytes.Length);
                    changedPages[replacement.PageKey] = true;
                    }

                output.Write(data, position, data.Length - position);

                // GetBuffer returns the whole internal array, which may be longer than the data
                // written, so the length passed is Position.
                stream.__n431e962aca91ade8a5db3538(output.GetBuffer(), 0, (int)output.Position);
                }
            stream.qkj();

            FrameResult result = new FrameResult(stream, true);
            result.UserData = args.amnf;

            owner.tjf(result);
            }
        }


    /// <summary>
    /// Precondition: fontId must be in encodings. Latin text is encoded through the map that proved
    /// coverage; the other charsets go through hag with no map.
    /// </summary>
    public void AppendEncodedText(int fontId, string text, StringBuilder output)
        {
        if (encodings[fontId] == CharsetKind.Latin) LayerRenderer.haf(text, unicodeMaps[fontId], output);
        else LayerRenderer.hag(text, null, output);
        }


    /// <summary>
    /// Looks up "BaseFont.&lt;name&gt;_SubType" on the object first and then on the page ordinal,
    /// caching the result, including 0 when neither has it.
    /// </summary>
    private int GetFontObject(Document3 doc, int pageId, int objectId, string fontName)
        {
        int result = 0;
        FontKey key = new FontKey(pageId, objectId, fontName);
        if (fontLookup.TryGetValue(key, out result))
            return result;
        result = doc.__n476064b9206420a88e5e5667(objectId, "BaseFont." + fontName + "_SubType");
        if (result == 0) result = doc.__n476064b9206420a88e5e5667(pageId, "BaseFont." + fontName + "_SubType");
        fontLookup[key] = result;
        return result;
        }

    /// <summary>
    /// Parses the entry's XML and collects a TextRun for every "span" element anywhere under the
    /// "two" root.
    /// </summary>
    private List<TextRun> ParseTextRuns(Document3 doc, PageContents.CacheEntry entry)
        {
        List<TextRun> runs = new List<TextRun>();
        TextReader reader = entry.one.mhb();
        XmlDocument document;
        try {
            document = new XmlDocument();
            // With no resolver, external entities and DTD references in the XML are not fetched.
            document.XmlResolver = null;
            document.Load(reader);
            }
        finally {
            // The reader is released even when Load throws.
            reader?.Dispose();
            }

        XmlNode root = document["two"];
        XmlNode node = root?.FirstChild;
        while (node != null && node != root) {
            if (node.Name == "span") {
                TextRun run = new TextRun();
                ReadInt(node.Attributes["page"], out run.ObjectNumber);
                // A missing or unparsable offset becomes -1, so CreateReplacement rejects the run.
                if (!ReadInt(node.Attributes["objnum"], out run.Offset)) {
                    run.Offset = -1;
                    }

                ReadInt(node.Attributes["len"], out run.Length);
                string fontName;
                if (run.ObjectNumber != 0 && ReadString(node.Attributes["fontid"], out fontName)) {
                    run.FontId = GetFontObject(doc, entry.Ordinal, run.ObjectNumber, fontName);
                    }

                ReadString(node.Attributes["state"], out run.EncodingName);
                // Only an empty span has no children; a span with plain text has one text child
                // and so still yields a single entry.
                if (node.ChildNodes.Count == 0) run.Texts = new string[] { node.InnerText };
                else {
                    run.Texts = new string[node.ChildNodes.Count];
                    for (int i = 0; i < run.Texts.Length; ++i) {
                        run.Texts[i] = node.ChildNodes[i].InnerText;
                        }
                    }

                runs.Add(run);
                }

            // Iterative depth-first walk in document order: go to the first child, else the next
            // sibling, else climb until an ancestor has a next sibling or the root is reached.
            // Nested spans are visited too.
            if (node.FirstChild != null) {
                node = node.FirstChild;
                continue;
                }

            if (node.NextSibling != null) {
                node = node.NextSibling;
                } else {
                do {
                    node = node.ParentNode;
                    } while (node != root && node.NextSibling == null);

                if (node != root)
                    node = node.NextSibling;
                }
            }

        return runs;
        }


    /// <summary>
    /// A missing attribute gives 0 and false; NumberStyles.Integer allows surrounding whitespace
    /// and a leading sign, parsed with the invariant culture.
    /// </summary>
    private static bool ReadInt(XmlAttribute attribute, out int value)
        {
        if (attribute == null) {
            value = 0;
            return false;
            }

        return int.TryParse(attribute.Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo,
            out value);
        }

    /// <summary>
    /// A missing attribute yields an empty string, not null.
    /// </summary>
    private static bool ReadString(XmlAttribute attribute, out string value)
        {
        if (attribute == null) {
            value = String.Empty;
            return false;
            }

        value = attribute.Value;
        return true;
        }


    /// <summary>
    /// One text-showing span: its stream object, its byte range in that stream, the resolved font
    /// id, the source operator text and its text pieces.
    /// </summary>
    private sealed class TextRun
        {
        public int ObjectNumber;
        public int Offset;
        public int Length;
        public int FontId;
        public string EncodingName;
        public string[] Texts;
        }

    internal sealed class FontInfo
        {
        public FontObject Font;
        public string FontName;
        /// <summary>
        /// Optional; when set, its order decides which non-Latin charsets ChooseEncodings tries and
        /// in what order.
        /// </summary>
        public IList<CharsetKind> Encodings;
        }

    /// <summary>
    /// The struct does not override Equals, so dictionary lookups use the default field-by-field
    /// value equality of structs.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    private struct FontKey
        {
        public int DocumentObject;
        public int PageObject;
        public string FontName;

        public FontKey(int documentObject, int pageObject, string fontName)
            {
            DocumentObject = documentObject;
            PageObject = pageObject;
            FontName = fontName;
            }
        }

    /// <summary>
    /// A byte range in one content stream plus the text, widths and terminator to write there;
    /// identity is the range alone.
    /// </summary>
    private sealed class StringReplacement : IEquatable<StringReplacement>
        {
        public int StreamObject;
        public int Offset;
        public int Length;
        public int PageKey;
        public string Terminator;
        public string[] Texts;
        public string[] Widths;
        public int FontId;

        public StringReplacement(int streamObject, int offset, int length)
            {
            StreamObject = streamObject;
            Offset = offset;
            Length = length;
            }

        /// <summary>
        /// Dictionary uses this IEquatable overload through the default comparer, so two
        /// replacements with the same stream, offset and length collide even when their texts
        /// differ.
        /// </summary>
        public bool Equals(StringReplacement other)
            {
            if (other == null) return false;
            return other.StreamObject == StreamObject && other.Offset == Offset && other.Length == Length;
            }

        /// <summary>
        /// For stream 5, offset 10 and length 3, this gives ((391 + 5) * 23 + 10) * 23 + 3 =
        /// 209717.
        /// </summary>
        public override int GetHashCode()
            {
            return ((391 + StreamObject.GetHashCode()) * 23 + Offset.GetHashCode()) * 23 +
                   Length.GetHashCode();
            }
        }
    }
