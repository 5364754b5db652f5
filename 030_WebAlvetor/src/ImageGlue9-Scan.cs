/*
 * Wraps a native encryption object, reached through a raw pointer, and pairs a cloned
 * CryptTemplate with a numeric object id. CryptHandle keeps only that pointer. Each of its
 * instance methods checks Product.Uses32Bit to choose between two imports that share a native
 * entry point name, one bound to the -32 library and one to the -64 library, and passes the
 * pointer through unchanged. Its accessors cover the encryption type, the passwords, the crypt
 * methods, the metadata flag and a set of Can* permission flags. Advance calls the native delete
 * entry point and then removes the pointer from AtomHandles. TemplateSnapshot stores the object
 * returned by CryptTemplate.Clone together with the index it was built with.
 */
#pragma warning disable 618
#pragma warning disable 169
#pragma warning disable 660
#pragma warning disable 661
#pragma warning disable 649

using WebAlvetor.IG.Internal;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Auto layout lets the runtime arrange the fields, and the interop marshaler cannot marshal such a
/// struct. The imports below therefore take the raw IntPtr and never the struct. Because
/// CryptHandle is a value type, every copy holds the same pointer. Calling Advance through one copy
/// affects the native object that all the other copies still point to.
/// </summary>
[StructLayout(LayoutKind.Auto)]
[System.Security.SecuritySafeCritical]
internal struct CryptHandle : IAtomBase, IAtomHandle
{
  /// <summary>
  /// This is the only state. Every native call receives it as its first argument, and equality and
  /// hashing use nothing else. A default(CryptHandle) holds IntPtr.Zero.
  /// </summary>
  private IntPtr handle;

  /// <summary>
  /// The pointer is stored before AtomHandles.Add runs, so the value that gets registered is the
  /// one this instance holds. Advance removes that same value later.
  /// </summary>
  private CryptHandle(IntPtr P_0)
  {
    this.handle = P_0;
    AtomHandles.Add(this.handle);
  }

  /// <summary>
  /// The bool argument is never read. Unlike the private constructor, this one does not register
  /// the pointer with AtomHandles, yet Advance on such an instance still calls AtomHandles.Remove
  /// with it.
  /// </summary>
  internal CryptHandle(bool P_0, IntPtr P_1)
  {
    this.handle = P_1;
  }

  public bool IsValid()
  {
    return this.handle == IntPtr.Zero;
  }

  /// <summary>
  /// The type test runs before the unboxing cast, so a null argument or an object of another type
  /// returns false instead of throwing. Two instances are equal when they wrap the same pointer
  /// value, whichever constructor built them.
  /// </summary>
  public override bool Equals(object P_0)
  {
    return P_0 is CryptHandle && this == (CryptHandle) P_0;
  }

  /// <summary>
  /// The hash comes from the pointer alone, which keeps it consistent with Equals and ==. Equal
  /// handles always hash alike.
  /// </summary>
  public override int GetHashCode()
  {
    return this.handle.GetHashCode();
  }

  /// <summary>
  /// The two instances are compared by pointer value only. Two default instances are equal because
  /// both hold IntPtr.Zero.
  /// </summary>
  public static bool operator == (CryptHandle P_0, CryptHandle P_1)
  {
    return P_0.handle == P_1.handle;
  }

  /// <summary>
  /// This compares the field directly instead of negating ==. Since both use the same single field,
  /// the results always stay opposite.
  /// </summary>
  public static bool operator != (CryptHandle P_0, CryptHandle P_1)
  {
    return P_0.handle != P_1.handle;
  }

  /// <summary>
  /// Calls the native delete entry point for the current pointer, then removes that pointer from
  /// AtomHandles. The field is not cleared, so this instance and any copies keep the old pointer
  /// value after the call.
  /// </summary>
  public void Advance()
  {
    // The delete runs first. If the native call throws, AtomHandles.Remove is skipped and the
    // pointer stays registered.
    if (Product.Uses32Bit) CryptHandle.NativeMethods.NEncryption_Delete(this.handle); else CryptHandle.NativeMethods.NEncryption_Delete_64(this.handle);
    AtomHandles.Remove(this.handle);
  }

