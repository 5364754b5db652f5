using WebAlvetor.IG.Internal;

partial struct StreamConverter
{
    public static StreamConverter Create(int format, int offset, int mode, string options)
    {
        return new StreamConverter(Product.Uses32Bit ? NativeMethods.NewStreamConvertX86(NativeHandleHolder.GetHandle(), format, offset, mode, options) : NativeMethods.NewStreamConvertX64(NativeHandleHolder.GetHandle(), format, offset, mode, options));
    }
}
