// Restored for the build: members of IndirectObject under the names other code reads them by: abop = Handle (the
// object's one NativeThingHandle: RenderOperation/ImageCodec hand `page.abop` where a NativeThingHandle is taken,
// FlattenTransOperation calls NativeThingHandle's amkr on it); CreationType = the Kind field (the one ObjectKind2
// field, otherwise unused: ObjectFactory records the native type there, "CloneObject and GetCreationType depend on
// it", and the collection's GetCreationType reads it back); ObjectNumber = ObjectId (NameOrNumberTree tracks kids by
// their owning object's number).
partial class IndirectObject
{
    internal NativeThingHandle abop { get { return Handle; } }
    internal ObjectKind2 CreationType { get { return Kind; } set { Kind = value; } }
    public int ObjectNumber { get { return ObjectId; } }
}
