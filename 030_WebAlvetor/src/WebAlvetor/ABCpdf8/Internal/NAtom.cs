/*
 * Wraps a pointer to a native atom object in a small value type and forwards every creation,
 * deletion and property call to a native library through platform invoke. Each public method
 * checks Product.Uses32Bit and calls either the 32-bit or the 64-bit import of the same entry
 * point, so both builds of the native library share one managed surface. Atoms are created with
 * NewFromType or NewFromString, read and written through indexed or named getters and setters, and
 * released with Delete. Equality and hashing depend only on the wrapped pointer, so copies of one
 * NAtom compare equal.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf8.Internal
{
	/// <summary>
	/// Auto layout lets the runtime arrange the field freely, and such a struct cannot be marshaled
	/// to native code by value, so only the raw pointer from _p or P ever crosses the boundary.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct NAtom
	{
		/// <summary>
		/// The native address; a default NAtom holds IntPtr.Zero. As a struct field it is copied on
		/// every assignment, so several NAtom values may refer to one native object.
		/// </summary>
		private IntPtr _p;
		/// <summary>
		/// Wraps an existing pointer without checking it; the results of get_PropAtom and
		/// get_NamedAtom are built through here.
		/// </summary>
		internal NAtom(IntPtr p)
		{
			_p = p;
		}
		/// <summary>
		/// True for default(NAtom) and for any wrapper of a zero pointer returned by the native
		/// calls.
		/// </summary>
		public bool IsNull
		{
			get { return (_p == IntPtr.Zero); }
		}
		/// <summary>
		/// Hands the stored pointer value to Utilities.GetAddressString for display.
		/// </summary>
		public string AddressString
		{
			get { return (Utilities.GetAddressString(_p)); }
		}
		/// <summary>
		/// Raw pointer for internal code; reading it neither copies nor pins the native object.
		/// </summary>
		internal IntPtr P
		{
			get { return (_p); }
		}
		/// <summary>
		/// Returns false for null and for any boxed value that is not an NAtom; otherwise compares
		/// pointers through the == operator.
		/// </summary>
		override public bool Equals(object obj)
		{
			return ((obj is NAtom) && (this == (NAtom)obj));
		}
		/// <summary>
		/// Hashes the pointer so that values equal under == land in the same bucket, keeping
		/// dictionary and set lookups consistent with Equals.
		/// </summary>
		override public int GetHashCode()
		{
			return (_p.GetHashCode());
		}
		/// <summary>
		/// Pointer identity: two wrappers are equal exactly when they hold the same address,
		/// whatever the native contents.
		/// </summary>
		static public bool operator == (NAtom v0, NAtom v1)
		{
			return (v0._p == v1._p);
		}
		/// <summary>
		/// Kept as the exact negation of == on the same field.
		/// </summary>
		static public bool operator != (NAtom v0, NAtom v1)
		{
			return (v0._p != v1._p);
		}
		/// <summary>
		/// Passes ManagedInvoke.Data first and the enum as its int value; the returned pointer is
		/// wrapped unchecked, so a zero result shows up only through IsNull.
		/// </summary>
		static public NAtom NewFromType(AtomType type)
		{
			return new NAtom(Product.Uses32Bit ? N.NewFromType_32(ManagedInvoke.Data, (int)type) : N.NewFromType_64(ManagedInvoke.Data, (int)type));
		}
		/// <summary>
		/// The string is marshaled as UTF-16 because the import uses CharSet.Unicode.
		/// </summary>
		static public NAtom NewFromString(string val)
		{
			return new NAtom(Product.Uses32Bit ? N.NewFromString_32(ManagedInvoke.Data, val) : N.NewFromString_64(ManagedInvoke.Data, val));
		}
		/// <summary>
		/// Releases the native atom through the import for the loaded build. _p is not cleared, so
		/// this value and all its copies keep the old address afterwards, IsNull stays false and
		/// equality checks against them still succeed.
		/// </summary>
		public void Delete()
		{
			if (Product.Uses32Bit)
				N.Delete_32(_p);
			else
				N.Delete_64(_p);
		}
		/// <summary>
		/// Returns the native result as a raw IntPtr rather than wrapping it in NAtom, so it must
		/// be wrapped before the members here can use it.
		/// </summary>
		public IntPtr UnwrappedAtom
		{
			get { return (Product.Uses32Bit ? N.get_UnwrappedAtom_32(_p) : N.get_UnwrappedAtom_64(_p)); }
		}
		/// <summary>
		/// The indexed accessors all follow one pattern: type and index are forwarded unchanged and
		/// only the native side interprets them.
		/// </summary>
		public int get_PropInt32(int type, int index)
		{
			return (Product.Uses32Bit ? N.get_PropInt32_32(_p, type, index) : N.get_PropInt32_64(_p, type, index));
		}
		/// <summary>
		/// The write goes to the import for the loaded build; nothing is returned to the caller.
		/// </summary>
		public void set_PropInt32(int type, int index, int val)
		{
			if (Product.Uses32Bit)
				N.set_PropInt32_32(_p, type, index, val);
			else
				N.set_PropInt32_64(_p, type, index, val);
		}
		/// <summary>
		/// Doubles pass by value both ways with no conversion on the managed side.
		/// </summary>
		public double get_PropDouble(int type, int index)
		{
			return (Product.Uses32Bit ? N.get_PropDouble_32(_p, type, index) : N.get_PropDouble_64(_p, type, index));
		}
		public void set_PropDouble(int type, int index, double val)
		{
			if (Product.Uses32Bit)
				N.set_PropDouble_32(_p, type, index, val);
			else
				N.set_PropDouble_64(_p, type, index, val);
		}
		/// <summary>
		/// The import returns a BSTR; the marshaler converts it to a managed string and frees the
		/// native BSTR, so the caller gets an ordinary string with nothing to release.
		/// </summary>
		public string get_PropString(int type, int index)
		{
			return (Product.Uses32Bit ? N.get_PropString_32(_p, type, index) : N.get_PropString_64(_p, type, index));
		}
		/// <summary>
		/// val crosses as a UTF-16 pointer that is valid only during the call.
		/// </summary>
		public void set_PropString(int type, int index, string val)
		{
			if (Product.Uses32Bit)
				N.set_PropString_32(_p, type, index, val);
			else
				N.set_PropString_64(_p, type, index, val);
		}
		/// <summary>
		/// Returns the native data pointer and its length through the out parameters without
		/// copying; reading the bytes, for instance with Marshal.Copy into a byte[] of outLen
		/// bytes, is left to the caller.
		/// </summary>
		public void get_PropData(int type, int index, out IntPtr outData, out int outLen)
		{
			if (Product.Uses32Bit)
				N.get_PropData_32(_p, type, index, out outData, out outLen);
			else
				N.get_PropData_64(_p, type, index, out outData, out outLen);
		}
		/// <summary>
		/// len is passed separately from the array and is not checked against data.Length here.
		/// </summary>
		public void set_PropData(int type, int index, byte[] data, int len)
		{
			if (Product.Uses32Bit)
				N.set_PropData_32(_p, type, index, data, len);
			else
				N.set_PropData_64(_p, type, index, data, len);
		}
		/// <summary>
		/// Reads a pointer-valued property through the IntPtr import and wraps it; two reads of one
		/// slot give NAtom values that compare equal when the native side returns the same address.
		/// </summary>
		public NAtom get_PropAtom(int type, int index)
		{
			return new NAtom(Product.Uses32Bit ? N.get_PropIntPtr_32(_p, type, index) : N.get_PropIntPtr_64(_p, type, index));
		}
		/// <summary>
		/// Stores only val's pointer; val itself is not changed or deleted, and a default NAtom
		/// sends a zero pointer.
		/// </summary>
		public void set_PropAtom(int type, int index, NAtom val)
		{
			if (Product.Uses32Bit)
				N.set_PropIntPtr_32(_p, type, index, val._p);
			else
				N.set_PropIntPtr_64(_p, type, index, val._p);
		}
		/// <summary>
		/// The named variants take a string key instead of an integer index; the key is marshaled
		/// as UTF-16 like the other strings.
		/// </summary>
		public NAtom get_NamedAtom(int type, string index)
		{
			return new NAtom(Product.Uses32Bit ? N.get_NamedIntPtr_32(_p, type, index) : N.get_NamedIntPtr_64(_p, type, index));
		}
		/// <summary>
		/// Same as set_PropAtom, but keyed by name.
		/// </summary>
		public void set_NamedAtom(int type, string index, NAtom val)
		{
			if (Product.Uses32Bit)
				N.set_NamedIntPtr_32(_p, type, index, val._p);
			else
				N.set_NamedIntPtr_64(_p, type, index, val._p);
		}
		public int get_NamedInt32(int type, string index)
		{
			return (Product.Uses32Bit ? N.get_NamedInt32_32(_p, type, index) : N.get_NamedInt32_64(_p, type, index));
		}
		public void set_NamedInt32(int type, string index, int val)
		{
			if (Product.Uses32Bit)
				N.set_NamedInt32_32(_p, type, index, val);
			else
				N.set_NamedInt32_64(_p, type, index, val);
		}
		public double get_NamedDouble(int type, string index)
		{
			return (Product.Uses32Bit ? N.get_NamedDouble_32(_p, type, index) : N.get_NamedDouble_64(_p, type, index));
		}
		public void set_NamedDouble(int type, string index, double val)
		{
			if (Product.Uses32Bit)
				N.set_NamedDouble_32(_p, type, index, val);
			else
				N.set_NamedDouble_64(_p, type, index, val);
		}
		/// <summary>
		/// The same BSTR handling as in get_PropString applies to this named read.
		/// </summary>
		public string get_NamedString(int inType, string inIndex)
		{
			return (Product.Uses32Bit ? N.get_NamedString_32(_p, inType, inIndex) : N.get_NamedString_64(_p, inType, inIndex));
		}
		public void set_NamedString(int inType, string inIndex, string inVal)
		{
			if (Product.Uses32Bit)
				N.set_NamedString_32(_p, inType, inIndex, inVal);
			else
				N.set_NamedString_64(_p, inType, inIndex, inVal);
		}
		/// <summary>
		/// Suppressing the unmanaged code security check removes the per-call permission stack walk
		/// for every import in this class. Each entry point is declared twice, once per library
		/// build; platform invoke binds an import on its first call, so only the library picked by
		/// Product.Uses32Bit has to be present at run time.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		private static class N
		{
			/// <summary>
			/// Cdecl means the caller clears the stack, SetLastError lets Marshal.GetLastWin32Error
			/// read the native error code after the call, and ExactSpelling stops the runtime from
			/// trying A or W suffixed names.
			/// </summary>
			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_NewFromType", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern IntPtr NewFromType_32(IntPtr invoke, int type);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_NewFromType", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern IntPtr NewFromType_64(IntPtr invoke, int type);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_NewFromString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern IntPtr NewFromString_32(IntPtr invoke, string val);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_NewFromString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern IntPtr NewFromString_64(IntPtr invoke, string val);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void Delete_32(IntPtr atom);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void Delete_64(IntPtr atom);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_get_UnwrappedAtom", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr get_UnwrappedAtom_32(IntPtr atom);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_get_UnwrappedAtom", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr get_UnwrappedAtom_64(IntPtr atom);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_get_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int get_PropInt32_32(IntPtr atom, int type, int index);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_get_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int get_PropInt32_64(IntPtr atom, int type, int index);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_set_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void set_PropInt32_32(IntPtr atom, int type, int index, int val);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_set_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void set_PropInt32_64(IntPtr atom, int type, int index, int val);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_get_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern double get_PropDouble_32(IntPtr atom, int type, int index);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_get_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern double get_PropDouble_64(IntPtr atom, int type, int index);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_set_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void set_PropDouble_32(IntPtr atom, int type, int index, double val);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_set_PropDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void set_PropDouble_64(IntPtr atom, int type, int index, double val);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string get_PropString_32(IntPtr atom, int type, int index);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string get_PropString_64(IntPtr atom, int type, int index);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_set_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void set_PropString_32(IntPtr atom, int type, int index, string val);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_set_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void set_PropString_64(IntPtr atom, int type, int index, string val);

			/// <summary>
			/// Both out values are written by the native function; no managed buffer is allocated
			/// for the data.
			/// </summary>
			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_get_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void get_PropData_32(IntPtr atom, int type, int index, out IntPtr outData, out int outLen);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_get_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void get_PropData_64(IntPtr atom, int type, int index, out IntPtr outData, out int outLen);

			/// <summary>
			/// A byte[] of blittable elements is pinned or copied by the marshaler for the call, so
			/// the pointer the native side receives is valid only until the call returns.
			/// </summary>
			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_set_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void set_PropData_32(IntPtr atom, int type, int index, byte[] data, int len);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_set_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void set_PropData_64(IntPtr atom, int type, int index, byte[] data, int len);

			/// <summary>
			/// Atoms cross as plain IntPtr values, which is why get_PropAtom and set_PropAtom use
			/// these imports rather than passing NAtom.
			/// </summary>
			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_get_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr get_PropIntPtr_32(IntPtr atom, int type, int index);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_get_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr get_PropIntPtr_64(IntPtr atom, int type, int index);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_set_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void set_PropIntPtr_32(IntPtr atom, int type, int index, IntPtr val);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_set_PropIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void set_PropIntPtr_64(IntPtr atom, int type, int index, IntPtr val);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_get_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr get_NamedIntPtr_32(IntPtr atom, int type, string index);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_get_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern IntPtr get_NamedIntPtr_64(IntPtr atom, int type, string index);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_set_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void set_NamedIntPtr_32(IntPtr atom, int type, string index, IntPtr val);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_set_NamedIntPtr", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void set_NamedIntPtr_64(IntPtr atom, int type, string index, IntPtr val);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_get_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int get_NamedInt32_32(IntPtr atom, int type, string index);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_get_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern int get_NamedInt32_64(IntPtr atom, int type, string index);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_set_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void set_NamedInt32_32(IntPtr atom, int type, string index, int val);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_set_NamedInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void set_NamedInt32_64(IntPtr atom, int type, string index, int val);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_get_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern double get_NamedDouble_32(IntPtr atom, int type, string index);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_get_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern double get_NamedDouble_64(IntPtr atom, int type, string index);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_set_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void set_NamedDouble_32(IntPtr atom, int type, string index, double inVal);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_set_NamedDouble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention=CallingConvention.Cdecl)]
			public static extern void set_NamedDouble_64(IntPtr atom, int type, string index, double inVal);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_get_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string get_NamedString_32(IntPtr atom, int type, string index);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_get_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			[return: MarshalAs(UnmanagedType.BStr)]
			public static extern string get_NamedString_64(IntPtr atom, int type, string index);

			[DllImport(@"ImageGlue7-32.dll", EntryPoint = "NAtom_set_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void set_NamedString_32(IntPtr atom, int type, string index, string val);

			[DllImport(@"ImageGlue7-64.dll", EntryPoint = "NAtom_set_NamedString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
			public static extern void set_NamedString_64(IntPtr atom, int type, string index, string val);
		}
	}
}
