namespace WebAlvetor.ABCpdf7.Internal {
	using System;
	using System.Runtime.InteropServices;
	using System.Security;
	using System.Security.Permissions;

	using WebAlvetor.ABCpdf7.Atoms;

	using IntPtr=System.IntPtr;

	/// <summary>
	///		<para>Holds X and Y geometry information.</para>
	/// </summary>
	internal static class NPoint {

		/// <summary>
		/// Thin P/Invoke wrappers over a native point object addressed by handle. Each public
		/// method asserts unmanaged-code permission so partially trusted callers up the stack are
		/// not demanded it.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NPoint_New",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern IntPtr _New();
		#region New:IntPtr()
		///<summary>Constructs a new NPoint.</summary>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static IntPtr New() {
			// The returned handle is native memory. Pair each New with Delete or it leaks.
			return _New( );
		}
		#endregion

		[DllImport("ImageGlueCE7.dll",EntryPoint="NPoint_Delete",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern IntPtr _Delete(IntPtr inPoint);
		#region Delete:IntPtr(Server)
		///<summary>Destructs an NPoint.</summary>
		///<param name="inPoint">The NPoint to destruct.</param>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static IntPtr Delete(IntPtr inPoint) {
			// The handle must not be used after this call.
			return _Delete(inPoint);
		}
		#endregion

		/// <summary>
		/// The BStr return is freed by the marshaler after being copied into a managed string.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NPoint_get_String",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		private static extern string _get_String(IntPtr inPoint);
		#region StringG:string(Server)
		///<summary>Returns the point as a comma-separated list of geometry values.</summary>
		///<param name="inPoint">The NPoint to retrieve the string of.</param>
		///<returns>A comma-separated list of the point's geometry values.</returns>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static string get_String(IntPtr inPoint) {
			return _get_String(inPoint);
		}
		#endregion

		/// <summary>
		/// The format accepted is whatever the native parser takes, the same comma form get_String
		/// returns.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NPoint_put_String",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern void _put_String(IntPtr inPoint,string val);
		#region StringP:void(Server, string)
		///<summary>Set the point to a comma-separated list of geometry values.</summary>
		///<param name="inPoint">The NPoint to set the string of.</param>
		///<param name="val">A comma-separated list of geometry values.</param>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void put_String(IntPtr inPoint, string val) {
			_put_String(inPoint, val);
		}
		#endregion

		[DllImport("ImageGlueCE7.dll",EntryPoint="NPoint_get_X",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern double _get_X(IntPtr inPoint);
		#region XG:double(Server)
		///<summary>Returns the X-coordinate of the point.</summary>
		///<param name="inPoint">The NPoint to retrieve the X-coordinate of.</param>
		///<returns>The X-coordinate.</returns>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static double get_X(IntPtr inPoint) {
			return _get_X(inPoint);
		}
		#endregion

		[DllImport("ImageGlueCE7.dll",EntryPoint="NPoint_put_X",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern void _put_X(IntPtr inPoint,double val);
		#region XP:void(Server, double)
		///<summary>Sets the X-coordinate of the point.</summary>
		///<param name="inPoint">The NPoint to set the X-coordinate of.</param>
		///<param name="val">The new X-coordinate.</param>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void put_X(IntPtr inPoint, double val) {
			_put_X(inPoint, val);
		}
		#endregion

		[DllImport("ImageGlueCE7.dll",EntryPoint="NPoint_get_Y",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern double _get_Y(IntPtr inPoint);
		#region YG:double(Server)
		///<summary>Returns the Y-coordinate of the point.</summary>
		///<param name="inPoint">The NPoint to retrieve the Y-coordinate of.</param>
		///<returns>The Y-coordinate.</returns>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static double get_Y(IntPtr inPoint) {
			return _get_Y(inPoint);
		}
		#endregion

		[DllImport("ImageGlueCE7.dll",EntryPoint="NPoint_put_Y",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern void _put_Y(IntPtr inPoint,double val);
		#region YP:void(Server, double)
		///<summary>Sets the Y-coordinate of the point.</summary>
		///<param name="inPoint">The NPoint to set the Y-coordinate of.</param>
		///<param name="val">The new Y-coordinate.</param>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void put_Y(IntPtr inPoint, double val) {
			_put_Y(inPoint, val);
		}
		#endregion

		/// <summary>
		/// Arguments are destination first, then source. Both handles must be live.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NPoint_CopyPoint",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern void _CopyPoint(IntPtr inPoint,IntPtr inOtherPoint);
		#region CopyPoint:void(Server, NPoint)
		///<summary>Copies the state of another point into the receiving one.</summary>
		///<param name="inPoint">The NPoint to receive the copy.</param>
		///<param name="inOtherPoint">The point to copy.</param>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void CopyPoint(IntPtr inPoint, IntPtr inOtherPoint) {
			_CopyPoint(inPoint, inOtherPoint);
		}
		#endregion

		/// <summary>
		/// Static initializer reads NSettings.InitCoreEngine so the native engine is set up before
		/// the first call through this class.
		/// </summary>
		private static readonly bool _dummyInitCoreEngine = NSettings.InitCoreEngine;
	}
}
