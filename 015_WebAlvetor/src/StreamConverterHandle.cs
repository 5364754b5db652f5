/*
 * Wraps a native stream-converter pointer and routes each call to the 32-bit or 64-bit native
 * library according to Product.Uses32Bit. Equality and hashing go by the raw pointer alone, so
 * copies of the struct compare equal to each other. The private constructor passes the pointer to
 * ComRuntime.aeje once it is stored. Synchronize deletes the native converter and then passes the
 * same pointer to ComRuntime.aejf. Conversion comes in two forms: an array form with explicit
 * offsets and counts, and a span form that passes references to the first bytes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Internal;

#pragma warning disable

[StructLayout(LayoutKind.Auto), System.Security.SecuritySafeCritical]
internal struct StreamConverterHandle : ISyncTarget, IHandleReleaser {
	
	private IntPtr handle;
	
	private StreamConverterHandle(IntPtr handle) {
		this.handle = handle;
		ComRuntime.aeje(this.handle);
	}
	
	/// <summary>
	/// A default struct holds IntPtr.Zero, so this returns true for default(StreamConverterHandle).
	/// </summary>
	[SpecialName]
	public bool IsZero() {
		return this.handle == IntPtr.Zero;
	}
	
	/// <summary>
	/// Only a boxed StreamConverterHandle holding the same pointer is equal; null and other types
	/// are not.
	/// </summary>
	public override bool Equals(object obj) {
		return obj is StreamConverterHandle && this == (StreamConverterHandle)obj;
	}
	
	public override int GetHashCode() {
		return this.handle.GetHashCode();
	}
	
	public static bool operator ==(StreamConverterHandle left, StreamConverterHandle right) {
		return left.handle == right.handle;
	}
	
	public static bool operator !=(StreamConverterHandle left, StreamConverterHandle right) {
		return !(left == right);
	}
	
	/// <summary>
	/// Deletion goes through the library matching Product.Uses32Bit and happens before the aejf
	/// call with the same pointer.
	/// </summary>
	public void Synchronize() {
		if (Product.Uses32Bit) {
			NativeMethods.DeleteStreamConvert(this.handle);
		} else {
			NativeMethods.DeleteStreamConvert2(this.handle);
		}
		ComRuntime.aejf(this.handle);
	}
	
	/// <summary>
	/// Offsets and counts are passed through as given. The native int result is returned unchanged,
	/// and written is filled by the native side.
	/// </summary>
	public int ConvertStream(int flags, byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset, int outputCount, out int written) {
		if (!Product.Uses32Bit) {
			return NativeMethods.ConvertStream2(this.handle, flags, input, inputOffset, inputCount, output, outputOffset, outputCount, out written);
		} else {
			return NativeMethods.ConvertStream(this.handle, flags, input, inputOffset, inputCount, output, outputOffset, outputCount, out written);
		}
	}
	
	/// <summary>
	/// The span form passes a reference to each span's first element with offset 0 and the span
	/// lengths as counts. For an empty span, GetReference returns a reference that must not be
	/// read, and the native side receives a count of 0 alongside it.
	/// </summary>
	public int ConvertStream(int flags, ReadOnlySpan<byte> input, Span<byte> output, out int written) {
		ref byte inputRef = ref MemoryMarshal.GetReference<byte>(input);
		ref byte outputRef = ref MemoryMarshal.GetReference<byte>(output);
		if (!Product.Uses32Bit) {
			return NativeMethods.ConvertStream2(this.handle, flags, ref inputRef, 0, input.Length, ref outputRef, 0, output.Length, out written);
		} else {
			return NativeMethods.ConvertStream(this.handle, flags, ref inputRef, 0, input.Length, ref outputRef, 0, output.Length, out written);
		}
	}
	
	/// <summary>
	/// Each entry point is declared twice, with the same native name and signature but bound to the
	/// 32-bit or the 64-bit library. Callers choose between them with Product.Uses32Bit.
	/// SetLastError means Marshal.GetLastWin32Error reflects the most recent native call.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	private static class NativeMethods {
		
		/// <summary>
		/// The options string is marshaled as a null-terminated UTF-16 pointer.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDoc_NewStreamConvert", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern IntPtr NewStreamConvert(IntPtr context, int kind, int offset, int flags, [MarshalAs(UnmanagedType.LPWStr)]string options);
		
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDoc_NewStreamConvert", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern IntPtr NewStreamConvert2(IntPtr context, int kind, int offset, int flags, [MarshalAs(UnmanagedType.LPWStr)]string options);
		
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDoc_DeleteStreamConvert", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void DeleteStreamConvert(IntPtr handle);
		
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDoc_DeleteStreamConvert", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void DeleteStreamConvert2(IntPtr handle);
		
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDoc_ConvertStream", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern int ConvertStream(IntPtr handle, int flags, byte[] input, int offset, int inputCount, byte[] output, int outputOffset, int outputCount, out int written);
		
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDoc_ConvertStream", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern int ConvertStream2(IntPtr handle, int flags, byte[] input, int offset, int inputCount, byte[] output, int outputOffset, int outputCount, out int written);
		
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDoc_ConvertStream", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern int ConvertStream(IntPtr handle, int flags, ref byte input, int offset, int inputCount, ref byte output, int outputOffset, int outputCount, out int written);
		
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDoc_ConvertStream", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern int ConvertStream2(IntPtr handle, int flags, ref byte input, int offset, int inputCount, ref byte output, int outputOffset, int outputCount, out int written);
	}
}
