// Restored for the build: missing from every copy; its members follow from the callers.
// ObjectFactory creates it for ObjectKind2.Page from a native handle; the code reads it from the
// object soup as an IndirectObject (`as PageRef`).
internal partial class PageRef : IndirectObject
{
    internal PageRef(NativeThingHandle handle, ObjectCollection collection) : base(handle, collection)
    {
    }
}