  /// <summary>
  /// The test here is negated and the branches are swapped, but it still selects the _64 import
  /// when Uses32Bit is false. The native int comes back unmapped.
  /// </summary>
  public int ReadEncryptionType()
  {
    if (!Product.Uses32Bit) return CryptHandle.NativeMethods.NEncryption_get_Type_64(this.handle); else return CryptHandle.NativeMethods.NEncryption_get_Type(this.handle);
  }

  public void WriteEncryptionType(int n)
  {
    // ProductGuard.Check runs before the native write, so if it throws, the native type value is
    // left as it was.
    ProductGuard.Check();
    if (Product.Uses32Bit) CryptHandle.NativeMethods.NEncryption_put_Type(this.handle, n); else CryptHandle.NativeMethods.NEncryption_put_Type_64(this.handle, n);
  }

  /// <summary>
  /// The string goes out as a UTF-16 pointer because the import uses CharSet.Unicode. A null string
  /// is marshaled as a null pointer, and the managed side does no length or content check.
  /// </summary>
  public void SetPassword(string strP)
  {
    ProductGuard.Check();
    if (Product.Uses32Bit) CryptHandle.NativeMethods.NEncryption_put_Password(this.handle, strP); else CryptHandle.NativeMethods.NEncryption_put_Password_64(this.handle, strP);
  }

  /// <summary>
  /// Follows the same order as SetPassword: the guard check first, then the native owner-password
  /// write through the chosen library.
  /// </summary>
  public void SetOwnerPassword(string strP)
  {
    ProductGuard.Check();
    if (Product.Uses32Bit) CryptHandle.NativeMethods.NEncryption_put_OwnerPassword(this.handle, strP); else CryptHandle.NativeMethods.NEncryption_put_OwnerPassword_64(this.handle, strP);
  }

  /// <summary>
  /// The index n goes to the native side with no range check here. What a given index or an
  /// out-of-range index returns is decided by the native code.
  /// </summary>
  public int GetCryptMethod(int n)
  {
    if (!Product.Uses32Bit) return CryptHandle.NativeMethods.NEncryption_GetCryptMethod_64(this.handle, n); else return CryptHandle.NativeMethods.NEncryption_GetCryptMethod(this.handle, n);
  }

  /// <summary>
  /// A null array throws a NullReferenceException at nL.Length before any native call is made. An
  /// empty array is sent with a count of 0, and for example a three-element array is sent with a
  /// count of 3.
  /// </summary>
  public void SetCryptMethods(int[] nL)
  {
    ProductGuard.Check();
    // The int array is blittable, so the marshaler pins it and passes a pointer to its first
    // element for the length of the call. The count travels separately, because the pointer alone
    // carries no length.
    if (Product.Uses32Bit) CryptHandle.NativeMethods.NEncryption_SetCryptMethods(this.handle, nL, nL.Length); else CryptHandle.NativeMethods.NEncryption_SetCryptMethods_64(this.handle, nL, nL.Length);
  }

  /// <summary>
  /// The import returns bool with default marshaling, a 4-byte Win32 BOOL. Any nonzero native value
  /// reads as true.
  /// </summary>
  public bool GetEncryptMetadata()
  {
    if (!Product.Uses32Bit) return CryptHandle.NativeMethods.NEncryption_get_EncryptMetadata_64(this.handle); else return CryptHandle.NativeMethods.NEncryption_get_EncryptMetadata(this.handle);
  }

  public void SetEncryptMetadata(bool fP)
  {
    // The native write happens directly here, with no ProductGuard.Check call. All the Can*
    // setters below take the same path.
    if (Product.Uses32Bit) CryptHandle.NativeMethods.NEncryption_put_EncryptMetadata(this.handle, fP); else CryptHandle.NativeMethods.NEncryption_put_EncryptMetadata_64(this.handle, fP);
  }

  /// <summary>
  /// Each Can* getter and setter pair below has the same shape. The getter negates Uses32Bit and
  /// swaps its branches, and the setter tests Uses32Bit directly, but both reach the import that
  /// matches the current bitness.
  /// </summary>
  public bool CanPrint()
  {
    // The native flag value is returned as marshaled, with no caching. Each call crosses into
    // native code again.
    if (!Product.Uses32Bit) return CryptHandle.NativeMethods.NEncryption_get_CanPrint_64(this.handle); else return CryptHandle.NativeMethods.NEncryption_get_CanPrint(this.handle);
  }

