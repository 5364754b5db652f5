#pragma warning disable CS0108
using System;

/// <summary>
/// A lightweight reference to a part of a string.
/// </summary>
internal partial struct StringSegment : IEquatable<StringSegment>, IEquatable<string> {
    #region Value
    /// <summary>
    /// The referenced string.
    /// </summary>
    public readonly string Value;
    #endregion

    #region StartIndex
    /// <summary>
    /// The start index within the string.
    /// </summary>
    public readonly int StartIndex;
    #endregion

    #region Length
    /// <summary>
    /// The length of the substring.
    /// </summary>
    public readonly int Length;
    #endregion

    #region Constructors
    /// <summary>
    /// Constructs a substring around the given text.
    /// </summary>
    public StringSegment(string s) : this(s, 0, s.Length) {
    }

    /// <summary>
    /// Constructs a substring around the text with the given starting index.
    /// </summary>
    public StringSegment(string s, int start) : this(s, start, s.Length - start) {
    }

    /// <summary>
    /// Constructs a substring around the given data.
    /// </summary>
    public StringSegment(string s, int start, int length) {
        // The range checks allow start equal to the string length with length zero, which gives an
        // empty segment at the end.
        Value = s ?? throw new ArgumentNullException(StringTable.adwg(1990282442));
        if (start < 0 || start > s.Length) {
            throw new ArgumentOutOfRangeException(StringTable.adwg(1990282461));
        }
        if (length < 0 || start + length > s.Length) {
            throw new ArgumentOutOfRangeException(StringTable.adwg(1990282464));
        }
        StartIndex = start;
        Length = length;
    }
    #endregion

    #region Empty
    /// <summary>
    /// Represents an empty StringSegment object.
    /// </summary>
    public static readonly StringSegment Empty = new StringSegment(string.Empty);
    #endregion

    #region ToStringOperator
    public static implicit operator string(StringSegment sr) {
        return sr.ToString();
    }
    #endregion

    #region IsNotEmpty
    /// <summary>
    /// True if the length of this StringSegment is greater than zero.
    /// </summary>
    public bool IsNotEmpty() {
        return Length > 0;
    }
    #endregion

    #region Indexer
    /// <summary>
    /// Gets the char at the given index.
    /// </summary>
    public char this[int index] {
        get {
            if (index < 0 || index >= Length) {
                throw new ArgumentOutOfRangeException(StringTable.adwg(1990282475));
            }
            return Value[StartIndex + index];
        }
    }
    #endregion

    #region Materialize
    /// <summary>
    /// Gets a copy of the data starting at 'StartIndex' of 'Length' characters.
    /// </summary>
    public string Materialize() {
        if (Length != 0) {
            return Value.Substring(StartIndex, Length);
        }
        return string.Empty;
    }
    #endregion

    #region Compare
    /// <summary>
    /// Compares two StringSegment values - returning 0 if equal, less than zero if the first
    /// is less than the second, or greater than zero if the first is greater than the second.
    /// </summary>
    public static int Compare(StringSegment ax, StringSegment bx, StringComparisonMode mode) {
        // Compares the overlapping prefix first; when it matches, the shorter segment sorts first.
        // For example "ab" sorts before "abc".
        int cr = string.Compare(ax.Value, ax.StartIndex, bx.Value, bx.StartIndex, Math.Min(ax.Length, bx.Length), (StringComparison)mode);
        if (cr != 0) {
            return cr;
        }
        if (ax.Length != bx.Length) {
            if (ax.Length >= bx.Length) {
                return 1;
            }
            return -1;
        }
        return 0;
    }
    #endregion

    #region StartsWith
    public bool StartsWith(string s, StringComparisonMode mode) {
        return MatchesAt(s, 0, mode);
    }
    #endregion

    #region EndsWith
    public bool EndsWith(string s, StringComparisonMode mode) {
        // If s is longer than the segment, the offset is negative and the result is false.
        return MatchesAt(s, Length - s.Length, mode);
    }
    #endregion

