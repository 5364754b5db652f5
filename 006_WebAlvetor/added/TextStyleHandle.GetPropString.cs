// Restored for the build: the string getter TextStyleHandle's own GetTextValue calls (`GetPropString(key, 0)`),
// beside SetPropString. It wraps NTextStyle_get_PropString, declared in NativeMethods and wrapped nowhere (same
// parameter list), as the other getters (GetPropInt32, GetPropDouble) wrap theirs.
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
