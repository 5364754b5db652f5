using System;

#pragma warning disable

internal partial struct StringSegment : IEquatable<StringSegment>, IEquatable<string>
{
    ///  <summary>
    /// The base string
    /// </summary>
    public readonly string Text;

    ///  <summary>
    /// Length of this substring
    /// </summary>
    public readonly int Length;

    ///  <summary>
    /// Starting position of the substring within <see cref="Text"/>
    /// </summary>
    public readonly int Offset;

    ///  <summary>
    /// Creates a new substring
    /// </summary>
    ///  <param name="text">The base string</param>
    public StringSegment(string text) : this(text, 0, text.Length)
    {
    }

    ///  <summary>
    /// Creates a new substring
    /// </summary>
    ///  <param name="text">The base string</param>
    ///  <param name="start">First character index of the substring within the <paramref name="text"/></param>
    public StringSegment(string text, int start) : this(text, start, text.Length - start)
    {
    }

    ///  <summary>
    /// Creates a new substring
    /// </summary>
    ///  <param name="text">The base string</param>
    ///  <param name="start">First character index of the substring within the <paramref name="text"/></param>
    ///  <param name="length">Length of this substring</param>
    public StringSegment(string text, int start, int length)
    {
        // A null text is rejected up front, so every later member can index Text without a null
        // check.
        if (text == null)
            throw new ArgumentNullException("text");
        if (start < 0 || start > text.Length)
            throw new ArgumentOutOfRangeException("start");
        // Start may equal text.Length only when length is zero, which gives an empty segment at
        // the very end of the text.
        if (length < 0 || start + length > text.Length)
            throw new ArgumentOutOfRangeException("length");
        // The segment only records a view over the text; no characters are copied until Value or
        // Substring is called.
        Text = text;
        Offset = start;
        Length = length;
    }

    ///  <summary>
    /// An empty segment
    /// </summary>
    public static readonly StringSegment Empty = new StringSegment(string.Empty);

    ///  <summary>
    /// Converts a segment to a string
    /// </summary>
    ///  <param name="segment">The segment to convert</param>
    /// <returns>A string</returns>
    public static implicit operator string(StringSegment segment)
    {
        // This allocates a new string for a non-empty segment, so implicit conversions in a loop
        // cost one copy each.
        return segment.ToString();
    }

    ///  <summary>
    /// Gets a value indicating whether this segment is not empty
    /// </summary>
    public bool HasContent()
    {
        return Length > 0;
    }

    [System.Runtime.CompilerServices.IndexerName("amtk")]
    public char this[int index]
    {
        get
        {
            // Indexes are relative to the segment, not to Text; index 0 reads Text[Offset].
            if (index < 0 || index >= Length)
                throw new ArgumentOutOfRangeException();
            return Text[Offset + index];
        }
    }

    ///  <summary>
    /// Converts current segment to an equivalent string
    /// </summary>
    public string Value()
    {
        // An empty segment returns string.Empty without calling Substring.
        if (Length != 0)
        {
            return Text.Substring(Offset, Length);
        }

        return string.Empty;
    }

    ///  <summary>
    /// Compares two segments in the same manner as the string.Compare method
    /// </summary>
    ///  <param name="first">One segment to compare</param>
    ///  <param name="second">Another segment to compare</param>
    ///  <param name="comparison">The comparison to use</param>
    ///  <returns>A signed integer indicating a lexical relationship between the segments</returns>
    public static int Compare(StringSegment first, StringSegment second, SegmentComparison comparison)
    {
        // Only the shared prefix is compared first; for "ab" against "abc" this gives 0 over two
        // characters, and the length check below then makes the shorter one sort first with -1.
        int num = string.Compare(first.Text, first.Offset, second.Text, second.Offset, Math.Min(first.Length, second.Length), (StringComparison)comparison);
        if (num != 0)
            return num;

        if (first.Length != second.Length)
        {
            if (first.Length < second.Length)
                return -1;
            else
                return 1;
        }

        return 0;
    }

    ///  <summary>
    /// Gets a value indicating whether the current segment begins with the specified value
    /// </summary>
    public bool StartsWith(string value, SegmentComparison comparison)
    {
        return MatchesAt(value, 0, comparison);
    }

