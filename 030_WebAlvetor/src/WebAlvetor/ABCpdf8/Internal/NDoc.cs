/*
 * Connects one native document object to the entry points of a native imaging library that ships
 * in 32-bit and 64-bit builds, and exposes those entry points as members of a pointer-sized
 * struct. Each instance wrapper reads Product.Uses32Bit, calls the matching _32 or _64 declaration
 * in the nested class N, and passes the stored pointer _p as the first argument. A handle has to
 * come from New or the internal constructor before any instance member is used, and Delete ends
 * the native object's life. Static members cover calls that need no document. GetContentStream
 * runs the other way: native code calls it back with raw pointers, and it wraps them in managed
 * objects, hands them to SwfUtils, and disposes the wrappers before returning a string or an error
 * text.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;
using System.Security;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8.Internal
{
    /// <summary>
    /// LayoutKind.Auto lets the runtime order fields freely, and a struct with that layout cannot
    /// itself be marshaled to native code, so every call sends the raw _p value rather than the
    /// struct. Copies of an NDoc all point at the same native object, and nothing here tracks which
    /// copy owns it.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct NDoc
    {
        /// <summary>
        /// Native document pointer. Zero means no document, as IsNull reports. It is pointer-sized,
        /// so it takes 4 bytes in a 32-bit process and 8 bytes in a 64-bit one, which matches
        /// whichever library build Product.Uses32Bit selects.
        /// </summary>
        nint _p;

        #region Callbacks

        /// <summary>
        /// Delegate shape used to give GetContentStream to native code as a function pointer.
        /// SizeParamIndex counts parameters from zero (type is 0, stringCount is 12), so the
        /// marshaler builds stringList with stringCount elements, each read from a UTF-16 pointer.
        /// The BStr return and the BStr out parameter make the marshaler allocate BSTRs that go
        /// back to the native caller when the managed method returns.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        public delegate string GetContentStreamDelegate(ContentStreamType type, nint pDoc, int pageId, nint pStreamObj, nint pDictObj, nint pRect, nint pTransform,
            nint int32List, int int32Count, nint doubleList, int doubleCount, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr, SizeParamIndex = 12)] string[] stringList, int stringCount, nint ptrList, int ptrCount, [MarshalAs(UnmanagedType.BStr)] out string outErr);

        /// <summary>
        /// Static forwarder that needs no document: both pointers go unchanged to the native entry
        /// point of the current bitness, and its pointer result comes back untouched.
        /// </summary>
        public static nint GenericCallback(nint data, nint parameters)
        {
            // Product.Uses32Bit chooses the declaration. P/Invoke loads a library only on the
            // first call into one of its methods, so the library of the other bitness is never
            // loaded while this flag stays constant. Every wrapper below repeats this same switch.
            if (Product.Uses32Bit)
                return N.GenericCallback_32(data, parameters);
            else
                return N.GenericCallback_64(data, parameters);
        }

        /// <summary>
        /// Passes a bitmap description to native code as plain values. The sizes are not compared
        /// with any buffer here, so the memory at scan0 must hold at least stride × height bytes
        /// for the whole call; for example, a stride of 400 with a height of 50 needs 20,000 bytes
        /// from scan0 onward.
        /// </summary>
        public static nint BitmapCallback(nint data, int width, int height, int stride, int format, nint scan0)
        {
            if (Product.Uses32Bit)
                return N.BitmapCallback_32(data, width, height, stride, format, scan0);
            else
                return N.BitmapCallback_64(data, width, height, stride, format, scan0);
        }

        /// <summary>
        /// Gives a native data pointer back to the library to be released. The pointer is passed by
        /// value, so the caller's variable still holds the old address afterwards and must not be
        /// passed on again.
        /// </summary>
        public static void FreeData(nint data)
        {
            if (Product.Uses32Bit)
                N.FreeData_32(data);
            else
                N.FreeData_64(data);
        }

        /// <summary>
        /// A separate native release entry point from FreeData. Neither wrapper inspects the
        /// pointer, so the caller alone decides which release call fits a given buffer.
        /// </summary>
        public static void RenderFreeData(nint data)
        {
            if (Product.Uses32Bit)
                N.RenderFreeData_32(data);
            else
                N.RenderFreeData_64(data);
        }

        /// <summary>
        /// Sends ManagedInvoke.Data as the first native argument, the same value New sends. The
        /// managed array is blittable, so it is pinned and passed by address for the call. size,
        /// offset and length go as separate integers that are not checked against data.Length here.
        /// The inflated result comes back through outData and outLen, and the int return is passed
        /// on without being examined.
        /// </summary>
        public static int DecompressFlate(byte[] data, int size, int offset, int length, out nint outData, out int outLen)
        {
            return Product.Uses32Bit ? N.DecompressFlate_32(ManagedInvoke.Data, data, size, offset, length, out outData, out outLen) : N.DecompressFlate_64(ManagedInvoke.Data, data, size, offset, length, out outData, out outLen);
        }

        /// <summary>
        /// Callback shape registered through SetHost. Native code supplies the name as a BSTR and
        /// the page as an IDispatch pointer, which the marshaler turns into a managed COM wrapper
        /// before the delegate body runs.
        /// </summary>
        public delegate void HtmlCallback([MarshalAs(UnmanagedType.BStr)] string name, [MarshalAs(UnmanagedType.IDispatch)] object page);

        /// <summary>
        /// Callback shape registered through SetHtmlEmbedCallback. Both URLs arrive as UTF-16
        /// pointers converted to managed strings, and caseSensitive is read as a 4-byte BOOL.
        /// paramSource, paramList and extraParam stay raw pointers, with their extents given only
        /// by paramSize and paramCount.
        /// </summary>
        public delegate void HtmlEmbedCallback([MarshalAs(UnmanagedType.LPWStr)] string url, [MarshalAs(UnmanagedType.LPWStr)] string baseUrl, int embedType, bool caseSensitive, nint paramSource, int paramSize, nint paramList, int paramCount, nint extraParam);
        #endregion

        #region Start
        /// <summary>
        /// Declares every native entry point twice, once for each bitness. The two declarations in
        /// a pair share an entry point name and differ only in the library file.
        /// SuppressUnmanagedCodeSecurity removes the per-call code-access security stack walk on
        /// .NET Framework, so callers of the public wrappers face no such check.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        static class N
        {
            /// <summary>
            /// Every declaration uses these settings. CharSet.Unicode sends strings as UTF-16.
            /// ExactSpelling stops the runtime from also trying A- or W-suffixed names. Cdecl makes
            /// the caller pop the arguments. SetLastError makes the marshaler save the thread's
            /// last error, so Marshal.GetLastWin32Error can read it right after the call.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_GenericCallback", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint GenericCallback_32(nint data, nint parameters);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_GenericCallback", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint GenericCallback_64(nint data, nint parameters);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_BitmapCallback", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint BitmapCallback_32(nint data, int width, int height, int stride, int format, nint scan0);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_BitmapCallback", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint BitmapCallback_64(nint data, int width, int height, int stride, int format, nint scan0);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_FreeData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void FreeData_32(nint data);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_FreeData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void FreeData_64(nint data);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_RenderFreeData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void RenderFreeData_32(nint data);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_RenderFreeData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void RenderFreeData_64(nint data);
            /// <summary>
            /// A byte[] without attributes is marshaled in one direction only. Because it is
            /// blittable, the array is pinned and native code works on the managed array itself for
            /// the duration of the call, not on a copy.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_DecompressFlate", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int DecompressFlate_32(nint invoke, byte[] data, int size, int offset, int length, out nint outData, out int outLen);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_DecompressFlate", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int DecompressFlate_64(nint invoke, byte[] data, int size, int offset, int length, out nint outData, out int outLen);
            /// <summary>
            /// Returns the pointer to a newly created native document. The shared invoke value is
            /// the only argument.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_New", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint New_32(nint invoke);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_New", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint New_64(nint invoke);
            /// <summary>
            /// Takes the document pointer alone and returns nothing, so any failure is invisible to
            /// the managed side.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_Delete", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void Delete_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_Delete", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void Delete_64(nint doc);
            /// <summary>
            /// A delegate argument is marshaled as a function pointer, and that pointer does not
            /// keep the delegate alive. Whoever calls SetHost must keep a reference to host for as
            /// long as native code may call it, or the garbage collector can reclaim the delegate.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_SetHost", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void SetHost_32(nint doc, HtmlCallback host);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_SetHost", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void SetHost_64(nint doc, HtmlCallback host);
            /// <summary>
            /// The same lifetime rule as SetHost applies to the embed callback delegate passed
            /// here.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_SetHTMLEmbedCallback", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void SetHtmlEmbedCallback_32(nint doc, HtmlEmbedCallback host);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_SetHTMLEmbedCallback", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void SetHtmlEmbedCallback_64(nint doc, HtmlEmbedCallback host);
            /// <summary>
            /// HtmlParameterStruct[] is marshaled as a C array using that struct's declared layout,
            /// and int[] removeList is pinned. Both counts travel alongside their arrays rather
            /// than being taken from the arrays.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_UpdateHtmlParams", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void UpdateHtmlParams_32(nint doc, string baseUrl, nint parameters, int[] removeList, int removeCount, int paramSize, HtmlParameterStruct[] paramList, int paramCount, nint extraParam);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_UpdateHtmlParams", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void UpdateHtmlParams_64(nint doc, string baseUrl, nint parameters, int[] removeList, int removeCount, int paramSize, HtmlParameterStruct[] paramList, int paramCount, nint extraParam);
            /// <summary>
            /// Getter and setter pairs use get_ and put_ entry names. int values cross as 32-bit
            /// integers in both builds, so only the pointer argument changes size between the pair.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_Page", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_Page_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_Page", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_Page_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_put_Page", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_Page_32(nint doc, int val);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_put_Page", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_Page_64(nint doc, int val);
            /// <summary>
            /// Same get_/put_ int pattern as the page pair, bound to the font entry points.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_Font", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_Font_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_Font", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_Font_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_put_Font", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_Font_32(nint doc, int val);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_put_Font", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_Font_64(nint doc, int val);
            /// <summary>
            /// Font size crosses as an int here, not a double, so fractional sizes cannot pass
            /// through this pair.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_FontSize", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_FontSize_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_FontSize", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_FontSize_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_put_FontSize", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_FontSize_32(nint doc, int val);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_put_FontSize", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_FontSize_64(nint doc, int val);
            /// <summary>
            /// double crosses as an 8-byte IEEE value in both builds, so Width, HPos and VPos keep
            /// full precision across the boundary.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_Width", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern double get_Width_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_Width", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern double get_Width_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_put_Width", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_Width_32(nint doc, double val);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_put_Width", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_Width_64(nint doc, double val);
            /// <summary>
            /// Horizontal and vertical position pairs follow the same double pattern as Width.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_HPos", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern double get_HPos_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_HPos", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern double get_HPos_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_put_HPos", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_HPos_32(nint doc, double val);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_put_HPos", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_HPos_64(nint doc, double val);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_VPos", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern double get_VPos_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_VPos", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern double get_VPos_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_put_VPos", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_VPos_32(nint doc, double val);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_put_VPos", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_VPos_64(nint doc, double val);
            /// <summary>
            /// These getters return an nint that the wrappers below put into a managed struct
            /// without copying the data it points at.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_Color", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_Color_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_Color", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_Color_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_Pos", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_Pos_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_Pos", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_Pos_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_Rect", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_Rect_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_Rect", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_Rect_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_MediaBox", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_MediaBox_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_MediaBox", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_MediaBox_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_CropBox", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_CropBox_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_CropBox", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_CropBox_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_TextStyle", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_TextStyle_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_TextStyle", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_TextStyle_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_Transform", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_Transform_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_Transform", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_Transform_64(nint doc);
            /// <summary>
            /// A BStr return makes the marshaler copy the native BSTR into a managed string and
            /// then free the BSTR, so the native side hands over ownership of the text.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_License", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string get_License_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_License", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string get_License_64(nint doc);
            /// <summary>
            /// Root, Outline and LayerCount have only get_ bindings, so the matching wrappers are
            /// read-only.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_Root", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_Root_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_Root", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_Root_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_Outline", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_Outline_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_Outline", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_Outline_64(nint doc);
            /// <summary>
            /// Layer has both get_ and put_ bindings, unlike LayerCount.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_Layer", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_Layer_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_Layer", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_Layer_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_put_Layer", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_Layer_32(nint doc, int val);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_put_Layer", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_Layer_64(nint doc, int val);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_LayerCount", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_LayerCount_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_LayerCount", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_LayerCount_64(nint doc);
            /// <summary>
            /// Takes the position as an int and returns an int; neither value is interpreted on the
            /// managed side.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddPage", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddPage_32(nint doc, int pagePos);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddPage", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddPage_64(nint doc, int pagePos);
            /// <summary>
            /// A bool without MarshalAs defaults to a 4-byte Win32 BOOL in P/Invoke, so vert is
            /// sent as an int holding 0 or 1. Both strings go as UTF-16 pointers that stay valid
            /// only during the call.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddFont", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddFont_32(nint doc, string font, string lang, bool vert);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddFont", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddFont_64(nint doc, string font, string lang, bool vert);
            /// <summary>
            /// The text goes as one UTF-16 pointer, so native code learns its length from the
            /// terminating null character.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddText", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddText_32(nint doc, string text);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddText", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddText_64(nint doc, string text);
            /// <summary>
            /// prevID travels with the HTML text as a plain int.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddHtml", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddHtml_32(nint doc, string text, int prevID);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddHtml", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddHtml_64(nint doc, string text, int prevID);
            /// <summary>
            /// Four doubles in the fixed order x1, y1, x2, y2. All four share one type, so swapping
            /// two of them would pass the marshaler unnoticed.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddLine", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddLine_32(nint doc, double x1, double y1, double x2, double y2);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddLine", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddLine_64(nint doc, double x1, double y1, double x2, double y2);
            /// <summary>
            /// An out string marked BStr receives error text allocated by native code. The
            /// marshaler copies it and frees the BSTR, and a null BSTR becomes a null string.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddImageData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageData_32(nint doc, byte[] data, int len, int page, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddImageData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageData_64(nint doc, byte[] data, int len, int page, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// Path-based variant. The string goes as UTF-16, and errors come back through the same
            /// BSTR out pattern.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddImagePath", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImagePath_32(nint doc, string path, int page, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddImagePath", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImagePath_64(nint doc, string path, int page, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddImageFile", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageFile_32(nint doc, string path, int page, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddImageFile", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageFile_64(nint doc, string path, int page, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// At this level paged and disableCache are ints. The public wrappers turn their bool
            /// arguments into 1 or 0 before calling.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddImageHtml", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageHtml_32(nint doc, string html, int paged, int width, int disableCache, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddImageHtml", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageHtml_64(nint doc, string html, int paged, int width, int disableCache, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddImageUrl", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageUrl_32(nint doc, string url, int paged, int width, int disableCache, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddImageUrl", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageUrl_64(nint doc, string url, int paged, int width, int disableCache, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// callback is a raw nint here, not a delegate, so the marshaler creates no thunk for
            /// it and the caller supplies an address it manages itself.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddImageUrlGecko", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageUrlGecko_32(nint doc, string url, int width, nint callback, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddImageUrlGecko", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageUrlGecko_64(nint doc, string url, int width, nint callback, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// The ID, copy and chain variants each take a single int and return an int, with no
            /// error text out parameter.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddImageID", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageID_32(nint doc, int id);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddImageID", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageID_64(nint doc, int id);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddImageCopy", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageCopy_32(nint doc, int id);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddImageCopy", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageCopy_64(nint doc, int id);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddImageToChain", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageToChain_32(nint doc, int id);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddImageToChain", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageToChain_64(nint doc, int id);
            /// <summary>
            /// image is the raw pointer of a native image object. transparent is marshaled as a
            /// 4-byte BOOL.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddImageObj", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageObj_32(nint doc, nint image, bool transparent, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddImageObj", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageObj_64(nint doc, nint image, bool transparent, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// Takes two document pointers and a rectangle pointer, so both documents must stay
            /// alive for the whole call.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddImageDoc", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageDoc_32(nint doc, nint srcDoc, int page, nint rect);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddImageDoc", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageDoc_64(nint doc, nint srcDoc, int page, nint rect);
            /// <summary>
            /// Returns a BSTR that is copied into a managed string and freed. type goes in as
            /// UTF-16.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_GetInfo", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetInfo_32(nint doc, int id, string type);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_GetInfo", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetInfo_64(nint doc, int id, string type);
            /// <summary>
            /// FrameRect takes an extra inside flag that FillRect lacks. Both return an int.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_FrameRect", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int FrameRect_32(nint doc, double rx, double ry, bool inside);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_FrameRect", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int FrameRect_64(nint doc, double rx, double ry, bool inside);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_FillRect", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int FillRect_32(nint doc, double rx, double ry);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_FillRect", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int FillRect_64(nint doc, double rx, double ry);
            /// <summary>
            /// Removes by int id and returns nothing.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_DeleteItem", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void DeleteItem_32(nint doc, int id);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_DeleteItem", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void DeleteItem_64(nint doc, int id);
            /// <summary>
            /// The first pair binds NDoc_Save with the handle typed as nint, so the path overload
            /// can pass zero for the handle.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_Save", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void Save_32(nint doc, string path, nint handle, ManagedResource.ManagedResourceManager.InvokeDelegate conformer, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_Save", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void Save_64(nint doc, string path, nint handle, ManagedResource.ManagedResourceManager.InvokeDelegate conformer, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// The second pair binds the same entry point with a SafeFileHandle. For the length of
            /// the call the marshaler adds a reference to the handle, so it cannot be closed while
            /// native code writes through it, and then passes the raw handle value.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_Save", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void Save_32(nint doc, string path, SafeFileHandle handle, ManagedResource.ManagedResourceManager.InvokeDelegate conformer, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_Save", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void Save_64(nint doc, string path, SafeFileHandle handle, ManagedResource.ManagedResourceManager.InvokeDelegate conformer, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// The conformer delegate is called back from native code during the call. The output
            /// buffer comes back as a raw pointer plus a length, and the managed side gets no copy.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_GetData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void GetData_32(nint doc, ManagedResource.ManagedResourceManager.InvokeDelegate conformer, out nint outData, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_GetData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void GetData_64(nint doc, ManagedResource.ManagedResourceManager.InvokeDelegate conformer, out nint outData, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// The string overload binds NDoc_ConvertTextToData, while the byte[] overload below
            /// binds NDoc_ConvertATextToData, so C# overload resolution on the argument type
            /// decides which native function runs.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_ConvertTextToData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void ConvertTextToData_32(nint doc, int id, string str, int len, bool hex, bool noBreak, out nint outData, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_ConvertTextToData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void ConvertTextToData_64(nint doc, int id, string str, int len, bool hex, bool noBreak, out nint outData, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// In this byte[] form the array is pinned and passed by address; len is given
            /// separately.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_ConvertATextToData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void ConvertTextToData_32(nint doc, int id, byte[] str, int len, bool hex, bool noBreak, out nint outData, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_ConvertATextToData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void ConvertTextToData_64(nint doc, int id, byte[] str, int len, bool hex, bool noBreak, out nint outData, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// The password goes as UTF-16, and the validator delegate is marshaled as a function
            /// pointer that native code may call during the read.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_ReadPath", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void ReadPath_32(nint doc, string path, string pw, int flags, ManagedResource.ManagedResourceManager.InvokeDelegate validator, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_ReadPath", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void ReadPath_64(nint doc, string path, string pw, int flags, ManagedResource.ManagedResourceManager.InvokeDelegate validator, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// In-memory variant of ReadPath: the data array is pinned, and len is passed next to
            /// it rather than taken from its length.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_ReadData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void ReadData_32(nint doc, byte[] data, int len, string pw, int flags, ManagedResource.ManagedResourceManager.InvokeDelegate validator, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_ReadData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void ReadData_64(nint doc, byte[] data, int len, string pw, int flags, ManagedResource.ManagedResourceManager.InvokeDelegate validator, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// Three BOOL flags follow the two strings, in the order vert, subset, forceEmbed.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_EmbedFont", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int EmbedFont_32(nint doc, string font, string lang, bool vert, bool subset, bool forceEmbed);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_EmbedFont", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int EmbedFont_64(nint doc, string font, string lang, bool vert, bool subset, bool forceEmbed);
            /// <summary>
            /// Three setter variants differ only in the type of info: string, int or double. Each
            /// is keyed by an int id and a type string.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_SetInfo", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void SetInfo_32(nint doc, int id, string type, string info);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_SetInfo", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void SetInfo_64(nint doc, int id, string type, string info);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_SetInfoInt", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void SetInfoInt_32(nint doc, int id, string type, int info);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_SetInfoInt", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void SetInfoInt_64(nint doc, int id, string type, int info);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_SetInfoDouble", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void SetInfoDouble_32(nint doc, int id, string type, double info);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_SetInfoDouble", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void SetInfoDouble_64(nint doc, int id, string type, double info);
            /// <summary>
            /// expanded crosses as a 4-byte BOOL, and the int result is returned unchanged.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddBookmark", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddBookmark_32(nint doc, string title, bool expanded);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddBookmark", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddBookmark_64(nint doc, string title, bool expanded);
            /// <summary>
            /// The object text goes as a single UTF-16 string.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddObject", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddObject_32(nint doc, string obj);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddObject", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddObject_64(nint doc, string obj);
            /// <summary>
            /// Flatten takes only the document pointer and returns an int.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_Flatten", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int Flatten_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_Flatten", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int Flatten_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_Clear", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void Clear_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_Clear", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void Clear_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddGrid", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddGrid_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddGrid", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddGrid_64(nint doc);
            /// <summary>
            /// PageNumber is a separate get/put pair from Page, and the two converters below map
            /// between them.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_PageNumber", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_PageNumber_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_PageNumber", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_PageNumber_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_put_PageNumber", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_PageNumber_32(nint doc, int val);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_put_PageNumber", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_PageNumber_64(nint doc, int val);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_PageCount", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_PageCount_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_PageCount", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_PageCount_64(nint doc);
            /// <summary>
            /// Each converter takes one int and returns one int, in the direction its entry name
            /// gives.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_GetPageByNumber", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int GetPageByNumber_32(nint doc, int pageNumber);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_GetPageByNumber", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int GetPageByNumber_64(nint doc, int pageNumber);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_GetPageNumberByID", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int GetPageNumberByID_32(nint doc, int pageId);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_GetPageNumberByID", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int GetPageNumberByID_64(nint doc, int pageId);
            /// <summary>
            /// Returns a pointer that the instance wrapper puts into an NEncryption struct.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_Encryption", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_Encryption_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_Encryption", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_Encryption_64(nint doc);
            /// <summary>
            /// Passes two document pointers. The one being added stays a separate native object,
            /// with its own lifetime managed by whoever holds it.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_Append", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void Append_32(nint doc, nint docToAdd);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_Append", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void Append_64(nint doc, nint docToAdd);
            /// <summary>
            /// Six doubles then a BOOL, in the order start angle, end angle, centre x, centre y, x
            /// radius, y radius, filled.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddArc", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddArc_32(nint doc, double startDegrees, double endDegrees, double centerX, double centerY, double radiusX, double radiusY, bool filled);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddArc", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddArc_64(nint doc, double startDegrees, double endDegrees, double centerX, double centerY, double radiusX, double radiusY, bool filled);
            /// <summary>
            /// Options and Units are string properties carried as a BSTR on the way out and as
            /// UTF-16 on the way in.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_Options", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string get_Options_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_Options", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string get_Options_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_put_Options", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_Options_32(nint doc, string val);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_put_Options", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_Options_64(nint doc, string val);
            /// <summary>
            /// Same string get/put pattern as Options.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_Units", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string get_Units_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_Units", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string get_Units_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_put_Units", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_Units_32(nint doc, string val);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_put_Units", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_Units_64(nint doc, string val);
            /// <summary>
            /// A bool return without MarshalAs is read as a 4-byte BOOL, so any non-zero native
            /// value becomes true.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_TopDown", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern bool get_TopDown_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_TopDown", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern bool get_TopDown_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_put_TopDown", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_TopDown_32(nint doc, bool val);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_put_TopDown", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_TopDown_64(nint doc, bool val);
            /// <summary>
            /// Returns a raw pointer that the instance wrapper puts into an NSoup struct.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_Soup", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_Soup_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_Soup", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint get_Soup_64(nint doc);
            /// <summary>
            /// The colour space is an int property with both get_ and put_ bindings.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_get_ColorSpace", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_ColorSpace_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_get_ColorSpace", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int get_ColorSpace_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_put_ColorSpace", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_ColorSpace_32(nint doc, int val);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_put_ColorSpace", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void put_ColorSpace_64(nint doc, int val);
            /// <summary>
            /// Loads from a file path and returns an int, with error text through the BSTR out
            /// parameter.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddColorSpaceFile", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddColorSpaceFile_32(nint doc, string path, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddColorSpaceFile", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddColorSpaceFile_64(nint doc, string path, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddColorSpaceSpot", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddColorSpaceSpot_32(nint doc, string name, string color);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddColorSpaceSpot", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddColorSpaceSpot_64(nint doc, string name, string color);
            /// <summary>
            /// Oval takes only the filled flag, while Pie adds start and end angles in degrees.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddOval", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddOval_32(nint doc, bool filled);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddOval", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddOval_64(nint doc, bool filled);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddPie", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddPie_32(nint doc, double startDegrees, double endDegrees, bool filled);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddPie", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddPie_64(nint doc, double startDegrees, double endDegrees, bool filled);
            /// <summary>
            /// A double[] is pinned and passed as the address of its first element. index and count
            /// travel as separate ints.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddPolyDoubleArray", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddPolyDoubleArray_32(nint doc, double[] points, int index, int count, bool filled);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddPolyDoubleArray", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddPolyDoubleArray_64(nint doc, double[] points, int index, int count, bool filled);
            /// <summary>
            /// The int[] is pinned. index and count pick the part of it that native code is given.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_RemapPagesIntArray", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void RemapPagesIntArray_32(nint doc, int[] pages, int index, int count);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_RemapPagesIntArray", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void RemapPagesIntArray_64(nint doc, int[] pages, int index, int count);
            /// <summary>
            /// Option setters and getters come in double, string and int versions keyed by an int
            /// option code. Calling the setter of one type and the getter of another for the same
            /// code is not checked here.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_SetOptionDouble", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void SetOptionDouble_32(nint doc, int option, double val);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_SetOptionDouble", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void SetOptionDouble_64(nint doc, int option, double val);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_SetOptionString", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void SetOptionString_32(nint doc, int option, string val);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_SetOptionString", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void SetOptionString_64(nint doc, int option, string val);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_SetOptionInt", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void SetOptionInt_32(nint doc, int option, int val);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_SetOptionInt", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void SetOptionInt_64(nint doc, int option, int val);
            /// <summary>
            /// The string getter returns a BSTR that the marshaler copies and frees. The double and
            /// int getters return plain values.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_GetOptionDouble", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern double GetOptionDouble_32(nint doc, int option);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_GetOptionDouble", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern double GetOptionDouble_64(nint doc, int option);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_GetOptionString", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetOptionString_32(nint doc, int option);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_GetOptionString", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string GetOptionString_64(nint doc, int option);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_GetOptionInt", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int GetOptionInt_32(nint doc, int option);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_GetOptionInt", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int GetOptionInt_64(nint doc, int option);
            /// <summary>
            /// prepare is an OperationCallbackDelegate marshaled as a function pointer. It must
            /// stay reachable for as long as native code may call it during the save.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_RenderSave", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void RenderSave_32(nint doc, string path, OperationCallbackDelegate prepare, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_RenderSave", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void RenderSave_64(nint doc, string path, OperationCallbackDelegate prepare, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// Returns three outputs: a data pointer, its length as an int, and a separate
            /// reference pointer outRef.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_RenderGetData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void RenderGetData_32(nint doc, string path, out nint outData, out int outLen, out nint outRef, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_RenderGetData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void RenderGetData_64(nint doc, string path, out nint outData, out int outLen, out nint outRef, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// Writes into caller-supplied pixel memory at scan0. The memory must hold stride ×
            /// height bytes and stay fixed for the call.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_RenderGetBitmap", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void RenderGetBitmap_32(nint doc, int pixelFormat, int width, int height, int stride, nint scan0, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_RenderGetBitmap", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void RenderGetBitmap_64(nint doc, int pixelFormat, int width, int height, int stride, nint scan0, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// This is the only length here returned as uint rather than int.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_GetUnderlyingStreamData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void GetUnderlyingStreamData_32(nint doc, out nint outData, out uint outLen);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_GetUnderlyingStreamData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void GetUnderlyingStreamData_64(nint doc, out nint outData, out uint outLen);
            /// <summary>
            /// Takes method, index and flags as ints and the parameters as one UTF-16 string. It
            /// returns a BSTR result and can also set error text.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_InvokeMethod", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string InvokeMethod_32(nint doc, int method, int index, int flags, string parameters, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_InvokeMethod", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.BStr)]
            public static extern string InvokeMethod_64(nint doc, int method, int index, int flags, string parameters, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// Returns a render object pointer, and DeletePageRender releases it through the same
            /// document.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_CreatePageRender", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint CreatePageRender_32(nint doc, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_CreatePageRender", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern nint CreatePageRender_64(nint doc, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// Both the document pointer and the render pointer are passed, so the render must be
            /// deleted through the document that created it.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_DeletePageRender", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void DeletePageRender_32(nint doc, nint render);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_DeletePageRender", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void DeletePageRender_64(nint doc, nint render);
            /// <summary>
            /// The token goes as one UTF-16 string, and there is no result or error channel.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_MakeFieldsUnique", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void MakeFieldsUnique_32(nint doc, string token);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_MakeFieldsUnique", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void MakeFieldsUnique_64(nint doc, string token);
            /// <summary>
            /// outErr sits between disableCache and stage here, and the managed declaration must
            /// keep exactly the native parameter order, since the marshaler matches by position.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddImageUrlStaged", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageUrlStaged_32(nint doc, string url, int paged, int width, int disableCache, [MarshalAs(UnmanagedType.BStr)] out string outErr, int stage, string dumpPath);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddImageUrlStaged", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddImageUrlStaged_64(nint doc, string url, int paged, int width, int disableCache, [MarshalAs(UnmanagedType.BStr)] out string outErr, int stage, string dumpPath);
            /// <summary>
            /// Takes a native image pointer and returns an int, with error text through the BSTR
            /// out parameter.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_AddPattern", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddPattern_32(nint doc, nint image, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_AddPattern", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int AddPattern_64(nint doc, nint image, [MarshalAs(UnmanagedType.BStr)] out string outErr);
            /// <summary>
            /// The entry names here are GetPatternID and PutPatternID, not the get_/put_ style of
            /// the other properties.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_GetPatternID", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int GetPatternID_32(nint doc);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_GetPatternID", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern int GetPatternID_64(nint doc);
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_PutPatternID", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void PutPatternID_32(nint doc, int id);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_PutPatternID", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            public static extern void PutPatternID_64(nint doc, int id);
            /// <summary>
            /// The SafeArray return of VT_BSTR is converted by the marshaler into a managed
            /// string[]. There is no document argument, so the call works without any NDoc.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_GetExporters", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
            public static extern string[] GetExporters_32([MarshalAs(UnmanagedType.BStr)] out string outErr);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_GetExporters", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
            public static extern string[] GetExporters_64([MarshalAs(UnmanagedType.BStr)] out string outErr);
        }
        #endregion

        #region Raw

        /// <summary>
        /// Checks the pointer value only. A handle that has already gone through Delete still
        /// reports false, because Delete does not clear _p.
        /// </summary>
        public bool IsNull
        {
            get
            {
                return _p == IntPtr.Zero;
            }
        }
        /// <summary>
        /// Wraps an existing native pointer without creating, checking or taking ownership of it.
        /// GetContentStream uses it to look at the document its native caller already holds.
        /// </summary>
        internal NDoc(nint p)
        {
            _p = p;
        }
        /// <summary>
        /// Exposes the raw pointer to other wrappers in the assembly. Inside this struct,
        /// AddImageDoc and Append read _p directly from the other NDoc.
        /// </summary>
        internal nint P
        {
            get
            {
                return _p;
            }
        }
        /// <summary>
        /// A boxed NDoc compares by pointer through ==. Any other type, including null, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is NDoc && this == (NDoc)obj;
        }

        /// <summary>
        /// Hashes the pointer alone, so equal handles, which by == share a pointer, hash alike as
        /// the Equals contract requires.
        /// </summary>
        public override int GetHashCode()
        {
            return _p.GetHashCode();
        }

        /// <summary>
        /// Identity comparison of native addresses: two NDoc values are equal exactly when they
        /// wrap the same pointer, and two default values are equal to each other.
        /// </summary>
        public static bool operator ==(NDoc v0, NDoc v1)
        {
            return (nint)v0._p == (nint)v1._p;
        }

        /// <summary>
        /// The exact negation of ==, so the two operators always agree.
        /// </summary>
        public static bool operator !=(NDoc v0, NDoc v1)
        {
            return (nint)v0._p != (nint)v1._p;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Creates a native document and wraps its pointer. ManagedInvoke.Data is the same value
        /// DecompressFlate passes. The result is not checked here, so a caller that needs a live
        /// handle can test IsNull.
        /// </summary>
        public static NDoc New()
        {
            return new NDoc(Product.Uses32Bit ? N.New_32(ManagedInvoke.Data) : N.New_64(ManagedInvoke.Data));
        }

        /// <summary>
        /// Releases the native document but leaves _p as it was. NDoc is a value type, so clearing
        /// _p here would not reach other copies anyway, and no member should be used on any copy
        /// afterwards.
        /// </summary>
        public void Delete()
        {
            if (Product.Uses32Bit)
                N.Delete_32(_p);
            else
                N.Delete_64(_p);
        }

        /// <summary>
        /// Registers the managed host callback with this document. The caller must keep the
        /// delegate referenced while native code may call it, because the marshaled pointer does
        /// not root it.
        /// </summary>
        public void SetHost(HtmlCallback host)
        {
            if (Product.Uses32Bit)
                N.SetHost_32(_p, host);
            else
                N.SetHost_64(_p, host);
        }

        /// <summary>
        /// Registers the embed callback with this document. The same delegate lifetime rule as
        /// SetHost applies.
        /// </summary>
        public void SetHtmlEmbedCallback(HtmlEmbedCallback callback)
        {
            if (Product.Uses32Bit)
                N.SetHtmlEmbedCallback_32(_p, callback);
            else
                N.SetHtmlEmbedCallback_64(_p, callback);
        }

        /// <summary>
        /// All arguments pass through unchanged. removeCount and paramCount are not compared with
        /// removeList.Length or paramList.Length, so they must not exceed them.
        /// </summary>
        public void UpdateHtmlParams(string baseUrl, nint parameters, int[] removeList, int removeCount, int paramSize, HtmlParameterStruct[] paramList, int paramCount, nint extraParam)
        {
            if (Product.Uses32Bit)
                N.UpdateHtmlParams_32(_p, baseUrl, parameters, removeList, removeCount, paramSize, paramList, paramCount, extraParam);
            else
                N.UpdateHtmlParams_64(_p, baseUrl, parameters, removeList, removeCount, paramSize, paramList, paramCount, extraParam);
        }

        /// <summary>
        /// Each read and each write is a native call. Nothing is cached, and a read returns
        /// whatever the native side holds at that moment.
        /// </summary>
        public int Page
        {
            get
            {
                return Product.Uses32Bit? N.get_Page_32(_p) : N.get_Page_64(_p);
            }
            set
            {
                if (Product.Uses32Bit)
                    N.put_Page_32(_p, value);
                else
                    N.put_Page_64(_p, value);
            }
        }
        /// <summary>
        /// Int property forwarded through get_Font and put_Font. Like Page, it is not cached.
        /// </summary>
        public int Font
        {
            get
            {
                return Product.Uses32Bit ? N.get_Font_32(_p) : N.get_Font_64(_p);
            }
            set
            {
                if (Product.Uses32Bit)
                    N.put_Font_32(_p, value);
                else
                    N.put_Font_64(_p, value);
            }
        }
        /// <summary>
        /// Int get/put through the native font size pair, so any value set is a whole number.
        /// </summary>
        public int FontSize
        {
            get
            {
                return Product.Uses32Bit ? N.get_FontSize_32(_p) : N.get_FontSize_64(_p);
            }
            set
            {
                if (Product.Uses32Bit)
                    N.put_FontSize_32(_p, value);
                else
                    N.put_FontSize_64(_p, value);
            }
        }
        /// <summary>
        /// Double get/put forwarded without conversion in either direction.
        /// </summary>
        public double Width
        {
            get
            {
                return Product.Uses32Bit ? N.get_Width_32(_p) : N.get_Width_64(_p);
            }
            set
            {
                if (Product.Uses32Bit)
                    N.put_Width_32(_p, value);
                else
                    N.put_Width_64(_p, value);
            }
        }
        /// <summary>
        /// Double get/put for the horizontal position, forwarded without change.
        /// </summary>
        public double HPos
        {
            get
            {
                return Product.Uses32Bit ? N.get_HPos_32(_p) : N.get_HPos_64(_p);
            }
            set
            {
                if (Product.Uses32Bit)
                    N.put_HPos_32(_p, value);
                else
                    N.put_HPos_64(_p, value);
            }
        }
        /// <summary>
        /// Double get/put for the vertical position, forwarded without change.
        /// </summary>
        public double VPos
        {
            get
            {
                return Product.Uses32Bit ? N.get_VPos_32(_p) : N.get_VPos_64(_p);
            }
            set
            {
                if (Product.Uses32Bit)
                    N.put_VPos_32(_p, value);
                else
                    N.put_VPos_64(_p, value);
            }
        }
        /// <summary>
        /// Written as a method rather than a property. Each call wraps the pointer returned at that
        /// moment in a new NColor, so two calls give two separate wrappers.
        /// </summary>
        public NColor get_Color()
        {
            return new NColor(Product.Uses32Bit ? N.get_Color_32(_p) : N.get_Color_64(_p));
        }
        /// <summary>
        /// Same pattern as get_Color, giving an NPoint around the returned pointer.
        /// </summary>
        public NPoint get_Pos()
        {
            return new NPoint(Product.Uses32Bit ? N.get_Pos_32(_p) : N.get_Pos_64(_p));
        }
        /// <summary>
        /// Rect, MediaBox and CropBox each wrap a pointer from their own entry point in a new
        /// NRect.
        /// </summary>
        public NRect get_Rect()
        {
            return new NRect(Product.Uses32Bit ? N.get_Rect_32(_p) : N.get_Rect_64(_p));
        }
        /// <summary>
        /// NRect built around the MediaBox pointer the native side returns.
        /// </summary>
        public NRect get_MediaBox()
        {
            return new NRect(Product.Uses32Bit ? N.get_MediaBox_32(_p) : N.get_MediaBox_64(_p));
        }
        /// <summary>
        /// NRect built around the CropBox pointer the native side returns.
        /// </summary>
        public NRect get_CropBox()
        {
            return new NRect(Product.Uses32Bit ? N.get_CropBox_32(_p) : N.get_CropBox_64(_p));
        }
        /// <summary>
        /// Wraps the returned pointer in an NTextStyle on each call.
        /// </summary>
        public NTextStyle get_TextStyle()
        {
            return new NTextStyle(Product.Uses32Bit ? N.get_TextStyle_32(_p) : N.get_TextStyle_64(_p));
        }
        /// <summary>
        /// Wraps the returned pointer in an NTransform on each call.
        /// </summary>
        public NTransform get_Transform()
        {
            return new NTransform(Product.Uses32Bit ? N.get_Transform_32(_p) : N.get_Transform_64(_p));
        }
        /// <summary>
        /// Read-only string copied out of a native BSTR on each access.
        /// </summary>
        public string License
        {
            get
            {
                return Product.Uses32Bit? N.get_License_32(_p) : N.get_License_64(_p);
            }
        }
        /// <summary>
        /// Read-only int with no setter, because only get_Root is bound.
        /// </summary>
        public int Root
        {
            get
            {
                return Product.Uses32Bit ? N.get_Root_32(_p) : N.get_Root_64(_p);
            }
        }
        /// <summary>
        /// Read-only int with no setter, because only get_Outline is bound.
        /// </summary>
        public int Outline
        {
            get
            {
                return Product.Uses32Bit ? N.get_Outline_32(_p) : N.get_Outline_64(_p);
            }
        }
        /// <summary>
        /// Read/write int. The value is stored and read back natively, so nothing on the managed
        /// side limits it to the range LayerCount reports.
        /// </summary>
        public int Layer
        {
            get
            {
                return Product.Uses32Bit ? N.get_Layer_32(_p) : N.get_Layer_64(_p);
            }
            set
            {
                if (Product.Uses32Bit)
                    N.put_Layer_32(_p, value);
                else
                    N.put_Layer_64(_p, value);
            }
        }
        /// <summary>
        /// Read-only count from native code, taken fresh on each access.
        /// </summary>
        public int LayerCount
        {
            get
            {
                return Product.Uses32Bit ? N.get_LayerCount_32(_p) : N.get_LayerCount_64(_p);
            }
        }
        /// <summary>
        /// Forwards pagePos and returns the native int result unchanged.
        /// </summary>
        public int AddPage(int pagePos)
        {
            return Product.Uses32Bit ? N.AddPage_32(_p, pagePos) : N.AddPage_64(_p, pagePos);
        }
        /// <summary>
        /// vert becomes a 4-byte BOOL. The int result from native code is returned unchanged.
        /// </summary>
        public int AddFont(string font, string lang, bool vert)
        {
            return Product.Uses32Bit ? N.AddFont_32(_p, font, lang, vert) : N.AddFont_64(_p, font, lang, vert);
        }
        /// <summary>
        /// The string is passed during the call only, so native code must copy anything it keeps.
        /// </summary>
        public int AddText(string text)
        {
            return Product.Uses32Bit ? N.AddText_32(_p, text) : N.AddText_64(_p, text);
        }
        /// <summary>
        /// Forwards the HTML text with prevID and returns the native int as given.
        /// </summary>
        public int AddHtml(string text, int prevID)
        {
            return Product.Uses32Bit ? N.AddHtml_32(_p, text, prevID) : N.AddHtml_64(_p, text, prevID);
        }
        /// <summary>
        /// The coordinates go in the order x1, y1, x2, y2, the same order as the native
        /// declaration.
        /// </summary>
        public int AddLine(double x1, double y1, double x2, double y2)
        {
            return Product.Uses32Bit ? N.AddLine_32(_p, x1, y1, x2, y2) : N.AddLine_64(_p, x1, y1, x2, y2);
        }
        /// <summary>
        /// len must not exceed data.Length, because native code receives only the pinned array's
        /// address and this count.
        /// </summary>
        public int AddImageData(byte[] data, int len, int page, out string outErr)
        {
            return Product.Uses32Bit ? N.AddImageData_32(_p, data, len, page, out outErr) : N.AddImageData_64(_p, data, len, page, out outErr);
        }
        /// <summary>
        /// Gives a file path to native code after an optional permission demand, and returns the
        /// int result with error text in outErr.
        /// </summary>
        public int AddImagePath(string path, int page, out string outErr)
        {
            // The demand runs only when FileUtils.FilePathIsValid accepts path; otherwise the
            // string goes to native code untouched. Because path is passed by ref, DemandSpecial
            // can replace it, and the replaced value is what native code receives.
            if (FileUtils.FilePathIsValid(path))
                XPath.DemandSpecial(System.Security.Permissions.FileIOPermissionAccess.Read, ref path);
            return Product.Uses32Bit ? N.AddImagePath_32(_p, path, page, out outErr) : N.AddImagePath_64(_p, path, page, out outErr);
        }
        /// <summary>
        /// Makes the same conditional read demand as AddImagePath, but calls the separate
        /// NDoc_AddImageFile entry point.
        /// </summary>
        public int AddImageFile(string path, int page, out string outErr)
        {
            if (FileUtils.FilePathIsValid(path))
                XPath.DemandSpecial(System.Security.Permissions.FileIOPermissionAccess.Read, ref path);
            return Product.Uses32Bit ? N.AddImageFile_32(_p, path, page, out outErr) : N.AddImageFile_64(_p, path, page, out outErr);
        }
        /// <summary>
        /// Turns paged and disableCache into 1 or 0, because the native signature takes ints. width
        /// goes through unchanged.
        /// </summary>
        public int AddImageHtml(string html, bool paged, int width, bool disableCache, out string outErr)
        {
            return Product.Uses32Bit ? N.AddImageHtml_32(_p, html, paged ? 1 : 0, width, disableCache ? 1 : 0, out outErr) : N.AddImageHtml_64(_p, html, paged ? 1 : 0, width, disableCache ? 1 : 0, out outErr);
        }
        /// <summary>
        /// Same bool-to-int conversion as AddImageHtml, but the first string is a URL rather than
        /// markup.
        /// </summary>
        public int AddImageUrl(string url, bool paged, int width, bool disableCache, out string outErr)
        {
            return Product.Uses32Bit ? N.AddImageUrl_32(_p, url, paged ? 1 : 0, width, disableCache ? 1 : 0, out outErr) : N.AddImageUrl_64(_p, url, paged ? 1 : 0, width, disableCache ? 1 : 0, out outErr);
        }
        /// <summary>
        /// Adds stage and dumpPath after outErr, in the same order as the native declaration.
        /// </summary>
        public int AddImageUrlStaged(string url, bool paged, int width, bool disableCache, out string outErr, int stage, string dumpPath)
        {
            return Product.Uses32Bit ? N.AddImageUrlStaged_32(_p, url, paged ? 1 : 0, width, disableCache ? 1 : 0, out outErr, stage, dumpPath) : N.AddImageUrlStaged_64(_p, url, paged ? 1 : 0, width, disableCache ? 1 : 0, out outErr, stage, dumpPath);
        }
        /// <summary>
        /// callback is already a raw address, so no delegate is marshaled and its lifetime is
        /// entirely up to the caller.
        /// </summary>
        public int AddImageUrlGecko(string url, int width, nint callback, out string outErr)
        {
            return Product.Uses32Bit ? N.AddImageUrlGecko_32(_p, url, width, callback, out outErr) : N.AddImageUrlGecko_64(_p, url, width, callback, out outErr);
        }
        /// <summary>
        /// Takes an existing id and returns the native int result.
        /// </summary>
        public int AddImageID(int id)
        {
            return Product.Uses32Bit ? N.AddImageID_32(_p, id) : N.AddImageID_64(_p, id);
        }
        /// <summary>
        /// Forwards the id to the copy entry point and returns its int.
        /// </summary>
        public int AddImageCopy(int id)
        {
            return Product.Uses32Bit ? N.AddImageCopy_32(_p, id) : N.AddImageCopy_64(_p, id);
        }
        /// <summary>
        /// Forwards the id to the chain entry point and returns its int.
        /// </summary>
        public int AddImageToChain(int id)
        {
            return Product.Uses32Bit ? N.AddImageToChain_32(_p, id) : N.AddImageToChain_64(_p, id);
        }
        /// <summary>
        /// Passes image.P, the raw pointer of the NImage, and transparent as a BOOL.
        /// </summary>
        public int AddImageObj(NImage image, bool transparent, out string outErr)
        {
            return Product.Uses32Bit ? N.AddImageObj_32(_p, image.P, transparent, out outErr) : N.AddImageObj_64(_p, image.P, transparent, out outErr);
        }
        /// <summary>
        /// Reads srcDoc._p directly, which is allowed because it is the same struct type, and
        /// passes rect.P. Both documents must be alive during the call.
        /// </summary>
        public int AddImageDoc(NDoc srcDoc, int page, NRect rect)
        {
            return Product.Uses32Bit ? N.AddImageDoc_32(_p, srcDoc._p, page, rect.P) : N.AddImageDoc_64(_p, srcDoc._p, page, rect.P);
        }
        #endregion

        #region Control

        /// <summary>
        /// Returns a managed copy of the native BSTR for the given id and type string.
        /// </summary>
        public string GetInfo(int id, string type)
        {
            return Product.Uses32Bit ? N.GetInfo_32(_p, id, type) : N.GetInfo_64(_p, id, type);
        }
        /// <summary>
        /// rx and ry are passed as doubles and inside as a BOOL. The int result is returned
        /// unchanged.
        /// </summary>
        public int FrameRect(double rx, double ry, bool inside)
        {
            return Product.Uses32Bit ? N.FrameRect_32(_p, rx, ry, inside) : N.FrameRect_64(_p, rx, ry, inside);
        }
        /// <summary>
        /// Like FrameRect but without the inside flag.
        /// </summary>
        public int FillRect(double rx, double ry)
        {
            return Product.Uses32Bit ? N.FillRect_32(_p, rx, ry) : N.FillRect_64(_p, rx, ry);
        }
        /// <summary>
        /// No result is returned, so whether the id existed cannot be seen here.
        /// </summary>
        public void DeleteItem(int id)
        {
            if (Product.Uses32Bit)
                N.DeleteItem_32(_p, id);
            else
                N.DeleteItem_64(_p, id);
        }
        #endregion

        #region Import Export

        /// <summary>
        /// Path form of Save. It first demands write permission on path, then calls native code
        /// with a zero handle, so the path is the only target it names.
        /// </summary>
        public void Save(string path, ManagedResource.ManagedResourceManager.InvokeDelegate conformer, out string outErr)
        {
            // Because path is passed by ref, the value native code receives is whatever
            // DemandSpecial leaves in it.
            XPath.DemandSpecial(FileIOPermissionAccess.Write, ref path);
            if (Product.Uses32Bit)
                N.Save_32(_p, path, IntPtr.Zero, conformer, out outErr);
            else
                N.Save_64(_p, path, IntPtr.Zero, conformer, out outErr);
        }
        /// <summary>
        /// Handle form of Save. It passes a null path and the open handle, the reverse of the path
        /// overload, and makes no permission demand.
        /// </summary>
        public void Save(SafeFileHandle handle, ManagedResource.ManagedResourceManager.InvokeDelegate conformer, out string outErr)
        {
            if (Product.Uses32Bit)
                N.Save_32(_p, null, handle, conformer, out outErr);
            else
                N.Save_64(_p, null, handle, conformer, out outErr);
        }
        /// <summary>
        /// Returns the saved bytes as a native pointer and length. The managed side does not copy
        /// them here.
        /// </summary>
        public void GetData(ManagedResource.ManagedResourceManager.InvokeDelegate conformer, out nint outData, out int outLen, out string outErr)
        {
            if (Product.Uses32Bit)
                N.GetData_32(_p, conformer, out outData, out outLen, out outErr);
            else
                N.GetData_64(_p, conformer, out outData, out outLen, out outErr);
        }
        /// <summary>
        /// String input is bound to NDoc_ConvertTextToData. len is passed next to the string, not
        /// taken from str.Length.
        /// </summary>
        public void ConvertTextToData(int id, string str, int len, bool hex, bool noBreak, out nint outData, out int outLen, out string outErr)
        {
            if (Product.Uses32Bit)
                N.ConvertTextToData_32(_p, id, str, len, hex, noBreak, out outData, out outLen, out outErr);
            else
                N.ConvertTextToData_64(_p, id, str, len, hex, noBreak, out outData, out outLen, out outErr);
        }
        /// <summary>
        /// byte[] input is bound to NDoc_ConvertATextToData, with the array pinned for the call.
        /// </summary>
        public void ConvertTextToData(int id, byte[] str, int len, bool hex, bool noBreak, out nint outData, out int outLen, out string outErr)
        {
            if (Product.Uses32Bit)
                N.ConvertTextToData_32(_p, id, str, len, hex, noBreak, out outData, out outLen, out outErr);
            else
                N.ConvertTextToData_64(_p, id, str, len, hex, noBreak, out outData, out outLen, out outErr);
        }
        /// <summary>
        /// Demands read permission before reading, and the native read uses the path as it stands
        /// after that demand. validator can be called back during the read.
        /// </summary>
        public void ReadPath(string path, string pw, int flags, ManagedResource.ManagedResourceManager.InvokeDelegate validator, out string outErr)
        {
            XPath.DemandSpecial(FileIOPermissionAccess.Read, ref path);
            if (Product.Uses32Bit)
                N.ReadPath_32(_p, path, pw, flags, validator, out outErr);
            else
                N.ReadPath_64(_p, path, pw, flags, validator, out outErr);
        }
        /// <summary>
        /// In-memory form of ReadPath with no permission step. The data array is pinned, and len
        /// must not exceed its length.
        /// </summary>
        public void ReadData(byte[] data, int len, string pw, int flags, ManagedResource.ManagedResourceManager.InvokeDelegate validator, out string outErr)
        {
            if (Product.Uses32Bit)
                N.ReadData_32(_p, data, len, pw, flags, validator, out outErr);
            else
                N.ReadData_64(_p, data, len, pw, flags, validator, out outErr);
        }
        /// <summary>
        /// The three flags are sent as BOOLs in the order vert, subset, forceEmbed, and the int
        /// result is returned unchanged.
        /// </summary>
        public int EmbedFont(string font, string lang, bool vert, bool subset, bool forceEmbed)
        {
            return Product.Uses32Bit ? N.EmbedFont_32(_p, font, lang, vert, subset, forceEmbed) : N.EmbedFont_64(_p, font, lang, vert, subset, forceEmbed);
        }
        #endregion

        #region Bookmark

        /// <summary>
        /// Sets a string value for the given id and type.
        /// </summary>
        public void SetInfo(int id, string type, string info)
        {
            if (Product.Uses32Bit)
                N.SetInfo_32(_p, id, type, info);
            else
                N.SetInfo_64(_p, id, type, info);
        }
        /// <summary>
        /// Same as SetInfo but sends info as an int.
        /// </summary>
        public void SetInfoInt(int id, string type, int info)
        {
            if (Product.Uses32Bit)
                N.SetInfoInt_32(_p, id, type, info);
            else
                N.SetInfoInt_64(_p, id, type, info);
        }
        /// <summary>
        /// Same as SetInfo but sends info as a double.
        /// </summary>
        public void SetInfoDouble(int id, string type, double info)
        {
            if (Product.Uses32Bit)
                N.SetInfoDouble_32(_p, id, type, info);
            else
                N.SetInfoDouble_64(_p, id, type, info);
        }
        /// <summary>
        /// Forwards the title and the expanded flag, and returns the native int.
        /// </summary>
        public int AddBookmark(string title, bool expanded)
        {
            return Product.Uses32Bit ? N.AddBookmark_32(_p, title, expanded) : N.AddBookmark_64(_p, title, expanded);
        }
        #endregion

        #region Object
        /// <summary>
        /// Gives the object text to native code and returns its int result.
        /// </summary>
        public int AddObject(string obj)
        {
            return Product.Uses32Bit ? N.AddObject_32(_p, obj) : N.AddObject_64(_p, obj);
        }
        /// <summary>
        /// Takes no arguments beyond the document and returns the native int unchanged.
        /// </summary>
        public int Flatten()
        {
            return Product.Uses32Bit ? N.Flatten_32(_p) : N.Flatten_64(_p);
        }
        /// <summary>
        /// Clears native state and returns nothing. The handle itself stays valid, unlike after
        /// Delete.
        /// </summary>
        public void Clear()
        {
            if (Product.Uses32Bit)
                N.Clear_32(_p);
            else
                N.Clear_64(_p);
        }
        /// <summary>
        /// Document-only call that returns the native int.
        /// </summary>
        public int AddGrid()
        {
            return Product.Uses32Bit ? N.AddGrid_32(_p) : N.AddGrid_64(_p);
        }
        #endregion

        #region Document

        /// <summary>
        /// A separate get/put pair from Page. Each access is a native call, with no caching.
        /// </summary>
        public int PageNumber
        {
            get
            {
                return Product.Uses32Bit ? N.get_PageNumber_32(_p) : N.get_PageNumber_64(_p);
            }
            set
            {
                if (Product.Uses32Bit)
                    N.put_PageNumber_32(_p, value);
                else
                    N.put_PageNumber_64(_p, value);
            }
        }
        /// <summary>
        /// Read-only count fetched from native code on each access.
        /// </summary>
        public int PageCount
        {
            get
            {
                return Product.Uses32Bit ? N.get_PageCount_32(_p) : N.get_PageCount_64(_p);
            }
        }
        /// <summary>
        /// Converts a page number into the int the native side returns for it.
        /// </summary>
        public int GetPageByNumber(int pageNumber)
        {
            return Product.Uses32Bit ? N.GetPageByNumber_32(_p, pageNumber) : N.GetPageByNumber_64(_p, pageNumber);
        }
        /// <summary>
        /// Converts the other way, from a page id to its number.
        /// </summary>
        public int GetPageNumberByID(int pageId)
        {
            return Product.Uses32Bit ? N.GetPageNumberByID_32(_p, pageId) : N.GetPageNumberByID_64(_p, pageId);
        }
        /// <summary>
        /// Wraps the returned pointer in a new NEncryption on each call.
        /// </summary>
        public NEncryption get_Encryption()
        {
            return new NEncryption(Product.Uses32Bit ? N.get_Encryption_32(_p) : N.get_Encryption_64(_p));
        }
        /// <summary>
        /// Passes docToAdd._p. docToAdd stays a separate handle, and its own Delete is still up to
        /// whoever holds it.
        /// </summary>
        public void Append(NDoc docToAdd)
        {
            if (Product.Uses32Bit)
                N.Append_32(_p, docToAdd._p);
            else
                N.Append_64(_p, docToAdd._p);
        }
        /// <summary>
        /// All seven values go in the native order, with filled as a BOOL.
        /// </summary>
        public int AddArc(double startDegrees, double endDegrees, double centerX, double centerY, double radiusX, double radiusY, bool filled)
        {
            return Product.Uses32Bit ? N.AddArc_32(_p, startDegrees, endDegrees, centerX, centerY, radiusX, radiusY, filled) : N.AddArc_64(_p, startDegrees, endDegrees, centerX, centerY, radiusX, radiusY, filled);
        }
        #endregion

        #region Configure

        /// <summary>
        /// String property: reads are copied out of a BSTR, and writes go as UTF-16.
        /// </summary>
        public string Options
        {
            get
            {
                return Product.Uses32Bit ? N.get_Options_32(_p) : N.get_Options_64(_p);
            }
            set
            {
                if (Product.Uses32Bit)
                    N.put_Options_32(_p, value);
                else
                    N.put_Options_64(_p, value);
            }
        }
        /// <summary>
        /// Same string get/put pattern as Options.
        /// </summary>
        public string Units
        {
            get
            {
                return Product.Uses32Bit? N.get_Units_32(_p) : N.get_Units_64(_p);
            }
            set
            {
                if (Product.Uses32Bit)
                    N.put_Units_32(_p, value);
                else
                    N.put_Units_64(_p, value);
            }
        }
        /// <summary>
        /// A 4-byte BOOL in both directions, so any non-zero native value reads as true.
        /// </summary>
        public bool TopDown
        {
            get
            {
                return Product.Uses32Bit ? N.get_TopDown_32(_p) : N.get_TopDown_64(_p);
            }
            set
            {
                if (Product.Uses32Bit)
                    N.put_TopDown_32(_p, value);
                else
                    N.put_TopDown_64(_p, value);
            }
        }
        /// <summary>
        /// Wraps the returned pointer in a new NSoup on each call.
        /// </summary>
        public NSoup get_Soup()
        {
            return new NSoup(Product.Uses32Bit ? N.get_Soup_32(_p) : N.get_Soup_64(_p));
        }
        /// <summary>
        /// Int property forwarded through the native get/put pair.
        /// </summary>
        public int ColorSpace
        {
            get
            {
                return Product.Uses32Bit ? N.get_ColorSpace_32(_p) : N.get_ColorSpace_64(_p);
            }
            set
            {
                if (Product.Uses32Bit)
                    N.put_ColorSpace_32(_p, value);
                else
                    N.put_ColorSpace_64(_p, value);
            }
        }
        /// <summary>
        /// Makes the same conditional read demand as AddImagePath before the path reaches native
        /// code.
        /// </summary>
        public int AddColorSpaceFile(string path, out string outErr)
        {
            if (FileUtils.FilePathIsValid(path))
                XPath.DemandSpecial(System.Security.Permissions.FileIOPermissionAccess.Read, ref path);
            return Product.Uses32Bit ? N.AddColorSpaceFile_32(_p, path, out outErr) : N.AddColorSpaceFile_64(_p, path, out outErr);
        }
        /// <summary>
        /// Both strings pass through unchanged, and the int result is returned.
        /// </summary>
        public int AddColorSpaceSpot(string name, string color)
        {
            return Product.Uses32Bit ? N.AddColorSpaceSpot_32(_p, name, color) : N.AddColorSpaceSpot_64(_p, name, color);
        }
        #endregion

        #region AddShape

        /// <summary>
        /// The only argument is filled, sent as a BOOL.
        /// </summary>
        public int AddOval(bool filled)
        {
            return Product.Uses32Bit ? N.AddOval_32(_p, filled) : N.AddOval_64(_p, filled);
        }
        /// <summary>
        /// The angles are passed in degrees with a filled BOOL, and the int result is returned.
        /// </summary>
        public int AddPie(double startDegrees, double endDegrees, bool filled)
        {
            return Product.Uses32Bit ? N.AddPie_32(_p, startDegrees, endDegrees, filled) : N.AddPie_64(_p, startDegrees, endDegrees, filled);
        }
        /// <summary>
        /// index and count are forwarded unchanged and are not checked against points.Length here.
        /// </summary>
        public int AddPolyDoubleArray(double[] points, int index, int count, bool filled)
        {
            return Product.Uses32Bit ? N.AddPolyDoubleArray_32(_p, points, index, count, filled) : N.AddPolyDoubleArray_64(_p, points, index, count, filled);
        }
        #endregion

        #region Set
        /// <summary>
        /// index and count pick the span of pages that native code receives, with no range check on
        /// this side.
        /// </summary>
        public void RemapPagesIntArray(int[] pages, int index, int count)
        {
            if (Product.Uses32Bit)
                N.RemapPagesIntArray_32(_p, pages, index, count);
            else
                N.RemapPagesIntArray_64(_p, pages, index, count);
        }
        #endregion

        #region Options
        /// <summary>
        /// Each setter takes an int option code, and the value's type picks the entry point.
        /// </summary>
        public void SetOptionDouble(int option, double val)
        {
            if (Product.Uses32Bit)
                N.SetOptionDouble_32(_p, option, val);
            else
                N.SetOptionDouble_64(_p, option, val);
        }
        /// <summary>
        /// The string value is sent as UTF-16 for the given option code.
        /// </summary>
        public void SetOptionString(int option, string val)
        {
            if (Product.Uses32Bit)
                N.SetOptionString_32(_p, option, val);
            else
                N.SetOptionString_64(_p, option, val);
        }
        /// <summary>
        /// The int value is sent for the given option code.
        /// </summary>
        public void SetOptionInt(int option, int val)
        {
            if (Product.Uses32Bit)
                N.SetOptionInt_32(_p, option, val);
            else
                N.SetOptionInt_64(_p, option, val);
        }
        /// <summary>
        /// Returns the double native code holds for the option code.
        /// </summary>
        public double GetOptionDouble(int option)
        {
            return Product.Uses32Bit ? N.GetOptionDouble_32(_p, option) : N.GetOptionDouble_64(_p, option);
        }
        /// <summary>
        /// Returns a managed copy of the option's BSTR value.
        /// </summary>
        public string GetOptionString(int option)
        {
            return Product.Uses32Bit ? N.GetOptionString_32(_p, option) : N.GetOptionString_64(_p, option);
        }
        /// <summary>
        /// Returns the int native code holds for the option code.
        /// </summary>
        public int GetOptionInt(int option)
        {
            return Product.Uses32Bit ? N.GetOptionInt_32(_p, option) : N.GetOptionInt_64(_p, option);
        }
        #endregion

        #region Render

        /// <summary>
        /// Renders straight to a file. It demands write permission before the call, and prepare may
        /// be called back while rendering runs.
        /// </summary>
        public void RenderSave(string path, OperationCallbackDelegate prepare, out string outErr)
        {
            // Because path is passed by ref, native code receives whatever DemandSpecial leaves in
            // it.
            XPath.DemandSpecial(System.Security.Permissions.FileIOPermissionAccess.Write, ref path);
            if (Product.Uses32Bit)
                N.RenderSave_32(_p, path, prepare, out outErr);
            else
                N.RenderSave_64(_p, path, prepare, out outErr);
        }
        /// <summary>
        /// path goes straight to native code here. The result comes back as a data pointer, an int
        /// length and a separate outRef pointer.
        /// </summary>
        public void RenderGetData(string path, out nint outData, out int outLen, out nint outRef, out string outErr)
        {
            if (Product.Uses32Bit)
                N.RenderGetData_32(_p, path, out outData, out outLen, out outRef, out outErr);
            else
                N.RenderGetData_64(_p, path, out outData, out outLen, out outRef, out outErr);
        }
        /// <summary>
        /// Renders into caller-owned pixel memory at scan0, which must hold stride × height bytes
        /// and stay fixed for the call.
        /// </summary>
        public void RenderGetBitmap(int pixelFormat, int width, int height, int stride, nint scan0, out string outErr)
        {
            if (Product.Uses32Bit)
                N.RenderGetBitmap_32(_p, pixelFormat, width, height, stride, scan0, out outErr);
            else
                N.RenderGetBitmap_64(_p, pixelFormat, width, height, stride, scan0, out outErr);
        }
        /// <summary>
        /// Returns a pointer and a uint length for the document's underlying stream data.
        /// </summary>
        public void GetUnderlyingStreamData(out nint outData, out uint outLen)
        {
            if (Product.Uses32Bit)
                N.GetUnderlyingStreamData_32(_p, out outData, out outLen);
            else
                N.GetUnderlyingStreamData_64(_p, out outData, out outLen);
        }
        /// <summary>
        /// A general native call selected by an int method code. It returns a BSTR result and may
        /// set error text.
        /// </summary>
        public string InvokeMethod(int method, int index, int flags, string parameters, out string outErr)
        {
            return Product.Uses32Bit ? N.InvokeMethod_32(_p, method, index, flags, parameters, out outErr) : N.InvokeMethod_64(_p, method, index, flags, parameters, out outErr);
        }
        /// <summary>
        /// Wraps the returned render pointer in a new NRender. Error text comes back through
        /// outErr.
        /// </summary>
        public NRender CreatePageRender(out string outErr)
        {
            return new NRender(Product.Uses32Bit ? N.CreatePageRender_32(_p, out outErr) : N.CreatePageRender_64(_p, out outErr));
        }
        /// <summary>
        /// Deletes the render through this document. The render should be released by the same
        /// document that created it.
        /// </summary>
        public void DeletePageRender(NRender render)
        {
            if (Product.Uses32Bit)
                N.DeletePageRender_32(_p, render.P);
            else
                N.DeletePageRender_64(_p, render.P);
        }
        #endregion

        #region Fields

        /// <summary>
        /// Sends the token string and returns nothing.
        /// </summary>
        public void MakeFieldsUnique(string token)
        {
            if (Product.Uses32Bit)
                N.MakeFieldsUnique_32(_p, token);
            else
                N.MakeFieldsUnique_64(_p, token);
        }
        #endregion

        #region AddPattern

        /// <summary>
        /// Passes image.P and returns the native int, with error text through outErr.
        /// </summary>
        public int AddPattern(NImage image, out string outErr)
        {
            return Product.Uses32Bit ? N.AddPattern_32(_p, image.P, out outErr) : N.AddPattern_64(_p, image.P, out outErr);
        }
        /// <summary>
        /// Int property bound to GetPatternID and PutPatternID.
        /// </summary>
        public int PatternID
        {
            get
            {
                return Product.Uses32Bit ? N.GetPatternID_32(_p) : N.GetPatternID_64(_p);
            }
            set
            {
                if (Product.Uses32Bit)
                    N.PutPatternID_32(_p, value);
                else
                    N.PutPatternID_64(_p, value);
            }
        }
        #endregion

        #region Content

        /// <summary>
        /// Static, because no document pointer is involved. The string array comes from the native
        /// SafeArray result.
        /// </summary>
        public static string[] GetExporters(out string outErr)
        {
            return Product.Uses32Bit ? N.GetExporters_32(out outErr) : N.GetExporters_64(out outErr);
        }

        /// <summary>
        /// Values must match the numbers native code passes as type. SwfVector is 1, and 0 names no
        /// member, so a type of 0 reaches the unsupported-type error.
        /// </summary>
        public enum ContentStreamType
        {
            SwfVector = 1,
        };

        /// <summary>
        /// Native code calls this through GetContentStreamDelegate. It wraps each non-zero pointer,
        /// copies the numeric lists into managed arrays, and dispatches on type. It returns either
        /// the SwfUtils result or null with outErr set. Exceptions thrown in the try block become
        /// outErr text, and the finally block disposes every wrapper that was built.
        /// </summary>
        public static string GetContentStream(ContentStreamType type, nint pDoc, int pageId, nint pStreamObj, nint pDictObj, nint pRect, nint pTransform, nint int32List, int int32Count, nint doubleList, int doubleCount, string[] stringList, int stringCount, nint ptrList, int ptrCount, out string outErr)
        {
            // Declared before try so finally can see them. Each stays null unless its pointer was
            // non-zero, which is how finally knows what to dispose.
            StreamObject streamObj = null;
            IndirectObject dictObj = null;
            XRect rect = null;
            XTransform transform = null;
            // doc is created only for a non-zero pDoc, and the object, rect and transform wrappers
            // below are all built against it.
            ReincarnatedDoc doc = null;
            try
            {
                if (pDoc != IntPtr.Zero)
                {
                    // Reincarnate is given an NDoc built from the caller's pointer. New is not
                    // called, so no new native document is made here.
                    doc = new ReincarnatedDoc();
                    doc.Reincarnate(new NDoc(pDoc));
                }
                // The as cast gives null when the factory returns something that is not a
                // StreamObject, and the check below turns that into an error.
                if (pStreamObj != IntPtr.Zero)
                    streamObj = IndirectObjectFactory.Create(new NIndirectObject(pStreamObj), doc.ObjectSoup) as StreamObject;
                // Accepts any IndirectObject kind, so unlike streamObj it needs no cast.
                if (pDictObj != IntPtr.Zero)
                    dictObj = IndirectObjectFactory.Create(new NIndirectObject(pDictObj), doc.ObjectSoup);
                // The second constructor argument is null here.
                if (pRect != IntPtr.Zero)
                    rect = new XRect(new NRect(pRect), null, doc);
                // The transform is wrapped against the same doc as the rect.
                if (pTransform != IntPtr.Zero)
                    transform = new XTransform(new NTransform(pTransform), doc);
                // A non-zero pointer whose wrapper came back null fails here, before any list is
                // read. Wrappers already built are still disposed by finally. A zero pointer is
                // accepted and leaves its wrapper null.
                if ((streamObj == null && pStreamObj != IntPtr.Zero) || (dictObj == null && pDictObj != IntPtr.Zero))
                {
                    outErr = "Invalid parameters for stream content.";
                    return null;
                }
                // Each list is copied only when its pointer is non-zero, so a zero pointer gives
                // null even if the count is positive. A zero count with a valid pointer gives an
                // empty array. A negative count makes the allocation throw OverflowException,
                // which the catch turns into outErr.
                int[] int32 = null;
                if (int32List != IntPtr.Zero)
                {
                    int32 = new int[int32Count];
                    // Marshal.Copy relies on int32Count, so the native buffer must hold that many
                    // 4-byte values; a count of 6 reads 24 bytes.
                    Marshal.Copy(int32List, int32, 0, int32Count);
                }
                double[] doubles = null;
                if (doubleList != IntPtr.Zero)
                {
                    doubles = new double[doubleCount];
                    // Each double takes 8 bytes, so a doubleCount of 3 reads 24 bytes from
                    // doubleList.
                    Marshal.Copy(doubleList, doubles, 0, doubleCount);
                }
                nint[] ptrs = null;
                if (ptrList != IntPtr.Zero)
                {
                    ptrs = new nint[ptrCount];
                    // Pointer size follows the process: a ptrCount of 2 reads 8 bytes in a 32-bit
                    // process and 16 bytes in a 64-bit one.
                    Marshal.Copy(ptrList, ptrs, 0, ptrCount);
                }
                // Only SwfVector has a case. Any other value leaves the switch and reaches the
                // unsupported-type return after finally.
                switch (type)
                {
                    case ContentStreamType.SwfVector:
                        // int32Count > 4 makes sure index 4 exists. If that element has bit value
                        // 8 set, bit value 16 is also set in the caller's native buffer at byte
                        // offset 4 × 4 = 16. Only native memory changes: for int32[4] = 9, 9 & 8 =
                        // 8, so 25 (9 | 16) is written back, while the managed copy given to
                        // SwfUtils still holds 9.
                        if (int32Count > 4 && int32 != null && ((int32[4] & 8) != 0))
                            Marshal.WriteInt32(int32List, Marshal.SizeOf(typeof(int)) * 4, int32[4] | 16);
                        // SwfUtils produces the string and sets outErr. Its result is returned
                        // directly and finally disposes the wrappers afterwards, so SwfUtils must
                        // not keep them beyond this call.
                        return SwfUtils.GetContentStream(doc, pageId, streamObj, dictObj, rect, transform, int32, doubles, stringList, ptrs, out outErr);
                }
            }
            catch (Exception ex)
            {
                // Any exception from wrapping, copying or SwfUtils ends here. Only its message
                // goes back to native code, as a BSTR through the delegate's out parameter.
                outErr = ex.Message;
                return null;
            }
            finally
            {
                // Runs after every return above, including the error returns. The order is doc,
                // then streamObj, dictObj, rect and transform, and each is skipped if it was never
                // created.
                if (doc != null)
                    doc.Dispose();
                if (streamObj != null)
                    streamObj.Dispose();
                if (dictObj != null)
                    dictObj.Dispose();
                if (rect != null)
                    rect.Dispose();
                if (transform != null)
                    transform.Dispose();
            }
            // Reached only when type matched no case, because the SwfVector case always returns.
            // By this point finally has already disposed everything.
            outErr = "Unsupported content stream type.";
            return null;
        }

        #endregion
    }
}
