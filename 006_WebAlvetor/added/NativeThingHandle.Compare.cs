using WebAlvetor.IG.Internal;

// Compare, the wrapper of NThing_Compare.
partial struct NativeThingHandle
{
  public int Compare(NativeThingHandle other, int blobLimit) {
    return Product.Uses32Bit ? NativeMethods.Compare(handle, other.handle, blobLimit) : NativeMethods.Compare64(handle, other.handle, blobLimit);
  }
}
