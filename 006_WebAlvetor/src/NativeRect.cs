/*
 * Wraps a rectangle that lives in a native library behind a raw pointer and forwards every read,
 * edit and comparison to exported C functions, picking the 32-bit or 64-bit build of that library
 * on each call from Product.Uses32Bit. A NativeRect built through its private constructor
 * registers its pointer with NativeHandleHolder, and Commit later deletes the native rectangle and
 * releases that registration, so those two calls bracket the native object's lifetime.
 * NativeRectView copies the pointer out of a NativeRect and works on the same native rectangle
 * through a second export family, the NDRect functions, without registering or deleting anything.
 * Equality and hashing on both structs look only at the pointer, while SameAs and CompareTo ask
 * the library to compare values. Because each struct holds nothing but a pointer, every copy of
 * either struct acts on one shared native rectangle.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using WebAlvetor.IG;
using WebAlvetor.IG.Internal;

#region NativeRect

/// <summary>
/// Handle to a floating point 2D rectangle held by the native library
/// </summary>
[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct NativeRect : IStateCommittable, IValidatable {
	#region Fields
	/// <summary>
	/// Pointer to the native rectangle; zero means no rectangle is held, and IsSatisfied then
	/// returns true. ==, !=, Equals and GetHashCode all use this value alone, so two wrappers
	/// around different native rectangles with identical sides are unequal under == yet can still
	/// match under SameAs. SameAs passes mode 1 to NRect_Compare and treats any nonzero result as a
	/// match, while CompareTo passes mode 0 and hands back the raw int.
	/// </summary>
	private IntPtr m_rect;
	#endregion
	#region Construct
	/// <summary>
	/// The only constructor that registers the pointer. Because copies of the struct share the
	/// pointer, a reference taken here stays counted until Commit runs on any copy that holds the
	/// same value, and Commit both deletes the native rectangle and releases the reference.
	/// </summary>
	private NativeRect(IntPtr pRect)
		{
		// The pointer is stored exactly as passed; a zero pointer is not rejected here and still
		// goes on to AddReference.
		m_rect = pRect;
		// Adds one reference per construction. Commit calls NRect_Delete first and
		// ReleaseReference second, both with this same pointer value.
		NativeHandleHolder.AddReference(m_rect);
		}

	/// <summary>
	/// Wrap an existing handle without taking a reference
	/// </summary>
	internal NativeRect(bool attach, IntPtr pRect)
		{
		// Stores the pointer without calling NativeHandleHolder.AddReference, so wrapping a handle
		// this way leaves the holder's count for that pointer unchanged.
		m_rect = pRect;
		}
	#endregion
	/// <summary>
	/// True if object is not loaded
	/// </summary>
	public bool IsSatisfied()
		{ return m_rect == IntPtr.Zero; }
	/// <summary>
	/// Text form of the native handle
	/// </summary>
	public string ToText()
		{ return Utilities.FormatPointer(m_rect); }
	/// <summary>
	/// Internal use only
	/// </summary>
	internal IntPtr GetHandle() 
		{ return m_rect; } 
	/// <summary>
	/// Comparison operator
	/// </summary>								
	public override bool Equals(object o) 
		{ return (o is NativeRect) && this == (NativeRect)o; }
	/// <summary>
	/// Comparison hash method
	/// </summary>
	public override int GetHashCode()
		{return m_rect.GetHashCode();}

	/// <summary>
	/// Comparison operator
	/// </summary>
	public static bool operator == (NativeRect a, NativeRect b) 
		{ return a.m_rect == b.m_rect; } 
	/// <summary>
	/// Not equal comparison operator
	/// </summary>
	public static bool operator != (NativeRect a, NativeRect b) 
		{ return !(a.m_rect == b.m_rect); } 
			
	#region Methods
	/// <summary>
	/// Delete the native rectangle and release the reference to it
	/// </summary>
	public void Commit() 
		{ if (Product.Uses32Bit) RectInterop.NRectDelete(m_rect); else RectInterop.NRectDelete64(m_rect); NativeHandleHolder.ReleaseReference(m_rect); }
	#endregion
	/// <summary>
	/// True if this rectangle has the same values as specified rectangle
	/// </summary>
	public bool SameAs(NativeRect rt) 
		{ 	return (Product.Uses32Bit ? RectInterop.NRectCompare(m_rect, rt.m_rect, 1) : RectInterop.NRectCompare64(m_rect, rt.m_rect, 1)) != 0; }
	/// <summary>
	/// Compare this rectangle with specified rectangle
	/// </summary>
	public int CompareTo(NativeRect rt) 
		{ return Product.Uses32Bit ? RectInterop.NRectCompare(m_rect, rt.m_rect, 0) : RectInterop.NRectCompare64(m_rect, rt.m_rect, 0); }
	/// <summary>
	/// Set the rectangle from a string of format <code>[ x0 y0, x1 y1 ]</code>
	/// </summary>
	public void SetText(string value) 
		{	ErrorThrower.Default(); if (Product.Uses32Bit) RectInterop.NRectPutString(m_rect,value); else RectInterop.NRectPutString64(m_rect,value); }
	/// <summary>
	/// The rectangle as a string of format <code>[ x0 y0, x1 y1 ]</code>
	/// </summary>
	public string GetText() 
		{	ErrorThrower.Default(); return Product.Uses32Bit ? RectInterop.NRectGetString(m_rect) : RectInterop.NRectGetString64(m_rect); }
	/// <summary>
	/// Top side of rectangle as double
	/// </summary>
	public void SetTop(double value) 
		{	ErrorThrower.Default(); if (Product.Uses32Bit) RectInterop.NRectPutTop(m_rect,value); else RectInterop.NRectPutTop64(m_rect,value); }
	/// <summary>
	/// Left side of rectangle as double
	/// </summary>
	public void SetLeft(double value) 
		{	ErrorThrower.Default(); if (Product.Uses32Bit) RectInterop.NRectPutLeft(m_rect,value); else RectInterop.NRectPutLeft64(m_rect,value); }
	/// <summary>
	/// Bottom side of rectangle as double
	/// </summary>
	public void SetBottom(double value) 
		{	ErrorThrower.Default(); if (Product.Uses32Bit) RectInterop.NRectPutBottom(m_rect,value); else RectInterop.NRectPutBottom64(m_rect,value); }
	/// <summary>
	/// Right side of rectangle as double
	/// </summary>
	public void SetRight(double value)
		{	ErrorThrower.Default(); if (Product.Uses32Bit) RectInterop.NRectPutRight(m_rect,value); else RectInterop.NRectPutRight64(m_rect,value); }
	/// <summary>
	/// Width of rectangle as double
	/// </summary>
	public void SetWidth(double value) 
		{	ErrorThrower.Default(); if (Product.Uses32Bit) RectInterop.NRectPutWidth(m_rect,value); else RectInterop.NRectPutWidth64(m_rect,value); }
	/// <summary>
	/// Height of rectangle as double
	/// </summary>
	public void SetHeight(double value) 
		{	ErrorThrower.Default(); if (Product.Uses32Bit) RectInterop.NRectPutHeight(m_rect,value); else RectInterop.NRectPutHeight64(m_rect,value); }
	#region Control
	/// <summary>
	/// Controls which rectangle values to stabilize when rect resizes
	/// </summary>
	public int GetPin() 
		{ return Product.Uses32Bit ? RectInterop.NRectGetPin(m_rect) : RectInterop.NRectGetPin64(m_rect); } 
	/// <summary>
	/// Controls which rectangle values to stabilize when rect resizes
	/// </summary>
	public void SetPin(int value) 
		{ if (Product.Uses32Bit) RectInterop.NRectPutPin(m_rect,value); else RectInterop.NRectPutPin64(m_rect,value); }
	/// <summary>
	/// Move all four sides of rectangle and update width/height
	/// </summary>
	public void SetSides(double left, double top, double right, double bottom) {
		// Runs before the native call in each NativeRect method from SetText through Intersect.
		// GetPin, SetPin, SetContext, GetContext, Commit, SameAs and CompareTo go straight to
		// their exports without it.
		ErrorThrower.Default();
		// Both library builds export NRect_SetSides under one name, so the flag only decides which
		// DLL the call binds to. For example, SetSides(0, 0, 100, 50) hands the library left 0,
		// top 0, right 100 and bottom 50 in that order; any change to width and height is worked
		// out inside the library.
		if (Product.Uses32Bit)
			RectInterop.NRectSetSides(m_rect,left,top,right,bottom);
		else
			RectInterop.NRectSetSides64(m_rect,left,top,right,bottom);
		}
	/// <summary>
	/// Move rectangle and update width/height to keep orientation
	/// </summary>
	public void Move(double x, double y) {
		// Goes to NRect_Move, while Position goes to NRect_Position. Both pass x and y through
		// unchanged, so any difference between shifting the rectangle and placing it is decided
		// entirely by the library.
		ErrorThrower.Default();
		// The same pointer is passed to either build; only the DLL differs.
		if (Product.Uses32Bit)
			RectInterop.NRectMove(m_rect,x,y);
		else
			RectInterop.NRectMove64(m_rect,x,y);
		}
	/// <summary>
	/// Magnify rectangle by some amount
	/// </summary>
	public void Magnify(double x, double y) {
		// x and y reach NRect_Magnify as two independent doubles, so the two axes can be changed
		// by different amounts in one call. Nothing here checks the range, so zero or negative
		// values reach the library as given.
		ErrorThrower.Default();
		if (Product.Uses32Bit)
			RectInterop.NRectMagnify(m_rect,x,y);
		else
			RectInterop.NRectMagnify64(m_rect,x,y);
		}
	/// <summary>
	/// Position rectangle and update width/height to keep orientation
	/// </summary>
	public void Position(double x, double y) {
		// x and y are forwarded unchanged. The pin value stored through SetPin lives on the same
		// native object, so this call sees whatever pin was last set on any copy of the wrapper.
		ErrorThrower.Default();
		if (Product.Uses32Bit)
			RectInterop.NRectPosition(m_rect,x,y);
		else
			RectInterop.NRectPosition64(m_rect,x,y);
		}
	/// <summary>
	/// Inset or outset rectangle based on offsets from left/right or top/bottom
	/// </summary>
	public void Inset(double x, double y) {
		// Both offsets go to NRect_Inset as passed and keep their sign, so a negative amount
		// reaches the library as a negative inset rather than being turned into its absolute
		// value.
		ErrorThrower.Default();
		if (Product.Uses32Bit)
			RectInterop.NRectInset(m_rect,x,y);
		else
			RectInterop.NRectInset64(m_rect,x,y);
		}
	/// <summary>
	/// Resize rectangle, updating width/height, dependent on control flags
	/// </summary>
	public void Resize(double width, double height) {
		// width and height are passed straight to NRect_Resize. Nothing on the managed side
		// rejects zero or negative sizes.
		ErrorThrower.Default();
		if (Product.Uses32Bit)
			RectInterop.NRectResize(m_rect,width,height);
		else
			RectInterop.NRectResize64(m_rect,width,height);
		}
	/// <summary>
	/// Position and resize rectangle, updating width/height, dependent on control flags
	/// </summary>
	public void ResizeAndPosition(double x, double y, double width, double height) {
		// Sends position and size in one native call, in the order x, y, width, height. Callers
		// therefore do not see the in-between state that separate Position and Resize calls would
		// leave on the shared rectangle.
		ErrorThrower.Default();
		if (Product.Uses32Bit)
			RectInterop.NRectResizeAndPosition(m_rect, x, y, width, height);
		else
			RectInterop.NRectResizeAndPosition64(m_rect, x, y, width, height);
		}
	/// <summary>
	/// Intersect this rectangle with specified rectangle using controls specified in resulting rectangle
	/// </summary>
	public static void Intersect(NativeRect currentRect, NativeRect clipRect) {
		// Both arguments are copied in by value, but only their pointers are copied. currentRect's
		// pointer fills the export's rect slot and clipRect's fills the other slot, so whatever
		// the library writes into currentRect's native rectangle is seen by every wrapper holding
		// that pointer.
		ErrorThrower.Default();
		if (Product.Uses32Bit)
			RectInterop.NRectIntersect(currentRect.m_rect, clipRect.m_rect);
		else
			RectInterop.NRectIntersect64(currentRect.m_rect, clipRect.m_rect);
		}
	/// <summary>
	/// Internal use only.
	/// </summary>
	public void SetContext(string DataSize, bool copyData, IntPtr pSourceData, bool setPin, IntPtr pPinOffsets) {
		// No ErrorThrower call precedes this. Because of CharSet.Unicode, DataSize is marshaled as
		// a UTF-16 string, and the two bools become four-byte Win32 BOOL values, the P/Invoke
		// default. The two IntPtr arguments pass as raw addresses, so the memory they point at
		// must stay valid at least for the duration of the call.
		if (Product.Uses32Bit)
			RectInterop.NRectSetContext(m_rect,DataSize,copyData,pSourceData,setPin,pPinOffsets);
		else
			RectInterop.NRectSetContext64(m_rect,DataSize,copyData,pSourceData,setPin,pPinOffsets);
		}
	/// <summary>
	/// Internal use only.
	/// </summary>
	public RectContext GetContext() {
	// Starts from the type's default value, so any part the export does not fill comes back as
	// that default.
	RectContext value = default(RectContext);
			// value goes by ref, so the export receives the address of this local and writes into
			// it in place.
			if (Product.Uses32Bit)
			RectInterop.NRectGetContext(m_rect, ref value);
			else
			RectInterop.NRectGetContext64(m_rect, ref value);
		// Returns whatever the export left in value.
		return value;
		}

	#endregion
	#region Nested Type: NativeRectView

	/// <summary>
	/// Floating point 2D rectangle viewed through a borrowed handle
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	[SecuritySafeCritical]
	internal partial struct NativeRectView : IValidatable
		{
		/// <summary>
		/// Same pointer value as the NativeRect it came from. This struct never calls AddReference,
		/// ReleaseReference or NRect_Delete, so it depends on its source for the rectangle's
		/// lifetime and keeps holding the old pointer value after that source's Commit.
		/// </summary>
		private IntPtr m_rect;
		/// <summary>
		/// Reads the enclosing struct's private field directly, which C# allows for nested types.
		/// Nothing is registered, and a NativeRect holding zero yields a view for which IsSatisfied
		/// returns true.
		/// </summary>
		public NativeRectView(NativeRect rect)
			{ m_rect = rect.m_rect; }
		/// <summary>
		/// indicates whether handle is initialized or not
		/// </summary>
		public bool IsSatisfied()
			{ return m_rect == IntPtr.Zero; }
		/// <summary>
		/// Comparison operator
		/// </summary>								
		public override bool Equals(object o) 
			{ return (o is NativeRectView) && this == (NativeRectView)o; }
		/// <summary>
		/// Comparison hash method
		/// </summary>
		public override int GetHashCode()
			{return m_rect.GetHashCode();}
		/// <summary>
		/// Comparison operator
		/// </summary>
		public static bool operator == (NativeRectView a, NativeRectView b) 
			{ return a.m_rect==b.m_rect; } 
		/// <summary>
		/// Not equal comparison operator
		/// </summary>
		public static bool operator != (NativeRectView a, NativeRectView b) 
			{ return !(a.m_rect==b.m_rect); } 

		#region Methods
		/// <summary>
		/// The only view method that calls ErrorThrower.Default() before going native. It writes
		/// the text form through NDRect_put_String, the NDRect counterpart of NativeRect.SetText.
		/// </summary>
		public void SetText(string value)
			{ ErrorThrower.Default(); if (Product.Uses32Bit) DoubleRectInterop.NDRectPutString(m_rect,value); else DoubleRectInterop.NDRectPutString64(m_rect,value); }
		/// <summary>
		/// This getter and the accessors below pass the pointer to the matching NDRect export and
		/// return or forward the double unchanged; no conversion, rounding or range check happens
		/// on the managed side.
		/// </summary>
		public double GetTop()
			{ return Product.Uses32Bit ? DoubleRectInterop.NDRectGetTop(m_rect) : DoubleRectInterop.NDRectGetTop64(m_rect); }
		/// <summary>
		/// Writes one side only. Whether the other sides or the width and height follow it is
		/// decided in the library.
		/// </summary>
		public void SetTop(double value)
			{ if (Product.Uses32Bit) DoubleRectInterop.NDRectPutTop(m_rect,value); else DoubleRectInterop.NDRectPutTop64(m_rect,value); }
		public double GetLeft()
			{ return Product.Uses32Bit ? DoubleRectInterop.NDRectGetLeft(m_rect) : DoubleRectInterop.NDRectGetLeft64(m_rect); }
		public void SetLeft(double value)
			{ if (Product.Uses32Bit) DoubleRectInterop.NDRectPutLeft(m_rect,value); else DoubleRectInterop.NDRectPutLeft64(m_rect,value); }
		public double GetBottom()
			{ return Product.Uses32Bit ? DoubleRectInterop.NDRectGetBottom(m_rect) : DoubleRectInterop.NDRectGetBottom64(m_rect); }
		public void SetBottom(double value)
			{ if (Product.Uses32Bit) DoubleRectInterop.NDRectPutBottom(m_rect,value); else DoubleRectInterop.NDRectPutBottom64(m_rect,value); }
		public double GetRight()
			{ return Product.Uses32Bit ? DoubleRectInterop.NDRectGetRight(m_rect) : DoubleRectInterop.NDRectGetRight64(m_rect); }
		public void SetRight(double value)
			{ if (Product.Uses32Bit) DoubleRectInterop.NDRectPutRight(m_rect,value); else DoubleRectInterop.NDRectPutRight64(m_rect,value); }
		/// <summary>
		/// Width is read back from the library rather than computed here from the sides, so it
		/// reports whatever the native rectangle currently stores.
		/// </summary>
		public double GetWidth()
			{ return Product.Uses32Bit ? DoubleRectInterop.NDRectGetWidth(m_rect) : DoubleRectInterop.NDRectGetWidth64(m_rect); }
		public void SetWidth(double value)
			{ if (Product.Uses32Bit) DoubleRectInterop.NDRectPutWidth(m_rect,value); else DoubleRectInterop.NDRectPutWidth64(m_rect,value); }
		/// <summary>
		/// Height is likewise read from the library, not derived from top and bottom on the managed
		/// side.
		/// </summary>
		public double GetHeight()
			{ return Product.Uses32Bit ? DoubleRectInterop.NDRectGetHeight(m_rect) : DoubleRectInterop.NDRectGetHeight64(m_rect); }
		public void SetHeight(double value)
			{ if (Product.Uses32Bit) DoubleRectInterop.NDRectPutHeight(m_rect,value); else DoubleRectInterop.NDRectPutHeight64(m_rect,value); }
		/// <summary>
		/// Because of ref, C# requires each argument to be definitely assigned before the call, for
		/// example double l = 0, t = 0, r = 0, b = 0. The export then writes into those four
		/// variables through their addresses in the order left, top, right, bottom.
		/// </summary>
		public void GetSides(ref double left, ref double top, ref double right, ref double bottom) {
			// Both builds export NDRect_GetSides, so the caller's variables are filled the same
			// way whichever DLL is used.
			if (Product.Uses32Bit)
				DoubleRectInterop.NDRectGetSides(m_rect, ref left, ref top, ref right, ref bottom);
			else
				DoubleRectInterop.NDRectGetSides64(m_rect, ref left, ref top, ref right, ref bottom);
			}
		/// <summary>
		/// Unlike NativeRect.SetSides, this does not call ErrorThrower.Default(), and it goes
		/// through NDRect_SetSides with the same left, top, right, bottom order.
		/// </summary>
		public void SetSides(double left, double top, double right, double bottom) {
			if (Product.Uses32Bit)
				DoubleRectInterop.NDRectSetSides(m_rect,left,top,right,bottom);
			else
				DoubleRectInterop.NDRectSetSides64(m_rect,left,top,right,bottom);
			}
		/// <summary>
		/// Forwards x and y to NDRect_Move on the shared pointer, so the change is visible through
		/// the NativeRect this view was built from.
		/// </summary>
		public void Move(double x, double y) {
			if (Product.Uses32Bit)
				DoubleRectInterop.NDRectMove(m_rect,x,y);
			else
				DoubleRectInterop.NDRectMove64(m_rect,x,y);
			}
		/// <summary>
		/// Sends both axis values to NDRect_Magnify unchanged, with no range check.
		/// </summary>
		public void Magnify(double x, double y) {
			if (Product.Uses32Bit)
				DoubleRectInterop.NDRectMagnify(m_rect,x,y);
			else
				DoubleRectInterop.NDRectMagnify64(m_rect,x,y);
			}
		/// <summary>
		/// Forwards x and y to NDRect_Position; any difference from Move is decided in the library.
		/// </summary>
		public void Position(double x, double y) {
			if (Product.Uses32Bit)
				DoubleRectInterop.NDRectPosition(m_rect,x,y);
			else
				DoubleRectInterop.NDRectPosition64(m_rect,x,y);
			}
		/// <summary>
		/// Forwards the two offsets to NDRect_Inset with their signs unchanged.
		/// </summary>
		public void Inset(double x, double y) {
			if (Product.Uses32Bit)
				DoubleRectInterop.NDRectInset(m_rect,x,y);
			else
				DoubleRectInterop.NDRectInset64(m_rect,x,y);
			}
		/// <summary>
		/// Forwards width and height to NDRect_Resize; zero or negative values are not filtered
		/// here.
		/// </summary>
		public void Resize(double width, double height) {
			if (Product.Uses32Bit)
				DoubleRectInterop.NDRectResize(m_rect,width,height);
			else
				DoubleRectInterop.NDRectResize64(m_rect,width,height);
			}
		/// <summary>
		/// Goes through RectInterop's NRect_Intersect rather than an NDRect export, since
		/// DoubleRectInterop declares no intersect entry. Each view's pointer is passed, so
		/// currentRect's native rectangle is the one the library receives in its rect slot.
		/// </summary>
		public static void Intersect(NativeRectView currentRect, NativeRectView clipRect) {
			if (Product.Uses32Bit)
				RectInterop.NRectIntersect(currentRect.m_rect, clipRect.m_rect);
			else
				RectInterop.NRectIntersect64(currentRect.m_rect, clipRect.m_rect);
			}
		#endregion
		}
	#endregion
	#region Nested Type: RectInterop
	/// <summary>
	/// On .NET Framework this skips the runtime's per-call stack walk for unmanaged-code permission
	/// on each export in the class. The class is private, so only NativeRect and its nested view
	/// reach these declarations.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class RectInterop {
		/// <summary>
		/// ExactSpelling stops the marshaler from probing A- or W-suffixed names, so the DLL must
		/// export NRect_New under exactly that name. SetLastError makes the runtime save the
		/// thread's last error after the call for Marshal.GetLastWin32Error. Cdecl means the caller
		/// removes the arguments from the stack.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern IntPtr NRectNew(IntPtr owner , IntPtr rect);
		/// <summary>
		/// Each 64-suffixed declaration binds the same entry point in the 64-bit DLL. The pairs
		/// differ only in DLL name, which is why each wrapper method chooses between them with
		/// Product.Uses32Bit.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern IntPtr NRectNew64(IntPtr owner , IntPtr rect);
		/// <summary>
		/// Among the methods in this file, NRect_Delete is reached only from Commit, which follows
		/// it with NativeHandleHolder.ReleaseReference.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectDelete(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectDelete64(IntPtr rect);
		/// <summary>
		/// The mode argument selects the kind of comparison. SameAs passes 1 and reads any nonzero
		/// return as equal values, so a return of 1 or -1 both count as a match; CompareTo passes 0
		/// and returns the int unchanged.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_Compare", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern int NRectCompare(IntPtr rect , IntPtr other , int mode);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_Compare", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern int NRectCompare64(IntPtr rect , IntPtr other , int mode);
		/// <summary>
		/// Returns an int for a rectangle's values. GetHashCode hashes the pointer instead, which
		/// keeps it consistent with == comparing pointers.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_GetValueHash", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern int NRectGetValueHash(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_GetValueHash", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern int NRectGetValueHash64(IntPtr rect);
		/// <summary>
		/// With a BStr return, the marshaler copies the returned BSTR into a managed string and
		/// frees it with SysFreeString, so the library must allocate that string with the
		/// SysAllocString family.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_get_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)][return: MarshalAs(UnmanagedType.BStr)]
		public static extern string NRectGetString(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_get_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)][return: MarshalAs(UnmanagedType.BStr)]
		public static extern string NRectGetString64(IntPtr rect);
		/// <summary>
		/// With CharSet.Unicode, the managed string arrives as a pointer to a null-terminated
		/// UTF-16 copy that is valid for the call, and a null string arrives as a null pointer.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_put_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPutString(IntPtr rect, string value);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_put_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPutString64(IntPtr rect, string value);
		/// <summary>
		/// Returns the top side as a double. The same get/put pattern repeats below for Left,
		/// Bottom, Right, Width and Height.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_get_Top", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NRectGetTop(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_get_Top", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NRectGetTop64(IntPtr rect);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_put_Top", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPutTop(IntPtr rect, double value);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_put_Top", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPutTop64(IntPtr rect, double value);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_get_Left", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NRectGetLeft(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_get_Left", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NRectGetLeft64(IntPtr rect);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_put_Left", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPutLeft(IntPtr rect, double value);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_put_Left", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPutLeft64(IntPtr rect, double value);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_get_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NRectGetBottom(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_get_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NRectGetBottom64(IntPtr rect);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_put_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPutBottom(IntPtr rect, double value);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_put_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPutBottom64(IntPtr rect, double value);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_get_Right", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NRectGetRight(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_get_Right", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NRectGetRight64(IntPtr rect);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_put_Right", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPutRight(IntPtr rect, double value);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_put_Right", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPutRight64(IntPtr rect, double value);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_get_Width", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NRectGetWidth(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_get_Width", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NRectGetWidth64(IntPtr rect);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_put_Width", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPutWidth(IntPtr rect, double value);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_put_Width", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPutWidth64(IntPtr rect, double value);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_get_Height", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NRectGetHeight(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_get_Height", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NRectGetHeight64(IntPtr rect);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_put_Height", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPutHeight(IntPtr rect, double value);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_put_Height", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPutHeight64(IntPtr rect, double value);
		/// <summary>
		/// Four doubles in the order left, top, right, bottom. Both managed declarations must keep
		/// this order, since the names are not checked across the native boundary.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_SetSides", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectSetSides(IntPtr rect , double left , double top , double right , double bottom);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_SetSides", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectSetSides64(IntPtr rect, double left , double top , double right , double bottom);
		/// <summary>
		/// x and y are passed as doubles with no conversion.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_Move", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectMove(IntPtr rect, double x , double y);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_Move", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectMove64(IntPtr rect, double x , double y);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_Magnify", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectMagnify(IntPtr rect , double x , double y);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_Magnify", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectMagnify64(IntPtr rect , double x , double y);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_Position", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPosition(IntPtr rect, double x , double y);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_Position", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPosition64(IntPtr rect, double x , double y);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_Inset", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectInset(IntPtr rect, double x , double y);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_Inset", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectInset64(IntPtr rect , double x , double y);
		/// <summary>
		/// Pin is a plain int; GetPin and SetPin pass it through unchanged, so any meaning of its
		/// bits is defined by the library.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_get_Pin", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern int NRectGetPin(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_get_Pin", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern int NRectGetPin64(IntPtr rect);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_put_Pin", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPutPin(IntPtr rect, int value);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_put_Pin", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectPutPin64(IntPtr rect, int value);
		/// <summary>
		/// width and height are doubles, in that order.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_Resize", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectResize(IntPtr rect , double width , double height);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_Resize", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectResize64(IntPtr rect, double width, double height);
		/// <summary>
		/// Parameter order is x, y, width, height, and ResizeAndPosition passes its arguments in
		/// the same order.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_ResizeAndPosition", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectResizeAndPosition(IntPtr rect , double x , double y , double width , double height);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_ResizeAndPosition", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectResizeAndPosition64(IntPtr rect , double x , double y , double width , double height);
		/// <summary>
		/// Called from both NativeRect.Intersect and NativeRectView.Intersect, so views also reach
		/// the NRect family here.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_Intersect", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectIntersect(IntPtr rect, IntPtr other);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_Intersect", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectIntersect64(IntPtr rect, IntPtr other);
		/// <summary>
		/// dataSize is marshaled as UTF-16, and each bool as a four-byte Win32 BOOL. The two IntPtr
		/// values are raw addresses that are not copied or pinned by the marshaler.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_SetContext", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectSetContext(IntPtr rect, string dataSize, bool copyData, IntPtr sourceData, bool setPin, IntPtr pinOffsets);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_SetContext", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectSetContext64(IntPtr rect, string dataSize, bool copyData , IntPtr sourceData , bool setPin, IntPtr pinOffsets);
		/// <summary>
		/// ref means the export receives a pointer to the caller's RectContext and writes through
		/// it. The layout it sees is whatever RectContext declares.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NRect_GetContext", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectGetContext(IntPtr rect, ref RectContext context);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NRect_GetContext", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NRectGetContext64(IntPtr rect, ref RectContext context);
	}											
	#endregion
	#region Nested Type: DoubleRectInterop
	/// <summary>
	/// Holds the NDRect exports with the same attributes as RectInterop. Only NativeRectView calls
	/// into this class; NativeRect uses RectInterop alone.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class DoubleRectInterop {
		/// <summary>
		/// The returned BSTR is copied into a managed string and freed by the marshaler, as for
		/// NRect_get_String.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_get_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)][return: MarshalAs(UnmanagedType.BStr)]
		public static extern string NDRectGetString(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_get_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)][return: MarshalAs(UnmanagedType.BStr)]
		public static extern string NDRectGetString64(IntPtr rect);
		/// <summary>
		/// Reached from NativeRectView.SetText. The string is passed as UTF-16 and a null string
		/// becomes a null pointer.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_put_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectPutString(IntPtr rect, string value);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_put_String", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectPutString64(IntPtr rect, string value);
		/// <summary>
		/// Each NDRect accessor from here through Height takes the same pointer that the NRect
		/// exports take.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_get_Top", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NDRectGetTop(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_get_Top", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NDRectGetTop64(IntPtr rect);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_put_Top", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectPutTop(IntPtr rect, double value);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_put_Top", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectPutTop64(IntPtr rect, double value);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_get_Left", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NDRectGetLeft(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_get_Left", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NDRectGetLeft64(IntPtr rect);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_put_Left", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectPutLeft(IntPtr rect, double value);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_put_Left", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectPutLeft64(IntPtr rect, double value);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_get_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NDRectGetBottom(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_get_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NDRectGetBottom64(IntPtr rect);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_put_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectPutBottom(IntPtr rect, double value);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_put_Bottom", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectPutBottom64(IntPtr rect, double value);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_get_Right", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NDRectGetRight(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_get_Right", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NDRectGetRight64(IntPtr rect);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_put_Right", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectPutRight(IntPtr rect, double value);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_put_Right", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectPutRight64(IntPtr rect, double value);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_get_Width", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NDRectGetWidth(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_get_Width", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NDRectGetWidth64(IntPtr rect);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_put_Width", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectPutWidth(IntPtr rect, double value);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_put_Width", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectPutWidth64(IntPtr rect, double value);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_get_Height", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NDRectGetHeight(IntPtr rect);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_get_Height", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern double NDRectGetHeight64(IntPtr rect);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_put_Height", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectPutHeight(IntPtr rect, double value);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_put_Height", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectPutHeight64(IntPtr rect, double value);
		/// <summary>
		/// Each ref double is marshaled as the address of the caller's eight-byte variable, so the
		/// export writes the four sides directly into those variables.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_GetSides", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectGetSides(IntPtr rect, ref double left , ref double top , ref double right , ref double bottom);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_GetSides", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectGetSides64(IntPtr rect, ref double left , ref double top , ref double right , ref double bottom);
		/// <summary>
		/// Same argument order as NRect_SetSides: left, top, right, bottom.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_SetSides", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectSetSides(IntPtr rect , double left , double top , double right , double bottom);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_SetSides", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectSetSides64(IntPtr rect, double left , double top , double right , double bottom);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_Move", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectMove(IntPtr rect, double x , double y);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_Move", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectMove64(IntPtr rect, double x , double y);
		/// <summary>
		/// Two independent doubles, one per axis, passed unchanged.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_Magnify", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectMagnify(IntPtr rect , double x , double y);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_Magnify", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectMagnify64(IntPtr rect , double x , double y);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_Position", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectPosition(IntPtr rect, double x , double y);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_Position", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectPosition64(IntPtr rect, double x , double y);
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_Inset", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectInset(IntPtr rect, double x , double y);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_Inset", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectInset64(IntPtr rect , double x , double y);
		/// <summary>
		/// width and height, in that order, matching NativeRectView.Resize.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint="NDRect_Resize", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectResize(IntPtr rect , double width , double height);
		[DllImport("ImageGlue9-64.dll", EntryPoint="NDRect_Resize", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		public static extern void NDRectResize64(IntPtr rect, double width, double height);
	}						 								
	#endregion
	}
#endregion