  public void SetCanPrint(bool fP)
  {
    if (Product.Uses32Bit) CryptHandle.NativeMethods.NEncryption_put_CanPrint(this.handle, fP); else CryptHandle.NativeMethods.NEncryption_put_CanPrint_64(this.handle, fP);
  }

  public bool CanChange()
  {
    if (!Product.Uses32Bit) return CryptHandle.NativeMethods.NEncryption_get_CanChange_64(this.handle); else return CryptHandle.NativeMethods.NEncryption_get_CanChange(this.handle);
  }

  public void SetCanChange(bool fP)
  {
    if (Product.Uses32Bit) CryptHandle.NativeMethods.NEncryption_put_CanChange(this.handle, fP); else CryptHandle.NativeMethods.NEncryption_put_CanChange_64(this.handle, fP);
  }

  public bool CanCopy()
  {
    if (!Product.Uses32Bit) return CryptHandle.NativeMethods.NEncryption_get_CanCopy_64(this.handle); else return CryptHandle.NativeMethods.NEncryption_get_CanCopy(this.handle);
  }

  public void SetCanCopy(bool fP)
  {
    if (Product.Uses32Bit) CryptHandle.NativeMethods.NEncryption_put_CanCopy(this.handle, fP); else CryptHandle.NativeMethods.NEncryption_put_CanCopy_64(this.handle, fP);
  }

  public bool CanEdit()
  {
    if (!Product.Uses32Bit) return CryptHandle.NativeMethods.NEncryption_get_CanEdit_64(this.handle); else return CryptHandle.NativeMethods.NEncryption_get_CanEdit(this.handle);
  }

  public void SetCanEdit(bool fP)
  {
    if (Product.Uses32Bit) CryptHandle.NativeMethods.NEncryption_put_CanEdit(this.handle, fP); else CryptHandle.NativeMethods.NEncryption_put_CanEdit_64(this.handle, fP);
  }

  public bool CanFillForms()
  {
    if (!Product.Uses32Bit) return CryptHandle.NativeMethods.NEncryption_get_CanFillForms_64(this.handle); else return CryptHandle.NativeMethods.NEncryption_get_CanFillForms(this.handle);
  }

  public void SetCanFillForms(bool fP)
  {
    if (Product.Uses32Bit) CryptHandle.NativeMethods.NEncryption_put_CanFillForms(this.handle, fP); else CryptHandle.NativeMethods.NEncryption_put_CanFillForms_64(this.handle, fP);
  }

  public bool CanExtract()
  {
    if (!Product.Uses32Bit) return CryptHandle.NativeMethods.NEncryption_get_CanExtract_64(this.handle); else return CryptHandle.NativeMethods.NEncryption_get_CanExtract(this.handle);
  }

  public void SetCanExtract(bool fP)
  {
    if (Product.Uses32Bit) CryptHandle.NativeMethods.NEncryption_put_CanExtract(this.handle, fP); else CryptHandle.NativeMethods.NEncryption_put_CanExtract_64(this.handle, fP);
  }

  public bool CanAssemble()
  {
    if (!Product.Uses32Bit) return CryptHandle.NativeMethods.NEncryption_get_CanAssemble_64(this.handle); else return CryptHandle.NativeMethods.NEncryption_get_CanAssemble(this.handle);
  }

  public void SetCanAssemble(bool fP)
  {
    if (Product.Uses32Bit) CryptHandle.NativeMethods.NEncryption_put_CanAssemble(this.handle, fP); else CryptHandle.NativeMethods.NEncryption_put_CanAssemble_64(this.handle, fP);
  }

  /// <summary>
  /// This is the last permission pair. Like the others, the getter reads the native flag each time
  /// and the setter writes the new value straight to the native object.
  /// </summary>
  public bool CanPrintHi()
  {
    if (!Product.Uses32Bit) return CryptHandle.NativeMethods.NEncryption_get_CanPrintHi_64(this.handle); else return CryptHandle.NativeMethods.NEncryption_get_CanPrintHi(this.handle);
  }

