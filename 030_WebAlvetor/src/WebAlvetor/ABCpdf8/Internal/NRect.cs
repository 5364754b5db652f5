/*
 * Wraps a native rectangle object that lives in an unmanaged library behind a small value type
 * whose only state is a pointer handle. Apart from the null check, address text and equality
 * members, each NRect property and method forwards to a P/Invoke declaration in the nested class
 * N. Each call reads Product.Uses32Bit to pick between twin declarations that share one entry
 * point name but target different library files. The expected order is New, then any number of
 * property or method calls, then Delete. Nothing frees the object on its own, since a struct has
 * no finalizer. The nested struct D copies the same handle and reaches the object through NDRect_
 * entry points declared in ND. D has no New or Delete of its own.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf8.Internal {
  /// <summary>
  /// Handle struct for one native rectangle. default(NRect) holds a zero pointer and reports
  /// IsNull. No member checks the handle before a native call, so a null or freed handle goes
  /// straight to native code. Auto layout does no harm here because the struct itself never crosses
  /// the interop boundary; only its IntPtr field is passed.
  /// </summary>
  [StructLayout(LayoutKind.Auto)]
  internal struct NRect {

    /// <summary>
    /// File name for the 32-bit build of the native library. DllImport resolves a library the first
    /// time one of its methods runs, so this file is needed only when Product.Uses32Bit sends calls
    /// to the _32 declarations.
    /// </summary>
    private const string __DllName32 = "ImageGlue7-32.dll";
    /// <summary>
    /// File name for the 64-bit build, used by every _64 declaration. It exports the same entry
    /// point names as the 32-bit file, which is why the paired declarations differ only in which
    /// constant they name.
    /// </summary>
    private const string __DllName64 = "ImageGlue7-64.dll";

    //internal constructor
    internal NRect(IntPtr p) { _p = p; }

    /// <summary>
    /// The native object pointer and the struct's only field. Copying an NRect copies just this
    /// value, so every copy refers to the same native rectangle, and a change made through one copy
    /// is seen through all of them.
    /// </summary>
    private IntPtr _p;
    /// <summary>
    /// True only for a zero pointer, as in default(NRect) or a zero returned by NRect_New. The
    /// other members do not consult it, so callers have to test it before using the handle.
    /// </summary>
    public bool IsNull { get { return(_p == IntPtr.Zero); } }
    /// <summary>
    /// Text form of the handle, produced by Utilities.GetAddressString from the raw pointer. It
    /// makes no native call and reads none of the rectangle's coordinates.
    /// </summary>
    public string AddressString { get { return(Utilities.GetAddressString(_p)); } }
    //internal handle access
    internal IntPtr P { get { return _p; } }

    /// <summary>
    /// Identity equality by handle, not by geometry. Two separate native rectangles with identical
    /// sides compare unequal, and two copies of one handle compare equal. A boxed value of another
    /// type, or null, fails the is test and gives false.
    /// </summary>
    public override bool Equals(object obj) { return(obj is NRect && this == (NRect)obj); }
    /// <summary>
    /// Hashes the pointer alone, which keeps it consistent with == so that equal handles land in
    /// the same hash bucket.
    /// </summary>
    public override int GetHashCode() { return(_p.GetHashCode()); }
    /// <summary>
    /// Compares the raw pointers, so two default (null) handles are equal to each other.
    /// </summary>
    public static bool operator == (NRect v0, NRect v1) { return ((IntPtr)v0._p == v1._p); }
    /// <summary>
    /// Exact negation of ==, again using only the pointers.
    /// </summary>
    public static bool operator != (NRect v0, NRect v1) { return ((IntPtr)v0._p != v1._p); }

    //factories
    public static NRect New() { 
        // Creates a fresh native rectangle by passing ManagedInvoke.Data to NRect_New and wrapping
        // the returned pointer. Each call makes a distinct object that must later be released with
        // Delete. A zero return yields a handle whose IsNull is true.
        return new NRect(Product.Uses32Bit ? NRect.N.New_32(ManagedInvoke.Data) : NRect.N.New_64(ManagedInvoke.Data)); 
    }
    /// <summary>
    /// Releases the native object through NRect_Delete. _p is not cleared afterwards, so IsNull
    /// stays false, and this copy and any others still hold the released pointer. None of them may
    /// be used again once it has run.
    /// </summary>
    public void Delete() { 
    // Product.Uses32Bit is read on every call, never cached, and this one check picks the library
    // for the call. The same pattern repeats in every forwarding member below.
    if(Product.Uses32Bit) NRect.N.Delete_32(_p); else NRect.N.Delete_64(_p);
    }

	//properties
	public string String {
		// The native getter returns a BSTR. The interop marshaler turns it into a managed string
		// and frees the BSTR, so the caller owns nothing native afterwards.
		get { return Product.Uses32Bit ? NRect.N.get_String_32(_p) : NRect.N.get_String_64(_p); }
		// With CharSet.Unicode the string goes out as a null-terminated UTF-16 buffer that stays
		// valid only for the duration of the call. A null value goes through as a null pointer.
		set { if(Product.Uses32Bit) NRect.N.put_String_32(_p, value); else NRect.N.put_String_64(_p, value); }
	}
	/// <summary>
	/// Each get or set of a side is a separate native call. Reading Top, Left, Bottom and Right one
	/// after another therefore costs four calls, and does not give one atomic snapshot if another
	/// copy of the handle changes the rectangle in between.
	/// </summary>
	public double Top {
		get { return Product.Uses32Bit ? NRect.N.get_Top_32(_p) : NRect.N.get_Top_64(_p); }
		set { if(Product.Uses32Bit) NRect.N.put_Top_32(_p, value); else NRect.N.put_Top_64(_p, value); }
	}
	/// <summary>
	/// Left follows the same single-call pattern as Top, through NRect_get_Left and NRect_put_Left.
	/// </summary>
	public double Left {
		get { return Product.Uses32Bit ? NRect.N.get_Left_32(_p) : NRect.N.get_Left_64(_p); }
		set { if(Product.Uses32Bit) NRect.N.put_Left_32(_p, value); else NRect.N.put_Left_64(_p, value); }
	}
	/// <summary>
	/// Bottom goes through NRect_get_Bottom and NRect_put_Bottom. Any relation kept between Bottom,
	/// Top and Height lives in the native code, not here.
	/// </summary>
	public double Bottom {
		get { return Product.Uses32Bit ? NRect.N.get_Bottom_32(_p) : NRect.N.get_Bottom_64(_p); }
		set { if(Product.Uses32Bit) NRect.N.put_Bottom_32(_p, value); else NRect.N.put_Bottom_64(_p, value); }
	}
	/// <summary>
	/// Right goes through NRect_get_Right and NRect_put_Right, with no managed check of the value
	/// against Left.
	/// </summary>
	public double Right {
		get { return Product.Uses32Bit ? NRect.N.get_Right_32(_p) : NRect.N.get_Right_64(_p); }
		set { if(Product.Uses32Bit) NRect.N.put_Right_32(_p, value); else NRect.N.put_Right_64(_p, value); }
	}
	/// <summary>
	/// Width is read and written natively. Which side, if any, moves when it is set is decided by
	/// NRect_put_Width. Managed code does not check for negative or non-finite values.
	/// </summary>
	public double Width {
		get { return Product.Uses32Bit ? NRect.N.get_Width_32(_p) : NRect.N.get_Width_64(_p); }
		set { if(Product.Uses32Bit) NRect.N.put_Width_32(_p, value); else NRect.N.put_Width_64(_p, value); }
	}
	/// <summary>
	/// Height mirrors Width through NRect_get_Height and NRect_put_Height, with no managed
	/// validation of the value.
	/// </summary>
	public double Height {
		get { return Product.Uses32Bit ? NRect.N.get_Height_32(_p) : NRect.N.get_Height_64(_p); }
		set { if(Product.Uses32Bit) NRect.N.put_Height_32(_p, value); else NRect.N.put_Height_64(_p, value); }
	}

    //methods
    public void SetSides(double x1, double y1, double x2, double y2) {
    // The four coordinates go to NRect_SetSides unchanged and in the order given. There is no
    // managed reordering, so a call with x1 larger than x2 reaches native code as-is.
    if(Product.Uses32Bit) NRect.N.SetSides_32(_p, x1, y1, x2, y2); else NRect.N.SetSides_64(_p, x1, y1, x2, y2);
    }
    public void Move(double x, double y) {
    // Moves through NRect_Move with both offsets passed by value. The returned void means any
    // effect appears only in the native object.
    if(Product.Uses32Bit) NRect.N.Move_32(_p, x, y); else NRect.N.Move_64(_p, x, y);
    }
    public void Magnify(double x, double y) {
    // Passes both factors straight to NRect_Magnify. A factor of zero or a negative factor is not
    // filtered on the managed side.
    if(Product.Uses32Bit) NRect.N.Magnify_32(_p, x, y); else NRect.N.Magnify_64(_p, x, y);
    }
    public void Position(double x, double y) {
    // Forwards both coordinates to NRect_Position. It differs from Move only in which native entry
    // point receives the values.
    if(Product.Uses32Bit) NRect.N.Position_32(_p, x, y); else NRect.N.Position_64(_p, x, y);
    }
    public void Inset(double x, double y) {
    // Forwards both amounts to NRect_Inset. The results of large or negative amounts come from
    // native code alone.
    if(Product.Uses32Bit) NRect.N.Inset_32(_p, x, y); else NRect.N.Inset_64(_p, x, y);
    }
	public int Pin {
		// Pin is exchanged with native code as a plain int. Any value is accepted on the managed
		// side, because nothing limits it to a range before NRect_put_Pin.
		get { return Product.Uses32Bit ? NRect.N.get_Pin_32(_p) : NRect.N.get_Pin_64(_p); }
		set { if(Product.Uses32Bit) NRect.N.put_Pin_32(_p, value); else NRect.N.put_Pin_64(_p, value); }
	}
    public void Resize(double w, double h) {
    // Passes the two sizes to NRect_Resize. How the result relates to Pin or to the current sides
    // is decided natively.
    if(Product.Uses32Bit) NRect.N.Resize_32(_p, w, h); else NRect.N.Resize_64(_p, w, h);
    }
    public void ResizeAndPosition(double x, double y, double w, double h) {
    // Sends position and size together in one native call, NRect_ResizeAndPosition, instead of
    // two. Another copy of the handle therefore cannot observe the rectangle between the two steps
    // through this wrapper.
    if(Product.Uses32Bit) NRect.N.ResizeAndPosition_32(_p, x, y, w, h); else NRect.N.ResizeAndPosition_64(_p, x, y, w, h);
    }

    //static methods
    public static void Intersect(NRect rect, NRect otherRect) { if(Product.Uses32Bit) NRect.N.Intersect_32(rect._p, otherRect._p); else NRect.N.Intersect_64(rect._p, otherRect._p); }

  /// <summary>
  /// Holds the NRect_ P/Invoke declarations. Each exists as a _32 and _64 pair that differ only in
  /// library file. SuppressUnmanagedCodeSecurity removes the per-call unmanaged code permission
  /// demand. Every declaration uses Cdecl, so the caller cleans the stack on 32-bit, and
  /// ExactSpelling, so no A or W suffixed name is searched for. SetLastError makes the runtime save
  /// the native last-error value after each call for Marshal.GetLastWin32Error.
  /// </summary>
  [System.Security.SuppressUnmanagedCodeSecurity]
    private static class N{

    //Native constructors and factories
    [DllImport(__DllName32, EntryPoint = "NRect_New", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern IntPtr New_32(IntPtr invoke);
    /// <summary>
    /// The IntPtr invoke parameter receives ManagedInvoke.Data from New. The returned pointer
    /// becomes the new NRect's _p.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_New", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern IntPtr New_64(IntPtr invoke);
    /// <summary>
    /// Takes the raw handle to release. Its 64-bit twin follows with the same signature.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NRect_Delete", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Delete_32(IntPtr rect);
    /// <summary>
    /// 64-bit release entry. NRect.Delete calls it when Product.Uses32Bit is false.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_Delete", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern void Delete_64(IntPtr rect);

	// String
	[return: MarshalAs(UnmanagedType.BStr)]
	[DllImport(__DllName32, EntryPoint = "NRect_get_String", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern string get_String_32(IntPtr rect);
	/// <summary>
	/// The return attribute tells the marshaler to read a BSTR and free it after copying it into a
	/// managed string. Without it the string return would be marshaled another way and the BSTR
	/// would not be freed.
	/// </summary>
	[return: MarshalAs(UnmanagedType.BStr)]
	[DllImport(__DllName64, EntryPoint = "NRect_get_String", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern string get_String_64(IntPtr rect);
    /// <summary>
    /// The string parameter is marshaled as a UTF-16 pointer because of CharSet.Unicode. It carries
    /// no BStr attribute, unlike the getter.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NRect_put_String", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_String_32(IntPtr rect, string val);
    /// <summary>
    /// 64-bit twin of the string setter, with the same marshaling.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_put_String", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_String_64(IntPtr rect, string val);

	// Top
	[DllImport(__DllName32, EntryPoint = "NRect_get_Top", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Top_32(IntPtr rect);
	/// <summary>
	/// A double return is blittable and comes back in its native form with no conversion.
	/// </summary>
	[DllImport(__DllName64, EntryPoint = "NRect_get_Top", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Top_64(IntPtr rect);
    /// <summary>
    /// Setters take the handle first and the new value second. Every put_ declaration in this class
    /// follows that shape.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NRect_put_Top", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Top_32(IntPtr rect, double val);
    /// <summary>
    /// 64-bit setter for Top.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_put_Top", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Top_64(IntPtr rect, double val);

	// Left
	[DllImport(__DllName32, EntryPoint = "NRect_get_Left", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Left_32(IntPtr rect);
	/// <summary>
	/// 64-bit getter for Left.
	/// </summary>
	[DllImport(__DllName64, EntryPoint = "NRect_get_Left", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Left_64(IntPtr rect);
    /// <summary>
    /// 32-bit setter for Left.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NRect_put_Left", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Left_32(IntPtr rect, double val);
    /// <summary>
    /// 64-bit setter for Left.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_put_Left", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Left_64(IntPtr rect, double val);

	// Bottom
	[DllImport(__DllName32, EntryPoint = "NRect_get_Bottom", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Bottom_32(IntPtr rect);
	/// <summary>
	/// 64-bit getter for Bottom.
	/// </summary>
	[DllImport(__DllName64, EntryPoint = "NRect_get_Bottom", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Bottom_64(IntPtr rect);
    /// <summary>
    /// 32-bit setter for Bottom.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NRect_put_Bottom", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Bottom_32(IntPtr rect, double val);
    /// <summary>
    /// 64-bit setter for Bottom.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_put_Bottom", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Bottom_64(IntPtr rect, double val);

	// Right
	[DllImport(__DllName32, EntryPoint = "NRect_get_Right", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Right_32(IntPtr rect);
	/// <summary>
	/// 64-bit getter for Right.
	/// </summary>
	[DllImport(__DllName64, EntryPoint = "NRect_get_Right", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Right_64(IntPtr rect);
    /// <summary>
    /// 32-bit setter for Right.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NRect_put_Right", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Right_32(IntPtr rect, double val);
    /// <summary>
    /// 64-bit setter for Right.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_put_Right", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Right_64(IntPtr rect, double val);

	// Width
	[DllImport(__DllName32, EntryPoint = "NRect_get_Width", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Width_32(IntPtr rect);
	/// <summary>
	/// 64-bit getter for Width.
	/// </summary>
	[DllImport(__DllName64, EntryPoint = "NRect_get_Width", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Width_64(IntPtr rect);
    /// <summary>
    /// 32-bit setter for Width.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NRect_put_Width", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Width_32(IntPtr rect, double val);
    /// <summary>
    /// 64-bit setter for Width.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_put_Width", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Width_64(IntPtr rect, double val);

	// Height
	[DllImport(__DllName32, EntryPoint = "NRect_get_Height", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Height_32(IntPtr rect);
	/// <summary>
	/// 64-bit getter for Height.
	/// </summary>
	[DllImport(__DllName64, EntryPoint = "NRect_get_Height", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Height_64(IntPtr rect);
    /// <summary>
    /// 32-bit setter for Height.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NRect_put_Height", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Height_32(IntPtr rect, double val);
    /// <summary>
    /// 64-bit setter for Height.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_put_Height", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Height_64(IntPtr rect, double val);

    /// <summary>
    /// All four coordinates are passed by value. The parameter order x1, y1, x2, y2 has to match
    /// the native export, because a mismatch would not be caught at compile time.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NRect_SetSides", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void SetSides_32(IntPtr rect, double x1, double y1, double x2, double y2);
    /// <summary>
    /// 64-bit twin of SetSides.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_SetSides", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void SetSides_64(IntPtr rect, double x1, double y1, double x2, double y2);
	
 	/// <summary>
 	/// The two-double methods that follow (Move, Magnify, Position, Inset) share one shape: the
 	/// handle, then x, then y.
 	/// </summary>
 	[DllImport(__DllName32, EntryPoint = "NRect_Move", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Move_32(IntPtr rect, double x, double y);
    /// <summary>
    /// 64-bit twin of Move.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_Move", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Move_64(IntPtr rect, double x, double y);
 	/// <summary>
 	/// 32-bit Magnify.
 	/// </summary>
 	[DllImport(__DllName32, EntryPoint = "NRect_Magnify", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Magnify_32(IntPtr rect, double x, double y);
    /// <summary>
    /// 64-bit Magnify.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_Magnify", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Magnify_64(IntPtr rect, double x, double y);
 	/// <summary>
 	/// 32-bit Position.
 	/// </summary>
 	[DllImport(__DllName32, EntryPoint = "NRect_Position", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Position_32(IntPtr rect, double x, double y);
    /// <summary>
    /// 64-bit Position.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_Position", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Position_64(IntPtr rect, double x, double y);
 	/// <summary>
 	/// 32-bit Inset.
 	/// </summary>
 	[DllImport(__DllName32, EntryPoint = "NRect_Inset", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Inset_32(IntPtr rect, double x, double y);
    /// <summary>
    /// 64-bit Inset.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_Inset", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Inset_64(IntPtr rect, double x, double y);

	/// <summary>
	/// Pin travels as a 32-bit int on both builds, so its width does not change with the pointer
	/// size.
	/// </summary>
	[DllImport(__DllName32, EntryPoint = "NRect_get_Pin", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern int get_Pin_32(IntPtr rect);
	/// <summary>
	/// 64-bit getter for Pin.
	/// </summary>
	[DllImport(__DllName64, EntryPoint = "NRect_get_Pin", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern int get_Pin_64(IntPtr rect);
    /// <summary>
    /// 32-bit setter for Pin.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NRect_put_Pin", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Pin_32(IntPtr rect, int val);
    /// <summary>
    /// 64-bit setter for Pin.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_put_Pin", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Pin_64(IntPtr rect, int val);
		
	/// <summary>
	/// Resize takes width and height after the handle.
	/// </summary>
	[DllImport(__DllName32, EntryPoint = "NRect_Resize", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Resize_32(IntPtr rect, double w, double h);
    /// <summary>
    /// 64-bit twin of Resize.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_Resize", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Resize_64(IntPtr rect, double w, double h);
	/// <summary>
	/// Position first, then size, matching the argument order of ResizeAndPosition on the managed
	/// side.
	/// </summary>
	[DllImport(__DllName32, EntryPoint = "NRect_ResizeAndPosition", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ResizeAndPosition_32(IntPtr rect, double x, double y, double w, double h);
    /// <summary>
    /// 64-bit twin of ResizeAndPosition.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_ResizeAndPosition", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ResizeAndPosition_64(IntPtr rect, double x, double y, double w, double h);

	/// <summary>
	/// Takes two raw handles and returns nothing, so any outcome is written into native state.
	/// Callers pass the _p fields directly.
	/// </summary>
	[DllImport(__DllName32, EntryPoint = "NRect_Intersect", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern void Intersect_32(IntPtr rect, IntPtr otherRect);
    /// <summary>
    /// 64-bit twin of Intersect.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NRect_Intersect", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern void Intersect_64(IntPtr rect, IntPtr otherRect);
    }
	#region NRect.D

  /// <summary>
  /// A second view of a native rectangle, built from an existing NRect's pointer. Its properties
  /// and side methods go through the NDRect_ entry points in ND instead of NRect_. Having no New or
  /// Delete, it never owns the object, so it is usable only while the NRect it came from has not
  /// been deleted.
  /// </summary>
  [StructLayout(LayoutKind.Auto)]
  internal struct D{

    /// <summary>
    /// Copies the pointer, not the object. A D built from a null NRect is null itself, and every D
    /// made from the same NRect compares equal to the others.
    /// </summary>
    public D(NRect rect) { _p = rect._p; }

    /// <summary>
    /// Same pointer value as the source NRect's _p. It is never changed after construction.
    /// </summary>
    private IntPtr _p;
    /// <summary>
    /// True only when the source NRect held a zero pointer. Like NRect, D makes native calls
    /// without checking it.
    /// </summary>
    public bool IsNull { get { return(_p == IntPtr.Zero); } }
    /// <summary>
    /// Handle-based equality, matching NRect.Equals, so geometry plays no part in the result.
    /// </summary>
    public override bool Equals(object obj) { return(obj is D && this == (D)obj); }
    /// <summary>
    /// Pointer hash, consistent with the == defined below.
    /// </summary>
    public override int GetHashCode() { return(_p.GetHashCode()); }
    /// <summary>
    /// Two D values are equal exactly when they wrap the same pointer.
    /// </summary>
    public static bool operator == (D v0, D v1) { return ((IntPtr)v0._p == v1._p); }
    /// <summary>
    /// Negation of the pointer comparison.
    /// </summary>
    public static bool operator != (D v0, D v1) { return ((IntPtr)v0._p != v1._p); }
	#region Properties

	//properties
	public string String {
		// Reads the string through NDRect_get_String, which comes back as a BSTR and is freed by
		// the marshaler.
		get { return Product.Uses32Bit ? NRect.ND.get_String_32(_p) : NRect.ND.get_String_64(_p); }
		// Writes through NDRect_put_String as a UTF-16 pointer valid only for the call.
		set { if(Product.Uses32Bit) NRect.ND.put_String_32(_p, value); else NRect.ND.put_String_64(_p, value); }
	}
	/// <summary>
	/// Top here uses NDRect_get_Top and NDRect_put_Top. It may read differently from NRect.Top on
	/// the same handle, since the two go through separate exports.
	/// </summary>
	public double Top {
		get { return Product.Uses32Bit ? NRect.ND.get_Top_32(_p) : NRect.ND.get_Top_64(_p); }
		set { if(Product.Uses32Bit) NRect.ND.put_Top_32(_p, value); else NRect.ND.put_Top_64(_p, value); }
	}
	/// <summary>
	/// Left through the NDRect_ getter and setter pair.
	/// </summary>
	public double Left {
		get { return Product.Uses32Bit ? NRect.ND.get_Left_32(_p) : NRect.ND.get_Left_64(_p); }
		set { if(Product.Uses32Bit) NRect.ND.put_Left_32(_p, value); else NRect.ND.put_Left_64(_p, value); }
	}
	/// <summary>
	/// Bottom through the NDRect_ pair, one native call per access.
	/// </summary>
	public double Bottom {
		get { return Product.Uses32Bit ? NRect.ND.get_Bottom_32(_p) : NRect.ND.get_Bottom_64(_p); }
		set { if(Product.Uses32Bit) NRect.ND.put_Bottom_32(_p, value); else NRect.ND.put_Bottom_64(_p, value); }
	}
	/// <summary>
	/// Right through the NDRect_ pair, with no managed validation.
	/// </summary>
	public double Right {
		get { return Product.Uses32Bit ? NRect.ND.get_Right_32(_p) : NRect.ND.get_Right_64(_p); }
		set { if(Product.Uses32Bit) NRect.ND.put_Right_32(_p, value); else NRect.ND.put_Right_64(_p, value); }
	}
	/// <summary>
	/// Width through NDRect_get_Width and NDRect_put_Width.
	/// </summary>
	public double Width {
		get { return Product.Uses32Bit ? NRect.ND.get_Width_32(_p) : NRect.ND.get_Width_64(_p); }
		set { if(Product.Uses32Bit) NRect.ND.put_Width_32(_p, value); else NRect.ND.put_Width_64(_p, value); }
	}
	/// <summary>
	/// Height through NDRect_get_Height and NDRect_put_Height.
	/// </summary>
	public double Height {
		get { return Product.Uses32Bit ? NRect.ND.get_Height_32(_p) : NRect.ND.get_Height_64(_p); }
		set { if(Product.Uses32Bit) NRect.ND.put_Height_32(_p, value); else NRect.ND.put_Height_64(_p, value); }
	}

	#endregion

    //methods
    public void GetSides(ref double outX1, ref double outY1, ref double outX2, ref double outY2) {
    // All four sides come back in one call, without four property reads. Each ref argument is
    // passed as a pointer to the caller's double, and the native code writes into it. C# requires
    // the variables to be assigned before the call, and afterwards they hold whatever the native
    // side stored.
    if(Product.Uses32Bit) NRect.ND.GetSides_32(_p, ref outX1, ref outY1, ref outX2, ref outY2); else NRect.ND.GetSides_64(_p, ref outX1, ref outY1, ref outX2, ref outY2);
    }
    public void SetSides(double x1, double y1, double x2, double y2) {
    // Counterpart of GetSides on the D side: sets all four in one call, through NDRect_SetSides.
    if(Product.Uses32Bit) NRect.ND.SetSides_32(_p, x1, y1, x2, y2); else NRect.ND.SetSides_64(_p, x1, y1, x2, y2);
    }
    public void Move(double x, double y) {
    // Forwards both offsets to NDRect_Move.
    if(Product.Uses32Bit) NRect.ND.Move_32(_p, x, y); else NRect.ND.Move_64(_p, x, y);
    }
    public void Magnify(double x, double y) {
    // Forwards both factors to NDRect_Magnify without filtering.
    if(Product.Uses32Bit) NRect.ND.Magnify_32(_p, x, y); else NRect.ND.Magnify_64(_p, x, y);
    }
    public void Position(double x, double y) {
    // Forwards both coordinates to NDRect_Position.
    if(Product.Uses32Bit) NRect.ND.Position_32(_p, x, y); else NRect.ND.Position_64(_p, x, y);
    }
    public void Inset(double x, double y) {
    // Forwards both amounts to NDRect_Inset.
    if(Product.Uses32Bit) NRect.ND.Inset_32(_p, x, y); else NRect.ND.Inset_64(_p, x, y);
    }
    public void Resize(double w, double h) {
    // Forwards both sizes to NDRect_Resize.
    if(Product.Uses32Bit) NRect.ND.Resize_32(_p, w, h); else NRect.ND.Resize_64(_p, w, h);
    }
    public void ResizeAndPosition(double x, double y, double w, double h) {
    // One native call, NDRect_ResizeAndPosition, for position and size together.
    if(Product.Uses32Bit) NRect.ND.ResizeAndPosition_32(_p, x, y, w, h); else NRect.ND.ResizeAndPosition_64(_p, x, y, w, h);
    }

    //static methods
    public static void Intersect(D rect, D otherRect) { if(Product.Uses32Bit) NRect.N.Intersect_32(rect._p, otherRect._p); else NRect.N.Intersect_64(rect._p, otherRect._p); }
  }

  /// <summary>
  /// P/Invoke declarations for the NDRect_ entry points, with the same library pairing and
  /// attribute settings as N. It adds GetSides and has no constructor, release or Pin entries,
  /// which matches the members D exposes.
  /// </summary>
  [System.Security.SuppressUnmanagedCodeSecurity]
  private static class ND{

	// String
	[return: MarshalAs(UnmanagedType.BStr)]
	[DllImport(__DllName32, EntryPoint = "NDRect_get_String", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern string get_String_32(IntPtr rect);
	/// <summary>
	/// BSTR return marshaling as in N: converted to a managed string, then freed.
	/// </summary>
	[return: MarshalAs(UnmanagedType.BStr)]
	[DllImport(__DllName64, EntryPoint = "NDRect_get_String", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern string get_String_64(IntPtr rect);
    /// <summary>
    /// UTF-16 string parameter for the NDRect_ setter.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NDRect_put_String", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_String_32(IntPtr rect, string val);
    /// <summary>
    /// 64-bit twin of the NDRect_ string setter.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NDRect_put_String", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_String_64(IntPtr rect, string val);

	// Top
	[DllImport(__DllName32, EntryPoint = "NDRect_get_Top", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Top_32(IntPtr rect);
	/// <summary>
	/// 64-bit getter for Top on the NDRect_ side.
	/// </summary>
	[DllImport(__DllName64, EntryPoint = "NDRect_get_Top", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Top_64(IntPtr rect);
    /// <summary>
    /// 32-bit setter for Top.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NDRect_put_Top", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Top_32(IntPtr rect, double val);
    /// <summary>
    /// 64-bit setter for Top.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NDRect_put_Top", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Top_64(IntPtr rect, double val);

	// Left
	[DllImport(__DllName32, EntryPoint = "NDRect_get_Left", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Left_32(IntPtr rect);
	/// <summary>
	/// 64-bit getter for Left.
	/// </summary>
	[DllImport(__DllName64, EntryPoint = "NDRect_get_Left", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Left_64(IntPtr rect);
    /// <summary>
    /// 32-bit setter for Left.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NDRect_put_Left", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Left_32(IntPtr rect, double val);
    /// <summary>
    /// 64-bit setter for Left.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NDRect_put_Left", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Left_64(IntPtr rect, double val);

	// Bottom
	[DllImport(__DllName32, EntryPoint = "NDRect_get_Bottom", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Bottom_32(IntPtr rect);
	/// <summary>
	/// 64-bit getter for Bottom.
	/// </summary>
	[DllImport(__DllName64, EntryPoint = "NDRect_get_Bottom", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Bottom_64(IntPtr rect);
    /// <summary>
    /// 32-bit setter for Bottom.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NDRect_put_Bottom", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Bottom_32(IntPtr rect, double val);
    /// <summary>
    /// 64-bit setter for Bottom.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NDRect_put_Bottom", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Bottom_64(IntPtr rect, double val);

	// Right
	[DllImport(__DllName32, EntryPoint = "NDRect_get_Right", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Right_32(IntPtr rect);
	/// <summary>
	/// 64-bit getter for Right.
	/// </summary>
	[DllImport(__DllName64, EntryPoint = "NDRect_get_Right", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Right_64(IntPtr rect);
    /// <summary>
    /// 32-bit setter for Right.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NDRect_put_Right", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Right_32(IntPtr rect, double val);
    /// <summary>
    /// 64-bit setter for Right.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NDRect_put_Right", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Right_64(IntPtr rect, double val);

	// Width
	[DllImport(__DllName32, EntryPoint = "NDRect_get_Width", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Width_32(IntPtr rect);
	/// <summary>
	/// 64-bit getter for Width.
	/// </summary>
	[DllImport(__DllName64, EntryPoint = "NDRect_get_Width", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Width_64(IntPtr rect);
    /// <summary>
    /// 32-bit setter for Width.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NDRect_put_Width", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Width_32(IntPtr rect, double val);
    /// <summary>
    /// 64-bit setter for Width.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NDRect_put_Width", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Width_64(IntPtr rect, double val);

	// Height
	[DllImport(__DllName32, EntryPoint = "NDRect_get_Height", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Height_32(IntPtr rect);
	/// <summary>
	/// 64-bit getter for Height.
	/// </summary>
	[DllImport(__DllName64, EntryPoint = "NDRect_get_Height", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	public static extern double get_Height_64(IntPtr rect);
    /// <summary>
    /// 32-bit setter for Height.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NDRect_put_Height", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Height_32(IntPtr rect, double val);
    /// <summary>
    /// 64-bit setter for Height.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NDRect_put_Height", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void put_Height_64(IntPtr rect, double val);

    /// <summary>
    /// Each ref double is marshaled as a pointer to a double. The native function must be handed
    /// four writable locations in this exact order, x1, y1, x2, y2.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NDRect_GetSides", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void GetSides_32(IntPtr rect, ref double outX1, ref double outY1, ref double outX2, ref double outY2);
    /// <summary>
    /// 64-bit twin of GetSides with the same pointer parameters.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NDRect_GetSides", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void GetSides_64(IntPtr rect, ref double outX1, ref double outY1, ref double outX2, ref double outY2);
    /// <summary>
    /// All four coordinates by value, as in N.SetSides.
    /// </summary>
    [DllImport(__DllName32, EntryPoint = "NDRect_SetSides", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void SetSides_32(IntPtr rect, double x1, double y1, double x2, double y2);
    /// <summary>
    /// 64-bit twin of SetSides.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NDRect_SetSides", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void SetSides_64(IntPtr rect, double x1, double y1, double x2, double y2);
 	/// <summary>
 	/// 32-bit Move for the NDRect_ side.
 	/// </summary>
 	[DllImport(__DllName32, EntryPoint = "NDRect_Move", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Move_32(IntPtr rect, double x, double y);
    /// <summary>
    /// 64-bit Move.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NDRect_Move", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Move_64(IntPtr rect, double x, double y);
 	/// <summary>
 	/// 32-bit Magnify.
 	/// </summary>
 	[DllImport(__DllName32, EntryPoint = "NDRect_Magnify", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Magnify_32(IntPtr rect, double x, double y);
    /// <summary>
    /// 64-bit Magnify.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NDRect_Magnify", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Magnify_64(IntPtr rect, double x, double y);
 	/// <summary>
 	/// 32-bit Position.
 	/// </summary>
 	[DllImport(__DllName32, EntryPoint = "NDRect_Position", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Position_32(IntPtr rect, double x, double y);
    /// <summary>
    /// 64-bit Position.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NDRect_Position", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Position_64(IntPtr rect, double x, double y);
 	/// <summary>
 	/// 32-bit Inset.
 	/// </summary>
 	[DllImport(__DllName32, EntryPoint = "NDRect_Inset", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Inset_32(IntPtr rect, double x, double y);
    /// <summary>
    /// 64-bit Inset.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NDRect_Inset", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Inset_64(IntPtr rect, double x, double y);
	/// <summary>
	/// 32-bit Resize, width then height.
	/// </summary>
	[DllImport(__DllName32, EntryPoint = "NDRect_Resize", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Resize_32(IntPtr rect, double w, double h);
    /// <summary>
    /// 64-bit Resize.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NDRect_Resize", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void Resize_64(IntPtr rect, double w, double h);
	/// <summary>
	/// 32-bit ResizeAndPosition, position first, then size.
	/// </summary>
	[DllImport(__DllName32, EntryPoint = "NDRect_ResizeAndPosition", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ResizeAndPosition_32(IntPtr rect, double x, double y, double w, double h);
    /// <summary>
    /// 64-bit ResizeAndPosition.
    /// </summary>
    [DllImport(__DllName64, EntryPoint = "NDRect_ResizeAndPosition", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void ResizeAndPosition_64(IntPtr rect, double x, double y, double w, double h);
  }

	#endregion
}
}
