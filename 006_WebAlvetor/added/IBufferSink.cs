internal partial interface IBufferSink
{
    void Flush();
    void Write(byte[] buffer, int offset, int count);
}
