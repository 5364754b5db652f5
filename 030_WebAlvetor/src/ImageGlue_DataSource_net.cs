using System;
using WebAlvetor.IG.Internal;


/// <summary>
/// A value-type wrapper around one native transform pointer. Every member passes that pointer to an
/// export of the same name, choosing the -32 or -64 library from Product.Uses32Bit on each call.
/// Copying the struct copies only the pointer, so all copies address the same native object.
/// Equality and hashing use the pointer value, while Matches, Compare and ComputeValueHash ask the
/// native side. Auto layout lets the runtime order the fields, so the struct itself cannot be
/// passed to native code by value; only its IntPtr is.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.MSInternal", "CA903:InternalNamespaceShouldNotContainPublicTypes", Justification = "This is a .Net DataSource wrapper - net types are expected to push most of the code into Internal namespace")]

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[System.Security.SecuritySafeCritical]
struct TransformHandle : IAtomBase, IAtomHandle
{
	/// <summary>
	/// This is the only state. default(TransformHandle) holds IntPtr.Zero. Two handles are ==
	/// exactly when this value is equal.
	/// </summary>
	IntPtr handle;

	/// <summary>
	/// Stores the pointer and then passes it to AtomHandles.vur. Advance later passes the same
	/// pointer to AtomHandles.vus after the native delete.
	/// </summary>
	private TransformHandle (IntPtr data) {
		handle  = data;
		AtomHandles.vur (handle);
	}

	/// <summary>
	/// Stores the pointer only. Unlike the private constructor, it makes no AtomHandles.vur call.
	/// </summary>
	internal TransformHandle (bool globalDummy, IntPtr data) {
		handle  = data;
	}// end internal constructor

	/// <summary>
	/// Returns true only when the stored pointer is IntPtr.Zero, as for default(TransformHandle).
	/// No native call is made, so the result says nothing about whether the native object still
	/// exists.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public bool IsValid ()
	{
		return (handle == IntPtr.Zero);
	}// end .get (Is_Null) := .eq (null) - returns bool

	/// <summary>
	/// Hands the raw pointer to AtomText.sbd and returns its string. No 32-bit or 64-bit branch
	/// happens here.
	/// </summary>
	public string ReadText ()
	{
		return AtomText.sbd (handle);
	}

	/// <summary>
	/// Returns the same pointer the native calls use. After Advance it still returns that value,
	/// because Advance does not change the field.
	/// </summary>
	internal IntPtr GetHandle() {
		return handle;
	}

	/// <summary>
	/// Compares pointers: only a boxed TransformHandle with the same pointer is equal. A null or
	/// other-typed argument fails the is test and gives false.
	/// </summary>
	public  override bool Equals(object thatValue) {
		return thatValue is TransformHandle && this == (TransformHandle)thatValue;
	}

	/// <summary>
	/// Depends only on the pointer, so it agrees with == and Equals as .NET requires.
	/// ComputeValueHash is the separate native hash and is not used here.
	/// </summary>
	public  override int GetHashCode() {
		return handle.GetHashCode();
	}

	/// <summary>
	/// Compares pointers only. Two handles to different native objects are never ==, whatever
	/// Matches reports for them.
	/// </summary>
	public static  bool operator == (TransformHandle thisValue, TransformHandle thatValue) {
		return thisValue.handle == thatValue.handle;
	}

	/// <summary>
	/// The exact negation of == on the same field.
	/// </summary>
	public static  bool operator != (TransformHandle thisValue, TransformHandle thatValue) {
		return thisValue.handle != thatValue.handle;
	}

	/// <summary>
	/// Deletes the native object through the export for the current bitness, then passes the
	/// pointer to AtomHandles.vus. The field keeps its old value afterwards, so this copy and every
	/// other copy of the struct still hold that pointer.
	/// </summary>
	public void Advance ()
	{
		// DllImport loads a library on the first call to one of its imports. The branch not taken
		// therefore never loads the other library.
		if (Product.Uses32Bit) {
			NativeTransform.NTransform_Delete (handle);
		}else {
			NativeTransform.NTransform_Delete_64 (handle);
		}
		AtomHandles.vus (handle);
	}// end .Delete

	/// <summary>
	/// Calls the native compare with 1 as the third argument. Any nonzero result counts as a match,
	/// so two handles with different pointers can still match here.
	/// </summary>
	public bool Matches (TransformHandle other)
	{
		return (Product.Uses32Bit ? NativeTransform.NTransform_Compare (handle, other.handle, 1) : NativeTransform.NTransform_Compare_64 (handle, other.handle, 1)) != 0;
	}// end .ObjectEquals

