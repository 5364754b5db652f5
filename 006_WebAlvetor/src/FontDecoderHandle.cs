/*
 * Value-type wrapper around a native font decoder pointer from the ImageGlue native library.
 * Construction takes one reference on the pointer through NativeHandleHolder, and Commit deletes
 * the decoder through the export matching the process bitness and then releases that reference.
 * Equality and hashing go by the pointer alone, and a zero pointer counts as satisfied.
 * NativeDecoder declares each native entry point twice, once for the 32-bit and once for the
 * 64-bit library, with identical signatures.
 */
using System;
using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[System.Security.SecuritySafeCritical]
internal partial struct FontDecoderHandle :
IStateCommittable,
IValidatable
{
    /// <summary>
    /// Zero in a default instance; copies of the struct share the same pointer.
    /// </summary>
    private System.IntPtr handle;

    /// <summary>
    /// True only for a zero pointer, such as default(FontDecoderHandle).
    /// </summary>
    public bool IsSatisfied() { return handle == System.IntPtr.Zero; }
    /// <summary>
    /// Boxes compare through operator==, so two handles are equal exactly when they wrap the same
    /// pointer; the hash follows the same rule.
    /// </summary>
    public override bool Equals(System.Object that) { return that is FontDecoderHandle && this == (FontDecoderHandle)that; }
    public override int GetHashCode() { return handle.GetHashCode(); }
    public static bool operator==(FontDecoderHandle x, FontDecoderHandle y) { return x.handle == y.handle; }
    public static bool operator!=(FontDecoderHandle x, FontDecoderHandle y) { return x.handle != y.handle; }

    /// <summary>
    /// Takes one reference per constructed handle; Commit gives it back, so exactly one copy should
    /// be committed for each construction.
    /// </summary>
    FontDecoderHandle(System.IntPtr hNFontDecoder) { handle = hNFontDecoder; NativeHandleHolder.AddReference(handle); }

    public void Commit() {
        // Product.Uses32Bit picks the library build, because a 32-bit process cannot load the
        // 64-bit DLL and vice versa.
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) { NativeDecoder.NFontDecoder_Delete32(NativeHandleHolder.GetHandle(), handle); }
        else { NativeDecoder.NFontDecoder_Delete64(NativeHandleHolder.GetHandle(), handle); }
        // Released after the delete call returns, balancing the reference taken in the
        // constructor.
        NativeHandleHolder.ReleaseReference(handle);
    }
    /// <summary>
    /// SuppressUnmanagedCodeSecurity skips the code-access-security stack walk on each call into
    /// these imports.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    static class NativeDecoder {
        /// <summary>
        /// Each import is Cdecl with ExactSpelling, so the entry name is used as written with no A
        /// or W suffix lookup; SetLastError lets callers read the native error code with
        /// Marshal.GetLastWin32Error after a failed call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling = true, EntryPoint = "NFontDecoder_New", SetLastError = true)] public static extern System.IntPtr NFontDecoder_New32(System.IntPtr library);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling = true, EntryPoint = "NFontDecoder_New", SetLastError = true)] public static extern System.IntPtr NFontDecoder_New64(System.IntPtr library);
        /// <summary>
        /// Delete takes the library handle as well as the decoder pointer; Commit passes
        /// NativeHandleHolder.GetHandle() for the first.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling = true, EntryPoint = "NFontDecoder_Delete", SetLastError = true)] public static extern void NFontDecoder_Delete32(System.IntPtr library, System.IntPtr decoder);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling = true, EntryPoint = "NFontDecoder_Delete", SetLastError = true)] public static extern void NFontDecoder_Delete64(System.IntPtr library, System.IntPtr decoder);
        /// <summary>
        /// Font bytes go as a managed array with pointer-sized offset and length, so a range inside
        /// a larger buffer can be passed; the bool result is marshalled as a 4-byte Win32 BOOL by
        /// default.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling = true, EntryPoint = "NFontDecoder_GetFontPropInt32", SetLastError = true)] public static extern bool NFontDecoder_GetFontPropInt32_32(System.IntPtr context, System.IntPtr decoder, byte[] fontData, System.IntPtr fontOffset, System.IntPtr fontLength, int propertyId, int tableIndex, int fontIndex, out int value);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling = true, EntryPoint = "NFontDecoder_GetFontPropInt32", SetLastError = true)] public static extern bool NFontDecoder_GetFontPropInt32_64(System.IntPtr context, System.IntPtr decoder, byte[] fontData, System.IntPtr fontOffset, System.IntPtr fontLength, int propertyId, int tableIndex, int fontIndex, out int value);
        /// <summary>
        /// CharSet.Unicode sends text as UTF-16 with its length in chars; fontChars comes back as a
        /// native pointer with fontCharCount entries, not a managed array.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling = true, EntryPoint = "NFontDecoder_ToFontChar", SetLastError = true)] public static extern bool NFontDecoder_ToFontChar32(System.IntPtr context, System.IntPtr decoder, byte[] fontData, System.IntPtr fontOffset, System.IntPtr fontLength, string text, int textLength, out System.IntPtr fontChars, out int fontCharCount);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling = true, EntryPoint = "NFontDecoder_ToFontChar", SetLastError = true)] public static extern bool NFontDecoder_ToFontChar64(System.IntPtr context, System.IntPtr decoder, byte[] fontData, System.IntPtr fontOffset, System.IntPtr fontLength, string text, int textLength, out System.IntPtr fontChars, out int fontCharCount);
        /// <summary>
        /// glyphName is marshalled from a BSTR, which the marshaller converts to a string and
        /// frees; unicode is a single UTF-16 code unit and isSymbolic a 4-byte BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling = true, EntryPoint = "NFontDecoder_GetGlyph", SetLastError = true)] public static extern int NFontDecoder_GetGlyph32(System.IntPtr context, System.IntPtr decoder, byte[] fontData, System.IntPtr fontOffset, System.IntPtr fontLength, uint glyphId, out char unicode, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string glyphName, out bool isSymbolic, out System.IntPtr outline);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling = true, EntryPoint = "NFontDecoder_GetGlyph", SetLastError = true)] public static extern int NFontDecoder_GetGlyph64(System.IntPtr context, System.IntPtr decoder, byte[] fontData, System.IntPtr fontOffset, System.IntPtr fontLength, uint glyphId, out char unicode, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string glyphName, out bool isSymbolic, out System.IntPtr outline);
        /// <summary>
        /// glyphWidths is a managed uint array with its size in count; the callback delegate is
        /// only kept alive by the marshaller for the duration of the call, so native code must not
        /// keep it afterwards.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling = true, EntryPoint = "NFontDecoder_GetEmbeddedGlyphWidths", SetLastError = true)] public static extern int NFontDecoder_GetEmbeddedGlyphWidths32(System.IntPtr context, System.IntPtr decoder, byte[] fontData, System.IntPtr fontOffset, System.IntPtr fontLength, int fontIndex, uint[] glyphWidths, int count, NativeCallback callback);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling = true, EntryPoint = "NFontDecoder_GetEmbeddedGlyphWidths", SetLastError = true)] public static extern int NFontDecoder_GetEmbeddedGlyphWidths64(System.IntPtr context, System.IntPtr decoder, byte[] fontData, System.IntPtr fontOffset, System.IntPtr fontLength, int fontIndex, uint[] glyphWidths, int count, NativeCallback callback);
        /// <summary>
        /// Takes a glyph id range from firstGlyph to lastGlyph with a callback delegate, under the
        /// same lifetime rule as the widths import.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling = true, EntryPoint = "NFontDecoder_GetGlyphNames", SetLastError = true)] public static extern int NFontDecoder_GetGlyphNames32(System.IntPtr context, System.IntPtr decoder, byte[] fontData, System.IntPtr fontOffset, System.IntPtr fontLength, uint firstGlyph, uint lastGlyph, NativeCallback callback);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling = true, EntryPoint = "NFontDecoder_GetGlyphNames", SetLastError = true)] public static extern int NFontDecoder_GetGlyphNames64(System.IntPtr context, System.IntPtr decoder, byte[] fontData, System.IntPtr fontOffset, System.IntPtr fontLength, uint firstGlyph, uint lastGlyph, NativeCallback callback);
    }
}
