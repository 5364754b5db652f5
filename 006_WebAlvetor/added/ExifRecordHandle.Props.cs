// Restored for the build: the Exif record readers the ImageGlue6/7/9 record classes call. GetPropInt(id) is the
// declared GetPropertyInt (ImageGlue7's ExifRecord reads the record's int as GetPropInt); GetPropString /
// GetPropertyString(id) wrap the declared, unwrapped NExifRec_get_PropString (the string reader beside
// NExifRec_get_PropInt), in the style of GetPropertyInt.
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
