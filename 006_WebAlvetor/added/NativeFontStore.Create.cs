using WebAlvetor.IG.Internal;

// Restored for the build: NativeFontStore.Create() (InstalledFont.FontHandle.GetNativeSet makes the session's store on
// first use and commits it on release) wraps the declared, unwrapped NFontStore_New(context, store): a new store on the
// holder's engine handle with no source store (as NativeHandle.Create and NativeRect.aahx make theirs), wrapped by the
// private constructor that takes the reference Commit releases. NFontStore_New is the 32-bit import, NFontStore_New2
// the 64-bit one (the names are cross-wired, as Commit's comment says).
partial struct NativeFontStore
{
    public static NativeFontStore Create()
    {
        return new NativeFontStore(Product.Uses32Bit ? NativeMethods.NFontStore_New(NativeHandleHolder.GetHandle(), System.IntPtr.Zero) : NativeMethods.NFontStore_New2(NativeHandleHolder.GetHandle(), System.IntPtr.Zero));
    }
}
