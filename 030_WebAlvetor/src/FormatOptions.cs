/*
 * Wraps one native rectangle object, held as an IntPtr handle, and sends each operation to an
 * exported function of a native library. At every call it checks Product.Uses32Bit to choose
 * between the 32-bit and the 64-bit export. The private constructor registers the handle through
 * AtomHandles.vur, and Advance deletes the native object and then passes the same pointer to
 * AtomHandles.vus; the internal (bool, IntPtr) constructor wraps a pointer without registering it.
 * Most FormatOptions setters call ProductGuard.apfl before reaching native code, but SetPin and
 * SetContext do not. The nested NativeDoubleRect reuses the handle of a FormatOptions to reach the
 * NDRect exports, and two private static classes hold the P/Invoke declarations for both groups of
 * exports.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Internal;

/// <summary>
/// Struct that wraps a native rectangle
/// </summary>
[StructLayout(LayoutKind.Auto)]
[System.Security.SecuritySafeCritical]
internal struct FormatOptions : IAtomBase, IAtomHandle
{
	/// <summary>
	/// This pointer is the whole state of the struct. Because FormatOptions is a value type, every
	/// copy carries the same pointer, so all copies reach one native rectangle, and a change made
	/// through any copy is seen through all of them. IsValid, ==, != and GetHashCode all read this
	/// field directly and never call native code.
	/// </summary>
	private IntPtr handle;

	// Creates and assigns a new instance of the rectangle wrapping a preallocated implementation
	private FormatOptions(IntPtr a) { handle = a; AtomHandles.vur(handle); }
	// Wraps an existing implementation without registering it.
	// The bool part of the method signature does nothing
	internal FormatOptions(bool a, IntPtr b) { handle = b; }
	// Returns true if the object is invalid
	public bool IsValid { get { return handle == IntPtr.Zero; } }
	/// <summary>
	/// Returns the string representation of the rectangle
	/// </summary>
	/// <returns>The string representation of the rectangle</returns>
	public string ReadString() { return AtomText.sbd(handle); }
	// Returns the inner implementation
	internal IntPtr GetHandle() { return handle; }
	// Only here to keep the compiler happy
	public override bool Equals(object a) { return a is FormatOptions && this == (FormatOptions) a; }
	/// <summary>
	/// Hashes the pointer value, which matches == because that operator also compares pointers. Two
	/// wrappers over different native objects with identical sides therefore hash and compare as
	/// different here. To compare contents, use IsEqualValue, which asks the native side.
	/// </summary>
	public override int GetHashCode() { return handle.GetHashCode(); }

	/// <summary>
	/// Value equal comparison method
	/// </summary>
	public static bool operator ==(FormatOptions a, FormatOptions b) { return a.handle == b.handle; }

	/// <summary>
	/// Not Value equal comparison method
	/// </summary>
	public static bool operator !=(FormatOptions a, FormatOptions b) { return a.handle != b.handle; }

	/// <summary>
	/// Cleans up the rectangle and releases all associated resources
	/// </summary>
	public void Advance()
	{
		// The native object is deleted first, through the export that matches Product.Uses32Bit.
		// Only after that is the pointer handed to AtomHandles.vus below.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectDelete32(handle);
		else
			NativeRectMethods.NRectDelete64(handle);

		// Receives the same pointer value that was just passed to the native delete, which pairs
		// it with the vur call made by the private constructor. The field itself is not cleared,
		// so this copy and any other copies keep the old pointer, and IsValid and == still see it.
		AtomHandles.vus(handle);
	}

	/// <summary>
	/// Compares the values of this and another rectangle
	/// </summary>
	/// <param name="a">The rectangle to compare</param>
	public bool IsEqualValue(FormatOptions a)
	{
		// Passes mode 1 to NRect_Compare and turns the int result into a bool. A native result of
		// 0 gives false, and any other value, for example 1 or -1, gives true.
		if (Product.Uses32Bit)
			return NativeRectMethods.NRectCompare32(handle, a.handle, 1) != 0;

		// Runs the same mode-1 comparison through the 64-bit export, and is reached when
		// Product.Uses32Bit is false.
		return NativeRectMethods.NRectCompare64(handle, a.handle, 1) != 0;
	}

	/// <summary>
	/// Compares this rectangle to another rectangle
	/// </summary>
	/// <param name="a">The rectangle to compare</param>
	public int CompareTo(FormatOptions a)
	{
		// Passes mode 0 and returns the native int unchanged. What its sign or size means is set
		// by the native function, not by this wrapper.
		if (Product.Uses32Bit)
			return NativeRectMethods.NRectCompare32(handle, a.handle, 0);

		// The 64-bit counterpart of the mode-0 comparison, with the int result again returned as
		// is.
		return NativeRectMethods.NRectCompare64(handle, a.handle, 0);
	}

	/// <summary>
	/// Sets the rectangle from a string
	/// </summary>
	public void SetText(string a)
	{
		// Called before the bitness check. If it throws, the native string setter is never reached
		// and the rectangle keeps its current sides.
		ProductGuard.apfl();
		// The string goes out as UTF-16 because the import declares CharSet.Unicode. Reading sides
		// from that text happens entirely inside the native export.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectPutString32(handle, a);
		else
			NativeRectMethods.NRectPutString64(handle, a);
	}

	/// <summary>
	/// Sets the top coordinate
	/// </summary>
	public void SetTop(double a)
	{
		// The guard runs before any native work, as it does in the other coordinate setters.
		ProductGuard.apfl();
		// Sends the value as given, and this wrapper does no range checking on it.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectPutTop32(handle, a);
		else
			NativeRectMethods.NRectPutTop64(handle, a);
	}

	/// <summary>
	/// Sets the left coordinate
	/// </summary>
	public void SetLeft(double a)
	{
		// Guard call first, in the same position as in SetTop.
		ProductGuard.apfl();
		// Sends the left coordinate without comparing it with the current right edge.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectPutLeft32(handle, a);
		else
			NativeRectMethods.NRectPutLeft64(handle, a);
	}

	/// <summary>
	/// Sets the bottom coordinate
	/// </summary>
	public void SetBottom(double a)
	{
		// Same guard call placed ahead of the native setter.
		ProductGuard.apfl();
		// Sends the bottom coordinate as given, with no check against the top.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectPutBottom32(handle, a);
		else
			NativeRectMethods.NRectPutBottom64(handle, a);
	}

	/// <summary>
	/// Sets the right coordinate
	/// </summary>
	public void SetRight(double a)
	{
		// Same guard call, made before the native write.
		ProductGuard.apfl();
		// Sends the right coordinate without comparing it with the left edge.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectPutRight32(handle, a);
		else
			NativeRectMethods.NRectPutRight64(handle, a);
	}

	/// <summary>
	/// Sets the width
	/// </summary>
	public void SetWidth(double a)
	{
		// Guard call ahead of the native width setter.
		ProductGuard.apfl();
		// Sends the width as given, so a zero or negative value reaches native code unchanged.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectPutWidth32(handle, a);
		else
			NativeRectMethods.NRectPutWidth64(handle, a);
	}

	/// <summary>
	/// Sets the height
	/// </summary>
	public void SetHeight(double a)
	{
		// Guard call ahead of the native height setter.
		ProductGuard.apfl();
		// Sends the height as given, so a zero or negative value reaches native code unchanged.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectPutHeight32(handle, a);
		else
			NativeRectMethods.NRectPutHeight64(handle, a);
	}

	/// <summary>
	/// Sets all four sides
	/// </summary>
	public void SetSides(double a, double b, double c, double d)
	{
		// The guard runs once for all four values.
		ProductGuard.apfl();
		// The four values go to NRect_SetSides in the order a, b, c, d. Which side each argument
		// sets is decided by that export, so callers must keep this order.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectSetSides32(handle, a, b, c, d);
		else
			NativeRectMethods.NRectSetSides64(handle, a, b, c, d);
	}

	/// <summary>
	/// Moves the rectangle
	/// </summary>
	public void Move(double a, double b)
	{
		// Guard call before the move.
		ProductGuard.apfl();
		// Both offsets go to NRect_Move in argument order, a and then b.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectMove32(handle, a, b);
		else
			NativeRectMethods.NRectMove64(handle, a, b);
	}

	/// <summary>
	/// Magnifies the rectangle
	/// </summary>
	public void Magnify(double a, double b)
	{
		// Guard call before magnifying.
		ProductGuard.apfl();
		// Sends both factors in order to NRect_Magnify, with no check on zero or negative values.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectMagnify32(handle, a, b);
		else
			NativeRectMethods.NRectMagnify64(handle, a, b);
	}

	/// <summary>
	/// Sets the position of the rectangle
	/// </summary>
	public void SetPosition(double a, double b)
	{
		// Guard call before repositioning.
		ProductGuard.apfl();
		// Sends both values in order to NRect_Position.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectPosition32(handle, a, b);
		else
			NativeRectMethods.NRectPosition64(handle, a, b);
	}

	/// <summary>
	/// Insets the rectangle
	/// </summary>
	public void Inset(double a, double b)
	{
		// Guard call before the inset.
		ProductGuard.apfl();
		// Sends both amounts in order to NRect_Inset, and this wrapper does not check their sign.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectInset32(handle, a, b);
		else
			NativeRectMethods.NRectInset64(handle, a, b);
	}

	/// <summary>
	/// Gets the pin
	/// </summary>
	public int GetPin()
	{
		// Reads the pin as an int directly from the native object. This read path makes no guard
		// call.
		if (Product.Uses32Bit)
			return NativeRectMethods.NRectGetPin32(handle);

		// The 64-bit read of the same int value.
		return NativeRectMethods.NRectGetPin64(handle);
	}

	/// <summary>
	/// Sets the pin
	/// </summary>
	public void SetPin(int a)
	{
		// Unlike the coordinate setters, SetPin makes no call to ProductGuard.apfl before it
		// writes.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectPutPin32(handle, a);
		else
			NativeRectMethods.NRectPutPin64(handle, a);
	}

	/// <summary>
	/// Resizes the rectangle
	/// </summary>
	public void Resize(double a, double b)
	{
		// Guard call before resizing.
		ProductGuard.apfl();
		// Sends the two sizes in order to NRect_Resize.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectResize32(handle, a, b);
		else
			NativeRectMethods.NRectResize64(handle, a, b);
	}

	/// <summary>
	/// Resizes and positions the rectangle
	/// </summary>
	public void ResizeAndPosition(double a, double b, double c, double d)
	{
		// The guard runs once before the combined resize-and-position call.
		ProductGuard.apfl();
		// Sends all four doubles in order a, b, c, d in one native call, rather than calling
		// Resize and then SetPosition.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectResizeAndPosition32(handle, a, b, c, d);
		else
			NativeRectMethods.NRectResizeAndPosition64(handle, a, b, c, d);
	}

	/// <summary>
	/// Intersects the rectangle a with the rectangle b.
	/// </summary>
	public static void Intersect(FormatOptions a, FormatOptions b)
	{
		// Static method, so the guard is called once for the pair of rectangles.
		ProductGuard.apfl();
		// Only the two pointers are passed, so the structs a and b themselves are not changed.
		// Whatever the native intersection writes ends up in the native objects those pointers
		// address, and it is visible through every copy of either wrapper.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectIntersect32(a.handle, b.handle);
		else
			NativeRectMethods.NRectIntersect64(a.handle, b.handle);
	}

	/// <summary>
	/// Sets the context of the rectangle
	/// </summary>
	public void SetContext(string a, bool b, IntPtr c, bool d, IntPtr e)
	{
		// No guard call is made here. Both bool arguments use the default P/Invoke bool
		// marshaling, a 4-byte value with false as 0, and both IntPtr values are passed through as
		// raw pointers.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectSetContext32(handle, a, b, c, d, e);
		else
			NativeRectMethods.NRectSetContext64(handle, a, b, c, d, e);
	}

	/// <summary>
	/// Gets the context of the rectangle
	/// </summary>
	public BoundingBox GetContext()
	{
		// A local that receives the context from native code.
		BoundingBox a;
		// Giving the local a value satisfies C#'s rule that a variable must be definitely assigned
		// before it is passed by ref.
		a = default(BoundingBox);
		// The local is passed by ref, so the chosen export writes directly into it.
		if (Product.Uses32Bit)
			NativeRectMethods.NRectGetContext32(handle, ref a);
		else
			NativeRectMethods.NRectGetContext64(handle, ref a);

		// Returns whatever the native call left in the local.
		return a;
	}

	/// <summary>
	/// A view over the same native object as a FormatOptions. It never registers or deletes the
	/// pointer, so the native object is released only through the FormatOptions it came from. Its
	/// accessors call the NDRect exports, and only SetString calls ProductGuard.apfl.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	[System.Security.SecuritySafeCritical]
	internal struct NativeDoubleRect : IAtomHandle
	{
		/// <summary>
		/// Set once in the constructor and never reassigned. A zero value means there is no native
		/// object, as IsValid reports.
		/// </summary>
		private IntPtr handle;

		// Creates a new instance wrapping the implementation of the given rectangle
		public NativeDoubleRect(FormatOptions a)
		{
			// Copies the pointer, not the rectangle, so both wrappers reach one native object.
			// After Advance on the source, this struct still holds the old pointer value.
			handle = a.handle;
		}
		// Returns true if the object is invalid
		public bool IsValid { get { return handle == IntPtr.Zero; } }
		// Only here to keep the compiler happy
		public override bool Equals(object a) { return a is NativeDoubleRect && this == (NativeDoubleRect) a; }
		/// <summary>
		/// Hashes the pointer, which is consistent with == comparing pointers.
		/// </summary>
		public override int GetHashCode() { return handle.GetHashCode(); }

		/// <summary>
		/// Value equal comparison method
		/// </summary>
		public static bool operator ==(NativeDoubleRect a, NativeDoubleRect b) { return a.handle == b.handle; }

		/// <summary>
		/// Not Value equal comparison method
		/// </summary>
		public static bool operator !=(NativeDoubleRect a, NativeDoubleRect b) { return a.handle != b.handle; }

		/// <summary>
		/// Sets the rectangle from a string
		/// </summary>
		public void SetString(string a)
		{
			// SetString is the only NativeDoubleRect method that calls the guard.
			ProductGuard.apfl();
			// The string is sent as UTF-16 to NDRect_put_String, and the native side parses it.
			if (Product.Uses32Bit)
				NativeDoubleRectMethods.NDRectPutString32(handle, a);
			else
				NativeDoubleRectMethods.NDRectPutString64(handle, a);
		}

		/// <summary>
		/// Gets the top coordinate of the rectangle
		/// </summary>
		public double GetTop()
		{
			// Read fresh from the native object on every call. Nothing is cached, so a change made
			// through the owning FormatOptions shows up here at once.
			if (Product.Uses32Bit)
				return NativeDoubleRectMethods.NDRectGetTop32(handle);

			// The 64-bit read of the top coordinate.
			return NativeDoubleRectMethods.NDRectGetTop64(handle);
		}

		/// <summary>
		/// Sets the top coordinate of the rectangle
		/// </summary>
		public void SetTop(double a)
		{
			// Writes directly, without the guard call that FormatOptions.SetTop makes.
			if (Product.Uses32Bit)
				NativeDoubleRectMethods.NDRectPutTop32(handle, a);
			else
				NativeDoubleRectMethods.NDRectPutTop64(handle, a);
		}

		/// <summary>
		/// Gets the left coordinate of the rectangle
		/// </summary>
		public double GetLeft()
		{
			// Each call crosses into native code to read the left coordinate.
			if (Product.Uses32Bit)
				return NativeDoubleRectMethods.NDRectGetLeft32(handle);

			// The 64-bit read of the left coordinate.
			return NativeDoubleRectMethods.NDRectGetLeft64(handle);
		}

		/// <summary>
		/// Sets the left coordinate of the rectangle
		/// </summary>
		public void SetLeft(double a)
		{
			// Sends the value without a guard call and without checking it against the right edge.
			if (Product.Uses32Bit)
				NativeDoubleRectMethods.NDRectPutLeft32(handle, a);
			else
				NativeDoubleRectMethods.NDRectPutLeft64(handle, a);
		}

		/// <summary>
		/// Gets the bottom coordinate of the rectangle
		/// </summary>
		public double GetBottom()
		{
			// Read fresh from native code, like the other getters.
			if (Product.Uses32Bit)
				return NativeDoubleRectMethods.NDRectGetBottom32(handle);

			// The 64-bit read of the bottom coordinate.
			return NativeDoubleRectMethods.NDRectGetBottom64(handle);
		}

		/// <summary>
		/// Sets the bottom coordinate of the rectangle
		/// </summary>
		public void SetBottom(double a)
		{
			// Unguarded write, passed through as given.
			if (Product.Uses32Bit)
				NativeDoubleRectMethods.NDRectPutBottom32(handle, a);
			else
				NativeDoubleRectMethods.NDRectPutBottom64(handle, a);
		}

		/// <summary>
		/// Gets the right coordinate of the rectangle
		/// </summary>
		public double GetRight()
		{
			// Read fresh on each call.
			if (Product.Uses32Bit)
				return NativeDoubleRectMethods.NDRectGetRight32(handle);

			// The 64-bit read of the right coordinate.
			return NativeDoubleRectMethods.NDRectGetRight64(handle);
		}

		/// <summary>
		/// Sets the right coordinate of the rectangle
		/// </summary>
		public void SetRight(double a)
		{
			// Unguarded write of the right coordinate.
			if (Product.Uses32Bit)
				NativeDoubleRectMethods.NDRectPutRight32(handle, a);
			else
				NativeDoubleRectMethods.NDRectPutRight64(handle, a);
		}

		/// <summary>
		/// Gets the width of the rectangle
		/// </summary>
		public double GetWidth()
		{
			// Reads the width from native code rather than computing it from the two edges in
			// managed code.
			if (Product.Uses32Bit)
				return NativeDoubleRectMethods.NDRectGetWidth32(handle);

			// The 64-bit read of the width.
			return NativeDoubleRectMethods.NDRectGetWidth64(handle);
		}

		/// <summary>
		/// Sets the width of the rectangle
		/// </summary>
		public void SetWidth(double a)
		{
			// Unguarded write, so a zero or negative width reaches native code unchanged.
			if (Product.Uses32Bit)
				NativeDoubleRectMethods.NDRectPutWidth32(handle, a);
			else
				NativeDoubleRectMethods.NDRectPutWidth64(handle, a);
		}

		/// <summary>
		/// Gets the height of the rectangle
		/// </summary>
		public double GetHeight()
		{
			// Reads the height from native code rather than computing it from the edges.
			if (Product.Uses32Bit)
				return NativeDoubleRectMethods.NDRectGetHeight32(handle);

			// The 64-bit read of the height.
			return NativeDoubleRectMethods.NDRectGetHeight64(handle);
		}

		/// <summary>
		/// Sets the height of the rectangle
		/// </summary>
		public void SetHeight(double a)
		{
			// Unguarded write of the height, passed through as given.
			if (Product.Uses32Bit)
				NativeDoubleRectMethods.NDRectPutHeight32(handle, a);
			else
				NativeDoubleRectMethods.NDRectPutHeight64(handle, a);
		}

		/// <summary>
		/// Gets the four sides of the rectangle
		/// </summary>
		public void GetSides(ref double a, ref double b, ref double c, ref double d)
		{
			// NDRect_GetSides writes into the four ref arguments in the order a, b, c, d, which
			// matches SetSides below. Because they are ref and not out, C# requires the caller to
			// assign each one before the call.
			if (Product.Uses32Bit)
				NativeDoubleRectMethods.NDRectGetSides32(handle, ref a, ref b, ref c, ref d);
			else
				NativeDoubleRectMethods.NDRectGetSides64(handle, ref a, ref b, ref c, ref d);
		}

		/// <summary>
		/// Sets the four sides of the rectangle
		/// </summary>
		public void SetSides(double a, double b, double c, double d)
		{
			// Uses the same a, b, c, d order that GetSides fills, so a read followed by a write
			// keeps each side in its place.
			if (Product.Uses32Bit)
				NativeDoubleRectMethods.NDRectSetSides32(handle, a, b, c, d);
			else
				NativeDoubleRectMethods.NDRectSetSides64(handle, a, b, c, d);
		}

		/// <summary>
		/// Moves the rectangle
		/// </summary>
		public void Move(double a, double b)
		{
			// Sends both offsets in order, with no guard call.
			if (Product.Uses32Bit)
				NativeDoubleRectMethods.NDRectMove32(handle, a, b);
			else
				NativeDoubleRectMethods.NDRectMove64(handle, a, b);
		}

		/// <summary>
		/// Magnifies the rectangle
		/// </summary>
		public void Magnify(double a, double b)
		{
			// Sends both factors in order, unguarded.
			if (Product.Uses32Bit)
				NativeDoubleRectMethods.NDRectMagnify32(handle, a, b);
			else
				NativeDoubleRectMethods.NDRectMagnify64(handle, a, b);
		}

		/// <summary>
		/// Positions the rectangle
		/// </summary>
		public void Position(double a, double b)
		{
			// Sends both values in order to NDRect_Position.
			if (Product.Uses32Bit)
				NativeDoubleRectMethods.NDRectPosition32(handle, a, b);
			else
				NativeDoubleRectMethods.NDRectPosition64(handle, a, b);
		}

		/// <summary>
		/// Insets the rectangle
		/// </summary>
		public void Inset(double a, double b)
		{
			// Sends both amounts in order to NDRect_Inset, unguarded.
			if (Product.Uses32Bit)
				NativeDoubleRectMethods.NDRectInset32(handle, a, b);
			else
				NativeDoubleRectMethods.NDRectInset64(handle, a, b);
		}

		/// <summary>
		/// Resizes the rectangle
		/// </summary>
		public void Resize(double a, double b)
		{
			// Sends both sizes in order to NDRect_Resize.
			if (Product.Uses32Bit)
				NativeDoubleRectMethods.NDRectResize32(handle, a, b);
			else
				NativeDoubleRectMethods.NDRectResize64(handle, a, b);
		}

		/// <summary>
		/// Intersects the rectangle a with the rectangle b.
		/// </summary>
		public static void Intersect(NativeDoubleRect a, NativeDoubleRect b)
		{
			// Calls NRect_Intersect from NativeRectMethods, the same export that
			// FormatOptions.Intersect uses, but with the pointers held by these views and without
			// a guard call.
			if (Product.Uses32Bit)
				NativeRectMethods.NRectIntersect32(a.handle, b.handle);
			else
				NativeRectMethods.NRectIntersect64(a.handle, b.handle);
		}
	}

	// Bunch of needed P/Invokes
	[System.Security.SuppressUnmanagedCodeSecurity]
	private static class NativeDoubleRectMethods
	{
		/// <summary>
		/// Every export is declared twice with the same entry point, once against the 32-bit
		/// library file and once against the 64-bit one. The runtime loads a library file when one
		/// of its imports is first called, so calls that follow Product.Uses32Bit touch only the
		/// file it selects. The BStr return attribute makes the marshaler build a managed string
		/// from the returned BSTR and then free that BSTR.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_get_String", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string NDRectGetString32(IntPtr a);
		/// <summary>
		/// The 64-bit twin, with the same BSTR return handling.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_get_String", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string NDRectGetString64(IntPtr a);
		/// <summary>
		/// CharSet.Unicode sends the string as a UTF-16 pointer, and ExactSpelling stops the
		/// runtime from trying names with an A or W suffix.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_put_String", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectPutString32(IntPtr a, string b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_put_String", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectPutString64(IntPtr a, string b);
		/// <summary>
		/// Cdecl means the caller removes the arguments from the stack. SetLastError makes the
		/// runtime save the thread's last error after the call, so Marshal.GetLastWin32Error can
		/// read it.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_get_Top", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NDRectGetTop32(IntPtr a);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_get_Top", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NDRectGetTop64(IntPtr a);
		/// <summary>
		/// Each put export takes the pointer first and the new value second.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_put_Top", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectPutTop32(IntPtr a, double b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_put_Top", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectPutTop64(IntPtr a, double b);
		/// <summary>
		/// Each get export takes only the pointer and returns a double.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_get_Left", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NDRectGetLeft32(IntPtr a);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_get_Left", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NDRectGetLeft64(IntPtr a);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_put_Left", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectPutLeft32(IntPtr a, double b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_put_Left", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectPutLeft64(IntPtr a, double b);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_get_Bottom", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NDRectGetBottom32(IntPtr a);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_get_Bottom", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NDRectGetBottom64(IntPtr a);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_put_Bottom", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectPutBottom32(IntPtr a, double b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_put_Bottom", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectPutBottom64(IntPtr a, double b);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_get_Right", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NDRectGetRight32(IntPtr a);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_get_Right", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NDRectGetRight64(IntPtr a);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_put_Right", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectPutRight32(IntPtr a, double b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_put_Right", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectPutRight64(IntPtr a, double b);
		/// <summary>
		/// Width and height have their own exports, so callers read them directly instead of
		/// subtracting edges.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_get_Width", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NDRectGetWidth32(IntPtr a);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_get_Width", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NDRectGetWidth64(IntPtr a);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_put_Width", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectPutWidth32(IntPtr a, double b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_put_Width", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectPutWidth64(IntPtr a, double b);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_get_Height", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NDRectGetHeight32(IntPtr a);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_get_Height", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NDRectGetHeight64(IntPtr a);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_put_Height", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectPutHeight32(IntPtr a, double b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_put_Height", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectPutHeight64(IntPtr a, double b);
		/// <summary>
		/// The ref double parameters are marshaled as pointers to the caller's four doubles, which
		/// the export fills.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_GetSides", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectGetSides32(IntPtr a, ref double b, ref double c, ref double d, ref double e);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_GetSides", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectGetSides64(IntPtr a, ref double b, ref double c, ref double d, ref double e);
		/// <summary>
		/// Takes the four sides by value, in the same order that NDRect_GetSides returns them.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_SetSides", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectSetSides32(IntPtr a, double b, double c, double d, double e);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_SetSides", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectSetSides64(IntPtr a, double b, double c, double d, double e);
		/// <summary>
		/// The Move, Magnify, Position, Inset and Resize exports all take the pointer followed by
		/// two doubles.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_Move", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectMove32(IntPtr a, double b, double c);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_Move", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectMove64(IntPtr a, double b, double c);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_Magnify", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectMagnify32(IntPtr a, double b, double c);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_Magnify", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectMagnify64(IntPtr a, double b, double c);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_Position", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectPosition32(IntPtr a, double b, double c);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_Position", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectPosition64(IntPtr a, double b, double c);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_Inset", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectInset32(IntPtr a, double b, double c);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_Inset", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectInset64(IntPtr a, double b, double c);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NDRect_Resize", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectResize32(IntPtr a, double b, double c);
		/// <summary>
		/// The last NDRect import: the 64-bit resize, called by NativeDoubleRect.Resize.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NDRect_Resize", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NDRectResize64(IntPtr a, double b, double c);
	}

	// Bunch of needed P/Invokes
	[System.Security.SuppressUnmanagedCodeSecurity]
	private static class NativeRectMethods
	{
		/// <summary>
		/// Takes two pointers and returns the new native object's pointer as an IntPtr.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_New", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern IntPtr NRectNew32(IntPtr a, IntPtr b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_New", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern IntPtr NRectNew64(IntPtr a, IntPtr b);
		/// <summary>
		/// The 32-bit delete that Advance calls before AtomHandles.vus.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_Delete", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectDelete32(IntPtr a);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_Delete", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectDelete64(IntPtr a);
		/// <summary>
		/// The int third argument selects the comparison: CompareTo passes 0 and IsEqualValue
		/// passes 1.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_Compare", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern int NRectCompare32(IntPtr a, IntPtr b, int c);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_Compare", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern int NRectCompare64(IntPtr a, IntPtr b, int c);
		/// <summary>
		/// Returns an int hash computed by native code from the object.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_GetValueHash", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern int NRectGetValueHash32(IntPtr a);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_GetValueHash", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern int NRectGetValueHash64(IntPtr a);
		/// <summary>
		/// The string comes back as a BSTR, which the marshaler turns into a managed string and
		/// then frees.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_get_String", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string NRectGetString32(IntPtr a);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_get_String", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string NRectGetString64(IntPtr a);
		/// <summary>
		/// Called by SetText after the guard, with the string marshaled as UTF-16.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_put_String", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPutString32(IntPtr a, string b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_put_String", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPutString64(IntPtr a, string b);
		/// <summary>
		/// The get exports for coordinates each return a double read from the object.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_get_Top", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NRectGetTop32(IntPtr a);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_get_Top", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NRectGetTop64(IntPtr a);
		/// <summary>
		/// The put exports for coordinates take the pointer and one double, and are called by the
		/// coordinate setters.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_put_Top", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPutTop32(IntPtr a, double b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_put_Top", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPutTop64(IntPtr a, double b);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_get_Left", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NRectGetLeft32(IntPtr a);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_get_Left", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NRectGetLeft64(IntPtr a);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_put_Left", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPutLeft32(IntPtr a, double b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_put_Left", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPutLeft64(IntPtr a, double b);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_get_Bottom", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NRectGetBottom32(IntPtr a);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_get_Bottom", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NRectGetBottom64(IntPtr a);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_put_Bottom", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPutBottom32(IntPtr a, double b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_put_Bottom", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPutBottom64(IntPtr a, double b);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_get_Right", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NRectGetRight32(IntPtr a);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_get_Right", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NRectGetRight64(IntPtr a);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_put_Right", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPutRight32(IntPtr a, double b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_put_Right", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPutRight64(IntPtr a, double b);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_get_Width", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NRectGetWidth32(IntPtr a);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_get_Width", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NRectGetWidth64(IntPtr a);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_put_Width", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPutWidth32(IntPtr a, double b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_put_Width", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPutWidth64(IntPtr a, double b);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_get_Height", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NRectGetHeight32(IntPtr a);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_get_Height", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern double NRectGetHeight64(IntPtr a);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_put_Height", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPutHeight32(IntPtr a, double b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_put_Height", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPutHeight64(IntPtr a, double b);
		/// <summary>
		/// Used by FormatOptions.SetSides, with the arguments in the same a, b, c, d order.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_SetSides", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectSetSides32(IntPtr a, double b, double c, double d, double e);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_SetSides", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectSetSides64(IntPtr a, double b, double c, double d, double e);
		/// <summary>
		/// The two doubles follow the pointer in the order Move receives them.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_Move", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectMove32(IntPtr a, double b, double c);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_Move", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectMove64(IntPtr a, double b, double c);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_Magnify", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectMagnify32(IntPtr a, double b, double c);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_Magnify", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectMagnify64(IntPtr a, double b, double c);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_Position", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPosition32(IntPtr a, double b, double c);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_Position", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPosition64(IntPtr a, double b, double c);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_Inset", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectInset32(IntPtr a, double b, double c);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_Inset", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectInset64(IntPtr a, double b, double c);
		/// <summary>
		/// Pin values cross as int, unlike the double coordinates.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_get_Pin", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern int NRectGetPin32(IntPtr a);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_get_Pin", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern int NRectGetPin64(IntPtr a);
		/// <summary>
		/// Called by SetPin, which makes no guard call before it.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_put_Pin", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPutPin32(IntPtr a, int b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_put_Pin", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectPutPin64(IntPtr a, int b);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_Resize", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectResize32(IntPtr a, double b, double c);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_Resize", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectResize64(IntPtr a, double b, double c);
		/// <summary>
		/// Takes the pointer plus four doubles in the order ResizeAndPosition passes them.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_ResizeAndPosition", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectResizeAndPosition32(IntPtr a, double b, double c, double d, double e);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_ResizeAndPosition", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectResizeAndPosition64(IntPtr a, double b, double c, double d, double e);
		/// <summary>
		/// Takes two object pointers and nothing else. The Intersect methods of both wrappers call
		/// it.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_Intersect", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectIntersect32(IntPtr a, IntPtr b);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_Intersect", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectIntersect64(IntPtr a, IntPtr b);
		/// <summary>
		/// Both bool parameters use the default 4-byte marshaling, and the string is sent as
		/// UTF-16.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_SetContext", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectSetContext32(IntPtr a, string b, bool c, IntPtr d, bool e, IntPtr f);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_SetContext", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectSetContext64(IntPtr a, string b, bool c, IntPtr d, bool e, IntPtr f);
		/// <summary>
		/// BoundingBox is passed by reference, so the export writes into the caller's storage, as
		/// GetContext relies on.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRect_GetContext", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectGetContext32(IntPtr a, ref BoundingBox b);
		/// <summary>
		/// The 64-bit twin used by GetContext when Product.Uses32Bit is false.
		/// </summary>
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRect_GetContext", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern void NRectGetContext64(IntPtr a, ref BoundingBox b);
	}
}
