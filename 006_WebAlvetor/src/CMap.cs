/*
 * Parses a text character-map source into three tables indexed by code byte length: codespace
 * ranges, single-code mappings and code-range mappings. It then splits byte strings into codes and
 * maps each code to a numeric id. Instances come from Load, either by path, where a static
 * dictionary caches parsed maps under a lock, or from a font object. The font's entry is either a
 * name, which is loaded by path, or a stream, which is parsed directly and not cached. The
 * constructor walks the lines, and a line ending with one of four marker strings opens a section:
 * an included map whose codespace ranges are merged in, or a block of entries read until its end
 * marker. Decode uses CodespaceRanges to cut bytes into codes, and GetCid looks those codes up by
 * their byte length.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using WebAlvetor.IG.Atoms;

internal sealed class CMap
{
    public readonly string Name;
    /// <summary>
    /// The outer index is byte count minus one: element 0 holds one-byte ranges, element 1 two-byte
    /// ranges, and so on. Lists are added as needed, so lower entries may be empty.
    /// </summary>
    public readonly List<List<CodespaceRange>> CodespaceRanges = new List<List<CodespaceRange>>();
    /// <summary>
    /// For each byte length, maps a single code to its id; a later entry for the same code
    /// overwrites the earlier one.
    /// </summary>
    public readonly List<Dictionary<int,int>> CharMap = new List<Dictionary<int,int>>();
    /// <summary>
    /// For each byte length, the code ranges with their starting ids; they are sorted by Low at the
    /// end of construction so that GetCid can binary-search them.
    /// </summary>
    public readonly List<List<CidRange>> CidRanges = new List<List<CidRange>>();
    /// <summary>
    /// Maps loaded by path, shared across all instances and threads; access is guarded by locking
    /// this dictionary itself.
    /// </summary>
    private static Dictionary<string, CMap> mappings = new Dictionary<string, CMap>();
    /// <summary>
    /// When errors is non-null, malformed entries are recorded there as messages. Entries whose
    /// byte length exceeds 10 throw ArgumentOutOfRangeException regardless.
    /// </summary>
    private CMap(string path, string source, List<string> errors)
    {
        Name = path;
        StringSegment input = new StringSegment(source);
        // Splits on carriage return and line feed; any empty segments this produces are skipped by
        // the trimmed-length checks below.
        StringSplitter lines = input.Split(new char[] { '\x000D', '\x000A' });
        // One enumerator is shared: each section loop advances it itself, so after a section's end
        // marker the outer loop resumes at the following line.
        IEnumerator<StringSegment> line = lines.GetEnumerator();
        while (line.MoveNext())
        {
            StringSegment trimmed = line.Current.Trim();
            if (trimmed.Length == 0) continue;
            if (trimmed.EndsWith(ManifestStrings.ResolveString(-42382694), SegmentComparison.Ordinal))
            {
                // The included map's path is the text from the second character up to the first
                // space. For example, in '/Abc X' the space is at 4, so Slice(1, 3) gives 'Abc'.
                // Only the included map's codespace ranges are merged; its single and range
                // mappings are not copied.
                CMap tmp = Load((string)trimmed.Slice(1, trimmed.IndexOf(' ') - 1), errors);
                for (int j = 0; j < tmp.CodespaceRanges.Count; ++j)
                {
                    // Grows the outer list so that merged ranges land at the same byte-length
                    // index they had in the included map.
                    if (j > CodespaceRanges.Count - 1)
                        CodespaceRanges.Add(new List<CodespaceRange>());
                    foreach (var sym in tmp.CodespaceRanges[j])
                        CodespaceRanges[j].Add(sym);
                }
            }
            else if (trimmed.EndsWith(ManifestStrings.ResolveString(-42382700), SegmentComparison.Ordinal))
            {
                // Each entry holds a low and a high hex bound in angle brackets. The loop stops at
                // the section end marker or at the end of input.
                while (line.MoveNext())
                {
                    trimmed = line.Current.Trim();
                    if (trimmed.Length == 0) continue;
                    if (trimmed.EndsWith(ManifestStrings.ResolveString(-42226967), SegmentComparison.Ordinal))
                        break;
                    // Each search starts from the previous match, so the second '<' is looked for
                    // only after the first '>'.
                    int lt = trimmed.IndexOf('<', 0);
                    int rt = trimmed.IndexOf('>', lt);
                    int l = trimmed.IndexOf('<', rt);
                    int r = trimmed.IndexOf('>', l);
                    StringSegment leftString = trimmed.Slice(lt + 1, rt - lt - 1);
                    StringSegment rightString = trimmed.Slice(l + 1, r - l - 1);
                    if (errors != null)
                    {
                        // Both bounds must have the same number of hex digits, and that number
                        // must be even and at least two, meaning whole bytes.
                        if (leftString.Length != rightString.Length)
                            errors.Add(String.Concat(new object[] { ManifestStrings.ResolveString(-42382606), Name, ManifestStrings.ResolveString(-42382642), source, ManifestStrings.ResolveString(-42382626), leftString, ManifestStrings.ResolveString(-42382555), rightString, ManifestStrings.ResolveString(-42382537) }));
                        else if (leftString.Length <= 1 || leftString.Length % 2 != 0)
                            errors.Add(String.Concat(new object[] { ManifestStrings.ResolveString(-42382606), Name, ManifestStrings.ResolveString(-42382642), source, ManifestStrings.ResolveString(-42382626), leftString, ManifestStrings.ResolveString(-42382555), rightString, ManifestStrings.ResolveString(-42382569) }));
                    }
                    bool b = int.TryParse((string)leftString, NumberStyles.HexNumber, null, out int leftValue);
                    bool c = int.TryParse((string)rightString, NumberStyles.HexNumber, null, out int rightValue);
                    if (errors != null)
                    {
                        if (!b || !c)
                        {
                            errors.Add(String.Concat(new object[] { ManifestStrings.ResolveString(-42382606), Name, ManifestStrings.ResolveString(-42382642), source, ManifestStrings.ResolveString(-42382516), leftString, ManifestStrings.ResolveString(-42382555), rightString, ManifestStrings.ResolveString(-42382405) }));
                            continue;
                        }
                        // With an error list, unparsable or reversed bounds are recorded and the
                        // entry is skipped.
                        if (rightValue < leftValue)
                        {
                            errors.Add(String.Concat(new object[] { ManifestStrings.ResolveString(-42382606), Name, ManifestStrings.ResolveString(-42382642), source, ManifestStrings.ResolveString(-42382626), leftString, ManifestStrings.ResolveString(-42382555), rightString, ManifestStrings.ResolveString(-42382416) }));
                            continue;
                        }
                    }
                    // The byte count comes from the high bound's digit count: '<0000> <FFFF>' has
                    // 4 digits, so cont is 2 and the range goes into CodespaceRanges[1].
                    int cont = rightString.Length / 2;
                    // A length above 4 bytes is only recorded as an error; above 10 the
                    // constructor throws.
                    if (errors != null && cont > 4)
                        errors.Add(String.Concat(new object[] { ManifestStrings.ResolveString(-42382606), Name, ManifestStrings.ResolveString(-42382433), source, ManifestStrings.ResolveString(-42382626), leftString, ManifestStrings.ResolveString(-42382555), rightString, ManifestStrings.ResolveString(-42382360) }));
                    if (cont > 10)
                        throw new ArgumentOutOfRangeException(String.Concat(new object[] { ManifestStrings.ResolveString(-42382397), cont, ManifestStrings.ResolveString(-42383320) }));
                    while (CodespaceRanges.Count < cont)
                        CodespaceRanges.Add(new List<CodespaceRange>());
                    CodespaceRanges[cont - 1].Add(new CodespaceRange(leftValue, rightValue, cont));
                }
            }
            else if (trimmed.EndsWith(ManifestStrings.ResolveString(-42383305), SegmentComparison.Ordinal))
            {
                // Each entry is a bracketed hex code followed by a decimal id. For example, '<20>
                // 1' maps code 0x20 to 1 in the one-byte table.
                while (line.MoveNext())
                {
                    trimmed = line.Current.Trim();
                    if (trimmed.Length == 0) continue;
                    if (trimmed.EndsWith(ManifestStrings.ResolveString(-42383334), SegmentComparison.Ordinal))
                        break;
                    int left = trimmed.IndexOf('<', 0);
                    int right = trimmed.IndexOf('>', left);
                    StringSegment leftString = trimmed.Slice(left + 1, right - left - 1);
                    StringSegment tail = trimmed.Slice(right + 1);
                    bool b = int.TryParse((string)leftString, NumberStyles.HexNumber, null, out int leftValue);
                    bool c = int.TryParse((string)tail, NumberStyles.Integer, null, out int tailValue);
                    if (errors != null)
                    {
                        if (!b || !c)
                        {
                            errors.Add(String.Concat(new object[] { ManifestStrings.ResolveString(-42382606), Name, ManifestStrings.ResolveString(-42382642), source, ManifestStrings.ResolveString(-42383253), trimmed, ManifestStrings.ResolveString(-42182077) }));
                            continue;
                        }
                    }
                    // The byte length is taken from the code's hex digit count, as in the
                    // codespace section.
                    int cont = leftString.Length / 2;
                    if (errors != null && cont > 4)
                        errors.Add(String.Concat(new object[] { ManifestStrings.ResolveString(-42382606), Name, ManifestStrings.ResolveString(-42382433), source, ManifestStrings.ResolveString(-42383294), trimmed, ManifestStrings.ResolveString(-42383276) }));
                    if (cont > 10)
                        throw new ArgumentOutOfRangeException(String.Concat(new object[] { ManifestStrings.ResolveString(-42382397), cont, ManifestStrings.ResolveString(-42383320) }));
                    while (CharMap.Count < cont)
                        CharMap.Add(new Dictionary<int, int>());
                    CharMap[cont - 1][leftValue] = tailValue;
                }
            }
            else if (trimmed.EndsWith(ManifestStrings.ResolveString(-42383218), SegmentComparison.Ordinal))
            {
                // Entries are two hex bounds and a decimal starting id. For example, '<0020>
                // <007E> 1' stores the two-byte range 0x20 to 0x7E starting at id 1.
                while (line.MoveNext())
                {
                    trimmed = line.Current.Trim();
                    if (trimmed.Length == 0) continue;
                    if (trimmed.EndsWith(ManifestStrings.ResolveString(-42383214), SegmentComparison.Ordinal))
                        break;
                    int left = trimmed.IndexOf('<', 0);
                    int right = trimmed.IndexOf('>', left);
                    int l = trimmed.IndexOf('<', right);
                    int r = trimmed.IndexOf('>', l);
                    StringSegment leftString = trimmed.Slice(left + 1, right - left - 1);
                    StringSegment rightString = trimmed.Slice(l + 1, r - l - 1);
                    StringSegment cont = trimmed.Slice(r + 1);
                    bool b = int.TryParse((string)leftString, NumberStyles.HexNumber, null, out int leftValue);
                    bool c = int.TryParse((string)rightString, NumberStyles.HexNumber, null, out int rightValue);
                    bool d = int.TryParse((string)cont, NumberStyles.Integer, null, out int contValue);
                    if (errors != null)
                    {
                        if (!b || !c || !d)
                        {
                            errors.Add(String.Concat(new object[] { ManifestStrings.ResolveString(-42382606), Name, ManifestStrings.ResolveString(-42382642), source, ManifestStrings.ResolveString(-42383136), trimmed, ManifestStrings.ResolveString(-42182077) }));
                            continue;
                        }
                    }
                    // The byte length is taken from the low bound; a high bound of different
                    // length is only recorded as an error.
                    int num = leftString.Length / 2;
                    if (errors != null && num > 4)
                        errors.Add(String.Concat(new object[] { ManifestStrings.ResolveString(-42382606), Name, ManifestStrings.ResolveString(-42382433), source, ManifestStrings.ResolveString(-42383144), trimmed, ManifestStrings.ResolveString(-42383276) }));
                    if (errors != null && leftString.Length != rightString.Length)
                        errors.Add(String.Concat(new object[] { ManifestStrings.ResolveString(-42382606), Name, ManifestStrings.ResolveString(-42382433), source, ManifestStrings.ResolveString(-42383144), trimmed, ManifestStrings.ResolveString(-42383069) }));
                    if (num > 10)
                        throw new ArgumentOutOfRangeException(String.Concat(new object[] { ManifestStrings.ResolveString(-42382397), num, ManifestStrings.ResolveString(-42383320) }));
                    while (CidRanges.Count < num)
                        CidRanges.Add(new List<CidRange>());
                    CidRanges[num - 1].Add(new CidRange(leftValue, rightValue, contValue));
                }
            }
        }
        // GetCid's binary search needs each length's ranges sorted by Low. With an error list, a
        // range whose High reaches the next range's Low is recorded, e.g. 10–20 followed by 20–30.
        foreach (var ranges in CidRanges)
        {
            ranges.Sort((CidRange x, CidRange y) => { return x.Low.CompareTo(y.Low); });
            if (errors != null)
            {
                for (int i = 0; i < ranges.Count - 1; ++i)
                {
                    int left = ranges[i].High;
                    int right = ranges[i + 1].Low;
                    if (left >= right)
                        errors.Add(String.Concat(new object[] { ManifestStrings.ResolveString(-42382606), Name, ManifestStrings.ResolveString(-42382642), source, ManifestStrings.ResolveString(-42383077), left, ManifestStrings.ResolveString(-42382982), right, ManifestStrings.ResolveString(-42046708) }));
                }
            }
        }
    }
    /// <summary>
    /// Looks up a child entry of the font under a fixed key. A name loads through the path cache.
    /// Anything else is cast to a stream, which throws if it is not one, and its bytes are parsed
    /// as ASCII under an empty name without caching.
    /// </summary>
    public static CMap Load(FontObject font, List<string> errors)
    {
        Atom possibleMapping = Atom.GetChild(font.Content, ManifestStrings.ResolveString(-42022160));
        var name = font.ResolveAtom(possibleMapping) as NameAtom;
        if (name != null)
        {
            return Load(name.Text, errors);
        }
        else
        {
            var stream = (StreamObject)font.ResolveObject(possibleMapping);
            // The value returned by a Read with a null buffer sizes the array, and the second Read
            // fills it.
            var bytes = new byte[stream.Read(null, 0, Int32.MaxValue)];
            stream.Read(bytes, 0, Int32.MaxValue);
            return new CMap(String.Empty, System.Text.Encoding.ASCII.GetString(bytes), errors);
        }
    }
    /// <summary>
    /// Returns the cached instance when present, in which case errors receives nothing. Otherwise
    /// it reads and parses outside the lock and then stores the result. Two concurrent loads of one
    /// path may both parse, and the later store replaces the earlier.
    /// </summary>
    public static CMap Load(string path, List<string> errors)
    {
        CMap mapping = null;
        lock (mappings)
        {
            mappings.TryGetValue(path, out mapping);
            if (mapping != null) return mapping;
        }
        // Data comes from LicenseSettings.ReadLicenseBlob with a fixed second argument; a null
        // result raises an exception naming the path.
        byte[] data = LicenseSettings.ReadLicenseBlob(path, ManifestStrings.ResolveString(-42073132));
        if (data == null)
            throw new Exception(String.Concat(new object[] { ManifestStrings.ResolveString(-42382986), path, ManifestStrings.ResolveString(-42182077) }));
        mapping = new CMap(path, System.Text.Encoding.ASCII.GetString(data), errors);
        lock (mappings)
            mappings[path] = mapping;
        return mapping;
    }
    /// <summary>
    /// Produces the name followed by every codespace range, shortest byte length first.
    /// </summary>
    public override string ToString()
    {
        var sb = new System.Text.StringBuilder(Name);
        foreach (var s in CodespaceRanges)
        {
            foreach (var t in s)
            {
                sb.Append(' ');
                sb.Append(t.ToString());
            }
        }
        return sb.ToString();
    }
    /// <summary>
    /// From each start position it appends one byte at a time and tests the code against the ranges
    /// for that length, taking the first length that matches. Codes go to outputs, and their byte
    /// lengths go to count when count is non-null. Example with one-byte 00–80 and two-byte
    /// 8140–9FFC: bytes 41 81 40 yield 0x41, then 0x8140. Only the last error message is returned,
    /// or null.
    /// </summary>
    public string Decode(byte[] bytes, List<int> outputs, List<int> count)
    {
        string error = null;
        for (int i = 0; i < bytes.Length; ++i)
        {
            int result = 0;
            int char_count = 0;
            for (int j = 0; j < CodespaceRanges.Count; ++j)
            {
                int e = i + j;
                // Running out of bytes mid-code records an error and emits nothing for the partial
                // code; the outer loop then retries from the next start position.
                if (e >= bytes.Length)
                {
                    error = String.Concat(new object[] { ManifestStrings.ResolveString(-42382606), Name, ManifestStrings.ResolveString(-42383020), result.ToString(ManifestStrings.ResolveString(-42070997)), ManifestStrings.ResolveString(-42382922) });
                    break;
                }
                // Bytes combine big-endian: 0x81 followed by 0x40 gives 0x8140.
                result = (result << 8) | bytes[e];
                char_count++;
                bool found = false;
                var ranges = CodespaceRanges[j];
                for (int k = 0; k < ranges.Count; ++k)
                {
                    var r = ranges[k];
                    found = r.Matches(result);
                    if (found)
                        break;
                }
                // At the last length with no match, the code is emitted anyway along with an error
                // message, so decoding moves on past those bytes.
                if (!(found) && j == CodespaceRanges.Count - 1)
                {
                    error = String.Concat(new object[] { ManifestStrings.ResolveString(-42382606), Name, ManifestStrings.ResolveString(-42382945), result.ToString(ManifestStrings.ResolveString(-42070997)), ManifestStrings.ResolveString(-42382865) });
                    found = true;
                }
                if (found)
                {
                    outputs.Add(result);
                    // Skips the extra bytes this code used; the for loop's increment passes the
                    // first one.
                    i += j;
                    if (count != null)
                        count.Add(char_count);
                    break;
                }
            }
        }
        return error;
    }
    /// <summary>
    /// Single mappings are checked first, then ranges for the same byte length. The result is 0
    /// when neither covers the code or when no table exists for that length; a length below 1
    /// throws.
    /// </summary>
    public int GetCid(int cid, int length)
    {
        if (length < 1)
            throw new ArgumentException(ManifestStrings.ResolveString(-42382907));
        int result;
        if (length <= CharMap.Count && CharMap[length - 1].TryGetValue(cid, out result))
            return result;
        if (length <= CidRanges.Count)
        {
            var l = CidRanges[length - 1];
            // Ranges are sorted by Low but searched by High, which agree as long as ranges do not
            // overlap. A negative result is turned into an insertion point with ~, and Contains
            // then confirms the hit.
            int index = Utilities.BinarySearchList(l, new CidRange(cid, cid, 0), (x, y) => { return x.High.CompareTo(y.High); });
            if (index < 0)
                index = ~index;
            if (index >= l.Count)
                return 0;
            var range = l[index];
            if (!(range.Contains(cid)))
                return 0;
            // The offset within the range is added to its start id: a range 0x20–0x7E starting at
            // 1 maps 0x41 to 1 + 0x41 − 0x20 = 34.
            return range.CidStart + cid - range.Low;
        }
        return 0;
    }

    /// <summary>
    /// Inclusive code range; Low maps to CidStart and each following code maps to the next id.
    /// </summary>
    internal struct CidRange
    {
        public readonly int Low;
        public readonly int High;
        public readonly int CidStart;
        public CidRange(int left, int right, int value)
        {
            Low = left;
            High = right;
            CidStart = value;
        }
        public bool Contains(int value)
        {
            return (value >= Low) && (value <= High);
        }
        public override string ToString()
        {
            return String.Concat(new object[] { ManifestStrings.ResolveString(-42053623), Low.ToString(ManifestStrings.ResolveString(-42243656)), ManifestStrings.ResolveString(-42382665), High.ToString(ManifestStrings.ResolveString(-42243656)), ManifestStrings.ResolveString(-42382707), CidStart });
        }
    }
    /// <summary>
    /// Inclusive range of valid codes that are ByteCount bytes long; Decode tests codes against it.
    /// </summary>
    internal struct CodespaceRange
    {
        public readonly int Low;
        public readonly int High;
        public readonly int ByteCount;
        public CodespaceRange(int left, int right, int count)
        {
            Low = left;
            High = right;
            ByteCount = count;
        }
        public bool Matches(int value)
        {
            return (value >= Low) && (value <= High);
        }
        public override string ToString()
        {
            string format;
            format = String.Concat(new object[] { ManifestStrings.ResolveString(-42070997), ByteCount * 2 });
            return String.Concat(new object[] { ManifestStrings.ResolveString(-42053623), Low.ToString(format), ManifestStrings.ResolveString(-42382665), High.ToString(format), ManifestStrings.ResolveString(-42053631) });
        }
    }
}
