/*
 * Passes a data buffer and an export buffer to a native embedding entry point, and returns a
 * handle, its checksum and a readout string through out parameters. Each call first runs
 * ErrorThrower.Default, then picks the 32-bit or 64-bit import from Product.Uses32Bit and passes
 * the context from NativeHandleHolder.GetHandle as the first argument.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

/// <summary>
/// This class passes data to the native embedding routine of the platform-specific library.
/// </summary>
[SecuritySafeCritical]
internal static class EmbedDataInterop
{
	#region internal interface

	public static void EmbedData(byte[] data, int dataLength, byte[] export, int exportLength, out IntPtr handle, out int handleChecksum, out string readout)
	{
		ErrorThrower.Default();
		// Both imports share one entry point name and signature and differ only in library file,
		// so this flag alone decides which binary the runtime loads.
		if (Product.Uses32Bit)
		{
			NativeEmbedMethods.EmbedData32Bit(NativeHandleHolder.GetHandle(), data, dataLength, export, exportLength, out handle, out handleChecksum, out readout);
		}
		else
		{
			NativeEmbedMethods.EmbedData64Bit(NativeHandleHolder.GetHandle(), data, dataLength, export, exportLength, out handle, out handleChecksum, out readout);
		}
	}
	#endregion

	[SuppressUnmanagedCodeSecurity]
	private static class NativeEmbedMethods
	{
		/// <summary>
		/// The readout comes back as a BSTR, which the marshaler turns into a managed string.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NIrb_EmbedData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void EmbedData32Bit(IntPtr context, byte[] data, int dataLength, byte[] export, int exportLength, out IntPtr handle, out int handleChecksum, [MarshalAs(UnmanagedType.BStr)] out string readout);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NIrb_EmbedData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern void EmbedData64Bit(IntPtr context, byte[] data, int dataLength, byte[] export, int exportLength, out IntPtr handle, out int handleChecksum, [MarshalAs(UnmanagedType.BStr)] out string readout);
	}
}
