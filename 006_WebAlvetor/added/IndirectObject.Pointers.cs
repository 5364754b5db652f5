partial class IndirectObject
{
    internal nint Reference { get { return GetHandle(); } }

    internal nint GetHandle() { return Handle.GetRawPointer(); }
    internal NativeThingHandle Properties { get { return Handle; } }
}
