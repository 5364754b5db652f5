/*
 * Exposes a rectangle object that lives in the native ImageGlueCE7.dll through static methods that
 * take its IntPtr handle. A caller gets a handle from New, reads or writes its sides, size, string
 * form and pin value, or applies operations such as Move, Inset or Intersect, and finally passes
 * it to Delete. The class stores no handle, so keeping each handle alive and releasing it is the
 * caller's job. Each public method hands its arguments unchanged to a private extern declaration
 * while asserting permission to call unmanaged code.
 */
namespace WebAlvetor.ABCpdf7.Internal {
	using System;
	using System.Runtime.InteropServices;
	using System.Security.Permissions;

	/// <summary>
	/// Being static, the class holds no per-rectangle state. The only shared state is the native
	/// object each handle points to, so two callers holding the same handle see each other's
	/// changes.
	/// </summary>
	internal static class NRect {

		/// <summary>
		/// Every extern here uses Cdecl, so the caller cleans the stack; this must match how the
		/// DLL exports the function. ExactSpelling stops the runtime from searching for A or W
		/// suffixed names, and SetLastError lets Marshal.GetLastWin32Error read the native error
		/// code after a call.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern IntPtr _New();

		/// <summary>
		/// The returned IntPtr is passed straight back to callers without being checked. The handle
		/// given here must not be used again after this call.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern IntPtr _Delete(IntPtr inRect);

		/// <summary>
		/// With a BStr return, the marshaler turns the native BSTR into a managed String and then
		/// frees the BSTR, so callers get no native memory to release.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_get_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		private static extern String _get_String(IntPtr inRect);

		/// <summary>
		/// CharSet.Unicode marshals inVal as a UTF-16 string for the duration of the call. The
		/// native side gets no managed reference it could keep afterwards.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_put_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern void _put_String(IntPtr inRect, String inVal);

		/// <summary>
		/// The Top, Left, Bottom, Right, Width and Height pairs follow one pattern: get returns a
		/// Double read from the native object and put writes one. Any relation between sides and
		/// size is kept natively, not here.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_get_Top", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern Double _get_Top(IntPtr inRect);

		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_put_Top", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern void _put_Top(IntPtr inRect, Double inVal);

		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_get_Left", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern Double _get_Left(IntPtr inRect);

		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_put_Left", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern void _put_Left(IntPtr inRect, Double inVal);

		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_get_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern Double _get_Bottom(IntPtr inRect);

		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_put_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern void _put_Bottom(IntPtr inRect, Double inVal);

		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_get_Right", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern Double _get_Right(IntPtr inRect);

		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_put_Right", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern void _put_Right(IntPtr inRect, Double inVal);

		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_get_Width", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern Double _get_Width(IntPtr inRect);

		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_put_Width", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern void _put_Width(IntPtr inRect, Double inVal);

		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_get_Height", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern Double _get_Height(IntPtr inRect);

		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_put_Height", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern void _put_Height(IntPtr inRect, Double inVal);

		/// <summary>
		/// The four coordinates are passed in the order X1, Y1, X2, Y2, as two corner points rather
		/// than as side names, so callers must keep that order.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_SetSides", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern void _SetSides(IntPtr inRect, Double inX1, Double inY1, Double inX2, Double inY2);

		/// <summary>
		/// Move, Magnify, Position and Inset each take an X and a Y Double and change the rectangle
		/// in place on the native side. No result is returned.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_Move", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern void _Move(IntPtr inRect, Double inX, Double inY);

		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_Magnify", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern void _Magnify(IntPtr inRect, Double inX, Double inY);

		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_Position", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern void _Position(IntPtr inRect, Double inX, Double inY);

		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_Inset", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern void _Inset(IntPtr inRect, Double inX, Double inY);

		/// <summary>
		/// Pin travels as a plain int in both directions. Whatever values are meaningful are
		/// defined by the native library, since no enum or range check appears here.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_get_Pin", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern int _get_Pin(IntPtr inRect);

		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_put_Pin", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern void _put_Pin(IntPtr inRect, int inVal);

		/// <summary>
		/// Resize passes only a width and height, while ResizeAndPosition adds an X and Y ahead of
		/// them, in that argument order.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_Resize", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern void _Resize(IntPtr inRect, Double inW, Double inH);

		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_ResizeAndPosition", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern void _ResizeAndPosition(IntPtr inRect, Double inX, Double inY, Double inW, Double inH);

