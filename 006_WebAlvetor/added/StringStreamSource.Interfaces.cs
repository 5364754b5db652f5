// StringStreamSource implements these interface members under other names: each forwards to
// the one member of the class with the same signature.
internal partial class StringStreamSource
{
    global::OrderedChunk global::ByteRangeLocatorBase.ReadWithEncoding(byte[] data, System.Text.Encoding encoding) { return Encode(data, encoding); }
}
