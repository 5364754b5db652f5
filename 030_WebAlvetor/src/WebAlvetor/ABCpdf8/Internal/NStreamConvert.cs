/*
 * Wraps a native stream converter handle. New creates it for a converter type such as Zlib with
 * flags and a parameter string, Convert runs data from one byte array into another, and Delete
 * releases it. As in the other wrappers, each call picks the 32-bit or 64-bit library by
 * Product.Uses32Bit.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf8.Internal {
	[StructLayout(LayoutKind.Auto)]
	internal struct NStreamConvert {

		/// <summary>
		/// A converter type code, passed to New as its type argument.
		/// </summary>
		public const int Zlib = unchecked((int)0x7A6C6962);

		/// <summary>
		/// FlagCompress is zero, so it is the value when no flag is given. FlagDecompress and
		/// FlagAdvanced are separate bits and can be combined with |.
		/// </summary>
		public const int FlagCompress = 0, FlagDecompress = 1, FlagAdvanced = 2;

		private IntPtr _p;
		/// <summary>
		/// The constructor is private, so outside code gets an instance only through New, or as a
		/// default value whose pointer is zero.
		/// </summary>
		private NStreamConvert(IntPtr p) { _p = p; }

		public bool IsNull { get { return _p == IntPtr.Zero; } }

		public override bool Equals(object obj) { return obj is NStreamConvert && this == (NStreamConvert)obj; }
		public override int GetHashCode() { return _p.GetHashCode(); }
		public static bool operator ==(NStreamConvert v0, NStreamConvert v1) { return (IntPtr)v0._p == (IntPtr)v1._p; }
		public static bool operator !=(NStreamConvert v0, NStreamConvert v1) { return (IntPtr)v0._p != (IntPtr)v1._p; }

		public static NStreamConvert New(int type, int index, int flags, string parameters) {
			return new NStreamConvert(Product.Uses32Bit ? N.New_32(ManagedInvoke.Data, type, index, flags, parameters) : N.New_64(ManagedInvoke.Data, type, index, flags, parameters));
		}
		/// <summary>
		/// Delete does not clear _p, and copies of the struct hold the same pointer. After it runs,
		/// neither this value nor any copy may be used or deleted again.
		/// </summary>
		public void Delete() {
			if (Product.Uses32Bit) N.Delete_32(_p); else N.Delete_64(_p);
		}
		/// <summary>
		/// Input is read from data starting at index for len bytes. Output goes to outData starting
		/// at outIndex, with outSize bytes of room. outLen is set by the native call, and the int
		/// result is returned unchanged.
		/// </summary>
		public int Convert(int flags, byte[] data, int index, int len, byte[] outData, int outIndex, int outSize, out int outLen) {
			return Product.Uses32Bit ? N.Convert_32(_p, flags, data, index, len, outData, outIndex, outSize, out outLen) : N.Convert_64(_p, flags, data, index, len, outData, outIndex, outSize, out outLen);
		}

		[SuppressUnmanagedCodeSecurity]
		private static class N {

			[DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_NewStreamConvert", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern IntPtr New_32(IntPtr invoke, int type, int index, int flags, string parameters);

			[DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_NewStreamConvert", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern IntPtr New_64(IntPtr invoke, int type, int index, int flags, string parameters);

			[DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_DeleteStreamConvert", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern void Delete_32(IntPtr convert);

			[DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_DeleteStreamConvert", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern void Delete_64(IntPtr convert);

			[DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_ConvertStream", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern int Convert_32(IntPtr convert, int flags, byte[] data, int index, int len, byte[] outData, int outIndex, int outSize, out int outLen);

			[DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_ConvertStream", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern int Convert_64(IntPtr convert, int flags, byte[] data, int index, int len, byte[] outData, int outIndex, int outSize, out int outLen);

		}

	}

}
