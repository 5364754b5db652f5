partial class IndirectObject
{
    internal NativeThingHandle abop { get { return Handle; } }
    internal ObjectKind2 CreationType { get { return Kind; } set { Kind = value; } }
    public int ObjectNumber { get { return ObjectId; } }
}
