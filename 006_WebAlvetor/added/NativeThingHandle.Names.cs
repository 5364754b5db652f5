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
