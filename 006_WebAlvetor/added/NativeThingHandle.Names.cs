// Restored for the build: members of this struct under other generations' names, each the one member of the
// callers' signature: GetPointer = GetRawPointer (ArrayAtom collects the streams' native pointers); GetStringAttribute
// / GetName(key, callback) = GetInfo (NThing_GetInfo, the one (string, callback) -> string reader); amkd() = GetAtom()
// (FormatDescriptor reads the entry's atom flags through AtomHandle.alva); GetValue(key, index) = GetPropInt32;
// FromName / amjo(text) = Create(text) (NThing_NewFromString: the one static (string) -> NativeThingHandle).
partial struct NativeThingHandle
{
  internal nint GetPointer() { return GetRawPointer(); }
  public string GetStringAttribute(string key, NativeCallDispatcher.DispatchCallback callback) { return GetInfo(key, callback); }
  public string GetName(string key, NativeCallDispatcher.DispatchCallback callback) { return GetInfo(key, callback); }
  public AtomHandle amkd() { return GetAtom(); }
  public int GetValue(int key, int index) { return GetPropInt32(key, index); }
  public static NativeThingHandle FromName(string text) { return Create(text); }
  public static NativeThingHandle amjo(string text) { return Create(text); }
}
