namespace WebAlvetor.ABCpdf7.Internal {
	using System;
	using System.Security;
	using System.Runtime.InteropServices;
	using System.Security.Permissions;

	using IntPtr=System.IntPtr;

	/// <summary>
	///		<para>A collection of IPTC data values associated with an image.</para>
	/// </summary>
	internal static class NIPTCInfo {

		/// <summary>
		/// Wrappers over a native IPTC metadata collection addressed by handle. The permission
		/// assert on each method lets partially trusted callers reach native code.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptc_create",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern IntPtr _create();
		#region create:IntPtr()
		///<summary>Constructs an NIPTCInfo.</summary>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static IntPtr create() {
			// Pair each create with release, or the native object leaks.
			return _create();
		}
		#endregion

		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptc_release",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern void _release(IntPtr inIPTC);
		#region release:void(Server)
		///<summary>Destructs an NIPTCInfo.</summary>
		///<param name="inIPTC">The NIPTCInfo to destruct.</param>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void release(IntPtr inIPTC) {
			_release(inIPTC);
		}
		#endregion

		/// <summary>
		/// Errors come back as text in outErr instead of exceptions. Check it for non-null before
		/// reading properties.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptc_loadInfo",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern void _loadInfo(IntPtr inIPTC,IntPtr inImg,[MarshalAs(UnmanagedType.BStr)] out string outErr);
		#region loadInfo:void(Server, NImage, out string)
		///<summary>Load the IPTC information associated with an image.</summary>
		///<param name="inIPTC">The NIPTCInfo to load the data into.</param>
		///<param name="inImg">The NImage to load IPTC information from.</param>
		///<param name="outErr">A human-readable explanation of why the IPTC information could not be read, or Nothing if no error occurred.</param>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void loadInfo(IntPtr inIPTC, IntPtr inImg, out string outErr) {
			_loadInfo(inIPTC, inImg, out outErr);
		}
		#endregion

		/// <summary>
		/// The meaning of inProp is defined by the native library.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptc_get_PropInt",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern int _get_PropInt(IntPtr inIPTC,int inProp);
		#region PropIntG:int(Server, int)
		///<summary>Retrieve information about the loaded IPTC data.</summary>
		///<param name="inIPTC">The NIPTCInfo to retrieve the property from.</param>
		///<param name="inProp">The property to retrieve.</param>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static int get_PropInt(IntPtr inIPTC, int inProp) {
			return _get_PropInt(inIPTC, inProp);
		}
		#endregion

		/// <summary>
		/// Two overloads share the name but call different entry points. The index form returns an
		/// item handle, while the name form returns an int. Keep each DllImport matched to its
		/// EntryPoint when editing.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptc_get_IPTCItemInt",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern IntPtr _get_IPTCItem(IntPtr inIPTC,int inIndex);
		#region IPTCItemG:IntPtr(Server, int)
		///<summary>Retrieve the IPTC item at the specified index in the loaded info.</summary>
		///<param name="inIPTC">The NIPTCInfo to retrieve the property from.</param>
		///<param name="inIndex">Index of the field to retrieve.</param>
		///<returns>The retrieved NIPTCItem.</returns>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static IntPtr get_IPTCItem(IntPtr inIPTC, int inIndex) {
			return _get_IPTCItem(inIPTC, inIndex);
		}
		#endregion

		/// <summary>
		/// Unlike the index overload, this returns an int, not an NIPTCItem handle, whatever the
		/// summary says.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptc_get_IPTCItemString",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern int _get_IPTCItem(IntPtr inIPTC,[In(),MarshalAs(UnmanagedType.BStr)] string inName);
		#region IPTCItemG:int(Server, string)
		///<summary>Retrieve the IPTC item associated with the specified field.</summary>
		///<param name="inIPTC">The NIPTCInfo to retrieve the property from.</param>
		///<param name="inName">Name of the field to retrieve.</param>
		///<returns>The retrieved NIPTCItem.</returns>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static int get_IPTCItem(IntPtr inIPTC, string inName) {
			return _get_IPTCItem(inIPTC, inName);
		}
		#endregion

		/// <summary>
		/// The returned handle refers to the new or replaced item inside this info object. Its
		/// lifetime follows inIPTC.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptc_Add",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern IntPtr _Add(IntPtr inIPTC,[In(),MarshalAs(UnmanagedType.BStr)] string theField,bool theReplace);
		#region Add:IntPtr(Server, string, bool)
		///<summary>Add a value for a specific field.</summary>
		///<param name="inIPTC">The NIPTCInfo.</param>
		///<param name="theField">Field to update.</param>
		///<param name="theReplace">If set to true, any existing value will be replaced. If set to false, the new value will be added to any existing value. The IPTC specification does not permit fields to contain multiple values, so this will typically be set to true.</param>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static IntPtr Add(IntPtr inIPTC, string theField, bool theReplace) {
			return _Add(inIPTC, theField, theReplace);
		}
		#endregion

		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptc_Delete",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern IntPtr _Delete(IntPtr inIPTC,[In(),MarshalAs(UnmanagedType.BStr)] string inField);
		#region Delete:IntPtr(Server, string)
		///<summary>Delete a field.</summary>
		///<param name="inIPTC">The NIPTCInfo.</param>
		///<param name="inField">Field to delete.</param>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static IntPtr Delete(IntPtr inIPTC, string inField) {
			return _Delete(inIPTC, inField);
		}
		#endregion

		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptc_Value",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		private static extern string _Value(IntPtr inIPTC,[In(),MarshalAs(UnmanagedType.BStr)] string inField);
		#region Value:string(Server, string)
		///<summary>Retrieve a value associated with a field.</summary>
		///<param name="inIPTC">The NIPTCInfo.</param>
		///<param name="inField">Field to retrieve value of.</param>
		///<returns>The first value associated with the specified field.</returns>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static string Value(IntPtr inIPTC, string inField) {
			return _Value(inIPTC, inField);
		}
		#endregion

		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptc_Values",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		private static extern string _Values(IntPtr inIPTC,[In(),MarshalAs(UnmanagedType.BStr)] string inField,[In(),MarshalAs(UnmanagedType.BStr)] string inDelimiter);
		#region Values:string(Server, string, string)
		///<summary>Retrieve one or more values associated with a field.</summary>
		///<param name="inIPTC">The NIPTCInfo.</param>
		///<param name="inField">Field to retrieve value of.</param>
		///<param name="inDelimiter">Delimiter to separate multiple field values with.</param>
		///<returns>All the values associated with the specified field.</returns>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static string Values(IntPtr inIPTC, string inField, string inDelimiter) {
			return _Values(inIPTC, inField, inDelimiter);
		}
		#endregion

		/// <summary>
		/// Overloaded with the byte-buffer form below, again distinguished only by entry point.
		/// This one works on a file path.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptc_EmbedString",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		private static extern string _Embed(IntPtr inIPTC,[In(),MarshalAs(UnmanagedType.BStr)] string inImagePath,[MarshalAs(UnmanagedType.BStr)] out string outErr);
		#region Embed:string(Server, string, out string)
		///<summary>Embed the IPTC information into the image.</summary>
		///<param name="inIPTC">The NIPTCInfo to use.</param>
		///<param name="inImagePath">The path of the image to embed the IPTC into.</param>
		///<param name="outErr">A human-readable explanation of why the IPTC information could not be embedded, or Nothing if no error occurred.</param>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static string Embed(IntPtr inIPTC, string inImagePath, out string outErr) {
			return _Embed(inIPTC, inImagePath, out outErr);
		}
		#endregion

		/// <summary>
		/// outData is allocated natively. It must be returned through FreeData on the same inIPTC,
		/// not freed by Marshal methods. Copy it out before freeing.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptc_EmbedData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern void _Embed(IntPtr inIPTC,IntPtr inData,int inLen,out IntPtr outData,out int outLen,[MarshalAs(UnmanagedType.BStr)] out string outErr);
		#region Embed:void(Server, IntPtr, int, out IntPtr, out int, out string)
		///<summary>Embed the IPTC information into the image.</summary>
		///<param name="inIPTC">The NIPTCInfo to use.</param>
		///<param name="inData">The image file to embed the IPTC into.</param>
		///<param name="inLen">The length of the image file to embed the IPTC into.</param>
		///<param name="outData">The embedded image file.</param>
		///<param name="outLen">The length of the embedded image file.</param>
		///<param name="outErr">A human-readable explanation of why the IPTC information could not be embedded, or Nothing if no error occurred.</param>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void Embed(IntPtr inIPTC, IntPtr inData, int inLen, out IntPtr outData, out int outLen, out string outErr) {
			_Embed(inIPTC, inData, inLen, out outData, out outLen, out outErr);
		}
		#endregion

		/// <summary>
		/// Only pass outData from a previous Embed on this same object. Freeing it twice or reading
		/// it afterwards is undefined.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NIptc_FreeData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		private static extern void _FreeData(IntPtr inIPTC,IntPtr dataToFree);
		#region FreeData:void(Server, IntPtr)
		///<summary>Free embedded file data.</summary>
		///<param name="inIPTC">The NIPTCInfo used to embed the data.</param>
		///<param name="dataToFree">The outData of a previous Embed call.</param>
		[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void FreeData(IntPtr inIPTC, IntPtr dataToFree) {
			_FreeData(inIPTC, dataToFree);
		}
		#endregion

		/// <summary>
		/// Forces NSettings.InitCoreEngine to run before any native call through this class.
		/// </summary>
		private static readonly bool _dummyInitCoreEngine = NSettings.InitCoreEngine;
	}
}
