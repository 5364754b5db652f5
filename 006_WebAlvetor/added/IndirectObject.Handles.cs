partial class IndirectObject
{
    internal NativeThingHandle NativeHandle { get { return Handle; } }
    internal NativeThingHandle NativeBridge { get { return Handle; } }
}

// GetValue(name): the reader of the object's info values that IndirectObject's own GetObject/GetText/GetOptionalString/
// GetDate and FontObject/DocumentMetadata call, beside SetValue(name, value) = Handle.SetInfo(name, value): the native
// GetInfo of the same key (no progress callback, as the code passes none to its other store reads).
partial class IndirectObject
{
    internal string GetValue(string name)
    {
        string value = Handle.GetInfo(name, null);
        System.GC.KeepAlive(this);
        return value;
    }
}
