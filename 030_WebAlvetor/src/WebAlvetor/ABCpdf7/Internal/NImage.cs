/*
 * Declares platform-invoke entry points into the native ImageGlueCE7.dll for one kind of native
 * image object, and pairs each with a public static wrapper that forwards its arguments unchanged
 * and asserts unmanaged-code permission. A native object is created by New, identified afterwards
 * only by the IntPtr it returns, passed as the first argument to every other call, and released
 * with Delete. Most mutating calls report failure through an out string marshaled from a BSTR
 * rather than by throwing, and no wrapper inspects that string. Lock/Unlock and Get/Release pairs
 * are separate calls with no tracking here, so keeping them balanced is left to the caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace WebAlvetor.ABCpdf7.Internal
{
	/// <summary>
	/// Internal, so both the extern declarations and the public wrappers can be reached only from
	/// this assembly; nothing here holds state except the initialization field below.
	/// </summary>
	internal static class NImage
	{
		/// <summary>
		/// Cdecl means the caller cleans the stack, ExactSpelling makes the runtime bind to exactly
		/// "NImage_New" without probing A/W suffixes, and SetLastError stores the thread's Win32
		/// error so Marshal.GetLastWin32Error can read it after the call. The returned handle is
		/// the only reference to the native object, so the garbage collector never frees it.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_New", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal IntPtr _New
		();

		/// <summary>
		/// Takes the handle from _New; the handle variable is not cleared on the managed side, so
		/// any copy still holds the old address after this call. The returned IntPtr is passed
		/// straight back by Delete without interpretation.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_Delete", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal IntPtr _Delete
		(
			IntPtr inImg			// in
		);

		/// <summary>
		/// The path is marshaled as a null-terminated UTF-16 copy that lives only for the call. For
		/// outErr the marshaler converts the BSTR the native side returns into a managed string and
		/// frees the BSTR, so no manual SysFreeString is needed; a null BSTR becomes a null string.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_SetFile", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _SetFile
		(
			IntPtr inImg,			// in
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string inPath,			// in
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string outErr		// out
		);

		/// <summary>
		/// The bytes are passed as a bare pointer plus an int length, so nothing here pins or
		/// copies them; the buffer must stay valid and unmoved for the whole call, and the length
		/// cannot exceed int.MaxValue.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_SetData", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _SetData
		(
			IntPtr inImg,			// in
			IntPtr inData,			// in
			int inLen,				// in
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string outErr		// out
		);

		/// <summary>
		/// inMsk is passed as a raw pointer, not checked here. inInvert uses the default bool
		/// marshaling, a 4-byte Win32 BOOL where false is 0 and true is nonzero.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_SetMask", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _SetMask
		(
			IntPtr inImg,			// in
			IntPtr inMsk,			// in
			bool inInvert,			// in
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string outErr		// out
		);

		/// <summary>
		/// The channel number goes through as an int with no range check on the managed side; any
		/// validation and its error text come back in outErr.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_SetChannel", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _SetChannel
		(
			IntPtr inImg,			// in
			IntPtr inBmp,			// in
			int inChanNo,			// in
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string outErr		// out
		);

		/// <summary>
		/// Width and height are forwarded as given; zero, negative or very large sizes are not
		/// rejected here, so any rejection surfaces only through outErr.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_Resize", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _Resize
		(
			IntPtr inImg,			// in
			int width,				// in
			int height,				// in
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string outErr		// out
		);

		/// <summary>
		/// Takes only the handle and returns errors through outErr; there is no return value to
		/// test.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_Invert", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _Invert
		(
			IntPtr inImg,			// in
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string outErr		// out
		);

		/// <summary>
		/// Unlike SetFile's path, inInfo is marshaled as a BSTR: the marshaler allocates one from
		/// the string for the call and frees it afterwards, so the native side must not keep it.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_ReduceColors", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _ReduceColors
		(
			IntPtr inImg,			// in
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]string inInfo,			// in
			int inNumColors,		// in
			bool inDither,			// in
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string outErr		// out
		);

		/// <summary>
		/// inColor is a caller-owned pointer, neither allocated nor freed here; the pixel
		/// coordinates are passed without bounds checks.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_GetColor", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _GetColor
		(
			IntPtr inImg,			// in
			IntPtr inColor,			// in
			int inX,				// in
			int inY,				// in
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string outErr		// out
		);

		/// <summary>
		/// Takes two caller-owned pointers, inColor and inPinColor, plus a double tolerance and a
		/// rendering-mode string marshaled as a temporary BSTR; inType is a plain int whose
		/// accepted values are decided natively.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_Select", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _Select
		(
			IntPtr inImg,			// in
			int inType,				// in
			IntPtr inColor,			// in
			double inTolerance,		// in
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string inRenderingMode,		// in
			IntPtr inPinColor,		// in
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string outErr		// out
		);

		/// <summary>
		/// Returns a pointer and a size through out parameters with no ownership transfer on the
		/// managed side, so whoever reads the data must copy it (for example with Marshal.Copy)
		/// rather than keep the pointer.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_GetPaletteData", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _GetPaletteData
		(
			IntPtr inImg,			// in
			out IntPtr outData,		// out
			out int outSize,		// out
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string outErr		// out
		);

		/// <summary>
		/// The rectangle memory is supplied by the caller as a pointer, and the inline note marks
		/// it as written by the call; it must be large enough for what the native side writes.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_GetVisibleRect", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _GetVisibleRect
		(
			IntPtr inImg,			// in
			IntPtr inOutRect,		// in IntPtr OUT rect
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string outErr		// out
		);

		/// <summary>
		/// Returns the depth directly as an int and has no error out parameter, so a failure cannot
		/// be told apart from a returned value here.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_GetDepth", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal int _GetDepth
		(
			IntPtr inImg			// in
		);

		/// <summary>
		/// The bool result is unmarshaled from a 4-byte BOOL, so any nonzero native value reads as
		/// true.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_HasTransparentColor", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal bool _HasTransparentColor
		(
			IntPtr inImg			// in
		);

		/// <summary>
		/// Yields a device-context handle through outHDC; ReleaseHDC takes the same image handle
		/// together with that DC.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_GetHDC", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _GetHDC
		(
			IntPtr inImg,			// in
			out IntPtr outHDC,		// out
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string outErr		// out
		);

		/// <summary>
		/// Counterpart of _GetHDC; both the image handle and the DC obtained from it are passed
		/// back.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_ReleaseHDC", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _ReleaseHDC
		(
			IntPtr inImg,			// in
			IntPtr inHDC,			// in
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string outErr		// out
		);

		/// <summary>
		/// Takes a parameter named inHDC as a raw pointer alongside the image handle, with failures
		/// reported in outErr.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_SetBitmap", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _SetBitmap
		(
			IntPtr inImg,			// in
			IntPtr inHDC,			// in
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string outErr		// out
		);

		/// <summary>
		/// Hands back a pointer into native memory and its length; nothing here copies it, so
		/// reading from it is meaningful only until _UnlockRawData is called for the same image.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_LockRawData", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _LockRawData
		(
			IntPtr inImg,			// in
			out IntPtr outPtr,		// out
			out int outLen,			// out
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string outErr		// out
		);

		/// <summary>
		/// Has no error out parameter, so an unlock without a matching lock cannot be reported to
		/// managed code.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_UnlockRawData", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _UnlockRawData
		(
			IntPtr inImg		// in
		);

		/// <summary>
		/// The managed name is plural but EntryPoint is "NImage_SetLoadFlag"; with ExactSpelling
		/// the export is found only by that exact string, so the method can be renamed but
		/// EntryPoint must stay unchanged.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_SetLoadFlag", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _SetLoadFlags(
			IntPtr inImg,
			int flags);

		/// <summary>
		/// Passes the extension as a temporary BSTR and returns nothing, not even an error string.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_SetFileExtension", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _SetFileExtension(
			IntPtr inImg,
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string extension);

		/// <summary>
		/// Takes two image handles and returns a BOOL-marshaled result, with no error channel.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_Diff", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal bool _Diff(
			IntPtr inImg,
			IntPtr inOtherImg);

		/// <summary>
		/// Returns a double directly; no error string is available for this getter.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_Duration", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal double _get_Duration(
			IntPtr inImg);

		/// <summary>
		/// Read-only counterpart of _set_Time; unlike the setter it has no error out parameter.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_Time", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal double _get_Time(
			IntPtr inImg);
		
		/// <summary>
		/// The setter reports a rejected value through err, while _get_Time cannot report errors at
		/// all.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_set_Time", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _set_Time(
			IntPtr inImg,
			double value,
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string err);

		/// <summary>
		/// Returns the setting as a 4-byte BOOL converted to bool.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_AutoRotate", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal bool _get_AutoRotate(
			IntPtr inImg);

		/// <summary>
		/// Bool value marshaled as a 4-byte BOOL; failure text comes back in err.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_set_AutoRotate", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _set_AutoRotate(
			IntPtr inImg,
			bool value,
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string err);

		/// <summary>
		/// Returns the rotation as an int, with no error out parameter.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_Rotation", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal int _get_Rotation(
			IntPtr inImg);

		/// <summary>
		/// Int getter paired with _set_TiffAlphaChannel below.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_TiffAlphaChannel", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal int _get_TiffAlphaChannel(
			IntPtr inImg);

		/// <summary>
		/// The int value is forwarded as given; range checks, if any, happen natively and show up
		/// in err.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_set_TiffAlphaChannel", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _set_TiffAlphaChannel(
			IntPtr inImg,
			int value,
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string err);

		/// <summary>
		/// Returns its result through an out BSTR rather than a return value, so the marshaler
		/// frees the native BSTR after converting it; a null BSTR gives a null string.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_RenderingIntent", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _get_RenderingIntent(
			IntPtr inImg,
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string intent);

		/// <summary>
		/// Both strings are BSTRs: intent is allocated for the call and freed afterwards, err is
		/// converted from the native BSTR and freed.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_set_RenderingIntent", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _set_RenderingIntent(
			IntPtr inImg,
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string intent,
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string err);

		/// <summary>
		/// Returns the colour space as a bare int; what each number means is decided natively.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_ColorSpace", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal int _get_ColorSpace(
			IntPtr inImg);

		/// <summary>
		/// The int is passed unchanged; an unsupported value can be reported only through err.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_set_ColorSpace", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _set_ColorSpace(
			IntPtr inImg,
			int value,
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string err);

		/// <summary>
		/// BOOL result converted to bool, no error channel.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_HasColorProfile", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal bool _get_HasColorProfile(
			IntPtr inImg);

		/// <summary>
		/// BOOL result converted to bool, no error channel.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_IsRaster", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal bool _get_IsRaster(
			IntPtr inImg);
		
		/// <summary>
		/// Takes only the handle and returns nothing, so any effect is visible only through later
		/// calls on the same handle.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_ReleaseCachedMemory", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _ReleaseCachedMemory(
		IntPtr inImg);
		
		// ALWAYS HAVE INTPTR TO BE FIRST PARAM (used to mark false statics)
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_Type", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		extern static internal string _get_Type (
			IntPtr inPoint);
		
		/// <summary>
		/// Takes the handle and an int with no error reporting; the int is passed unchanged.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_PutType", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _PutType (
			IntPtr inImg, 
			int val);
		
		/// <summary>
		/// Forwards an int error-handling value with the handle and returns nothing.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_PutEPSDefaults", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _PutEPSDefaults (
			IntPtr inImg,
			int inErrorHandling);

		/// <summary>
		/// The returned BSTR is converted to a managed string by the marshaler, which then frees
		/// the native BSTR, so callers never free it themselves.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_Log", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		extern static internal string _get_Log (
			IntPtr inImg);
		
		/// <summary>
		/// Plain int result with no error channel.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_FrameCount", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal int _get_FrameCount (
			IntPtr inImg);
		
		/// <summary>
		/// Plain double result with no error channel.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_FrameRate", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal double _get_FrameRate (
			IntPtr inImg);
		/// <summary>
		/// Getter for the current frame index, paired with _put_Frame.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_Frame", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal int _get_Frame (
			IntPtr inImg);
		/// <summary>
		/// Sets the frame index with no validation here and no error out parameter, so an
		/// out-of-range index cannot be reported to managed code.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_put_Frame", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _put_Frame (
			IntPtr inImg, 
			int val);

		/// <summary>
		/// Plain int result, no error channel.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_Width", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal int _get_Width (
			IntPtr inImg);
		/// <summary>
		/// Plain int result, no error channel.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_Height", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal int _get_Height (
			IntPtr inImg);
		/// <summary>
		/// Plain double result, no error channel.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_HRes", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal double _get_HRes (
			IntPtr inImg);
		/// <summary>
		/// Plain double result, no error channel.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_VRes", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal double _get_VRes (
			IntPtr inImg);
		
		/// <summary>
		/// Returns a raw pointer; nothing on the managed side takes ownership of or frees what it
		/// points to.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_Selection", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal IntPtr _get_Selection (
				IntPtr inImg);
		/// <summary>
		/// Returns a raw pointer with the same lack of ownership handling as _get_Selection.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_BoundingBox", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal IntPtr _get_BoundingBox (
			IntPtr inImg);
		/// <summary>
		/// BOOL result converted to bool.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_Indirect", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal bool _get_Indirect (
			IntPtr inImg);
		/// <summary>
		/// Returns a raw pointer; the wrapper passes it back unchanged.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_get_PDFImage", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal IntPtr _get_PDFImage (
			IntPtr inImg);

		/// <summary>
		/// Takes only the handle and returns nothing; the handle itself stays valid for Delete.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint = "NImage_Clear", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		extern static internal void _Clear(
			IntPtr inImg);

		/// <summary>
		/// Reads NSettings.InitCoreEngine while this class's static fields are initialized, so that
		/// member is evaluated as a side effect of the type being initialized; with no static
		/// constructor the runtime may run this initializer at any point up to the first static
		/// field access.
		/// </summary>
		static readonly bool _dummyInitCoreEngine = NSettings.InitCoreEngine;

		/// <summary>
		/// Under Code Access Security, Assert with UnmanagedCode stops the stack walk here, so
		/// callers without that permission can still reach the native call; runtimes that do not
		/// enforce CAS ignore the attribute. Every wrapper below carries the same attribute.
		/// </summary>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public IntPtr New()
		{
			// Returns the native handle unchanged; whoever receives it owns it until passing it to
			// Delete.
			return _New();
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public IntPtr Delete(IntPtr inImg)
		{
			// Forwards the native return value as is; the caller's handle variable still holds the
			// freed address afterwards.
			return _Delete(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void SetFile(IntPtr inImg, string inPath, out string outErr)
		{
			// outErr is handed back exactly as marshaled; turning a non-null message into an
			// exception is left to the caller.
			_SetFile(inImg, inPath, out outErr);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void SetData(IntPtr inImg, IntPtr inData, int inLen, out string outErr)
		{
			// No pinning happens here, so a managed buffer must already be fixed, for example by a
			// GCHandle or a fixed block, for the call's duration.
			_SetData(inImg, inData, inLen, out outErr);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void SetMask(IntPtr inImg, IntPtr inMsk, bool inInvert, out string outErr)
		{
			// Forwards the mask pointer and the invert flag unchanged.
			_SetMask(inImg, inMsk, inInvert, out outErr);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void SetChannel(IntPtr inImg, IntPtr inBmp, int inChanNo, out string outErr)
		{
			_SetChannel(inImg, inBmp, inChanNo, out outErr);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void Resize(IntPtr inImg, int width, int height, out string outErr)
		{
			// Passes the sizes through with no clamping, so a value of 0 reaches the native side
			// as 0.
			_Resize(inImg, width, height, out outErr);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void Invert(IntPtr inImg, out string outErr)
		{
			_Invert(inImg, out outErr);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void ReduceColors(IntPtr inImg, string inInfo, int inNumColors, bool inDither, out string outErr)
		{
			// The string and colour count go through unchanged; outErr carries any failure.
			_ReduceColors(inImg, inInfo, inNumColors, inDither, out outErr);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void GetColor(IntPtr inImg, IntPtr inColor, int inX, int inY, out string outErr)
		{
			_GetColor(inImg, inColor, inX, inY, out outErr);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void Select(IntPtr inImg, int inType, IntPtr inColor, double inTolerance, string inRenderingMode, IntPtr inPinColor, out string outErr)
		{
			// All seven arguments pass straight through in the same order as the extern
			// declaration.
			_Select(inImg, inType, inColor, inTolerance, inRenderingMode, inPinColor, out outErr);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void GetPaletteData(IntPtr inImg, out IntPtr outData, out int outSize, out string outErr)
		{
			// The out pointer and size are returned without copying, so their lifetime is whatever
			// the native side gives them.
			_GetPaletteData(inImg, out outData, out outSize, out outErr);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void GetVisibleRect(IntPtr inImg, IntPtr inOutRect, out string outErr)
		{
			// The rectangle buffer is the caller's and is neither allocated nor freed here.
			_GetVisibleRect(inImg, inOutRect, out outErr);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public int GetDepth(IntPtr inImg)
		{
			// Returns the depth directly, with no error channel to check.
			return _GetDepth(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public bool HasTransparentColor(IntPtr inImg)
		{
			return _HasTransparentColor(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void GetHDC(IntPtr inImg, out IntPtr outHDC, out string outErr)
		{
			// Each DC obtained here has a counterpart ReleaseHDC call on the same image.
			_GetHDC(inImg, out outHDC, out outErr);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void ReleaseHDC(IntPtr inImg, IntPtr inHDC, out string outErr)
		{
			// Takes the DC from GetHDC together with the same image handle.
			_ReleaseHDC(inImg, inHDC, out outErr);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void SetBitmap(IntPtr inImg, IntPtr inHDC, out string outErr)
		{
			_SetBitmap(inImg, inHDC, out outErr);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void LockRawData(IntPtr inImg, out IntPtr outPtr, out int outLen, out string outErr)
		{
			// The pointer and length are returned raw; copy the data out before UnlockRawData if
			// it is needed afterwards.
			_LockRawData(inImg, out outPtr, out outLen, out outErr);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void UnlockRawData(IntPtr inImg)
		{
			// Counterpart of LockRawData; returns nothing, so a missing or repeated unlock goes
			// unreported.
			_UnlockRawData(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void SetLoadFlags(
			IntPtr inImg,
			int flags)
		{
			// Calls the extern bound to the singular "NImage_SetLoadFlag" export.
			_SetLoadFlags(inImg, flags);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void SetFileExtension(IntPtr inImg, string extension)
		{
			// No error string exists for this call.
			_SetFileExtension(inImg, extension);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public bool Diff(IntPtr inImg, IntPtr inOtherImg)
		{
			// Returns the native comparison result for the two handles.
			return _Diff(inImg, inOtherImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public double get_Duration(
			IntPtr inImg)
		{
			return _get_Duration(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public double get_Time(
			IntPtr inImg)
		{
			return _get_Time(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void set_Time(
			IntPtr inImg, 
			double value,
			out string err)
		{ 
			// Any rejection of the value is returned in err, not thrown.
			_set_Time(inImg, value, out err); 
		}

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public bool get_AutoRotate(
			IntPtr inImg)
		{
			return _get_AutoRotate(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void set_AutoRotate(
			IntPtr inImg,
			bool value,
			out string err)
		{
			// Forwards the flag and returns native error text in err.
			_set_AutoRotate(inImg, value, out err);
		}
		
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public int get_Rotation(
			IntPtr inImg)
		{
			return _get_Rotation(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public int get_TiffAlphaChannel(
			IntPtr inImg)
		{
			return _get_TiffAlphaChannel(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void set_TiffAlphaChannel(
			IntPtr inImg,
			int value,
			out string err)
		{
			// The int is forwarded unchanged, with errors in err.
			_set_TiffAlphaChannel(inImg, value, out err);
		}

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void get_RenderingIntent(
			IntPtr inImg, out string intent)
		{
			// The intent string is returned through the out parameter, already freed on the native
			// side by the marshaler.
			_get_RenderingIntent(inImg, out intent);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void set_RenderingIntent(
			IntPtr inImg, string intent, out string err)
		{
			// Forwards the intent string and returns native error text in err.
			_set_RenderingIntent(inImg, intent, out err);
		}

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public int get_ColorSpace(
			IntPtr inImg)
		{
			return _get_ColorSpace(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void set_ColorSpace(
			IntPtr inImg,
			int value,
			out string err)
		{
			// Any rejection of the int value shows up only in err.
			_set_ColorSpace(inImg, value, out err);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public bool get_HasColorProfile(IntPtr inImg)
		{
			return _get_HasColorProfile(inImg);
		}

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public bool get_IsRaster(IntPtr inImg)
		{
			return _get_IsRaster(inImg);
		}

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void ReleaseCachedMemory(IntPtr inImg)
		{
			// Forwards the handle with no result and no error text.
			_ReleaseCachedMemory(inImg);
		}

		// ALWAYS HAVE INTPTR TO BE FIRST PARAM (used to mark false statics)
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public string get_Type(IntPtr inPoint)
		{
			// Returns the marshaled BSTR as a managed string.
			return _get_Type(inPoint);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void PutType(
			IntPtr inImg, 
			int val)
		{
			// Forwards the int with no error reporting.
			_PutType(inImg, val);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void PutEPSDefaults(
			IntPtr inImg,
			int inErrorHandling)
		{
			// Forwards the error-handling int with no result.
			_PutEPSDefaults(inImg, inErrorHandling);
		}

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public string get_Log(
			IntPtr inImg)
		{
			// The returned string is already freed natively by the marshaler, so nothing else
			// needs releasing.
			return _get_Log(inImg); 
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public int get_FrameCount(
			IntPtr inImg)
		{
			return _get_FrameCount(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public double get_FrameRate(
			IntPtr inImg)
		{
			return _get_FrameRate(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public int get_Frame(
			IntPtr inImg)
		{
			return _get_Frame(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void put_Frame(
			IntPtr inImg, 
			int val)
		{
			// Frame index forwarded unchanged with no bounds check on the managed side.
			_put_Frame(inImg, val);
		}

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public int get_Width(
			IntPtr inImg)
		{
			return _get_Width(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public int get_Height(
			IntPtr inImg)
		{
			return _get_Height(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public double get_HRes(
			IntPtr inImg)
		{
			return _get_HRes(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public double get_VRes(
			IntPtr inImg)
		{
			return _get_VRes(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public IntPtr get_Selection(
			IntPtr inImg)
		{
			// The returned pointer is not wrapped or owned here.
			return _get_Selection(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public IntPtr get_BoundingBox(
			IntPtr inImg)
		{
			return _get_BoundingBox(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public bool get_Indirect(
			IntPtr inImg)
		{
			return _get_Indirect(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public IntPtr get_PDFImage(
			IntPtr inImg)
		{
			// Returns the raw pointer from the native call unchanged.
			return _get_PDFImage(inImg);
		}
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		static public void Clear(
			IntPtr inImg)
		{
			// Forwards the handle; Delete is still the only call that releases the native object.
			_Clear(inImg);
		}
	}
}
