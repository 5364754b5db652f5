using WebAlvetor.IG.Internal;

internal partial struct NativeHandle5
{
    public int AddStyledText(string text, int chainId)
    {
        ErrorThrower.Default();
        int length = text == null ? 0 : text.Length;
        return Product.Uses32Bit ? NativeMethods.AddHtml(handle, text, length, chainId) : NativeMethods.AddHtml64(handle, text, length, chainId);
    }
}
