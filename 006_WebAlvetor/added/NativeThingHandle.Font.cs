using WebAlvetor.IG.Internal;

// Restored for the build: GetFontHandle() (CharacterMapBase.LoadLigatureMap takes the font of a font entry as a
// FontHandle) = NThing_get_BaseFont, declared in NativeMethods and wrapped nowhere; its native font pointer wrapped as
// FontHandle's (nint) constructor takes it, each branch on its library's name.
internal partial struct NativeThingHandle
{
  public FontHandle GetFontHandle()
  {
    return new FontHandle(Product.Uses32Bit ? NativeMethods.GetBaseFont(handle) : NativeMethods.GetBaseFont64(handle));
  }
}
