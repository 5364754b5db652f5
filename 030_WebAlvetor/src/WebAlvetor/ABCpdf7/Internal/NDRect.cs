/*
 * Exposes the native rectangle routines of an unmanaged library as static managed methods that
 * take the rectangle as an IntPtr handle. Each public method passes its arguments unchanged to a
 * private P/Invoke declaration of the same name with a leading underscore. All geometry,
 * validation and error handling therefore happens on the native side. The handle is never checked
 * or owned here: callers must supply a live native rectangle and keep it alive across the call. A
 * static field initializer reads the engine setting when the class is initialized, and each
 * wrapper asserts unmanaged-code permission.
 */
namespace WebAlvetor.ABCpdf7.Internal {
	using System;
	using System.Security;
	using System.Security.Permissions;
	using System.Runtime.InteropServices;

	internal static class NDRect {
		#region PInvoke
		/// <summary>
		/// The native function returns a BSTR, which the marshaller converts to a managed string
		/// and then frees, so the native side must allocate it with the system BSTR allocator.
		/// Cdecl must match the convention the native exports use, or the stack is left unbalanced
		/// after each call.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_get_String", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		static extern string _get_String(
			IntPtr inRect);
		/// <summary>
		/// With CharSet.Unicode the managed string goes across as a null-terminated UTF-16 pointer
		/// that is valid only for the duration of the call, and a null string arrives as a null
		/// pointer.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_put_String", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern void _put_String(
			IntPtr inRect,
			string inVal);
		/// <summary>
		/// SetLastError makes the runtime save the native thread error code after each call, so
		/// Marshal.GetLastWin32Error can report it. ExactSpelling stops the runtime from looking
		/// for A- or W-suffixed entry names.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_get_Top", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern double _get_Top(
			IntPtr inRect);
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_put_Top", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern void _put_Top(
			IntPtr inRect,
			double inVal);
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_get_Left", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern double _get_Left(
			IntPtr inRect);
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_put_Left", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern void _put_Left(
			IntPtr inRect,
			double inVal);
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_get_Bottom", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern double _get_Bottom(
			IntPtr inRect);
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_put_Bottom", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern void _put_Bottom(
			IntPtr inRect,
			double inVal);
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_get_Right", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern double _get_Right(
			IntPtr inRect);
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_put_Right", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern void _put_Right(
			IntPtr inRect,
			double inVal);
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_get_Width", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern double _get_Width(
			IntPtr inRect);
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_put_Width", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern void _put_Width(
			IntPtr inRect,
			double inVal);
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_get_Height", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern double _get_Height(
			IntPtr inRect);
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_put_Height", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern void _put_Height(
			IntPtr inRect,
			double inVal);
		/// <summary>
		/// The four doubles are passed by reference as pointers into the caller's variables.
		/// Whatever the native function writes there shows up in the caller's arguments, and their
		/// starting values are visible to the native side.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_GetSides", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern void _GetSides(
			IntPtr inRect,
			ref double outX1,
			ref double outY1,
			ref double outX2,
			ref double outY2);
		/// <summary>
		/// Coordinates go in the order X1, Y1, X2, Y2, the same order GetSides uses.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_SetSides", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern void _SetSides(
			IntPtr inRect,
			double inX1,
			double inY1,
			double inX2,
			double inY2);
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_Move", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern void _Move(
			IntPtr inRect,
			double inX,
			double inY);
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_Magnify", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern void _Magnify(
			IntPtr inRect,
			double inX,
			double inY);
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_Position", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern void _Position(
			IntPtr inRect,
			double inX,
			double inY);
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_Inset", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern void _Inset(
			IntPtr inRect,
			double inX,
			double inY);
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_Resize", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern void _Resize(
			IntPtr inRect,
			double inW,
			double inH);
		/// <summary>
		/// The position pair comes before the size pair, and swapping them still compiles without
		/// warning because all four are doubles.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint = "NDRect_ResizeAndPosition", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern void _ResizeAndPosition(
			IntPtr inRect,
			double inX,
			double inY,
			double inW,
			double inH);
		#endregion
		#region Implementation
		/// <summary>
		/// Reading NSettings.InitCoreEngine in a static field initializer makes that evaluation
		/// part of this class's type initialization, so the property getter runs when the runtime
		/// initializes NDRect.
		/// </summary>
		static readonly bool _dummyInitCoreEngine = WebAlvetor.ABCpdf7.NSettings.InitCoreEngine;
		#endregion
		/// <summary>
		/// Asserting UnmanagedCode stops the code access security stack walk here, so callers that
		/// lack unmanaged-code permission can still reach the native call. Every wrapper below
		/// carries the same assertion.
		/// </summary>
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static string get_String(
			IntPtr inRect) {
			// Returns whatever string the native side produces, with no managed formatting or
			// parsing applied.
			return _get_String(inRect);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static void put_String(
			IntPtr inRect,
			string inVal) {
			// inVal is not checked here for null or format, so any parsing or rejection happens in
			// the native function.
			_put_String(inRect, inVal);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static double get_Top(
			IntPtr inRect) {
			return _get_Top(inRect);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Top(
			IntPtr inRect,
			double inVal) {
			_put_Top(inRect, inVal);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static double get_Left(
			IntPtr inRect) {
			return _get_Left(inRect);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Left(
			IntPtr inRect,
			double inVal) {
			_put_Left(inRect, inVal);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static double get_Bottom(
			IntPtr inRect) {
			return _get_Bottom(inRect);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Bottom(
			IntPtr inRect,
			double inVal) {
			_put_Bottom(inRect, inVal);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static double get_Right(
			IntPtr inRect) {
			return _get_Right(inRect);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Right(
			IntPtr inRect,
			double inVal) {
			_put_Right(inRect, inVal);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static double get_Width(
			IntPtr inRect) {
			return _get_Width(inRect);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Width(
			IntPtr inRect,
			double inVal) {
			_put_Width(inRect, inVal);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static double get_Height(
			IntPtr inRect) {
			return _get_Height(inRect);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Height(
			IntPtr inRect,
			double inVal) {
			_put_Height(inRect, inVal);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static void GetSides(
			IntPtr inRect,
			ref double outX1,
			ref double outY1,
			ref double outX2,
			ref double outY2) {
			// The ref arguments flow straight through to the native call, so the caller's own
			// variables receive the four side values.
			_GetSides(inRect, ref outX1, ref outY1, ref outX2, ref outY2);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static void SetSides(
			IntPtr inRect,
			double inX1,
			double inY1,
			double inX2,
			double inY2) {
			_SetSides(inRect, inX1, inY1, inX2, inY2);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static void Move(
			IntPtr inRect,
			double inX,
			double inY) {
			// X and Y reach the native function unchanged, and zero, negative, NaN or infinite
			// values are not filtered here.
			_Move(inRect, inX, inY);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static void Magnify(
			IntPtr inRect,
			double inX,
			double inY) {
			// Neither value is checked, so zero or negative inputs reach the native code exactly
			// as given.
			_Magnify(inRect, inX, inY);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static void Position(
			IntPtr inRect,
			double inX,
			double inY) {
			_Position(inRect, inX, inY);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static void Inset(
			IntPtr inRect,
			double inX,
			double inY) {
			_Inset(inRect, inX, inY);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static void Resize(
			IntPtr inRect,
			double inW,
			double inH) {
			// Width and height are passed on without checks, so negative sizes reach the native
			// code as given.
			_Resize(inRect, inW, inH);
		}
		[SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static void ResizeAndPosition(
			IntPtr inRect,
			double inX,
			double inY,
			double inW,
			double inH) {
			// Position and size go in a single native call rather than as a Resize followed by a
			// Position.
			_ResizeAndPosition(inRect, inX, inY, inW, inH);
		}
	}
}
