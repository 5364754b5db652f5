/*
 * Per-document page cache that turns each page into a StreamBuffer, keeps it in a map sorted by
 * page number and holds the raw layers alongside. Pages come in through MarkAllDirty,
 * MarkPageDirty or MarkRangeDirty, which all end in LoadPage, or directly through AddPage.
 * LoadPage runs the optional passes its settings select, then asks CreateStream for the content.
 * CreateStream keeps a running total of cached stream sizes against a fixed cap and marks that
 * total as saturated once a result fills the remaining room. Most settings can only change while
 * no entries exist, and GetEntries throws until something has been loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

[Category("Component")]
internal sealed class PageContents
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Document3 _Document;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _Loaded;

    /// <summary>
    /// Maps page number to cache entry; an entry whose Stream is null is treated as needing a
    /// reload.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SortedDictionary<int, CacheEntry> _Entries;

    /// <summary>
    /// Raw layers per page number; LoadPage adds a null placeholder for any page it loads that has
    /// none.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal SortedDictionary<int, PageLayer[]> rawData;

    /// <summary>
    /// Sum of mgt() over cached streams, or int.MaxValue once the cap has been hit; after that,
    /// ReleaseEntry stops subtracting from it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _CachedSize;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _CacheEnabled;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _KeepOriginal;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _AutoSize;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _Flattened;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _SkipMissing;

    /// <summary>
    /// Content stream ids already met by LoadPage while SkipMissing is on; a repeated id on a later
    /// page is replaced by a reference.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HashSet<int> _SeenStreams;

    /// <summary>
    /// Its bits field goes to the stream generator; bits 1, 8, 16, 32 and 64 back the
    /// strict-options, include-hidden, use-original, preserve-layout and embed-fonts settings.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BitFlags _Flags;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _StrictMode;

    /// <summary>
    /// Passed into every LoadPage atom collection, as _ScannedIds is into every embedded-content
    /// scan, so their state carries over from page to page.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HashSet<int> _VisitedAtoms;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HashSet<int> _ScannedIds;

    /// <summary>
    /// Per-key dictionaries built by BuildNamedAtoms, keyed by a string formatted from q and n.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<string, Dictionary<string, Tuple<ParseContext, Atom>>> _NamedAtoms;

    private bool _Initialized;

    /// <summary>
    /// Ids of single content streams found on pages with embedded content while KeepOriginal is on.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal HashSet<int> referencedIds;

    /*
    <summary>
    PageContents constructor.
    </summary>
    */
    [Category("Settings"), Description("PageContents constructor.")]
    public PageContents(Document3 document)
    {
        _Entries = new SortedDictionary<int, CacheEntry>();
        rawData = new SortedDictionary<int, PageLayer[]>();

        _CacheEnabled = true;

        _KeepOriginal = true;

        _SeenStreams = new HashSet<int>();

        _Flags = new BitFlags(true, true, true, true, true);
        _Flags.SetBit512(true);

        _StrictMode = true;

        _VisitedAtoms = new HashSet<int>();

        _ScannedIds = new HashSet<int>();

        _NamedAtoms = new Dictionary<string, Dictionary<string, Tuple<ParseContext, Atom>>>();

        _Initialized = true;

        referencedIds = new HashSet<int>();

        // This null check runs only after all defaults are set; a null document throws the
        // transcoded ArgumentNullException.
        if (document == null)
        {
            throw IGException.Transcode(new ArgumentNullException("s"), true);
        }

        _Document = document;
    }

    internal bool IsInitialized()
    {
        return _Initialized;
    }

    internal void SetInitialized(bool b)
    {
        _Initialized = b;
    }

    internal Document3 GetDocument()
    {
        return _Document;
    }

    internal IDictionary<int, CacheEntry> GetEntries()
    {
        List<int> b = null;
        // Keys are gathered first and reloaded after the loop, because writing to the map while
        // enumerating it would make the enumerator throw.
        foreach (KeyValuePair<int, CacheEntry> kv in _Entries)
        {
            if (kv.Value.Stream == null)
            {
                if (b == null)
                    b = new List<int>();

                b.Add(kv.Key);
            }
        }
        if (b != null)
        {
            for (int i = 0; i < b.Count; i++)
                MarkPageDirty(b[i]);
        }
        // Any reload above goes through MarkPageDirty, which sets _Loaded, so this throw only
        // fires when no load or AddPage call has run yet.
        if (!_Loaded)
        {
            throw IGException.Create(StringTable.adwg(1990448175));
        }
        return _Entries;
    }

    internal bool GetCacheEnabled()
    {
        return _CacheEnabled;
    }

    internal void SetCacheEnabled(bool b)
    {
        _CacheEnabled = b;
    }

    internal bool GetKeepOriginal()
    {
        return _KeepOriginal;
    }

    internal void SetKeepOriginal(bool b)
    {
        // Like every guarded setter below, this refuses a change once any entry exists; setting
        // the current value again is always allowed.
        if (_KeepOriginal != b && _Entries.Count > 0)
        {
            throw IGException.Create(StringTable.adwg(1990448263));
        }

        _KeepOriginal = b;
    }

    internal bool GetAutoSize()
    {
        return _AutoSize;
    }

    internal void SetAutoSize(bool b)
    {
        if (_AutoSize != b && _Entries.Count > 0)
        {
            throw IGException.Create(StringTable.adwg(1990448329));
        }

        _AutoSize = b;
    }

    internal bool GetFlattened()
    {
        return _Flattened;
    }

    public bool GetStrictOptions()
    {
        return _Flags.HasBit1();
    }

    public void SetStrictOptions(bool b)
    {
        if (_Flags.HasBit1() != b && _Entries.Count > 0)
        {
            throw IGException.Create(StringTable.adwg(1990445835));
        }
        _Flags.SetBit1(b);
    }

    internal bool GetIncludeHidden()
    {
        return _Flags.HasBit8();
    }

    internal void SetIncludeHidden(bool b)
    {
        if (_Flags.HasBit8() != b && _Entries.Count > 0)
        {
            throw IGException.Create(StringTable.adwg(1990445918));
        }
        _Flags.SetBit8(b);
    }

    public bool GetUseOriginal()
    {
        return _Flags.HasBit16();
    }

    public void SetUseOriginal(bool b)
    {
        if (_Flags.HasBit16() != b && _Entries.Count > 0)
        {
            throw IGException.Create(StringTable.adwg(1990445988));
        }
        _Flags.SetBit16(b);
    }

    internal bool GetPreserveLayout()
    {
        return _Flags.HasBit32();
    }

    internal void SetPreserveLayout(bool b)
    {
        if (_Flags.HasBit32() != b && _Entries.Count > 0)
        {
            throw IGException.Create(StringTable.adwg(1990446049));
        }
        _Flags.SetBit32(b);
    }

    internal bool GetEmbedFonts()
    {
        return _Flags.HasBit64();
    }

    internal void SetEmbedFonts(bool b)
    {
        if (_Flags.HasBit64() != b && _Entries.Count > 0)
        {
            throw IGException.Create(StringTable.adwg(1990445629));
        }
        _Flags.SetBit64(b);
    }

    public bool GetStrictMode()
    {
        return _StrictMode;
    }

    public void SetStrictMode(bool b)
    {
        if (_StrictMode != b && _Entries.Count > 0)
        {
            throw IGException.Create(StringTable.adwg(1990445717));
        }
        _StrictMode = b;
    }

    internal bool GetSkipMissing()
    {
        return _SkipMissing;
    }

    internal void SetSkipMissing(bool b)
    {
        if (_SkipMissing != b && _Entries.Count > 0)
        {
            throw IGException.Create(StringTable.adwg(1990445791));
        }
        _SkipMissing = b;
    }

    public void AddPage(Page2 page, PageLayer[] layers)
    {
        // The layers are joined and passed to CreateStream as override text. The entry is keyed by
        // page number with page.amud as its ordinal, replacing any earlier entry for that page.
        StreamBuffer stream = CreateStream(page, Page2.ContentFormat.SvgPlus2, Page2.ConcatenateBlocks(layers));
        _Entries[page.PageNumber] = new CacheEntry(page.amud, stream);
        rawData[page.PageNumber] = layers;

        _Loaded = true;
    }

    public void MarkAllDirty()
    {
        // ansf serves as the page count; with zero pages nothing loads, but the cache still counts
        // as loaded.
        int count = _Document.ansf;
        if (count > 0)
        {
            MarkRangeDirty(1, count);
        }
        _Loaded = true;
    }

    public void MarkPageDirty(int Page)
    {
        if (Page < 1 || Page > _Document.ansf)
        {
            throw IGException.Transcode(new ArgumentOutOfRangeException(StringTable.adwg(1990450830), Page, "Page Number Out Of Range"), true);
        }
        MarkRangeDirty(Page, Page);
        _Loaded = true;
    }

    public void MarkRangeDirty(int _First, int _Last)
    {
        // Example with ansf 5: (2, 4) loads pages 2, 3 and 4, while (4, 2) or (1, 6) throws.
        int _C = _Document.ansf;
        if (_First < 1 || _First > _C)
        {
            throw IGException.Transcode(new ArgumentOutOfRangeException("First", _First, "Page Number Out Of Range"), true);
        }
        if (_Last < _First || _Last > _C)
        {
            throw IGException.Transcode(new ArgumentOutOfRangeException("Last", _Last, "Last Page Number Is Before First Page Number"), true);
        }

        // With AutoSize on, ApplyDefaultFlags runs on the first call only, because _Flattened then
        // stays true.
        if (_AutoSize && !_Flattened)
        {
            _Flattened = true;

            ContentScanner.ApplyDefaultFlags(_Document);
        }

        for (int n = _First; n <= _Last; n++)
        {
            LoadPage(n);
        }

        _Loaded = true;
    }

    private void LoadPage(int n)
    {
        if (!rawData.ContainsKey(n))
        {
            rawData[n] = null;
        }

        CacheEntry _T;

        // A missing entry yields a default CacheEntry whose Stream is null, so a new page and a
        // released one both go on to reload; a page with a live stream returns at once.
        _Entries.TryGetValue(n, out _T);

        if (_T.Stream != null) return;

        // anse is set to the page number before the page object is read from ansl at index anrm.
        _Document.anse = n;

        Page2 _D = (Page2)_Document.ansl[_Document.anrm];

        // With KeepOriginal on and embedded content found, word boxes are built. When the page
        // then has exactly one content stream with amxa set, that stream's amud is recorded.
        if (GetKeepOriginal() && ContentScanner.HasEmbeddedContent(_D, GetStrictOptions(), _ScannedIds))
        {
            _D.GetWordBoxes(true);

            ContentStream[] _B = _D.GetContentStreams();
            if (_B.Length == 1 && _B[0].amxa)
            {
                referencedIds.Add(_B[0].amud);
            }
        }

        if (GetStrictMode())
        {
            // Every collected atom is resolved through nxf, and each one that resolves to a
            // FontObject gets njw called.
            foreach (Atom br in _D.CollectAtoms(StringTable.adwg(1990498619), GetStrictOptions(), true, true, true, _VisitedAtoms))
            {
                FontObject t = _D.nxf(br) as FontObject;
                if (t != null)
                {
                    t.njw();
                }
            }
        }

        if (GetCacheEnabled())
        {
            _D.EnsureSingleContent(true, false);
        }

        if (GetSkipMissing())
        {
            ContentStream[] _B = _D.GetContentStreams();
            for (int i = 0; i < _B.Length; i++)
            {
                // The first page showing a content stream id keeps it. On any later page, the
                // stream's nwo() context goes to ansl.wcj, and slot i of the page's list becomes a
                // ReferenceAtom to that context.
                if (!_SeenStreams.Contains(_B[i].amud))
                {
                    _SeenStreams.Add(_B[i].amud);
                }
                else
                {
                    ParseContext nn = _B[i].nwo();

                    GetDocument().ansl.wcj(nn);

                    (_D.nxd(Atom.albi(_D.amuj, "EmbedEmbedChangeEmbeddedChangeChangeContentsContents")) as AtomList)[i] = new ReferenceAtom(nn);
                }
            }
        }

        // Built without override text; CacheEntry is a struct, so the new value has to be written
        // back into the map.
        _T = new CacheEntry(_D.amud, CreateStream(_D, Page2.ContentFormat.SvgPlus2, null));

        _Entries[n] = _T;
    }

    internal void ReleaseEntry(int n)
    {
        CacheEntry _T;

        // Unknown pages and already released entries are ignored.
        if (!_Entries.TryGetValue(n, out _T)) return;
        if (_T.Stream == null) return;

        // Subtracts only below int.MaxValue, because a saturated total no longer matches the
        // streams held.
        if (_CachedSize < int.MaxValue)
        {
            _CachedSize -= (int)_T.Stream.mgt();
        }

        _T.Stream = null;

        // Clearing Stream changed a struct copy, so it only takes effect once stored back.
        _Entries[n] = _T;
    }

    /// <summary>
    /// Tries page p with key q, then q equal to p, and returns null when neither has the id; when q
    /// already equals p, the second lookup repeats the first.
    /// </summary>
    internal Tuple<ParseContext, Atom> FindTuple(int p, int q, string n, string id)
    {
        Tuple<ParseContext, Atom> _B = LookupNamed(p, q, n, id);
        if (_B != null)
        {
            return _B;
        }
        return LookupNamed(p, p, n, id);
    }

    private StreamBuffer CreateStream(Page2 _D, Page2.ContentFormat _E, string _Z)
    {
        // Returns null before any work while the cache is not initialized.
        if (!IsInitialized())
        {
            return null;
        }

        Document3 _S = GetDocument();
        if (_S == null)
        {
            throw new NullReferenceException(StringTable.adwg(1990455953));
        }

        string _A = null;
        try
        {
            // The document's current value for this page under a fixed key is saved and replaced
            // by the override text; the finally block puts the old value back if there was one.
            if (_Z != null)
            {
                _A = _S.__n76126fbaae91aded22f5007c(_D.amud, StringTable.adwg(1990645763));
                _S.__n039cc3082ed3eba64d31e107(_D.amud, StringTable.adwg(1990645763), _Z);
            }

            int _F = 0;
            // Four formats map to StreamFormats constants; Text and any other value return an
            // empty StreamBuffer before any size accounting.
            switch (_E)
            {
                case Page2.ContentFormat.RawText:
                    _F = StreamFormats.yio;
                    break;
                case Page2.ContentFormat.Svg:
                    _F = StreamFormats.yip;
                    break;
                case Page2.ContentFormat.SvgPlus:
                    _F = StreamFormats.yiq;
                    break;
                case Page2.ContentFormat.SvgPlus2:
                    _F = StreamFormats.yir;
                    break;

                case Page2.ContentFormat.Text:
                default:
                    return new StreamBuffer(string.Empty);
            }

            // Room left under the 10485760 cap: with no entries the whole cap is offered;
            // otherwise a total of 8000000 leaves 2485760, and a total at or above the cap leaves
            // 0.
            int _M = 10485760;
            if (_Entries.Count > 0)
            {
                _M = _CachedSize >= 10485760 ? 0 : 10485760 - _CachedSize;
            }

            StreamBuffer _f = _D.nwj.alux(_F, _Flags.bits, 0, _M);

            // Keeps the page reachable until the generator call has returned.
            GC.KeepAlive(_D);

            // Filling the room saturates the total at int.MaxValue. The first time, while the
            // total is still under the cap, mgv is called on every cached stream. While entries
            // exist after that, the room is 0, each later stream takes this branch, and the loop
            // is skipped.
            if (_f.mgt() >= _M)
            {
                if (_CachedSize < 10485760)
                {
                    foreach (KeyValuePair<int, CacheEntry> kv in _Entries)
                    {
                        if (kv.Value.Stream != null)
                        {
                            kv.Value.Stream.mgv();
                        }
                    }
                }

                _CachedSize = int.MaxValue;
            }
            else
            {
                // Otherwise the new stream's size is added to the running total.
                _CachedSize += (int)_f.mgt();
            }

            return _f;
        }
        finally
        {
            if (_A != null)
            {
                _S.__n039cc3082ed3eba64d31e107(_D.amud, StringTable.adwg(1990645763), _A);
            }
        }
    }

    private Tuple<ParseContext, Atom> LookupNamed(int p, int q, string n, string id)
    {
        // Each formatted key's dictionary is built once and then reused; an id that is not in it
        // yields null.
        string _Q = string.Format(StringTable.adwg(1990445349), q, n);

        Dictionary<string, Tuple<ParseContext, Atom>> _B;
        if (!_NamedAtoms.TryGetValue(_Q, out _B))
        {
            _B = BuildNamedAtoms(p, q, n);
            _NamedAtoms[_Q] = _B;
        }

        Tuple<ParseContext, Atom> _Id = null;
        _B.TryGetValue(id, out _Id);
        return _Id;
    }

    private Dictionary<string, Tuple<ParseContext, Atom>> BuildNamedAtoms(int p, int q, string n)
    {
        // Each named atom from page p is paired with the context nxf resolves for it.
        Page2 _D = (Page2)_Document.ansl[p];
        IDictionary<string, Atom> _E = _D.GetNamedAtoms(q, n);

        Dictionary<string, Tuple<ParseContext, Atom>> _B = new Dictionary<string, Tuple<ParseContext, Atom>>(_E.Count);
        foreach (KeyValuePair<string, Atom> kv in _E)
        {
            _B[kv.Key] = new Tuple<ParseContext, Atom>(_D.nxf(kv.Value), kv.Value);
        }
        return _B;
    }

    internal static string TrimTypeName(string s)
    {
        // Keeps what follows the last delimiter: "List<int> items" gives "items", a string ending
        // in ')' or ']' gives an empty string, and one with no delimiter comes back whole.
        int n = s.LastIndexOfAny(new char[] { ' ', ')', '>', ']', '\t', '\n', '\r', '\f', '\0' });
        if (n < 0)
        {
            return s;
        }
        return s.Substring(n + 1);
    }

    /// <summary>
    /// Ordinal holds the page's amud; Stream is null for an entry that must be regenerated.
    /// </summary>
    internal struct CacheEntry
    {
        public int Ordinal;
        public StreamBuffer Stream;

        public CacheEntry(int n, StreamBuffer p)
        {
            Ordinal = n;
            Stream = p;
        }
    }
}