    #region Contains
    public bool Contains(string s, StringComparisonMode mode) {
        return IndexOf(s, mode) >= 0;
    }
    #endregion

    #region MatchesAt
    /// <summary>
    /// Tests whether the given string occurs at the given offset.
    /// </summary>
    public bool MatchesAt(string s, int offset, StringComparisonMode mode) {
        // Out-of-range offsets return false instead of throwing. Comparison modes other than these
        // two compare nothing and return true.
        if (offset < 0 || offset + s.Length > Length) {
            return false;
        }
        if (mode == StringComparisonMode.Ordinal) {
            for (int x = 0; x < s.Length; x++) {
                if (this[offset + x] != s[x]) {
                    return false;
                }
            }
        } else if (mode == StringComparisonMode.OrdinalIgnoreCase) {
            for (int y = 0; y < s.Length; y++) {
                if (char.ToLowerInvariant(this[offset + y]) != char.ToLowerInvariant(s[y])) {
                    return false;
                }
            }
        }
        return true;
    }
    #endregion

    #region AreEqual
    /// <summary>
    /// Compares two StringSegment values - which must be of equal length - with the given comparison type.
    /// </summary>
    public static bool AreEqual(StringSegment az, StringSegment bz, StringComparisonMode mode) {
        // Unequal lengths are never equal. Modes other than the two handled here compare no
        // characters, so any equal-length pair matches.
        if (az.Length != bz.Length) {
            return false;
        }
        if (mode == StringComparisonMode.Ordinal) {
            for (int x = 0; x < az.Length; x++) {
                if (az[x] != bz[x]) {
                    return false;
                }
            }
        } else if (mode == StringComparisonMode.OrdinalIgnoreCase) {
            for (int y = 0; y < az.Length; y++) {
                if (char.ToLowerInvariant(az[y]) != char.ToLowerInvariant(bz[y])) {
                    return false;
                }
            }
        }
        return true;
    }
    #endregion

    #region IsEqualTo
    public bool IsEqualTo(string s, StringComparisonMode mode) {
        return AreEqual(this, new StringSegment(s), mode);
    }

    public bool IsEqualTo(StringSegment sr, StringComparisonMode mode) {
        return AreEqual(this, sr, mode);
    }
    #endregion

    #region Equals
    public override bool Equals(object a) {
        // Boxed strings are not equal to a segment here, even though Equals(string) can return
        // true.
        return a is StringSegment && (StringSegment)a == this;
    }

    public bool Equals(StringSegment a) {
        return AreEqual(this, a, StringComparisonMode.Ordinal);
    }

    public bool Equals(string s) {
        return AreEqual(this, new StringSegment(s), StringComparisonMode.Ordinal);
    }
    #endregion

    #region GetHashCode
    /// <summary>
    /// Hashes only the visible characters, so equal segments from different backing strings hash
    /// alike, matching ordinal Equals.
    /// </summary>
    public override int GetHashCode() {
        int h = 23;
        for (int x = 0; x < Length; x++) {
            h = h * 29 + this[x].GetHashCode();
        }
        return h;
    }
    #endregion

    #region IndexOf
    /// <summary>
    /// Searches for the specified string and returns the position of its first occurrence.
    /// Search begins at the start of this StringSegment.
    /// </summary>
    public int IndexOf(string s, StringComparisonMode mode) {
        return IndexOf(s, 0, Length, mode);
    }

    /// <summary>
    /// Searches for the specified string and returns the position of its first occurrence.
    /// Search begins at the given start offset.
    /// </summary>
    public int IndexOf(string s, int start, StringComparisonMode mode) {
        return IndexOf(s, start, Length - start, mode);
    }

