internal partial struct TextStyleHandle
{
    public static TextStyleHandle Create()
    {
        ErrorThrower.Default();
        return new TextStyleHandle(WebAlvetor.IG.Internal.Product.Uses32Bit
            ? TextStyleHandle.NativeMethods.NTextStyle_New(NativeHandleHolder.GetHandle())
            : TextStyleHandle.NativeMethods.NTextStyle_New_64(NativeHandleHolder.GetHandle()));
    }
}
