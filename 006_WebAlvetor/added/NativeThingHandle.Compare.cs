using WebAlvetor.IG.Internal;

// Restored for the build: Compare(other, blobLimit), the wrapper of NThing_Compare (declared in this struct's NativeMethods,
// Compare/Compare64, and wrapped nowhere); written as the other wrappers here: the 32- or 64-bit library by
// Product.Uses32Bit. The native int is returned as is (PixMap.abot reads a nonzero result as equal, as the twin
// NAtom_Compare callers do); 030 NativeHandle2 names the third argument blobLimit.
partial struct NativeThingHandle
{
  public int Compare(NativeThingHandle other, int blobLimit) {
    return Product.Uses32Bit ? NativeMethods.Compare(handle, other.handle, blobLimit) : NativeMethods.Compare64(handle, other.handle, blobLimit);
  }
}
