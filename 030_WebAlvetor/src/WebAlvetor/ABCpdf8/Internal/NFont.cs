/*
 * Forwards font queries to a native library. Every method picks the 32-bit or 64-bit build by
 * Product.Uses32Bit and passes ManagedInvoke.Data as the first argument, so both builds must
 * export the same entry points with the same signatures. Lookups take and return text, while the
 * width and option queries address a font by fontIndex. The nested class holds the import
 * declarations, and the public methods add nothing beyond the choice of build.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf8.Internal {
	internal static class NFont {
		
		/// <summary>
		/// The count comes straight from the native side and is not cached here, so each call
		/// crosses into native code.
		/// </summary>
		public static int GetCount() {
			return Product.Uses32Bit ? N.GetCount_32(ManagedInvoke.Data) : N.GetCount_64(ManagedInvoke.Data);
		}
		/// <summary>
		/// CharSet.Unicode sends the text out as a UTF-16 string. The reply comes back as a BSTR,
		/// which the marshaler turns into a managed string and frees.
		/// </summary>
		public static string FindFamily(string text) 
		{ 
			return Product.Uses32Bit ? N.FindFamily_32(ManagedInvoke.Data, text) : N.FindFamily_64(ManagedInvoke.Data, text);
		}
		public static string FindName(string text) {
			return Product.Uses32Bit ? N.FindName_32(ManagedInvoke.Data, text) : N.FindName_64(ManagedInvoke.Data, text);
		}
		/// <summary>
		/// Returns whatever int the native measurement gives for the text in the font at fontIndex;
		/// no units or range are checked here.
		/// </summary>
		public static int TextWidth(int fontIndex, string text) {
			return Product.Uses32Bit ? N.TextWidth_32(ManagedInvoke.Data, fontIndex, text) : N.TextWidth_64(ManagedInvoke.Data, fontIndex, text);
		}
		/// <summary>
		/// option is an integer code passed through unchanged. GetOptionInt takes the same pair of
		/// arguments but reads the value as an int.
		/// </summary>
		public static string GetOptionString(int fontIndex, int option) {
			return Product.Uses32Bit ? N.GetOptionString_32(ManagedInvoke.Data, fontIndex, option) : N.GetOptionString_64(ManagedInvoke.Data, fontIndex, option);
		}
		public static int GetOptionInt(int fontIndex, int option) {
			return Product.Uses32Bit ? N.GetOptionInt_32(ManagedInvoke.Data, fontIndex, option) : N.GetOptionInt_64(ManagedInvoke.Data, fontIndex, option);
		}

		/// <summary>
		/// SuppressUnmanagedCodeSecurity skips the runtime's permission stack walk on each call to
		/// these imports, which lowers the cost of every call.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		private static class N {

			// Windows

			[DllImport("ImageGlue7-32.dll", EntryPoint = "NFont_GetCount", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern int GetCount_32(IntPtr invoke);

			/// <summary>
			/// Each entry point is declared twice, once per DLL, with identical settings. Cdecl
			/// makes the caller clear the stack, ExactSpelling stops any A or W suffix from being
			/// tried, and SetLastError lets Marshal.GetLastWin32Error read the error after the
			/// call.
			/// </summary>
			[DllImport("ImageGlue7-64.dll", EntryPoint = "NFont_GetCount", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern int GetCount_64(IntPtr invoke);

			/// <summary>
			/// The BStr return attribute matters: without it the marshaler would treat the returned
			/// pointer as a different kind of string and free it with the wrong allocator.
			/// </summary>
			[DllImport("ImageGlue7-32.dll", EntryPoint = "NFont_FindFamily", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string FindFamily_32(IntPtr invoke, string text);

			[DllImport("ImageGlue7-64.dll", EntryPoint = "NFont_FindFamily", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string FindFamily_64(IntPtr invoke, string text);

			[DllImport("ImageGlue7-32.dll", EntryPoint = "NFont_FindName", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string FindName_32(IntPtr invoke, string text);

			[DllImport("ImageGlue7-64.dll", EntryPoint = "NFont_FindName", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string FindName_64(IntPtr invoke, string text);

			[DllImport("ImageGlue7-32.dll", EntryPoint = "NFont_TextWidth", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern int TextWidth_32(IntPtr invoke, int fontIndex, string text);

			[DllImport("ImageGlue7-64.dll", EntryPoint = "NFont_TextWidth", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern int TextWidth_64(IntPtr invoke, int fontIndex, string text);

			[DllImport("ImageGlue7-32.dll", EntryPoint = "NFont_GetOptionString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public  static extern string GetOptionString_32(IntPtr invoke, int fontIndex, int option);

			[DllImport("ImageGlue7-64.dll", EntryPoint = "NFont_GetOptionString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public  static extern string GetOptionString_64(IntPtr invoke, int fontIndex, int option);

			[DllImport("ImageGlue7-32.dll", EntryPoint = "NFont_GetOptionInt", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern int GetOptionInt_32(IntPtr invoke, int fontIndex, int option);

			[DllImport("ImageGlue7-64.dll", EntryPoint = "NFont_GetOptionInt", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern int GetOptionInt_64(IntPtr invoke, int fontIndex, int option);

		}
	}

}
