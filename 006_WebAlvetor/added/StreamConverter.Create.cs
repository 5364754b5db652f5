using WebAlvetor.IG.Internal;

// Restored for the build: StreamConverter.Create(format, offset, mode, options), called by DeferredText's encoder/
// decoder and ZlibOutputStream, wraps the declared, otherwise unwrapped NDoc_NewStreamConvert(library, format, offset,
// mode, options) (the same parameter list after the library) on the holder's engine handle, as NativeFontStore.Create
// makes its object; the private constructor takes the library reference Commit releases.
partial struct StreamConverter
{
    public static StreamConverter Create(int format, int offset, int mode, string options)
    {
        return new StreamConverter(Product.Uses32Bit ? NativeMethods.NewStreamConvertX86(NativeHandleHolder.GetHandle(), format, offset, mode, options) : NativeMethods.NewStreamConvertX64(NativeHandleHolder.GetHandle(), format, offset, mode, options));
    }
}