	/// <summary>
	/// Uses the same export as Matches but with 0 as the third argument, and returns the raw Int32
	/// result unchanged.
	/// </summary>
	public int Compare (TransformHandle other)
	{
		return Product.Uses32Bit ? NativeTransform.NTransform_Compare (handle, other.handle, 0) : NativeTransform.NTransform_Compare_64 (handle, other.handle, 0);
	}// end .Compare

	/// <summary>
	/// Returns the native export's Int32 as it is. GetHashCode does not call this, so hash-based
	/// collections use the pointer instead.
	/// </summary>
	public int ComputeValueHash ()
	{
		return Product.Uses32Bit ? NativeTransform.NTransform_GetValueHash (handle) : NativeTransform.NTransform_GetValueHash_64 (handle);
	}// end .ValueHash

	/// <summary>
	/// ProductGuard.apfl runs before the write. If it throws, the native string is not touched.
	/// Because the import uses CharSet.Unicode, the string goes out as a UTF-16 pointer valid only
	/// for the call.
	/// </summary>
	public void SetString (string value)
	{
		ProductGuard.apfl ();
		if (Product.Uses32Bit) {
			NativeTransform.NTransform_put_String (handle, value);
		}else {
			NativeTransform.NTransform_put_String_64 (handle, value);
		}
	}// end .set (String) := string, etc...

	/// <summary>
	/// The six ref arguments are passed as addresses, and the native code fills them. Callers must
	/// pass variables, and the order of a to f matches SetMatrix.
	/// </summary>
	public void GetMatrix (ref double a, ref double b, ref double c, ref double d, ref double e, ref double f)
	{
		if (Product.Uses32Bit) {
			NativeTransform.NTransform_GetTransform (handle, ref a, ref b, ref c, ref d, ref e, ref f);
		}else {
			NativeTransform.NTransform_GetTransform_64 (handle, ref a, ref b, ref c, ref d, ref e, ref f);
		}
	}// end .GetTransform

	/// <summary>
	/// Takes the six values in the same positional order in which GetMatrix returns them.
	/// </summary>
	public void SetMatrix (double a, double b, double c, double d, double e, double f)
	{
		if (Product.Uses32Bit) {
			NativeTransform.NTransform_SetTransform (handle, a, b, c, d, e, f);
		}else {
			NativeTransform.NTransform_SetTransform_64 (handle, a, b, c, d, e, f);
		}
	}// end .SetTransform

	/// <summary>
	/// A shorthand for the five-argument form with option1 and option2 at 0. It binds to the import
	/// overload whose last parameter is IntPtr and passes IntPtr.Zero, a null pointer, where the
	/// other form passes the address of value.
	/// </summary>
	public double GetElement (int row, int column)
	{
		return Product.Uses32Bit ? NativeTransform.NTransform_GetElement (handle, row, column, 0, 0, IntPtr.Zero) : NativeTransform.NTransform_GetElement_64 (handle, row, column, 0, 0, IntPtr.Zero);
	}// end .GetElement

	/// <summary>
	/// value goes by reference, so the native side receives its address and may write through it.
	/// The returned double and value are separate outputs.
	/// </summary>
	public double GetElement (int row, int column, int option1, int option2, ref double value)
	{
		return Product.Uses32Bit ? NativeTransform.NTransform_GetElement (handle, row, column, option1, option2, ref value) : NativeTransform.NTransform_GetElement_64 (handle, row, column, option1, option2, ref value);
	}// end .GetElement

	/// <summary>
	/// Forwards to the reset export with no ProductGuard.apfl call beforehand.
	/// </summary>
	public void Reset ()
	{
		if (Product.Uses32Bit) {
			NativeTransform.NTransform_Reset (handle);
		}else {
			NativeTransform.NTransform_Reset_64 (handle);
		}
	}// end .Reset

	/// <summary>
	/// In this struct only SetString and Invert call ProductGuard.apfl before doing native work.
	/// </summary>
	public void Invert ()
	{
		ProductGuard.apfl ();
		if (Product.Uses32Bit) {
			NativeTransform.NTransform_Invert (handle);
		}else {
			NativeTransform.NTransform_Invert_64 (handle);
		}
	}// end .Invert

	/// <summary>
	/// Translate and the geometric operations below pass their doubles to the export of the same
	/// name, in parameter order. Nothing checks the values on the managed side, and nothing is
	/// returned.
	/// </summary>
	public void Translate (double x, double y)
	{
		if (Product.Uses32Bit) {
			NativeTransform.NTransform_Translate (handle, x, y);
		}else {
			NativeTransform.NTransform_Translate_64 (handle, x, y);
		}
	}// end .Translate

