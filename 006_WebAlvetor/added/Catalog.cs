internal partial class Catalog : IndirectObject
{
    internal Catalog(NativeThingHandle handle, ObjectCollection collection) : base(handle, collection)
    {
    }
}
