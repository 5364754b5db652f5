using System;
using WebAlvetor.IG.Internal;

// Restored for the build: the string reader beside SetPropString (the IPTC record classes of ImageGlue6/7/9 read
// the record's text as GetPropString(id)): a wrapper of the declared, unwrapped NIptcItem_get_PropString, in the
// style of GetPropInt, on the entry whose DllImport names the branch's library.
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
