/*
 * Wraps a native bitmap-data pointer in a value type, registering it with AtomLifetime when it is
 * set and unregistering it when it is cleared or released. Release picks the 32-bit or 64-bit
 * native library by Product.Uses32Bit, deletes the native object and then untracks the pointer.
 * Equality and hashing look only at the pointer value, so copies of the struct compare equal.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal struct BitmapDataHandle : INativeResource, INativeHandle {
	[SuppressUnmanagedCodeSecurity]
	private static class BitmapDataNative {
		[DllImport("libImageGlue9-32.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NGdiplus_BitmapData_Delete", ExactSpelling = true, SetLastError = true)]
		public static extern void Delete32(IntPtr bitmapData);

		[DllImport("libImageGlue9-64.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NGdiplus_BitmapData_Delete", ExactSpelling = true, SetLastError = true)]
		public static extern void Delete64(IntPtr bitmapData);
	}

	private IntPtr handle;

	internal BitmapDataHandle(nint handle) {
		this.handle = handle;
		// The pointer is tracked here whatever its value, while SetHandle only tracks when moving
		// from zero to a non-zero pointer.
		AtomLifetime.Track(this.handle);
	}

	[SpecialName]
	public bool IsInvalid() {
		return handle == IntPtr.Zero;
	}

	public IntPtr GetHandle() {
		return handle;
	}

	public void SetHandle(IntPtr value) {
		// Registration changes only when moving to or from zero; replacing one non-zero pointer
		// with another leaves registration as it is.
		if (value != handle) {
			if (value == IntPtr.Zero) {
				AtomLifetime.Untrack(handle);
			} else if (handle == IntPtr.Zero) {
				AtomLifetime.Track(value);
			}
		}

		handle = value;
	}

	public override bool Equals(Object obj) {
		if (obj is BitmapDataHandle) {
			return this == (BitmapDataHandle)obj;
		}

		return false;
	}

	public override int GetHashCode() {
		return handle.GetHashCode();
	}

	public static bool operator ==(BitmapDataHandle left, BitmapDataHandle right) {
		return left.handle == right.handle;
	}

	public static bool operator !=(BitmapDataHandle left, BitmapDataHandle right) {
		return !(left.handle == right.handle);
	}

	public void Release() {
		// Both imports name the same entry point, so only the library file differs between the two
		// branches.
		if (Product.Uses32Bit) {
			BitmapDataNative.Delete32(handle);
		} else {
			BitmapDataNative.Delete64(handle);
		}

		AtomLifetime.Untrack(handle);
	}
}
