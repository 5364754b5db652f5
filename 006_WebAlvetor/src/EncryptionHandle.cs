/*
 * Wraps a pointer to a native encryption object and reads or writes its type, passwords, crypt
 * methods, metadata flag and permission flags. Every accessor checks Product.Uses32Bit and
 * forwards to the import from either the 32-bit or the 64-bit library, and both imports bind the
 * same export name. The private constructor registers the pointer with NativeHandleHolder, and
 * Commit deletes the native object and then releases that reference, so Commit must come after all
 * other calls. Equality and hashing look only at the pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct EncryptionHandle : IStateCommittable, IValidatable
{
	/// <summary>
	/// The only state in the struct. Copying the struct copies just this pointer, so every copy
	/// addresses the same native object. Equality, hashing and every native call read it.
	/// </summary>
	private IntPtr handle;

	/// <summary>
	/// Stores the pointer and registers it with NativeHandleHolder.AddReference. Commit later
	/// passes the same pointer to ReleaseReference.
	/// </summary>
	private EncryptionHandle(IntPtr ptr)
	{
		handle = ptr;
		NativeHandleHolder.AddReference(handle);
	}

	/// <summary>
	/// The bool argument is never read. It only gives this overload a different signature, so that
	/// it can store the pointer without calling AddReference.
	/// </summary>
	internal EncryptionHandle(bool dummy, IntPtr ptr)
	{
		handle = ptr;
	}

	/// <summary>
	/// Returns true only for the zero pointer, for example on default(EncryptionHandle), whose
	/// field starts as IntPtr.Zero. Any non-zero native pointer gives false.
	/// </summary>
	public bool IsSatisfied()
	{
		return handle == IntPtr.Zero;
	}

	/// <summary>
	/// Null or a boxed value of another type gives false. A boxed EncryptionHandle is unboxed and
	/// compared with ==, so two handles are equal when they hold the same pointer, whatever their
	/// passwords or flags are.
	/// </summary>
	public override bool Equals(object o)
	{
		if (o is EncryptionHandle)
		{
			return this == (EncryptionHandle)o;
		}
		return false;
	}

	/// <summary>
	/// Hashes the pointer alone, so handles that == reports as equal always hash alike.
	/// </summary>
	public override int GetHashCode()
	{
		return handle.GetHashCode();
	}

	/// <summary>
	/// Handles built by different constructors over the same pointer compare equal, because only
	/// the field is compared.
	/// </summary>
	public static bool operator ==(EncryptionHandle p, EncryptionHandle q)
	{
		return p.handle == q.handle;
	}

	public static bool operator !=(EncryptionHandle p, EncryptionHandle q)
	{
		return p.handle != q.handle;
	}


	/// <summary>
	/// Each native function is imported twice: once from the 32-bit library under its export name,
	/// and once from the 64-bit library under a different managed name whose EntryPoint names the
	/// same export. P/Invoke loads a library on the first call to one of its imports, so the
	/// Uses32Bit branches keep the unmatched library from being loaded.
	/// SuppressUnmanagedCodeSecurity removes the runtime's per-call security stack walk.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		/// <summary>
		/// With Cdecl the caller clears the stack. ExactSpelling stops the runtime from also
		/// probing A- or W-suffixed names. CharSet.Unicode sends string arguments as UTF-16
		/// pointers. SetLastError stores the native error code, which Marshal.GetLastWin32Error can
		/// then read.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr NEncryption_New(IntPtr parent);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr CreateEncryption64(IntPtr parent);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NEncryption_Delete(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void DeleteEncryption64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_get_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NEncryption_get_Type(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_get_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetEncryptionType64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_put_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NEncryption_put_Type(IntPtr handle, int value);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_put_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SetEncryptionType64(IntPtr handle, int value);

		/// <summary>
		/// The marshaler copies the returned BSTR into a managed string and frees the native BSTR,
		/// so callers receive an ordinary string and never own native memory.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_get_Password", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string NEncryption_get_Password(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_get_Password", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string GetPassword64(IntPtr handle);

		/// <summary>
		/// A null string reaches the native side as a null pointer. Otherwise it is passed as a
		/// NUL-terminated UTF-16 copy that lasts only for the call.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_put_Password", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NEncryption_put_Password(IntPtr handle, string value);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_put_Password", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SetPassword64(IntPtr handle, string value);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_get_OwnerPassword", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string NEncryption_get_OwnerPassword(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_get_OwnerPassword", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string GetOwnerPassword64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_put_OwnerPassword", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NEncryption_put_OwnerPassword(IntPtr handle, string value);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_put_OwnerPassword", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SetOwnerPassword64(IntPtr handle, string value);

		/// <summary>
		/// The int type selector is passed by value and the int result comes back unconverted.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_GetCryptMethod", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NEncryption_GetCryptMethod(IntPtr handle, int type);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_GetCryptMethod", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetCryptMethod64(IntPtr handle, int type);

		/// <summary>
		/// The int array is blittable, so it is pinned and passed as a pointer to its first
		/// element. The native side sees only that pointer, which is why the element count travels
		/// as its own argument.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_SetCryptMethods", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NEncryption_SetCryptMethods(IntPtr handle, int[] methods, int count);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_SetCryptMethods", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SetCryptMethods64(IntPtr handle, int[] methods, int count);

		/// <summary>
		/// By default a bool return is marshaled as a 4-byte Win32 BOOL, and any non-zero value
		/// becomes true.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_get_EncryptMetadata", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NEncryption_get_EncryptMetadata(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_get_EncryptMetadata", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool GetEncryptMetadata64(IntPtr handle);

		/// <summary>
		/// A bool argument goes out as a 4-byte BOOL holding 0 or 1.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_put_EncryptMetadata", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NEncryption_put_EncryptMetadata(IntPtr handle, bool value);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_put_EncryptMetadata", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SetEncryptMetadata64(IntPtr handle, bool value);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_get_CanPrint", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NEncryption_get_CanPrint(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_get_CanPrint", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool CanPrint64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_put_CanPrint", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NEncryption_put_CanPrint(IntPtr handle, bool value);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_put_CanPrint", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SetCanPrint64(IntPtr handle, bool value);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_get_CanChange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NEncryption_get_CanChange(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_get_CanChange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool CanChange64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_put_CanChange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NEncryption_put_CanChange(IntPtr handle, bool value);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_put_CanChange", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SetCanChange64(IntPtr handle, bool value);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_get_CanCopy", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NEncryption_get_CanCopy(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_get_CanCopy", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool CanCopy64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_put_CanCopy", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NEncryption_put_CanCopy(IntPtr handle, bool value);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_put_CanCopy", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SetCanCopy64(IntPtr handle, bool value);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_get_CanEdit", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NEncryption_get_CanEdit(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_get_CanEdit", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool CanEdit64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_put_CanEdit", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NEncryption_put_CanEdit(IntPtr handle, bool value);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_put_CanEdit", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SetCanEdit64(IntPtr handle, bool value);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_get_CanFillForms", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NEncryption_get_CanFillForms(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_get_CanFillForms", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool CanFillForms64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_put_CanFillForms", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NEncryption_put_CanFillForms(IntPtr handle, bool value);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_put_CanFillForms", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SetCanFillForms64(IntPtr handle, bool value);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_get_CanExtract", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NEncryption_get_CanExtract(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_get_CanExtract", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool CanExtract64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_put_CanExtract", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NEncryption_put_CanExtract(IntPtr handle, bool value);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_put_CanExtract", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SetCanExtract64(IntPtr handle, bool value);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_get_CanAssemble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NEncryption_get_CanAssemble(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_get_CanAssemble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool CanAssemble64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_put_CanAssemble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NEncryption_put_CanAssemble(IntPtr handle, bool value);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_put_CanAssemble", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SetCanAssemble64(IntPtr handle, bool value);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_get_CanPrintHi", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NEncryption_get_CanPrintHi(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_get_CanPrintHi", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool CanPrintHi64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NEncryption_put_CanPrintHi", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NEncryption_put_CanPrintHi(IntPtr handle, bool value);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NEncryption_put_CanPrintHi", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SetCanPrintHi64(IntPtr handle, bool value);
	}

	/// <summary>
	/// Deletes the native object and then drops the NativeHandleHolder reference. The field keeps
	/// the old pointer afterwards, and so does every copy of the struct, so this must be the last
	/// call made on this handle and on all of its copies.
	/// </summary>
	public void Commit()
	{
		// The same branch appears in every accessor below: the process bitness flag chooses which
		// library's export receives the pointer.
		if (Product.Uses32Bit)
		{
			NativeMethods.NEncryption_Delete(handle);
		}
		else
		{
			NativeMethods.DeleteEncryption64(handle);
		}
		// Runs after the native delete, and pairs with the AddReference in the private
		// constructor.
		NativeHandleHolder.ReleaseReference(handle);
	}

	/// <summary>
	/// Returns the native type code as a plain int, with no mapping or range check on the managed
	/// side.
	/// </summary>
	public int GetEncryptionType()
	{
		if (Product.Uses32Bit)
		{
			return NativeMethods.NEncryption_get_Type(handle);
		}
		return NativeMethods.GetEncryptionType64(handle);
	}

	public void SetEncryptionType(int value)
	{
		// ErrorThrower.Default runs before the native write. The setters for type, passwords and
		// crypt methods call it, while the metadata and permission setters further down do not.
		ErrorThrower.Default();
		if (Product.Uses32Bit)
		{
			NativeMethods.NEncryption_put_Type(handle, value);
		}
		else
		{
			NativeMethods.SetEncryptionType64(handle, value);
		}
	}

	/// <summary>
	/// The string goes straight to the native put export. For example, SetPassword(null) sends a
	/// null pointer, and an empty string sends a pointer to a lone terminator.
	/// </summary>
	public void SetPassword(string value)
	{
		ErrorThrower.Default();
		if (Product.Uses32Bit)
		{
			NativeMethods.NEncryption_put_Password(handle, value);
		}
		else
		{
			NativeMethods.SetPassword64(handle, value);
		}
	}

	/// <summary>
	/// Writes a separate native property, the OwnerPassword export, rather than the one SetPassword
	/// writes, so each of the two passwords can be set on its own.
	/// </summary>
	public void SetOwnerPassword(string value)
	{
		ErrorThrower.Default();
		if (Product.Uses32Bit)
		{
			NativeMethods.NEncryption_put_OwnerPassword(handle, value);
		}
		else
		{
			NativeMethods.SetOwnerPassword64(handle, value);
		}
	}

	/// <summary>
	/// The selector goes through unchanged. In a 32-bit process, GetCryptMethod(t) returns
	/// NEncryption_GetCryptMethod(handle, t) exactly as written.
	/// </summary>
	public int GetCryptMethod(int type)
	{
		if (Product.Uses32Bit)
		{
			return NativeMethods.NEncryption_GetCryptMethod(handle, type);
		}
		return NativeMethods.GetCryptMethod64(handle, type);
	}

	/// <summary>
	/// The array length sets the count. For example, an array of three codes sends count 3, and an
	/// empty array sends count 0. A null array throws NullReferenceException at streams.Length,
	/// after ErrorThrower.Default has run and before any native call.
	/// </summary>
	public void SetCryptMethods(int[] streams)
	{
		ErrorThrower.Default();
		if (Product.Uses32Bit)
		{
			NativeMethods.NEncryption_SetCryptMethods(handle, streams, streams.Length);
		}
		else
		{
			NativeMethods.SetCryptMethods64(handle, streams, streams.Length);
		}
	}

	/// <summary>
	/// The test is inverted here, with the 64-bit branch first, but the selection matches every
	/// other accessor.
	/// </summary>
	public bool GetEncryptMetadata()
	{
		if (!Product.Uses32Bit)
		{
			return NativeMethods.GetEncryptMetadata64(handle);
		}
		return NativeMethods.NEncryption_get_EncryptMetadata(handle);
	}

	/// <summary>
	/// Passes the flag as a 4-byte BOOL to the bitness-matched put export, with no ErrorThrower
	/// call beforehand.
	/// </summary>
	public void SetEncryptMetadata(bool value)
	{
		if (Product.Uses32Bit)
		{
			NativeMethods.NEncryption_put_EncryptMetadata(handle, value);
		}
		else
		{
			NativeMethods.SetEncryptMetadata64(handle, value);
		}
	}

	/// <summary>
	/// Like every Can getter below, reads one native flag and converts the returned BOOL to bool.
	/// Non-zero means allowed.
	/// </summary>
	public bool CanPrint()
	{
		if (Product.Uses32Bit)
		{
			return NativeMethods.NEncryption_get_CanPrint(handle);
		}
		return NativeMethods.CanPrint64(handle);
	}

	/// <summary>
	/// Writes only the print flag's export. Any link between this flag and the others is left to
	/// the native side.
	/// </summary>
	public void SetCanPrint(bool value)
	{
		if (Product.Uses32Bit)
		{
			NativeMethods.NEncryption_put_CanPrint(handle, value);
		}
		else
		{
			NativeMethods.SetCanPrint64(handle, value);
		}
	}

	/// <summary>
	/// Reads the change flag through its own export, which is separate from the edit flag read by
	/// CanEdit.
	/// </summary>
	public bool CanChange()
	{
		if (Product.Uses32Bit)
		{
			return NativeMethods.NEncryption_get_CanChange(handle);
		}
		return NativeMethods.CanChange64(handle);
	}

	/// <summary>
	/// Sends the change flag as 0 or 1 to the export chosen by bitness.
	/// </summary>
	public void SetCanChange(bool value)
	{
		if (Product.Uses32Bit)
		{
			NativeMethods.NEncryption_put_CanChange(handle, value);
		}
		else
		{
			NativeMethods.SetCanChange64(handle, value);
		}
	}

	/// <summary>
	/// Reads the copy flag. A non-zero native BOOL gives true.
	/// </summary>
	public bool CanCopy()
	{
		if (Product.Uses32Bit)
		{
			return NativeMethods.NEncryption_get_CanCopy(handle);
		}
		return NativeMethods.CanCopy64(handle);
	}

	/// <summary>
	/// Writes the copy flag and does not touch the other permission exports.
	/// </summary>
	public void SetCanCopy(bool value)
	{
		if (Product.Uses32Bit)
		{
			NativeMethods.NEncryption_put_CanCopy(handle, value);
		}
		else
		{
			NativeMethods.SetCanCopy64(handle, value);
		}
	}

	/// <summary>
	/// Reads the edit flag through NEncryption_get_CanEdit, which is distinct from the change
	/// flag's export.
	/// </summary>
	public bool CanEdit()
	{
		if (Product.Uses32Bit)
		{
			return NativeMethods.NEncryption_get_CanEdit(handle);
		}
		return NativeMethods.CanEdit64(handle);
	}

	/// <summary>
	/// Writes the edit flag through its own put export.
	/// </summary>
	public void SetCanEdit(bool value)
	{
		if (Product.Uses32Bit)
		{
			NativeMethods.NEncryption_put_CanEdit(handle, value);
		}
		else
		{
			NativeMethods.SetCanEdit64(handle, value);
		}
	}

	/// <summary>
	/// Reads the form-filling flag for the bitness-matched library.
	/// </summary>
	public bool CanFillForms()
	{
		if (Product.Uses32Bit)
		{
			return NativeMethods.NEncryption_get_CanFillForms(handle);
		}
		return NativeMethods.CanFillForms64(handle);
	}

	/// <summary>
	/// Writes the form-filling flag, marshaled as a 4-byte BOOL.
	/// </summary>
	public void SetCanFillForms(bool value)
	{
		if (Product.Uses32Bit)
		{
			NativeMethods.NEncryption_put_CanFillForms(handle, value);
		}
		else
		{
			NativeMethods.SetCanFillForms64(handle, value);
		}
	}

	/// <summary>
	/// Reads the extract flag through its own export.
	/// </summary>
	public bool CanExtract()
	{
		if (Product.Uses32Bit)
		{
			return NativeMethods.NEncryption_get_CanExtract(handle);
		}
		return NativeMethods.CanExtract64(handle);
	}

	/// <summary>
	/// Writes the extract flag and leaves the other permission flags to their own setters.
	/// </summary>
	public void SetCanExtract(bool value)
	{
		if (Product.Uses32Bit)
		{
			NativeMethods.NEncryption_put_CanExtract(handle, value);
		}
		else
		{
			NativeMethods.SetCanExtract64(handle, value);
		}
	}

	/// <summary>
	/// Reads the assemble flag, converting the native BOOL to bool.
	/// </summary>
	public bool CanAssemble()
	{
		if (Product.Uses32Bit)
		{
			return NativeMethods.NEncryption_get_CanAssemble(handle);
		}
		return NativeMethods.CanAssemble64(handle);
	}

	/// <summary>
	/// Writes the assemble flag through the put export chosen by bitness.
	/// </summary>
	public void SetCanAssemble(bool value)
	{
		if (Product.Uses32Bit)
		{
			NativeMethods.NEncryption_put_CanAssemble(handle, value);
		}
		else
		{
			NativeMethods.SetCanAssemble64(handle, value);
		}
	}

	/// <summary>
	/// Reads a flag separate from the one CanPrint reads, since the two use different exports. The
	/// values of both flags are queried independently.
	/// </summary>
	public bool CanPrintHi()
	{
		if (Product.Uses32Bit)
		{
			return NativeMethods.NEncryption_get_CanPrintHi(handle);
		}
		return NativeMethods.CanPrintHi64(handle);
	}

	/// <summary>
	/// Writes only the CanPrintHi export. The plain print flag keeps whatever SetCanPrint last
	/// sent.
	/// </summary>
	public void SetCanPrintHi(bool value)
	{
		if (Product.Uses32Bit)
		{
			NativeMethods.NEncryption_put_CanPrintHi(handle, value);
		}
		else
		{
			NativeMethods.SetCanPrintHi64(handle, value);
		}
	}
}