    ///  <summary>
    /// Gets a value indicating whether the current segment ends with the specified value
    /// </summary>
    public bool EndsWith(string value, SegmentComparison comparison)
    {
        // When value is longer than the segment the position is negative and MatchesAt returns
        // false rather than throwing.
        return MatchesAt(value, Length - value.Length, comparison);
    }

    ///  <summary>
    /// Gets a value indicating whether the current segment contains the specified value
    /// </summary>
    public bool Contains(string value, SegmentComparison comparison)
    {
        return IndexOf(value, comparison) > -1;
    }

    public bool MatchesAt(string value, int position, SegmentComparison comparison)
    {
        // A match that would run past the end of the segment counts as no match, so callers need
        // no bounds check of their own.
        if (position < 0 || position + value.Length > Length)
            return false;
        // Any comparison other than the two ordinal kinds skips both loops and returns true for
        // any in-range position.
        if (comparison == SegmentComparison.Ordinal)
        {
            for (int i = 0; i < value.Length; i++)
            {
                if (this[position + i] != value[i])
                    return false;
            }
        }
        else if (comparison == SegmentComparison.OrdinalIgnoreCase)
        {
            for (int i = 0; i < value.Length; i++)
            {
                if (char.ToLowerInvariant(this[position + i]) != char.ToLowerInvariant(value[i]))
                    return false;
            }
        }
        return true;
    }

    ///  <summary>
    /// Determines whether two segments have the same value
    /// </summary>
    public static bool IsEqualTo(StringSegment first, StringSegment second, SegmentComparison comparison)
    {
        // Segments of different lengths are never equal, whatever the comparison.
        if (first.Length != second.Length)
            return false;
        if (comparison == SegmentComparison.Ordinal)
        {
            for (int i = 0; i < first.Length; i++)
            {
                if (first[i] != second[i])
                    return false;
            }
        }
        else if (comparison == SegmentComparison.OrdinalIgnoreCase)
        {
            for (int i = 0; i < first.Length; i++)
            {
                if (char.ToLowerInvariant(first[i]) != char.ToLowerInvariant(second[i]))
                    return false;
            }
        }
        return true;
    }

    ///  <summary>
    /// Determines whether the given string has the same value with the current instance
    /// </summary>
    public bool IsEqualTo(string value, SegmentComparison comparison)
    {
        return IsEqualTo(this, new StringSegment(value), comparison);
    }

    ///  <summary>
    /// Determines whether the given segment has the same value with the current instance
    /// </summary>
    public bool IsEqualTo(StringSegment value, SegmentComparison comparison)
    {
        return IsEqualTo(this, value, comparison);
    }

    ///  <summary>
    /// Determines whether the given object has the same value with the current instance
    /// </summary>
    public override bool Equals(object to)
    {
        // Only a boxed StringSegment can be equal; a plain string passed as object gives false
        // even with the same characters.
        return to is StringSegment && (StringSegment)to == this;
    }

    ///  <summary>
    /// Determines whether the given segment has the same value with the current instance
    /// </summary>
    public bool Equals(StringSegment to)
    {
        return IsEqualTo(this, to, SegmentComparison.Ordinal);
    }

    ///  <summary>
    /// Determines whether the given string has the same value with the current instance
    /// </summary>
    public bool Equals(string to)
    {
        // A null string throws here through the constructor rather than returning false.
        return IsEqualTo(this, new StringSegment(to), SegmentComparison.Ordinal);
    }

    ///  <summary>
    /// Gets a hash code for the current segment.
    /// </summary>
    public override int GetHashCode()
    {
        // The hash is built from the characters, not from Text or Offset, so equal segments over
        // different strings hash alike, which keeps GetHashCode consistent with Equals.
        int num = 23;
        for (int i = 0; i < Length; i++)
        {
            num = num * 29 + this[i].GetHashCode();
        }
        return num;
    }

    ///  <summary>
    /// Reports the index of the first occurrence of the specified string.
    /// </summary>
    public int IndexOf(string value, SegmentComparison comparison)
    {
        return IndexOf(value, 0, Length, comparison);
    }

