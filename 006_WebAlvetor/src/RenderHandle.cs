using System;
using System.Runtime.InteropServices;
using System.Security;

/// <summary>
/// Surfaces the interface to a native render object.
/// </summary>
[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal struct RenderHandle : IStateCommittable, IValidatable
{
	private IntPtr handle;

	#region constructors

	internal RenderHandle(IntPtr ptr)
	{
		this.handle = ptr;
		// Each handle built from a pointer adds one reference, which Commit releases.
		NativeHandleHolder.AddReference(this.handle);
	}

	#endregion constructors

	#region object compare

	/// <summary>
	/// Returns true if the pointer is null.
	/// </summary>
	public bool IsSatisfied()
	{
		// True when the pointer is zero, meaning there is no native object.
		return this.handle == IntPtr.Zero;
	}

	internal IntPtr GetHandle()
	{
		return this.handle;
	}

	/// <summary>
	/// Standard override.
	/// </summary>
	/// <param name="obj">An object to compare.</param>
	/// <returns>True if the object is equal.</returns>
	public override bool Equals(object obj)
	{
		// Two handles are equal when they wrap the same pointer.
		return obj is RenderHandle && this == (RenderHandle)obj;
	}

	/// <summary>
	/// Standard override.
	/// </summary>
	/// <returns>A hash code.</returns>
	public override int GetHashCode()
	{
		return this.handle.GetHashCode();
	}

	/// <summary>
	/// Standard operator.
	/// </summary>
	/// <param name="a">One object.</param>
	/// <param name="b">Another object.</param>
	/// <returns>True if the objects are equal.</returns>
	public static bool operator ==(RenderHandle a, RenderHandle b)
	{
		return a.handle == b.handle;
	}

	/// <summary>
	/// Standard operator.
	/// </summary>
	/// <param name="a">One object.</param>
	/// <param name="b">Another object.</param>
	/// <returns>True if the objects are not equal.</returns>
	public static bool operator !=(RenderHandle a, RenderHandle b)
	{
		return a.handle != b.handle;
	}

	#endregion object compare

	#region memory

	/// <summary>
	/// Deletes the native object and releases the reference.
	/// </summary>
	public void Commit()
	{
		// The library matching the process bitness is called; both export the same entry point
		// name.
		if(WebAlvetor.IG.Internal.Product.Uses32Bit) NativeMethods.NRender_Delete32(this.handle);
		else NativeMethods.NRender_Delete(this.handle);
		// The reference is released after the native delete, pairing with the constructor. Copies
		// of this struct share the pointer, so Commit must be called once per native object.
		NativeHandleHolder.ReleaseReference(this.handle);
	}

	#endregion memory

	#region options

	/// <summary>
	/// Returns the render options.
	/// </summary>
	/// <returns>The render options.</returns>
	public RenderOptionsHandle GetOptions()
	{
		// Both NRender_GetOptions and NRender_GetOptions2 bind the same entry point, one in the
		// 32-bit library and one in the 64-bit library.
		IntPtr structPtr = WebAlvetor.IG.Internal.Product.Uses32Bit ? NativeMethods.NRender_GetOptions(this.handle) : NativeMethods.NRender_GetOptions2(this.handle);
		// The options handle is created with false as its first argument.
		return new RenderOptionsHandle(false, structPtr);
	}

	#endregion options

	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRender_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NRender_Delete32(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRender_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern void NRender_Delete(IntPtr handle);

		[DllImport("ImageGlue9-32.dll", EntryPoint = "NRender_GetOptions", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr NRender_GetOptions(IntPtr handle);

		[DllImport("ImageGlue9-64.dll", EntryPoint = "NRender_GetOptions", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr NRender_GetOptions2(IntPtr handle);
	}
}
