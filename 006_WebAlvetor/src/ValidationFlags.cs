/*
 * Forwards validation and conformity flag queries to a native library. Each call picks the 32-bit
 * or the 64-bit build according to Product.Uses32Bit and passes the handle from
 * NativeHandleHolder.GetHandle(). The public methods return the native int result unchanged and
 * pass the caller's flags array and count straight through.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using WebAlvetor.IG.Internal;

[SecuritySafeCritical]
internal static class ValidationFlags
{
	public static int GetValidationFlags(int profile, long[] flags, int count)
	{
		// The choice rests on Uses32Bit alone; loading a library whose bitness does not match the
		// process fails with BadImageFormatException on the first call.
		if (!Product.Uses32Bit)
		{
			// The count is passed as given, and nothing here checks it against flags.Length.
			return NativeMethods.GetValidationFlags64(NativeHandleHolder.GetHandle(), profile, flags, count);
		}
		return NativeMethods.GetValidationFlags32(NativeHandleHolder.GetHandle(), profile, flags, count);
	}

	public static int GetConformityFlags(int profile, int level, long[] flags, int count)
	{
		if (!Product.Uses32Bit)
		{
			return NativeMethods.GetConformityFlags64(NativeHandleHolder.GetHandle(), profile, level, flags, count);
		}
		return NativeMethods.GetConformityFlags32(NativeHandleHolder.GetHandle(), profile, level, flags, count);
	}

	public static int GetConformityFlag(ConformanceFlag flag, long[] flags, int count)
	{
		if (!Product.Uses32Bit)
		{
			// The enum is cast to int, so the native side receives the enum's underlying numeric
			// value.
			return NativeMethods.GetConformityFlag64(NativeHandleHolder.GetHandle(), (int)flag, flags, count);
		}
		return NativeMethods.GetConformityFlag32(NativeHandleHolder.GetHandle(), (int)flag, flags, count);
	}

	/// <summary>
	/// Marking the class this way removes the unmanaged code permission stack walk from each call
	/// into these imports.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		/// <summary>
		/// Each 32-bit and 64-bit pair shares one entry point name and differs only in the library
		/// file. SetLastError = true lets a caller read the native error code through
		/// Marshal.GetLastWin32Error after a call.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NValidation_GetValidationFlags")]
		public static extern int GetValidationFlags32(nint handle, int profile, long[] flags, int count);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NValidation_GetValidationFlags")]
		public static extern int GetValidationFlags64(nint handle, int profile, long[] flags, int count);

		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NValidation_GetConformityFlags")]
		public static extern int GetConformityFlags32(nint handle, int profile, int level, long[] flags, int count);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NValidation_GetConformityFlags")]
		public static extern int GetConformityFlags64(nint handle, int profile, int level, long[] flags, int count);

		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NValidation_GetConformityFlag")]
		public static extern int GetConformityFlag32(nint handle, int flag, long[] flags, int count);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "NValidation_GetConformityFlag")]
		public static extern int GetConformityFlag64(nint handle, int flag, long[] flags, int count);
	}
}
