// Restored for the build: missing from every copy; its members follow from the callers.
// ObjectFactory creates it for ObjectKind2.Catalog from a native handle; the code reads it from the
// object soup as an IndirectObject (`as Catalog`).
internal partial class Catalog : IndirectObject
{
    internal Catalog(NativeThingHandle handle, ObjectCollection collection) : base(handle, collection)
    {
    }
}
