/*
 * Wraps the address of a native color object and forwards each operation to one of two native
 * libraries, choosing the 32-bit or 64-bit export on every call through Product.Uses32Bit. The
 * struct holds nothing but that address, so every copy refers to the same native object. Equality
 * and GetHashCode work on the address alone, while IsEqualTo, Compare and GetValueHash ask the
 * native side about the color's contents. Most setters call ProductGuard.EnforceAllLicenseBits
 * before writing, but SetAlpha, SetAlphaD, SetComponent and CopyFrom do not, and no getter does.
 * Advance deletes the native object and removes its address from AtomHandles, and no copy of the
 * handle may be used after that.
 */
#pragma warning disable 1591
using System;
using System.Runtime.InteropServices;
using System.Security;

using WebAlvetor.IG.Internal;

/// <summary>
/// Auto layout lets the runtime arrange the fields as it likes, so the struct itself is never
/// marshaled; only the IntPtr it carries crosses into native code, as every call below shows.
/// </summary>
[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal struct ColorHandle : IAtomBase, IAtomHandle
{
	#region Internal Details

	/// <summary>
	/// This is the only state, so default(ColorHandle) holds IntPtr.Zero, and two handles are ==
	/// exactly when they hold the same address.
	/// </summary>
	private IntPtr ptr;

	#region Constructors and dispose
	/// <summary>
	/// This constructor records the address in AtomHandles at creation, which matches the
	/// AtomHandles.Unregister call that Advance makes after deleting the native object.
	/// </summary>
	private ColorHandle(IntPtr pThis)
	{
		ptr = pThis;
		// Registration happens after the field is set, so the registry receives the same address
		// that Advance later passes to Unregister.
		AtomHandles.Register(ptr);
	}

	/// <summary>
	/// The boolean gives this overload a signature that differs from the private one. The body only
	/// stores the address and does not call AtomHandles.Register.
	/// </summary>
	internal ColorHandle(bool isNewObject, IntPtr pThis)
	{
		ptr = pThis;
	}

	#endregion
	#region EqualitySupport

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsValid()
	{
		return ptr == IntPtr.Zero;
	}

	public string GetName()
	{
		return AtomText.SafeBSTRToString(ptr);
	}

	/// <summary>
	/// Returns the raw address for other internal code. It stays usable only until Advance has been
	/// called on this handle or on any copy of it, because all copies share one native object.
	/// </summary>
	internal IntPtr GetHandle()
	{
		return ptr;
	}

	/// <summary>
	/// A null or a non-ColorHandle argument gives false; otherwise this defers to ==, so it tests
	/// identity of the native object, not equality of the color values.
	/// </summary>
	public override bool Equals(Object obj)
	{
		return (obj is ColorHandle && this == (ColorHandle)obj);
	}
	
	/// <summary>
	/// Hashes the address so the result agrees with ==. Two distinct native objects holding the
	/// same color may hash differently here, whereas GetValueHash is computed from the contents.
	/// </summary>
	public override int GetHashCode()
	{
		return ptr.GetHashCode();
	}

	/// <summary>
	/// Identity test on the native object. For a comparison of color values use IsEqualTo or
	/// Compare, which go through the native library.
	/// </summary>
	public static bool operator ==(ColorHandle a, ColorHandle b)
	{
		return a.ptr == b.ptr;
	}

	/// <summary>
	/// Mirror of == on the same address, so exactly one of the two operators is true for any pair.
	/// </summary>
	public static bool operator !=(ColorHandle a, ColorHandle b)
	{
		return a.ptr != b.ptr;
	}

	#endregion
	/// <summary>
	/// Deletes the native object, then removes its address from AtomHandles. Since the struct is
	/// copied by value, any other copy still holds the old address, so no call on any copy may
	/// follow this one.
	/// </summary>
	public void Advance()
	{
		// Product.Uses32Bit picks the DLL for this call. P/Invoke loads a library only on the
		// first call into it, so a process needs only the DLL that matches its bitness.
		if (Product.Uses32Bit)
			NativeMethods.NColorDelete32(ptr);
		else
			NativeMethods.NColorDelete64(ptr);
		// Unregistering after the delete means the address stays in the registry until the native
		// object has actually been freed.
		AtomHandles.Unregister(ptr);
	}

	/// <summary>
	/// Calls the native compare with its last argument set to 1. Only a zero result maps to false,
	/// so any nonzero value, for example 1 or -1, reads as equal.
	/// </summary>
	public bool IsEqualTo(ColorHandle Color)
	{
		return 0 != (Product.Uses32Bit ?
NativeMethods.NColorCompare32( ptr, Color.ptr, 1)
:
NativeMethods.NColorCompare64( ptr, Color.ptr, 1));
	}

	/// <summary>
	/// Calls the same native compare with its last argument set to 0 and returns the int unchanged,
	/// so its sign and range are whatever the native library defines.
	/// </summary>
	public int Compare(ColorHandle Color)
	{
		return Product.Uses32Bit ?
NativeMethods.NColorCompare32( ptr, Color.ptr, 0)
:
NativeMethods.NColorCompare64( ptr, Color.ptr, 0);
	}

	/// <summary>
	/// The hash is computed natively from the color's contents, unlike GetHashCode, which hashes
	/// the address to stay consistent with ==.
	/// </summary>
	public int GetValueHash()
	{
		return Product.Uses32Bit ?
NativeMethods.NColorGetValueHash32(ptr)
:
NativeMethods.NColorGetValueHash64(ptr);
	}

	/// <summary>
	/// The native side receives the string as a UTF-16 LPWStr that is valid only for the duration
	/// of the call. A null string is passed as a null pointer.
	/// </summary>
	public void SetString(string retVal)
	{
		// If this check throws, the native write below is never reached and the object keeps its
		// previous value.
		ProductGuard.EnforceAllLicenseBits();
		if (Product.Uses32Bit)
			NativeMethods.NColorPutString32(ptr, retVal);
		else
			NativeMethods.NColorPutString64(ptr, retVal);
	}

	/// <summary>
	/// The int goes to the native library without any range check in managed code, so any clamping
	/// or rejection of values such as -1 or 300 is up to the library.
	/// </summary>
	public void SetRed(int retVal)
	{
		// Same license check that runs ahead of each of the integer channel setters in this
		// struct.
		ProductGuard.EnforceAllLicenseBits();
		if (Product.Uses32Bit)
			NativeMethods.NColorPutRed32(ptr, retVal);
		else
			NativeMethods.NColorPutRed64(ptr, retVal);
	}

	/// <summary>
	/// Same pattern as SetRed: license check first, then an unchecked int handed to the export for
	/// the current bitness.
	/// </summary>
	public void SetGreen(int retVal)
	{
		ProductGuard.EnforceAllLicenseBits();
		if (Product.Uses32Bit)
			NativeMethods.NColorPutGreen32(ptr, retVal);
		else
			NativeMethods.NColorPutGreen64(ptr, retVal);
	}

	/// <summary>
	/// Same pattern as SetRed and SetGreen, writing the blue value.
	/// </summary>
	public void SetBlue(int retVal)
	{
		ProductGuard.EnforceAllLicenseBits();
		if (Product.Uses32Bit)
			NativeMethods.NColorPutBlue32(ptr, retVal);
		else
			NativeMethods.NColorPutBlue64(ptr, retVal);
	}

	/// <summary>
	/// Writes a single gray value through the same license-checked path as the RGB setters.
	/// </summary>
	public void SetGray(int retVal)
	{
		ProductGuard.EnforceAllLicenseBits();
		if (Product.Uses32Bit)
			NativeMethods.NColorPutGray32(ptr, retVal);
		else
			NativeMethods.NColorPutGray64(ptr, retVal);
	}

	/// <summary>
	/// This and the next three setters write the cyan, magenta, yellow and black values, each
	/// preceded by the license check.
	/// </summary>
	public void SetCyan(int retVal)
	{
		ProductGuard.EnforceAllLicenseBits();
		if (Product.Uses32Bit)
			NativeMethods.NColorPutCyan32(ptr, retVal);
		else
			NativeMethods.NColorPutCyan64(ptr, retVal);
	}

	public void SetMagenta(int retVal)
	{
		ProductGuard.EnforceAllLicenseBits();
		if (Product.Uses32Bit)
			NativeMethods.NColorPutMagenta32(ptr, retVal);
		else
			NativeMethods.NColorPutMagenta64(ptr, retVal);
	}

	/// <summary>
	/// Same license-checked write, here for yellow.
	/// </summary>
	public void SetYellow(int retVal)
	{
		ProductGuard.EnforceAllLicenseBits();
		if (Product.Uses32Bit)
			NativeMethods.NColorPutYellow32(ptr, retVal);
		else
			NativeMethods.NColorPutYellow64(ptr, retVal);
	}

	/// <summary>
	/// Same license-checked write, here for black.
	/// </summary>
	public void SetBlack(int retVal)
	{
		ProductGuard.EnforceAllLicenseBits();
		if (Product.Uses32Bit)
			NativeMethods.NColorPutBlack32(ptr, retVal);
		else
			NativeMethods.NColorPutBlack64(ptr, retVal);
	}

	/// <summary>
	/// Read from the native object on every call; nothing is cached in the struct, so the value
	/// reflects any write made through another copy.
	/// </summary>
	public int GetAlpha()
	{
		return Product.Uses32Bit ?
NativeMethods.NColorGetAlpha32(ptr)
:
NativeMethods.NColorGetAlpha64(ptr);
	}

	/// <summary>
	/// Unlike the channel setters above, this write is not preceded by
	/// ProductGuard.EnforceAllLicenseBits.
	/// </summary>
	public void SetAlpha(int retVal)
	{
		if (Product.Uses32Bit)
			NativeMethods.NColorPutAlpha32(ptr, retVal);
		else
			NativeMethods.NColorPutAlpha64(ptr, retVal);
	}

	/// <summary>
	/// Floating-point counterpart returned straight from the native export, with no conversion in
	/// managed code.
	/// </summary>
	public double GetAlphaD()
	{
		return Product.Uses32Bit ?
NativeMethods.NColorGetAlphaD32(ptr)
:
NativeMethods.NColorGetAlphaD64(ptr);
	}

	/// <summary>
	/// Also writes without a license check, passing the double through unchanged.
	/// </summary>
	public void SetAlphaD(double retVal)
	{
		if (Product.Uses32Bit)
			NativeMethods.NColorPutAlphaD32(ptr, retVal);
		else
			NativeMethods.NColorPutAlphaD64(ptr, retVal);
	}

	/// <summary>
	/// License check first, then the name is passed as a UTF-16 LPWStr that is valid only for the
	/// call, just as in SetString.
	/// </summary>
	public void SetName(string retVal)
	{
		ProductGuard.EnforceAllLicenseBits();
		if (Product.Uses32Bit)
			NativeMethods.NColorPutName32(ptr, retVal);
		else
			NativeMethods.NColorPutName64(ptr, retVal);
	}

	/// <summary>
	/// The count reported by the native object, read fresh on every call.
	/// </summary>
	public int GetComponentCount()
	{
		return Product.Uses32Bit ?
NativeMethods.NColorGetComponentCount32(ptr)
:
NativeMethods.NColorGetComponentCount64(ptr);
	}

	/// <summary>
	/// License-checked, like the other integer setters. The value is passed through with no check
	/// that it is positive.
	/// </summary>
	public void SetComponentCount(int retVal)
	{
		ProductGuard.EnforceAllLicenseBits();
		if (Product.Uses32Bit)
			NativeMethods.NColorPutComponentCount32(ptr, retVal);
		else
			NativeMethods.NColorPutComponentCount64(ptr, retVal);
	}

	/// <summary>
	/// The channel index is passed through without a bounds check in managed code, so any
	/// out-of-range handling is left to the native library.
	/// </summary>
	public double GetComponent(int channel)
	{
		return Product.Uses32Bit ?
NativeMethods.NColorGetComponent32(ptr, channel)
:
NativeMethods.NColorGetComponent64(ptr, channel);
	}

	/// <summary>
	/// The channel comes before the value, matching the native signature. Like SetAlpha, no license
	/// check runs before this write.
	/// </summary>
	public void SetComponent(int channel, double retVal)
	{
		if (Product.Uses32Bit)
			NativeMethods.NColorPutComponent32(ptr, channel, retVal);
		else
			NativeMethods.NColorPutComponent64(ptr, channel, retVal);
	}

	/// <summary>
	/// Returns the native color-space code as a plain int, with no mapping in managed code.
	/// </summary>
	public int GetColorSpace()
	{
		return Product.Uses32Bit ?
NativeMethods.NColorGetColorSpace32(ptr)
:
NativeMethods.NColorGetColorSpace64(ptr);
	}

	/// <summary>
	/// License-checked write of the int code, with no validation of the value on the managed side.
	/// </summary>
	public void SetColorSpace(int retVal)
	{
		ProductGuard.EnforceAllLicenseBits();
		if (Product.Uses32Bit)
			NativeMethods.NColorPutColorSpace32(ptr, retVal);
		else
			NativeMethods.NColorPutColorSpace64(ptr, retVal);
	}

	/// <summary>
	/// Static, with the source first and the destination second: CopyFrom(a, b) writes a's color
	/// into b's native object. Both handles must still be live, that is, Advance must not have been
	/// called on either.
	/// </summary>
	public static void CopyFrom(ColorHandle pThisSrc, ColorHandle pThisDst)
	{
		if (Product.Uses32Bit)
			NativeMethods.NColorCopyColor32(pThisSrc.ptr, pThisDst.ptr);
		else
			NativeMethods.NColorCopyColor64(pThisSrc.ptr, pThisDst.ptr);
	}

	/// <summary>
	/// Each export is bound twice under the same entry point, once per DLL bitness, with identical
	/// signatures. SuppressUnmanagedCodeSecurity skips the unmanaged-code permission stack walk on
	/// runtimes that enforce code access security. ExactSpelling stops the runtime from searching
	/// for A or W suffixed names. SetLastError lets Marshal.GetLastWin32Error read the native error
	/// code after a call.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		// Imported instance method Color.Constructor 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_New", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern IntPtr NColorNew32(IntPtr ptrBorrowContext, IntPtr pDefault);

		/// <summary>
		/// Both variants take two pointers and return the address of a new native object.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_New", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern IntPtr NColorNew64(IntPtr ptrBorrowContext, IntPtr pDefault);

		// Imported instance method Color.Destructor 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_Delete", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorDelete32(IntPtr pThis);

		/// <summary>
		/// Called only from Advance in this struct; after it returns, the address must not be
		/// passed to any other import.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_Delete", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorDelete64(IntPtr pThis);

		// Imported instance method Color.Compare 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_Compare", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorCompare32(IntPtr pThis, IntPtr pColor, int areCloseEnough);

		/// <summary>
		/// The third int is the flag that IsEqualTo sets to 1 and Compare sets to 0.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_Compare", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorCompare64(IntPtr pThis, IntPtr pColor, int areCloseEnough);

		// Imported instance method Color.GetValueHash 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_GetValueHash", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetValueHash32(IntPtr pThis);

		/// <summary>
		/// Returns an int computed from the color's contents.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_GetValueHash", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetValueHash64(IntPtr pThis);

		// Imported instance method Color.get_String 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_String", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		[return:MarshalAs(UnmanagedType.BStr)]
		public static extern string NColorGetString32(IntPtr pThis);

		/// <summary>
		/// The return is marshaled as a BSTR: the marshaler builds a managed string and frees the
		/// native BSTR itself, so callers receive an ordinary string.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_String", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		[return:MarshalAs(UnmanagedType.BStr)]
		public static extern string NColorGetString64(IntPtr pThis);

		// Imported instance method Color.put_String 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_String", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutString32(IntPtr pThis, [MarshalAs(UnmanagedType.LPWStr)]string newVal);

		/// <summary>
		/// The string parameter is marshaled as LPWStr, so the native side sees a null-terminated
		/// UTF-16 buffer.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_String", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutString64(IntPtr pThis, [MarshalAs(UnmanagedType.LPWStr)]string newVal);

		// Imported instance method Color.get_Red 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Red", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetRed32(IntPtr pThis);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Red", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetRed64(IntPtr pThis);

		// Imported instance method Color.put_Red 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Red", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutRed32(IntPtr pThis, int newVal);

		/// <summary>
		/// The integer channel imports pass the object's address and the new value with cdecl, so
		/// the caller cleans the stack.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Red", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutRed64(IntPtr pThis, int newVal);

		// Imported instance method Color.get_Green 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Green", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetGreen32(IntPtr pThis);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Green", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetGreen64(IntPtr pThis);

		// Imported instance method Color.put_Green 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Green", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutGreen32(IntPtr pThis, int newVal);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Green", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutGreen64(IntPtr pThis, int newVal);

		// Imported instance method Color.get_Blue 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Blue", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetBlue32(IntPtr pThis);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Blue", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetBlue64(IntPtr pThis);

		// Imported instance method Color.put_Blue 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Blue", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutBlue32(IntPtr pThis, int newVal);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Blue", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutBlue64(IntPtr pThis, int newVal);

		// Imported instance method Color.get_Gray 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Gray", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetGray32(IntPtr pThis);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Gray", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetGray64(IntPtr pThis);

		// Imported instance method Color.put_Gray 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Gray", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutGray32(IntPtr pThis, int newVal);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Gray", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutGray64(IntPtr pThis, int newVal);

		// Imported instance method Color.get_Cyan 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Cyan", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetCyan32(IntPtr pThis);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Cyan", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetCyan64(IntPtr pThis);

		// Imported instance method Color.put_Cyan 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Cyan", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutCyan32(IntPtr pThis, int newVal);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Cyan", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutCyan64(IntPtr pThis, int newVal);

		// Imported instance method Color.get_Magenta 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Magenta", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetMagenta32(IntPtr pThis);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Magenta", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetMagenta64(IntPtr pThis);

		// Imported instance method Color.put_Magenta 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Magenta", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutMagenta32(IntPtr pThis, int newVal);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Magenta", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutMagenta64(IntPtr pThis, int newVal);

		// Imported instance method Color.get_Yellow 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Yellow", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetYellow32(IntPtr pThis);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Yellow", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetYellow64(IntPtr pThis);

		// Imported instance method Color.put_Yellow 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Yellow", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutYellow32(IntPtr pThis, int newVal);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Yellow", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutYellow64(IntPtr pThis, int newVal);

		// Imported instance method Color.get_Black 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Black", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetBlack32(IntPtr pThis);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Black", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetBlack64(IntPtr pThis);

		// Imported instance method Color.put_Black 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Black", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutBlack32(IntPtr pThis, int newVal);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Black", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutBlack64(IntPtr pThis, int newVal);

		// Imported instance method Color.get_Alpha 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Alpha", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetAlpha32(IntPtr pThis);

		/// <summary>
		/// The integer alpha and the double AlphaD below are separate exports with their own entry
		/// points.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Alpha", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetAlpha64(IntPtr pThis);

		// Imported instance method Color.put_Alpha 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Alpha", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutAlpha32(IntPtr pThis, int newVal);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Alpha", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutAlpha64(IntPtr pThis, int newVal);

		// Imported instance method Color.get_AlphaD 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_AlphaD", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern double NColorGetAlphaD32(IntPtr pThis);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_AlphaD", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern double NColorGetAlphaD64(IntPtr pThis);

		// Imported instance method Color.get_Name 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Name", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		[return:MarshalAs(UnmanagedType.BStr)]
		public static extern string NColorGetName32(IntPtr pThis);

		/// <summary>
		/// Marshaled as a BSTR in the same way as NColor_get_String.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Name", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		[return:MarshalAs(UnmanagedType.BStr)]
		public static extern string NColorGetName64(IntPtr pThis);

		// Imported instance method Color.put_Name 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Name", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutName32(IntPtr pThis, [MarshalAs(UnmanagedType.LPWStr)]string newVal);

		/// <summary>
		/// Marshaled as LPWStr in the same way as NColor_put_String.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Name", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutName64(IntPtr pThis, [MarshalAs(UnmanagedType.LPWStr)]string newVal);

		// Imported instance method Color.put_AlphaD 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_AlphaD", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutAlphaD32(IntPtr pThis, double newVal);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_AlphaD", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutAlphaD64(IntPtr pThis, double newVal);

		// Imported instance method Color.get_ComponentCount 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_ComponentCount", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetComponentCount32(IntPtr pThis);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_ComponentCount", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetComponentCount64(IntPtr pThis);

		// Imported instance method Color.put_ComponentCount 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_ComponentCount", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutComponentCount32(IntPtr pThis, int newVal);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_ComponentCount", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutComponentCount64(IntPtr pThis, int newVal);

		// Imported instance method Color.get_Component 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Component", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern double NColorGetComponent32(IntPtr pThis, int channel);

		/// <summary>
		/// The channel index is the second argument, after the object's address.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Component", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern double NColorGetComponent64(IntPtr pThis, int channel);

		// Imported instance method Color.put_Component 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Component", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutComponent32(IntPtr pThis, int channel, double newVal);

		/// <summary>
		/// The argument order is address, channel, value, which SetComponent reproduces.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Component", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutComponent64(IntPtr pThis, int channel, double newVal);

		// Imported instance method Color.get_ColorSpace 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_ColorSpace", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetColorSpace32(IntPtr pThis);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_ColorSpace", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern int NColorGetColorSpace64(IntPtr pThis);

		// Imported instance method Color.put_ColorSpace 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_ColorSpace", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutColorSpace32(IntPtr pThis, int newVal);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_ColorSpace", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorPutColorSpace64(IntPtr pThis, int newVal);

		// Imported instance method Color.CopyColor 
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_CopyColor", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorCopyColor32(IntPtr pThisSrc, IntPtr pThisDst);

		/// <summary>
		/// Source address first and destination second, the order in which CopyFrom passes them.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_CopyColor", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, SetLastError=true, ExactSpelling=true)]
		public static extern void NColorCopyColor64(IntPtr pThisSrc, IntPtr pThisDst);
	} // class NativeMethods
	#endregion
}
