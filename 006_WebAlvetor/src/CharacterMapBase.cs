/*
 * Builds and filters the character lookup tables of a font resource, and holds a stroke style's
 * pen settings. LoadMaps reads several comma-separated integer lists from document attributes into
 * sorted maps. When case-insensitive mode is on and the owner check passes, FilterMaps prunes
 * those maps against glyph slot data, then publishes them together as instance fields.
 * SetIgnoreCase drops the built maps, so IsBuilt stays false until LoadMaps runs again.
 * StrokeStyle keeps the miter limit and dash state consistent through its setters, and serves
 * predefined dash patterns from a cache the caller owns.
 */
using System.Collections.Generic;
using System.Text;
using System;
using System.Threading;

internal abstract class CharacterMapBase<T0, T1> : CharMapBuilder2<T0>, ICharacterRangeMap<T0>, ICharacterMap<T0>
{
    /// <summary>
    /// Read by LoadMaps to decide whether FilterMaps runs; changing it through SetIgnoreCase
    /// discards every map except alternates and ligatureMap.
    /// </summary>
    private bool ignoreCase;

    /// <summary>
    /// Glyph map returned by BuildCharMap; GetGlyphIndexMap wraps it in a char-keyed view when no
    /// char map is cached.
    /// </summary>
    public SortedList<T0, int> keyToGlyph;

    /// <summary>
    /// Position-to-value list from ReadAlternates, with negative and fallback values dropped; null
    /// unless LoadMaps ran with IS_SUBST.
    /// </summary>
    public SortedList<int, int> alternates;

    /// <summary>
    /// Receives the list read by ReadPairList, after any filtering.
    /// </summary>
    public SortedList<char, char> pairMap;

    /// <summary>
    /// Receives the position-indexed list read by ReadMainList, after any filtering.
    /// </summary>
    public SortedList<char, char> indexMap;

    public SortedList<char, string> stringMap;

    /// <summary>
    /// Fallback glyph from LoadMaps; 0 unless IS_DEFAULT or IS_SUBST was set.
    /// </summary>
    public int defaultValue;

    /// <summary>
    /// Either the char map from BuildCharMap or a lazily built view over keyToGlyph; cleared with
    /// the other maps.
    /// </summary>
    private IDictionary<char, int> charMapView;

    /// <summary>
    /// Pair-keyed kerning values filled by LoadLigatureMap, independently of LoadMaps.
    /// </summary>
    public SortedList<T1, int> ligatureMap;

    public abstract T0 MapChar(char c);

    public abstract bool IsKnown(T0 key);

    public abstract bool TryGetChar(T0 key, out char c);

    public abstract T0 MapIndex(int index);

    public abstract T0 MapRange(char first, char second);

    public abstract int IndexOf(T0 key);

    public abstract T1 MakePairKey(T0 first, T0 second);

    public abstract T1 MakePairKey(char first, char second);

    public abstract T1 MakePairKey(int first, int second);

    protected CharacterMapBase()
    {
    }

    public bool GetIgnoreCase()
    {
        return this.ignoreCase;
    }

    public void SetIgnoreCase(bool value)
    {
        if (value != this.ignoreCase)
        {
            this.keyToGlyph = null;
            this.pairMap = null;
            this.indexMap = null;
            this.stringMap = null;
            this.charMapView = null;
            this.ignoreCase = value;
        }
    }

    /// <summary>
    /// True only when all four core maps are present; alternates and ligatureMap are not required.
    /// </summary>
    public bool IsBuilt()
    {
        if (this.keyToGlyph != null && this.pairMap != null && this.indexMap != null)
        {
            return this.stringMap != null;
        }
        return false;
    }

    public bool HasLigatureMap()
    {
        return this.ligatureMap != null;
    }

    /// <summary>
    /// Returns the cached map if there is one, otherwise builds a view over keyToGlyph and caches
    /// it; returns null before LoadMaps.
    /// </summary>
    public IDictionary<char, int> GetGlyphIndexMap()
    {
        IDictionary<char, int> map = this.charMapView;
        if (map == null && this.keyToGlyph != null)
        {
            map = CharacterMapBase<T0, T1>.CreateMapView<SortedList<T0, int>>(this.keyToGlyph, this);
            this.charMapView = map;
        }
        return map;
    }

