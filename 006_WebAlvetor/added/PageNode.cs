// Restored for the build: missing from every copy; its members follow from the callers.
// ObjectFactory creates it for ObjectKind2.Pages from a native handle; the code reads it from the
// object soup as an IndirectObject (`as PageNode`).
internal partial class PageNode : IndirectObject
{
    internal PageNode(NativeThingHandle handle, ObjectCollection collection) : base(handle, collection)
    {
    }
}