	/// <summary>
	/// The angle goes first, followed by x and y in that order.
	/// </summary>
	public void Rotate (double angle, double x, double y)
	{
		if (Product.Uses32Bit) {
			NativeTransform.NTransform_Rotate (handle, angle, x, y);
		}else {
			NativeTransform.NTransform_Rotate_64 (handle, angle, x, y);
		}
	}// end .Rotate

	/// <summary>
	/// Takes the same arguments as Rotate but sends them to the separate RotateRadians export.
	/// </summary>
	public void RotateRadians (double angle, double x, double y)
	{
		if (Product.Uses32Bit) {
			NativeTransform.NTransform_RotateRadians (handle, angle, x, y);
		}else {
			NativeTransform.NTransform_RotateRadians_64 (handle, angle, x, y);
		}
	}// end .RotateRadians

	/// <summary>
	/// Passes two scale factors, followed by x and y.
	/// </summary>
	public void Magnify (double scaleX, double scaleY, double x, double y)
	{
		if (Product.Uses32Bit) {
			NativeTransform.NTransform_Magnify (handle, scaleX, scaleY, x, y);
		}else {
			NativeTransform.NTransform_Magnify_64 (handle, scaleX, scaleY, x, y);
		}
	}// end .Magnify

	/// <summary>
	/// Passes two angles, followed by x and y, the same shape as Magnify.
	/// </summary>
	public void Skew (double angleX, double angleY, double x, double y)
	{
		if (Product.Uses32Bit) {
			NativeTransform.NTransform_Skew (handle, angleX, angleY, x, y);
		}else {
			NativeTransform.NTransform_Skew_64 (handle, angleX, angleY, x, y);
		}
	}// end .Skew

	/// <summary>
	/// Holds pairs of P/Invoke declarations, one per library, that share each EntryPoint name; the
	/// _64 suffix exists only on the managed side. SuppressUnmanagedCodeSecurity skips the per-call
	/// unmanaged-code permission stack walk on .NET Framework. SetLastError lets
	/// Marshal.GetLastWin32Error report the code the native call left behind.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	static class NativeTransform
	{
		/// <summary>
		/// ExactSpelling makes the runtime look up exactly this export name, with no A or W suffix
		/// added.
		/// </summary>
		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_New", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.IntPtr NTransform_New(System.IntPtr p0, System.IntPtr p1);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_New", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.IntPtr NTransform_New_64(System.IntPtr p0, System.IntPtr p1);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_Delete", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_Delete(System.IntPtr p0);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_Delete", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_Delete_64(System.IntPtr p0);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_Compare", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.Int32 NTransform_Compare(System.IntPtr p0, System.IntPtr p1, System.Int32 p2);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_Compare", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.Int32 NTransform_Compare_64(System.IntPtr p0, System.IntPtr p1, System.Int32 p2);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_GetValueHash", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.Int32 NTransform_GetValueHash(System.IntPtr p0);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_GetValueHash", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.Int32 NTransform_GetValueHash_64(System.IntPtr p0);
		
		/// <summary>
		/// The returned BSTR becomes a managed string, and the marshaler frees the native BSTR
		/// after copying it.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_get_String", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.String NTransform_get_String(System.IntPtr p0);
		
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_get_String", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.String NTransform_get_String_64(System.IntPtr p0);

		/// <summary>
		/// The string parameter is marshaled as a null-terminated UTF-16 pointer. It is valid only
		/// while the call runs.
		/// </summary>
		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_put_String", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_put_String(System.IntPtr p0, System.String p1);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_put_String", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_put_String_64(System.IntPtr p0, System.String p1);

		/// <summary>
		/// The six ref doubles marshal as pointers that the native code writes through. Callers
		/// read them after the call returns.
		/// </summary>
		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_GetTransform", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_GetTransform(System.IntPtr p0, ref System.Double p1, ref System.Double p2, ref System.Double p3, ref System.Double p4, ref System.Double p5, ref System.Double p6);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_GetTransform", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_GetTransform_64(System.IntPtr p0, ref System.Double p1, ref System.Double p2, ref System.Double p3, ref System.Double p4, ref System.Double p5, ref System.Double p6);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_SetTransform", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_SetTransform(System.IntPtr p0, System.Double p1, System.Double p2, System.Double p3, System.Double p4, System.Double p5, System.Double p6);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_SetTransform", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_SetTransform_64(System.IntPtr p0, System.Double p1, System.Double p2, System.Double p3, System.Double p4, System.Double p5, System.Double p6);

		/// <summary>
		/// The same entry point is declared twice. This overload passes the last argument as the
		/// address of a managed double.
		/// </summary>
		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_GetElement", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.Double NTransform_GetElement(System.IntPtr p0, System.Int32 p1, System.Int32 p2, System.Int32 p3, System.Int32 p4, ref System.Double p5);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_GetElement", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.Double NTransform_GetElement_64(System.IntPtr p0, System.Int32 p1, System.Int32 p2, System.Int32 p3, System.Int32 p4, ref System.Double p5);

		/// <summary>
		/// This overload passes the last argument as a raw IntPtr. The three-argument GetElement
		/// calls it with IntPtr.Zero.
		/// </summary>
		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_GetElement", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.Double NTransform_GetElement(System.IntPtr p0, System.Int32 p1, System.Int32 p2, System.Int32 p3, System.Int32 p4, System.IntPtr p5);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_GetElement", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.Double NTransform_GetElement_64(System.IntPtr p0, System.Int32 p1, System.Int32 p2, System.Int32 p3, System.Int32 p4, System.IntPtr p5);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_Reset", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_Reset(System.IntPtr p0);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_Reset", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_Reset_64(System.IntPtr p0);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_Invert", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_Invert(System.IntPtr p0);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_Invert", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_Invert_64(System.IntPtr p0);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_Translate", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_Translate(System.IntPtr p0, System.Double p1, System.Double p2);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_Translate", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_Translate_64(System.IntPtr p0, System.Double p1, System.Double p2);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_Rotate", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_Rotate(System.IntPtr p0, System.Double p1, System.Double p2, System.Double p3);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_Rotate", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_Rotate_64(System.IntPtr p0, System.Double p1, System.Double p2, System.Double p3);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_RotateRadians", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_RotateRadians(System.IntPtr p0, System.Double p1, System.Double p2, System.Double p3);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_RotateRadians", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_RotateRadians_64(System.IntPtr p0, System.Double p1, System.Double p2, System.Double p3);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_Magnify", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_Magnify(System.IntPtr p0, System.Double p1, System.Double p2, System.Double p3, System.Double p4);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_Magnify", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_Magnify_64(System.IntPtr p0, System.Double p1, System.Double p2, System.Double p3, System.Double p4);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NTransform_Skew", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_Skew(System.IntPtr p0, System.Double p1, System.Double p2, System.Double p3, System.Double p4);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NTransform_Skew", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern void NTransform_Skew_64(System.IntPtr p0, System.Double p1, System.Double p2, System.Double p3, System.Double p4);
	}
}// end struct TransformHandle

