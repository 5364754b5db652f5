/*
 * Packs four header values into a value type that converts to and from EntryHeader, and defines an
 * operation node that pops two strings from an evaluator and pushes whether they are equal.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
struct CompactKey
{
    private ushort kind;
    private long ticks;
    private uint low;
    private uint high;

    /// <summary>
    /// The three-argument form sets high to 0; for example, new CompactKey(1, 500, 8) holds kind 1,
    /// ticks 500, low 8 and high 0.
    /// </summary>
    public CompactKey(ushort kind, long ticks, uint low) : this(kind, ticks, low, 0)
    {
    }

    public CompactKey(ushort kind, long ticks, uint low, uint high)
    {
        this.kind = kind;
        this.ticks = ticks;
        this.low = low;
        this.high = high;
    }

    public ushort GetKind()
    {
        return kind;
    }

    public long GetTicks()
    {
        return ticks;
    }

    public uint GetLow()
    {
        return low;
    }

    public uint GetHigh()
    {
        return high;
    }

    /// <summary>
    /// Maps id to kind, offset to ticks, size to low and checksum to high; the implicit reverse
    /// passes the fields back in that order.
    /// </summary>
    public static explicit operator CompactKey(EntryHeader header)
    {
        return new CompactKey(header.GetId(), header.GetOffset(), header.GetSize(), header.GetChecksum());
    }

    public static implicit operator EntryHeader(CompactKey key)
    {
        return new EntryHeader(key.kind, key.ticks, key.low, key.high);
    }
}

sealed class StringEqualityNode : Operation
{
    public StringEqualityNode()
    {
    }

    public override string ToString()
    {
        return ManifestStrings.ResolveString(-42059571);
    }

    public override OperatorKind Kind()
    {
        return OperatorKind.StringEquals;
    }

    public override Expression2 Accept(Evaluator2 evaluator)
    {
        string left, right;
        // A non-null result means the two strings could not be taken, so it goes through
        // NullToUndefined instead of pushing a result.
        Expression2 failure = evaluator.PopTwoStrings(out left, out right);
        if (failure != null)
        {
            return evaluator.NullToUndefined(failure);
        }
        // String == compares contents ordinally, so two separate instances both holding "ab" push
        // true.
        return evaluator.PushBool(left == right);
    }
}
