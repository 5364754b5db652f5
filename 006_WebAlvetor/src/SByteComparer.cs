/// <summary>
/// Returns the plain difference; two sbytes subtract into an int, so -128 - 127 = -255 cannot
/// overflow.
/// </summary>
internal sealed class SByteComparer : PrimitiveComparer<sbyte>
{
    public SByteComparer()
    {
    }

    public override int Compare(sbyte a, sbyte b)
    {
        return a - b;
    }

    public override int Difference(sbyte a, sbyte b)
    {
        return a - b;
    }

    public override int CompareValues(sbyte a, sbyte b)
    {
        return a - b;
    }

    public override sbyte Offset(sbyte a, int b)
    {
        // Wraps around when out of range: 120 + 10 gives -126.
        return (sbyte)(a + b);
    }
}
