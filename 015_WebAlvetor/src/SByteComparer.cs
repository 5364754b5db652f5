/// <summary>
/// Comparer for sbyte whose comparison methods return the int difference a − b, which always lies
/// between -255 and 255, while ElementAt returns value + offset cast back to sbyte.
/// </summary>
internal sealed class SByteComparer : NumericComparer<sbyte>
{
    public SByteComparer ()
    {
    }
    public override int Compare (sbyte a, sbyte b)
    {
        return a - b;
    }
    public override int __n914ddacca58178b0375f7225 (sbyte a, sbyte b)
    {
        return a - b;
    }
    public override int CompareDescending (sbyte a, sbyte b)
    {
        return a - b;
    }
    public override sbyte ElementAt (sbyte value, int offset)
    {
        return (sbyte) (value + offset);
    }
}