    /// <summary>
    /// Searches for the specified string and returns the position of its first occurrence.
    /// Search begins at the given start offset and continues for the given number of characters.
    /// </summary>
    public int IndexOf(string s, int start, int count, StringComparisonMode mode) {
        // start may equal Length, so searching an empty segment returns -1.
        if (start < 0 || start > Length) {
            throw new ArgumentOutOfRangeException(StringTable.adwg(1990282494));
        }
        if (count < 0 || count > Length - start) {
            throw new ArgumentOutOfRangeException(StringTable.adwg(1990279937));
        }
        // When s is longer than the range, last falls below start and the loop never runs, giving
        // -1.
        int last = start + count - s.Length;
        for (int x = start; x <= last; x++) {
            if (MatchesAt(s, x, mode)) {
                return x;
            }
        }
        return -1;
    }

    /// <summary>
    /// Searches for the given character starting at the start of this StringSegment.
    /// </summary>
    public int IndexOf(char c) {
        return IndexOf(c, 0, Length);
    }

    /// <summary>
    /// Searches for the given character starting at the given offset.
    /// </summary>
    public int IndexOf(char c, int start) {
        // This also throws on an empty segment, because start must be at most Length - 1.
        if (start < 0 || start > Length - 1) {
            throw new ArgumentOutOfRangeException(StringTable.adwg(1990279956));
        }
        return IndexOf(c, start, Length - start);
    }

    /// <summary>
    /// Searches for the given character in the given number of characters from the given offset.
    /// </summary>
    public int IndexOf(char c, int start, int count) {
        if (start < 0 || start > Length - 1) {
            throw new ArgumentOutOfRangeException(StringTable.adwg(1990279967));
        }
        if (count < 0 || start + count > Length) {
            throw new ArgumentOutOfRangeException(StringTable.adwg(1990279970));
        }
        // The index is relative to the segment, so StartIndex is added only when reading Value.
        for (int x = start; x < start + count; x++) {
            if (Value[x + StartIndex] == c) {
                return x;
            }
        }
        return -1;
    }
    #endregion

    #region IndexOfAny
    /// <summary>
    /// Searches for any of the given characters and returns the position of its first occurrence.
    /// Search begins at the start of this StringSegment.
    /// </summary>
    public int IndexOfAny(char[] f) {
        return IndexOfAny(f, 0, Length);
    }

    /// <summary>
    /// Searches for any of the given characters and returns the position of its first occurrence.
    /// Search begins at the given start offset.
    /// </summary>
    public int IndexOfAny(char[] f, int start) {
        if (start < 0 || start > Length - 1) {
            throw new ArgumentOutOfRangeException(StringTable.adwg(1990279989));
        }
        return IndexOfAny(f, start, Length - start);
    }

    /// <summary>
    /// Searches for any of the given characters in the given number of characters from the given offset.
    /// </summary>
    public int IndexOfAny(char[] f, int start, int count) {
        if (start < 0 || start > Length - 1) {
            throw new ArgumentOutOfRangeException(StringTable.adwg(1990279992));
        }
        if (count < 0 || start + count > Length) {
            throw new ArgumentOutOfRangeException(StringTable.adwg(1990280003));
        }
        for (int x = start; x < start + count; x++) {
            foreach (char v in f) {
                if (Value[x + StartIndex] == v) {
                    return x;
                }
            }
        }
        return -1;
    }
    #endregion

    #region IsEmpty
    public static bool IsEmpty(StringSegment sr) {
        return sr.Length == 0;
    }
    #endregion

    #region LastIndexOf
    /// <summary>
    /// Searches for a given character in this string, searching backward, starting at the last character.
    /// </summary>
    public int LastIndexOf(char c) {
        for (int x = Length - 1; x >= 0; x--) {
            if (this[x] == c) {
                return x;
            }
        }
        return -1;
    }
    #endregion

    #region Split
    /// <summary>
    /// Splits this string by any of the given characters.
    /// </summary>
    public Splitter Split(char[] c) {
        return new Splitter(this, c);
    }
    #endregion

