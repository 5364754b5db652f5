// Restored for the build: FontDescriptor.GetOrCreateState makes a fresh text style with TextStyleHandle.qkw() when
// its current one is unset; the struct declares NTextStyle_New(source) (32/64-bit pair) and wraps it nowhere. Written
// as the other native handles' factories are (NativeHandle5.alxq: ErrorThrower.Default(), then New on the library's
// holder handle by Product.Uses32Bit), returned through the owning constructor (a holder reference, released by Commit).
internal partial struct TextStyleHandle
{
    public static TextStyleHandle qkw()
    {
        ErrorThrower.Default();
        return new TextStyleHandle(WebAlvetor.IG.Internal.Product.Uses32Bit
            ? TextStyleHandle.NativeMethods.NTextStyle_New(NativeHandleHolder.GetHandle())
            : TextStyleHandle.NativeMethods.NTextStyle_New_64(NativeHandleHolder.GetHandle()));
    }
}
