/// <summary>
/// All three comparisons subtract after widening to int, so results stay within -65535 to 65535;
/// Offset adds an int and casts back to ushort.
/// </summary>
internal sealed class UShortComparer : PrimitiveComparer<ushort>
{
    public override int Compare(ushort a, ushort b)
    {
        return a - b;
    }

    public override int Difference(ushort a, ushort b)
    {
        return a - b;
    }

    public override int CompareValues(ushort a, ushort b)
    {
        return a - b;
    }

    public override ushort Offset(ushort a, int b)
    {
        return (ushort)(a + b);
    }
}
