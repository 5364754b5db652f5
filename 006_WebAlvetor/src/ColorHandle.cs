/*
 * Wraps the address of a native color object and forwards every read and write to exported
 * functions in one of two native libraries, a 32-bit one and a 64-bit one, chosen on each call by
 * Product.Uses32Bit. The nested NativeMethods class declares each export twice, once per library,
 * and each wrapper method calls one of the pair, so the other library is never loaded while its
 * functions go uncalled. The private constructor registers the address with NativeHandleHolder,
 * and Release both deletes the native object and drops that registration, so a handle lives from
 * construction to a single Release or Commit. Equality and hashing on the struct compare the
 * address itself, while IsEqualTo, CompareTo and ComputeHash ask the native side about the color's
 * values.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

[StructLayout(LayoutKind.Auto)]
[System.Security.SecuritySafeCritical]
internal partial struct ColorHandle : IStateCommittable, IValidatable {

	/// <summary>
	/// Holds the raw imports. SuppressUnmanagedCodeSecurity makes the runtime skip the permission
	/// stack walk on each call into these functions. The class is private, so only the struct's own
	/// wrappers reach these calls.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods {

		/// <summary>
		/// Each export appears as a pair with the same EntryPoint: the plain name binds to the
		/// 32-bit library and the name ending in 64 binds to the 64-bit one. P/Invoke resolves a
		/// library on first call, so the library that is never called never has to be present.
		/// SetLastError makes the runtime save the native last-error code after each call, where
		/// Marshal.GetLastWin32Error can read it. Cdecl means the caller cleans the stack after
		/// each call.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_New", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static IntPtr NColor_New(IntPtr parent, IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_New", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static IntPtr NColor_New64(IntPtr parent, IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_Delete", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_Delete(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_Delete", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_Delete64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_Compare", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_Compare(IntPtr handle, IntPtr other, int mode);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_Compare", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_Compare64(IntPtr handle, IntPtr other, int mode);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_GetValueHash", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_GetValueHash(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_GetValueHash", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_GetValueHash64(IntPtr handle);

		/// <summary>
		/// BStr return marshaling copies the native BSTR into a managed string and then frees the
		/// BSTR, so the native side must hand back a BSTR allocation that the caller owns.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_String", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern static string NColor_get_String(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_String", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern static string NColor_get_String64(IntPtr handle);

		/// <summary>
		/// The managed string is passed as a null-terminated UTF-16 buffer that is valid only for
		/// the length of the call; a null string arrives as a null pointer.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_String", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_String(IntPtr handle, [MarshalAs(UnmanagedType.LPWStr)]string value);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_String", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_String64(IntPtr handle, [MarshalAs(UnmanagedType.LPWStr)]string value);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Red", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Red(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Red", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Red64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Red", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Red(IntPtr handle, int value);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Red", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Red64(IntPtr handle, int value);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Green", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Green(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Green", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Green64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Green", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Green(IntPtr handle, int value);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Green", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Green64(IntPtr handle, int value);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Blue", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Blue(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Blue", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Blue64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Blue", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Blue(IntPtr handle, int value);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Blue", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Blue64(IntPtr handle, int value);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Gray", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Gray(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Gray", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Gray64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Gray", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Gray(IntPtr handle, int value);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Gray", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Gray64(IntPtr handle, int value);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Cyan", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Cyan(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Cyan", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Cyan64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Cyan", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Cyan(IntPtr handle, int value);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Cyan", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Cyan64(IntPtr handle, int value);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Magenta", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Magenta(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Magenta", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Magenta64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Magenta", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Magenta(IntPtr handle, int value);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Magenta", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Magenta64(IntPtr handle, int value);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Yellow", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Yellow(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Yellow", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Yellow64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Yellow", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Yellow(IntPtr handle, int value);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Yellow", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Yellow64(IntPtr handle, int value);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Black", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Black(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Black", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Black64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Black", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Black(IntPtr handle, int value);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Black", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Black64(IntPtr handle, int value);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Alpha", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Alpha(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Alpha", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_Alpha64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Alpha", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Alpha(IntPtr handle, int value);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Alpha", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Alpha64(IntPtr handle, int value);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_AlphaD", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static double NColor_get_AlphaD(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_AlphaD", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static double NColor_get_AlphaD64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Name", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern static string NColor_get_Name(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Name", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern static string NColor_get_Name64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Name", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Name(IntPtr handle, [MarshalAs(UnmanagedType.LPWStr)]string value);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Name", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Name64(IntPtr handle, [MarshalAs(UnmanagedType.LPWStr)]string value);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_AlphaD", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_AlphaD(IntPtr handle, double value);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_AlphaD", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_AlphaD64(IntPtr handle, double value);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_ComponentCount", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_ComponentCount(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_ComponentCount", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_ComponentCount64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_ComponentCount", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_ComponentCount(IntPtr handle, int value);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_ComponentCount", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_ComponentCount64(IntPtr handle, int value);

		/// <summary>
		/// Components are doubles addressed by an int index; no range check on that index happens
		/// on the managed side.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_Component", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static double NColor_get_Component(IntPtr handle, int index);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_Component", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static double NColor_get_Component64(IntPtr handle, int index);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_Component", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Component(IntPtr handle, int index, double value);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_Component", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_Component64(IntPtr handle, int index, double value);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_get_ColorSpace", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_ColorSpace(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_get_ColorSpace", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static int NColor_get_ColorSpace64(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_put_ColorSpace", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_ColorSpace(IntPtr handle, int value);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_put_ColorSpace", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_put_ColorSpace64(IntPtr handle, int value);

		/// <summary>
		/// Parameter order is destination first and source second, matching CopyFrom below.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NColor_CopyColor", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_CopyColor(IntPtr destination, IntPtr other);

		[DllImport("ImageGlue9-64.dll", EntryPoint="NColor_CopyColor", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
		public extern static void NColor_CopyColor64(IntPtr destination, IntPtr other);

	}
	/// <summary>
	/// The native object's address. Zero means no object is wrapped, so default(ColorHandle) starts
	/// out null. Because this is a struct, every copy carries the same address and all copies point
	/// at one native object.
	/// </summary>
	private IntPtr handle;
	/// <summary>
	/// Wraps an address and registers it with NativeHandleHolder; Release later drops that
	/// registration, so the two calls are paired.
	/// </summary>
	private ColorHandle(IntPtr handle) {
		this.handle = handle;
		NativeHandleHolder.AddReference(this.handle);
	}
	/// <summary>
	/// Wraps an address without registering it with NativeHandleHolder. The bool argument is never
	/// read; only its presence selects this overload over the private one.
	/// </summary>
	internal ColorHandle(bool noReference, IntPtr handle) {
		this.handle = handle;
	}
	/// <summary>
	/// True when no native object is wrapped, as for default(ColorHandle). The wrappers below do
	/// not test this and pass a zero address straight to the native functions.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public bool IsNull() {
		return this.handle == IntPtr.Zero;
	}
	/// <summary>
	/// Reports satisfied exactly when the handle is null, taking its answer from IsNull.
	/// </summary>
	bool IValidatable.IsSatisfied() {
		return this.IsNull();
	}
	/// <summary>
	/// Returns text for the pointer value through Utilities.FormatPointer, not the color's own text
	/// form, which SetText writes on the native side.
	/// </summary>
	public string GetText() {
		return Utilities.FormatPointer(this.handle);
	}
	/// <summary>
	/// Exposes the raw address to other internal code; the struct keeps no count of such uses, and
	/// the address stays the same after Release.
	/// </summary>
	internal IntPtr GetHandle() {
		return this.handle;
	}
	/// <summary>
	/// Identity equality: two values are equal only when they wrap the same address, even when two
	/// different native objects hold the same color. A boxed value of any other type, or null,
	/// gives false.
	/// </summary>
	public override bool Equals(object obj) {
		return obj is ColorHandle && this == (ColorHandle)obj;
	}
	/// <summary>
	/// Hashes the address, so values that are equal under == share a hash; the value-based hash is
	/// ComputeHash.
	/// </summary>
	public override int GetHashCode() {
		return this.handle.GetHashCode();
	}
	/// <summary>
	/// Compares addresses only; two null handles are equal to each other.
	/// </summary>
	public static bool operator==(ColorHandle left, ColorHandle right) {
		return left.handle == right.handle;
	}
	public static bool operator!=(ColorHandle left, ColorHandle right) {
		return !(left.handle == right.handle);
	}
	/// <summary>
	/// Deletes the native object first, then removes the NativeHandleHolder registration. Each
	/// native object must be released once: since the struct is copied by value, other copies still
	/// hold the address afterwards and must not be used or released again.
	/// </summary>
	public void Release() {
		// The same flag picks the library in every wrapper, so a handle is deleted through the
		// same library that served its other calls as long as the flag does not change.
		if (Product.Uses32Bit) {
			NativeMethods.NColor_Delete(this.handle);
		} else {
			NativeMethods.NColor_Delete64(this.handle);
		}
		NativeHandleHolder.ReleaseReference(this.handle);
	}
	/// <summary>
	/// Commit is a second path into Release, so a handle must go through only one of the two, and
	/// only once.
	/// </summary>
	void IStateCommittable.Commit() {
		this.Release();
	}
	/// <summary>
	/// Asks the native side to compare values in mode 1 and treats any nonzero result as equal: a
	/// result of 1 gives true, 0 gives false, and a result such as -1 would also give true.
	/// </summary>
	public bool IsEqualTo(ColorHandle other) {
		int num = Product.Uses32Bit ? NativeMethods.NColor_Compare(this.handle, other.handle, 1) : NativeMethods.NColor_Compare64(this.handle, other.handle, 1);
		return num != 0;
	}
	/// <summary>
	/// Compares in mode 0 and returns the native result unchanged; the managed side gives it no
	/// further meaning.
	/// </summary>
	public int CompareTo(ColorHandle other) {
		return Product.Uses32Bit ? NativeMethods.NColor_Compare(this.handle, other.handle, 0) : NativeMethods.NColor_Compare64(this.handle, other.handle, 0);
	}
	/// <summary>
	/// Gets a hash of the color's values from the native side, unlike GetHashCode, which hashes
	/// only the address.
	/// </summary>
	public int ComputeHash() {
		return Product.Uses32Bit ? NativeMethods.NColor_GetValueHash(this.handle) : NativeMethods.NColor_GetValueHash64(this.handle);
	}
	/// <summary>
	/// Writes the color's text form on the native side. ErrorThrower.Default runs before the call,
	/// as it does in the name, channel, component-count and color-space setters.
	/// </summary>
	public void SetText(string text) {
		ErrorThrower.Default();
		if (Product.Uses32Bit) {
			NativeMethods.NColor_put_String(this.handle, text);
		} else {
			NativeMethods.NColor_put_String64(this.handle, text);
		}
	}
	/// <summary>
	/// Sets one channel. The int goes through with no range check here, so only the native side
	/// decides which values it accepts.
	/// </summary>
	public void SetRed(int value) {
		ErrorThrower.Default();
		if (Product.Uses32Bit) {
			NativeMethods.NColor_put_Red(this.handle, value);
		} else {
			NativeMethods.NColor_put_Red64(this.handle, value);
		}
	}
	public void SetGreen(int value) {
		ErrorThrower.Default();
		if (Product.Uses32Bit) {
			NativeMethods.NColor_put_Green(this.handle, value);
		} else {
			NativeMethods.NColor_put_Green64(this.handle, value);
		}
	}
	public void SetBlue(int value) {
		ErrorThrower.Default();
		if (Product.Uses32Bit) {
			NativeMethods.NColor_put_Blue(this.handle, value);
		} else {
			NativeMethods.NColor_put_Blue64(this.handle, value);
		}
	}
	/// <summary>
	/// Gray follows the same steps as the color channels: ErrorThrower.Default, then one native
	/// call chosen by Product.Uses32Bit.
	/// </summary>
	public void SetGray(int value) {
		ErrorThrower.Default();
		if (Product.Uses32Bit) {
			NativeMethods.NColor_put_Gray(this.handle, value);
		} else {
			NativeMethods.NColor_put_Gray64(this.handle, value);
		}
	}
	/// <summary>
	/// The four process-color setters from here to SetBlack repeat that pattern, each writing one
	/// channel of the native object.
	/// </summary>
	public void SetCyan(int value) {
		ErrorThrower.Default();
		if (Product.Uses32Bit) {
			NativeMethods.NColor_put_Cyan(this.handle, value);
		} else {
			NativeMethods.NColor_put_Cyan64(this.handle, value);
		}
	}
	public void SetMagenta(int value) {
		ErrorThrower.Default();
		if (Product.Uses32Bit) {
			NativeMethods.NColor_put_Magenta(this.handle, value);
		} else {
			NativeMethods.NColor_put_Magenta64(this.handle, value);
		}
	}
	public void SetYellow(int value) {
		ErrorThrower.Default();
		if (Product.Uses32Bit) {
			NativeMethods.NColor_put_Yellow(this.handle, value);
		} else {
			NativeMethods.NColor_put_Yellow64(this.handle, value);
		}
	}
	public void SetBlack(int value) {
		ErrorThrower.Default();
		if (Product.Uses32Bit) {
			NativeMethods.NColor_put_Black(this.handle, value);
		} else {
			NativeMethods.NColor_put_Black64(this.handle, value);
		}
	}
	/// <summary>
	/// Reads the integer alpha; GetAlphaExact reads the double alpha through a separate export.
	/// </summary>
	public int GetAlpha() {
		return Product.Uses32Bit ? NativeMethods.NColor_get_Alpha(this.handle) : NativeMethods.NColor_get_Alpha64(this.handle);
	}
	/// <summary>
	/// Unlike the channel setters, this one makes no ErrorThrower.Default call before the native
	/// call; SetAlphaExact and SetComponent also skip that call.
	/// </summary>
	public void SetAlpha(int value) {
		if (Product.Uses32Bit) {
			NativeMethods.NColor_put_Alpha(this.handle, value);
		} else {
			NativeMethods.NColor_put_Alpha64(this.handle, value);
		}
	}
	/// <summary>
	/// Returns the double alpha straight from the native call, with no conversion on the managed
	/// side.
	/// </summary>
	public double GetAlphaExact() {
		return Product.Uses32Bit ? NativeMethods.NColor_get_AlphaD(this.handle) : NativeMethods.NColor_get_AlphaD64(this.handle);
	}
	/// <summary>
	/// Passes the double through unchanged; any clamping or rounding happens only on the native
	/// side.
	/// </summary>
	public void SetAlphaExact(double value) {
		if (Product.Uses32Bit) {
			NativeMethods.NColor_put_AlphaD(this.handle, value);
		} else {
			NativeMethods.NColor_put_AlphaD64(this.handle, value);
		}
	}
	/// <summary>
	/// Writes the name as a UTF-16 string; a null name reaches the native side as a null pointer.
	/// </summary>
	public void SetName(string name) {
		ErrorThrower.Default();
		if (Product.Uses32Bit) {
			NativeMethods.NColor_put_Name(this.handle, name);
		} else {
			NativeMethods.NColor_put_Name64(this.handle, name);
		}
	}
	/// <summary>
	/// Number of components the native object reports; GetComponent and SetComponent take indexes
	/// that the managed code does not check against this count.
	/// </summary>
	public int GetComponentCount() {
		return Product.Uses32Bit ? NativeMethods.NColor_get_ComponentCount(this.handle) : NativeMethods.NColor_get_ComponentCount64(this.handle);
	}
	/// <summary>
	/// Changes the component count on the native side. The struct caches nothing, so later
	/// GetComponentCount calls read the new value directly.
	/// </summary>
	public void SetComponentCount(int value) {
		ErrorThrower.Default();
		if (Product.Uses32Bit) {
			NativeMethods.NColor_put_ComponentCount(this.handle, value);
		} else {
			NativeMethods.NColor_put_ComponentCount64(this.handle, value);
		}
	}
	/// <summary>
	/// Reads the component at the given index as a double, passing the index through unchecked.
	/// </summary>
	public double GetComponent(int index) {
		return Product.Uses32Bit ? NativeMethods.NColor_get_Component(this.handle, index) : NativeMethods.NColor_get_Component64(this.handle, index);
	}
	/// <summary>
	/// Writes one component by index; the index and the value both reach the native side as given.
	/// </summary>
	public void SetComponent(int index, double value) {
		if (Product.Uses32Bit) {
			NativeMethods.NColor_put_Component(this.handle, index, value);
		} else {
			NativeMethods.NColor_put_Component64(this.handle, index, value);
		}
	}
	/// <summary>
	/// The color space comes back as a plain int; no enum mapping happens here.
	/// </summary>
	public int GetColorSpace() {
		return Product.Uses32Bit ? NativeMethods.NColor_get_ColorSpace(this.handle) : NativeMethods.NColor_get_ColorSpace64(this.handle);
	}
	/// <summary>
	/// Sets the color space as a raw int after ErrorThrower.Default runs, in the same order as the
	/// other checked setters.
	/// </summary>
	public void SetColorSpace(int value) {
		ErrorThrower.Default();
		if (Product.Uses32Bit) {
			NativeMethods.NColor_put_ColorSpace(this.handle, value);
		} else {
			NativeMethods.NColor_put_ColorSpace64(this.handle, value);
		}
	}
	/// <summary>
	/// Copies the second argument's color into the first argument's native object; swapping the
	/// arguments would overwrite the source instead. Neither handle's address nor registration
	/// changes, so both still need their own Release.
	/// </summary>
	public static void CopyFrom(ColorHandle destination, ColorHandle source) {
		if (Product.Uses32Bit) {
			NativeMethods.NColor_CopyColor(destination.handle, source.handle);
		} else {
			NativeMethods.NColor_CopyColor64(destination.handle, source.handle);
		}
	}
}