/// <summary>
/// A plain data holder with public fields. The four strings start as string.Empty, so a fresh
/// instance never has null text, though later assignments may store null. Index starts at 0.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.MSInternal", "CA903:InternalNamespaceShouldNotContainPublicTypes", Justification = "This is a .Net DataSource wrapper - net types are expected to push most of the code into Internal namespace")]

sealed class RenderResponse
{
	public int Index;
	public string Key = string.Empty;
	public cae.CodecInfo Format;
	public string Value = string.Empty;
	public string Prefix = string.Empty;
	public string Suffix = string.Empty;
}// end class RenderResponse

/// <summary>
/// Bridges native stream requests to a managed System.IO.Stream reached through a StreamHolder. A
/// request is an args memory block plus ArgType arrays that describe the parameters and the return
/// value. Each entry point returns an int status: 0 on success, 0x80070057 when the request shape
/// is rejected, and 0x80004005 when lookup or execution fails.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.MSInternal", "CA903:InternalNamespaceShouldNotContainPublicTypes", Justification = "This is a .Net DataSource wrapper - net types are expected to push most of the code into Internal namespace")]

static class StreamInterop
{
	/// <summary>
	/// Finds the holder in the native item table. The pointer MemoryHelper.moi reads from args is
	/// the key, passed to items.qrt together with (ServiceKind)8. A null result, or an object that
	/// is not a StreamHolder, gives 0x80004005.
	/// </summary>
	public static int InvokeStream (NativeItems items, IntPtr args, ArgType[] ppPars, IntPtr retVal, ArgType[] ppRetVal)
	{
		// ArgValidator.ysi runs before any lookup or memory read beyond it. If it fails, nothing
		// else happens.
		if (!ArgValidator.ysi (args, ppPars))
			return unchecked((int)0x80070057);

		StreamHolder holder = items.qrt ((ServiceKind)8, MemoryHelper.moi (args)) as StreamHolder;
		if (holder == null)
			return unchecked((int)0x80004005);

		return Dispatch (holder, args, ppPars, retVal, ppRetVal);
	}

