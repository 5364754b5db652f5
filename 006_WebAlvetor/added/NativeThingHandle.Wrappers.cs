using WebAlvetor.IG.Internal;

partial struct NativeThingHandle
{
  /// <summary>
  /// Each box getter fills the native rect in place and reports whether the page has that box.
  /// </summary>
  public bool GetMediaBox(nint rect) {
    return Product.Uses32Bit ? NativeMethods.GetMediaBox(handle, rect) : NativeMethods.GetMediaBox64(handle, rect);
  }
  public bool GetCropBox(nint rect) {
    return Product.Uses32Bit ? NativeMethods.GetCropBox(handle, rect) : NativeMethods.GetCropBox64(handle, rect);
  }
  public bool GetTrimBox(nint rect) {
    return Product.Uses32Bit ? NativeMethods.GetTrimBox(handle, rect) : NativeMethods.GetTrimBox64(handle, rect);
  }
  public bool GetArtBox(nint rect) {
    return Product.Uses32Bit ? NativeMethods.GetArtBox(handle, rect) : NativeMethods.GetArtBox64(handle, rect);
  }
  public bool GetBleedBox(nint rect) {
    return Product.Uses32Bit ? NativeMethods.GetBleedBox(handle, rect) : NativeMethods.GetBleedBox64(handle, rect);
  }
  public double GetUserUnit() {
    return Product.Uses32Bit ? NativeMethods.GetUserUnit(handle) : NativeMethods.GetUserUnit64(handle);
  }
  public int GetPropInt32(int key, int index) {
    return Product.Uses32Bit ? NativeMethods.GetPropInt32(handle, key, index) : NativeMethods.GetPropInt32_64(handle, key, index);
  }
  public static NativeThingHandle Create(string text) {
    ErrorThrower.Default();
    return new NativeThingHandle(Product.Uses32Bit ? NativeMethods.NewFromString(NativeHandleHolder.GetHandle(), text) : NativeMethods.NewFromString64(NativeHandleHolder.GetHandle(), text));
  }
  public static NativeThingHandle FromKind(ObjectKind2 kind) {
    ErrorThrower.Default();
    return new NativeThingHandle(Product.Uses32Bit ? NativeMethods.NewFromTypeCode(NativeHandleHolder.GetHandle(), (int)kind) : NativeMethods.NewFromTypeCode64(NativeHandleHolder.GetHandle(), (int)kind));
  }
  public int CopyFrom(NativeThingHandle other) {
    ErrorThrower.Default();
    return Product.Uses32Bit ? NativeMethods.CopyData(other.handle, handle) : NativeMethods.CopyData64(other.handle, handle);
  }
  public AtomHandle GetAtom() {
    return new AtomHandle(Product.Uses32Bit ? NativeMethods.GetAtom(handle) : NativeMethods.GetAtom64(handle));
  }
  public string GetInfo(string key, NativeCallDispatcher.DispatchCallback callback) {
    ErrorThrower.Default();
    return Product.Uses32Bit ? NativeMethods.GetInfo(handle, key, callback) : NativeMethods.GetInfo64(handle, key, callback);
  }
}

