// Restored for the build: missing from every copy; its members are those its implementers declare.
internal partial interface IMarkupHost
{
    bool TryWritePageHeader(uint a);
    object GetWriterObject();
}