	/// <summary>
	/// Applies the same ysi check for callers that already hold the StreamHolder. This overload
	/// skips the table lookup, so 0x80004005 can only come from an exception inside Dispatch.
	/// </summary>
	public static int InvokeStream (StreamHolder holder, IntPtr args, ArgType[] ppPars, IntPtr retVal, ArgType[] ppRetVal)
	{
		if (!ArgValidator.ysi (args, ppPars))
			return unchecked((int)0x80070057);

		return Dispatch (holder, args, ppPars, retVal, ppRetVal);
	}

	/// <summary>
	/// Reads the Int32 selector and performs the matching Stream member or holder call. Every shape
	/// mismatch returns 0x80070057, and any exception inside the try returns 0x80004005, so no
	/// managed exception reaches the native caller.
	/// </summary>
	static int Dispatch (StreamHolder holder, IntPtr args, ArgType[] ppPars, IntPtr retVal, ArgType[] ppRetVal)
	{
		// Checks the fixed prefix: at least two parameter descriptors, the first of ArgType 128
		// and the second of ArgType 7. The second describes the selector read below.
		if (args == IntPtr.Zero || ppPars == null || ppPars.Length < 2 || ppPars[0] != (ArgType)128 || ppPars[1] != (ArgType)7)
			return unchecked((int)0x80070057);

		try
		{
			int soMethod; 
			// The selector sits after one pointer-sized slot: offset 4 in a 32-bit process and 8
			// in a 64-bit one. Every operand offset below is built from this value by adding field
			// sizes with no alignment padding. For example, on 64-bit the first operand starts at
			// 8 + 4 = 12.
			int soOffset1 = System.Runtime.InteropServices.Marshal.SizeOf (typeof (IntPtr));
			soMethod = MemoryHelper.mof (args, soOffset1);
			switch (soMethod) {
				case 0: // Length
				case 1: // Position
				case 13: // ReadTimeout
				case 14: // WriteTimeout
					// For the four property selectors, the number of parameter descriptors decides
					// the direction. Exactly 2 means a read. Any other count goes to the set
					// branch, which then insists on exactly 3.
					switch (ppPars.Length) {
						case 2: // get
							// A read needs a return buffer and exactly one return descriptor. Each
							// property below checks that descriptor's ArgType.
							if (retVal == IntPtr.Zero || ppRetVal == null || ppRetVal.Length != 1) {
								return unchecked((int)0x80070057);
							}
							switch(soMethod) {
								case 0: // Length
									if (ppRetVal [0] != (ArgType)9) { // int64
										return unchecked((int)0x80070057);
									}
									// Length and Position are written to retVal as 64-bit values
									// through MemoryHelper.mom.
									MemoryHelper.mom(retVal, holder.hjb().Length);
									break;
								case 1: // Position
									if (ppRetVal [0] != (ArgType)9) { // int64
										return unchecked((int)0x80070057);
									}
									MemoryHelper.mom(retVal, holder.hjb().Position);
									break;
								case 13: // ReadTimeout
									if (ppRetVal[0] != (ArgType)7) { // int32
										return unchecked((int)0x80070057);
									}
									// Timeouts are written through mol. The ReadByte case also
									// uses mol for its int result.
									MemoryHelper.mol(retVal, holder.hjb().ReadTimeout);
									break;
								case 14: // WriteTimeout
									if (ppRetVal[0] != (ArgType)7) { // int32
										return unchecked((int)0x80070057);
									}
									MemoryHelper.mol(retVal, holder.hjb().WriteTimeout);
									break;
							}
							break;
						default: // set
							// && binds tighter than ||, so this rejects a non-empty return
							// descriptor array or any parameter count other than 3. A null
							// ppRetVal is accepted.
							if (ppRetVal != null && ppRetVal.Length != 0 || ppPars.Length != 3) {
								return unchecked((int)0x80070057);
							}
							
							// Valid numeric types for input parameter will be: Int32, Int64
							int soOffset2 = soOffset1 + System.Runtime.InteropServices.Marshal.SizeOf (typeof (int));
							// The operand starts at soOffset2: 8 on 32-bit and 12 on 64-bit. Each
							// case reads it as an Int64 through mog or an Int32 through mof,
							// according to the descriptor it checked.
							switch(soMethod) {
								case 0: // SetLength
									if (ppPars[2] != (ArgType)9) { // int64
										return unchecked((int)0x80070057);
									}
									// Selector 0 writes through SetLength because Stream.Length
									// has no setter.
									holder.hjb().SetLength(MemoryHelper.mog(args, soOffset2));
									break;
								case 1: // Position
									if (ppPars[2] != (ArgType)9) { // int64
										return unchecked((int)0x80070057);
									}
									holder.hjb().Position = MemoryHelper.mog(args, soOffset2);
									break;
								case 13: // ReadTimeout
									if (ppPars[2] != (ArgType)7) { // int32
										return unchecked((int)0x80070057);
									}
									// Stream's base ReadTimeout and WriteTimeout setters throw
									// InvalidOperationException when the stream does not support
									// timeouts. The catch below turns that into 0x80004005.
									holder.hjb().ReadTimeout = MemoryHelper.mof(args, soOffset2);
									break;
								case 14: // WriteTimeout
									if (ppPars[2] != (ArgType)7) { // int32
										return unchecked((int)0x80070057);
									}
									holder.hjb().WriteTimeout = MemoryHelper.mof(args, soOffset2);
									break;
							}
							break;
					}
					break;
				case 2: // bool get ()
				case 3: // bool get ()
				case 4: // bool get ()
				case 12: // bool get()
					// Boolean queries accept exactly two parameter descriptors and one return
					// descriptor of ArgType 1.
					if (retVal == IntPtr.Zero || ppRetVal == null || ppRetVal.Length != 1 || ppRetVal[0] != (ArgType)1 || ppPars.Length != 2) {
						return unchecked((int)0x80070057);
					}
					
					bool booBoolResult;
					switch(soMethod) {
						case 2: // bool get ()
							booBoolResult = holder.hjb().CanSeek;
							break;
						case 3: // bool get ()
							booBoolResult = holder.hjb().CanRead;
							break;
						case 4: // bool get ()
							booBoolResult = holder.hjb().CanWrite;
							break;
						case 12: // bool get()
							booBoolResult = holder.hjb().CanTimeout;
							break;
						default:
							return unchecked((int)0x80070057);
					}
					// Stores the result as a single byte: 1 for true, 0 for false, written through
					// moj.
					MemoryHelper.moj(retVal, (byte)(booBoolResult ? 1 : 0));
					break; // bool get ()
				case 5: // void Close ()
				case 6: // void Flush ()
					// Operator precedence works as in the set branch: a non-empty return array or
					// a parameter count other than 2 is rejected. No result is written, so retVal
					// is not read.
					if (ppRetVal != null && ppRetVal.Length != 0 || ppPars.Length != 2) {
						return unchecked((int)0x80070057);
					}
					switch(soMethod) {
						case 5: // void Close ()
							// Exceptions from later requests on the closed stream land in the
							// catch and return 0x80004005.
							holder.hjb().Close();
							break;
						case 6: // void Flush ()
							holder.hjb().Flush();
							break;
					}
					break; // void Flush ()
				case 7: // Int64 Seek (Int64 offset, System.IO.SeekOrigin origin)
					// Seek needs four parameter descriptors: the prefix, an ArgType 9 offset and
					// an ArgType 7 origin. It also needs one ArgType 9 return descriptor and a
					// non-zero retVal.
					if (retVal == IntPtr.Zero || ppRetVal == null || ppRetVal.Length != 1 || ppRetVal[ 0]!= (ArgType)9 || ppPars.Length != 4 || ppPars[ 2] != (ArgType)9 || ppPars[ 3] != (ArgType)7) {
						return unchecked((int)0x80070057);
					}
					// Valid input parameter types will be: Int64, SeekOrigin
					// Valid result types will be: Int64
					int soSeekOffset;
					soSeekOffset = soOffset1 + System.Runtime.InteropServices.Marshal.SizeOf (typeof (int));
					long lonSeekResult;
					// On 64-bit, the Int64 offset is read at 12 and the Int32 origin at 12 + 8 =
					// 20. On 32-bit they are read at 8 and 16. The origin integer is cast directly
					// to SeekOrigin.
					lonSeekResult = holder.hjb().Seek(MemoryHelper.mog(args, soSeekOffset), (System.IO.SeekOrigin)MemoryHelper.mof(args, (soSeekOffset + System.Runtime.InteropServices.Marshal.SizeOf (typeof (long)))));
					MemoryHelper.mom(retVal, lonSeekResult); 
					break; // Int64 Seek (Int64 offset, System.IO.SeekOrigin origin)
				case 8: // read byte array
					// The buffer operand is pointer-sized and the count is an Int64. Both go to
					// holder.hjd, and its Int64 result is written to retVal.
					if (retVal == IntPtr.Zero || ppRetVal == null || ppRetVal.Length != 1 || ppRetVal[ 0]!= (ArgType)9 || ppPars.Length != 4 || ppPars[ 2] != (ArgType)132 || ppPars[ 3] != (ArgType)9) {
						return unchecked((int)0x80070057);
					}
					// Valid input parameter types will be: Array of Bytes, Int64
					// Valid result types will be: Int64
					int soReadOffset;
					soReadOffset = soOffset1 + System.Runtime.InteropServices.Marshal.SizeOf (typeof (int));
					long lonReadResult;
					// On 64-bit, the buffer pointer is at 12 and the count at 12 + 8 = 20. On
					// 32-bit, the pointer is at 8 and the count at 8 + 4 = 12, because the count
					// follows a pointer-sized field.
					lonReadResult = holder.hjd(MemoryHelper.moi(args, soReadOffset), MemoryHelper.mog(args, (soReadOffset + System.Runtime.InteropServices.Marshal.SizeOf (typeof (IntPtr)))));
					MemoryHelper.mom(retVal, lonReadResult); 
					break; // read byte array
				case 9: // read int32
					if (retVal == IntPtr.Zero || ppRetVal == null || ppRetVal.Length != 1 || ppRetVal[ 0]!= (ArgType)7 || ppPars.Length != 2) {
						return unchecked((int)0x80070057);
					}
					// Valid input parameter types will be: none
					// Valid result types will be: int32
					int intreadResult;
					// Stream.ReadByte returns 0 to 255, or -1 at the end of the stream, so the
					// Int32 result tells the end of data apart from a zero byte.
					intreadResult = holder.hjb().ReadByte();
					MemoryHelper.mol(retVal, intreadResult);
					break; // read int32
				case 10: // write byte array
					// Uses the same operand layout as selector 8 but allows no return descriptor.
					// holder.hje receives the pointer and the count.
					if (ppRetVal != null && ppRetVal.Length != 0 || ppPars.Length != 4 || ppPars[ 2] != (ArgType)132 || ppPars[ 3] != (ArgType)9) {
						return unchecked((int)0x80070057);
					}
					// Valid input parameter types will be: Array of Bytes, Int64
					// Valid result types will be: None
					int writeoffset;
					writeoffset = soOffset1 + System.Runtime.InteropServices.Marshal.SizeOf (typeof (int));
					holder.hje(MemoryHelper.moi(args, writeoffset), MemoryHelper.mog(args, (writeoffset + System.Runtime.InteropServices.Marshal.SizeOf (typeof (IntPtr)))));
					break; // write byte array
				case 11: // write byte
					// One byte operand, read by moc at soOffset1 + 4. Its descriptor must be
					// ArgType 4.
					if (ppRetVal != null && ppRetVal.Length != 0 || ppPars.Length != 3 || ppPars[ 2] != (ArgType)4) {
						return unchecked((int)0x80070057);
					}
					// Valid input parameter types will be: Byte
					// Valid result types will be: None
					holder.hjb().WriteByte(MemoryHelper.moc(args, soOffset1 + System.Runtime.InteropServices.Marshal.SizeOf (typeof (int))));
					break; // write byte
				// Any selector outside 0 to 14 is rejected here.
				default:
					return unchecked((int)0x80070057);
			}// end switch
		}
		catch {
			// An untyped catch also catches non-CLS exceptions. Any failure after validation, from
			// the stream or the holder, becomes this single status.
			return unchecked((int)0x80004005);
		}
		// Reached only after a case's break, meaning the operation ran and any result was written
		// to retVal.
		return 0;
	}// end .Dispatch
}// end class StreamInterop

