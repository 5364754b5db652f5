/*
 * Wraps one native ImageGlue9 image object, held as a raw pointer, and forwards most operations on
 * it to P/Invoke entry points. Each forwarding method reads Product.Uses32Bit at call time. When
 * it is true the method calls the extern bound to ImageGlue9-32.dll; otherwise it calls the extern
 * bound to ImageGlue9-64.dll, and both share the same native entry point name. Lifetime is tied to
 * NativeHandleHolder: the private constructor registers the pointer, and Commit deletes the native
 * object and then releases that registration. Most operations report failure through a BStr error
 * string rather than by throwing, and ErrorThrower.Default runs before most of those native calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

#pragma warning disable IDE1006

[StructLayout (LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct ImageHandle2 : IStateCommittable, IValidatable, IEquatable<ImageHandle2>
	{
	/// <summary>
	/// The native object pointer and the struct's only field, so equality, hashing and every native
	/// call are keyed on this value alone. A default instance holds IntPtr.Zero, and nothing in
	/// this struct resets it once set.
	/// </summary>
	private IntPtr handle;

	/// <summary>
	/// Stores the pointer and then registers it with NativeHandleHolder.AddReference, so the
	/// ReleaseReference call in Commit has a matching registration. Being private, this path is
	/// reachable only from code inside this struct.
	/// </summary>
	private ImageHandle2 (IntPtr handle)
		{
		this.handle = handle;
		NativeHandleHolder.AddReference (this.handle);
		}

	/// <summary>
	/// Stores the pointer without calling AddReference. The noReference argument is never read; it
	/// exists only so this overload differs from the private one. Commit on an instance built this
	/// way still deletes the native object and calls ReleaseReference, exactly as for one made by
	/// the private constructor.
	/// </summary>
	internal ImageHandle2 (bool noReference, IntPtr handle)
		{
		this.handle = handle;
		}

	/// <summary>
	/// Returns true only when the handle is IntPtr.Zero, as in default(ImageHandle2) or an instance
	/// built from a zero pointer. Any non-zero pointer gives false, including one already passed to
	/// Commit, because the check never calls into the native library and Commit does not clear the
	/// field.
	/// </summary>
	public bool IsSatisfied ()
		{
		return handle == IntPtr.Zero;
		}

	/// <summary>
	/// Hands out the raw pointer to code in the same assembly. No NativeHandleHolder reference is
	/// added for the caller, so the value stays meaningful only while this wrapper's native object
	/// has not been committed.
	/// </summary>
	internal IntPtr GetHandle ()
		{
		return handle;
		}

	/// <summary>
	/// Returns false for null and for any boxed value that is not an ImageHandle2. Otherwise it
	/// defers to operator ==, so the comparison is pointer identity, not image content.
	/// </summary>
	public override bool Equals (object obj)
		{
		return obj is ImageHandle2 other && this == other;
		}

	/// <summary>
	/// Hashes only the pointer, which keeps equal wrappers (same handle) in the same hash bucket,
	/// as dictionaries and hash sets require.
	/// </summary>
	public override int GetHashCode ()
		{
		return handle.GetHashCode ();
		}

	/// <summary>
	/// Two wrappers are equal exactly when they hold the same pointer, whichever constructor built
	/// them. For example, default(ImageHandle2) == new ImageHandle2(true, IntPtr.Zero) is true
	/// because both fields are IntPtr.Zero.
	/// </summary>
	public static bool operator == (ImageHandle2 left, ImageHandle2 right)
		{
		return left.handle == right.handle;
		}

	/// <summary>
	/// The exact negation of ==, comparing the same single field, so both operators always agree.
	/// </summary>
	public static bool operator != (ImageHandle2 left, ImageHandle2 right)
		{
		return left.handle != right.handle;
		}

	/// <summary>
	/// The strongly typed overload used by IEquatable, which avoids the boxing that Equals(object)
	/// incurs for a struct argument. It gives the same answer as ==.
	/// </summary>
	public bool Equals (ImageHandle2 other)
		{
		return this == other;
		}

	/// <summary>
	/// Destroys the native image first and only then drops the NativeHandleHolder registration for
	/// the same pointer. The handle field is left unchanged afterwards. Because the struct is a
	/// value type, this instance and any copies made earlier still hold the old pointer value and
	/// still return false from IsSatisfied.
	/// </summary>
	public void Commit ()
		{
		// In this method the extern bound to ImageGlue9-32.dll is the one suffixed 2, while in
		// others it is the unsuffixed one. When editing any pair, match names by the DllImport
		// library, not by the suffix.
		if (Product.Uses32Bit)
			NativeMethods.NImage_Delete2 (handle);
		else
			NativeMethods.NImage_Delete (handle);
		NativeHandleHolder.ReleaseReference (handle);
		}

	/// <summary>
	/// Normalizes the path into the method's own copy of file before the native call. The caller's
	/// string variable is left as it was, and only the normalized form reaches the library,
	/// marshalled as UTF-16 because the imports use CharSet.Unicode.
	/// </summary>
	public void SetFile (String file, out String error)
		{
		PathUtilities.NormalizePath (ref file);
		// ErrorThrower.Default runs before the native call here and in most other methods that
		// carry an error out parameter. It is also called by a few that have none:
		// SetFileExtension, GetColorProfile, GetMetadata, SetFrame and Clear.
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_SetFile (handle, file, out error);
		else
			NativeMethods.NImage_SetFile2 (handle, file, out error);
		}

	/// <summary>
	/// Sends the managed array together with a separate count, and length is forwarded without
	/// being compared to data.Length. For example, a 1000-byte array with length 600 reaches the
	/// native side as the array pointer plus the count 600. Failures come back through error rather
	/// than as an exception.
	/// </summary>
	public void SetData (byte[] data, int length, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_SetData (handle, data, length, out error);
		else
			NativeMethods.NImage_SetData2 (handle, data, length, out error);
		}

	/// <summary>
	/// The data pointer travels by reference, so the native call can overwrite the caller's
	/// variable; read data again after the call instead of keeping the earlier value. length and
	/// length_alloc are 64-bit for both libraries. is64 is passed through untouched and is separate
	/// from Product.Uses32Bit, which alone chooses the library.
	/// </summary>
	public void SetDataAdopt (ref IntPtr data, Int64 length, Int64 length_alloc, bool is64, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_SetDataAdopt2 (handle, ref data, length, length_alloc, is64, out error);
		else
			NativeMethods.NImage_SetDataAdopt (handle, ref data, length, length_alloc, is64, out error);
		}

	/// <summary>
	/// Reads the mask wrapper's private handle directly, which C# allows between instances of the
	/// same struct type. Only the pointer value crosses the boundary, and the mask's
	/// NativeHandleHolder registration is not touched. invert is marshalled as a 4-byte Win32 BOOL,
	/// the P/Invoke default for bool.
	/// </summary>
	public void SetMask (ImageHandle2 mask, bool invert, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_SetMask (handle, mask.handle, invert, out error);
		else
			NativeMethods.NImage_SetMask2 (handle, mask.handle, invert, out error);
		}

	/// <summary>
	/// Like SetMask, this passes the second image's raw pointer taken straight from its field. dst
	/// is forwarded as a plain int with no range check here, so any rejection arrives through
	/// error.
	/// </summary>
	public void SetChannel (ImageHandle2 channel, int dst, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_SetChannel (handle, channel.handle, dst, out error);
		else
			NativeMethods.NImage_SetChannel2 (handle, channel.handle, dst, out error);
		}

	/// <summary>
	/// points is taken by reference, so the Matrix5x4 value is not copied at the C# call boundary.
	/// The extern marks it [In], telling the marshaller not to copy any native-side changes back
	/// into the caller's matrix.
	/// </summary>
	public void TransformColors (ref Matrix5x4 points, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_TransformColors2 (handle, ref points, out error);
		else
			NativeMethods.NImage_TransformColors (handle, ref points, out error);
		}

	/// <summary>
	/// width and height go to the native library unchanged. Zero or negative values are not
	/// filtered here, so whatever the native side does with them, including reporting an error
	/// string, is what the caller sees.
	/// </summary>
	public void Resize (int width, int height, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_Resize2 (handle, width, height, out error);
		else
			NativeMethods.NImage_Resize (handle, width, height, out error);
		}

	/// <summary>
	/// Takes nothing but the image pointer; success or failure is visible only through error.
	/// </summary>
	public void Invert (out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_Invert2 (handle, out error);
		else
			NativeMethods.NImage_Invert (handle, out error);
		}

	/// <summary>
	/// transparency crosses as a UTF-16 string, dithering as an int passed through unchanged, and
	/// merge as a 4-byte Win32 BOOL. The choice of library follows Uses32Bit like every other
	/// method.
	/// </summary>
	public void ReduceColors (String transparency, int dithering, bool merge, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_ReduceColors2 (handle, transparency, dithering, merge, out error);
		else
			NativeMethods.NImage_ReduceColors (handle, transparency, dithering, merge, out error);
		}

	/// <summary>
	/// Writes the result into the native colour object behind dst instead of returning a value.
	/// dst.GetHandle() is read at call time, so dst must already wrap a native object, and x and y
	/// are forwarded without bounds checks.
	/// </summary>
	public void GetColor (ColorHandle dst, int x, int y, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_GetColor2 (handle, dst.GetHandle (), x, y, out error);
		else
			NativeMethods.NImage_GetColor (handle, dst.GetHandle (), x, y, out error);
		}

	/// <summary>
	/// Unwraps both colour arguments to raw pointers with GetHandle before the call, while
	/// background is sent as a UTF-16 string. flags and angle pass through as given, so their
	/// meaning and any validation belong to the native side.
	/// </summary>
	public void Select (int flags, ColorHandle dst, double angle, String background, ColorHandle background2, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_Select2 (handle, flags, dst.GetHandle (), angle, background, background2.GetHandle (), out error);
		else
			NativeMethods.NImage_Select (handle, flags, dst.GetHandle (), angle, background, background2.GetHandle (), out error);
		}

	/// <summary>
	/// palette receives a native pointer and size an int count; nothing is copied into managed
	/// memory here. The caller reads the data through the pointer, and its lifetime is governed by
	/// the native side.
	/// </summary>
	public void GetPaletteData (out IntPtr palette, out int size, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_GetPaletteData (handle, out palette, out size, out error);
		else
			NativeMethods.NImage_GetPaletteData2 (handle, out palette, out size, out error);
		}

	/// <summary>
	/// Passes the native rectangle's handle, so the native call writes its result into the object r
	/// already wraps. The NativeRect argument itself is a copy, but the memory it points to is
	/// shared with the caller's instance.
	/// </summary>
	public void GetVisibleRect (NativeRect r, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_GetVisibleRect (handle, r.GetHandle (), out error);
		else
			NativeMethods.NImage_GetVisibleRect2 (handle, r.GetHandle (), out error);
		}

	/// <summary>
	/// Returns the native int directly: there is no error string, and ErrorThrower.Default is not
	/// called, as is the case for every plain getter in this struct.
	/// </summary>
	public int GetDepth ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_GetDepth (handle) : NativeMethods.NImage_GetDepth2 (handle);
		}

	/// <summary>
	/// dc receives a device-context handle produced by the native side. ReleaseHdc is the method
	/// that passes such a value back, together with the same image pointer.
	/// </summary>
	public void GetHdc (out IntPtr dc, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_GetHDC2 (handle, out dc, out error);
		else
			NativeMethods.NImage_GetHDC (handle, out dc, out error);
		}

	/// <summary>
	/// Sends dc back by value along with the image pointer; any failure is reported through error.
	/// </summary>
	public void ReleaseHdc (IntPtr dc, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_ReleaseHDC2 (handle, dc, out error);
		else
			NativeMethods.NImage_ReleaseHDC (handle, dc, out error);
		}

	/// <summary>
	/// bitmap is an opaque native handle forwarded as is. In the extern declaration the matching
	/// parameter is named dc, but it carries this bitmap value.
	/// </summary>
	public void SetBitmap (IntPtr bitmap, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_SetBitmap (handle, bitmap, out error);
		else
			NativeMethods.NImage_SetBitmap2 (handle, bitmap, out error);
		}

	/// <summary>
	/// data receives a pointer into native memory and orientation an int code. The counterpart
	/// UnlockRawData takes only the image pointer and reports nothing back.
	/// </summary>
	public void LockRawData (out IntPtr data, out int orientation, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_LockRawData2 (handle, out data, out orientation, out error);
		else
			NativeMethods.NImage_LockRawData (handle, out data, out orientation, out error);
		}

	/// <summary>
	/// Has no error output and skips ErrorThrower.Default, so nothing about the outcome of this
	/// call reaches the caller.
	/// </summary>
	public void UnlockRawData ()
		{
		if (Product.Uses32Bit)
			NativeMethods.NImage_UnlockRawData (handle);
		else
			NativeMethods.NImage_UnlockRawData2 (handle);
		}

	/// <summary>
	/// flags is forwarded unchanged. There is no error output and no ErrorThrower.Default call, so
	/// the native library's handling of the value is not visible here.
	/// </summary>
	public void SetLoadFlag (int flags)
		{
		if (Product.Uses32Bit)
			NativeMethods.NImage_SetLoadFlag2 (handle, flags);
		else
			NativeMethods.NImage_SetLoadFlag (handle, flags);
		}

	/// <summary>
	/// Calls ErrorThrower.Default although the native call returns no error string. The extension
	/// is marshalled as a UTF-16 string.
	/// </summary>
	public void SetFileExtension (String extension)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_SetFileExtension2 (handle, extension);
		else
			NativeMethods.NImage_SetFileExtension (handle, extension);
		}

	/// <summary>
	/// Forwards the int unchanged, with no error output and no ErrorThrower.Default call.
	/// </summary>
	public void SetImageGlueNamespace (int ig_custom_namespace)
		{
		if (Product.Uses32Bit)
			NativeMethods.NImage_SetImageGlueNamespace (handle, ig_custom_namespace);
		else
			NativeMethods.NImage_SetImageGlueNamespace2 (handle, ig_custom_namespace);
		}

	/// <summary>
	/// Reads a double straight from the native object. No error channel exists for this call, so
	/// the returned value is all the caller gets.
	/// </summary>
	public double GetDuration ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_Duration2 (handle) : NativeMethods.NImage_get_Duration (handle);
		}

	/// <summary>
	/// Returns the native time value as a double. SetTime writes the same property and, unlike this
	/// getter, can report a rejection through error.
	/// </summary>
	public double GetTime ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_Time2 (handle) : NativeMethods.NImage_get_Time (handle);
		}

	/// <summary>
	/// newval is sent as a double without range checks here; an unacceptable value is reported
	/// through error rather than thrown.
	/// </summary>
	public void SetTime (double newval, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_set_Time2 (handle, newval, out error);
		else
			NativeMethods.NImage_set_Time (handle, newval, out error);
		}

	/// <summary>
	/// The native BOOL is marshalled as 4 bytes, and any non-zero value reads as true.
	/// </summary>
	public bool GetAutoRotate ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_AutoRotate (handle) : NativeMethods.NImage_get_AutoRotate2 (handle);
		}

	/// <summary>
	/// newval crosses as a 4-byte BOOL; error carries any failure.
	/// </summary>
	public void SetAutoRotate (bool newval, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_set_AutoRotate (handle, newval, out error);
		else
			NativeMethods.NImage_set_AutoRotate2 (handle, newval, out error);
		}

	/// <summary>
	/// Returns the native int unchanged, with no error channel.
	/// </summary>
	public int GetTiffAlphaChannel ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_TiffAlphaChannel (handle) : NativeMethods.NImage_get_TiffAlphaChannel2 (handle);
		}

	/// <summary>
	/// newval is forwarded as an int without validation here; rejection comes back through error.
	/// </summary>
	public void SetTiffAlphaChannel (int newval, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_set_TiffAlphaChannel (handle, newval, out error);
		else
			NativeMethods.NImage_set_TiffAlphaChannel2 (handle, newval, out error);
		}

	/// <summary>
	/// The string crosses as UTF-16, and errors return as a BStr that the marshaller converts to a
	/// managed string.
	/// </summary>
	public void SetRenderingIntent (String newval, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_set_RenderingIntent (handle, newval, out error);
		else
			NativeMethods.NImage_set_RenderingIntent2 (handle, newval, out error);
		}

	/// <summary>
	/// Returns the native int code unchanged, with no error channel.
	/// </summary>
	public int GetColorSpace ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_ColorSpace (handle) : NativeMethods.NImage_get_ColorSpace2 (handle);
		}

	/// <summary>
	/// Sends the int code as given; error reports a value the native side refuses.
	/// </summary>
	public void SetColorSpace (int newval, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_set_ColorSpace (handle, newval, out error);
		else
			NativeMethods.NImage_set_ColorSpace2 (handle, newval, out error);
		}

	/// <summary>
	/// The native BOOL becomes a bool, so any non-zero result means true.
	/// </summary>
	public bool HasColorProfile ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_HasColorProfile2 (handle) : NativeMethods.NImage_get_HasColorProfile (handle);
		}

	/// <summary>
	/// data and length come back together as a native pointer and an int count, with no error
	/// string, though ErrorThrower.Default still runs first. Nothing is copied into managed memory
	/// here.
	/// </summary>
	public void GetColorProfile (out IntPtr data, out int length)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_get_ColorProfile (handle, out data, out length);
		else
			NativeMethods.NImage_get_ColorProfile2 (handle, out data, out length);
		}

	/// <summary>
	/// Returns the native flag as a bool through default 4-byte BOOL marshalling.
	/// </summary>
	public bool IsRaster ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_IsRaster2 (handle) : NativeMethods.NImage_get_IsRaster (handle);
		}

	/// <summary>
	/// width, height, stride and bpp are forwarded as plain ints. bits is a raw pointer that this
	/// method neither checks nor copies, so the memory it points to must be readable when the
	/// native call runs.
	/// </summary>
	public void SetBitmapData (int width, int height, int stride, int bpp, IntPtr bits, out String error)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_SetBitmapData (handle, width, height, stride, bpp, bits, out error);
		else
			NativeMethods.NImage_SetBitmapData2 (handle, width, height, stride, bpp, bits, out error);
		}

	/// <summary>
	/// format selects what the native side returns, and data and length receive a pointer and an
	/// int count. There is no error string, though ErrorThrower.Default still runs first.
	/// </summary>
	public void GetMetadata (int format, out IntPtr data, out int length)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_GetMetadata2 (handle, format, out data, out length);
		else
			NativeMethods.NImage_GetMetadata (handle, format, out data, out length);
		}

	/// <summary>
	/// Forwards the int unchanged, with no error output and no ErrorThrower.Default call.
	/// </summary>
	public void SetModule (int ig_module)
		{
		if (Product.Uses32Bit)
			NativeMethods.NImage_SetModule (handle, ig_module);
		else
			NativeMethods.NImage_SetModule2 (handle, ig_module);
		}

	/// <summary>
	/// size is an int here and in the extern, whose parameter is named SIZE_t. The value is passed
	/// through unchanged, with no error output.
	/// </summary>
	public void SetEpsDefaults (int size)
		{
		if (Product.Uses32Bit)
			NativeMethods.NImage_SetEPSDefaults2 (handle, size);
		else
			NativeMethods.NImage_SetEPSDefaults (handle, size);
		}

	/// <summary>
	/// Returns the native double directly, with no error channel.
	/// </summary>
	public double GetFrameRate ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_FrameRate (handle) : NativeMethods.NImage_get_FrameRate2 (handle);
		}

	/// <summary>
	/// Writes the frame index through the native put_Frame entry point. newval is not compared with
	/// any frame count here, and the call has no error output, although ErrorThrower.Default runs
	/// first.
	/// </summary>
	public void SetFrame (int newval)
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_put_Frame2 (handle, newval);
		else
			NativeMethods.NImage_put_Frame (handle, newval);
		}

	/// <summary>
	/// Wraps the pointer returned by the native call in a NativeRect built with false as its first
	/// argument. This method adds no NativeHandleHolder reference of its own for that pointer.
	/// </summary>
	public NativeRect GetSelection ()
		{
		return new NativeRect (false, Product.Uses32Bit ? NativeMethods.NImage_get_Selection2 (handle) : NativeMethods.NImage_get_Selection (handle));
		}

	/// <summary>
	/// Wraps the returned pointer the same way GetSelection does: through NativeRect's (bool,
	/// IntPtr) constructor with false, and with no NativeHandleHolder call here.
	/// </summary>
	public NativeRect GetBoundingBox ()
		{
		return new NativeRect (false, Product.Uses32Bit ? NativeMethods.NImage_get_BoundingBox (handle) : NativeMethods.NImage_get_BoundingBox2 (handle));
		}

	/// <summary>
	/// Returns the native flag as a bool; any non-zero BOOL reads as true.
	/// </summary>
	public bool IsIndirect ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_Indirect2 (handle) : NativeMethods.NImage_get_Indirect (handle);
		}

	/// <summary>
	/// Calls ErrorThrower.Default first, although the native call returns no error output.
	/// </summary>
	public void Clear ()
		{
		ErrorThrower.Default ();
		if (Product.Uses32Bit)
			NativeMethods.NImage_Clear2 (handle);
		else
			NativeMethods.NImage_Clear (handle);
		}

	/// <summary>
	/// Holds each extern as a pair: one bound to ImageGlue9-32.dll, one to ImageGlue9-64.dll, both
	/// with the same EntryPoint, so only the C# names differ. SuppressUnmanagedCodeSecurity removes
	/// the per-call unmanaged-code permission stack walk that .NET Framework code access security
	/// would otherwise perform.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
		{
		/// <summary>
		/// Every import shares these attributes. Cdecl means the caller cleans the stack.
		/// CharSet.Unicode sends strings as UTF-16. ExactSpelling stops the runtime searching for A
		/// or W suffixed names. SetLastError lets Marshal.GetLastWin32Error read the native error
		/// code after the call.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr NImage_New (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr NImage_New2 (IntPtr private_internal);

		/// <summary>
		/// Bound to the 32-bit library despite the 2 suffix, which is why Commit calls this one
		/// when Uses32Bit is true.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_Delete2 (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_Delete (IntPtr private_internal);


		/// <summary>
		/// error is a BStr out parameter: the marshaller converts the native BSTR into a managed
		/// string and then frees it, and a null BSTR arrives as null.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_SetFile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetFile (IntPtr private_internal, String file, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_SetFile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetFile2 (IntPtr private_internal, String file, [MarshalAs (UnmanagedType.BStr)] out String error);


		/// <summary>
		/// A byte[] is blittable, so the marshaller pins it and passes a pointer to its first
		/// element for the duration of the call instead of copying it.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_SetData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetData (IntPtr private_internal, byte[] data, int length, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_SetData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetData2 (IntPtr private_internal, byte[] data, int length, [MarshalAs (UnmanagedType.BStr)] out String error);


		/// <summary>
		/// data is marshalled as a pointer to the caller's IntPtr, so a value written by the native
		/// side replaces the managed variable when the call returns.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_SetDataAdopt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetDataAdopt2 (IntPtr private_internal, ref IntPtr data, Int64 length, Int64 length_alloc, bool is64, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_SetDataAdopt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetDataAdopt (IntPtr private_internal, ref IntPtr data, Int64 length, Int64 length_alloc, bool is64, [MarshalAs (UnmanagedType.BStr)] out String error);


		/// <summary>
		/// The mask is a second native image pointer, taken from another ImageHandle2.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_SetMask", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetMask (IntPtr private_internal, IntPtr mask, bool invert, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_SetMask", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetMask2 (IntPtr private_internal, IntPtr mask, bool invert, [MarshalAs (UnmanagedType.BStr)] out String error);



		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_SetChannel", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetChannel (IntPtr private_internal, IntPtr channel, int dst, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_SetChannel", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetChannel2 (IntPtr private_internal, IntPtr channel, int dst, [MarshalAs (UnmanagedType.BStr)] out String error);


		/// <summary>
		/// [In] on a ref struct parameter stops the marshaller from copying native changes back
		/// into the managed matrix.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_TransformColors", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_TransformColors2 (IntPtr private_internal, [In] ref Matrix5x4 points,  [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_TransformColors", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_TransformColors (IntPtr private_internal, [In] ref Matrix5x4 points,  [MarshalAs (UnmanagedType.BStr)] out String error);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_Resize", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_Resize2 (IntPtr private_internal, int width, int height, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_Resize", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_Resize (IntPtr private_internal, int width, int height, [MarshalAs (UnmanagedType.BStr)] out String error);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_Invert", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_Invert2 (IntPtr private_internal, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_Invert", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_Invert (IntPtr private_internal, [MarshalAs (UnmanagedType.BStr)] out String error);


		/// <summary>
		/// transparency is a UTF-16 string, and merge is a 4-byte BOOL.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_ReduceColors", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_ReduceColors2 (IntPtr private_internal, String transparency, int dithering, bool merge, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_ReduceColors", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_ReduceColors (IntPtr private_internal, String transparency, int dithering, bool merge, [MarshalAs (UnmanagedType.BStr)] out String error);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_GetColor", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_GetColor2 (IntPtr private_internal, IntPtr dst, int x, int y, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_GetColor", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_GetColor (IntPtr private_internal, IntPtr dst, int x, int y, [MarshalAs (UnmanagedType.BStr)] out String error);


		/// <summary>
		/// dstptr and background2ptr are raw colour-object pointers, while background is a UTF-16
		/// string, so one call carries both forms of background.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_Select", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_Select2 (IntPtr private_internal, int flags, IntPtr dstptr, double angle, String background, IntPtr background2ptr, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_Select", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_Select (IntPtr private_internal, int flags, IntPtr dstptr, double angle, String background, IntPtr background2ptr, [MarshalAs (UnmanagedType.BStr)] out String error);


		/// <summary>
		/// palette and size are plain out values; the pointer is returned as is, with no copy or
		/// free by the marshaller.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_GetPaletteData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_GetPaletteData (IntPtr private_internal, out IntPtr palette, out int size, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_GetPaletteData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_GetPaletteData2 (IntPtr private_internal, out IntPtr palette, out int size, [MarshalAs (UnmanagedType.BStr)] out String error);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_GetVisibleRect", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_GetVisibleRect (IntPtr private_internal, IntPtr r, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_GetVisibleRect", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_GetVisibleRect2 (IntPtr private_internal, IntPtr r, [MarshalAs (UnmanagedType.BStr)] out String error);



		/// <summary>
		/// Returns a plain int with no error parameter.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_GetDepth", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_GetDepth (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_GetDepth", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_GetDepth2 (IntPtr private_internal);


		/// <summary>
		/// A bool return with no MarshalAs is read as a 4-byte Win32 BOOL.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_HasTransparentColor", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NImage_HasTransparentColor (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_HasTransparentColor", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NImage_HasTransparentColor2 (IntPtr private_internal);


		/// <summary>
		/// dc is an out IntPtr, so the native side writes the handle straight into the caller's
		/// variable.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_GetHDC", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_GetHDC2 (IntPtr private_internal, out IntPtr dc, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_GetHDC", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_GetHDC (IntPtr private_internal, out IntPtr dc, [MarshalAs (UnmanagedType.BStr)] out String error);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_ReleaseHDC", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_ReleaseHDC2 (IntPtr private_internal, IntPtr dc, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_ReleaseHDC", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_ReleaseHDC (IntPtr private_internal, IntPtr dc, [MarshalAs (UnmanagedType.BStr)] out String error);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_SetBitmap", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetBitmap (IntPtr private_internal, IntPtr dc, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_SetBitmap", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetBitmap2 (IntPtr private_internal, IntPtr dc, [MarshalAs (UnmanagedType.BStr)] out String error);


		/// <summary>
		/// data is an out IntPtr into native memory; orientation is an out int.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_LockRawData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_LockRawData2 (IntPtr private_internal, out IntPtr data, out int orientation, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_LockRawData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_LockRawData (IntPtr private_internal, out IntPtr data, out int orientation, [MarshalAs (UnmanagedType.BStr)] out String error);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_UnlockRawData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_UnlockRawData (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_UnlockRawData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_UnlockRawData2 (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_SetLoadFlag", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetLoadFlag2 (IntPtr private_internal, int flags);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_SetLoadFlag", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetLoadFlag (IntPtr private_internal, int flags);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_SetFileExtension", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetFileExtension2 (IntPtr private_internal, String extension);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_SetFileExtension", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetFileExtension (IntPtr private_internal, String extension);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_SetImageGlueNamespace", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetImageGlueNamespace (IntPtr private_internal, int ig_custom_namespace);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_SetImageGlueNamespace", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetImageGlueNamespace2 (IntPtr private_internal, int ig_custom_namespace);


		/// <summary>
		/// Takes a second image pointer and returns a 4-byte BOOL marshalled to bool.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_Diff", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NImage_Diff (IntPtr private_internal, IntPtr other);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_Diff", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NImage_Diff2 (IntPtr private_internal, IntPtr other);



		/// <summary>
		/// Returns a double directly and has no error parameter.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_Duration", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double NImage_get_Duration2 (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_Duration", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double NImage_get_Duration (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_Time", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double NImage_get_Time2 (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_Time", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double NImage_get_Time (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_set_Time", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_set_Time2 (IntPtr private_internal, double newval, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_set_Time", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_set_Time (IntPtr private_internal, double newval, [MarshalAs (UnmanagedType.BStr)] out String error);


		/// <summary>
		/// Returns the native BOOL as bool; any non-zero value reads as true.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_AutoRotate", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NImage_get_AutoRotate (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_AutoRotate", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NImage_get_AutoRotate2 (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_set_AutoRotate", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_set_AutoRotate (IntPtr private_internal, bool newval, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_set_AutoRotate", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_set_AutoRotate2 (IntPtr private_internal, bool newval, [MarshalAs (UnmanagedType.BStr)] out String error);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_Rotation", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_get_Rotation2 (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_Rotation", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_get_Rotation (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_TiffAlphaChannel", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_get_TiffAlphaChannel (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_TiffAlphaChannel", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_get_TiffAlphaChannel2 (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_set_TiffAlphaChannel", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_set_TiffAlphaChannel (IntPtr private_internal, int newval, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_set_TiffAlphaChannel", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_set_TiffAlphaChannel2 (IntPtr private_internal, int newval, [MarshalAs (UnmanagedType.BStr)] out String error);


		/// <summary>
		/// The BStr return attribute makes the marshaller convert the returned BSTR to a managed
		/// string and free the native copy afterwards.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_RenderingIntent", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs (UnmanagedType.BStr)]
		public static extern String NImage_get_RenderingIntent (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_RenderingIntent", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs (UnmanagedType.BStr)]
		public static extern String NImage_get_RenderingIntent2 (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_set_RenderingIntent", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_set_RenderingIntent (IntPtr private_internal, String newval, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_set_RenderingIntent", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_set_RenderingIntent2 (IntPtr private_internal, String newval, [MarshalAs (UnmanagedType.BStr)] out String error);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_ColorSpace", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_get_ColorSpace (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_ColorSpace", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_get_ColorSpace2 (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_set_ColorSpace", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_set_ColorSpace (IntPtr private_internal, int newval, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_set_ColorSpace", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_set_ColorSpace2 (IntPtr private_internal, int newval, [MarshalAs (UnmanagedType.BStr)] out String error);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_HasColorProfile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NImage_get_HasColorProfile2 (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_HasColorProfile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NImage_get_HasColorProfile (IntPtr private_internal);


		/// <summary>
		/// No error parameter: data and length are plain out values written by the native side.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_ColorProfile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_get_ColorProfile (IntPtr private_internal, out IntPtr data, out int length);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_ColorProfile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_get_ColorProfile2 (IntPtr private_internal, out IntPtr data, out int length);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_IsRaster", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NImage_get_IsRaster2 (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_IsRaster", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NImage_get_IsRaster (IntPtr private_internal);


		/// <summary>
		/// bits is an IntPtr, so the pixel memory is passed as a raw address without marshalling or
		/// copying.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_SetBitmapData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetBitmapData (IntPtr private_internal, int width, int height, int stride, int bpp, IntPtr bits, [MarshalAs (UnmanagedType.BStr)] out String error);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_SetBitmapData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetBitmapData2 (IntPtr private_internal, int width, int height, int stride, int bpp, IntPtr bits, [MarshalAs (UnmanagedType.BStr)] out String error);


		/// <summary>
		/// format is an input int; data and length come back as raw out values.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_GetMetadata", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_GetMetadata2 (IntPtr private_internal, int format, out IntPtr data, out int length);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_GetMetadata", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_GetMetadata (IntPtr private_internal, int format, out IntPtr data, out int length);


		/// <summary>
		/// Like the other BStr-returning imports, the returned string is converted and then freed
		/// by the marshaller.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_ClippingPath", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs (UnmanagedType.BStr)]
		public static extern String NImage_get_ClippingPath (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_ClippingPath", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs (UnmanagedType.BStr)]
		public static extern String NImage_get_ClippingPath2 (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs (UnmanagedType.BStr)]
		public static extern String NImage_get_Type (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs (UnmanagedType.BStr)]
		public static extern String NImage_get_Type2 (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_SetModule", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetModule (IntPtr private_internal, int ig_module);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_SetModule", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetModule2 (IntPtr private_internal, int ig_module);


		/// <summary>
		/// The size value is declared as a 32-bit int in both bindings, matching what
		/// SetEpsDefaults passes.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_SetEPSDefaults", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetEPSDefaults2 (IntPtr private_internal, int SIZE_t);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_SetEPSDefaults", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_SetEPSDefaults (IntPtr private_internal, int SIZE_t);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_FrameCount", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_get_FrameCount2 (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_FrameCount", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_get_FrameCount (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_FrameRate", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double NImage_get_FrameRate (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_FrameRate", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double NImage_get_FrameRate2 (IntPtr private_internal);


		/// <summary>
		/// Returns the current frame as a plain int, with no error parameter.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_Frame", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_get_Frame2 (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_Frame", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_get_Frame (IntPtr private_internal);


		/// <summary>
		/// The native setter takes the new index as an int and returns nothing.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_put_Frame", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_put_Frame2 (IntPtr private_internal, int newval);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_put_Frame", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_put_Frame (IntPtr private_internal, int newval);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_Width", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_get_Width2 (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_Width", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_get_Width (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_Height", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_get_Height (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_Height", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_get_Height2 (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_HasRealRes", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NImage_get_HasRealRes2 (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_HasRealRes", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NImage_get_HasRealRes (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_HRes", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double NImage_get_HRes (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_HRes", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double NImage_get_HRes2 (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_VRes", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double NImage_get_VRes (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_VRes", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern double NImage_get_VRes2 (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_Orientation", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_get_Orientation2 (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_Orientation", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_get_Orientation (IntPtr private_internal);


		/// <summary>
		/// Takes flags as an int and returns an int result directly.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_ApplyOrientation", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_ApplyOrientation2 (IntPtr private_internal, int flags);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_ApplyOrientation", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int NImage_ApplyOrientation (IntPtr private_internal, int flags);


		/// <summary>
		/// format goes out as a UTF-16 string, and the BStr result is converted to a managed string
		/// and then freed by the marshaller.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_GetInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs (UnmanagedType.BStr)]
		public static extern String NImage_GetInfo2 (IntPtr private_internal, String format);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_GetInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs (UnmanagedType.BStr)]
		public static extern String NImage_GetInfo (IntPtr private_internal, String format);


		/// <summary>
		/// Returns a raw pointer that GetSelection wraps in a NativeRect.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_Selection", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr NImage_get_Selection2 (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_Selection", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr NImage_get_Selection (IntPtr private_internal);


		/// <summary>
		/// Returns a raw pointer that GetBoundingBox wraps in a NativeRect.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_BoundingBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr NImage_get_BoundingBox (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_BoundingBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr NImage_get_BoundingBox2 (IntPtr private_internal);


		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_get_Indirect", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NImage_get_Indirect2 (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_get_Indirect", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool NImage_get_Indirect (IntPtr private_internal);


		/// <summary>
		/// Takes only the image pointer and returns nothing, which is why Clear has no error
		/// output.
		/// </summary>
		[DllImport ("ImageGlue9-32.dll", EntryPoint = "NImage_Clear", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_Clear2 (IntPtr private_internal);
		[DllImport ("ImageGlue9-64.dll", EntryPoint = "NImage_Clear", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NImage_Clear (IntPtr private_internal);
		}
	}

#pragma warning restore IDE1006
