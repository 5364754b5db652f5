// The Exif record readers the ImageGlue6/7/9 record classes call.
internal partial struct ExifRecordHandle {
    public int GetPropInt(int a) {
        return GetPropertyInt(a);
    }
    public string GetPropString(int a) {
        if(!WebAlvetor.IG.Internal.Product.Uses32Bit)return NativeMethods.GetPropStringX64(NativeHandleHolder.GetHandle(),handle,a);
        return NativeMethods.GetPropStringX86(NativeHandleHolder.GetHandle(),handle,a);
    }
    public string GetPropertyString(int a) {
        return GetPropString(a);
    }
}