  public void SetCanPrintHi(bool fP)
  {
    if (Product.Uses32Bit) CryptHandle.NativeMethods.NEncryption_put_CanPrintHi(this.handle, fP); else CryptHandle.NativeMethods.NEncryption_put_CanPrintHi_64(this.handle, fP);
  }

  /// <summary>
  /// This attribute skips the runtime's unmanaged-code permission stack walk on each call into
  /// these imports. Every method here is declared twice, once per library, and the methods above
  /// choose which of the two to call.
  /// </summary>
  [System.Security.SuppressUnmanagedCodeSecurity]
  private static class NativeMethods
  {
    /// <summary>
    /// ExactSpelling stops the runtime from searching for A or W suffixed variants of the entry
    /// point name. Cdecl makes the caller clean up the stack, which matters for the 32-bit library.
    /// SetLastError captures the native error code after the call, where Marshal.GetLastWin32Error
    /// can read it.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_New", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern IntPtr NEncryption_New(IntPtr A_0);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_New", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern IntPtr NEncryption_New_64(IntPtr A_0);

    /// <summary>
    /// Advance calls this entry point before dropping the pointer from AtomHandles. The pointer is
    /// passed by value, so the managed field is not changed by the call.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_Delete", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_Delete(IntPtr A_0);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_Delete", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_Delete_64(IntPtr A_0);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_Type", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern int NEncryption_get_Type(IntPtr A_0);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_Type", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern int NEncryption_get_Type_64(IntPtr A_0);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_Type", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_Type(IntPtr A_0, int A_1);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_Type", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_Type_64(IntPtr A_0, int A_1);

    /// <summary>
    /// The result is marshaled as a BSTR. The marshaler copies it into a managed string and then
    /// frees the native BSTR, so the caller owns nothing native afterwards.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_Password", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern string NEncryption_get_Password(IntPtr A_0);

    [return: MarshalAs(UnmanagedType.BStr)]
    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_Password", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern string NEncryption_get_Password_64(IntPtr A_0);

    /// <summary>
    /// Both password setters declare the string parameter with no MarshalAs attribute, so
    /// CharSet.Unicode decides its form: a null-terminated UTF-16 buffer that is valid only for the
    /// duration of the call.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_Password", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_Password(IntPtr A_0, string A_1);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_Password", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_Password_64(IntPtr A_0, string A_1);

    [return: MarshalAs(UnmanagedType.BStr)]
    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_OwnerPassword", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern string NEncryption_get_OwnerPassword(IntPtr A_0);

    [return: MarshalAs(UnmanagedType.BStr)]
    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_OwnerPassword", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern string NEncryption_get_OwnerPassword_64(IntPtr A_0);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_OwnerPassword", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_OwnerPassword(IntPtr A_0, string A_1);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_OwnerPassword", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_OwnerPassword_64(IntPtr A_0, string A_1);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_GetCryptMethod", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern int NEncryption_GetCryptMethod(IntPtr A_0, int A_1);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_GetCryptMethod", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern int NEncryption_GetCryptMethod_64(IntPtr A_0, int A_1);

    /// <summary>
    /// The int[] parameter and its count arrive as two separate arguments. SetCryptMethods always
    /// passes nL.Length as the count, so the two cannot disagree.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_SetCryptMethods", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_SetCryptMethods(IntPtr A_0, int[] A_1, int A_2);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_SetCryptMethods", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_SetCryptMethods_64(IntPtr A_0, int[] A_1, int A_2);

    /// <summary>
    /// This uses default bool marshaling in both directions. The native side must use a 4-byte BOOL
    /// here and in every Can* import, or values will be read incorrectly.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_EncryptMetadata", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_EncryptMetadata(IntPtr A_0);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_EncryptMetadata", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_EncryptMetadata_64(IntPtr A_0);

