/*
 * Wraps a native transform object behind an IntPtr handle so managed code can create it, read and
 * set its six values or its string form, and apply reset, invert, translate, rotate, magnify and
 * skew steps to it. Each public member checks Product.Uses32Bit on every call and forwards the
 * handle to the matching 32-bit or 64-bit export in the nested N class. The two variants of each
 * export bind the same entry point name in two native libraries. The handle is the struct's only
 * state, so copies of the struct all refer to one native object. A handle comes from New and is
 * released by Delete, and every other member needs a live handle in between.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf8.Internal
{
	/// <summary>
	/// NTransform wrapper
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct NTransform
	{
		/// <summary>
		/// Native object pointer, where IntPtr.Zero means no object, as IsNull reports. It is the
		/// only field, so equality, hashing and every native call rest on it.
		/// </summary>
		private IntPtr _p;

		/// <summary>
		/// Stores the pointer as given, without checking it or calling native code; New uses it to
		/// wrap the pointer returned by the native constructor.
		/// </summary>
		internal NTransform(IntPtr p) { _p = p; }

		/// <summary>
		/// True only for a default value or one built from IntPtr.Zero; Delete does not clear _p,
		/// so a deleted handle still reports false here.
		/// </summary>
		public Boolean IsNull { get { return _p == IntPtr.Zero; } }
		/// <summary>
		/// Compares by handle identity: two wrappers are equal when they hold the same pointer, and
		/// any object that is not an NTransform, null included, gives false.
		/// </summary>
		public override bool Equals(object obj) { return ((obj is NTransform) && (this == (NTransform)obj)); }
		/// <summary>
		/// Hashes the pointer alone, so values that compare equal through == also hash alike.
		/// </summary>
		public override int GetHashCode() { return _p.GetHashCode(); }

		/// <summary>
		/// Compares pointers only, so two distinct native objects holding identical values compare
		/// unequal.
		/// </summary>
		public static bool operator == (NTransform v0, NTransform v1) { return ((IntPtr)(v0._p) == v1._p); }
		public static bool operator != (NTransform v0, NTransform v1) { return ((IntPtr)(v0._p) != v1._p); }
		
		/// <summary>
		/// Hands ManagedInvoke.Data to the native constructor and wraps the returned pointer
		/// without a null check, so IsNull is the way to test the result.
		/// </summary>
		public static NTransform New() { return new NTransform(Product.Uses32Bit ? N.New_32(ManagedInvoke.Data) : N.New_64(ManagedInvoke.Data)); }
		/// <summary>
		/// Frees the native object but keeps _p, and every copy of this struct holds the same
		/// pointer, so no member may be used on any copy afterwards.
		/// </summary>
		public void Delete() { if (Product.Uses32Bit) N.Delete_32(_p); else N.Delete_64(_p); }
		public String String
		{
			// The getter receives a BSTR from native code that the marshaller turns into a String;
			// the setter passes value as UTF-16 text because of CharSet.Unicode.
			get { return Product.Uses32Bit ? N.get_String_32(_p) : N.get_String_64(_p); }
			set { if (Product.Uses32Bit) N.put_String_32(_p, value); else N.put_String_64(_p, value); }
		}
		/// <summary>
		/// Each ref argument is passed to native code by reference, and the native code writes the
		/// six values into the caller's variables; C# requires them to be assigned before the call.
		/// </summary>
		public void GetTransform(ref Double out11, ref Double out12, ref Double out21, ref Double out22, ref Double outX, ref Double outY) { if (Product.Uses32Bit) N.GetTransform_32(_p, ref out11, ref out12, ref out21, ref out22, ref outX, ref outY); else N.GetTransform_64(_p, ref out11, ref out12, ref out21, ref out22, ref outX, ref outY); }
		/// <summary>
		/// Takes the six values in the same order that GetTransform returns them, so values read
		/// with GetTransform can be passed back unchanged.
		/// </summary>
		public void SetTransform(Double m11, Double m12, Double m21, Double m22, Double x, Double y) { if (Product.Uses32Bit) N.SetTransform_32(_p, m11, m12, m21, m22, x, y); else N.SetTransform_64(_p, m11, m12, m21, m22, x, y); }
		/// <summary>
		/// The two indices reach native code unchecked, and the native code selects the element to
		/// return.
		/// </summary>
		public Double GetElement(int sourceIndex, int destIndex) { return Product.Uses32Bit ? N.GetElement_32(_p, sourceIndex, destIndex) : N.GetElement_64(_p, sourceIndex, destIndex); }
		public void Reset() { if (Product.Uses32Bit) N.Reset_32(_p); else N.Reset_64(_p); }
		public void Invert() { if (Product.Uses32Bit) N.Invert_32(_p); else N.Invert_64(_p); }
		/// <summary>
		/// Translate, Rotate, RotateRadians, Magnify and Skew change the native object in place and
		/// return nothing, so the order of the calls decides the combined result; anchor arguments
		/// pass straight through.
		/// </summary>
		public void Translate(Double x, Double y) { if (Product.Uses32Bit) N.Translate_32(_p, x, y); else N.Translate_64(_p, x, y); }
		/// <summary>
		/// Rotate and RotateRadians reach different native exports, so the unit of the angle
		/// depends on which one is called.
		/// </summary>
		public void Rotate(Double degrees, Double anchorX, Double anchorY) { if (Product.Uses32Bit) N.Rotate_32(_p, degrees, anchorX, anchorY); else N.Rotate_64(_p, degrees, anchorX, anchorY); }
		public void RotateRadians(Double radians, Double anchorX, Double anchorY) { if (Product.Uses32Bit) N.RotateRadians_32(_p, radians, anchorX, anchorY); else N.RotateRadians_64(_p, radians, anchorX, anchorY); }
		public void Magnify(Double scaleX, Double scaleY, Double anchorX, Double anchorY) { if (Product.Uses32Bit) N.Magnify_32(_p, scaleX, scaleY, anchorX, anchorY); else N.Magnify_64(_p, scaleX, scaleY, anchorX, anchorY); }
		public void Skew(Double skewX, Double skewY, Double anchorX, Double anchorY) { if (Product.Uses32Bit) N.Skew_32(_p, skewX, skewY, anchorX, anchorY); else N.Skew_64(_p, skewX, skewY, anchorX, anchorY); }

		/// <summary>
		/// Skips the runtime security stack walk that otherwise runs on each call into unmanaged
		/// code.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		static class N
		{
			/// <summary>
			/// Each export is declared twice with the same entry point: _32 against the 32-bit
			/// library and _64 against the 64-bit one. Only the variant matching the process's
			/// bitness can load, and ExactSpelling stops the runtime from trying suffixed names.
			/// Cdecl makes the caller pop the arguments, and SetLastError makes the runtime save
			/// the native error code for Marshal.GetLastWin32Error.
			/// </summary>
			[ DllImport( "ImageGlue7-32.dll", EntryPoint="NTransform_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern IntPtr New_32(IntPtr invoke);

			[ DllImport( "ImageGlue7-64.dll", EntryPoint="NTransform_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern IntPtr New_64(IntPtr invoke);

			[ DllImport( "ImageGlue7-32.dll", EntryPoint="NTransform_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void Delete_32(IntPtr trans);

			[ DllImport( "ImageGlue7-64.dll", EntryPoint="NTransform_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void Delete_64(IntPtr trans);

			/// <summary>
			/// The BStr return attribute makes the marshaller copy the returned BSTR into a String
			/// and then free it with SysFreeString.
			/// </summary>
			[ DllImport( "ImageGlue7-32.dll", EntryPoint="NTransform_get_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern String get_String_32(IntPtr trans);

			[ DllImport( "ImageGlue7-64.dll", EntryPoint="NTransform_get_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern String get_String_64(IntPtr trans);

			/// <summary>
			/// The String parameter is passed as a pointer to UTF-16 text, per CharSet.Unicode.
			/// </summary>
			[ DllImport( "ImageGlue7-32.dll", EntryPoint="NTransform_put_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void put_String_32(IntPtr trans, String val);

			[ DllImport( "ImageGlue7-64.dll", EntryPoint="NTransform_put_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void put_String_64(IntPtr trans, String val);

			/// <summary>
			/// Each ref Double is passed as a pointer to an 8-byte value, which the native side
			/// writes through.
			/// </summary>
			[ DllImport( "ImageGlue7-32.dll", EntryPoint="NTransform_GetTransform", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void GetTransform_32(IntPtr trans, ref Double out11, ref Double out12, ref Double out21, ref Double out22, ref Double outX, ref Double outY);

			[ DllImport( "ImageGlue7-64.dll", EntryPoint="NTransform_GetTransform", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void GetTransform_64(IntPtr trans, ref Double out11, ref Double out12, ref Double out21, ref Double out22, ref Double outX, ref Double outY);

			[ DllImport( "ImageGlue7-32.dll", EntryPoint="NTransform_SetTransform", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void SetTransform_32(IntPtr trans, Double m11, Double m12, Double m21, Double m22, Double x, Double y);

			[ DllImport( "ImageGlue7-64.dll", EntryPoint="NTransform_SetTransform", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void SetTransform_64(IntPtr trans, Double m11, Double m12, Double m21, Double m22, Double x, Double y);

			[ DllImport( "ImageGlue7-32.dll", EntryPoint="NTransform_GetElement", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern Double GetElement_32(IntPtr trans, int sourceIndex, int destIndex);

			[ DllImport( "ImageGlue7-64.dll", EntryPoint="NTransform_GetElement", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern Double GetElement_64(IntPtr trans, int sourceIndex, int destIndex);

			[ DllImport( "ImageGlue7-32.dll", EntryPoint="NTransform_Reset", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void Reset_32(IntPtr trans);

			[ DllImport( "ImageGlue7-64.dll", EntryPoint="NTransform_Reset", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void Reset_64(IntPtr trans);

			[ DllImport( "ImageGlue7-32.dll", EntryPoint="NTransform_Invert", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void Invert_32(IntPtr trans);

			[ DllImport( "ImageGlue7-64.dll", EntryPoint="NTransform_Invert", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void Invert_64(IntPtr trans);

			[ DllImport( "ImageGlue7-32.dll", EntryPoint="NTransform_Translate", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void Translate_32(IntPtr trans, Double x, Double y);

			[ DllImport( "ImageGlue7-64.dll", EntryPoint="NTransform_Translate", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void Translate_64(IntPtr trans, Double x, Double y);

			[ DllImport( "ImageGlue7-32.dll", EntryPoint="NTransform_Rotate", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void Rotate_32(IntPtr trans, Double degrees, Double anchorX, Double anchorY);

			[ DllImport( "ImageGlue7-64.dll", EntryPoint="NTransform_Rotate", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void Rotate_64(IntPtr trans, Double degrees, Double anchorX, Double anchorY);

			[ DllImport( "ImageGlue7-32.dll", EntryPoint="NTransform_RotateRadians", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void RotateRadians_32(IntPtr trans, Double radians, Double anchorX, Double anchorY);

			[ DllImport( "ImageGlue7-64.dll", EntryPoint="NTransform_RotateRadians", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void RotateRadians_64(IntPtr trans, Double radians, Double anchorX, Double anchorY);

			[ DllImport( "ImageGlue7-32.dll", EntryPoint="NTransform_Magnify", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void Magnify_32(IntPtr trans, Double scaleX, Double scaleY, Double anchorX, Double anchorY);

			[ DllImport( "ImageGlue7-64.dll", EntryPoint="NTransform_Magnify", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void Magnify_64(IntPtr trans, Double scaleX, Double scaleY, Double anchorX, Double anchorY);

			[ DllImport( "ImageGlue7-32.dll", EntryPoint="NTransform_Skew", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void Skew_32(IntPtr trans, Double skewX, Double skewY, Double anchorX, Double anchorY);

			[ DllImport( "ImageGlue7-64.dll", EntryPoint="NTransform_Skew", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl ) ]
			public static extern void Skew_64(IntPtr trans, Double skewX, Double skewY, Double anchorX, Double anchorY);
		}
	}
}
