/*
 * Wraps one native image object, held as a pointer-sized handle, and forwards each operation to
 * the export of the same name in one of two native libraries. The library is chosen on each call
 * by WebAlvetor.IG.Internal.Product.Uses32Bit. Every wrapper passes Address as the first argument,
 * and other ImageOptions, ColorHandle and FormatOptions values contribute only their raw handles.
 * Results and status text come back through out parameters, with status strings marshaled from
 * BSTRs. Many wrappers call ProductGuard.RunAtomically before the native call, while the plain
 * getters and a few setters skip it. Advance deletes the native object and removes the address
 * from AtomHandles, but the pointer stays in every copy of the struct.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

/// <summary>
/// LayoutKind.Auto lets the runtime arrange fields as it chooses. A type with automatic layout
/// cannot be marshaled to native code by value, which is why every import takes the IntPtr rather
/// than the struct itself.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[System.Security.SecuritySafeCriticalAttribute()]
internal struct ImageOptions : IAtomBase,
        IAtomHandle,
        System.IEquatable<ImageOptions> {
    
    /// <summary>
    /// This is the native object pointer passed as p0 to every import, and it is IntPtr.Zero in
    /// default(ImageOptions). It is 4 bytes wide in a 32-bit process and 8 bytes in a 64-bit one,
    /// which matches the library that Uses32Bit selects.
    /// </summary>
    private System.IntPtr Address;
    
    /// <summary>
    /// Stores the pointer and then registers it with AtomHandles.ReAllocateHandle. Advance later
    /// passes the same address to AtomHandles.EvictHandle.
    /// </summary>
    private ImageOptions(System.IntPtr address) {
        this.Address = address;
        AtomHandles.ReAllocateHandle(this.Address);
    }
    
    /// <summary>
    /// The bool is never read and only tells this overload apart from the private one. This
    /// overload stores the pointer without calling AtomHandles.ReAllocateHandle, and it is the kind
    /// of call GetSelection and GetBoundingBox make on FormatOptions.
    /// </summary>
    internal ImageOptions(bool dummy, System.IntPtr address) {
        this.Address = address;
    }
    
    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    public bool IsValid() {
        return ((this.Address == System.IntPtr.Zero));
    }
    
    /// <summary>
    /// Hands the raw pointer to code in the same assembly so it can be passed to other native
    /// calls. It is the same value the equality members compare.
    /// </summary>
    internal System.IntPtr GetHandle() {
        return Address;
    }
    
    /// <summary>
    /// Returns false for null or for any boxed value of another type, because the is test fails
    /// first. A boxed ImageOptions is unboxed and compared by address through ==, so a boxed copy
    /// of a value holding 4096 equals the unboxed original.
    /// </summary>
    public override bool Equals(object o) {
        return ((o is ImageOptions) 
                    && (this == ((ImageOptions)(o))));
    }
    
    /// <summary>
    /// Hashes only Address, in step with ==, so two equal values always produce the same hash.
    /// IntPtr.GetHashCode already returns an int, so the cast changes nothing.
    /// </summary>
    public override int GetHashCode() {
        return ((int)(this.Address.GetHashCode()));
    }
    
    /// <summary>
    /// Compares pointer values, not image contents. Two handles to separate native images with
    /// identical pixels are unequal, while two default values are equal because both hold
    /// IntPtr.Zero.
    /// </summary>
    public static bool operator ==(ImageOptions a, ImageOptions b) {
        return (((System.IntPtr)(a.Address)) == ((System.IntPtr)(b.Address)));
    }
    
    /// <summary>
    /// This is the exact negation of ==, so for any pair exactly one of the two operators returns
    /// true.
    /// </summary>
    public static bool operator !=(ImageOptions a, ImageOptions b) {
        return (((System.IntPtr)(a.Address)) != ((System.IntPtr)(b.Address)));
    }
    
    /// <summary>
    /// Delegates to == so that typed and boxed equality agree. Collections that use
    /// IEquatable&lt;T&gt;, such as Dictionary, call this overload and avoid boxing.
    /// </summary>
    public bool Equals(ImageOptions _pValue) {
        return ((ImageOptions)(this) == (_pValue));
    }
    
    /// <summary>
    /// Frees the native object through the delete export of the library that matches Uses32Bit,
    /// then unregisters the address. Address is not reset, so after this call this value and every
    /// copy still carry the old pointer and still compare equal to it. Like the getters, this
    /// method does not call ProductGuard.RunAtomically.
    /// </summary>
    public void Advance() {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            // Takes only the image pointer, and nothing comes back to the caller, neither a status
            // string nor a return value.
            ImageOptions.NativeMethods.NImage_Delete(this.Address);
        }
        else {
            ImageOptions.NativeMethods.NImage_Delete2(this.Address);
        }
        // Runs after the native delete, so if that call throws, for example DllNotFoundException
        // when the library cannot be loaded, this line is never reached and the address stays
        // registered with AtomHandles.
        AtomHandles.EvictHandle(this.Address);
    }
    
    /// <summary>
    /// Makes two guard calls in a fixed order, the path check and then RunAtomically, before
    /// anything crosses to native code. If CheckPath throws, the atomic guard and the native call
    /// never run. The native side receives the path as a UTF-16 string and reports back through
    /// _pStatus.
    /// </summary>
    public void SetFile(string _pFileName, out string _pStatus) {
        // The ref parameter means any rewrite by CheckPath lands in the local _pFileName, and that
        // rewritten value is what reaches native code. The caller's own variable is unaffected
        // because SetFile received the string reference by value.
        FileAccessGuard.CheckPath(ref _pFileName);
        // Called once before the bitness branch, so the guard applies whichever library handles
        // the call.
        ProductGuard.RunAtomically();
        // Uses32Bit is read on every call and not cached in the struct. Both branches call the
        // same native entry point in different libraries, and the import whose name ends in 2 is
        // the 64-bit one.
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_SetFile(this.Address, _pFileName, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_SetFile2(this.Address, _pFileName, out _pStatus);
        }
    }
    
    /// <summary>
    /// Pins _pData and passes a pointer to its first element for the length of the call. _lSize
    /// travels as a separate int, so the native side sees the count given here and not the array's
    /// Length. For example, a 1024-byte buffer holding 700 bytes of image data is passed with
    /// _lSize 700.
    /// </summary>
    public void SetData(byte[] _pData, int _lSize, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_SetData(this.Address, _pData, _lSize, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_SetData2(this.Address, _pData, _lSize, out _pStatus);
        }
    }
    
    /// <summary>
    /// _pData is passed by reference, so native code can write a new pointer value back into the
    /// caller's variable. _iFormat and _lSize are 64-bit in both process sizes, and _bCopy crosses
    /// as a 4-byte BOOL. This wrapper neither copies nor frees the memory _pData points to.
    /// </summary>
    public void SetDataAdopt(ref System.IntPtr _pData, long _iFormat, long _lSize, bool _bCopy, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_SetDataAdopt(this.Address, ref _pData, _iFormat, _lSize, _bCopy, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_SetDataAdopt2(this.Address, ref _pData, _iFormat, _lSize, _bCopy, out _pStatus);
        }
    }
    
    /// <summary>
    /// _pMask arrives as a copy of the struct, and only its Address crosses to native code. No
    /// AtomHandles call is made for it, and passing default(ImageOptions) sends IntPtr.Zero as the
    /// mask pointer.
    /// </summary>
    public void SetMask(ImageOptions _pMask, bool _bOverwrite, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            // The mask pointer is the second argument and the overwrite flag the third, in the
            // same order as the wrapper's parameters.
            ImageOptions.NativeMethods.NImage_SetMask(this.Address, _pMask.Address, _bOverwrite, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_SetMask2(this.Address, _pMask.Address, _bOverwrite, out _pStatus);
        }
    }
    
    /// <summary>
    /// Works like SetMask: the second image contributes only its Address, and the channel index
    /// _iChannel is forwarded as given, with no bounds check on this side.
    /// </summary>
    public void SetChannel(ImageOptions _pChannel, int _iChannel, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_SetChannel(this.Address, _pChannel.Address, _iChannel, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_SetChannel2(this.Address, _pChannel.Address, _iChannel, out _pStatus);
        }
    }
    
    /// <summary>
    /// Passing by ref gives native code the address of the matrix instead of a copy of the struct.
    /// The import marks that parameter [In], so the marshaler moves the data toward native code
    /// only.
    /// </summary>
    public void TransformColors(ref ColorMatrix _sCTable, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_TransformColors(this.Address, ref _sCTable, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_TransformColors2(this.Address, ref _sCTable, out _pStatus);
        }
    }
    
    /// <summary>
    /// Width and height pass through unchanged and in that order, so Resize(800, 600, out s) sends
    /// p1 = 800 and p2 = 600. Nothing here checks their range, so zero or negative values reach
    /// native code as they are.
    /// </summary>
    public void Resize(int _lWidth, int _lHeight, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_Resize(this.Address, _lWidth, _lHeight, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_Resize2(this.Address, _lWidth, _lHeight, out _pStatus);
        }
    }
    
    /// <summary>
    /// Carries only the image pointer. The wrapper does not examine _pStatus, so callers read the
    /// status text themselves.
    /// </summary>
    public void Invert(out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_Invert(this.Address, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_Invert2(this.Address, out _pStatus);
        }
    }
    
    /// <summary>
    /// The settings text goes as a UTF-16 pointer, or as a null pointer when _pSettings is null.
    /// The quality goes as a 32-bit int and the highlight flag as a 4-byte BOOL.
    /// </summary>
    public void ReduceColors(string _pSettings, int _iQuality, bool _bPreserveHighlights, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_ReduceColors(this.Address, _pSettings, _iQuality, _bPreserveHighlights, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_ReduceColors2(this.Address, _pSettings, _iQuality, _bPreserveHighlights, out _pStatus);
        }
    }
    
    /// <summary>
    /// Returns nothing in managed code, and _sColor contributes only its handle, so any output has
    /// to come back through the native object behind that handle or through _pStatus. The
    /// coordinates pass unchanged, so (10, 20) sends p2 = 10 and p3 = 20.
    /// </summary>
    public void GetColor(ColorHandle _sColor, int _lX, int _lY, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_GetColor(this.Address, _sColor.GetHandle(), _lX, _lY, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_GetColor2(this.Address, _sColor.GetHandle(), _lX, _lY, out _pStatus);
        }
    }
    
    /// <summary>
    /// Reduces both ColorHandle arguments to their handles with GetHandle before the call. _tMode,
    /// _dTolerance and _pAlphaRange are forwarded unchanged, with the tolerance as a 64-bit double
    /// and the alpha range as UTF-16 text.
    /// </summary>
    public void Select(int _tMode, ColorHandle _sColor, double _dTolerance, string _pAlphaRange, ColorHandle _sRange, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_Select(this.Address, _tMode, _sColor.GetHandle(), _dTolerance, _pAlphaRange, _sRange.GetHandle(), out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_Select2(this.Address, _tMode, _sColor.GetHandle(), _dTolerance, _pAlphaRange, _sRange.GetHandle(), out _pStatus);
        }
    }
    
    /// <summary>
    /// The native side fills in a pointer and a count. The marshaler copies only those two values,
    /// so the memory at _pItems is neither copied nor freed here, and the caller reads it through
    /// that pointer using _piCount.
    /// </summary>
    public void GetPaletteData(out System.IntPtr _pItems, out int _piCount, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_GetPaletteData(this.Address, out _pItems, out _piCount, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_GetPaletteData2(this.Address, out _pItems, out _piCount, out _pStatus);
        }
    }
    
    /// <summary>
    /// Identifies the rectangle object by its FormatOptions handle. Apart from _pStatus, nothing
    /// comes back as a managed value.
    /// </summary>
    public void GetVisibleRect(FormatOptions _sRect, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_GetVisibleRect(this.Address, _sRect.GetHandle(), out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_GetVisibleRect2(this.Address, _sRect.GetHandle(), out _pStatus);
        }
    }
    
    /// <summary>
    /// Reads the value straight from native code, without RunAtomically and without a status
    /// string. The returned int is all the caller gets.
    /// </summary>
    public int GetDepth() {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            return (int)(ImageOptions.NativeMethods.NImage_GetDepth(this.Address));
        }
        else {
            return (int)(ImageOptions.NativeMethods.NImage_GetDepth2(this.Address));
        }
    }
    
    /// <summary>
    /// The device-context handle arrives as a raw IntPtr in _pHDC, and this struct keeps no copy of
    /// it. ReleaseHdc takes a handle back together with the same image address.
    /// </summary>
    public void GetHdc(out System.IntPtr _pHDC, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_GetHDC(this.Address, out _pHDC, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_GetHDC2(this.Address, out _pHDC, out _pStatus);
        }
    }
    
    /// <summary>
    /// Forwards _hDC unchanged. The wrapper keeps no record of the handles GetHdc has produced, so
    /// matching them up is left to the caller.
    /// </summary>
    public void ReleaseHdc(System.IntPtr _hDC, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_ReleaseHDC(this.Address, _hDC, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_ReleaseHDC2(this.Address, _hDC, out _pStatus);
        }
    }
    
    /// <summary>
    /// Forwards _pBitmap as an opaque native pointer. The wrapper neither reads it nor takes
    /// ownership of it.
    /// </summary>
    public void SetBitmap(System.IntPtr _pBitmap, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_SetBitmap(this.Address, _pBitmap, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_SetBitmap2(this.Address, _pBitmap, out _pStatus);
        }
    }
    
    /// <summary>
    /// Returns a pointer to native memory in _pData and its size in _piSize. This struct stores
    /// neither value, so the caller keeps them until it calls UnlockRawData, which takes only the
    /// image address.
    /// </summary>
    public void LockRawData(out System.IntPtr _pData, out int _piSize, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_LockRawData(this.Address, out _pData, out _piSize, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_LockRawData2(this.Address, out _pData, out _piSize, out _pStatus);
        }
    }
    
    /// <summary>
    /// Unlike LockRawData, this method has no status output and does not call RunAtomically.
    /// </summary>
    public void UnlockRawData() {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_UnlockRawData(this.Address);
        }
        else {
            ImageOptions.NativeMethods.NImage_UnlockRawData2(this.Address);
        }
    }
    
    /// <summary>
    /// Passes the flag as a raw 32-bit int, with no status output and no RunAtomically call.
    /// </summary>
    public void SetLoadFlag(int _iFlag) {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_SetLoadFlag(this.Address, _iFlag);
        }
        else {
            ImageOptions.NativeMethods.NImage_SetLoadFlag2(this.Address, _iFlag);
        }
    }
    
    /// <summary>
    /// Calls RunAtomically but, unlike most guarded setters here, has no status output. The
    /// extension string crosses as UTF-16, or as a null pointer when it is null.
    /// </summary>
    public void SetFileExtension(string _pFileExtension) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_SetFileExtension(this.Address, _pFileExtension);
        }
        else {
            ImageOptions.NativeMethods.NImage_SetFileExtension2(this.Address, _pFileExtension);
        }
    }
    
    /// <summary>
    /// Forwards _ns as a plain 32-bit int, with no guard call and no status output.
    /// </summary>
    public void SetImageGlueNamespace(int _ns) {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_SetImageGlueNamespace(this.Address, _ns);
        }
        else {
            ImageOptions.NativeMethods.NImage_SetImageGlueNamespace2(this.Address, _ns);
        }
    }
    
    /// <summary>
    /// Returns the native double as it is. Like the other plain getters, it skips RunAtomically.
    /// </summary>
    public double GetDuration() {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            return (double)(ImageOptions.NativeMethods.NImage_get_Duration(this.Address));
        }
        else {
            return (double)(ImageOptions.NativeMethods.NImage_get_Duration2(this.Address));
        }
    }
    
    /// <summary>
    /// Reads the time through the get_Time export. SetTime writes it through set_Time and, unlike
    /// this method, calls RunAtomically first.
    /// </summary>
    public double GetTime() {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            return (double)(ImageOptions.NativeMethods.NImage_get_Time(this.Address));
        }
        else {
            return (double)(ImageOptions.NativeMethods.NImage_get_Time2(this.Address));
        }
    }
    
    /// <summary>
    /// Sends _dTime as a 64-bit double and reports through _pStatus. The guard call runs before the
    /// bitness branch, as it does in the other setters.
    /// </summary>
    public void SetTime(double _dTime, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_set_Time(this.Address, _dTime, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_set_Time2(this.Address, _dTime, out _pStatus);
        }
    }
    
    /// <summary>
    /// The import declares a bool return without MarshalAs, so the marshaler reads a 4-byte BOOL
    /// and any nonzero value becomes true, whether it is 1 or 255.
    /// </summary>
    public bool GetAutoRotate() {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            return (bool)(ImageOptions.NativeMethods.NImage_get_AutoRotate(this.Address));
        }
        else {
            return (bool)(ImageOptions.NativeMethods.NImage_get_AutoRotate2(this.Address));
        }
    }
    
    /// <summary>
    /// _bAutoRotate crosses as a 4-byte BOOL, with true sent as 1 and false as 0.
    /// </summary>
    public void SetAutoRotate(bool _bAutoRotate, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_set_AutoRotate(this.Address, _bAutoRotate, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_set_AutoRotate2(this.Address, _bAutoRotate, out _pStatus);
        }
    }
    
    /// <summary>
    /// Returns the native int unchanged, with no status output. SetTiffAlphaChannel is the guarded
    /// counterpart.
    /// </summary>
    public int GetTiffAlphaChannel() {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            return (int)(ImageOptions.NativeMethods.NImage_get_TiffAlphaChannel(this.Address));
        }
        else {
            return (int)(ImageOptions.NativeMethods.NImage_get_TiffAlphaChannel2(this.Address));
        }
    }
    
    /// <summary>
    /// Forwards the channel number as given, and the result text arrives in _pStatus.
    /// </summary>
    public void SetTiffAlphaChannel(int _iChannel, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_set_TiffAlphaChannel(this.Address, _iChannel, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_set_TiffAlphaChannel2(this.Address, _iChannel, out _pStatus);
        }
    }
    
    /// <summary>
    /// Sends the intent as a UTF-16 string. Only a setter wrapper exists in this struct, so the
    /// current intent cannot be read back through it.
    /// </summary>
    public void SetRenderingIntent(string _pIntent, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_set_RenderingIntent(this.Address, _pIntent, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_set_RenderingIntent2(this.Address, _pIntent, out _pStatus);
        }
    }
    
    /// <summary>
    /// Returns the native int code unchanged. This struct does not translate the code into any
    /// enum.
    /// </summary>
    public int GetColorSpace() {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            return (int)(ImageOptions.NativeMethods.NImage_get_ColorSpace(this.Address));
        }
        else {
            return (int)(ImageOptions.NativeMethods.NImage_get_ColorSpace2(this.Address));
        }
    }
    
    /// <summary>
    /// Forwards _iColorSpace as a raw int and reports through _pStatus.
    /// </summary>
    public void SetColorSpace(int _iColorSpace, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_set_ColorSpace(this.Address, _iColorSpace, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_set_ColorSpace2(this.Address, _iColorSpace, out _pStatus);
        }
    }
    
    /// <summary>
    /// The bool comes from a 4-byte BOOL return, so any nonzero value reads as true.
    /// </summary>
    public bool HasColorProfile() {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            return (bool)(ImageOptions.NativeMethods.NImage_get_HasColorProfile(this.Address));
        }
        else {
            return (bool)(ImageOptions.NativeMethods.NImage_get_HasColorProfile2(this.Address));
        }
    }
    
    /// <summary>
    /// Calls RunAtomically but has no status output. The marshaler copies only the buffer pointer
    /// and its length in bytes, so the profile bytes stay in native memory and are neither copied
    /// nor freed here.
    /// </summary>
    public void GetColorProfile(out System.IntPtr _pBuf, out int _pBufLen) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_get_ColorProfile(this.Address, out _pBuf, out _pBufLen);
        }
        else {
            ImageOptions.NativeMethods.NImage_get_ColorProfile2(this.Address, out _pBuf, out _pBufLen);
        }
    }
    
    /// <summary>
    /// The bool comes from a 4-byte BOOL return, read without RunAtomically.
    /// </summary>
    public bool IsRaster() {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            return (bool)(ImageOptions.NativeMethods.NImage_get_IsRaster(this.Address));
        }
        else {
            return (bool)(ImageOptions.NativeMethods.NImage_get_IsRaster2(this.Address));
        }
    }
    
    /// <summary>
    /// Forwards the rectangle as four ints in the order x, y, width, height. SetBitmapData(10, 20,
    /// 100, 50, p, out s) sends p1 = 10, p2 = 20, p3 = 100 and p4 = 50, and _pData is passed
    /// through as an opaque pointer.
    /// </summary>
    public void SetBitmapData(int _iX, int _iY, int _iWidth, int _iHeight, System.IntPtr _pData, out string _pStatus) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_SetBitmapData(this.Address, _iX, _iY, _iWidth, _iHeight, _pData, out _pStatus);
        }
        else {
            ImageOptions.NativeMethods.NImage_SetBitmapData2(this.Address, _iX, _iY, _iWidth, _iHeight, _pData, out _pStatus);
        }
    }
    
    /// <summary>
    /// _tType is forwarded as a raw int. The pointer and size come back unchanged with no status
    /// string, and the memory behind _pDataPtr is neither copied nor freed here.
    /// </summary>
    public void GetMetadata(int _tType, out System.IntPtr _pDataPtr, out int _piSize) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_GetMetadata(this.Address, _tType, out _pDataPtr, out _piSize);
        }
        else {
            ImageOptions.NativeMethods.NImage_GetMetadata2(this.Address, _tType, out _pDataPtr, out _piSize);
        }
    }
    
    /// <summary>
    /// Forwards _lModule as a 32-bit int, with no guard call and no status output.
    /// </summary>
    public void SetModule(int _lModule) {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_SetModule(this.Address, _lModule);
        }
        else {
            ImageOptions.NativeMethods.NImage_SetModule2(this.Address, _lModule);
        }
    }
    
    /// <summary>
    /// Forwards _lDpi as a 32-bit int, with no guard call and no status output.
    /// </summary>
    public void SetEpsDefaults(int _lDpi) {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_SetEPSDefaults(this.Address, _lDpi);
        }
        else {
            ImageOptions.NativeMethods.NImage_SetEPSDefaults2(this.Address, _lDpi);
        }
    }
    
    /// <summary>
    /// Returns the native double unchanged, without RunAtomically.
    /// </summary>
    public double GetFrameRate() {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            return (double)(ImageOptions.NativeMethods.NImage_get_FrameRate(this.Address));
        }
        else {
            return (double)(ImageOptions.NativeMethods.NImage_get_FrameRate2(this.Address));
        }
    }
    
    /// <summary>
    /// Calls RunAtomically and then sends the frame index, with no status output and no check of
    /// the index against any frame count.
    /// </summary>
    public void PutFrame(int _iFrame) {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_put_Frame(this.Address, _iFrame);
        }
        else {
            ImageOptions.NativeMethods.NImage_put_Frame2(this.Address, _iFrame);
        }
    }
    
    /// <summary>
    /// The conditional operator picks the 32-bit or 64-bit import and wraps the returned pointer by
    /// passing false and that pointer to the FormatOptions constructor. A returned IntPtr.Zero is
    /// wrapped as it is, because nothing here checks it.
    /// </summary>
    public FormatOptions GetSelection() {
        return new FormatOptions(false, WebAlvetor.IG.Internal.Product.Uses32Bit ? ImageOptions.NativeMethods.NImage_get_Selection(this.Address) : ImageOptions.NativeMethods.NImage_get_Selection2(this.Address));
    }
    
    /// <summary>
    /// Uses the same pattern as GetSelection: one conditional import call whose pointer result is
    /// wrapped with the false-first FormatOptions constructor.
    /// </summary>
    public FormatOptions GetBoundingBox() {
        return new FormatOptions(false, WebAlvetor.IG.Internal.Product.Uses32Bit ? ImageOptions.NativeMethods.NImage_get_BoundingBox(this.Address) : ImageOptions.NativeMethods.NImage_get_BoundingBox2(this.Address));
    }
    
    /// <summary>
    /// The bool comes from a 4-byte BOOL return, read without RunAtomically.
    /// </summary>
    public bool IsIndirect() {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            return (bool)(ImageOptions.NativeMethods.NImage_get_Indirect(this.Address));
        }
        else {
            return (bool)(ImageOptions.NativeMethods.NImage_get_Indirect2(this.Address));
        }
    }
    
    /// <summary>
    /// Calls RunAtomically and then the clear export. Unlike Advance, it calls neither a delete
    /// export nor AtomHandles, and Address is left unchanged.
    /// </summary>
    public void Clear() {
        ProductGuard.RunAtomically();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            ImageOptions.NativeMethods.NImage_Clear(this.Address);
        }
        else {
            ImageOptions.NativeMethods.NImage_Clear2(this.Address);
        }
    }
    
    /// <summary>
    /// Under the .NET Framework, this attribute removes the unmanaged-code permission demand, and
    /// the stack walk it causes, from each call into the imports below.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity()]
    private static class NativeMethods {
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_New", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern System.IntPtr NImage_New(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_New", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern System.IntPtr NImage_New2(System.IntPtr p0);
        
        /// <summary>
        /// Each import pair binds one EntryPoint name in two libraries: the unsuffixed method loads
        /// from the 32-bit library and the method ending in 2 from the 64-bit one. P/Invoke loads a
        /// library on the first call that needs it, so a library that cannot be loaded raises
        /// DllNotFoundException only when its branch runs. ExactSpelling stops the runtime from
        /// trying A or W suffixed names, and Cdecl makes the caller clean the stack.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_Delete", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_Delete(System.IntPtr p0);
        
        /// <summary>
        /// This is the same export in the 64-bit library, where IntPtr is 8 bytes, so the whole
        /// pointer crosses. SetLastError saves the thread's last error after the call for
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_Delete", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_Delete2(System.IntPtr p0);
        
        /// <summary>
        /// CharSet.Unicode sends p1 as a pointer to a null-terminated UTF-16 copy that is valid for
        /// the call. For p2, native code allocates a BSTR, and the marshaler converts it to a
        /// managed string and frees it with SysFreeString, so a null BSTR becomes a null string.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_SetFile", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetFile(System.IntPtr p0, string p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_SetFile", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetFile2(System.IntPtr p0, string p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        /// <summary>
        /// A byte array is blittable, so the marshaler pins it and passes a pointer to its first
        /// element without copying. A null array passes a null pointer.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_SetData", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetData(System.IntPtr p0, byte[] p1, int p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p3);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_SetData", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetData2(System.IntPtr p0, byte[] p1, int p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p3);
        
        /// <summary>
        /// The ref IntPtr passes the address of the caller's pointer variable, so native code can
        /// replace the value. Both long parameters are 8 bytes wide in both libraries, and the bool
        /// parameter crosses as a 4-byte BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_SetDataAdopt", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetDataAdopt(
                    System.IntPtr p0, 
                    ref System.IntPtr p1, 
                    long p2, 
                    long p3, 
                    bool p4, 
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p5);
        
        /// <summary>
        /// This is the 64-bit twin, with the same parameter widths for p2 and p3, because a C# long
        /// is 64-bit in any process.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_SetDataAdopt", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetDataAdopt2(
                    System.IntPtr p0, 
                    ref System.IntPtr p1, 
                    long p2, 
                    long p3, 
                    bool p4, 
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p5);
        
        /// <summary>
        /// p1 carries the second image's raw pointer, and p2 carries the overwrite flag as a 4-byte
        /// BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_SetMask", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetMask(System.IntPtr p0, System.IntPtr p1, bool p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p3);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_SetMask", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetMask2(System.IntPtr p0, System.IntPtr p1, bool p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p3);
        
        /// <summary>
        /// p1 carries the source image pointer and p2 the channel index as a 32-bit int.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_SetChannel", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetChannel(System.IntPtr p0, System.IntPtr p1, int p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p3);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_SetChannel", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetChannel2(System.IntPtr p0, System.IntPtr p1, int p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p3);
        
        /// <summary>
        /// InAttribute on a ref parameter tells the marshaler to move the matrix into native code
        /// only. The BStr status follows as the last argument.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_TransformColors", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_TransformColors(
                    System.IntPtr p0, 
                    [System.Runtime.InteropServices.InAttribute()] ref ColorMatrix p1, 
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        /// <summary>
        /// This 64-bit import declares the same [In] ref matrix and BStr status as the 32-bit one,
        /// so both branches of TransformColors marshal identically.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_TransformColors", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_TransformColors2(
                    System.IntPtr p0, 
                    [System.Runtime.InteropServices.InAttribute()] ref ColorMatrix p1, 
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        /// <summary>
        /// Takes two 32-bit ints after the image pointer, in the order width, height.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_Resize", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_Resize(System.IntPtr p0, int p1, int p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p3);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_Resize", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_Resize2(System.IntPtr p0, int p1, int p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p3);
        
        /// <summary>
        /// The smallest status-returning signature: the image pointer and a BStr out.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_Invert", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_Invert(System.IntPtr p0, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p1);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_Invert", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_Invert2(System.IntPtr p0, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p1);
        
        /// <summary>
        /// The settings text crosses as UTF-16, followed by an int and a 4-byte BOOL, in the same
        /// order as ReduceColors' parameters.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_ReduceColors", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_ReduceColors(
                    System.IntPtr p0, 
                    string p1, 
                    int p2, 
                    bool p3, 
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p4);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_ReduceColors", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_ReduceColors2(
                    System.IntPtr p0, 
                    string p1, 
                    int p2, 
                    bool p3, 
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p4);
        
        /// <summary>
        /// p1 is the color object's handle, and p2 and p3 are the x and y coordinates as 32-bit
        /// ints.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_GetColor", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_GetColor(
                    System.IntPtr p0, 
                    System.IntPtr p1, 
                    int p2, 
                    int p3, 
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p4);
        
        /// <summary>
        /// This 64-bit import has the same layout as the 32-bit one, with both handle arguments 8
        /// bytes wide.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_GetColor", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_GetColor2(
                    System.IntPtr p0, 
                    System.IntPtr p1, 
                    int p2, 
                    int p3, 
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p4);
        
        /// <summary>
        /// Takes seven arguments in wrapper order: image, mode, color handle, tolerance as a
        /// double, alpha range text, range handle and status.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_Select", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_Select(
                    System.IntPtr p0, 
                    int p1, 
                    System.IntPtr p2, 
                    double p3, 
                    string p4, 
                    System.IntPtr p5, 
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p6);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_Select", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_Select2(
                    System.IntPtr p0, 
                    int p1, 
                    System.IntPtr p2, 
                    double p3, 
                    string p4, 
                    System.IntPtr p5, 
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p6);
        
        /// <summary>
        /// The out IntPtr and out int receive plain values. The marshaler does not treat p1 as a
        /// buffer and does not free what it points to.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_GetPaletteData", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_GetPaletteData(System.IntPtr p0, out System.IntPtr p1, out int p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p3);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_GetPaletteData", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_GetPaletteData2(System.IntPtr p0, out System.IntPtr p1, out int p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p3);
        
        /// <summary>
        /// p1 is the FormatOptions handle that identifies the rectangle object.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_GetVisibleRect", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_GetVisibleRect(System.IntPtr p0, System.IntPtr p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_GetVisibleRect", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_GetVisibleRect2(System.IntPtr p0, System.IntPtr p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        /// <summary>
        /// Returns a plain 32-bit int, so no marshaling conversion takes place.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_GetDepth", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_GetDepth(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_GetDepth", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_GetDepth2(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_HasTransparentColor", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool NImage_HasTransparentColor(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_HasTransparentColor", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool NImage_HasTransparentColor2(System.IntPtr p0);
        
        /// <summary>
        /// The out IntPtr receives the device-context handle as a raw value.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_GetHDC", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_GetHDC(System.IntPtr p0, out System.IntPtr p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_GetHDC", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_GetHDC2(System.IntPtr p0, out System.IntPtr p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        /// <summary>
        /// p1 takes the device-context handle back as a raw value.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_ReleaseHDC", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_ReleaseHDC(System.IntPtr p0, System.IntPtr p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_ReleaseHDC", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_ReleaseHDC2(System.IntPtr p0, System.IntPtr p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        /// <summary>
        /// p1 is an opaque pointer forwarded without inspection.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_SetBitmap", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetBitmap(System.IntPtr p0, System.IntPtr p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_SetBitmap", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetBitmap2(System.IntPtr p0, System.IntPtr p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        /// <summary>
        /// Returns a raw data pointer and a 32-bit size, plus a BStr status.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_LockRawData", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_LockRawData(System.IntPtr p0, out System.IntPtr p1, out int p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p3);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_LockRawData", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_LockRawData2(System.IntPtr p0, out System.IntPtr p1, out int p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p3);
        
        /// <summary>
        /// Takes only the image pointer and returns nothing, neither status nor value.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_UnlockRawData", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_UnlockRawData(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_UnlockRawData", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_UnlockRawData2(System.IntPtr p0);
        
        /// <summary>
        /// Takes a single 32-bit int after the image pointer and has no status output.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_SetLoadFlag", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetLoadFlag(System.IntPtr p0, int p1);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_SetLoadFlag", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetLoadFlag2(System.IntPtr p0, int p1);
        
        /// <summary>
        /// This signature has no status out parameter, so failures cannot be reported through text.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_SetFileExtension", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetFileExtension(System.IntPtr p0, string p1);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_SetFileExtension", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetFileExtension2(System.IntPtr p0, string p1);
        
        /// <summary>
        /// Takes a single 32-bit int after the image pointer and has no status output.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_SetImageGlueNamespace", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetImageGlueNamespace(System.IntPtr p0, int p1);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_SetImageGlueNamespace", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetImageGlueNamespace2(System.IntPtr p0, int p1);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_Diff", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool NImage_Diff(System.IntPtr p0, System.IntPtr p1);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_Diff", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool NImage_Diff2(System.IntPtr p0, System.IntPtr p1);
        
        /// <summary>
        /// Returns a double, which is passed back without any conversion.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_Duration", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern double NImage_get_Duration(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_Duration", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern double NImage_get_Duration2(System.IntPtr p0);
        
        /// <summary>
        /// Returns a double, read by GetTime.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_Time", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern double NImage_get_Time(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_Time", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern double NImage_get_Time2(System.IntPtr p0);
        
        /// <summary>
        /// p1 is a 64-bit double, followed by the BStr status.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_set_Time", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_set_Time(System.IntPtr p0, double p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_set_Time", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_set_Time2(System.IntPtr p0, double p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        /// <summary>
        /// The bool return has no MarshalAs, so it is read as a 4-byte BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_AutoRotate", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool NImage_get_AutoRotate(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_AutoRotate", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool NImage_get_AutoRotate2(System.IntPtr p0);
        
        /// <summary>
        /// p1 crosses as a 4-byte BOOL, followed by the BStr status.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_set_AutoRotate", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_set_AutoRotate(System.IntPtr p0, bool p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_set_AutoRotate", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_set_AutoRotate2(System.IntPtr p0, bool p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_Rotation", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_get_Rotation(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_Rotation", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_get_Rotation2(System.IntPtr p0);
        
        /// <summary>
        /// Returns a plain int.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_TiffAlphaChannel", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_get_TiffAlphaChannel(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_TiffAlphaChannel", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_get_TiffAlphaChannel2(System.IntPtr p0);
        
        /// <summary>
        /// p1 is the channel number as a 32-bit int, followed by the BStr status.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_set_TiffAlphaChannel", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_set_TiffAlphaChannel(System.IntPtr p0, int p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_set_TiffAlphaChannel", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_set_TiffAlphaChannel2(System.IntPtr p0, int p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_RenderingIntent", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string NImage_get_RenderingIntent(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_RenderingIntent", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string NImage_get_RenderingIntent2(System.IntPtr p0);
        
        /// <summary>
        /// p1 is UTF-16 text, followed by the BStr status.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_set_RenderingIntent", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_set_RenderingIntent(System.IntPtr p0, string p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_set_RenderingIntent", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_set_RenderingIntent2(System.IntPtr p0, string p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        /// <summary>
        /// Returns a plain int.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_ColorSpace", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_get_ColorSpace(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_ColorSpace", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_get_ColorSpace2(System.IntPtr p0);
        
        /// <summary>
        /// p1 is a 32-bit int, followed by the BStr status.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_set_ColorSpace", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_set_ColorSpace(System.IntPtr p0, int p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_set_ColorSpace", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_set_ColorSpace2(System.IntPtr p0, int p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p2);
        
        /// <summary>
        /// The bool return is read as a 4-byte BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_HasColorProfile", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool NImage_get_HasColorProfile(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_HasColorProfile", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool NImage_get_HasColorProfile2(System.IntPtr p0);
        
        /// <summary>
        /// Has no status parameter. p1 and p2 receive a raw pointer and a length, and the marshaler
        /// copies only those values.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_ColorProfile", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_get_ColorProfile(System.IntPtr p0, out System.IntPtr p1, out int p2);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_ColorProfile", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_get_ColorProfile2(System.IntPtr p0, out System.IntPtr p1, out int p2);
        
        /// <summary>
        /// The bool return is read as a 4-byte BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_IsRaster", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool NImage_get_IsRaster(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_IsRaster", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool NImage_get_IsRaster2(System.IntPtr p0);
        
        /// <summary>
        /// After the image pointer come four 32-bit ints for x, y, width and height, then an opaque
        /// data pointer and the BStr status.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_SetBitmapData", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetBitmapData(
                    System.IntPtr p0, 
                    int p1, 
                    int p2, 
                    int p3, 
                    int p4, 
                    System.IntPtr p5, 
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p6);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_SetBitmapData", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetBitmapData2(
                    System.IntPtr p0, 
                    int p1, 
                    int p2, 
                    int p3, 
                    int p4, 
                    System.IntPtr p5, 
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string p6);
        
        /// <summary>
        /// p1 selects the metadata type, and p2 and p3 receive a raw pointer and a size, with no
        /// status output.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_GetMetadata", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_GetMetadata(System.IntPtr p0, int p1, out System.IntPtr p2, out int p3);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_GetMetadata", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_GetMetadata2(System.IntPtr p0, int p1, out System.IntPtr p2, out int p3);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_ClippingPath", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string NImage_get_ClippingPath(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_ClippingPath", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string NImage_get_ClippingPath2(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_Type", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string NImage_get_Type(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_Type", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string NImage_get_Type2(System.IntPtr p0);
        
        /// <summary>
        /// Takes a single 32-bit int after the image pointer.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_SetModule", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetModule(System.IntPtr p0, int p1);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_SetModule", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetModule2(System.IntPtr p0, int p1);
        
        /// <summary>
        /// Takes the dpi value as a 32-bit int and has no status output.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_SetEPSDefaults", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetEPSDefaults(System.IntPtr p0, int p1);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_SetEPSDefaults", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_SetEPSDefaults2(System.IntPtr p0, int p1);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_FrameCount", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_get_FrameCount(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_FrameCount", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_get_FrameCount2(System.IntPtr p0);
        
        /// <summary>
        /// Returns a double without conversion.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_FrameRate", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern double NImage_get_FrameRate(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_FrameRate", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern double NImage_get_FrameRate2(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_Frame", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_get_Frame(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_Frame", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_get_Frame2(System.IntPtr p0);
        
        /// <summary>
        /// Takes the frame index as a 32-bit int and returns nothing.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_put_Frame", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_put_Frame(System.IntPtr p0, int p1);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_put_Frame", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_put_Frame2(System.IntPtr p0, int p1);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_Width", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_get_Width(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_Width", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_get_Width2(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_Height", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_get_Height(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_Height", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_get_Height2(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_HasRealRes", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool NImage_get_HasRealRes(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_HasRealRes", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool NImage_get_HasRealRes2(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_HRes", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern double NImage_get_HRes(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_HRes", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern double NImage_get_HRes2(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_VRes", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern double NImage_get_VRes(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_VRes", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern double NImage_get_VRes2(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_Orientation", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_get_Orientation(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_Orientation", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_get_Orientation2(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_ApplyOrientation", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_ApplyOrientation(System.IntPtr p0, int p1);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_ApplyOrientation", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NImage_ApplyOrientation2(System.IntPtr p0, int p1);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_GetInfo", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string NImage_GetInfo(System.IntPtr p0, string p1);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_GetInfo", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string NImage_GetInfo2(System.IntPtr p0, string p1);
        
        /// <summary>
        /// Returns a raw pointer that GetSelection wraps in FormatOptions.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_Selection", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern System.IntPtr NImage_get_Selection(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_Selection", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern System.IntPtr NImage_get_Selection2(System.IntPtr p0);
        
        /// <summary>
        /// Returns a raw pointer that GetBoundingBox wraps in FormatOptions.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_BoundingBox", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern System.IntPtr NImage_get_BoundingBox(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_BoundingBox", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern System.IntPtr NImage_get_BoundingBox2(System.IntPtr p0);
        
        /// <summary>
        /// The bool return is read as a 4-byte BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_get_Indirect", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool NImage_get_Indirect(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_get_Indirect", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool NImage_get_Indirect2(System.IntPtr p0);
        
        /// <summary>
        /// Takes only the image pointer and returns nothing.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NImage_Clear", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_Clear(System.IntPtr p0);
        
        [System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NImage_Clear", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NImage_Clear2(System.IntPtr p0);
    }
}
