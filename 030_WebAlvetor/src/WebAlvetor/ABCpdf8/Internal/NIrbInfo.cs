/*
 * Static bridge to two ImageGlue7 exports: EmbedData passes an image byte buffer and an irb byte
 * buffer to native code and gets back a new native buffer with its length and error text, and
 * FreeData hands a native buffer back. The 32-bit or 64-bit DLL is picked on each call by
 * Product.Uses32Bit.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf8.Internal
{
	internal static class NIrbInfo
	{
		/// <summary>
		/// Both lengths are passed as given and not checked against the arrays. Results come back
		/// as a native pointer and length, not a managed array, with any error text in outErr.
		/// </summary>
		public static void EmbedData(byte[] imgData, int imgLen, byte[] irbData, int irbLen,
			out IntPtr outData, out int outLen, out string outErr)
		{
			if (Product.Uses32Bit)
				N.EmbedData_32(ManagedInvoke.Data, imgData, imgLen, irbData, irbLen,
					out outData, out outLen, out outErr); else
				N.EmbedData_64(ManagedInvoke.Data, imgData, imgLen, irbData, irbLen,
					out outData, out outLen, out outErr);
		}
		/// <summary>
		/// Unlike NExifInfo.FreeData, this takes no instance handle, only the pointer.
		/// </summary>
		public static void FreeData(IntPtr dataToFree)
		{
			if (Product.Uses32Bit)
				N.FreeData_32(dataToFree);
			else
				N.FreeData_64(dataToFree);
		}
		
		[SuppressUnmanagedCodeSecurity]
		static class N
		{
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NIrb_EmbedData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void EmbedData_32(IntPtr invoke, byte[] imgData, int imgLen, byte[] irbData, int irbLen, out IntPtr outData, out int outLen, [MarshalAs(UnmanagedType.BStr)]out string outErr);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NIrb_EmbedData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void EmbedData_64(IntPtr invoke, byte[] imgData, int imgLen, byte[] irbData, int irbLen, out IntPtr outData, out int outLen, [MarshalAs(UnmanagedType.BStr)]out string outErr);
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NIrb_FreeData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void FreeData_32(IntPtr dataToFree);
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NIrb_FreeData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public extern static void FreeData_64(IntPtr dataToFree);
		}
	}
}