    #region Slice
    /// <summary>
    /// Returns the segment from the given index to the end of this instance.
    /// </summary>
    public StringSegment Slice(int i) {
        // The index must be at most Length - 1, so slicing off the whole segment to get an empty
        // one throws.
        if (i < 0 || i > Length - 1) {
            throw new ArgumentOutOfRangeException(StringTable.adwg(1990280022));
        }
        return new StringSegment(Value, StartIndex + i, Length - i);
    }

    /// <summary>
    /// Returns a segment of this instance.
    /// </summary>
    public StringSegment Slice(int i, int l) {
        if (i < 0 || i > Length - 1) {
            throw new ArgumentOutOfRangeException(StringTable.adwg(1990280025));
        }
        // l is checked only against Length and not against Length - i; the end is checked again by
        // the constructor.
        if (l < 0 || l > Length) {
            throw new ArgumentOutOfRangeException(StringTable.adwg(1990280044));
        }
        return new StringSegment(Value, StartIndex + i, l);
    }
    #endregion

    #region Substring
    /// <summary>
    /// Retrieves the substring from the given index to the end of this instance.
    /// </summary>
    public string Substring(int i) {
        if (i < 0 || i > Length - 1) {
            throw new ArgumentOutOfRangeException(StringTable.adwg(1990280055));
        }
        return Substring(i, Length - i);
    }

    /// <summary>
    /// Retrieves the substring of the given length from the given index.
    /// </summary>
    public string Substring(int i, int l) {
        // No range check here; out-of-range values are caught by String.Substring on the backing
        // string.
        return Value.Substring(StartIndex + i, l);
    }
    #endregion

    #region ToString
    public override string ToString() {
        return Materialize();
    }
    #endregion

    #region TrimStart
    /// <summary>
    /// Returns a new StringSegment with whitespace removed from the start of this instance.
    /// </summary>
    public StringSegment TrimStart() {
        int e = 0;
        for (; e < Length; e++) {
            if (!char.IsWhiteSpace(this[e])) {
                break;
            }
        }
        return new StringSegment(Value, StartIndex + e, Length - e);
    }
    #endregion

    #region TrimEnd
    /// <summary>
    /// Returns a new StringSegment with whitespace removed from the end of this instance.
    /// </summary>
    public StringSegment TrimEnd() {
        // e counts trailing whitespace; an all-whitespace segment gives length zero at the
        // original start.
        int e = 0;
        for (; e < Length; e++) {
            if (!char.IsWhiteSpace(this[Length - e - 1])) {
                break;
            }
        }
        return new StringSegment(Value, StartIndex, Length - e);
    }
    #endregion

    #region Trim
    /// <summary>
    /// Returns a new StringSegment with whitespace removed from the start and the end of this instance.
    /// </summary>
    public StringSegment Trim() {
        return TrimStart().TrimEnd();
    }
    #endregion

    #region Operators
    public static bool operator ==(StringSegment sr, StringSegment bc) {
        return sr.Equals(bc);
    }

    public static bool operator !=(StringSegment sr, StringSegment bc) {
        return !sr.Equals(bc);
    }

    public static implicit operator StringSegment(string s) {
        return new StringSegment(s);
    }
    #endregion

    #region ExtractBetween
    /// <summary>
    /// Returns the segment from the first character matching the first predicate
    /// up to and including the next character matching the second predicate,
    /// or Empty if no such range exists.
    /// </summary>
    public StringSegment ExtractBetween(Predicate<char> first, Predicate<char> second) {
        // q is the first match of the first predicate and r the first later match of the second;
        // the character at q is never tested against second. For example, with '(' and ')',
        // "a(b)c" yields "(b)".
        int q = -1;
        int r = -1;
        for (int x = 0; x < Length; x++) {
            if (q != -1) {
                if (!second.Invoke(this[x])) {
                    continue;
                }
                r = x;
                break;
            }
            if (first.Invoke(this[x])) {
                q = x;
            }
        }
        if (q == -1 || r == -1) {
            return Empty;
        }
        return Slice(q, r - q + 1);
    }
    #endregion
}
