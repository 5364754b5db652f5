// Restored for the build: the object's native handle (field Handle, a NativeThingHandle) under the two names other
// code reads it by: NativeHandle (ObjectCollection hands `value.NativeHandle` to the store where a NativeThingHandle
// is taken) and NativeBridge (the IndirectObject subclasses Annotation2, Bookmark, FormXObject, LayerInfo2/TextLayer,
// FormField3 call NativeBridge.SetPropInt32/SetPropBool/SetPropString/GetPropInt32(key, index, …), NativeThingHandle's
// property accessors, on their own object).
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