    /// <summary>
    /// The managed bool is sent as a 4-byte BOOL: true becomes 1 and false becomes 0.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_EncryptMetadata", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_EncryptMetadata(IntPtr A_0, bool A_1);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_EncryptMetadata", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_EncryptMetadata_64(IntPtr A_0, bool A_1);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_CanPrint", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_CanPrint(IntPtr A_0);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_CanPrint", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_CanPrint_64(IntPtr A_0);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_CanPrint", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_CanPrint(IntPtr A_0, bool A_1);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_CanPrint", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_CanPrint_64(IntPtr A_0, bool A_1);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_CanChange", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_CanChange(IntPtr A_0);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_CanChange", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_CanChange_64(IntPtr A_0);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_CanChange", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_CanChange(IntPtr A_0, bool A_1);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_CanChange", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_CanChange_64(IntPtr A_0, bool A_1);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_CanCopy", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_CanCopy(IntPtr A_0);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_CanCopy", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_CanCopy_64(IntPtr A_0);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_CanCopy", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_CanCopy(IntPtr A_0, bool A_1);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_CanCopy", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_CanCopy_64(IntPtr A_0, bool A_1);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_CanEdit", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_CanEdit(IntPtr A_0);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_CanEdit", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_CanEdit_64(IntPtr A_0);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_CanEdit", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_CanEdit(IntPtr A_0, bool A_1);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_CanEdit", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_CanEdit_64(IntPtr A_0, bool A_1);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_CanFillForms", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_CanFillForms(IntPtr A_0);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_CanFillForms", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_CanFillForms_64(IntPtr A_0);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_CanFillForms", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_CanFillForms(IntPtr A_0, bool A_1);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_CanFillForms", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_CanFillForms_64(IntPtr A_0, bool A_1);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_CanExtract", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_CanExtract(IntPtr A_0);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_CanExtract", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_CanExtract_64(IntPtr A_0);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_CanExtract", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_CanExtract(IntPtr A_0, bool A_1);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_CanExtract", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_CanExtract_64(IntPtr A_0, bool A_1);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_CanAssemble", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_CanAssemble(IntPtr A_0);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_CanAssemble", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_CanAssemble_64(IntPtr A_0);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_CanAssemble", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_CanAssemble(IntPtr A_0, bool A_1);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_CanAssemble", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_CanAssemble_64(IntPtr A_0, bool A_1);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_CanPrintHi", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_CanPrintHi(IntPtr A_0);

    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_get_CanPrintHi", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern bool NEncryption_get_CanPrintHi_64(IntPtr A_0);

    [DllImport("ImageGlue9-32.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_CanPrintHi", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_CanPrintHi(IntPtr A_0, bool A_1);

    /// <summary>
    /// This is the last 64-bit import. Any new property added here needs a matching -32 declaration
    /// and a method above that chooses between the two.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="NEncryption_put_CanPrintHi", ExactSpelling=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NEncryption_put_CanPrintHi_64(IntPtr A_0, bool A_1);
  }
}

/// <summary>
/// Holds the object returned by cloning a CryptTemplate, together with the uint index it was
/// created with. The index is also handed to the base class through SetObjectId.
/// </summary>
internal sealed class TemplateSnapshot : EntryBase
{

  /// <summary>
  /// Set once in the constructor and returned by GetObjectId. The same value is passed to
  /// SetObjectId.
  /// </summary>
  private uint objectId;

  /// <summary>
  /// This holds the result of objP.Clone() and not objP itself. GetTemplate returns this stored
  /// instance.
  /// </summary>
  private CryptTemplate template;

  /// <summary>
  /// A null objP throws a NullReferenceException at Clone. If Clone returns something other than a
  /// CryptTemplate, the cast throws an InvalidCastException. In both cases the exception comes
  /// after objectId has already been assigned.
  /// </summary>
  public TemplateSnapshot(CryptTemplate objP, uint nIndex) : base()
  {
    this.objectId = nIndex;
    this.template = (CryptTemplate) objP.Clone();
    // Runs after the field assignment and passes the stored field, so the base class receives the
    // same value that GetObjectId later returns. For example, nIndex 7 produces objectId 7 on both
    // sides.
    this.SetObjectId(this.objectId);
  }

  /// <summary>
  /// Delegates entirely to Describe, so the text this produces is whatever Describe builds.
  /// </summary>
  public override string ToString()
  {
    return this.Describe();
  }

  public uint GetObjectId()
  {
    return this.objectId;
  }

  /// <summary>
  /// Returns the stored instance directly, not a fresh clone. Changes a caller makes to it are seen
  /// by every later caller of GetTemplate on this snapshot.
  /// </summary>
  public CryptTemplate GetTemplate()
  {
    return this.template;
  }
}
