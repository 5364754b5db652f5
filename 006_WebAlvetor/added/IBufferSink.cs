// Restored for the build: missing from every copy; its members are those its implementers declare.
internal partial interface IBufferSink
{
    void Flush();
    void Write(byte[] buffer, int offset, int count);
}
