/// <summary>
/// A small value type holding a kind, offset, tag and flags, which converts to and from
/// EntryHeader. Auto layout lets the runtime order the fields, so the struct is not meant for
/// byte-exact interop.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct RecordPointer {
    private ushort kind;
    private long offset;
    private uint tag;
    private uint flags;
    /// <summary>
    /// Flags default to zero.
    /// </summary>
    public RecordPointer(ushort kind, long offset, uint tag) : this(kind, offset, tag, 0u) {
    }
    public RecordPointer(ushort kind, long offset, uint tag, uint flags) {
        this.kind = kind;
        this.offset = offset;
        this.tag = tag;
        this.flags = flags;
    }
    public ushort GetKind() {
        return kind;
    }
    public long GetOffset() {
        return offset;
    }
    public uint GetTag() {
        return tag;
    }
    public uint GetFlags() {
        return flags;
    }
    public static explicit operator RecordPointer(EntryHeader header) {
        // Header id maps to kind, offset to offset, size to tag and checksum to flags. The
        // implicit conversion below passes the same four values back in the same order.
        return new RecordPointer(header.GetId(), header.GetOffset(), header.GetSize(), header.GetChecksum());
    }
    public static implicit operator EntryHeader(RecordPointer pointer) {
        return new EntryHeader(pointer.kind, pointer.offset, pointer.tag, pointer.flags);
    }
}
