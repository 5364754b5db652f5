using System;
using WebAlvetor.IG.Internal;

internal partial struct NativeExifHandle
{
    public static NativeExifHandle Create()
    {
        return new NativeExifHandle(Product.Uses32Bit ? NativeExifHandle.NativeMethods.NExifInfoCreate32(NativeHandleHolder.GetHandle()) : NativeExifHandle.NativeMethods.NExifInfoCreate64(NativeHandleHolder.GetHandle()));
    }

    public string GetPropString(int id)
    {
        if (!Product.Uses32Bit)
        {
            return NativeExifHandle.NativeMethods.NExifGetPropString64(this.handle, id);
        }
        return NativeExifHandle.NativeMethods.NExifGetPropString32(this.handle, id);
    }
}
