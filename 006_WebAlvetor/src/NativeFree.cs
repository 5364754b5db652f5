/*
 * Frees a block of native metadata memory through the native library that matches the process
 * bitness. Product.Uses32Bit picks which of two P/Invoke bindings is called, and both pass the
 * shared handle from NativeHandleHolder along with the pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

[SecuritySafeCritical]
internal static class NativeFree
{
	public static void FreeData(IntPtr data)
	{
		if (Product.Uses32Bit)
		{
			NativeMethods.NMetaData_FreeData(NativeHandleHolder.GetHandle(), data);
		}
		else
		{
			NativeMethods.NMetaData_FreeData64(NativeHandleHolder.GetHandle(), data);
		}
	}

	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		/// <summary>
		/// Both declarations bind the same entry point name in separate 32-bit and 64-bit
		/// libraries, so only the one chosen at run time has to load.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "NMetaData_FreeData", ExactSpelling = true)]
		public static extern void NMetaData_FreeData(IntPtr handle, IntPtr data);

		[DllImport("ImageGlue9-64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "NMetaData_FreeData", ExactSpelling = true)]
		public static extern void NMetaData_FreeData64(IntPtr handle, IntPtr data);
	}
}
