using System;
using WebAlvetor.IG.Internal;

// The string reader beside SetPropString.
internal partial struct IptcItemHandle
{
    public string GetPropString(int id)
    {
        if (Product.Uses32Bit)
        {
            return NativeMethods.NIptcItem_get_PropString(NativeHandleHolder.GetHandle(), _ptr, id);
        }
        return NativeMethods.NIptcItem_get_PropString2(NativeHandleHolder.GetHandle(), _ptr, id);
    }
}
