using WebAlvetor.IG.Internal;

partial struct NativeFontStore
{
    public static NativeFontStore Create()
    {
        return new NativeFontStore(Product.Uses32Bit ? NativeMethods.NFontStore_New(NativeHandleHolder.GetHandle(), System.IntPtr.Zero) : NativeMethods.NFontStore_New2(NativeHandleHolder.GetHandle(), System.IntPtr.Zero));
    }
}