    private static CharKeyedDictionaryView<MapT, T0, int> CreateMapView<MapT>(MapT source, ICharacterRangeMap<T0> map) where MapT : class, IDictionary<T0, int>, System.Collections.IDictionary
    {
        return new CharKeyedDictionaryView<MapT, T0, int>(source, map);
    }

    /// <summary>
    /// Reads the font's kerning data as flat triplets (first code, second code, value) and keeps
    /// one entry per pair key. Zero values and invalid code points are skipped. The first triplet
    /// for a pair wins, so [65,86,-80, 65,86,-50] yields one entry with -80.
    /// </summary>
    public void LoadLigatureMap(ResourceBase.LoadFlags flags, NativeHandle5 document, DocumentHandle owner, NativeThingHandle entry)
    {
        FontHandle font = entry.GetFontHandle();
        int[] kernings = null;
        // When IsSatisfied is true, count stays 0, kernings stays null, and the loop below never
        // runs, so an empty map is stored.
        int count = ((!font.IsSatisfied()) ? font.GetKernings(out kernings) : 0);
        SortedList<T1, int> pairs = new SortedList<T1, int>(count);
        // Testing i + 3 <= count drops a trailing partial triplet; with count 7, only indices 0 to
        // 5 are read.
        for (int i = 0; i + 3 <= count; i += 3)
        {
            if (kernings[i + 2] != 0 && CodePoint2.IsValidCodePoint(kernings[i]) && CodePoint2.IsValidCodePoint(kernings[i + 1]))
            {
                T1 key = this.MakePairKey(kernings[i], kernings[i + 1]);
                if (!pairs.ContainsKey(key))
                {
                    pairs.Add(key, kernings[i + 2]);
                }
            }
        }
        this.ligatureMap = pairs;
    }

    /// <summary>
    /// Reads every list first and filters the local copies, then assigns them all at the end. The
    /// fields are therefore replaced together rather than being left half updated.
    /// </summary>
    public void LoadMaps(ResourceBase.LoadFlags flags, NativeHandle5 document, DocumentHandle owner, NativeThingHandle entry)
    {
        int id = entry.GetId();
        SortedList<char, char> mainList = CharacterMapBase<T0, T1>.ReadMainList(document, id);
        SortedList<char, string> ligatures = CharacterMapBase<T0, T1>.ReadStringList(document, id);
        SortedList<char, char> reverseList = CharacterMapBase<T0, T1>.ReadPairList(document, id);
        int? defaultGlyph = null;
        SortedList<char, int> charMap = null;
        SortedList<T0, int> glyphMap = CharMapBuilder2<T0>.BuildCharMap(this, document, id, ref defaultGlyph, out charMap, false);
        // Example: with IS_DEFAULT set and BuildCharMap giving no default glyph, the fallback
        // comes from an integer attribute; with neither flag set it is 0.
        int fallback = (((flags & (ResourceBase.LoadFlags.IS_DEFAULT | ResourceBase.LoadFlags.IS_SUBST)) != 0) ? (defaultGlyph ?? document.GetIntAttribute(id, ManifestStrings.ResolveString(-42180833), null)) : 0);
        SortedList<int, int> alternateList = (((flags & ResourceBase.LoadFlags.IS_SUBST) == 0) ? null : CharacterMapBase<T0, T1>.ReadAlternates(document, id, fallback));
        // Filtering is applied only in case-insensitive mode, and only when the owner check on the
        // resolved nested value succeeds.
        if (this.ignoreCase && ImageGlueHelpers.HasAlphaChannel(owner, ImageGlueHelpers2.ResolveNestedInt(document, entry)))
        {
            CharacterMapBase<T0, T1>.FilterMaps(this, document, id, (ImageGlueHelpers2.ResolveResourceObject(document, entry) & FontObject.PatternType.Symbolic) != 0, mainList, ligatures, reverseList, glyphMap, charMap);
        }
        this.pairMap = reverseList;
        this.indexMap = mainList;
        this.stringMap = ligatures;
        this.alternates = alternateList;
        this.keyToGlyph = glyphMap;
        // Replaces any lazily built view with the char map BuildCharMap produced, which may be
        // null.
        this.charMapView = charMap;
        this.defaultValue = fallback;
    }

