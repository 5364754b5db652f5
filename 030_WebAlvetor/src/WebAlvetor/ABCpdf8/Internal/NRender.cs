/*
 * Wraps a pointer to a native render object and forwards option reads and writes, plus a crop
 * rectangle, to it. The 32-bit or 64-bit library is chosen by Product.Uses32Bit on each call. The
 * struct only holds the pointer: internal code builds it from an existing pointer, it never
 * creates or frees the native object itself, and all copies share the same object. Each option is
 * addressed by an integer code and has separate entry points for double, string and int values.
 */
using System;
using System.Security;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf8.Internal {
	/// <summary>
	/// Auto layout lets the runtime order the fields. Such a struct cannot be marshaled itself, so
	/// only the inner pointer is passed to native code.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct NRender {

		/// <summary>
		/// Zero means no object, so a default NRender is null, and calls on it pass zero to the
		/// native side without any check here.
		/// </summary>
		private IntPtr _p;
		internal NRender(IntPtr p) { _p = p; }

		public bool IsNull { get { return _p == IntPtr.Zero; } }
		
		internal IntPtr P { get { return _p; } }
		
		/// <summary>
		/// Equality is by pointer only, so two wrappers around the same native object compare
		/// equal. GetHashCode follows the same rule to keep hashing consistent with equality.
		/// </summary>
		public override bool Equals(object obj) { return obj is NRender && this == (NRender)obj; }
		public override int GetHashCode() { return _p.GetHashCode(); }
		public static bool operator ==(NRender v0, NRender v1) { return (IntPtr)v0._p == (IntPtr)v1._p; }
		public static bool operator !=(NRender v0, NRender v1) { return (IntPtr)v0._p != (IntPtr)v1._p; }

		/// <summary>
		/// Setters write through the pointer without checking IsNull. The double, string and int
		/// forms reach different native entry points, and the native side decides which value type
		/// an option takes.
		/// </summary>
		public void SetOptionDouble(int option, double val) {
			if (Product.Uses32Bit) N.SetRenderOptionDouble_32(_p, option, val); else N.SetRenderOptionDouble_64(_p, option, val);
		}
		public void SetOptionString(int option, string val) {
			if (Product.Uses32Bit) N.SetRenderOptionString_32(_p, option, val); else N.SetRenderOptionString_64(_p, option, val);
		}
		public void SetOptionInt(int option, int val) {
			if (Product.Uses32Bit) N.SetRenderOptionInt_32(_p, option, val); else N.SetRenderOptionInt_64(_p, option, val);
		}
		/// <summary>
		/// Getters return the native value as it is. A string option comes back as a BSTR, which
		/// the marshaler copies into a managed string and frees.
		/// </summary>
		public double GetOptionDouble(int option) {
			return Product.Uses32Bit ? N.GetRenderOptionDouble_32(_p, option) : N.GetRenderOptionDouble_64(_p, option);
		}
		public string GetOptionString(int option) {
			return Product.Uses32Bit ? N.GetRenderOptionString_32(_p, option) : N.GetRenderOptionString_64(_p, option);
		}
		public int GetOptionInt(int option) {
			return Product.Uses32Bit ? N.GetRenderOptionInt_32(_p, option) : N.GetRenderOptionInt_64(_p, option);
		}

		/// <summary>
		/// Only the rect's pointer is passed, so the NRect must still wrap a live native object
		/// when this runs.
		/// </summary>
		public void SetCrop(NRect rect) {
			if (Product.Uses32Bit) N.SetRenderCrop_32(_p, rect.P); else N.SetRenderCrop_64(_p, rect.P);
		}

		/// <summary>
		/// These imports use NDoc_ entry points and take the render pointer first.
		/// SuppressUnmanagedCodeSecurity drops the per-call permission stack walk.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		private static class N {

			// Windows

			[DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_SetRenderOptionDouble", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern void SetRenderOptionDouble_32(IntPtr render, int option, double val);

			[DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_SetRenderOptionDouble", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern void SetRenderOptionDouble_64(IntPtr render, int option, double val);

			[DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_SetRenderOptionString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern void SetRenderOptionString_32(IntPtr render, int option, string val);

			[DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_SetRenderOptionString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern void SetRenderOptionString_64(IntPtr render, int option, string val);

			[DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_SetRenderOptionInt", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern void SetRenderOptionInt_32(IntPtr render, int option, int val);

			[DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_SetRenderOptionInt", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern void SetRenderOptionInt_64(IntPtr render, int option, int val);

			[DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_GetRenderOptionDouble", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern double GetRenderOptionDouble_32(IntPtr render, int option);

			[DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_GetRenderOptionDouble", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern double GetRenderOptionDouble_64(IntPtr render, int option);

			[DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_GetRenderOptionString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetRenderOptionString_32(IntPtr render, int option);

			[DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_GetRenderOptionString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string GetRenderOptionString_64(IntPtr render, int option);

			[DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_GetRenderOptionInt", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern int GetRenderOptionInt_32(IntPtr render, int option);

			[DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_GetRenderOptionInt", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern int GetRenderOptionInt_64(IntPtr render, int option);

			[DllImport("ImageGlue7-32.dll", EntryPoint = "NDoc_SetRenderCrop", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern void SetRenderCrop_32(IntPtr render, IntPtr rect);

			[DllImport("ImageGlue7-64.dll", EntryPoint = "NDoc_SetRenderCrop", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true)]
			public static extern void SetRenderCrop_64(IntPtr render, IntPtr rect);

		}
	}

}