		/// <summary>
		/// Both arguments are raw native handles. The native call dereferences both, so inOtherRect
		/// must also be a live handle for the whole call; it is passed as the second argument.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NRect_Intersect", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern void _Intersect(IntPtr inRect, IntPtr inOtherRect);

		/// <summary>
		/// The Assert on each wrapper stops the code access security stack walk for UnmanagedCode
		/// at this method, so callers further up the stack do not need that permission themselves.
		/// Because of this, every public method here forwards straight to the native call with
		/// nothing in between.
		/// </summary>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static IntPtr New() {
			return _New();
		}
		/// <summary>
		/// The wrapper does not null or otherwise mark the handle, so the caller must drop its own
		/// copy after this returns.
		/// </summary>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static IntPtr Delete(IntPtr inRect) {
			return _Delete(inRect);
		}
		/// <summary>
		/// The result comes from the marshaled BSTR, already converted to a managed String.
		/// </summary>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static String get_String(IntPtr inRect) {
			return _get_String(inRect);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void put_String(IntPtr inRect, String inVal) {
			_put_String(inRect, inVal);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static Double get_Top(IntPtr inRect) {
			return _get_Top(inRect);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Top(IntPtr inRect, Double inVal) {
			_put_Top(inRect, inVal);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static Double get_Left(IntPtr inRect) {
			return _get_Left(inRect);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Left(IntPtr inRect, Double inVal) {
			_put_Left(inRect, inVal);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static Double get_Bottom(IntPtr inRect) {
			return _get_Bottom(inRect);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Bottom(IntPtr inRect, Double inVal) {
			_put_Bottom(inRect, inVal);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static Double get_Right(IntPtr inRect) {
			return _get_Right(inRect);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Right(IntPtr inRect, Double inVal) {
			_put_Right(inRect, inVal);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static Double get_Width(IntPtr inRect) {
			return _get_Width(inRect);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Width(IntPtr inRect, Double inVal) {
			_put_Width(inRect, inVal);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static Double get_Height(IntPtr inRect) {
			return _get_Height(inRect);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Height(IntPtr inRect, Double inVal) {
			_put_Height(inRect, inVal);
		}
		/// <summary>
		/// Like the other wrappers, no check is made that the corners are ordered. Whatever the
		/// native side does with reversed coordinates is what callers get.
		/// </summary>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void SetSides(IntPtr inRect, Double inX1, Double inY1, Double inX2, Double inY2) {
			_SetSides(inRect, inX1, inY1, inX2, inY2);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void Move(IntPtr inRect, Double inX, Double inY) {
			_Move(inRect, inX, inY);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void Magnify(IntPtr inRect, Double inX, Double inY) {
			_Magnify(inRect, inX, inY);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void Position(IntPtr inRect, Double inX, Double inY) {
			_Position(inRect, inX, inY);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void Inset(IntPtr inRect, Double inX, Double inY) {
			_Inset(inRect, inX, inY);
		}
		/// <summary>
		/// Passes the native int through unchanged, so a caller comparing it against known values
		/// must use the native library's numbering.
		/// </summary>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static int get_Pin(IntPtr inRect) {
			return _get_Pin(inRect);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Pin(IntPtr inRect, int inVal) {
			_put_Pin(inRect, inVal);
		}
		/// <summary>
		/// Only the width and height are forwarded; this managed code supplies no position.
		/// </summary>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void Resize(IntPtr inRect, Double inW, Double inH) {
			_Resize(inRect, inW, inH);
		}
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void ResizeAndPosition(IntPtr inRect, Double inX, Double inY, Double inW, Double inH) {
			_ResizeAndPosition(inRect, inX, inY, inW, inH);
		}
		/// <summary>
		/// Keeps the native argument order: the first handle is the one being operated on, the
		/// second is the other rectangle.
		/// </summary>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void Intersect(IntPtr inRect, IntPtr inOtherRect) {
			_Intersect(inRect, inOtherRect);
		}
		/// <summary>
		/// Initializing this static readonly field reads NSettings.InitCoreEngine when the type
		/// initializer runs. The runtime's type-initialization rules decide when that is. The
		/// stored bool itself is not read anywhere in this class.
		/// </summary>
		static readonly private bool _dummyInitCoreEngine = NSettings.InitCoreEngine;
	}
}
