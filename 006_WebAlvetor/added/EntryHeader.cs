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