    /// <summary>
    /// Walks the list from the end and keys each kept value by its position. For example, [5,-1,0]
    /// with fallback 0 gives {0:5}. Positions are unique, so Add cannot collide.
    /// </summary>
    private static SortedList<int, int> ReadAlternates(NativeHandle5 document, int id, int fallback)
    {
        int[] values = Utilities.ParseCommaIntList(document.GetStringAttribute(id, ManifestStrings.ResolveString(-42180766), null));
        SortedList<int, int> result = new SortedList<int, int>(values.Length);
        for (int index = values.Length - 1; index >= 0; index--)
        {
            int value = values[index];
            if (value >= 0 && value != fallback)
            {
                result.Add(index, value);
            }
        }
        return result;
    }

    /// <summary>
    /// Reads the list as flat key/value pairs, so [97,65,98,66] maps 'a' to 'A' and 'b' to 'B'; a
    /// repeated key makes SortedList.Add throw.
    /// </summary>
    private static SortedList<char, char> ReadPairList(NativeHandle5 document, int id)
    {
        int[] values = Utilities.ParseCommaIntList(document.GetStringAttribute(id, ManifestStrings.ResolveString(-42180751), null));
        SortedList<char, char> result = new SortedList<char, char>(values.Length / 2);
        for (int i = 0; i < values.Length; i += 2)
        {
            result.Add((char)values[i], (char)values[i + 1]);
        }
        return result;
    }

    /// <summary>
    /// Position i becomes the key, so [65,66] yields {0:'A', 1:'B'}.
    /// </summary>
    private static SortedList<char, char> ReadMainList(NativeHandle5 document, int id)
    {
        int[] values = Utilities.ParseCommaIntList(document.GetStringAttribute(id, ManifestStrings.ResolveString(-42180775), null));
        SortedList<char, char> result = new SortedList<char, char>(values.Length);
        for (int i = 0; i < values.Length; i++)
        {
            result.Add((char)i, (char)values[i]);
        }
        return result;
    }

    /// <summary>
    /// Each record is a key, a length, then that many UTF-16 code units. For example, [3,2,104,105]
    /// yields {3:"hi"}. A single builder is cleared and reused across records, growing its capacity
    /// only when a record is longer.
    /// </summary>
    private static SortedList<char, string> ReadStringList(NativeHandle5 document, int id)
    {
        SortedList<char, string> result = new SortedList<char, string>();
        int[] values = Utilities.ParseCommaIntList(document.GetStringAttribute(id, ManifestStrings.ResolveString(-42180703), null));
        StringBuilder builder = null;
        int position = 0;
        while (position < values.Length)
        {
            int key = values[position++];
            int length = values[position++];
            if (builder == null)
            {
                builder = new StringBuilder(length);
            }
            else
            {
                builder.Clear();
                if (builder.Capacity < length)
                {
                    builder.Capacity = length;
                }
            }
            for (int k = 0; k < length; k++)
            {
                builder.Append((char)values[position++]);
            }
            result.Add((char)key, builder.ToString());
        }
        return result;
    }

