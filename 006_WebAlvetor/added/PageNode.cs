internal partial class PageNode : IndirectObject
{
    internal PageNode(NativeThingHandle handle, ObjectCollection collection) : base(handle, collection)
    {
    }
}