    ///  <summary>
    /// Reports the index of the first occurrence of the specified string.
    /// </summary>
    public int IndexOf(string value, int startIndex, SegmentComparison comparison)
    {
        return IndexOf(value, startIndex, Length - startIndex, comparison);
    }

    ///  <summary>
    /// Reports the index of the first occurrence of the specified string.
    /// </summary>
    public int IndexOf(string value, int startIndex, int count, SegmentComparison comparison)
    {
        // A start index equal to Length is allowed, so an empty segment gives -1 for a non-empty value.
        if (startIndex < 0 || startIndex > Length)
            throw new ArgumentOutOfRangeException("startIndex");
        if (count < 0 || count > Length - startIndex)
            throw new ArgumentOutOfRangeException("count");
        if (value == null)
            return -1;

        // When value is longer than count the loop never runs and the result is -1.
        for (int i = 0; i <= count - value.Length; i++)
        {
            if (MatchesAt(value, startIndex + i, comparison))
                return startIndex + i;
        }

        return -1;
    }

    ///  <summary>
    /// Reports the index of the first occurrence of the specified character.
    /// </summary>
    public int IndexOf(char value)
    {
        return IndexOf(value, 0, Length);
    }

    ///  <summary>
    /// Reports the index of the first occurrence of the specified character.
    /// </summary>
    public int IndexOf(char value, int startIndex)
    {
        if (startIndex < 0 || startIndex > Length - 1)
            throw new ArgumentOutOfRangeException("startIndex");

        return IndexOf(value, startIndex, Length - startIndex);
    }

    ///  <summary>
    /// Reports the index of the first occurrence of the specified character.
    /// </summary>
    public int IndexOf(char value, int startIndex, int count)
    {
        // Unlike the string overload, the count check below does not test that startIndex plus
        // count stays within the segment.
        if (startIndex < 0 || startIndex > Length - 1)
            throw new ArgumentOutOfRangeException("startIndex");

        if (count < 0 || startIndex + 1 > Length)
            throw new ArgumentOutOfRangeException("count");

        // The returned index is relative to the segment, while Offset is added only for reading
        // Text.
        for (int i = startIndex; i < startIndex + count; i++)
        {
            if (Text[i + Offset] == value)
                return i;
        }

        return -1;
    }

    ///  <summary>
    /// Reports the index of the first occurrence of any of the specified characters.
    /// </summary>
    public int IndexOfAny(char[] values)
    {
        return IndexOfAny(values, 0, Length);
    }

    ///  <summary>
    /// Reports the index of the first occurrence of any of the specified characters.
    /// </summary>
    public int IndexOfAny(char[] values, int startIndex)
    {
        if (startIndex < 0 || startIndex > Length - 1)
            throw new ArgumentOutOfRangeException("startIndex");

        return IndexOfAny(values, startIndex, Length - startIndex);
    }

    ///  <summary>
    /// Reports the index of the first occurrence of any of the specified characters.
    /// </summary>
    public int IndexOfAny(char[] values, int startIndex, int count)
    {
        if (startIndex < 0 || startIndex > Length - 1)
            throw new ArgumentOutOfRangeException("startIndex");

        if (count < 0 || startIndex + count > Length)
            throw new ArgumentOutOfRangeException("count");

        for (int i = startIndex; i < startIndex + count; i++)
        {
            foreach (char d in values)
            {
                if (Text[i + Offset] == d)
                    return i;
            }
        }

        return -1;
    }

    ///  <summary>
    /// Gets a value indicating whether this segment is empty.
    /// </summary>
    public static bool IsEmpty(StringSegment segment)
    {
        return segment.Length == 0;
    }

    ///  <summary>
    /// Retrieves the last occurrence of a character
    /// </summary>
    public int LastIndexOf(char value)
    {
        for (int i = Length - 1; i >= 0; i--)
        {
            if (this[i] == value)
                return i;
        }
        return -1;
    }

    ///  <summary>
    /// Splits using the specified delimiters
    /// </summary>
    public StringSplitter Split(char[] separators)
    {
        return new StringSplitter(this, separators);
    }

