/*
 * Exposes a native document engine to managed code as one static class of thin forwarding calls,
 * nearly all of which take the native document handle that New returns and Delete is given back.
 * Each forwarding method asserts the unmanaged-code permission and calls a private extern bound by
 * exact entry-point name with the cdecl convention, turning managed bools into 1 or 0 where the
 * export takes an int. Strings go out as UTF-16 pointers, and BSTR results come back as managed
 * strings that the marshaler has already copied and freed. GetContentStream works in the other
 * direction: native code calls it with raw pointers, it wraps them in managed objects for the
 * length of one call, and it reports every failure through outErr instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
#pragma warning disable 1591

namespace WebAlvetor.ABCpdf7.Internal {
    /// <summary>
    /// Holds no per-document state. The native handle is threaded through as inDoc on almost every
    /// call, so the caller owns that handle and decides how long it lives. Methods such as
    /// GetExporters, FreeData, RenderFreeData and DecompressFlate take no document at all.
    /// </summary>
    internal static class NDoc {
        /// <summary>
        /// SetLastError makes the runtime capture the thread's last Win32 error right after the
        /// native call, so Marshal.GetLastWin32Error can read it afterwards. ExactSpelling stops
        /// the runtime from trying A or W suffixed variants of the entry-point name, and Cdecl has
        /// the caller clean up the argument stack.
        /// </summary>
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_New", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern IntPtr _New(IntPtr methodList, IntPtr structSizeList);
        /// <summary>
        /// Asserting UnmanagedCode ends a code-access-security stack walk at this frame, so callers
        /// further up the stack need not hold unmanaged-code permission themselves. The same
        /// attribute sits on each forwarding method in this class, though not on GetContentStream.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static IntPtr New() {
            return _New(IntPtr.Zero, IntPtr.Zero);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern IntPtr _Delete(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static IntPtr Delete(IntPtr inDoc) {
            return _Delete(inDoc);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_GenericCallback", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern IntPtr _GenericCallback(IntPtr data, IntPtr @params);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static IntPtr GenericCallback(IntPtr data, IntPtr @params) {
            return _GenericCallback(data, @params);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_BitmapCallback", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern IntPtr _BitmapCallback(IntPtr data, int width, int height, int stride, System.Drawing.Imaging.PixelFormat format, IntPtr scan0);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static IntPtr BitmapCallback(IntPtr data, int width, int height, int stride, System.Drawing.Imaging.PixelFormat format, IntPtr scan0) {
            return _BitmapCallback(data, width, height, stride, format, scan0);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_SetHost", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _SetHost(IntPtr inDoc, HtmlCallback inHost);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void SetHost(IntPtr inDoc, HtmlCallback inHost) {
            _SetHost(inDoc, inHost);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_SetHTMLEmbedCallback", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _SetHtmlEmbedCallback(IntPtr inDoc, HtmlEmbedCallback inHost);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void SetHtmlEmbedCallback(IntPtr inDoc, HtmlEmbedCallback inCallback) {
            _SetHtmlEmbedCallback(inDoc, inCallback);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_UpdateHtmlParams", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _UpdateHtmlParams(IntPtr inDoc, string inBaseUrl, IntPtr inParams,
                                                     int[] inRemoveList,
                                                     int inRemoveCount, int inParamSize,
                                                     HtmlParameterStruct[] inParamList,
                                                     int inParamCount, IntPtr inExtraParam);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void UpdateHtmlParams(IntPtr inDoc, string inBaseUrl, IntPtr inParams,
                                            int[] inRemoveList,
                                            int inRemoveCount, int inParamSize,
                                            HtmlParameterStruct[] inParamList,
                                            int inParamCount, IntPtr inExtraParam) {
            _UpdateHtmlParams(inDoc, inBaseUrl, inParams, inRemoveList, inRemoveCount, inParamSize, inParamList, inParamCount, inExtraParam);
        }
        
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_Page", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _get_Page(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int get_Page(IntPtr inDoc) {
            return _get_Page(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_put_Page", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _put_Page(IntPtr inDoc, int val);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void put_Page(IntPtr inDoc, int val) {
            _put_Page(inDoc, val);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_Font", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _get_Font(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int get_Font(IntPtr inDoc) {
            return _get_Font(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_put_Font", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _put_Font(IntPtr inDoc, int val);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void put_Font(IntPtr inDoc, int val) {
            _put_Font(inDoc, val);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_FontSize", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _get_FontSize(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int get_FontSize(IntPtr inDoc) {
            return _get_FontSize(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_put_FontSize", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _put_FontSize(IntPtr inDoc, int val);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void put_FontSize(IntPtr inDoc, int val) {
            _put_FontSize(inDoc, val);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_Width", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern double _get_Width(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static double get_Width(IntPtr inDoc) {
            return _get_Width(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_put_Width", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _put_Width(IntPtr inDoc, double val);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void put_Width(IntPtr inDoc, double val) {
            _put_Width(inDoc, val);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_HPos", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern double _get_HPos(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static double get_HPos(IntPtr inDoc) {
            return _get_HPos(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_put_HPos", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _put_HPos(IntPtr inDoc, double val);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void put_HPos(IntPtr inDoc, double val) {
            _put_HPos(inDoc, val);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_VPos", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern double _get_VPos(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static double get_VPos(IntPtr inDoc) {
            return _get_VPos(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_put_VPos", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _put_VPos(IntPtr inDoc, double val);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void put_VPos(IntPtr inDoc, double val) {
            _put_VPos(inDoc, val);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_Color", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern IntPtr _get_Color(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static IntPtr get_Color(IntPtr inDoc) {
            return _get_Color(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_Pos", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern IntPtr _get_Pos(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static IntPtr get_Pos(IntPtr inDoc) {
            return _get_Pos(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_Rect", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern IntPtr _get_Rect(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static IntPtr get_Rect(IntPtr inDoc) {
            return _get_Rect(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_MediaBox", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern IntPtr _get_MediaBox(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static IntPtr get_MediaBox(IntPtr inDoc) {
            return _get_MediaBox(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_CropBox", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern IntPtr _get_CropBox(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static IntPtr get_CropBox(IntPtr inDoc) {
            return _get_CropBox(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_TextStyle", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern IntPtr _get_TextStyle(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static IntPtr get_TextStyle(IntPtr inDoc) {
            return _get_TextStyle(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_Transform", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern IntPtr _get_Transform(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static IntPtr get_Transform(IntPtr inDoc) {
            return _get_Transform(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_License", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern string _get_License(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static string get_License(IntPtr inDoc) {
            return _get_License(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_Root", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _get_Root(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int get_Root(IntPtr inDoc) {
            return _get_Root(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_Outline", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _get_Outline(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int get_Outline(IntPtr inDoc) {
            return _get_Outline(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_Layer", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _get_Layer(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int get_Layer(IntPtr inDoc) {
            return _get_Layer(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_put_Layer", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _put_Layer(IntPtr inDoc, int val);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void put_Layer(IntPtr inDoc, int val) {
            _put_Layer(inDoc, val);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_LayerCount", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _get_LayerCount(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int get_LayerCount(IntPtr inDoc) {
            return _get_LayerCount(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddPage", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddPage(IntPtr inDoc, int inPagePos);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddPage(IntPtr inDoc, int inPagePos) {
            return _AddPage(inDoc, inPagePos);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddFont", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddFont(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inFont, [MarshalAs(UnmanagedType.LPWStr)] string inLang, int inVert);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddFont(IntPtr inDoc, string inFont, string inLang, bool inVert) {
            return _AddFont(inDoc, inFont, inLang, inVert ? 1 : 0);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddText", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddText(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inText);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddText(IntPtr inDoc, string inText) {
            return _AddText(inDoc, inText);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddHtml", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddHtml(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inText, int inPrevID);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddHtml(IntPtr inDoc, string inText, int inPrevID) {
            return _AddHtml(inDoc, inText, inPrevID);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddLine", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddLine(IntPtr inDoc, double inX1, double inY1, double inX2, double inY2);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddLine(IntPtr inDoc, double inX1, double inY1, double inX2, double inY2) {
            return _AddLine(inDoc, inX1, inY1, inX2, inY2);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddImageData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddImageData(IntPtr inDoc, IntPtr inData, int inLen, int inPage, [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddImageData(IntPtr inDoc, IntPtr inData, int inLen, int inPage, out string outErr) {
            return _AddImageData(inDoc, inData, inLen, inPage, out outErr);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddImagePath", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddImagePath(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inPath, int inPage, [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddImagePath(IntPtr inDoc, string inPath, int inPage, out string outErr) {
            return _AddImagePath(inDoc, inPath, inPage, out outErr);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddImageFile", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddImageFile(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inPath, int inPage, [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddImageFile(IntPtr inDoc, string inPath, int inPage, out string outErr) {
            return _AddImageFile(inDoc, inPath, inPage, out outErr);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddImageHtml", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddImageHtml(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inPath,
                                                int inPaged, int inWidth, int inDisableCache,
                                                [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddImageHtml(IntPtr inDoc, string inPath, int inPaged, int inWidth, int inDisableCache, out string outErr) {
            return _AddImageHtml(inDoc, inPath, inPaged, inWidth, inDisableCache, out outErr);
        }
        
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddImageUrl", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddImageUrl(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inPath,
                                               int inPaged, int inWidth, int inDisableCache,
                                               [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddImageUrl(IntPtr inDoc, string inPath, int inPaged, int inWidth, int inDisableCache, out string outErr) {
            return _AddImageUrl(inDoc, inPath, inPaged, inWidth, inDisableCache, out outErr);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddImageID", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddImageID(IntPtr inDoc, int inID);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddImageID(IntPtr inDoc, int inID) {
            return _AddImageID(inDoc, inID);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddImageCopy", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddImageCopy(IntPtr inDoc, int inID);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddImageCopy(IntPtr inDoc, int inID) {
            return _AddImageCopy(inDoc, inID);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddImageToChain", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddImageToChain(IntPtr inDoc, int inID);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddImageToChain(IntPtr inDoc, int inID) {
            return _AddImageToChain(inDoc, inID);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddImageObj", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddImageObj(IntPtr inDoc, IntPtr inImage, int inTransparent, [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddImageObj(IntPtr inDoc, IntPtr inImage, bool inTransparent, out string outErr) {
            return _AddImageObj(inDoc, inImage, inTransparent ? 1 : 0, out outErr);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddImageDoc", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddImageDoc(IntPtr inDoc, IntPtr inSrcDoc, int inPage, IntPtr inRect);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddImageDoc(IntPtr inDoc, IntPtr inSrcDoc, int inPage, IntPtr inRect) {
            return _AddImageDoc(inDoc, inSrcDoc, inPage, inRect);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_GetInfo", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern string _GetInfo(IntPtr inDoc, int inID, [MarshalAs(UnmanagedType.LPWStr)] string inType);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static string GetInfo(IntPtr inDoc, int inID, string inType) {
            return _GetInfo(inDoc, inID, inType);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_FrameRect", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _FrameRect(IntPtr inDoc, double inRX, double inRY, int inInside);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int FrameRect(IntPtr inDoc, double inRX, double inRY, bool inInside) {
            return _FrameRect(inDoc, inRX, inRY, inInside ? 1 : 0);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_FillRect", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _FillRect(IntPtr inDoc, double inRX, double inRY);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int FillRect(IntPtr inDoc, double inRX, double inRY) {
            return _FillRect(inDoc, inRX, inRY);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_DeleteItem", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _DeleteItem(IntPtr inDoc, int inID);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void DeleteItem(IntPtr inDoc, int inID) {
            _DeleteItem(inDoc, inID);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_Save", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _Save(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inPath, [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void Save(IntPtr inDoc, string inPath, out string outErr) {
            _Save(inDoc, inPath, out outErr);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_GetData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _GetData(IntPtr inDoc, out IntPtr outData, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void GetData(IntPtr inDoc, out IntPtr outData, out int outLen, out string outErr) {
            _GetData(inDoc, out outData, out outLen, out outErr);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_ConvertTextToData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _ConvertTextToData(IntPtr inDoc, int inID, [MarshalAs(UnmanagedType.LPWStr)] string inStr, int inLen, int inHex, int inNoBreak, out IntPtr outData, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void ConvertTextToData(IntPtr inDoc, int inID, string inStr, int inLen, bool inHex, bool inNoBreak, out IntPtr outData, out int outLen, out string outErr) {
            _ConvertTextToData(inDoc, inID, inStr, inLen, inHex ? 1 : 0, inNoBreak ? 1 : 0, out outData, out outLen, out outErr);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_ConvertATextToData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _ConvertATextToData(IntPtr inDoc, int inID, byte[] inStr, int inLen, int inHex, int inNoBreak, out IntPtr outData, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void ConvertTextToData(IntPtr inDoc, int inID, byte[] inStr, int inLen, bool inHex, bool inNoBreak, out IntPtr outData, out int outLen, out string outErr) {
            _ConvertATextToData(inDoc, inID, inStr, inLen, inHex ? 1 : 0, inNoBreak ? 1 : 0, out outData, out outLen, out outErr);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_FreeData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _FreeData(IntPtr inData);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void FreeData(IntPtr inData) {
            _FreeData(inData);
        }
        
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_ReadPath", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _ReadPath(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inPath, [MarshalAs(UnmanagedType.LPWStr)] string inPW, int flags, [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void ReadPath(IntPtr inDoc, string inPath, string inPW, int flags, out string outErr) {
            _ReadPath(inDoc, inPath, inPW, flags, out outErr);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_ReadData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _ReadData(IntPtr inDoc, IntPtr inData, int inLen, [MarshalAs(UnmanagedType.LPWStr)] string inPW, int flags, [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void ReadData(IntPtr inDoc, IntPtr inData, int inLen, string inPW, int flags, out string outErr) {
            _ReadData(inDoc, inData, inLen, inPW, flags, out outErr);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_EmbedFont", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _EmbedFont(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inFont, [MarshalAs(UnmanagedType.LPWStr)] string inLang, int inVert, int inSubset, int inForceEmbed);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int EmbedFont(IntPtr inDoc, string inFont, string inLang, bool inVert, bool inSubset, bool inForceEmbed) {
            return _EmbedFont(inDoc, inFont, inLang, inVert ? 1 : 0, inSubset ? 1 : 0, inForceEmbed ? 1 : 0);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_SetInfo", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _SetInfo(IntPtr inDoc, int inID, [MarshalAs(UnmanagedType.LPWStr)] string inType, [MarshalAs(UnmanagedType.LPWStr)] string inInfo);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void SetInfo(IntPtr inDoc, int inID, string inType, string inInfo) {
            _SetInfo(inDoc, inID, inType, inInfo);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_SetInfoInt", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _SetInfoInt(IntPtr inDoc, int inID, [MarshalAs(UnmanagedType.LPWStr)] string inType, int inInfo);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void SetInfoInt(IntPtr inDoc, int inID, string inType, int inInfo) {
            _SetInfoInt(inDoc, inID, inType, inInfo);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_SetInfoDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _SetInfoDouble(IntPtr inDoc, int inID, [MarshalAs(UnmanagedType.LPWStr)] string inType, double inInfo);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void SetInfoDouble(IntPtr inDoc, int inID, string inType, double inInfo) {
            _SetInfoDouble(inDoc, inID, inType, inInfo);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddBookmark", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddBookmark(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inTitle, int inExpanded);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddBookmark(IntPtr inDoc, string inTitle, bool inExpanded) {
            return _AddBookmark(inDoc, inTitle, inExpanded ? 1 : 0);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddObject", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddObject(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string Object);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddObject(IntPtr inDoc, string Object) {
            return _AddObject(inDoc, Object);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_Flatten", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _Flatten(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int Flatten(IntPtr inDoc) {
            return _Flatten(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_Clear", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _Clear(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void Clear(IntPtr inDoc) {
            _Clear(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddGrid", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddGrid(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddGrid(IntPtr inDoc) {
            return _AddGrid(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_PageNumber", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _get_PageNumber(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int get_PageNumber(IntPtr inDoc) {
            return _get_PageNumber(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_put_PageNumber", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _put_PageNumber(IntPtr inDoc, int val);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void put_PageNumber(IntPtr inDoc, int val) {
            _put_PageNumber(inDoc, val);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_PageCount", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _get_PageCount(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int get_PageCount(IntPtr inDoc) {
            return _get_PageCount(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_GetPageByNumber", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _GetPageByNumber(IntPtr inDoc, int inPageNumber);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int GetPageByNumber(IntPtr inDoc, int inPageNumber) {
            return _GetPageByNumber(inDoc, inPageNumber);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_Encryption", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern IntPtr _get_Encryption(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static IntPtr get_Encryption(IntPtr inDoc) {
            return _get_Encryption(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_Append", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _Append(IntPtr inDoc, IntPtr inDocToAdd);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void Append(IntPtr inDoc, IntPtr inDocToAdd) {
            _Append(inDoc, inDocToAdd);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddArc", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddArc(IntPtr inDoc, double inStartDegrees, double inEndDegrees, double inCenterX, double inCenterY,
                                          double inRadiusX, double inRadiusY, int inFilled);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddArc(IntPtr inDoc, double inStartDegrees, double inEndDegrees, double inCenterX, double inCenterY,
                                 double inRadiusX, double inRadiusY, bool inFilled) {
            return _AddArc(inDoc, inStartDegrees, inEndDegrees, inCenterX, inCenterY, inRadiusX, inRadiusY, inFilled ? 1 : 0);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_Options", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern string _get_Options(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static string get_Options(IntPtr inDoc) {
            return _get_Options(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_put_Options", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _put_Options(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inVal);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void put_Options(IntPtr inDoc, string inVal) {
            _put_Options(inDoc, inVal);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_Units", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern string _get_Units(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static string get_Units(IntPtr inDoc) {
            return _get_Units(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_put_Units", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _put_Units(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inVal);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void put_Units(IntPtr inDoc, string inVal) {
            _put_Units(inDoc, inVal);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_TopDown", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern bool _get_TopDown(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static bool get_TopDown(IntPtr inDoc) {
            return _get_TopDown(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_put_TopDown", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _put_TopDown(IntPtr inDoc, bool val);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void put_TopDown(IntPtr inDoc, bool val) {
            _put_TopDown(inDoc, val);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_Soup", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern IntPtr _get_Soup(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static IntPtr get_Soup(IntPtr inDoc) {
            return _get_Soup(inDoc);
        }
        
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_get_ColorSpace", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _get_ColorSpace(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int get_ColorSpace(IntPtr inDoc) {
            return _get_ColorSpace(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_put_ColorSpace", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _put_ColorSpace(IntPtr inDoc, int val);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void put_ColorSpace(IntPtr inDoc, int val) {
            _put_ColorSpace(inDoc, val);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddColorSpaceFile", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddColorSpaceFile(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inPath, [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddColorSpaceFile(IntPtr inDoc, string inPath, out string outErr) {
            return _AddColorSpaceFile(inDoc, inPath, out outErr);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddColorSpaceSpot", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddColorSpaceSpot(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inName, [MarshalAs(UnmanagedType.LPWStr)] string inColor);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddColorSpaceSpot(IntPtr inDoc, string inName, string inColor) {
            return _AddColorSpaceSpot(inDoc, inName, inColor);
        }
        
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddOval", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddOval(IntPtr inDoc, int inFilled);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddOval(IntPtr inDoc, bool inFilled) {
            return _AddOval(inDoc, inFilled ? 1 : 0);
        }
        
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddPie", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddPie(IntPtr inDoc, double inStartDegrees, double inEndDegrees, int inFilled);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddPie(IntPtr inDoc, double inStartDegrees, double inEndDegrees, bool inFilled) {
            return _AddPie(inDoc, inStartDegrees, inEndDegrees, inFilled ? 1 : 0);
        }
        
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddPoly", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddPoly(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inPoints, int inFilled);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddPoly(IntPtr inDoc, string inPoints, bool inFilled) {
            return _AddPoly(inDoc, inPoints, inFilled ? 1 : 0);
        }
        
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddPolyDoubleArray", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddPolyDoubleArray(IntPtr inDoc, double[] inPoints, int inIndex, int inCount, int inFilled);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddPolyDoubleArray(IntPtr inDoc, double[] inPoints, int inIndex, int inCount, bool inFilled) {
            return _AddPolyDoubleArray(inDoc, inPoints, inIndex, inCount, inFilled ? 1 : 0);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_RemapPages", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _RemapPages(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inPages);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void RemapPages(IntPtr inDoc, string inPages) {
            _RemapPages(inDoc, inPages);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_SetOptionDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _SetOptionDouble(IntPtr inDoc, int inOption, double inVal);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void SetOptionDouble(IntPtr inDoc, int inOption, double inVal) {
            _SetOptionDouble(inDoc, inOption, inVal);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_SetOptionString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _SetOptionString(IntPtr inDoc, int inOption, [MarshalAs(UnmanagedType.LPWStr)] string inVal);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void SetOptionString(IntPtr inDoc, int inOption, string inVal) {
            _SetOptionString(inDoc, inOption, inVal);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_SetOptionInt", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _SetOptionInt(IntPtr inDoc, int inOption, int inVal);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void SetOptionInt(IntPtr inDoc, int inOption, int inVal) {
            _SetOptionInt(inDoc, inOption, inVal);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_GetOptionDouble", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern double _GetOptionDouble(IntPtr inDoc, int inOption);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static double GetOptionDouble(IntPtr inDoc, int inOption) {
            return _GetOptionDouble(inDoc, inOption);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_GetOptionString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern string _GetOptionString(IntPtr inDoc, int inOption);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static string GetOptionString(IntPtr inDoc, int inOption) {
            return _GetOptionString(inDoc, inOption);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_GetOptionInt", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _GetOptionInt(IntPtr inDoc, int inOption);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int GetOptionInt(IntPtr inDoc, int inOption) {
            return _GetOptionInt(inDoc, inOption);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_RenderSave", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _RenderSave(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inPath, [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void RenderSave(IntPtr inDoc, string inPath, out string outErr) {
            _RenderSave(inDoc, inPath, out outErr);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_RenderGetData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _RenderGetData(IntPtr inDoc, [MarshalAs(UnmanagedType.LPWStr)] string inPath, out IntPtr outData, out int outLen, out IntPtr outRef, [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void RenderGetData(IntPtr inDoc, string inPath, out IntPtr outData, out int outLen, out IntPtr outRef, out string outErr) {
            _RenderGetData(inDoc, inPath, out outData, out outLen, out outRef, out outErr);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_RenderFreeData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _RenderFreeData(IntPtr inData);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void RenderFreeData(IntPtr inData) {
            _RenderFreeData(inData);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_RenderGetBitmap", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _RenderGetBitmap(IntPtr inDoc, int inPixelFormat, int inWidth, int inHeight, int inStride, IntPtr inScan0, [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void RenderGetBitmap(IntPtr inDoc, int inPixelFormat, int inWidth, int inHeight, int inStride, IntPtr inScan0, out string outErr) {
            _RenderGetBitmap(inDoc, inPixelFormat, inWidth, inHeight, inStride, inScan0, out outErr);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_GetUnderlyingStreamData", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _GetUnderlyingStreamData(IntPtr inDoc, out IntPtr outData, out int outLen);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void GetUnderlyingStreamData(IntPtr inDoc, out IntPtr outData, out int outLen) {
            _GetUnderlyingStreamData(inDoc, out outData, out outLen);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_DecompressFlate", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _DecompressFlate(IntPtr inData, int inSize, int inOffset, int inLength, out IntPtr outData, out int outLen);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int DecompressFlate(IntPtr inData, int inSize, int inOffset, int inLength, out IntPtr outData, out int outLen) {
            return _DecompressFlate(inData, inSize, inOffset, inLength, out outData, out outLen);
        }

        /// <summary>
        /// Lists the content-stream kinds that GetContentStream can dispatch on. The switch there
        /// handles only SwfVector.
        /// </summary>
        public enum ContentStreamType {
            SwfVector = 1,
        }
        /// <summary>
        /// Describes the callback that native code invokes with raw pointers. SizeParamIndex 12
        /// counts parameters from zero, giving type 0 through stringList 11 and stringCount 12, so
        /// the marshaler builds stringList with stringCount entries. The string result travels back
        /// to native code as a newly allocated BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        public delegate string GetContentStreamDelegate(ContentStreamType type, IntPtr pDoc, int pageId, IntPtr pStreamObj, IntPtr pDictObj, IntPtr pRect, IntPtr pTransform,
                                                        IntPtr int32List, int int32Count, IntPtr doubleList, int doubleCount,
                                                        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr, SizeParamIndex = 12)] String[] stringList, int stringCount,
                                                        IntPtr ptrList, int ptrCount,
                                                        [MarshalAs(UnmanagedType.BStr)] out string outErr);

        /// <summary>
        /// Wraps a native document handle that it does not own, so that managed helpers can run
        /// against a document passed in from native code.
        /// </summary>
        class ReincarnatedDoc : WebAlvetor.ABCpdf7.Doc {
            /// <summary>
            /// Starts with a zero handle so that construction does not create or attach to any
            /// native document.
            /// </summary>
            public ReincarnatedDoc() : base(IntPtr.Zero) { }
            public void Reincarnate(IntPtr inDoc) {
                // Sets the inherited handle first, because Initialize runs against mDoc and would
                // otherwise see zero.
                mDoc = inDoc;
                Initialize();
            }
            protected override void Dispose(bool disposing) {
                // Clears the handle before the base disposal runs, so base disposal sees a zero
                // handle rather than the native document the caller lent it.
                mDoc = IntPtr.Zero;
                base.Dispose(disposing);
            }
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_InvokeMethod", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern string _InvokeMethod(IntPtr inDoc,
                                                   int inMethod, int inIndex, int inFlags, [MarshalAs(UnmanagedType.LPWStr)] string inParams,
                                                   [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static string InvokeMethod(IntPtr inDoc, int inMethod, int inIndex, int inFlags, string inParams, out string outErr) {
            return _InvokeMethod(inDoc, inMethod, inIndex, inFlags, inParams, out outErr);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_CreatePageRender", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern IntPtr _CreatePageRender(IntPtr inDoc, [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static IntPtr CreatePageRender(IntPtr inDoc, out string outErr) {
            return _CreatePageRender(inDoc, out outErr);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_DeletePageRender", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _DeletePageRender(IntPtr inDoc, IntPtr render);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void DeletePageRender(IntPtr inDoc, IntPtr render) {
            _DeletePageRender(inDoc, render);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_SetPageRenderCrop", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _SetPageRenderCrop(IntPtr inDoc, IntPtr render, IntPtr inRect);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void SetPageRenderCrop(IntPtr inDoc, IntPtr render, IntPtr inRect) {
            _SetPageRenderCrop(inDoc, render, inRect);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_MakeFieldsUnique", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _MakeFieldsUnique(IntPtr inDoc, string token);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void MakeFieldsUnique(IntPtr inDoc, string token) {
            _MakeFieldsUnique(inDoc, token);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_AddPattern", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _AddPattern(IntPtr inDoc, IntPtr inImg, [MarshalAs(UnmanagedType.BStr)] out string outErr);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int AddPattern(IntPtr inDoc, IntPtr inImage, out string outErr) {
            return _AddPattern(inDoc, inImage, out outErr);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_GetPatternID", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int _GetPatternID(IntPtr inDoc);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static int GetPatternID(IntPtr inDoc) {
            return _GetPatternID(inDoc);
        }
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_PutPatternID", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern void _PutPatternID(IntPtr inDoc, int inID);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static void PutPatternID(IntPtr inDoc, int inID) {
            _PutPatternID(inDoc, inID);
        }

        [DllImport("ImageGlueCE7.dll", EntryPoint = "NDoc_GetExporters", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        private static extern string[] _GetExporters([MarshalAs(UnmanagedType.BStr)] out string error);
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
        public static string[] GetExporters(out string error) {
            return _GetExporters(out error);
        }

        /// <summary>
        /// Matches the GetContentStreamDelegate signature so it can be bound to that delegate.
        /// Every failure path sets outErr and returns null rather than letting an exception cross
        /// back into native code. Objects created here live only for this one call.
        /// </summary>
        public static string GetContentStream(ContentStreamType type, IntPtr pDoc, int pageId, IntPtr pStreamObj, IntPtr pDictObj, IntPtr pRect, IntPtr pTransform,
                                              IntPtr int32List, int int32Count, IntPtr doubleList, int doubleCount,
                                              String[] stringList, int stringCount, IntPtr ptrList, int ptrCount, out string outErr) {
            // The wrappers are declared before the try so that the finally block can dispose
            // whichever ones were actually built.
            WebAlvetor.ABCpdf7.Objects.StreamObject streamObj = null;
            WebAlvetor.ABCpdf7.Objects.IndirectObject dictObj = null;
            XRect rect = null;
            XTransform transform = null;
            ReincarnatedDoc doc = null;
            try {
                if (pDoc != IntPtr.Zero) {
                    // When pDoc is zero, doc stays null, so a non-zero stream or dictionary
                    // pointer then has no ObjectSoup to resolve against. The resulting exception
                    // is caught below and turned into outErr.
                    doc = new ReincarnatedDoc();
                    doc.Reincarnate(pDoc);
                }
                if (pStreamObj != IntPtr.Zero)
                    streamObj = WebAlvetor.ABCpdf7.Objects.IndirectObjectFactory.Create(pStreamObj, doc.ObjectSoup) as WebAlvetor.ABCpdf7.Objects.StreamObject;
                if (pDictObj != IntPtr.Zero)
                    dictObj = WebAlvetor.ABCpdf7.Objects.IndirectObjectFactory.Create(pDictObj, doc.ObjectSoup);
                if (pRect != IntPtr.Zero)
                    rect = new XRect(pRect, null, doc);
                if (pTransform != IntPtr.Zero)
                    transform = new XTransform(pTransform, doc);
                // Rejects a non-zero pointer that produced no usable object. For example, a
                // dictionary pointer whose created object is cast to StreamObject gives null, and
                // this branch returns. finally still disposes whatever was built.
                if ((streamObj == null && pStreamObj != IntPtr.Zero) || (dictObj == null && pDictObj != IntPtr.Zero)) {
                    outErr = "Invalid parameters for stream content.";
                    return null;
                }
                int[] ints = null;
                // Each native list is copied into a managed array only when its pointer is
                // non-zero. A negative count makes the array constructor throw, and the catch
                // reports that through outErr.
                if (int32List != IntPtr.Zero) {
                    ints = new int[int32Count];
                    Marshal.Copy(int32List, ints, 0, int32Count);
                }
                double[] doubles = null;
                // Doubles are copied with doubleCount entries in the same way as the ints.
                if (doubleList != IntPtr.Zero) {
                    doubles = new double[doubleCount];
                    Marshal.Copy(doubleList, doubles, 0, doubleCount);
                }
                IntPtr[] ptrs = null;
                // Pointers are copied by value, so ptrs holds native addresses, not wrapped
                // objects.
                if (ptrList != IntPtr.Zero) {
                    ptrs = new IntPtr[ptrCount];
                    Marshal.Copy(ptrList, ptrs, 0, ptrCount);
                }
                switch (type) {
                    case ContentStreamType.SwfVector:
                        // Writes back to native memory only when there are more than four ints and
                        // ints[4] has bit 8 set. The write goes to byte offset 4 × 4 = 16 and
                        // stores ints[4] | 16. For example, 9 becomes 25, while 3 is left
                        // unchanged. The managed copy in ints still holds the old value.
                        if (int32Count > 4 && ints != null && (ints[4] & 8) != 0)
                            Marshal.WriteInt32(int32List, Marshal.SizeOf(typeof(int)) * 4, ints[4] | 16);
                        // The return value is computed before finally runs, so the wrappers are
                        // disposed only after SwfImportOperation has finished with them.
                        return WebAlvetor.ABCpdf7.Operations.SwfImportOperation.GetContentStream(doc, pageId, streamObj, dictObj, rect, transform, ints, doubles, stringList, ptrs, out outErr);
                }
            }
            catch (Exception ex) {
                // Any exception, including a null doc or a bad count, becomes its message in
                // outErr with a null result.
                outErr = ex.Message;
                return null;
            }
            finally {
                // Disposing doc goes through ReincarnatedDoc.Dispose, which first clears the
                // borrowed handle.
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
            // Reached only when the switch matches no case, for example a type value of 2. finally
            // has already disposed everything by this point.
            outErr = "Unsupported content stream type.";
            return null;
        }

        /// <summary>
        /// page arrives as a COM IDispatch pointer that the runtime wraps as an object. name
        /// arrives as a BSTR, copied by the marshaler.
        /// </summary>
        public delegate void HtmlCallback([MarshalAs(UnmanagedType.BStr)] string name, [MarshalAs(UnmanagedType.IDispatch)] object page);

        /// <summary>
        /// Both url strings arrive as UTF-16 pointers, caseSensitive as a four-byte BOOL, and the
        /// parameter data as raw pointers with sizes and counts that the handler must read itself.
        /// </summary>
        public delegate void HtmlEmbedCallback([MarshalAs(UnmanagedType.LPWStr)] string url, [MarshalAs(UnmanagedType.LPWStr)] string baseUrl,
                                               int embedType, bool caseSensitive, IntPtr paramSource, int paramSize,
                                               IntPtr paramList, int paramCount, IntPtr extraParam);
        
        /// <summary>
        /// Reading NSettings.InitCoreEngine in a static field initializer ties that read to the
        /// type initialization of NDoc.
        /// </summary>
        private static readonly bool _dummyInitCoreEngine = NSettings.InitCoreEngine;
    }
}
