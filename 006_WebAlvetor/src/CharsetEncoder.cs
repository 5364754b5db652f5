/*
 * Re-encodes text drawn with composite fonts into a smaller single-byte or standard multi-byte
 * charset, and rewrites the affected font objects and content streams to match. Process drives a
 * fixed pipeline. It picks eligible fonts, parses each loaded page's text-run XML, gathers the
 * code points every font draws, and picks a charset that covers all of them. It then rewrites each
 * font's metadata and splices re-encoded text back into the content streams at the recorded
 * offsets. The pipeline state lives in dictionaries keyed by font or stream object id, which
 * Process recreates on every call. Finish always restores saved entries for fonts that received no
 * charset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// Holds per-run state in the collections that Process creates, so the public step methods other
/// than the log accessors must only be called after Process has reset them.
/// </summary>
internal sealed class CharsetEncoder
{
    /// <summary>
    /// Source of the document, page contents, options and the processing/processed events that let
    /// a handler cancel a font or a stream.
    /// </summary>
    private ReduceSizeOperation                        operation;

    /// <summary>
    /// Candidate fonts; RewriteFontEntries may replace entries with copies, so later steps see the
    /// rewritten objects.
    /// </summary>
    private FontObject[]                               fonts;

    /// <summary>
    /// Owned by the caller; ApplyReplacements sets an entry to true for every page whose text was
    /// rewritten.
    /// </summary>
    private IDictionary<int, bool>                     modifiedPages;

    /// <summary>
    /// Font id to the entry value that RewriteFontEntries overwrote; Finish writes back those of
    /// fonts that received no charset.
    /// </summary>
    private IDictionary<int, string>                   savedEncodings;
    private IDictionary<int, FontInfo>                 fontInfos;
    /// <summary>
    /// Page number to the text runs parsed from that page, in document order.
    /// </summary>
    private IDictionary<int, List<TextRun>>            textRuns;
    /// <summary>
    /// Caches GetFontId results, including 0 for names that did not resolve.
    /// </summary>
    private Dictionary<ReplacementKey, int>            fontIds;
    /// <summary>
    /// Font id to the sorted union of every code point the font draws across all pages.
    /// </summary>
    private IDictionary<int, SortedSet<int>>           usedCodes;
    private IDictionary<int, TextEncoding>             charsets;
    /// <summary>
    /// Font id to the code-point map of the chosen charset, used when Latin text is written as a
    /// literal.
    /// </summary>
    private IDictionary<int, IDictionary<int, char>>   charMaps;
    /// <summary>
    /// Stream object id to the replacements for that stream, in page then run order.
    /// </summary>
    private IDictionary<int, List<Replacement>>        replacements;
    /// <summary>
    /// Detects runs seen more than once, such as a stream shared by several pages, so each span is
    /// rewritten only once.
    /// </summary>
    private Dictionary<Replacement, bool>              seenReplacements;
    /// <summary>
    /// Null unless SetLogMessages was called; WriteFontMetadata adds messages only when it is set.
    /// </summary>
    private List<string>                               logMessages;


    /// <summary>Initializes a new instance of the <see cref="CharsetEncoder"/> class.</summary>
    public CharsetEncoder(ReduceSizeOperation operation, FontObject[] fonts, IDictionary<int, bool> modifiedPages)
    {
        this.operation     = operation;
        this.fonts         = fonts;
        this.modifiedPages = modifiedPages;
    }


    public List<string> GetLogMessages()
    {
        return logMessages;
    }


    public void SetLogMessages(List<string> messages)
    {
        logMessages = messages;
    }


    /// <summary>
    /// Each step depends on the previous one: charsets need the used codes, which need the text
    /// runs, which need the font infos. The finally block makes Finish run after an early return or
    /// an exception too, so saved entries are restored in every case.
    /// </summary>
    public void Process()
    {
        savedEncodings   = new SortedDictionary<int, string>();
        fontInfos        = new SortedDictionary<int, FontInfo>();
        textRuns         = new SortedDictionary<int, List<TextRun>>();
        fontIds          = new Dictionary<ReplacementKey, int>();
        usedCodes        = new SortedDictionary<int, SortedSet<int>>();
        charsets         = new SortedDictionary<int, TextEncoding>();
        charMaps         = new SortedDictionary<int, IDictionary<int, char>>();
        replacements     = new SortedDictionary<int, List<Replacement>>();
        seenReplacements = new Dictionary<Replacement, bool>();
        // The optional rewrite happens before the try, so an exception in it skips Finish,
        // although savedEncodings already exists by then.
        if (operation.GetOption4())
            RewriteFontEntries();
        try
        {
            if (CollectFontInfos() <= 0)
                return;
            LoadTextRuns();
            CollectUsedCodes();
            if (ChooseCharsets() == 0)
                return;
            BuildReplacements();
            WriteFontMetadata();
            ApplyReplacements();
        }
        finally
        {
            Finish();
        }
    }

    /// <summary>
    /// For fonts whose entries match the required shape, this saves the current value of one entry
    /// and builds a width string from per-index width entries. It then resets several entries,
    /// moves the saved value into a new object linked by id, and swaps in a copy of the font. A
    /// second pass points every font whose name has a given prefix at one shared stream object.
    /// </summary>
    public void RewriteFontEntries()
    {
        for (int i = 0; i < fonts.Length; i++)
        {
            Document2  map  = operation.GetPageContents().GetDocument();
            FontObject font = fonts[i];
            if (map.GetInfo(font.ObjectId, ManifestStrings.ResolveString(-42426723)) == ManifestStrings.ResolveString(-42021363) &&
                string.IsNullOrEmpty(map.GetInfo(font.ObjectId, ManifestStrings.ResolveString(-42242425))))
            {
                int flags = map.GetInfoInt(font.ObjectId, ManifestStrings.ResolveString(-42392756));
                // Fonts with zero flags or no embedded font file are left untouched.
                if (flags == 0 || font.EmbeddedFontFile == null)
                    continue;

                int first = map.GetInfoInt(font.ObjectId, ManifestStrings.ResolveString(-42392751));
                // The first and last codes must fall within a single byte, and last must not be
                // below first, or the font is skipped.
                if (first > 255)
                    continue;

                int last = map.GetInfoInt(font.ObjectId, ManifestStrings.ResolveString(-42392645));
                if (last < first || last > 255 || map.GetInfo(font.ObjectId, ManifestStrings.ResolveString(-42392692)) == string.Empty)
                    continue;

                // Saves the value before it is overwritten below, so Finish can put it back if no
                // charset is chosen for this font.
                savedEncodings[font.ObjectId] = map.GetInfo(font.ObjectId, ManifestStrings.ResolveString(-42186180));
                string locale = map.GetInfo(font.ObjectId, ManifestStrings.ResolveString(-42392682));
                string name   = font.PostScriptName;
                // Holds one slot per code from first to last; for example, first 32 and last 126
                // give 95 widths, read by the 0-based offset j.
                int[]  widths = new int[last - first + 1];
                StringBuilder s = new StringBuilder(ManifestStrings.ResolveString(-42061193) + first.ToString() + ManifestStrings.ResolveString(-42061193));
                for (int j = 0; j < widths.Length; j++)
                {
                    int width = map.GetInfoInt(font.ObjectId, ManifestStrings.ResolveString(-42392626) + j.ToString() + ManifestStrings.ResolveString(-42374141));
                    s.Append(width.ToString());
                    s.Append(' ');
                }
                s.Append(ManifestStrings.ResolveString(-42392615));
                map.SetInfo(font.ObjectId, ManifestStrings.ResolveString(-42428433), ManifestStrings.ResolveString(-42392618));
                map.SetInfo(font.ObjectId, ManifestStrings.ResolveString(-42227164), ManifestStrings.ResolveString(-42393542));
                map.SetInfo(font.ObjectId, ManifestStrings.ResolveString(-42384065), s.ToString());
                if (!string.IsNullOrEmpty(locale))
                {
                    map.SetInfo(font.ObjectId, ManifestStrings.ResolveString(-42393477), locale.ToString());
                }
                map.SetInfo(font.ObjectId, ManifestStrings.ResolveString(-42393487), string.Empty);
                map.SetInfo(font.ObjectId, ManifestStrings.ResolveString(-42393510), string.Empty);
                map.SetInfo(font.ObjectId, ManifestStrings.ResolveString(-42393426), string.Empty);

                // Still holds the value saved above, because nothing has written this entry since;
                // it is copied into a new object before the entry is replaced.
                string encoding   = map.GetInfo(font.ObjectId, ManifestStrings.ResolveString(-42186180));
                int    encodingId = map.AddObject(encoding);
                map.SetInfo(font.ObjectId, ManifestStrings.ResolveString(-42186180), ManifestStrings.ResolveString(-42393412));
                map.SetInfo(font.ObjectId, ManifestStrings.ResolveString(-42180854), name);
                map.SetInfo(font.ObjectId, ManifestStrings.ResolveString(-42392756), flags);
                map.SetInfo(font.ObjectId, ManifestStrings.ResolveString(-42180728), encodingId);

                fonts[i] = font.Copy() as FontObject;
            }
        }

        // Created lazily on the first matching font and then shared by every later match, so at
        // most one such stream is added.
        StreamObject stream = null;
        for (int i = 0; i < fonts.Length; i++)
        {
            FontObject font = fonts[i];
            string     name = Atom.GetNameText(font.ResolveAtom(Atom.GetChild(font.Content, ManifestStrings.ResolveString(-42031258))));
            if (name != null && name.StartsWith(ManifestStrings.ResolveString(-42073155)))
            {
                if (stream == null)
                {
                    stream = new StreamObject(operation.GetPageContents().GetDocument().IndirectObjectStore);
                    stream.WriteText(ManifestStrings.ResolveString(-42393346));
                    stream.IsWellFormed();
                }
                Atom.SetChild(font.Content, ManifestStrings.ResolveString(-42031258), new ReferenceAtom2(stream));
            }
        }
    }

    /// <summary>
    /// A font qualifies only if it is composite, has a non-zero value for one entry, and is
    /// identity-encoded with non-zero flags or non-identity with an embedded font file. A handler
    /// may cancel each qualifying font. A font is recorded only when ResolveFontName returns a
    /// name, yet the processed event is raised either way. The return value is the number of
    /// recorded fonts, and zero ends Process early.
    /// </summary>
    public int CollectFontInfos()
    {
        foreach (FontObject font in fonts)
        {
            if (!font.IsComposite)
                continue;

            if (operation.GetPageContents().GetDocument().GetInfoInt(font.ObjectId, ManifestStrings.ResolveString(-42242489)) == 0)
                continue;

            bool identity = font.IsIdentityEncoded;
            int  flags    = operation.GetPageContents().GetDocument().GetInfoInt(font.ObjectId, ManifestStrings.ResolveString(-42392756));
            if (identity && flags == 0)
                continue;

            if (!identity && font.EmbeddedFontFile == null)
                continue;

            CancelArgs args = new CancelArgs(font, new ProcessingInfo(OperationSource.Font));
            operation.OnProcessing(args);
            if (args.Cancel)
            {
                continue;
            }

            FontInfo info     = new FontInfo();
            string   baseFont = DocumentOptimizer.ResolveFontName(font.PostScriptName, operation.GetOption3(), info);
            if (baseFont != null)
            {
                info.Font         = font;
                info.BaseFontName = baseFont;
                fontInfos.Add(font.ObjectId, info);
            }

            ProcessedObjectEventArgs notify = new ProcessedObjectEventArgs(font, true);
            notify.UserData = args.Tag;
            operation.OnProcessed(notify);
        }

        return fontInfos.Count;
    }

    /// <summary>
    /// Parses the text-run XML of every loaded page entry, keyed by page number.
    /// </summary>
    public void LoadTextRuns()
    {
        Document2 map = operation.GetPageContents().GetDocument();
        foreach (KeyValuePair<int, PageContents.CacheEntry> p in operation.GetPageContents().GetLoadedEntries())
        {
            List<TextRun> runs = ParseTextRuns(map, p.Value);
            textRuns.Add(p.Key, runs);
        }
    }

    /// <summary>
    /// Only runs whose font was recorded by CollectFontInfos contribute. The page is selected on
    /// the document before its runs are walked.
    /// </summary>
    public void CollectUsedCodes()
    {
        Document2 map = operation.GetPageContents().GetDocument();
        foreach (KeyValuePair<int, List<TextRun>> page in textRuns)
        {
            SortedSet<int> set;

            map.PageNumber = page.Key;
            _ = map.CurrentPage;
            foreach (TextRun run in page.Value)
            {
                if (!fontInfos.ContainsKey(run.FontId))
                    continue;

                // we want the union of all sequences used
                if (!usedCodes.TryGetValue(run.FontId, out set))
                {
                    set = new SortedSet<int>();
                    usedCodes.Add(run.FontId, set);
                }

                // surrogate pairs are added as single code points
                for (int i = 0; i < run.Texts.Length; i++)
                {
                    string s = run.Texts[i];
                    int    j = 0;
                    while (j < s.Length)
                    {
                        bool surrogate = j + 1 < s.Length && char.IsSurrogatePair(s, j);
                        // For example, a pair of surrogate chars encoding U+1F600 adds the single
                        // value 128512, while a lone surrogate is added as its own char value.
                        int  codepoint = surrogate ? char.ConvertToUtf32(s, j) : s[j];
                        set.Add(codepoint);
                        j += surrogate ? 2 : 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each font first tries Latin alone, because count starts at 1. If Latin fails, the font's
    /// fallback charsets are moved right after Latin in their listed order, and count grows once
    /// for each one found. Fallbacks not in the array, or already placed, are ignored. A charset
    /// fits only when every used code is a key of its map. The first fit wins, and a font with no
    /// fit gets no charset. Returns how many fonts received one.
    /// </summary>
    public int ChooseCharsets()
    {
        foreach (KeyValuePair<int, SortedSet<int>> p in usedCodes)
        {
            TextEncoding[] tryEncodings = { TextEncoding.Latin, TextEncoding.Japanese, TextEncoding.ChineseS, TextEncoding.ChineseT, TextEncoding.Korean };
            int            count        = 1;

            FontInfo info = fontInfos[p.Key];
            for (int k = 0; k < count; k++)
            {
                TextEncoding e        = tryEncodings[k];
                bool         vertical = info.Font.IsVertical;

                // Vertical fonts never use Latin, so for them the first attempt always fails.
                bool skipLatin = e == TextEncoding.Latin && vertical;

                IDictionary<int, char> map = null;

                bool encodesCorrectly = !skipLatin;
                if (encodesCorrectly)
                {
                    map = ImageGlueHelpers2.LoadIntCharMap(e.ToString(), vertical);
                    foreach (int code in p.Value)
                    {
                        if (!map.ContainsKey(code))
                        {
                            encodesCorrectly = false;
                            break;
                        }
                    }
                }

                if (encodesCorrectly)
                {
                    charsets[p.Key] = e;
                    charMaps[p.Key] = map;
                    break;
                }

                if (k == 0 && info.FallbackCharsets != null)
                {
                    for (int j = 0; j < info.FallbackCharsets.Count; j++)
                    {
                        e = info.FallbackCharsets[j];
                        // Searching from count onward skips entries already promoted, so duplicate
                        // or Latin fallbacks do not raise count.
                        int index = Array.IndexOf(tryEncodings, e, count);
                        if (index >= 0)
                        {
                            // For example, with fallbacks Korean then Japanese the array starts as
                            // Latin, Japanese, ChineseS, ChineseT, Korean. Korean sits at index 4,
                            // so indices 1 to 3 shift right and Korean goes to index 1, with count
                            // 2. Japanese is then found at index 2, equal to count, so it stays
                            // and count becomes 3.
                            if (index > count)
                            {
                                Array.Copy(tryEncodings, count, tryEncodings, count + 1, index - count);
                                tryEncodings[count] = e;
                            }

                            count++;
                            if (count >= tryEncodings.Length)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        return charsets.Count;
    }

    /// <summary>
    /// Maps a charset code to a Unicode value; Unicode itself has no such table and throws.
    /// </summary>
    private static IDictionary<char, int> GetCodeToUnicodeMap(TextEncoding encoding, bool vertical)
    {
        switch (encoding)
        {
            case TextEncoding.Unicode:
                throw IGException.Create(ManifestStrings.ResolveString(-42373618));
            default:
                return ImageGlueHelpers2.LoadCharIntMap(encoding.ToString(), vertical);
        }
    }

    /// <summary>
    /// Reverse direction of GetCodeToUnicodeMap, mapping a Unicode value to a charset code; Unicode
    /// also throws here.
    /// </summary>
    private static IDictionary<int, char> GetUnicodeToCodeMap(TextEncoding encoding, bool vertical)
    {
        switch (encoding)
        {
            case TextEncoding.Unicode:
                throw IGException.Create(ManifestStrings.ResolveString(-42373618));
            default:
                return ImageGlueHelpers2.LoadIntCharMap(encoding.ToString(), vertical);
        }
    }

    /// <summary>
    /// Groups the replacements of every run whose font received a charset by the stream object
    /// holding it. Entries are appended in page and run order, which is the order ApplyReplacements
    /// writes them.
    /// </summary>
    public void BuildReplacements()
    {
        Document2 map = operation.GetPageContents().GetDocument();
        foreach (KeyValuePair<int, List<TextRun>> page in textRuns)
        {
            map.PageNumber = page.Key;
            _ = map.CurrentPage;
            foreach (TextRun run in page.Value)
            {
                if (!charsets.ContainsKey(run.FontId))
                    continue;

                Replacement replacement = CreateReplacement(run, page.Key);
                if (replacement != null)
                {
                    List<Replacement> list;
                    if (!replacements.TryGetValue(replacement.ObjectId, out list))
                    {
                        list = new List<Replacement>();
                        replacements[replacement.ObjectId] = list;
                    }
                    list.Add(replacement);
                }
            }
        }
    }

    /// <summary>
    /// Returns null for runs with no stream, a negative offset, a non-positive length, an already
    /// seen span or no operator. The span is marked as seen before the operator check, so a later
    /// run with the same span is also skipped. The operator text is cut down to the first listed
    /// suffix it ends with.
    /// </summary>
    private Replacement CreateReplacement(TextRun run, int pageId)
    {
        if (run.ObjectId == 0 || run.Offset < 0 || run.Length <= 0)
            return null;
        Replacement embedding = new Replacement(run.ObjectId, run.Offset, run.Length);
        if (seenReplacements.ContainsKey(embedding))
            return null;
        seenReplacements[embedding] = true;
        embedding.PageId = pageId;
        if (run.Operator == null)
            return null;
        string[] operators = { ManifestStrings.ResolveString(-42060166), ManifestStrings.ResolveString(-42053583), ManifestStrings.ResolveString(-42054799), ManifestStrings.ResolveString(-42060173) };
        foreach (string t in operators)
        {
            if (run.Operator.EndsWith(t, StringComparison.InvariantCulture))
            {
                embedding.Operator = t;
                break;
            }
        }
        embedding.Texts = run.Texts;
        // For a run with several texts, the numbers between the strings of the array operand are
        // collected into Prefixes. Slot j gathers the numbers before the j-th string, and the last
        // slot gathers those after the final string.
        if (embedding.Texts.Length > 1)
        {
            ArrayAtom atom = (ArrayAtom)Atom.FromString(run.Operator);

            int length = atom.Count;
            embedding.Prefixes = new string[embedding.Texts.Length + 1];
            // For example, with the items -10, a string, 5, 5, a string: slot 0 keeps the original
            // text -10, and slot 1 sums 5 and 5 and stores 10 formatted. Slot 2 is never reached
            // because i already equals the count, so it stays null.
            for (int i = 0, j = 0; i < length && j < embedding.Prefixes.Length; j++)
            {
                double sum = 0;
                bool   any = false;

                while (i < length)
                {
                    Atom item = atom[i];
                    i++;
                    // Once j reaches the last slot, strings no longer end the slot and are skipped
                    // along with any other non-number items.
                    if (j < embedding.Texts.Length && item is StringAtom)
                        break;
                    NumberAtom num = item as NumberAtom;
                    if (num != null)
                    {
                        sum += num.RealValue;
                        if (embedding.Prefixes[j] == null)
                            embedding.Prefixes[j] = num.ToString();
                        else
                            any = true;
                    }
                }
                // A zero total drops the slot entirely. A single number keeps its original text,
                // and several numbers are replaced by their formatted sum.
                if (sum == 0)
                    embedding.Prefixes[j] = null;
                else if (any)
                    embedding.Prefixes[j] = NumberAtom.FormatNumber(sum);
            }
        }
        embedding.FontId = run.FontId;
        return embedding;
    }

    /// <summary>
    /// For each font with a charset, this creates a descendant object from the root entry's value
    /// and links it to the font. It logs when the descendant has no embedded id, then writes
    /// charset-specific entries. The four multi-byte charsets use a name ending in H or V and a
    /// sparse width list with a default of 1000. Latin instead gets font-level single-byte entries,
    /// a reconciled default width, a nonsymbolic flag and a width array bounded by the codes
    /// actually present.
    /// </summary>
    public void WriteFontMetadata()
    {
        foreach (KeyValuePair<int, TextEncoding> kvp in charsets)
        {
            int          fontId   = kvp.Key;
            TextEncoding encoding = kvp.Value;
            FontInfo     info     = fontInfos[fontId];
            Document2    map      = operation.GetPageContents().GetDocument();

            bool                     vertical       = info.Font.IsVertical;
            IDictionary<char, int>   widths         = info.Font.CharWidths;
            // Glyph-to-Unicode data is only needed for Latin, where BuildSimpleWidths scans the
            // font's glyph bitmap.
            IDictionary<char, char>  glyphToUnicode = encoding == TextEncoding.Latin ? info.Font.GlyphToUnicode : null;

            int root       = map.GetInfoInt(fontId, ManifestStrings.ResolveString(-42242489));
            int descendant = map.AddObject(map.GetInfo(root, ManifestStrings.ResolveString(-42186180)));

            map.SetInfo(fontId, ManifestStrings.ResolveString(-42374980), string.Empty);
            map.SetInfo(fontId, ManifestStrings.ResolveString(-42180728), descendant);
            map.SetInfo(descendant, ManifestStrings.ResolveString(-42180854), info.BaseFontName);

            FontObject descendantFont = (FontObject)map.IndirectObjectStore[descendant];

            if (descendantFont.ResolveEmbeddedId() <= 0 && GetLogMessages() != null)
            {
                GetLogMessages().Add(ManifestStrings.ResolveString(-42392004) + fontId + ManifestStrings.ResolveString(-42392046));
            }

            int descriptor = map.GetInfoInt(descendant, ManifestStrings.ResolveString(-42180666));

            map.SetInfo(fontId, ManifestStrings.ResolveString(-42391976), string.Empty);
            map.SetInfo(fontId, ManifestStrings.ResolveString(-42180854), descendantFont.PostScriptName);
            map.SetInfo(descendant, ManifestStrings.ResolveString(-42391891), string.Empty);

            // Selects the horizontal or vertical variant; for example, a vertical Korean font gets
            // the Korean prefix followed by V.
            char vertBit = vertical ? 'V' : 'H';
            switch (encoding)
            {
                case TextEncoding.Korean:
                    map.SetInfo(fontId, ManifestStrings.ResolveString(-42391884), ManifestStrings.ResolveString(-42391932) + vertBit);
                    map.SetInfo(descendant, ManifestStrings.ResolveString(-42391829), string.Empty);
                    map.SetInfo(descendant, ManifestStrings.ResolveString(-42227164), ManifestStrings.ResolveString(-42391809));
                    map.SetInfo(descendant, ManifestStrings.ResolveString(-42391746), string.Empty);
                    map.SetInfo(descendant, ManifestStrings.ResolveString(-42384065), BuildCidWidths(encoding, vertical, widths, 1000, usedCodes[fontId]));
                    map.GetInfo(fontId, ManifestStrings.ResolveString(-42374670));
                    break;

                case TextEncoding.Japanese:
                    map.SetInfo(fontId, ManifestStrings.ResolveString(-42391884), ManifestStrings.ResolveString(-42391800) + vertBit);
                    map.SetInfo(descendant, ManifestStrings.ResolveString(-42391829), string.Empty);
                    map.SetInfo(descendant, ManifestStrings.ResolveString(-42227164), ManifestStrings.ResolveString(-42391780));
                    map.SetInfo(descendant, ManifestStrings.ResolveString(-42391746), string.Empty);
                    map.SetInfo(descendant, ManifestStrings.ResolveString(-42384065), BuildCidWidths(encoding, vertical, widths, 1000, usedCodes[fontId]));
                    map.GetInfo(fontId, ManifestStrings.ResolveString(-42374670));
                    break;

                case TextEncoding.ChineseS:
                    map.SetInfo(fontId, ManifestStrings.ResolveString(-42391884), ManifestStrings.ResolveString(-42391713) + vertBit);
                    map.SetInfo(descendant, ManifestStrings.ResolveString(-42391829), string.Empty);
                    map.SetInfo(descendant, ManifestStrings.ResolveString(-42227164), ManifestStrings.ResolveString(-42391646));
                    map.SetInfo(descendant, ManifestStrings.ResolveString(-42391746), string.Empty);
                    map.SetInfo(descendant, ManifestStrings.ResolveString(-42384065), BuildCidWidths(encoding, vertical, widths, 1000, usedCodes[fontId]));
                    map.GetInfo(fontId, ManifestStrings.ResolveString(-42374670));
                    break;

                case TextEncoding.ChineseT:
                    map.SetInfo(fontId, ManifestStrings.ResolveString(-42391884), ManifestStrings.ResolveString(-42391570) + vertBit);
                    map.SetInfo(descendant, ManifestStrings.ResolveString(-42391829), string.Empty);
                    map.SetInfo(descendant, ManifestStrings.ResolveString(-42227164), ManifestStrings.ResolveString(-42391566));
                    map.SetInfo(descendant, ManifestStrings.ResolveString(-42391746), string.Empty);
                    map.SetInfo(descendant, ManifestStrings.ResolveString(-42384065), BuildCidWidths(encoding, vertical, widths, 1000, usedCodes[fontId]));
                    map.GetInfo(fontId, ManifestStrings.ResolveString(-42374670));
                    break;

                case TextEncoding.Latin:
                    map.SetInfo(fontId, ManifestStrings.ResolveString(-42391884), ManifestStrings.ResolveString(-42392513));
                    map.SetInfo(fontId, ManifestStrings.ResolveString(-42428433), ManifestStrings.ResolveString(-42392570));
                    map.SetInfo(fontId, ManifestStrings.ResolveString(-42374980), string.Empty);
                    map.SetInfo(fontId, ManifestStrings.ResolveString(-42180854), descendantFont.PostScriptName);

                    int dw;
                    // When the descendant's value parses and differs from the descriptor's, the
                    // descendant's value wins and is copied into the descriptor.
                    Utilities.TryParseInt(map.GetInfo(descriptor, ManifestStrings.ResolveString(-42392554)), out dw);
                    int dw2 = 1000;
                    if (Utilities.TryParseInt(map.GetInfo(descendant, ManifestStrings.ResolveString(-42392450)), out dw2))
                    {
                        if (dw2 != dw)
                        {
                            dw = dw2;
                            map.SetInfo(descriptor, ManifestStrings.ResolveString(-42392554), dw);
                        }
                    }

                    // Clears the Symbolic bit and sets Nonsymbolic, keeping every other descriptor
                    // flag.
                    FontObject.PatternType descriptorFlags = (info.Font.DescriptorFlags & ~FontObject.PatternType.Symbolic) | FontObject.PatternType.Nonsymbolic;

                    map.SetInfo(descriptor, ManifestStrings.ResolveString(-42392504), (int)descriptorFlags);
                    int          fontFileId = map.GetInfoInt(descriptor, ManifestStrings.ResolveString(-42392507));
                    StreamObject fontFile   = fontFileId == 0 ? null : map.IndirectObjectStore[fontFileId] as StreamObject;
                    NativeBuffer data       = fontFile?.GetData(false);
                    string       widthArray;
                    int          firstChar, lastChar;
                    // A null buffer is allowed here: the scan then gets a zero address and length
                    // and skips the bitmap expansion, and a non-null buffer is disposed once the
                    // widths are built.
                    using (data)
                    {
                        widthArray = BuildSimpleWidths(encoding, vertical, widths, dw,
                                                       data == null ? IntPtr.Zero : data.Address,
                                                       data == null ? 0u : data.Length,
                                                       glyphToUnicode, out firstChar, out lastChar);
                    }
                    map.SetInfo(fontId, ManifestStrings.ResolveString(-42374809), firstChar);
                    map.SetInfo(fontId, ManifestStrings.ResolveString(-42374796), lastChar);
                    map.SetInfo(fontId, ManifestStrings.ResolveString(-42374909), widthArray);
                    map.SetInfo(fontId, ManifestStrings.ResolveString(-42180666), descriptor);
                    map.GetInfo(fontId, ManifestStrings.ResolveString(-42392405));

                    break;
            }
        }
    }

    /// <summary>
    /// Builds a width for all 256 single-byte codes by mapping each code to Unicode and looking up
    /// its glyph width, falling back to defaultWidth. firstChar and lastChar bound the codes whose
    /// width differs from the default, widened by glyphs flagged in the font data. Only
    /// ar[firstChar..lastChar] is written.
    /// </summary>
    private static string BuildSimpleWidths(TextEncoding encoding, bool vertical, IDictionary<char, int> glyphWidths, int defaultWidth, nint data, uint dataLength, IDictionary<char, char> glyphToUnicode, out int firstChar, out int lastChar)
    {
        IDictionary<char, int> codes = GetCodeToUnicodeMap(encoding, vertical);
        int[] ar = new int[256];

        // reconstruct filled array
        for (int i = 0; i <= byte.MaxValue; i++)
        {
            int dw = defaultWidth;
            // A failed width lookup sets dw to 0, so it is reset to defaultWidth; a missing or
            // out-of-range code mapping leaves the default in place.
            if (codes.TryGetValue((char)i, out int w) && w >= 0 && w <= char.MaxValue && !glyphWidths.TryGetValue((char)w, out dw))
                dw = defaultWidth;
            ar[i] = dw;
        }

        // find bounds
        firstChar = byte.MaxValue;
        lastChar  = 0;
        for (int i = 0; i <= byte.MaxValue; i++)
        {
            if (ar[i] != defaultWidth)
            {
                if (i < firstChar)
                    firstChar = i;
                lastChar = i;
            }
        }

        // try to expand bounds by glyphs present in the font data
        if (firstChar > 0 || lastChar < byte.MaxValue)
        {
            if (dataLength > 0)
            {
                IDictionary<int, char> map = GetUnicodeToCodeMap(encoding, vertical);
                // Reads at most 8192 bytes, each bit flagging one glyph index, which covers
                // indices 0 to 65535.
                int p  = (int)(dataLength >= 8192 ? 8192 : dataLength);
                int ii = 0;
                for (; ii < p; ii++)
                {
                    int ofs = ii * 8;
                    // The most significant bit is glyph ofs; shifting left walks toward higher
                    // indices. The loop stops once no set bits remain, so trailing zero bits are
                    // never visited. For example, byte 3 with value 0x40 flags glyph 25.
                    for (byte bitData = NativeInterop.ReadByteAt(data, ii); bitData != 0; bitData <<= 1)
                    {
                        if ((bitData & 128) != 0 && glyphToUnicode.TryGetValue((char)ofs, out char ch) && map.TryGetValue(ch, out char mappedChar))
                        {
                            if (mappedChar < firstChar)
                                firstChar = mappedChar;
                            if (mappedChar > lastChar)
                                lastChar = Math.Min(byte.MaxValue, mappedChar);
                        }
                        ofs++;
                    }
                }
            }
        }

        // Still inverted means no code differed and no glyph widened the bounds; both bounds
        // become 0 and a fixed width string is returned.
        if (firstChar > lastChar)
        {
            firstChar = lastChar;
            return ManifestStrings.ResolveString(-42392387);
        }

        // build string
        StringBuilder result = new StringBuilder(ManifestStrings.ResolveString(-42061193));
        for (int i = firstChar; i <= lastChar; i++)
        {
            result.Append(ar[i].ToString());
            result.Append(i < lastChar ? ManifestStrings.ResolveString(-42056028) : ManifestStrings.ResolveString(-42061233));
        }

        return result.ToString();
    }

    /// <summary>
    /// Builds a sparse width list over every code up to the highest code in the charset table. A
    /// code gets a glyph width only when its Unicode value is among the used codes; every other
    /// code keeps defaultWidth. Consecutive non-default codes are written as one group that starts
    /// with the first code and a bracket, and a default code or the end closes the group. For
    /// example, non-default codes 5 and 6 followed by a default 7 give a group of 5 with two
    /// widths.
    /// </summary>
    private static string BuildCidWidths(TextEncoding encoding, bool vertical, IDictionary<char, int> glyphWidths, int defaultWidth, SortedSet<int> used)
    {
        IDictionary<char, int> codes = GetCodeToUnicodeMap(encoding, vertical);

        char maxCode = '\0';
        foreach (KeyValuePair<char, int> kvp in codes)
        {
            if (kvp.Key > maxCode)
                maxCode = kvp.Key;
        }

        // The array spans 0 through maxCode, so its size follows the largest key in the table, not
        // the number of used codes.
        int[] widths = new int[maxCode + 1];
        for (int i = 0; i <= maxCode; i++)
        {
            int dw = defaultWidth;
            if (codes.TryGetValue((char)i, out int w) && w >= 0 && w <= char.MaxValue && used.Contains(w) && !glyphWidths.TryGetValue((char)w, out dw))
                dw = defaultWidth;
            widths[i] = dw;
        }

        bool          inRange = false;
        StringBuilder result  = new StringBuilder(ManifestStrings.ResolveString(-42061193));
        for (int i = 0; i <= maxCode; i++)
        {
            if (widths[i] == defaultWidth)
            {
                if (inRange)
                {
                    result.Append(ManifestStrings.ResolveString(-42392434));
                    inRange = false;
                }
            }
            else
            {
                if (!inRange)
                {
                    result.Append(i.ToString());
                    result.Append('[');
                    inRange = true;
                }
                result.Append(widths[i].ToString());
                result.Append(' ');
            }
        }

        result.Append(inRange ? ManifestStrings.ResolveString(-42392615) : ManifestStrings.ResolveString(-42061233));

        return result.ToString();
    }

    /// <summary>
    /// Drops the saved entries of fonts that received a charset, since WriteFontMetadata rewrote
    /// them, and writes the rest back. This undoes RewriteFontEntries for fonts that were not
    /// re-encoded.
    /// </summary>
    public void Finish()
    {
        foreach (KeyValuePair<int, TextEncoding> kvp in charsets)
        {
            savedEncodings.Remove(kvp.Key);
        }

        foreach (KeyValuePair<int, string> kvp in savedEncodings)
        {
            operation.GetPageContents().GetDocument().SetInfo(kvp.Key, ManifestStrings.ResolveString(-42186180), kvp.Value);
        }
    }

    /// <summary>
    /// For each stream that holds replacements, unless a handler cancels it, the stream is
    /// decompressed and rebuilt. Unchanged bytes are copied between spans, and each span is
    /// replaced with the re-encoded text, its prefixes and its operator. Replacements must be in
    /// ascending, non-overlapping offset order, because the copy length is the offset minus the
    /// previous end.
    /// </summary>
    public void ApplyReplacements()
    {
        foreach (KeyValuePair<int, List<Replacement>> kvp in replacements)
        {
            int               objectId  = kvp.Key;
            List<Replacement> consumers = kvp.Value;
            StreamObject      stream    = (StreamObject)operation.GetPageContents().GetDocument().IndirectObjectStore[objectId];

            CancelArgs args = new CancelArgs(stream, new ProcessingInfo(OperationSource.Stream));
            operation.OnProcessing(args);

            if (args.Cancel)
                continue;

            stream.Decompress();

            int    start  = 0;
            byte[] buffer = stream.GetBytes();

            // The capacity of twice the input is only a starting size; the stream grows as needed.
            using (MemoryStream output = new MemoryStream(buffer.Length * 2))
            {
                foreach (Replacement consumer in consumers)
                {
                    output.Write(buffer, start, consumer.Offset - start); // copy up to start of text

                    start = consumer.Offset + consumer.Length;            // where we resume

                    bool isArray = consumer.Operator == ManifestStrings.ResolveString(-42060173);
                    StringBuilder s = new StringBuilder(isArray ? ManifestStrings.ResolveString(-42061193) : string.Empty);

                    int qq = 0;
                    for (; qq < consumer.Texts.Length; qq++)
                    {
                        // Prefix slot qq is written before text qq, so kerning numbers keep their
                        // place between strings.
                        if (consumer.Prefixes != null && qq < consumer.Prefixes.Length)
                            s.Append(consumer.Prefixes[qq]);
                        AppendEncodedText(consumer.FontId, consumer.Texts[qq], s);
                    }

                    // Writes the trailing slot, which holds numbers after the last string.
                    if (consumer.Prefixes != null && qq < consumer.Prefixes.Length)
                        s.Append(consumer.Prefixes[qq]);

                    if (isArray)
                        s.Append(']');
                    s.Append(consumer.Operator);

                    byte[] bytes = ImageGlueHelpers2.ToByteArray(s);
                    output.Write(bytes, 0, bytes.Length);

                    modifiedPages[consumer.PageId] = true;
                }

                output.Write(buffer, start, buffer.Length - start); // write out the rest

                // Uses the internal buffer with Position as the length, so the unused capacity is
                // not stored.
                stream.SetData(output.GetBuffer(), 0, (int)output.Position);
            }

            stream.IsWellFormed();
            ProcessedObjectEventArgs notify = new ProcessedObjectEventArgs(stream, true);
            notify.UserData = args.Tag;

            operation.OnProcessed(notify);
        }
    }

    /// <summary>
    /// Latin text is written as a literal through the chosen code map; the other charsets are
    /// written with AppendAngleCodes and no map.
    /// </summary>
    public void AppendEncodedText(int fontId, string text, StringBuilder target)
    {
        switch (charsets[fontId])
        {
            case TextEncoding.Latin:
                ImageGlueHelpers2.AppendLiteral(text, charMaps[fontId], target);
                break;

            default:
                ImageGlueHelpers2.AppendAngleCodes(text, null, target);
                break;
        }
    }

    /// <summary>
    /// Looks the name up in the object's own font entries first and then in the resource's, and
    /// caches the result per key. A result of 0 is cached too, so a failed lookup is not repeated.
    /// </summary>
    private int GetFontId(Document2 map, int resourceId, int objectId, string name)
    {
        int fontId = 0;

        ReplacementKey key = new ReplacementKey(resourceId, objectId, name);
        if (fontIds.TryGetValue(key, out fontId))
            return fontId;

        fontId = map.GetInfoInt(objectId, ManifestStrings.ResolveString(-42392444) + name + ManifestStrings.ResolveString(-42071614));
        if (fontId == 0)
            fontId = map.GetInfoInt(resourceId, ManifestStrings.ResolveString(-42392444) + name + ManifestStrings.ResolveString(-42071614));

        fontIds[key] = fontId;
        return fontId;
    }

    /// <summary>
    /// Loads the entry's XML with no resolver, so no external resources are fetched, and walks the
    /// tree below the named root in document order without recursion. Every element with the run
    /// name becomes a TextRun, and the walk also descends into that element's children.
    /// </summary>
    private List<TextRun> ParseTextRuns(Document2 map, PageContents.CacheEntry entry)
    {
        List<TextRun> runs = new List<TextRun>();
        XmlNode       root;

        using (TextReader reader = entry.Text.OpenReader())
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(reader);
            root = doc[ManifestStrings.ResolveString(-42218218)];
        }

        XmlNode node = root != null ? root.FirstChild : null;
        while (node != null && node != root)
        {
            if (node.Name == ManifestStrings.ResolveString(-42057207))
            {
                TextRun run = new TextRun();
                TryParseAttribute(node.Attributes[ManifestStrings.ResolveString(-42381469)], out run.ObjectId);
                // A missing or unparsable offset becomes -1, which CreateReplacement rejects.
                if (!TryParseAttribute(node.Attributes[ManifestStrings.ResolveString(-42381450)], out run.Offset))
                    run.Offset = -1;
                TryParseAttribute(node.Attributes[ManifestStrings.ResolveString(-42381479)], out run.Length);
                string name;
                // The font id is resolved only when there is a stream id and a name attribute,
                // otherwise it stays 0.
                if (run.ObjectId != 0 && TryGetAttribute(node.Attributes[ManifestStrings.ResolveString(-42393007)], out name))
                {
                    run.FontId = GetFontId(map, entry.afrc, run.ObjectId, name);
                }
                TryGetAttribute(node.Attributes[ManifestStrings.ResolveString(-42381546)], out run.Operator);
                // An element with child nodes yields one text per child, so a run split into
                // several strings keeps them separate for prefix handling.
                if (node.ChildNodes.Count == 0)
                {
                    run.Texts = new string[] { node.InnerText };
                }
                else
                {
                    run.Texts = new string[node.ChildNodes.Count];
                    for (int i = 0; i < run.Texts.Length; i++)
                    {
                        run.Texts[i] = node.ChildNodes[i].InnerText;
                    }
                }
                runs.Add(run);
            }

            if (node.FirstChild != null)
                node = node.FirstChild;
            else if (node.NextSibling != null)
                node = node.NextSibling;
            else
            {
                // Climbs until it finds an ancestor with a next sibling or reaches the root, which
                // ends the walk.
                do
                {
                    node = node.ParentNode;
                } while (node != root && node.NextSibling == null);
                if (node != root)
                    node = node.NextSibling;
            }
        }
        return runs;
    }

    /// <summary>
    /// Parses an integer with invariant culture; a missing attribute yields 0 and false.
    /// </summary>
    private static bool TryParseAttribute(XmlAttribute attribute, out int value)
    {
        if (attribute == null)
        {
            value = 0;
            return false;
        }
        return int.TryParse(attribute.Value, System.Globalization.NumberStyles.Integer,
                            System.Globalization.NumberFormatInfo.InvariantInfo, out value);
    }

    /// <summary>
    /// A missing attribute yields an empty string and false.
    /// </summary>
    private static bool TryGetAttribute(XmlAttribute attribute, out string value)
    {
        if (attribute == null)
        {
            value = string.Empty;
            return false;
        }

        value = attribute.Value;
        return true;
    }

    /// <summary>
    /// One text span to rewrite in a stream. Equality and the hash use only ObjectId, Offset and
    /// Length, so the same span found on two pages counts as a duplicate.
    /// </summary>
    private sealed class Replacement : IEquatable<Replacement>
    {
        public int ObjectId;

        public int Offset;

        public int Length;

        public int PageId;

        /// <summary>
        /// The suffix of the run operator that matched in CreateReplacement, which is written after
        /// the encoded text.
        /// </summary>
        public string Operator;

        public string[] Texts;

        /// <summary>
        /// Null for single-text runs; otherwise one slot more than Texts, holding the numbers
        /// written before each text and after the last one.
        /// </summary>
        public string[] Prefixes;

        public int FontId;

        public Replacement(int objectId, int offset, int length)
        {
            this.ObjectId = objectId;
            this.Offset   = offset;
            this.Length   = length;
        }

        public bool Equals(Replacement other)
        {
            if (other == null)
                return false;
            return other.ObjectId == ObjectId &&
                   other.Offset   == Offset &&
                   other.Length   == Length;
        }

        public override int GetHashCode()
        {
            return ((391 + ObjectId.GetHashCode()) * 23 + Offset.GetHashCode()) * 23 +
                   Length.GetHashCode();
        }
    }

    /// <summary>
    /// Per-font data gathered by CollectFontInfos and read by the later steps.
    /// </summary>
    internal sealed class FontInfo
    {
        public FontObject Font;

        public string BaseFontName;

        /// <summary>
        /// Charsets that ChooseCharsets tries after Latin fails; null means only Latin is tried.
        /// </summary>
        public IList<TextEncoding> FallbackCharsets;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    private struct ReplacementKey
    {
        public int ResourceId;

        public int ObjectId;

        public string Name;

        public ReplacementKey(int resourceId, int objectId, string name)
        {
            ResourceId = resourceId;
            ObjectId   = objectId;
            Name       = name;
        }
    }

    /// <summary>
    /// One text-showing element from the page XML: where its bytes sit in a stream, which font
    /// draws it, and the decoded texts.
    /// </summary>
    private sealed class TextRun
    {
        public int ObjectId;

        /// <summary>
        /// Byte position of the span in the decompressed stream; -1 when the attribute was absent
        /// or invalid.
        /// </summary>
        public int Offset;

        public int Length;

        public int FontId;

        public string Operator;

        public string[] Texts;
    }
}
