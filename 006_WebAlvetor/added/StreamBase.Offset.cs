// Restored for the build: ByteOffset() = Position(), the one int member of the base. ShapeRenderer passes an image's
// original bytes on as `SetContent(((MemoryStream)stream).GetBuffer(), element.ByteOffset(), stream.Length)`:
// GetBuffer() is the whole record array, and ContentStreamSource opens its MemoryStream over that array starting at
// BufferOffset, which its Position() returns.
internal abstract partial class StreamBase
{
    public int ByteOffset() { return Position(); }
}
