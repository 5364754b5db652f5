// RegexByteRangeLocator implements these interface members under other names: each forwards to
// the one member of the class with the same signature.
internal sealed partial class RegexByteRangeLocator
{
    global::OrderedChunk global::ByteRangeLocatorBase.ReadWithEncoding(byte[] data, System.Text.Encoding encoding) { return LocateByteRange(data, encoding); }
}
