/*
 * Wraps a pointer to a native EXIF record, as returned by NExifInfo.get_ExifRec, and reads
 * integer, string and raw data properties from it through the 32-bit or 64-bit ImageGlue7 export
 * chosen by Product.Uses32Bit. Unlike NExifInfo, every call also passes ManagedInvoke.Data, and
 * the struct has no release, so it never frees the record itself.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf8.Internal
{
	[StructLayout(LayoutKind.Auto)]
	internal struct NExifRec
	{
		private IntPtr _p;
		/// <summary>
		/// Internal rather than private so NExifInfo can build one from a raw pointer; no check is
		/// made for IntPtr.Zero.
		/// </summary>
		internal NExifRec(IntPtr p)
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
		/// Equality and the hash code follow the pointer alone, as in NExifInfo.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is NExifRec && this == (NExifRec)obj;
		}
		public override int GetHashCode()
		{
			return _p.GetHashCode();
		}
		public static bool operator ==(NExifRec v0, NExifRec v1)
		{
			return v0._p == v1._p;
		}
		public static bool operator !=(NExifRec v0, NExifRec v1)
		{
			return v0._p != v1._p;
		}
		/// <summary>
		/// The property is chosen by an integer code passed straight through to native code.
		/// </summary>
		public int get_PropInt(int prop)
		{
			return Product.Uses32Bit
				? N.get_PropInt_32(ManagedInvoke.Data, _p, prop)
				: N.get_PropInt_64(ManagedInvoke.Data, _p, prop);
		}
		public string get_PropString(int prop)
		{
			return Product.Uses32Bit
				? N.get_PropString_32(ManagedInvoke.Data, _p, prop)
				: N.get_PropString_64(ManagedInvoke.Data, _p, prop);
		}
		/// <summary>
		/// Gives a native pointer and length rather than a copy, and this struct has no call to
		/// free that buffer.
		/// </summary>
		public void GetData(out IntPtr outData, out int outLen)
		{
			if (Product.Uses32Bit)
				N.GetData_32(ManagedInvoke.Data,_p,out outData,out outLen); else
				N.GetData_64(ManagedInvoke.Data, _p, out outData, out outLen);
		}
		
		[SuppressUnmanagedCodeSecurity]
		static class N
		{
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NExifRec_get_PropInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static int get_PropInt_32(IntPtr invoke, IntPtr rec, int prop);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NExifRec_get_PropInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static int get_PropInt_64(IntPtr invoke, IntPtr rec, int prop);
			/// <summary>
			/// The returned BSTR is converted to a managed string and freed by the marshaller.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NExifRec_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public extern static string get_PropString_32(IntPtr invoke, IntPtr rec, int prop);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NExifRec_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public extern static string get_PropString_64(IntPtr invoke, IntPtr rec, int prop);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NExifRec_GetData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void GetData_32(IntPtr invoke, IntPtr rec, out IntPtr outData, out int outLen);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NExifRec_GetData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void GetData_64(IntPtr invoke, IntPtr rec, out IntPtr outData, out int outLen);
		}
	}
}
