namespace WebAlvetor.ABCpdf7.Internal {
	using System;
	using System.Security;
	using System.Runtime.InteropServices;
	using System.Security.Permissions;

	using IntPtr=System.IntPtr;

	/// <summary>
	///		<para>An IPTC field value.</para>
	/// </summary>
	internal static class NIPTCItem {

		/// <summary>
		/// Wrappers over an IPTC field handle obtained from NIPTCInfo. These handles have no
		/// release call here, so the field's lifetime follows its owning info object.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptcItem_get_PropInt",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern int _get_PropInt(IntPtr inIPTI,int inProp);
		#region PropIntG:int(Server, int)
		///<summary>Retrieve an integer property of an IPTC info field.</summary>
		///<param name="inIPTI">The NIPTCItem to retrieve the property from.</param>
		///<param name="inProp">The property to retrieve.</param>
		///<returns>The integer value of the property.</returns>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static int get_PropInt(IntPtr inIPTI, int inProp) {
			return _get_PropInt(inIPTI, inProp);
		}
		#endregion

		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptcItem_get_PropString",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		private static extern string _get_PropString(IntPtr inIPTI,int inProp);
		#region PropStringG:string(Server, int)
		///<summary>Retrieve an string property of an IPTC field.</summary>
		///<param name="inIPTI">The NIPTCItem to retrieve the property from.</param>
		///<param name="inProp">The property to retrieve.</param>
		///<returns>The string value of the property.</returns>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static string get_PropString(IntPtr inIPTI, int inProp) {
			return _get_PropString(inIPTI, inProp);
		}
		#endregion

		/// <summary>
		/// The string is passed as a BStr that the marshaler allocates and frees around the call.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptcItem_set_PropString",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern void _set_PropString(IntPtr inIPTI,int inProp,[In(),MarshalAs(UnmanagedType.BStr)] string val);
		#region PropStringP:void(Server, int, string)
		///<summary>Set an string property of an IPTC field.</summary>
		///<param name="inIPTI">The NIPTCItem to set the property of.</param>
		///<param name="inProp">The property to set.</param>
		///<param name="val">The string value of the property.</param>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void set_PropString(IntPtr inIPTI, int inProp, string val) {
			_set_PropString(inIPTI, inProp, val);
		}
		#endregion

		/// <summary>
		/// The buffer is native memory. Copy outLen bytes from it, then hand outData back to
		/// FreeData on the same item.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptcItem_GetData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern void _GetData(IntPtr inIPTI,out IntPtr outData,out int outLen);
		#region GetData:void(Server, out IntPtr, out int)
		///<summary>Retrieve field content.</summary>
		///<param name="inIPTI">The NIPTCItem to retrieve data from.</param>
		///<param name="outData">Content associated with field.</param>
		///<param name="outLen">Length of content.</param>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void GetData(IntPtr inIPTI, out IntPtr outData, out int outLen) {
			_GetData(inIPTI, out outData, out outLen);
		}
		#endregion

		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptcItem_FreeData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern void _FreeData(IntPtr inIPTI,IntPtr dataToFree);
		#region FreeData:void(Server, IntPtr)
		///<summary>Free data retrieved by GetData.</summary>
		///<param name="inIPTI">The NIPTCItem used to retrieve the data.</param>
		///<param name="dataToFree">The outData value of a previous GetData call.</param>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void FreeData(IntPtr inIPTI, IntPtr dataToFree) {
			// Only pass data returned by GetData on this same item, and only once.
			_FreeData(inIPTI, dataToFree);
		}
		#endregion

		/// <summary>
		/// Ensures the native engine is initialized before this class is first used.
		/// </summary>
		private static readonly bool _dummyInitCoreEngine = NSettings.InitCoreEngine;
	}
}
