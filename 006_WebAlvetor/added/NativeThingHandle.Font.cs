using WebAlvetor.IG.Internal;

internal partial struct NativeThingHandle
{
  public FontHandle GetFontHandle()
  {
    return new FontHandle(Product.Uses32Bit ? NativeMethods.GetBaseFont(handle) : NativeMethods.GetBaseFont64(handle));
  }
}
