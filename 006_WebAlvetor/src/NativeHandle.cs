[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[System.Security.SecuritySafeCriticalAttribute]
internal partial struct NativeHandle : IStateCommittable, IValidatable
{
	/// <summary>
	/// Each native entry point is imported twice under the same EntryPoint name: once from the
	/// 32-bit library and once, with a 64 suffix, from the 64-bit one. Every wrapper below picks
	/// one by testing Product.Uses32Bit. All imports use Cdecl and UTF-16 strings. SetLastError
	/// makes the runtime keep the native last-error code for Marshal.GetLastWin32Error.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	private static class NativeMethods
	{
		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_New", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern System.IntPtr NTransform_New(System.IntPtr parent, System.IntPtr source);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_New", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern System.IntPtr NTransform_New64(System.IntPtr parent, System.IntPtr source);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_Delete", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_Delete(System.IntPtr handle);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_Delete", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_Delete64(System.IntPtr handle);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_Compare", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int NTransform_Compare(System.IntPtr handle, System.IntPtr other, int mode);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_Compare", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int NTransform_Compare64(System.IntPtr handle, System.IntPtr other, int mode);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_GetValueHash", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int NTransform_GetValueHash(System.IntPtr handle);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_GetValueHash", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int NTransform_GetValueHash64(System.IntPtr handle);

		/// <summary>
		/// The string comes back as a BSTR. The MarshalAs attribute makes the marshaler build the
		/// managed string from it.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_get_String", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public static extern string NTransform_get_String(System.IntPtr handle);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_get_String", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public static extern string NTransform_get_String64(System.IntPtr handle);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_put_String", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_put_String(System.IntPtr handle, string text);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_put_String", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_put_String64(System.IntPtr handle, string text);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_GetTransform", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_GetTransform(System.IntPtr handle, ref double a, ref double b, ref double c, ref double d, ref double dx, ref double dy);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_GetTransform", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_GetTransform64(System.IntPtr handle, ref double a, ref double b, ref double c, ref double d, ref double dx, ref double dy);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_SetTransform", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_SetTransform(System.IntPtr handle, double a, double b, double c, double d, double dx, double dy);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_SetTransform", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_SetTransform64(System.IntPtr handle, double a, double b, double c, double d, double dx, double dy);

		/// <summary>
		/// This overload takes the last argument as a ref double, so the native side gets the
		/// address of a caller variable.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_GetElement", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern double NTransform_GetElement(System.IntPtr handle, int row, int column, int flags, int option, ref double value);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_GetElement", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern double NTransform_GetElement64(System.IntPtr handle, int row, int column, int flags, int option, ref double value);

		/// <summary>
		/// This overload takes the last argument as a raw pointer. The two-argument GetElement
		/// wrapper passes IntPtr.Zero here, so no output variable is supplied.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_GetElement", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern double NTransform_GetElement(System.IntPtr handle, int row, int column, int flags, int option, System.IntPtr value);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_GetElement", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern double NTransform_GetElement64(System.IntPtr handle, int row, int column, int flags, int option, System.IntPtr value);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_Reset", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_Reset(System.IntPtr handle);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_Reset", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_Reset64(System.IntPtr handle);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_Invert", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_Invert(System.IntPtr handle);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_Invert", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_Invert64(System.IntPtr handle);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_Translate", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_Translate(System.IntPtr handle, double dx, double dy);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_Translate", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_Translate64(System.IntPtr handle, double dx, double dy);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_Rotate", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_Rotate(System.IntPtr handle, double angle, double centerX, double centerY);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_Rotate", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_Rotate64(System.IntPtr handle, double angle, double centerX, double centerY);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_RotateRadians", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_RotateRadians(System.IntPtr handle, double radians, double centerX, double centerY);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_RotateRadians", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_RotateRadians64(System.IntPtr handle, double radians, double centerX, double centerY);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_Magnify", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_Magnify(System.IntPtr handle, double scaleX, double scaleY, double centerX, double centerY);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_Magnify", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_Magnify64(System.IntPtr handle, double scaleX, double scaleY, double centerX, double centerY);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTransform_Skew", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_Skew(System.IntPtr handle, double angleX, double angleY, double centerX, double centerY);

		[System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTransform_Skew", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern void NTransform_Skew64(System.IntPtr handle, double angleX, double angleY, double centerX, double centerY);
	}

	/// <summary>
	/// Raw pointer to the native transform object. It is the only state, so copying the struct
	/// copies the pointer, and all copies refer to the same native object.
	/// </summary>
	private nint handle;

	/// <summary>
	/// Registers the pointer with NativeHandleHolder.AddReference. Commit later calls
	/// ReleaseReference on the same pointer, so the two are meant to pair up.
	/// </summary>
	private NativeHandle(nint value)
	{
		handle = value;
		NativeHandleHolder.AddReference(handle);
	}

	/// <summary>
	/// Stores the pointer without calling NativeHandleHolder.AddReference, unlike the private
	/// constructor.
	/// </summary>
	internal NativeHandle(bool owned, nint value)
	{
		handle = value;
	}

	/// <summary>
	/// Returns true only when the pointer is zero, that is, when no native object is attached.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public bool IsSatisfied()
	{
		return handle == System.IntPtr.Zero;
	}

	/// <summary>
	/// Yields the pointer value as text via Utilities.FormatPointer. It does not read the native
	/// object; SetText writes through the native put_String entry instead.
	/// </summary>
	public string GetText()
	{
		return Utilities.FormatPointer(handle);
	}

	internal nint GetHandle()
	{
		return handle;
	}

	/// <summary>
	/// Equality here is pointer identity: two values are equal only when they hold the same
	/// address. Two distinct native transforms with equal matrices are therefore not equal;
	/// IsEqualTo compares their contents instead.
	/// </summary>
	public override bool Equals(object obj)
	{
		return obj is NativeHandle && this == (NativeHandle)obj;
	}

	/// <summary>
	/// Hashes the pointer, not the matrix, which keeps it consistent with Equals and ==. ValueHash
	/// gives a hash computed on the native side.
	/// </summary>
	public override int GetHashCode()
	{
		return handle.GetHashCode();
	}

	/// <summary>
	/// Compares the stored addresses only; no native call is made.
	/// </summary>
	public static bool operator ==(NativeHandle left, NativeHandle right)
	{
		return left.handle == right.handle;
	}

	public static bool operator !=(NativeHandle left, NativeHandle right)
	{
		return !(left.handle == right.handle);
	}

	/// <summary>
	/// Deletes the native object and then releases the reference taken by the private constructor.
	/// The struct still holds the old address afterwards, so no member should be called again on
	/// this value or any copy of it.
	/// </summary>
	public void Commit()
	{
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NTransform_Delete(handle);
		}
		else
		{
			NativeMethods.NTransform_Delete64(handle);
		}
		// Release comes after the delete, so the holder drops its reference only once the native
		// object is gone.
		NativeHandleHolder.ReleaseReference(handle);
	}

	/// <summary>
	/// Calls the native compare in mode 1 and treats any nonzero result as equal. The content check
	/// happens on the native side, unlike the == operator.
	/// </summary>
	public bool IsEqualTo(NativeHandle other)
	{
		return (WebAlvetor.IG.Internal.Product.Uses32Bit ? NativeMethods.NTransform_Compare(handle, other.handle, 1) : NativeMethods.NTransform_Compare64(handle, other.handle, 1)) != 0;
	}

	/// <summary>
	/// Calls the same native compare in mode 0 and returns its integer result unchanged. This
	/// method and IsEqualTo differ only in the mode argument.
	/// </summary>
	public int Compare(NativeHandle other)
	{
		if (!WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			return NativeMethods.NTransform_Compare64(handle, other.handle, 0);
		}
		return NativeMethods.NTransform_Compare(handle, other.handle, 0);
	}

	/// <summary>
	/// Hash computed by the native library from the object's value, as opposed to GetHashCode,
	/// which hashes the address.
	/// </summary>
	public int ValueHash()
	{
		if (!WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			return NativeMethods.NTransform_GetValueHash64(handle);
		}
		return NativeMethods.NTransform_GetValueHash(handle);
	}

	/// <summary>
	/// Passes the text to the native put_String entry, marshalled as a UTF-16 string.
	/// </summary>
	public void SetText(string text)
	{
		// Runs ErrorThrower.Default() before the native call, as Invert also does; the other
		// wrappers here do not.
		ErrorThrower.Default();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NTransform_put_String(handle, text);
		}
		else
		{
			NativeMethods.NTransform_put_String64(handle, text);
		}
	}

	/// <summary>
	/// The six components are passed by reference so the native call can write them into the
	/// caller's variables. Their order is a, b, c, d, dx, dy, the same order SetTransform takes.
	/// </summary>
	public void GetTransform(ref double a, ref double b, ref double c, ref double d, ref double dx, ref double dy)
	{
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NTransform_GetTransform(handle, ref a, ref b, ref c, ref d, ref dx, ref dy);
		}
		else
		{
			NativeMethods.NTransform_GetTransform64(handle, ref a, ref b, ref c, ref d, ref dx, ref dy);
		}
	}

	/// <summary>
	/// Replaces the native matrix with the six given components, in the same a, b, c, d, dx, dy
	/// order that GetTransform returns, so a get-then-set round trip keeps each value in place.
	/// </summary>
	public void SetTransform(double a, double b, double c, double d, double dx, double dy)
	{
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NTransform_SetTransform(handle, a, b, c, d, dx, dy);
		}
		else
		{
			NativeMethods.NTransform_SetTransform64(handle, a, b, c, d, dx, dy);
		}
	}

	/// <summary>
	/// Reads one element with flags and option both 0 and a null output pointer, so only the return
	/// value carries the result. Like the other wrappers, this one tests !Uses32Bit first; only the
	/// branch order differs.
	/// </summary>
	public double GetElement(int row, int column)
	{
		if (!WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			return NativeMethods.NTransform_GetElement64(handle, row, column, 0, 0, System.IntPtr.Zero);
		}
		return NativeMethods.NTransform_GetElement(handle, row, column, 0, 0, System.IntPtr.Zero);
	}

	/// <summary>
	/// Full form of the element read: flags, option and an output variable are passed through to
	/// the native call unchanged, and the native return value is returned as is.
	/// </summary>
	public double GetElement(int row, int column, int flags, int option, ref double value)
	{
		if (!WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			return NativeMethods.NTransform_GetElement64(handle, row, column, flags, option, ref value);
		}
		return NativeMethods.NTransform_GetElement(handle, row, column, flags, option, ref value);
	}

	/// <summary>
	/// Calls the native reset on the object in place; no new handle is created.
	/// </summary>
	public void Reset()
	{
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NTransform_Reset(handle);
		}
		else
		{
			NativeMethods.NTransform_Reset64(handle);
		}
	}

	/// <summary>
	/// Inverts the native matrix in place, after running ErrorThrower.Default() like SetText.
	/// </summary>
	public void Invert()
	{
		ErrorThrower.Default();
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NTransform_Invert(handle);
		}
		else
		{
			NativeMethods.NTransform_Invert64(handle);
		}
	}

	/// <summary>
	/// Applies an offset of dx, dy to the native transform in place.
	/// </summary>
	public void Translate(double dx, double dy)
	{
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NTransform_Translate(handle, dx, dy);
		}
		else
		{
			NativeMethods.NTransform_Translate64(handle, dx, dy);
		}
	}

	/// <summary>
	/// Rotates the native transform in place about the point centerX, centerY, using the
	/// NTransform_Rotate entry.
	/// </summary>
	public void Rotate(double angle, double centerX, double centerY)
	{
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NTransform_Rotate(handle, angle, centerX, centerY);
		}
		else
		{
			NativeMethods.NTransform_Rotate64(handle, angle, centerX, centerY);
		}
	}

	/// <summary>
	/// Takes the same arguments as Rotate but calls the separate NTransform_RotateRadians entry.
	/// </summary>
	public void RotateRadians(double radians, double centerX, double centerY)
	{
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NTransform_RotateRadians(handle, radians, centerX, centerY);
		}
		else
		{
			NativeMethods.NTransform_RotateRadians64(handle, radians, centerX, centerY);
		}
	}

	/// <summary>
	/// Scales by separate x and y factors about the point centerX, centerY, so Magnify(2, 1, cx,
	/// cy) stretches only horizontally around that point.
	/// </summary>
	public void Magnify(double scaleX, double scaleY, double centerX, double centerY)
	{
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NTransform_Magnify(handle, scaleX, scaleY, centerX, centerY);
		}
		else
		{
			NativeMethods.NTransform_Magnify64(handle, scaleX, scaleY, centerX, centerY);
		}
	}

	/// <summary>
	/// Skews by separate x and y angles about the point centerX, centerY, changing the native
	/// object in place.
	/// </summary>
	public void Skew(double angleX, double angleY, double centerX, double centerY)
	{
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			NativeMethods.NTransform_Skew(handle, angleX, angleY, centerX, centerY);
		}
		else
		{
			NativeMethods.NTransform_Skew64(handle, angleX, angleY, centerX, centerY);
		}
	}
}
