using WebAlvetor.IG.Internal;

// Restored for the build: the wrapper of the declared, unwrapped NDoc_AddHtml(doc, text, length, chainId) (its own
// comment: "chainId links this HTML block to an earlier one"), as the older NDoc.AddHtml(text, prevID) (030 ABCpdf8
// Internal/NDoc.cs). See added/Document2.Text.cs.
internal partial struct NativeHandle5
{
    public int AddStyledText(string text, int chainId)
    {
        ErrorThrower.Default();
        int length = text == null ? 0 : text.Length;
        return Product.Uses32Bit ? NativeMethods.AddHtml(handle, text, length, chainId) : NativeMethods.AddHtml64(handle, text, length, chainId);
    }
}
