// The string getter TextStyleHandle's own GetTextValue calls, beside SetPropString.
internal partial struct TextStyleHandle
{
    private string GetPropString(int id, int index)
    {
        if (!WebAlvetor.IG.Internal.Product.Uses32Bit)
        {
            return TextStyleHandle.NativeMethods.NTextStyle_get_PropString_64(handle, id, index);
        }
        return TextStyleHandle.NativeMethods.NTextStyle_get_PropString(handle, id, index);
    }
}
