/*
 * Holds a four-part identifier and converts to and from EntryHeader. The explicit cast maps id,
 * offset, size and checksum onto kind, timestamp, low and high. The implicit cast passes those
 * four fields back to the EntryHeader constructor in the same order.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Auto layout lets the runtime reorder the fields, so the struct has no fixed byte layout for
/// interop.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct CompactId
{
    private ushort kind;
    private long timestamp;
    private uint low;
    private uint high;

    /// <summary>
    /// The high part defaults to zero.
    /// </summary>
    public CompactId(ushort kind, long timestamp, uint low) : this(kind, timestamp, low, 0u)
    {
    }

    public CompactId(ushort kind, long timestamp, uint low, uint high)
    {
        this.kind = kind;
        this.timestamp = timestamp;
        this.low = low;
        this.high = high;
    }

    public ushort GetKind()
    {
        return kind;
    }

    public long GetTimestamp()
    {
        return timestamp;
    }

    public uint GetLow()
    {
        return low;
    }

    public uint GetHigh()
    {
        return high;
    }

    public static explicit operator CompactId(EntryHeader header)
    {
        return new CompactId(header.GetId(), header.GetOffset(), header.GetSize(), header.GetChecksum());
    }

    public static implicit operator EntryHeader(CompactId id)
    {
        return new EntryHeader(id.kind, id.timestamp, id.low, id.high);
    }
}
