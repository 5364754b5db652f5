using System;
using WebAlvetor.IG.Internal;

// Restored for the build: wrappers of the Exif entry points this struct declares and nothing wrapped, under the
// names ExifData (ImageGlue6/7/9) calls: Create() = NExifInfo_create on the engine's handle (the context every
// native constructor of this generation takes first; the image is handed over later through LoadInfo), owned
// through the registering constructor as Free expects, as IptcHandle.Create; GetPropString(id) =
// NExifInfo_get_PropString, the string reader beside GetPropInt.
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
