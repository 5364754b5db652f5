/*
 * Wraps a native EXIF-info object from the ImageGlue7 library as a pointer-sized struct and
 * forwards each call to the 32-bit or 64-bit DLL export chosen by Product.Uses32Bit. An instance
 * comes from create, which passes ManagedInvoke.Data to the native constructor, and it is freed
 * with release; the struct has no finalizer, and copies share one pointer. Between those calls,
 * loadInfo fills the object from an image, properties and data buffers can be read, and Embed
 * writes the info into a file or a byte buffer.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf8.Internal
{
	/// <summary>
	/// Auto layout is allowed because the struct itself is never marshalled; only its pointer field
	/// is passed to native code.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct NExifInfo
	{
		/// <summary>
		/// Native handle; a default instance holds IntPtr.Zero, which IsNull reports.
		/// </summary>
		private IntPtr _p;
		/// <summary>
		/// Private, so outside code can only get a non-default instance through create.
		/// </summary>
		private NExifInfo(IntPtr p)
		{
			_p = p;
		}
		public bool IsNull
		{
			get
			{
				return _p == IntPtr.Zero;
			}
		}
		/// <summary>
		/// Equality is pointer identity: two wrappers are equal exactly when they hold the same
		/// native object, and GetHashCode follows the pointer so the two agree.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is NExifInfo && this == (NExifInfo)obj;
		}
		public override int GetHashCode()
		{
			return _p.GetHashCode();
		}
		public static bool operator ==(NExifInfo v0, NExifInfo v1)
		{
			return v0._p == v1._p;
		}
		public static bool operator !=(NExifInfo v0, NExifInfo v1)
		{
			return v0._p != v1._p;
		}
		public static NExifInfo create()
		{
			// The pointer from the native create export is stored unchecked; callers can test
			// IsNull on the result.
			return new NExifInfo(Product.Uses32Bit
				? N.create_32(ManagedInvoke.Data)
				: N.create_64(ManagedInvoke.Data));
		}
		/// <summary>
		/// Frees the native object but leaves _p unchanged in this and every copy, so none of them
		/// may be used afterwards.
		/// </summary>
		public void release()
		{
			if (Product.Uses32Bit)
				N.release_32(_p); else
				N.release_64(_p);
		}
		/// <summary>
		/// Reads the info from the native image behind img.P; native error text comes back as a
		/// BSTR string in outErr.
		/// </summary>
		public void loadInfo(NImage img, out string outErr)
		{
			if (Product.Uses32Bit)
				N.loadInfo_32(_p,img.P, out outErr); else
				N.loadInfo_64(_p, img.P, out outErr);
		}
		public int get_PropInt(int prop)
		{
			return Product.Uses32Bit
				? N.get_PropInt_32(_p, prop)
				: N.get_PropInt_64(_p, prop);
		}
		public void setIter(int prop)
		{
			if (Product.Uses32Bit)
				N.setIter_32(_p, prop); else
				N.setIter_64(_p, prop);
		}
		/// <summary>
		/// Wraps the returned native pointer without checking it; test IsNull on the record before
		/// use.
		/// </summary>
		public NExifRec get_ExifRec()
		{
			return new NExifRec(Product.Uses32Bit
				? N.get_ExifRec_32(_p)
				: N.get_ExifRec_64(_p));
		}
		/// <summary>
		/// Returns a native pointer and byte count, not a managed array; the caller must copy the
		/// bytes out itself.
		/// </summary>
		public void GetData(int which, out IntPtr outData, out int outLen)
		{
			if (Product.Uses32Bit)
				N.GetData_32(_p, which, out outData, out outLen); else
				N.GetData_64(_p, which, out outData, out outLen);
		}
		public string get_PropString(int prop)
		{
			return Product.Uses32Bit
				? N.get_PropString_32(_p, prop)
				: N.get_PropString_64(_p, prop);
		}
		/// <summary>
		/// Demands read and write file permission on imagePath before the native call, so under
		/// code access security a denied caller gets a SecurityException and the native code is
		/// never reached.
		/// </summary>
		public void Embed(string imagePath, out string outErr)
		{
			new System.Security.Permissions.FileIOPermission(
				System.Security.Permissions.FileIOPermissionAccess.Read |
				System.Security.Permissions.FileIOPermissionAccess.Write, imagePath)
				.Demand();
			if (Product.Uses32Bit)
				N.Embed_32(_p, imagePath, out outErr);
			else
				N.Embed_64(_p, imagePath, out outErr);
		}
		/// <summary>
		/// len is passed through as given and not checked against data.Length; the result comes
		/// back as a native pointer and length in outData and outLen.
		/// </summary>
		public void Embed(byte[] data, int len, out IntPtr outData, out int outLen, out string outErr)
		{
			if (Product.Uses32Bit)
				N.Embed_32(_p, data, len, out outData, out outLen, out outErr); else
				N.Embed_64(_p, data, len, out outData, out outLen, out outErr);
		}
		/// <summary>
		/// Passes dataToFree to the native free export together with this object's handle.
		/// </summary>
		public void FreeData(IntPtr dataToFree)
		{
			if (Product.Uses32Bit)
				N.FreeData_32(_p,dataToFree); else
				N.FreeData_64(_p, dataToFree);
		}
		
		/// <summary>
		/// SuppressUnmanagedCodeSecurity skips the runtime's stack walk for unmanaged code
		/// permission on each call into these imports, so the demand in Embed(string) is the one
		/// permission check this struct makes.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		static class N
		{
			/// <summary>
			/// Each export is declared twice with the same entry point, once per DLL bitness; the
			/// managed name need not match the export, as with GetRec and the NExif_ Embed and
			/// FreeData entries.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NExifInfo_create", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static IntPtr create_32(IntPtr invoke);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NExifInfo_create", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static IntPtr create_64(IntPtr invoke);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NExifInfo_release", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void release_32(IntPtr exif);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NExifInfo_release", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void release_64(IntPtr exif);
			/// <summary>
			/// BStr marshalling lets the native side allocate the error text; the marshaller copies
			/// it into a managed string and frees the native copy.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NExifInfo_loadInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void loadInfo_32(IntPtr exif, IntPtr img, [MarshalAs(UnmanagedType.BStr)]out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NExifInfo_loadInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void loadInfo_64(IntPtr exif, IntPtr img, [MarshalAs(UnmanagedType.BStr)]out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NExifInfo_get_PropInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static int get_PropInt_32(IntPtr exif, int prop);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NExifInfo_get_PropInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static int get_PropInt_64(IntPtr exif, int prop);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NExifInfo_setIter", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void setIter_32(IntPtr exif, int prop);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NExifInfo_setIter", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void setIter_64(IntPtr exif, int prop);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NExifInfo_GetRec", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static IntPtr get_ExifRec_32(IntPtr exif);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NExifInfo_GetRec", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static IntPtr get_ExifRec_64(IntPtr exif);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NExifInfo_GetData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void GetData_32(IntPtr exif, int which, out IntPtr outData, out int outLen);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NExifInfo_GetData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void GetData_64(IntPtr exif, int which, out IntPtr outData, out int outLen);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NExifInfo_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public extern static string get_PropString_32(IntPtr exif, int prop);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NExifInfo_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public extern static string get_PropString_64(IntPtr exif, int prop);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NExif_EmbedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void Embed_32(IntPtr exif, string imagePath, [MarshalAs(UnmanagedType.BStr)]out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NExif_EmbedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void Embed_64(IntPtr exif, string imagePath, [MarshalAs(UnmanagedType.BStr)]out string outErr);
			/// <summary>
			/// These Embed_32 and Embed_64 overloads are told apart by their parameters and bind to
			/// a different export from the string overloads.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NExif_EmbedData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void Embed_32(IntPtr exif, byte[] data, int len, out IntPtr outData, out int outLen, [MarshalAs(UnmanagedType.BStr)]out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NExif_EmbedData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void Embed_64(IntPtr exif, byte[] data, int len, out IntPtr outData, out int outLen, [MarshalAs(UnmanagedType.BStr)]out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NExif_FreeData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void FreeData_32(IntPtr exif, IntPtr dataToFree);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NExif_FreeData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void FreeData_64(IntPtr exif, IntPtr dataToFree);
		}
	}
}
