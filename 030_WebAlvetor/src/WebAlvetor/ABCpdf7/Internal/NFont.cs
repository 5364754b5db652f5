/*
 * Exposes font queries answered by a native library: the font count, family or name lookups from
 * text, the width of text in a given font, and per-font option values as strings or integers. Each
 * public method asserts permission to call unmanaged code, forwards its arguments unchanged to a
 * matching private P/Invoke declaration, and returns the native result as is. Strings cross as
 * UTF-16, and string results come back as BSTRs that the marshaller turns into managed strings.
 */
using System;




namespace WebAlvetor.ABCpdf7.Internal
{
	internal static class NFont
	{
		/// <summary>
		/// Cdecl matches the native exports. ExactSpelling stops the runtime from also trying A or
		/// W suffixed names, and SetLastError lets callers read the native error with
		/// Marshal.GetLastWin32Error after a call.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint="NFont_GetCount", ExactSpelling = true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		private static extern Int32 _GetCount();

		/// <summary>
		/// The BStr return attribute makes the marshaller build the managed string from the
		/// returned BSTR and then free that BSTR.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint="NFont_FindFamily", ExactSpelling = true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		private static extern String _FindFamily(String inText);

		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint="NFont_FindName", ExactSpelling = true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		private static extern String _FindName(String inText);

		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint="NFont_TextWidth", ExactSpelling = true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		private static extern Int32 _TextWidth(Int32 inFontIndex, String inText);

		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint="NFont_GetOptionString", ExactSpelling = true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		private static extern String _GetOptionString(Int32 inFontIndex, Int32 inOption);

		[System.Runtime.InteropServices.DllImport("ImageGlueCE7.dll", EntryPoint="NFont_GetOptionInt", ExactSpelling = true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		private static extern Int32 _GetOptionInt(Int32 inFontIndex, Int32 inOption);

	
	
		/// <summary>
		/// The Assert stops the code access security stack walk for unmanaged code permission at
		/// this method, so callers further up do not need that permission themselves.
		/// </summary>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode= true)]
		public static Int32 GetCount()
		{
			return _GetCount();
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode= true)]
		public static String FindFamily(String inText) 
		{
			return _FindFamily(inText);
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode= true)]
		public static String FindName(String inText) 
		{
			return _FindName(inText);
		}


		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode= true)]
		public static Int32 TextWidth(Int32 inFontIndex, String inText) 
		{
			return _TextWidth(inFontIndex, inText);
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode= true)]
		public static String GetOptionString(Int32 inFontIndex, Int32 inOption) 
		{
			return _GetOptionString(inFontIndex, inOption);
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode= true)]
		public static Int32 GetOptionInt(Int32 inFontIndex, Int32 inOption) 
		{
			return _GetOptionInt(inFontIndex, inOption);
		}

		/// <summary>
		/// The initializer reads NSettings.InitCoreEngine during this class's static
		/// initialization; the stored value is not read anywhere in this class.
		/// </summary>
		static readonly bool _dummyInitCoreEngine = NSettings.InitCoreEngine;
	}
}