    /// <summary>
    /// Follows an optional indirection attribute to another object, then requires a stream id, an
    /// exact string attribute match, and a command object with at least one of three nonzero
    /// attributes. Failing any check returns false. Stream bytes are read only when a forward or
    /// reverse dictionary is supplied; FilterMaps passes neither, so it uses only the true/false
    /// result.
    /// </summary>
    private static bool TryReadCodeTable(NativeHandle5 document, int id, Dictionary<char, char> forward, Dictionary<char, char> reverse)
    {
        int table = document.GetIntAttribute(id, ManifestStrings.ResolveString(-42180728), null);
        if (table != 0)
        {
            id = table;
        }
        int streamId = document.GetIntAttribute(id, ManifestStrings.ResolveString(-42180630), null);
        if (streamId == 0)
        {
            return false;
        }
        if (document.GetStringAttribute(id, ManifestStrings.ResolveString(-42180611), null) != ManifestStrings.ResolveString(-42073170))
        {
            return false;
        }
        int commands = document.GetIntAttribute(id, ManifestStrings.ResolveString(-42180666), null);
        if (commands == 0)
        {
            return false;
        }
        if (document.GetIntAttribute(commands, ManifestStrings.ResolveString(-42181588), null) == 0 && document.GetIntAttribute(commands, ManifestStrings.ResolveString(-42181584), null) == 0 && document.GetIntAttribute(commands, ManifestStrings.ResolveString(-42181627), null) == 0)
        {
            return false;
        }
        if (forward != null || reverse != null)
        {
            byte[] bytes = CharacterMapBase<T0, T1>.ReadStreamBytes(document, streamId, true);
            int count = bytes.Length / 2;
            for (int i = 0; i < count; i++)
            {
                int offset = i * 2;
                // Each value is a big-endian 16-bit pair: bytes 0x01,0x02 give 0x0102. Zero values
                // are not stored in either map.
                int code = (bytes[offset] << 8) | bytes[offset + 1];
                if (forward != null && code != 0)
                {
                    forward[(char)offset] = (char)code;
                }
                if (reverse != null && code != 0)
                {
                    reverse[(char)code] = (char)offset;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Copies a native stream buffer into a managed array. It returns null when the fetched entry
    /// reports IsSatisfied, when no buffer comes back, or when the length exceeds int.MaxValue. A
    /// zero buffer address yields an empty array.
    /// </summary>
    private static byte[] ReadStreamBytes(NativeHandle5 document, int objectId, bool unused)
    {
        NativeThingHandle entry = default(NativeThingHandle);
        NativeBuffer buffer = null;
        try
        {
            entry = ImageGlueHelpers.FetchFilteredEntry(document.GetInfo(), objectId, true, true, null, 0);
            if (entry.IsSatisfied())
            {
                return null;
            }
            buffer = entry.GetBuffer(true);
            if (buffer == null)
            {
                return null;
            }
            uint length = ((buffer.Address == IntPtr.Zero) ? 0u : buffer.Length);
            if (length > 2147483647u)
            {
                return null;
            }
            byte[] bytes = new byte[(int)length];
            if (length > 0u)
            {
                NativeInterop.CopyArray(buffer.Address, bytes, 0, (int)length);
            }
            return bytes;
        }
        finally
        {
            if (buffer != null)
            {
                buffer.Dispose();
            }
            if (!entry.IsSatisfied() && !entry.IsInvalid())
            {
                entry.Commit();
            }
        }
    }

    /// <summary>
    /// Prunes the maps in place against per-glyph slot data. It first builds byChar (character to
    /// slot) and byString (ligature text to slot) in one of three ways, chosen by a generator
    /// attribute and the symbolic flag. Then, if the slot data was usable, it removes entries whose
    /// slot does not qualify.
    /// </summary>
    private static void FilterMaps(ICharacterRangeMap<T0> map, NativeHandle5 document, int id, bool symbolic, IDictionary<char, char> mainList, IDictionary<char, string> ligatures, IDictionary<char, char> reverseList, IDictionary<T0, int> glyphMap, IDictionary<char, int> charMap)
    {
        MapSlot[] slots = CharacterMapBase<T0, T1>.ReadSlots(document, id);
        // Without slot data nothing is filtered and all maps stay as read.
        if (slots.Length == 0)
        {
            return;
        }
        bool valid = true;
        // Forcing slot 0 to priority 0 means HasPriority is false for it and IsIgnorable falls
        // back to the whitespace test.
        slots[0].Priority = 0;
        SortedDictionary<char, MapSlot> byChar = new SortedDictionary<char, MapSlot>();
        Dictionary<string, MapSlot> byString = new Dictionary<string, MapSlot>();
        string generator = document.GetStringAttribute(id, ManifestStrings.ResolveString(-42181522), null);
        if (generator == ManifestStrings.ResolveString(-42181520) || generator == ManifestStrings.ResolveString(-42181567))
        {
            // When a code table is present, the maps are returned unfiltered.
            if (CharacterMapBase<T0, T1>.TryReadCodeTable(document, id, null, null))
            {
                return;
            }
            for (int j = 0; j < slots.Length; j++)
            {
                char key;
                if (mainList.TryGetValue((char)j, out key))
                {
                    if (byChar.TryGetValue(key, out var existing))
                    {
                        // A slot with priority 0 can be replaced by a later slot mapped to the
                        // same character; once a nonzero-priority slot is stored it is kept.
                        if (existing.Priority == 0)
                        {
                            byChar[key] = slots[j];
                        }
                    }
                    else
                    {
                        byChar[key] = slots[j];
                    }
                }
                if (ligatures.TryGetValue((char)j, out var text))
                {
                    byString[text] = slots[j];
                }
            }
        }
        else if (symbolic)
        {
            // Requests glyph indices for all 256 single-byte codes; fewer than 256 results marks
            // the data invalid and skips all pruning.
            char[] codes = new char[256];
            for (int k = 0; k < 256; k++)
            {
                codes[k] = (char)k;
            }
            string codeString = new string(codes);
            int[] indices = CharacterMapBase<T0, T1>.ReadGlyphIndices(document, id, codeString);
            valid = indices != null && indices.Length >= codeString.Length;
            if (valid)
            {
                List<char> removed = new List<char>();
                for (int l = 0; l < codeString.Length; l++)
                {
                    if (mainList.TryGetValue((char)l, out var target))
                    {
                        // Codes whose slot lacks priority are collected and removed after the
                        // loop, because SortedList cannot be modified while it is enumerated.
                        if (!slots[indices[l]].HasPriority())
                        {
                            removed.Add((char)l);
                        }
                        else if (!byChar.TryGetValue(target, out var existing) || !existing.HasPriority())
                        {
                            byChar[target] = slots[indices[l]];
                        }
                    }
                }
                foreach (char item in removed)
                {
                    mainList.Remove(item);
                }
                // Entries whose key no longer appears as any remaining mainList value are dropped.
                // Their glyph and char map entries go with them, but the glyph lookup through
                // MapIndex is skipped for surrogate code units.
                HashSet<char> used = new HashSet<char>(mainList.Values);
                removed.Clear();
                foreach (char key in reverseList.Keys)
                {
                    if (!used.Contains(key))
                    {
                        removed.Add(key);
                    }
                }
                foreach (char item in removed)
                {
                    reverseList.Remove(item);
                    if (!char.IsSurrogate(item))
                    {
                        glyphMap.Remove(map.MapIndex(item));
                    }
                    charMap?.Remove(item);
                }
            }
        }
        else
        {
            // Queries glyph indices for exactly the keys of reverseList, in sorted order, so
            // indices[m] belongs to keyString[m].
            char[] keys = new char[reverseList.Count];
            int count = 0;
            foreach (KeyValuePair<char, char> item in reverseList)
            {
                keys[count++] = item.Key;
            }

            string keyString = new string(keys);
            int[] indices = CharacterMapBase<T0, T1>.ReadGlyphIndices(document, id, keyString);
            valid = indices != null && indices.Length >= keyString.Length;
            if (valid)
            {
                for (int m = 0; m < keyString.Length; m++)
                {
                    byChar[keyString[m]] = slots[indices[m]];
                }
                foreach (KeyValuePair<char, string> item in ligatures)
                {
                    if (item.Value.Length != 0)
                    {
                        // A ligature takes the slot of its first character, and only when that
                        // character is one of the queried keys.
                        int position = keyString.IndexOf(item.Value[0]);
                        if (position >= 0)
                        {
                            byString[item.Value] = slots[indices[position]];
                        }
                    }
                }
            }
        }

        // The pruning runs in order: reverseList, ligatures, mainList, glyphMap, then charMap. The
        // glyphMap step tests membership in the already pruned reverseList, so moving it earlier
        // would keep glyphs whose characters were removed.
        if (valid)
        {
            List<char> unmatchedReverse = new List<char>();
            foreach (KeyValuePair<char, char> item in reverseList)
            {
                // Keeps an entry only if its key has a slot and IsIgnorable returns true for that
                // key.
                if (!byChar.TryGetValue(item.Key, out var slot) || !slot.IsIgnorable(item.Key))
                {
                    unmatchedReverse.Add(item.Key);
                }
            }
            foreach (char item in unmatchedReverse)
            {
                reverseList.Remove(item);
            }
            List<char> unmatchedLigatures = new List<char>();
            foreach (KeyValuePair<char, string> item in ligatures)
            {
                if (!byString.TryGetValue(item.Value, out var slot) || !slot.HasPriority())
                {
                    unmatchedLigatures.Add(item.Key);
                }
            }
            foreach (char item in unmatchedLigatures)
            {
                ligatures.Remove(item);
            }
            List<char> unmatchedMain = new List<char>();
            foreach (KeyValuePair<char, char> item in mainList)
            {
                if (!byChar.TryGetValue(item.Value, out var slot) || !slot.IsIgnorable(item.Value))
                {
                    unmatchedMain.Add(item.Key);
                }
            }
            foreach (char item in unmatchedMain)
            {
                mainList.Remove(item);
            }
            List<T0> unmatchedGlyphs = new List<T0>();
            foreach (KeyValuePair<T0, int> item in glyphMap)
            {
                // A glyph is dropped if no character can be recovered from its key, or if that
                // character left reverseList; the character's char map entry is dropped as well.
                bool found = map.TryGetChar(item.Key, out var c);
                if (!found || !reverseList.ContainsKey(c))
                {
                    if (found)
                    {
                        charMap?.Remove(c);
                    }
                    unmatchedGlyphs.Add(item.Key);
                }
            }
            foreach (T0 item in unmatchedGlyphs)
            {
                glyphMap.Remove(item);
            }
            if (charMap != null)
            {
                List<char> unmatchedChars = new List<char>();
                foreach (KeyValuePair<char, int> item in charMap)
                {
                    // Only surrogate code units are checked here; non-surrogate char map keys were
                    // handled through the glyph loop above.
                    if (char.IsSurrogate(item.Key) && !reverseList.ContainsKey(item.Key))
                    {
                        unmatchedChars.Add(item.Key);
                    }
                }
                foreach (char item in unmatchedChars)
                {
                    charMap.Remove(item);
                }
            }
        }
    }

    /// <summary>
    /// Parses slots as triplets (glyph, target, priority). Text that is non-empty and starts with a
    /// non-digit yields no slots, so FilterMaps does nothing. A trailing partial triplet is
    /// dropped: 7 values give 2 slots.
    /// </summary>
    private static MapSlot[] ReadSlots(NativeHandle5 document, int id)
    {
        string text = document.GetStringAttribute(id, ManifestStrings.ResolveString(-42181546), null);
        if (text.Length > 0 && !char.IsNumber(text[0]))
        {
            return new MapSlot[0];
        }
        int[] values = Utilities.ParseCommaIntList(text);
        MapSlot[] slots = new MapSlot[values.Length / 3];
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i] = new MapSlot(values[i * 3], values[i * 3 + 1], values[i * 3 + 2]);
        }
        return slots;
    }

    /// <summary>
    /// The attribute name is formed from one resolved string, the code count, another resolved
    /// string, and the codes themselves. Non-empty text starting with a non-digit returns null,
    /// which FilterMaps treats as invalid data.
    /// </summary>
    private static int[] ReadGlyphIndices(NativeHandle5 document, int id, string codes)
    {
        string text = document.GetStringAttribute(id, ManifestStrings.ResolveString(-42181466) + codes.Length + ManifestStrings.ResolveString(-42056028) + codes, null);
        if (text.Length > 0 && !char.IsNumber(text[0]))
        {
            return null;
        }
        return Utilities.ParseCommaIntList(text);
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    private struct MapSlot
    {
        public int Glyph;

        public int Target;

        public int Priority;

        public MapSlot(int glyph, int target, int priority)
        {
            this.Glyph = glyph;
            this.Target = target;
            this.Priority = priority;
        }

        public bool HasPriority()
        {
            return this.Priority > 0;
        }

        /// <summary>
        /// For priority 0 this is true only for whitespace. For any other priority it is true when
        /// Glyph is nonzero or the character is one of the zero-width format characters (zero width
        /// space, non-joiner, joiner, word joiner, or U+FEFF).
        /// </summary>
        public bool IsIgnorable(char c)
        {
            if (this.Priority == 0)
            {
                return char.IsWhiteSpace(c);
            }
            return this.Glyph != 0 || c == '\u200B' || c == '\u200C' || c == '\u200D' || c == '\u2060' || c == '\uFEFF';
        }
    }
}


[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal partial struct StrokeStyle
{
    /// <summary>
    /// Resets the stroker scale before applying the new width; MiterLimit returns to 10 in every
    /// case.
    /// </summary>
    public void ResetWidth(double width)
    {
        this.Stroker.ResetScale();
        this.Width = width;
        this.MiterLimit = 10d;
    }

    public bool IsCovered(IRealNumberOps value)
    {
        return this.Geometry.CanClone(value);
    }

    /// <summary>
    /// Copies of this struct share the Geometry object and the dash array. This call swaps both
    /// fields for what the clone helpers return.
    /// </summary>
    public void Release()
    {
        this.Geometry = this.Geometry.Clone();
        if (this.CustomDashes != null)
        {
            this.CustomDashes = CollectionHelpers.CloneArray(this.CustomDashes);
        }
    }

    public void SetMiterLimit(double limit)
    {
        // Values below 1 are clamped to 1, so 0.5 becomes 1; NaN fails the comparison and also
        // becomes 1.
        this.MiterLimit = ((limit >= 1d) ? limit : 1d);
    }

    /// <summary>
    /// Does nothing when the style is unchanged. Leaving Array clears CustomDashes. Entering Array
    /// with no custom dashes seeds them from the previous style: an empty array after Solid,
    /// otherwise whatever CopyDashPattern returns.
    /// </summary>
    public void SetDashStyle(DashStyleKind style)
    {
        if (style != this.DashStyle)
        {
            if (style != DashStyleKind.Array)
            {
                this.CustomDashes = null;
            }
            else if (this.CustomDashes == null)
            {
                this.CustomDashes = ((this.DashStyle == DashStyleKind.Solid) ? new double[0] : CopyDashPattern());
            }

            this.DashStyle = style;
        }
    }

    /// <summary>
    /// Custom dashes take precedence. Otherwise each predefined style returns a fixed pattern,
    /// built on first use and stored in the caller's cache. For example, DashDot gives {3,1,1,1}.
    /// Styles with no pattern, such as Solid, return null.
    /// </summary>
    public double[] GetDashPattern(ref DashPatternCache cache)
    {
        if (this.CustomDashes != null)
        {
            return this.CustomDashes;
        }
        switch (this.DashStyle)
        {
            case DashStyleKind.Dash:
                {
                    if (cache.Style1Cache == null)
                    {
                        double[] source = this.CustomDashes ?? new double[2] { 3d, 1d };
                        // The barrier ensures the array is fully written before its reference is
                        // published to the cache field, so another thread that reads the field
                        // does not see a partially built pattern.
                        Thread.MemoryBarrier();
                        cache.Style1Cache = source;
                    }
                    return cache.Style1Cache;
                }
            case DashStyleKind.Dot:
                {
                    if (cache.Style2Cache == null)
                    {
                        double[] source = this.CustomDashes ?? new double[2] { 1d, 1d };
                        Thread.MemoryBarrier();
                        cache.Style2Cache = source;
                    }
                    return cache.Style2Cache;
                }
            case DashStyleKind.DashDot:
                {
                    if (cache.Style3Cache == null)
                    {
                        double[] source = this.CustomDashes ?? new double[4] { 3d, 1d, 1d, 1d };
                        Thread.MemoryBarrier();
                        cache.Style3Cache = source;
                    }
                    return cache.Style3Cache;
                }
            case DashStyleKind.DashDotDot:
                {
                    if (cache.Style4Cache == null)
                    {
                        double[] source = this.CustomDashes ?? new double[6] { 3d, 1d, 1d, 1d, 1d, 1d };
                        Thread.MemoryBarrier();
                        cache.Style4Cache = source;
                    }
                    return cache.Style4Cache;
                }
            case DashStyleKind.Array:
                return this.CustomDashes;
            default:
                return null;
        }
    }

    /// <summary>
    /// Rejects an empty array and any element that UnitConversion.IsPositive refuses, throwing
    /// ArgumentException. It then sets the style to Array directly, without going through
    /// SetDashStyle.
    /// </summary>
    public void SetCustomDashes(double[] dashes)
    {
        if (dashes.Length == 0)
        {
            throw new ArgumentException();
        }
        for (int i = 0; i < dashes.Length; i++)
        {
            if (!UnitConversion.IsPositive(dashes[i]))
            {
                throw new ArgumentException();
            }
        }
        this.DashStyle = DashStyleKind.Array;
        this.CustomDashes = dashes;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    internal struct DashPatternCache
    {
        public double[] Style1Cache;

        public double[] Style2Cache;

        public double[] Style3Cache;

        public double[] Style4Cache;
    }

    public ObjectCloner Geometry;

    public AffineMatrix2 Stroker;

    public double Width;

    public LineCapKind StartCap;

    public LineCapKind EndCap;

    public ArrowShape StartMarker;

    public ArrowShape EndMarker;

    public JoinStyle Join;

    /// <summary>
    /// SetMiterLimit keeps this at 1 or above; ResetWidth sets it to 10.
    /// </summary>
    public double MiterLimit;

    public DashStyleKind DashStyle;

    public DashCapKind Dasher;

    public double DashOffset;

    /// <summary>
    /// The setters keep this non-null only while DashStyle is Array, but the field itself is
    /// public.
    /// </summary>
    public double[] CustomDashes;
}