/// <summary>
/// Static passthroughs to three validation exports. Each passes the pointer returned by
/// AtomHandles.vuq as the first native argument and returns the export's Int32 unchanged, again
/// choosing the library from Product.Uses32Bit.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.MSInternal", "CA903:InternalNamespaceShouldNotContainPublicTypes", Justification = "This is a .Net DataSource wrapper - net types are expected to push most of the code into Internal namespace")]

[System.Security.SecuritySafeCritical]
static class ValidationInterop
{
	/// <summary>
	/// flags is marshaled as a pointer to its Int64 elements. flagsLength is forwarded as given,
	/// and this wrapper does not compare it with flags.Length.
	/// </summary>
	public static int ReadValidationFlags (int kind, Int64[] flags, int flagsLength)
	{
		return Product.Uses32Bit ? NativeValidation.NValidation_GetValidationFlags (AtomHandles.vuq (), kind, flags, flagsLength) : NativeValidation.NValidation_GetValidationFlags_64 (AtomHandles.vuq (), kind, flags, flagsLength);
	}// end .GetValidationFlags

	/// <summary>
	/// Has the same shape as ReadValidationFlags, with an extra level argument between kind and the
	/// array.
	/// </summary>
	public static int ReadConformityFlags (int kind, int level, Int64[] flags, int flagsLength)
	{
		return Product.Uses32Bit ? NativeValidation.NValidation_GetConformityFlags (AtomHandles.vuq (), kind, level, flags, flagsLength) : NativeValidation.NValidation_GetConformityFlags_64 (AtomHandles.vuq (), kind, level, flags, flagsLength);
	}// end .GetConformityFlags

