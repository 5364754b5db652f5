/// <summary>
/// Creates scalar values and ranges of scalar values from characters and code points.
/// </summary>
internal sealed class CharRangeFactory : RangeFactoryBase<ScalarSource, RangePair<ScalarSource, ScalarSource>>
{
    public CharRangeFactory()
    {
    }

    /// <summary>
    /// Wraps one UTF-16 char as a ScalarSource; the int and two-char overloads below build the same
    /// type from a code point or from a char pair.
    /// </summary>
    public override ScalarSource Create(char a)
    {
        return new ScalarSource(a);
    }

    /// <summary>
    /// Both queries delegate to static helpers on ScalarSource, so the rules for what counts as a
    /// single char live there, not in the factory.
    /// </summary>
    public override bool IsSingleChar(ScalarSource a)
    {
        return ScalarSource.IsSingleChar(a);
    }

    public override bool TryGetChar(ScalarSource a, out char b)
    {
        return ScalarSource.TryGetChar(a, out b);
    }

    public override ScalarSource Create(int a)
    {
        return new ScalarSource(a);
    }

    public override ScalarSource Create(char a, char b)
    {
        return new ScalarSource(a, b);
    }

    public override int GetCodePoint(ScalarSource a)
    {
        return a.ToCodePoint();
    }

    public override RangePair<ScalarSource, ScalarSource> CreateRange(ScalarSource a, ScalarSource b)
    {
        // Endpoints are passed by readonly reference and are neither compared nor reordered, so a
        // start beyond the end is kept as given.
        return new RangePair<ScalarSource, ScalarSource>(in a, in b);
    }

    public override RangePair<ScalarSource, ScalarSource> CreateRange(char a, char b)
    {
        // Locals are needed because an argument passed with the in modifier must be a variable.
        ScalarSource start = new ScalarSource(a);
        ScalarSource end = new ScalarSource(b);
        return new RangePair<ScalarSource, ScalarSource>(in start, in end);
    }

    public override RangePair<ScalarSource, ScalarSource> CreateRange(int a, int b)
    {
        // Same as the char overload, but each endpoint comes from an int code point.
        ScalarSource start = new ScalarSource(a);
        ScalarSource end = new ScalarSource(b);
        return new RangePair<ScalarSource, ScalarSource>(in start, in end);
    }
}
