/*
 * Declares direct calls into the native ImageGlue6CE library for reading IPTC items and EXIF data
 * and for creating and editing color, point and rectangle objects, plus a managed helper that
 * packs four characters into an int. Each native call takes its object as an opaque IntPtr handle,
 * and the wrapper classes keep no state, so the caller owns every handle and pairs each New with a
 * Delete. Strings go in as UTF-16 and come back as BSTRs that the marshaler converts and frees.
 * Raw data comes back as a pointer plus a length, and the caller copies the bytes out.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue6.Internal
{
    /// <summary>
    /// Reads and writes one IPTC item through a handle the caller already holds; no New or Delete
    /// is declared for it here.
    /// </summary>
    internal sealed class NIPTCItem
    {
        /// <summary>
        /// Every declaration uses the same settings. Cdecl means the caller cleans the stack.
        /// Unicode marshals strings as UTF-16. ExactSpelling makes the runtime look up only the
        /// EntryPoint name, with no A or W suffix. SetLastError lets Marshal.GetLastWin32Error read
        /// the native error right after the call. The C# method name may differ from EntryPoint,
        /// and only EntryPoint must match the native export.
        /// </summary>
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NIptcItem_get_PropInt")]
        public static extern int get_PropInt(IntPtr inIPTI, int inProp);

        /// <summary>
        /// Marshalling the return as BStr makes the runtime build a managed string from the native
        /// BSTR and then free that BSTR. The native side must therefore allocate it with the system
        /// BSTR allocator.
        /// </summary>
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NIptcItem_get_PropString")]
        [return : MarshalAs(UnmanagedType.BStr)]
        public static extern string get_PropString(IntPtr inIPTI, int inProp);

        /// <summary>
        /// val is passed as a null-terminated UTF-16 buffer that is valid only during the call, so
        /// the native side must copy it if it keeps the text.
        /// </summary>
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NIptcItem_set_PropString")]
        public static extern void set_PropString(IntPtr inIPTI, int inProp, string val);

        /// <summary>
        /// Yields a native buffer pointer and its length. Copy the bytes out, for example with
        /// Marshal.Copy, before handing the same pointer back to FreeData with the same item
        /// handle.
        /// </summary>
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NIptcItem_GetData")]
        public static extern void GetData(IntPtr inIPTI, out IntPtr outData, out int outLen);

        /// <summary>
        /// Releases a buffer obtained from GetData. Do not read from dataToFree after this call
        /// returns.
        /// </summary>
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NIptcItem_FreeData")]
        public static extern void FreeData(IntPtr inIPTI, IntPtr dataToFree);
    }

    /// <summary>
    /// Reads properties and records of EXIF data through a handle the caller already holds.
    /// </summary>
    internal sealed class NExifInfo
    {
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NExifInfo_get_PropInt")]
        public static extern int get_PropInt(IntPtr inExif, int inProp);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NExifInfo_setIter")]
        public static extern void setIter(IntPtr inExif, int inProp);

        /// <summary>
        /// Works like the IPTC GetData, returning a pointer and length pair, with inWhich passed
        /// straight through to choose which data is returned.
        /// </summary>
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NExifInfo_GetData")]
        public static extern void GetData(IntPtr inExif, int inWhich, out IntPtr outData, out int outLen);

        /// <summary>
        /// The two get_ExifRec overloads bind to different exports. An int argument calls
        /// NExifInfo_GetRecInt with an index, and a string argument calls NExifInfo_GetRecStr with
        /// a name. Both return a record handle for use with NExifRec. Both report error text
        /// through outErr, which the marshaler builds from a native BSTR and frees.
        /// </summary>
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NExifInfo_GetRecInt")]
        public static extern IntPtr get_ExifRec(IntPtr inExif, int inIndex, [MarshalAs(UnmanagedType.BStr), Out] out string outErr);

        /// <summary>
        /// inName travels as UTF-16, and a null string reaches the native side as a null pointer.
        /// </summary>
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NExifInfo_GetRecStr")]
        public static extern IntPtr get_ExifRec(IntPtr inExif, string inName, [MarshalAs(UnmanagedType.BStr), Out] out string outErr);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NExifInfo_get_PropString")]
        [return : MarshalAs(UnmanagedType.BStr)]
        public static extern string get_PropString(IntPtr inExif, int inProp);
    }

    /// <summary>
    /// Reads one EXIF record through a handle returned by NExifInfo.get_ExifRec.
    /// </summary>
    internal sealed class NExifRec
    {
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NExifRec_get_PropInt")]
        public static extern int get_PropInt(IntPtr inRec, int inProp);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NExifRec_get_PropString")]
        [return : MarshalAs(UnmanagedType.BStr)]
        public static extern string get_PropString(IntPtr inRec, int inProp);

        /// <summary>
        /// Returns the record's raw bytes as a pointer and length for the caller to copy.
        /// </summary>
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NExifRec_GetData")]
        public static extern void GetData(IntPtr inRec, out IntPtr outData, out int outLen);
    }

    /// <summary>
    /// Controls a native color object. New returns a fresh handle, and that handle goes to Delete
    /// once it is no longer needed. Properties can be read as int, double or string, and set as
    /// string or double.
    /// </summary>
    internal sealed class NXColor
    {
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXColor_New")]
        public static extern IntPtr New();

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXColor_Delete")]
        public static extern IntPtr Delete(IntPtr inXC);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXColor_get_PropInt")]
        public static extern int get_PropInt(IntPtr inXC, int inProp);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXColor_get_PropDouble")]
        public static extern double get_PropDouble(IntPtr inXC, int inProp);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXColor_get_PropString")]
        [return : MarshalAs(UnmanagedType.BStr)]
        public static extern string get_PropString(IntPtr inXC, int inProp);

        /// <summary>
        /// set_Prop is overloaded by value type. A string value calls NXColor_set_PropString and
        /// returns error text in outErr. A double value calls NXColor_set_PropDouble and has no
        /// error output.
        /// </summary>
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXColor_set_PropString")]
        public static extern void set_Prop(IntPtr inXc, int inProp, string val, [MarshalAs(UnmanagedType.BStr), Out] out string outErr);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXColor_set_PropDouble")]
        public static extern void set_Prop(IntPtr inXc, int inProp, double val);

        /// <summary>
        /// The four components travel as unsigned 16-bit values, each in the range 0 to 65535, in
        /// the order alpha, red, green, blue. setArgb takes them in the same order.
        /// </summary>
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXColor_getArgb")]
        public static extern void getArgb(IntPtr mXC, out UInt16 a, out UInt16 r, out UInt16 g, out UInt16 b);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXColor_setArgb")]
        public static extern void setArgb(IntPtr mXC, UInt16 a, UInt16 r, UInt16 g, UInt16 b);
    }

    /// <summary>
    /// Controls a native point with the same New and Delete lifecycle as NXColor. The point can be
    /// set by an integer property, by a string with error text returned in outErr, or directly by x
    /// and y.
    /// </summary>
    internal sealed class NXPoint
    {
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXPoint_New")]
        public static extern IntPtr New();

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXPoint_Delete")]
        public static extern IntPtr Delete(IntPtr inXP);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXPoint_get_PropInt")]
        public static extern int get_PropInt(IntPtr inXP, int inProp);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXPoint_set_PropInt")]
        public static extern void set_Prop(IntPtr inXP, int inProp, int val);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXPoint_get_String")]
        [return : MarshalAs(UnmanagedType.BStr)]
        public static extern string get_String(IntPtr inXR);
        
        /// <summary>
        /// The string form reports a rejected value through outErr rather than through an
        /// exception.
        /// </summary>
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXPoint_set_String")]
        public static extern void set_String(IntPtr inXP, string val, [MarshalAs(UnmanagedType.BStr), Out] out string outErr);

        /// <summary>
        /// Fetches both coordinates in one native call through out parameters.
        /// </summary>
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXPoint_getXY")]
        public static extern void getXY(IntPtr inXP, out int x, out int y);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXPoint_setXY")]
        public static extern void setXY(IntPtr inXP, int x, int y);
    }
    
    /// <summary>
    /// Controls a native rectangle with the same New and Delete lifecycle. Properties are set by
    /// int or by string, and the string form returns error text in outErr.
    /// </summary>
    internal sealed class NXRect
    {
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXRect_New")]
        public static extern IntPtr New();

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXRect_Delete")]
        public static extern IntPtr Delete(IntPtr inXR);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXRect_get_PropInt")]
        public static extern int get_PropInt(IntPtr inXR, int inProp);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXRect_set_PropInt")]
        public static extern void set_Prop(IntPtr inXR, int inProp, int val);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXRect_get_PropString")]
        [return : MarshalAs(UnmanagedType.BStr)]
        public static extern string get_PropString(IntPtr inXR, int inProp);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXRect_set_PropString")]
        public static extern void set_Prop(IntPtr inXR, int inProp, string val, [MarshalAs(UnmanagedType.BStr), Out] out string outErr);

        /// <summary>
        /// Coordinates are ordered l, r, t, b rather than left, top, right, bottom, and SetRect
        /// takes the same order. Callers must pass the arguments in exactly this sequence.
        /// </summary>
        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXRect_GetRect")]
        public static extern void GetRect(IntPtr inXR, out int l, out int r, out int t, out int b);

        [DllImport("ImageGlue6CE.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="NXRect_SetRect")]
        public static extern void SetRect(IntPtr inXR, int l, int r, int t, int b);
    }

    /// <summary>
    /// Holds managed helpers that make no native calls.
    /// </summary>
    internal sealed class Utilities
    {
        /// <summary>
        /// Packs the first four characters into one int, with the first character in the highest
        /// byte. The string must have at least four characters, or indexing throws; characters
        /// after the fourth are ignored. Each character is expected to fit in one byte, because a
        /// value above 0xFF would spill into the bits of its neighbour. If the first character is
        /// 0x80 or higher, the sign bit is set and the result is negative.
        /// </summary>
        internal static int GetCode(string inVal)
        {
            // Worked example for "ABCD": 'A' (0x41) shifts to 0x41000000 and 'B' (0x42) to
            // 0x00420000. 'C' (0x43) shifts to 0x00004300 and 'D' (0x44) stays 0x44. OR-ing them
            // gives 0x41424344.
            return (((inVal[0] << 24) | (inVal[1] << 16)) | (inVal[2] << 8)) | inVal[3];
        }
    }
}
