internal abstract partial class StreamBase
{
    public int ByteOffset() { return Position(); }
}
