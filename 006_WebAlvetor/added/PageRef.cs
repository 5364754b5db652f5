internal partial class PageRef : IndirectObject
{
    internal PageRef(NativeThingHandle handle, ObjectCollection collection) : base(handle, collection)
    {
    }
}
