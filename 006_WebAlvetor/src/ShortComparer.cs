/// <summary>
/// Compares and shifts short values; differences are computed in int and cannot overflow, while
/// Offset casts the int sum back to short.
/// </summary>
internal sealed class ShortComparer : PrimitiveComparer<short>
{
    public override int Difference(short x, short y)
    {
        return x - y;
    }

    public override int CompareValues(short x, short y)
    {
        return x - y;
    }

    public override short Offset(short value, int delta)
    {
        return (short)(value + delta);
    }

    public override int Compare(short x, short y)
    {
        return x - y;
    }
}
