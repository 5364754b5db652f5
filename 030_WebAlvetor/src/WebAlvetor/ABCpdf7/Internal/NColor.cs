/*
 * Exposes a native color object from ImageGlueCE7.dll to managed code as a flat set of static
 * calls. New returns an IntPtr, and each other method takes that kind of value as inCol and hands
 * it to a native entry point named NColor_ plus the method's own name; Delete also takes one.
 * Every public method asserts the unmanaged-code permission and then forwards its arguments
 * unchanged through a private DllImport stub, returning the native result as is. No state is kept
 * here beyond the engine-initialization field, so the caller holds each pointer and decides the
 * order of New, the accessor calls and Delete.
 */
using _doc = WebAlvetor.ABCpdf7;
using _doc_box = WebAlvetor.ABCpdf7.Box;
using _doc_chroma = WebAlvetor.ABCpdf7.Chroma;
using _doc_colorspace = WebAlvetor.ABCpdf7.ColorSpace;
using _doc_cursortype = WebAlvetor.ABCpdf7.CursorType;
using _doc_idmaptype = WebAlvetor.ABCpdf7.IdMapType;
using _doc_imageflags = WebAlvetor.ABCpdf7.ImageFlags;
using _doc_memoryunit = WebAlvetor.ABCpdf7.MemoryUnit;
using _doc_pensize = WebAlvetor.ABCpdf7.PenSize;
using _doc_philoobject = WebAlvetor.ABCpdf7.PhiloObject;
using _doc_renderingmode = WebAlvetor.ABCpdf7.RenderingMode;
using _doc_searchtextoptions = WebAlvetor.ABCpdf7.SearchTextOptions;
using _doc_searchtextresult = WebAlvetor.ABCpdf7.SearchTextResult;
using _doc_stamper = WebAlvetor.ABCpdf7.Stamper;
using _doc_xformtype = WebAlvetor.ABCpdf7.XFormType;
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf7.Internal {
	/// <summary>
	/// NColor glue - this class interfaces with the native
	/// ImageGlueCE7 engine's NColor functions.
	/// </summary>
	internal static class NColor {
		#region private members
	    /// <summary>
	    /// The initializer reads NSettings.InitCoreEngine during type initialization; because the
	    /// class has no static constructor, C# only guarantees that this happens at some point
	    /// before the field is first read, not before the first method call.
	    /// </summary>
	    private static readonly bool _dummyInitCoreEngine = NSettings.InitCoreEngine;
		#endregion
		#region class functions
		/// <summary>
		/// All stubs share these DllImport settings: Cdecl means the caller pops the arguments,
		/// ExactSpelling stops the runtime from trying A- or W-suffixed names so the export must
		/// match EntryPoint exactly, and SetLastError makes the runtime save the native last-error
		/// value for Marshal.GetLastWin32Error right after the call.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_New", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern IntPtr _New();
		/// <summary>
		/// Under .NET Framework code access security, asserting UnmanagedCode ends the permission
		/// stack walk here, so callers of New need not hold that permission themselves; the same
		/// attribute sits on every public wrapper below.
		/// </summary>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static IntPtr New() {
			// The IntPtr comes back unchecked; a zero result is returned to the caller like any
			// other value.
			return _New();
		}
		/// <summary>
		/// Nothing here records which pointers were already passed to Delete, so any later call
		/// with the same value still goes to native code unchanged.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_Delete", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern IntPtr _Delete(IntPtr inCol);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static IntPtr Delete(IntPtr inCol) {
			// The result of NColor_Delete is passed straight back as an IntPtr; this wrapper gives
			// it no meaning of its own.
			return _Delete(inCol);
		}
        /// <summary>
        /// The return is marshaled from a BSTR: the runtime copies it into a managed string and
        /// frees the native BSTR, so callers receive an ordinary string and have nothing to
        /// release.
        /// </summary>
        [DllImport("ImageGlueCE7.dll", EntryPoint = "NColor_get_String", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern String _get_String(IntPtr inCol);
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public static String get_String(IntPtr inCol) {
            return _get_String(inCol);
        }
		/// <summary>
		/// With CharSet.Unicode the string argument crosses as a pointer to UTF-16 characters that
		/// is valid only for the duration of the call; a null string arrives as a null pointer.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_put_String", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern void _put_String(IntPtr inCol, String val);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static void put_String(IntPtr inCol, String val) {
			_put_String(inCol, val);
		}
		/// <summary>
		/// Red, green and blue each have their own get and put pair; values cross as Int32 in both
		/// directions with no range check or clamping on this side, so any range limit is not
		/// visible here.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_get_Red", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern Int32 _get_Red(IntPtr inCol);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static Int32 get_Red(IntPtr inCol) {
			return _get_Red(inCol);
		}
		/// <summary>
		/// The setters return void, so a rejected value cannot be reported through a return value;
		/// the only channel this wrapper leaves open is the last-error value that SetLastError
		/// preserves.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_put_Red", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern void _put_Red(IntPtr inCol, Int32 val);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Red(IntPtr inCol, Int32 val) {
			_put_Red(inCol, val);
		}
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_get_Green", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern Int32 _get_Green(IntPtr inCol);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static Int32 get_Green(IntPtr inCol) {
			return _get_Green(inCol);
		}
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_put_Green", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern void _put_Green(IntPtr inCol, Int32 val);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Green(IntPtr inCol, Int32 val) {
			_put_Green(inCol, val);
		}
		/// <summary>
		/// Blue follows the red and green pattern; the three are separate native calls, so setting
		/// all three takes three transitions into native code.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_get_Blue", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern Int32 _get_Blue(IntPtr inCol);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static Int32 get_Blue(IntPtr inCol) {
			return _get_Blue(inCol);
		}
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_put_Blue", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern void _put_Blue(IntPtr inCol, Int32 val);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Blue(IntPtr inCol, Int32 val) {
			_put_Blue(inCol, val);
		}
		/// <summary>
		/// Gray has its own entry pair; this class does not derive it from red, green and blue, nor
		/// does it write those when gray is set.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_get_Gray", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern Int32 _get_Gray(IntPtr inCol);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static Int32 get_Gray(IntPtr inCol) {
			return _get_Gray(inCol);
		}
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_put_Gray", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern void _put_Gray(IntPtr inCol, Int32 val);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Gray(IntPtr inCol, Int32 val) {
			_put_Gray(inCol, val);
		}
		/// <summary>
		/// Cyan, magenta, yellow and black form a second set of Int32 channels with the same
		/// unchecked forwarding as the RGB accessors; no conversion between the two sets happens in
		/// managed code.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_get_Cyan", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern Int32 _get_Cyan(IntPtr inCol);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static Int32 get_Cyan(IntPtr inCol) {
			return _get_Cyan(inCol);
		}
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_put_Cyan", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern void _put_Cyan(IntPtr inCol, Int32 val);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Cyan(IntPtr inCol, Int32 val) {
			_put_Cyan(inCol, val);
		}
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_get_Magenta", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern Int32 _get_Magenta(IntPtr inCol);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static Int32 get_Magenta(IntPtr inCol) {
			return _get_Magenta(inCol);
		}
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_put_Magenta", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern void _put_Magenta(IntPtr inCol, Int32 val);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Magenta(IntPtr inCol, Int32 val) {
			_put_Magenta(inCol, val);
		}
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_get_Yellow", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern Int32 _get_Yellow(IntPtr inCol);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static Int32 get_Yellow(IntPtr inCol) {
			return _get_Yellow(inCol);
		}
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_put_Yellow", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern void _put_Yellow(IntPtr inCol, Int32 val);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Yellow(IntPtr inCol, Int32 val) {
			_put_Yellow(inCol, val);
		}
		/// <summary>
		/// Black completes the four-channel set; like the others, each read makes one native call,
		/// with no caching here.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_get_Black", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern Int32 _get_Black(IntPtr inCol);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static Int32 get_Black(IntPtr inCol) {
			return _get_Black(inCol);
		}
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_put_Black", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern void _put_Black(IntPtr inCol, Int32 val);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Black(IntPtr inCol, Int32 val) {
			_put_Black(inCol, val);
		}
		/// <summary>
		/// Alpha is forwarded the same way as the color channels; its Int32 value is not scaled or
		/// limited on the managed side.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_get_Alpha", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern Int32 _get_Alpha(IntPtr inCol);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static Int32 get_Alpha(IntPtr inCol) {
			return _get_Alpha(inCol);
		}
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_put_Alpha", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern void _put_Alpha(IntPtr inCol, Int32 val);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Alpha(IntPtr inCol, Int32 val) {
			_put_Alpha(inCol, val);
		}
		/// <summary>
		/// The color space is exchanged as a raw Int32; no enum conversion or validation happens
		/// here, so callers map it to and from any typed value themselves.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_get_ColorSpace", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern Int32 _get_ColorSpace(IntPtr inCol);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static Int32 get_ColorSpace(IntPtr inCol) {
			return _get_ColorSpace(inCol);
		}
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_put_ColorSpace", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern void _put_ColorSpace(IntPtr inCol, Int32 val);
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static void put_ColorSpace(IntPtr inCol, Int32 val) {
			_put_ColorSpace(inCol, val);
		}
		/// <summary>
		/// Both pointers are passed in the given order to NColor_CopyColor; which one is read and
		/// which is written is decided by the native function.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NColor_CopyColor", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true)]
		private static extern void _CopyColor(IntPtr inCol, IntPtr inOtherCol);
		/// <summary>
		/// The wrapper does not compare the two arguments, so passing the same pointer for both is
		/// forwarded like any other pair.
		/// </summary>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public static void CopyColor(IntPtr inCol, IntPtr inOtherCol) {
			_CopyColor(inCol, inOtherCol);
		}
		#endregion
	}
}
