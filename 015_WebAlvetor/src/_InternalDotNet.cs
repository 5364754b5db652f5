/*
 * Bridges managed code to validation functions of a native library shipped as 32-bit and 64-bit
 * DLLs. NativeValidation checks Product.Uses32Bit on every call, picks the matching import and
 * passes ComRuntime.aejd() as the first argument ahead of the caller's values. NativeHandle pairs
 * a native handle and its size with AtomData and an ownership flag, and its finalizer calls
 * Dispose.
 */
using System.Runtime.InteropServices;
using System.Security;

#pragma warning disable CS1591 // ignore missing XML comments on public types
#pragma warning disable IDE0059 // ignore unnecessary assignments

internal sealed partial class NativeHandle : System.IDisposable
{
	private AtomData data;
	public readonly nint handle;
	public readonly uint size;
	/// <summary>
	/// Not readonly, unlike handle and size, so ownership can change after construction; the
	/// constructor defaults it to false.
	/// </summary>
	public bool ownsHandle;
	public NativeHandle(AtomData data,nint handle,uint size,bool ownsHandle = false) { this.data = data; this.handle = handle; this.size = size; this.ownsHandle = ownsHandle; }
	/// <summary>
	/// Calls Dispose when the garbage collector finalizes an instance, so Dispose is reached even
	/// without an explicit call.
	/// </summary>
	~NativeHandle() { Dispose(); }
}
[System.Security.SecuritySafeCritical]
internal static class NativeValidation
{
	/// <summary>
	/// Import names ending in 2 do not consistently mean 32-bit: here the unsuffixed import is the
	/// 64-bit one, while for GetConformityFlags the suffixed one is. Each branch is matched to its
	/// DLL only by the DllImport attributes, so check them when editing a branch.
	/// </summary>
	public static int GetValidationFlags(int kind,long[] flags,int count) { return (!WebAlvetor.IG.Internal.Product.Uses32Bit?NativeImports.NValidation_GetValidationFlags(ComRuntime.aejd(),kind,flags,count):NativeImports.NValidation_GetValidationFlags2(ComRuntime.aejd(),kind,flags,count)); }
	public static int GetConformityFlags(int standard,int level,long[] flags,int count) { return (!WebAlvetor.IG.Internal.Product.Uses32Bit?NativeImports.NValidation_GetConformityFlags2(ComRuntime.aejd(),standard,level,flags,count):NativeImports.NValidation_GetConformityFlags(ComRuntime.aejd(),standard,level,flags,count)); }
	/// <summary>
	/// FlagHandle is cast to int because the native entry point takes a plain int.
	/// </summary>
	public static int GetConformityFlag(FlagHandle flag,long[] flags,int count) { return (!WebAlvetor.IG.Internal.Product.Uses32Bit?NativeImports.NValidation_GetConformityFlag(ComRuntime.aejd(),(int)flag,flags,count):NativeImports.NValidation_GetConformityFlag2(ComRuntime.aejd(),(int)flag,flags,count)); }

	/// <summary>
	/// Skips the runtime's unmanaged-code permission stack walk on each call, on runtimes where
	/// that check applies.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	private static class NativeImports
	{
		/// <summary>
		/// long[] is blittable, so the marshaller pins the array and native code works directly on
		/// the caller's buffer; SetLastError lets Marshal.GetLastWin32Error read the native error
		/// code after the call.
		/// </summary>
		[DllImport("ImageGlue9-32.dll",EntryPoint="NValidation_GetValidationFlags",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int NValidation_GetValidationFlags2(nint context,int kind,long[] flags,int count);
		[DllImport("ImageGlue9-64.dll",EntryPoint="NValidation_GetValidationFlags",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int NValidation_GetValidationFlags(nint context,int kind,long[] flags,int count);
		[DllImport("ImageGlue9-32.dll",EntryPoint="NValidation_GetConformityFlags",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int NValidation_GetConformityFlags(nint context,int standard,int level,long[] flags,int count);
		[DllImport("ImageGlue9-64.dll",EntryPoint="NValidation_GetConformityFlags",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int NValidation_GetConformityFlags2(nint context,int standard,int level,long[] flags,int count);
		[DllImport("ImageGlue9-32.dll",EntryPoint="NValidation_GetConformityFlag",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int NValidation_GetConformityFlag2(nint context,int flag,long[] flags,int count);
		[DllImport("ImageGlue9-64.dll",EntryPoint="NValidation_GetConformityFlag",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int NValidation_GetConformityFlag(nint context,int flag,long[] flags,int count);
	}
}
