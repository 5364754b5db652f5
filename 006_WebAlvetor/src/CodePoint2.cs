/// <summary>
/// Wraps a System.Text.Rune as a comparable, equatable Unicode scalar value. Every constructor
/// leaves validation to Rune, so surrogate halves and values above 0x10FFFF throw. Static helpers
/// test raw ints for scalar validity and for membership in the Basic Multilingual Plane without
/// constructing a value.
/// </summary>
internal struct CodePoint2 : System.IComparable<CodePoint2>, System.IEquatable<CodePoint2>
{
    private readonly System.Text.Rune rune;

    public CodePoint2(char ch)
    {
        rune = new System.Text.Rune(ch);
    }

    /// <summary>
    /// Creates a <see cref="Rune"/> from the provided Unicode scalar value.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Thrown when <paramref name="value"/> does not represent a Unicode scalar value.
    /// </exception>
    public CodePoint2(int value)
    {
        rune = new System.Text.Rune(value);
    }

    /// <summary>
    /// Creates a <see cref="Rune"/> from the provided Unicode scalar value.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Thrown when <paramref name="value"/> does not represent a Unicode scalar value.
    /// </exception>
    public CodePoint2(uint value)
    {
        rune = new System.Text.Rune(value);
    }

    /// <summary>
    /// The two chars must form a valid high/low surrogate pair, or Rune throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public CodePoint2(char highSurrogate, char lowSurrogate)
    {
        rune = new System.Text.Rune(highSurrogate, lowSurrogate);
    }

    public CodePoint2(System.Text.Rune value)
    {
        rune = value;
    }

    public int GetCodePoint()
        => rune.Value;

    /// <summary>
    /// Scalars up to 0xFFFF give a one-char string; larger ones, such as 0x10000, give a surrogate
    /// pair of two chars.
    /// </summary>
    public override string ToString()
        => char.ConvertFromUtf32(rune.Value);

    public override bool Equals(object a)
    {
        if (a is CodePoint2 c)
        {
            return rune.Equals(c.rune);
        }
        else
        {
            return false;
        }
    }

    public int CompareTo(CodePoint2 a)
        => rune.CompareTo(a.rune);

    public bool Equals(CodePoint2 a)
        => rune.Equals(a.rune);

    public static bool operator ==(CodePoint2 a, CodePoint2 b)
        => a.Equals(b);

    public static bool operator !=(CodePoint2 a, CodePoint2 b)
        => !a.Equals(b);

    /// <summary>
    /// Scalar values are never negative, so these unsigned comparisons order values the same way
    /// CompareTo does.
    /// </summary>
    public static bool operator <(CodePoint2 a, CodePoint2 b)
        => (uint)a.rune.Value < (uint)b.rune.Value;

    public static bool operator <=(CodePoint2 a, CodePoint2 b)

        => (uint)a.rune.Value <= (uint)b.rune.Value;

    public static bool operator >(CodePoint2 a, CodePoint2 b)
        => (uint)a.rune.Value > (uint)b.rune.Value;

    public static bool operator >=(CodePoint2 a, CodePoint2 b)
        => (uint)a.rune.Value >= (uint)b.rune.Value;

    /// <summary>
    /// Accepts 0 to 0xD7FF and 0xE000 to 0x10FFFF; the unsigned cast pushes negative input past
    /// 0x10FFFF, so both -1 and 0xD800 return false.
    /// </summary>
    public static bool IsValidCodePoint(int a)
        => (uint)a <= 0xD7FF || ((0xDFFFU < (uint)a) && ((uint)a <= 0x10FFFF));

    public static bool IsBmp(int a)
    {
        return (uint)a <= 0xFFFF;
    }

    public static bool IsBmp(CodePoint2 a)
        => (uint)a.rune.Value <= 0xFFFF;

    /// <summary>
    /// Out-of-range input yields '\0' and false; for example 0x10000 returns false, while 0x41
    /// returns true with the char of that value.
    /// </summary>
    public static bool TryGetBmpChar(int a, out char b)
    {
        int c;
        if ((uint)a > char.MaxValue)
        {
            c = 0;
        }
        else
        {
            c = (ushort)a;
        }
        b = (char)c;
        return (uint)a <= 0xFFFF;
    }

    public static bool TryGetBmpChar(CodePoint2 a, out char b)
        => CodePoint2.TryGetBmpChar(a.rune.Value, out b);
}