	/// <summary>
	/// Takes a ValidationKind and passes its integer value; the other two methods take a raw int
	/// kind.
	/// </summary>
	public static int ReadConformityFlag (ValidationKind kind, Int64[] flags, int flagsLength)
	{
		return Product.Uses32Bit ? NativeValidation.NValidation_GetConformityFlag (AtomHandles.vuq (), (int)kind, flags, flagsLength) : NativeValidation.NValidation_GetConformityFlag_64 (AtomHandles.vuq (), (int)kind, flags, flagsLength);
	}// end .GetConformityFlag

	/// <summary>
	/// Int64[] is blittable, so the marshaler pins the caller's array for the call. Whatever the
	/// native side writes into it is visible in that same array afterwards.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	static class NativeValidation
	{
		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NValidation_GetValidationFlags", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.Int32 NValidation_GetValidationFlags(System.IntPtr p0, System.Int32 p1, System.Int64[] p2, System.Int32 p3);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NValidation_GetValidationFlags", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.Int32 NValidation_GetValidationFlags_64(System.IntPtr p0, System.Int32 p1, System.Int64[] p2, System.Int32 p3);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NValidation_GetConformityFlags", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.Int32 NValidation_GetConformityFlags(System.IntPtr p0, System.Int32 p1, System.Int32 p2, System.Int64[] p3, System.Int32 p4);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NValidation_GetConformityFlags", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.Int32 NValidation_GetConformityFlags_64(System.IntPtr p0, System.Int32 p1, System.Int32 p2, System.Int64[] p3, System.Int32 p4);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-32.dll", EntryPoint="NValidation_GetConformityFlag", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.Int32 NValidation_GetConformityFlag(System.IntPtr p0, System.Int32 p1, System.Int64[] p2, System.Int32 p3);

		[System.Runtime.InteropServices.DllImportAttribute("ImageGlue9-64.dll", EntryPoint="NValidation_GetConformityFlag", ExactSpelling=true, CharSet=System.Runtime.InteropServices.CharSet.Unicode, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public  static  extern System.Int32 NValidation_GetConformityFlag_64(System.IntPtr p0, System.Int32 p1, System.Int64[] p2, System.Int32 p3);
	}
}// end class ValidationInterop

/// <summary>
/// A managed object built on NativeObjectBase that owns one CallbackRouter, created with a
/// reference back to itself. Both constructors assign the router through SetRouter, and nothing
/// else writes the field.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.MSInternal", "CA903:InternalNamespaceShouldNotContainPublicTypes", Justification = "This is a .Net DataSource wrapper - net types are expected to push most of the code into Internal namespace")]

class ObjectBinding : NativeObjectBase
{
	/// <summary>
	/// This field is null while the base constructor runs, because SetRouter is called only in this
	/// class's constructor bodies.
	/// </summary>
	CallbackRouter router;

	/// <summary>
	/// Creates a new object for owner and passes the string StringTable.anny returns for this
	/// constant to the base constructor.
	/// </summary>
	public ObjectBinding (PdfDocument owner) : base (owner, StringTable.anny(0x5398CA1D)) {
		SetRouter(new CallbackRouter(this));
	}

	/// <summary>
	/// Wraps an existing handle through the base class. A fresh router is still created, so two
	/// ObjectBinding instances over the same handle have separate routers.
	/// </summary>
	internal ObjectBinding (NativeHandle2 owner, HandleWrapper handleWrapper) : base (owner, handleWrapper) {
		SetRouter(new CallbackRouter(this));
	}

	/// <summary>
	/// Returns the router assigned at construction. It is non-null once either constructor has
	/// completed.
	/// </summary>
	public CallbackRouter GetRouter ()
	{
		return router;
	}

	/// <summary>
	/// Private, so only the two constructors assign the router.
	/// </summary>
	void SetRouter (CallbackRouter value)
	{
		router = value;
	}
}// end class ObjectBinding
