using WebAlvetor.IG.Internal;

partial struct NativeThingHandle
{
  public string InvokeMethod(int key, int index, int flags, string parameters) {
    ErrorThrower.Default();
    return Product.Uses32Bit ? NativeMethods.InvokeMethod(handle, key, index, flags, parameters) : NativeMethods.InvokeMethod64(handle, key, index, flags, parameters);
  }
  public string Evaluate(int key, int index, int flags, string parameters) { return InvokeMethod(key, index, flags, parameters); }
  public string QueryPropString(int key, int index, int flags, string parameters) { return InvokeMethod(key, index, flags, parameters); }

  public string Render(NativeCallback callback, nint context, RenderHandle render, int flags) {
    ErrorThrower.Default();
    return Product.Uses32Bit ? NativeMethods.EnumeratePageContent(handle, callback, context, render.GetHandle(), flags) : NativeMethods.EnumeratePageContent64(handle, callback, context, render.GetHandle(), flags);
  }

  public string RenderSave(string parameters, RenderOptionsHandle options) {
    ErrorThrower.Default();
    return Product.Uses32Bit ? NativeMethods.RenderSave(handle, parameters, options.GetHandle()) : NativeMethods.RenderSave64(handle, parameters, options.GetHandle());
  }
  public string RenderData(string parameters, RenderOptionsHandle options, out int length, out nint data, out RenderRef reference) {
    ErrorThrower.Default();
    nint release;
    string error = Product.Uses32Bit ? NativeMethods.RenderData(handle, parameters, options.GetHandle(), out length, out data, out release) : NativeMethods.RenderData64(handle, parameters, options.GetHandle(), out length, out data, out release);
    reference = new RenderRef(release);
    return error;
  }
  public string GetRenderBitmapInfo(RenderOptionsHandle options, out int format, out int width, out int height) {
    ErrorThrower.Default();
    return Product.Uses32Bit ? NativeMethods.GetRenderBitmapInfo(handle, options.GetHandle(), out format, out width, out height) : NativeMethods.GetRenderBitmapInfo64(handle, options.GetHandle(), out format, out width, out height);
  }
  public string RenderBitmap(string parameters, RenderOptionsHandle options, int format, int width, int height, int stride, nint bits) {
    ErrorThrower.Default();
    return Product.Uses32Bit ? NativeMethods.RenderBitmap(handle, parameters, options.GetHandle(), format, width, height, stride, bits) : NativeMethods.RenderBitmap64(handle, parameters, options.GetHandle(), format, width, height, stride, bits);
  }

  public RenderOptionsHandle RenderInit() {
    ErrorThrower.Default();
    return new RenderOptionsHandle(Product.Uses32Bit ? NativeMethods.RenderInit(handle) : NativeMethods.RenderInit64(handle));
  }

  public bool TryGetBounds(NativeRect rect) { return GetCropBox(rect.GetHandle()); }
}
