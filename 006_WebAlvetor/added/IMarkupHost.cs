internal partial interface IMarkupHost
{
    bool TryWritePageHeader(uint a);
    object GetWriterObject();
}