    ///  <summary>
    /// Retrieves a substring. The substring starts at a specified character position.
    /// </summary>
    public StringSegment Slice(int startIndex)
    {
        // A start index equal to Length throws, so an empty tail slice cannot be taken this way.
        if (startIndex < 0 || startIndex > Length - 1)
            throw new ArgumentOutOfRangeException("startIndex");

        return new StringSegment(Text, Offset + startIndex, Length - startIndex);
    }

    ///  <summary>
    /// Retrieves a substring. The substring starts at a specified character position and has a specified length.
    /// </summary>
    public StringSegment Slice(int startIndex, int length)
    {
        if (startIndex < 0 || startIndex > Length - 1)
            throw new ArgumentOutOfRangeException("startIndex");
        // Length is checked against the whole segment, not against what is left after startIndex;
        // the constructor still rejects any slice running past the end of Text.
        if (length < 0 || length > Length)
            throw new ArgumentOutOfRangeException("length");

        return new StringSegment(Text, Offset + startIndex, length);
    }

    ///  <summary>
    /// Retrieves a substring. The substring starts at a specified character position.
    /// </summary>
    public string Substring(int startIndex)
    {
        if (startIndex < 0 || startIndex > Length - 1)
            throw new ArgumentOutOfRangeException("startIndex");
        return Substring(startIndex, Length - startIndex);
    }

    ///  <summary>
    /// Retrieves a substring. The substring starts at a specified character position and has a specified length.
    /// </summary>
    public string Substring(int startIndex, int length)
    {
        // No range check against the segment is made here, only the one Text.Substring makes
        // against the whole text.
        return Text.Substring(Offset + startIndex, length);
    }

    ///  <summary>
    /// Returns the segment as a String
    /// </summary>
    public override string ToString()
    {
        return Value();
    }

    ///  <summary>
    /// Removes all leading white-space characters from the current string.
    /// </summary>
    public StringSegment TrimStart()
    {
        int i = 0;
        for (; i < Length; i++)
        {
            if (!Char.IsWhiteSpace(this[i]))
                break;
        }

        return new StringSegment(Text, Offset + i, Length - i);
    }

    ///  <summary>
    /// Removes all trailing white-space characters from the current string.
    /// </summary>
    public StringSegment TrimEnd()
    {
        // Here i counts the trailing white-space characters, so for "ab  " it stops at 2 and
        // leaves length 2.
        int i = 0;
        for (; i < Length; i++)
        {
            if (!Char.IsWhiteSpace(this[Length - i - 1]))
                break;
        }

        return new StringSegment(Text, Offset, Length - i);
    }

    ///  <summary>
    /// Removes all leading and trailing white-space characters from the current string.
    /// </summary>
    public StringSegment Trim()
    {
        return TrimStart().TrimEnd();
    }

    ///  <summary>
    /// Determines whether instances A and B are the same
    /// </summary>
    public static bool operator ==(StringSegment first, StringSegment second)
    {
        return first.Equals(second);
    }

    ///  <summary>
    /// Determines whether instances A and B are not the same
    /// </summary>
    public static bool operator !=(StringSegment first, StringSegment second)
    {
        return !first.Equals(second);
    }

    ///  <summary>
    /// Implicit conversion from string
    /// </summary>
    public static implicit operator StringSegment(string text)
    {
        return new StringSegment(text);
    }

    ///  <summary>
    /// Retrieves a substring that starts at a character position which first match a given predicate and continues until an character position which first match a give predicate.
    /// </summary>
    public StringSegment ExtractRange(Predicate<char> startMatch, Predicate<char> endMatch)
    {
        // The end character is searched only after the start character, so the start position
        // itself is never tested against endMatch.
        int first = -1;
        int last = -1;
        for (int i = 0; i < Length; i++)
        {
            if (first != -1)
            {
                if (!endMatch(this[i]))
                    continue;
                last = i;
                break;
            }
            // first keeps the index of the first match, because once it is set the branch above
            // always continues or breaks.
            if (startMatch(this[i]))
                first = i;
        }

        // With no start match, or no end match after it, the result is Empty.
        if (first == -1 || last == -1)
            return Empty;

        // Both ends are inclusive; a start at 2 and an end at 5 give a slice of length 4.
        return Slice(first, last - first + 1);
    }
}
