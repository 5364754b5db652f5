// Restored for the build: the record header the code converts CompactKey, RecordPointer and CompactId into and back:
// all three twins hold (ushort, long, uint, uint), build it with `new EntryHeader(kind, offset/ticks/timestamp,
// low/tag, high/flags)` and read it back field for field as GetId(), GetOffset(), GetSize(), GetChecksum() (their
// comments: "The tag takes the header size and the flags take the checksum"). A value type with auto layout, as the
// three twins are. PackedBitWriter compares two records by these offsets and sizes; ValueListWriter writes GetId().
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal partial struct EntryHeader
{
    private ushort id;
    private long offset;
    private uint size;
    private uint checksum;

    public EntryHeader(ushort id, long offset, uint size, uint checksum)
    {
        this.id = id;
        this.offset = offset;
        this.size = size;
        this.checksum = checksum;
    }

    public ushort GetId()
    {
        return id;
    }

    public long GetOffset()
    {
        return offset;
    }

    public uint GetSize()
    {
        return size;
    }

    public uint GetChecksum()
    {
        return checksum;
    }
}
