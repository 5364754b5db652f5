/*
 * Turns an OutputOptions value into a quality level (0 to 2) and a format id, asks native
 * validation for that format's flag sets, and keeps the set at that level. It then checks that
 * this set contains every required flag. Only then does it initialise the shared config tables and
 * create the cache context and collections. Two static helpers test a name against fixed
 * string-table entries: one by direct comparison, the other by hash dispatch followed by an
 * equality check.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ImageGlue.Internal;

internal sealed partial class ImageFormatDecoder : TokenReaderBase {
    /// <summary>
    /// Stored first so the switch below reads the same value the instance keeps.
    /// </summary>
    private OutputOptions format;
    /// <summary>
    /// Set together with initialFlags from the flag set picked by the level; both hold the same
    /// value when the constructor finishes.
    /// </summary>
    private long allowedFlags;
    private long initialFlags;
    /// <summary>
    /// Built in the constructor with this decoder passed in, after all flag checks have passed.
    /// </summary>
    protected ImageFormatDecoder.CacheContext cacheContext;
    private bool isEnabled;
    private string label;
    /// <summary>
    /// Created only when the decoder is not a clone, so a clone leaves this and pendingTiles null.
    /// </summary>
    private List<ConfigTables.CacheItem> dirtyEntries;
    private List<ConfigTables.CacheItem> pendingTiles;
    private ObjectId origin;
    private int firstKeyCount;
    private int height;
    private bool hasAlpha;
    private WebAlvetor.IG.Atoms.Atom firstKeyAtom;
    private bool firstKeyFlag;
    private ulong lowestOffset;
    private WebAlvetor.IG.Atoms.Atom endAtom;
    private bool hasEnd;
    private bool hasStreamObject;
    private WebAlvetor.IG.Atoms.Atom lastKeyAtom;
    private bool hasMark;
    private ulong markValue;
    private WebAlvetor.IG.Atoms.Atom minOffsetAtom;
    private bool hasTail;
    private bool hasNullInput;
    private SortedDictionary<int, CacheEntry> entriesByKey;
    private Queue<CacheEntry> frameQueue;
    private int[] indexMap;
    private FlagBase[] byteChunks;
    private List<FormScope> RangeLocks;
    private List<PageEntry> segments;
    private List<ContentItem> tags;
    private List<CacheState> cacheStates;
    private List<ObjectRef> resources;
    private List<ScopedValue> warnings;
    private int lastIndex;
    private int nextIndex;
    private ContentStreamProcessor BoundsSource;
        /// <summary>
        /// Public entry point, which always passes isClone false, so the two entry lists are
        /// created.
        /// </summary>
        public ImageFormatDecoder(Document3 document, OutputOptions options) : this(document, options, false) {}
        /// <summary>
        /// The base is built from the document before any option checks run, so a rejected option
        /// throws after the base constructor has run.
        /// </summary>
        private ImageFormatDecoder(Document3 document, OutputOptions options, bool isClone) : base(document) {
            format = options; int level;
            int formatId; {
                // Each group (Primary, Secondary, Tertiary) shares one format id string, and Low,
                // Medium and High give levels 0, 1 and 2. For example, SecondaryHigh gives level 2
                // with the Secondary id, and any value outside the nine cases throws
                // ArgumentException.
                OutputOptions selected = format; switch (selected) {
                    case OutputOptions.PrimaryLow: level = 0;
                    formatId = NumberParser.Parse(StringTable.Get(1990299805)); break;
                    case OutputOptions.PrimaryMedium: level = 1;
                    formatId = NumberParser.Parse(StringTable.Get(1990299805)); break;
                    case OutputOptions.PrimaryHigh: level = 2;
                    formatId = NumberParser.Parse(StringTable.Get(1990299805)); break;
                    case OutputOptions.SecondaryLow: level = 0;
                    formatId = NumberParser.Parse(StringTable.Get(1990299808)); break;
                    case OutputOptions.SecondaryMedium: level = 1;
                    formatId = NumberParser.Parse(StringTable.Get(1990299808)); break;
                    case OutputOptions.SecondaryHigh: level = 2;
                    formatId = NumberParser.Parse(StringTable.Get(1990299808)); break;
                    case OutputOptions.TertiaryLow: level = 0;
                    formatId = NumberParser.Parse(StringTable.Get(1990299819)); break;
                    case OutputOptions.TertiaryMedium: level = 1;
                    formatId = NumberParser.Parse(StringTable.Get(1990299819)); break;
                    case OutputOptions.TertiaryHigh: level = 2;
                    formatId = NumberParser.Parse(StringTable.Get(1990299819)); break;
                // The message text depends on IsApiReference(), while the third argument fills the
                // exception's parameter name.
                default: throw new ArgumentException(IsApiReference() ? StringTable.Get(1990299838) : StringTable.Get(1990317898), StringTable.Get(1990299869));
            }}

            // Room for three sets, one per level.
            long[] flags = new long[3];
            // The native call's return value is treated as a count of available sets, and the
            // level must be below it. For example, a return of 2 lets Low and Medium through but
            // makes High throw.
            if (level >= NativeValidation.GetValidationFlags(formatId, flags, flags.Length)) throw IGException.Create(StringTable.Get(1990299872));
            allowedFlags = initialFlags = flags[level];

            // The value returned by GetRequiredFlags is converted to int and then widened to long
            // for the bit test.
            long required = (int)GetRequiredFlags();
            // Every required bit must be set in the allowed flags. For example, allowed 0b1011
            // with required 0b0011 passes, but required 0b0100 throws.
            if ((allowedFlags & required) != required) throw IGException.Create(StringTable.Get(1990301460));
            // Runs only after both checks pass, so an invalid option throws before the tables are
            // touched.
            ConfigTables.Initialize();

            cacheContext = new ImageFormatDecoder.CacheContext(this);
            if (!isClone) {
                dirtyEntries = new List<ConfigTables.CacheItem>(); pendingTiles = new List<ConfigTables.CacheItem>();
            } origin = new ObjectId(-1, -1, -1);
            // These collections are created fresh for every instance, clones included.
            entriesByKey = new SortedDictionary<int, CacheEntry>(); frameQueue = new Queue<CacheEntry>();
            resources = new List<ObjectRef>(); warnings = new List<ScopedValue>();
        }
        /// <summary>
        /// True only when the name equals one of three table strings.
        /// </summary>
        private static bool IsSpecialName(string name) {
            return name == StringTable.Get(1990483184) || name == StringTable.Get(1990483137) || name == StringTable.Get(1990483160);
        } private static bool IsKnownName(string name) {
            switch (StringHash.Compute(name)) {
                case 1991037949u: return name == StringTable.Get(1990504755);
                case 599267835u: return name == StringTable.Get(1990504781);
                case 2713585656u: return name == StringTable.Get(1990504798);
                case 2300229119u: return name == StringTable.Get(1990504809);
                case 3184460120u: return name == StringTable.Get(1990504832);
                case 848411384u: return name == StringTable.Get(1990504870);
                case 3699421690u: return name == StringTable.Get(1990504883);
                case 532565775u: return name == StringTable.Get(1990504907);
                case 151230708u: return name == StringTable.Get(1990504848);
                case 2389456348u: return name == StringTable.Get(1990504943);
                case 3376898334u: return name == StringTable.Get(1990504954);
                case 995816763u: return name == StringTable.Get(1990504464);
                case 974151409u: return name == StringTable.Get(1990648925);
                case 3649298321u: return name == StringTable.Get(1990642845);
                case 4188741985u: return name == StringTable.Get(1990642848);
                case 3768462867u: return name == StringTable.Get(1990642859);
                case 3685413415u: return name == StringTable.Get(1990642878);
                case 2996692648u: return name == StringTable.Get(1990642881);
                case 3141482601u: return name == StringTable.Get(1990642900);
                case 3226209339u: return name == StringTable.Get(1990642911);
                case 3678366409u: return name == StringTable.Get(1990642914);
                case 1585705580u: return name == StringTable.Get(1990642933);
                case 1941036720u: return name == StringTable.Get(1990642936);
                case 1991914030u: return name == StringTable.Get(1990640387);
                case 2477920528u: return name == StringTable.Get(1990640406);
                case 1486885586u: return name == StringTable.Get(1990640409);
                case 1307034078u: return name == StringTable.Get(1990310228);
                case 1417467201u: return name == StringTable.Get(1990310240);
                case 3262436922u: return name == StringTable.Get(1990310265);
                case 216932697u: return name == StringTable.Get(1990310300);
                case 3561755324u: return name == StringTable.Get(1990644725);
                case 541625827u: return name == StringTable.Get(1990310323);
                case 4189895920u: return name == StringTable.Get(1990310348);
                case 533222615u: return name == StringTable.Get(1990310367);
                case 1302147378u: return name == StringTable.Get(1990310390);
                case 1211283325u: return name == StringTable.Get(1990309895);
                case 2295312222u: return name == StringTable.Get(1990309917);
                case 2810422133u: return name == StringTable.Get(1990309941);
                default: return false;
                }
        }
}
