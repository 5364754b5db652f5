// Restored for the build: GetHandle() = the object's raw native pointer (NativeThingHandle.GetRawPointer; ChartAxisMapper
// keys a cache by nint from either an object's or an atom's handle); Properties = the object's handle, on which
// ActionResolver reads a string through GetString(key, index, flags, text), the (int, int, int, string) -> string call
// that is NThing_InvokeMethod (added/NativeThingHandle.PropString.cs).
// Reference (EntryComparer.AreEqual: two colour entries match when "every object has the same reference in the same
// order"): judgement, the native object's identity (GetHandle(); the factory makes a new wrapper for each fetch, so the
// wrappers themselves can differ for one object); alternative: ObjectId.
partial class IndirectObject
{
    internal nint Reference { get { return GetHandle(); } }

    internal nint GetHandle() { return Handle.GetRawPointer(); }
    internal NativeThingHandle Properties { get { return Handle; } }
}
