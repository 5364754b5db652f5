using WebAlvetor.IG.Internal;

partial struct NativeThingHandle
{
  public string GetPropString(int key, int index) { return GetPropString(key, index, 0, 0).ToString(); }
}

// Apply / RunOperation(key, index, flags, text) = InvokeMethod on the page's handle.
partial struct NativeThingHandle
{
  public string Apply(int key, int index, int flags, string parameters) { return InvokeMethod(key, index, flags, parameters); }
  public string RunOperation(int key, int index, int flags, string parameters) { return InvokeMethod(key, index, flags, parameters); }
}

// GetString(key, index, flags, text) = InvokeMethod, the one (int, int, int, string) -> string member (see
// added/IndirectObject.Pointers.cs).
partial struct NativeThingHandle
{
  public string GetString(int key, int index, int flags, string parameters) { return InvokeMethod(key, index, flags, parameters); }
}

// CloneDetached() = NThing_Clone; Duplicate() takes a second counted reference to the same native object.
partial struct NativeThingHandle
{
  public NativeThingHandle CloneDetached() {
    ErrorThrower.Default();
    return new NativeThingHandle(Product.Uses32Bit ? NativeMethods.Clone(handle) : NativeMethods.Clone64(handle));
  }
  public NativeThingHandle Duplicate() { return new NativeThingHandle(handle); }
}
