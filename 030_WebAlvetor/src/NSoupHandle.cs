using System;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

/// <summary>
/// Wrapper for a native collection of PDF objects.
/// </summary>
[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct NSoupHandle : IAtomBase, IAtomHandle
{
	/// <summary>
	/// Zero means no native collection. Equality and the hash code compare this value only, so two
	/// copies of the same pointer are equal even if one of them has been released.
	/// </summary>
	private IntPtr _ptr;

	/// <summary>
	/// Private IntPtr constructor.
	/// </summary>
	/// <param name="copyPtr">A valid tNSoup IntPtr.</param>
	NSoupHandle(IntPtr copyPtr)
	{
		this._ptr = copyPtr;
		// Only this constructor registers the pointer with AtomHandles. The internal overload
		// below does not, so handles built through it are not tracked there. ReleaseHandle still
		// unregisters whatever pointer it holds.
		AtomHandles.Register(_ptr);
	}

	/// <summary>
	/// Package-local IntPtr constructor.
	/// </summary>
	/// <param name="ignoreValue">Can be either true or false, does not matter.</param>
	/// <param name="copyPtr">A valid tNSoup IntPtr.</param>
	internal NSoupHandle(bool ignoreValue, IntPtr copyPtr)
	{
		// Stores the pointer without registering it with AtomHandles. The bool argument is never
		// read; it only gives this overload a different signature from the private constructor.
		this._ptr = copyPtr;
	}

	/// <summary>
	/// Is invalid.
	/// </summary>
	/// <returns>Whether the encapsulated IntPtr is zero.</returns>
	public bool IsInvalid() { return _ptr == IntPtr.Zero; }
	/// <summary>
	/// Package-local IntPtr property.
	/// </summary>
	/// <returns>The encapsulated tNSoup IntPtr.</returns>
	internal IntPtr GetHandle() { return this._ptr; }
	/// <summary>
	/// Test equality.
	/// </summary>
	/// <param name="o">Object instance.</param>
	/// <returns>Whether these objects are equal.</returns>
	public override bool Equals(object o) { return o is NSoupHandle && (this == (NSoupHandle)o); }

    /// <summary>
    /// Get HashCode.
    /// </summary>
    /// <returns>Hash code.</returns>
	public override int GetHashCode() { return _ptr.GetHashCode(); }

	/// <summary>
	/// Test equality.
	/// </summary>
	/// <param name="a1">Left side.</param>
	/// <param name="a2">Right side.</param>
	/// <returns>Whether these objects are equal.</returns>
	public static bool operator ==(NSoupHandle a1, NSoupHandle a2) { return a1._ptr == a2._ptr; }

	/// <summary>
	/// Test equality.
	/// </summary>
	/// <param name="a1">Left side.</param>
	/// <param name="a2">Right side.</param>
	/// <returns>Whether these objects equal.</returns>
	public static bool operator !=(NSoupHandle a1, NSoupHandle a2) { return a1._ptr != a2._ptr; }

	/// <summary>
	/// Release the native handle.
	/// </summary>
	public void ReleaseHandle()
	{
		// Both DLLs export the same entry point names, so the flag alone decides which library is
		// loaded. The choice must match the process bitness, because loading a DLL of the other
		// bitness fails with BadImageFormatException.
		if (Product.Uses32Bit)
		{
			NativeMethods.NSoup_Delete(_ptr);
		}
		else
		{
			NativeMethods.NSoup_Delete_64(_ptr);
		}
		// Unregistering runs after the native delete and uses the pointer value only as a key;
		// nothing dereferences it here. _ptr is not cleared afterwards, so IsInvalid still returns
		// false. Every copy of this struct also keeps the same value, because a struct copy
		// duplicates the pointer rather than sharing ownership.
		AtomHandles.Unregister(_ptr);
	}

	/// <summary>
	/// Count.
	/// </summary>
	/// <returns>N/A.</returns>
	public int GetCount()
	{
		// Same bitness switch as ReleaseHandle. The count comes straight from the native side, and
		// nothing is cached.
		if (Product.Uses32Bit)
		{
			return NativeMethods.NSoup_get_Count(_ptr);
		}
		return NativeMethods.NSoup_get_Count_64(_ptr);
	}

	/// <summary>
	/// Revisions.
	/// </summary>
	/// <returns>.</returns>
	public int GetRevisions()
	{
		long lineHintOffset = 0;
		// Starts the offset at zero. The value the callee writes back is dropped, and only the
		// count is returned.
		return GetRevisions(ref lineHintOffset);
	}

	/// <summary>
	/// Revisions.
	/// </summary>
	/// <param name="lineHintOffset">.</param>
	/// <returns>.</returns>
	public int GetRevisions(ref long lineHintOffset)
	{
		// Both extra outputs start at zero and are discarded once the call returns. Only
		// lineHintOffset flows back to the caller.
		long lineHintLength = 0, lastRevEof = 0;
		return GetRevisions(ref lineHintOffset, ref lineHintLength, ref lastRevEof);
	}

	/// <summary>
	/// Whether the given handle refers to the same item as the one held here.
	/// </summary>
	/// <param name="handle">Handle to compare.</param>
	/// <returns>Whether the items match.</returns>
	public bool MatchesHandle(NativeHandle2 handle)
	{
		// An invalid handle returns false without any native call.
		if (handle.IsInvalid())
		{
			return false;
		}
		// Starts as the default value so the finally block has something to test if GetItem throws
		// before the assignment.
		NativeHandle2 found = default(NativeHandle2);
		try
		{
			// Looks the item up again in this collection at the index the caller's handle reports,
			// and gets back a fresh handle. The false flag and the null key are passed through
			// unchanged.
			found = HandleFactory.GetItem(this, handle.GetItemIndex(), false, (NativeItems.ItemKey)null);
			// The result is computed before the finally block runs, so the fresh handle is still
			// alive during the comparison.
			return NativeHandle2.IsSame(handle, found);
		}
		finally
		{
			if (!found.IsInvalid())
			{
				// The handle from GetItem belongs to this method and is released whether or not it
				// matched. The caller's handle is never released here.
				found.ReleaseHandle();
			}
		}
	}

	/// <summary>
	/// Find the item for the given handle.
	/// </summary>
	/// <param name="handle">Handle to look for.</param>
	/// <returns>Result.</returns>
	public int FindItem(NativeHandle2 handle)
	{
		// -2 is passed to FindItemIndex as given. The result is whatever FindItemIndex returns for
		// that argument.
		return FindItemIndex(-2, handle);
	}

	/// <summary>
	/// Attach a wrapper to the context if it has none yet.
	/// </summary>
	/// <param name="context">Image context.</param>
	public static void AttachWrapper(ImageContext context)
	{
		// An existing wrapper is kept, so calling this twice does not create a second wrapper or
		// leak a second native collection.
		if (context.SoupWrapper != null)
		{
			return;
		}
		// Creates the collection from the context's native pointer. The result is checked before
		// use because creation can yield a zero handle.
		NSoupHandle soup = NewFromThing(context.NativeSoup);
		// If creation fails, SoupWrapper stays null, so a later call tries again.
		if (!soup.IsInvalid())
		{
			// The new handle is not released here; the wrapper keeps it. Releasing soup separately
			// would leave the wrapper holding a freed pointer.
			context.SoupWrapper = new HandleWrapper(soup, null);
		}
	}


	/// <summary>
	/// NSoup handle box.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct HandleBox
	{
		/// <summary>
		/// Holds a raw pointer only. Building a box neither registers nor releases anything, so the
		/// code holding the box decides the pointer's lifetime.
		/// </summary>
		internal IntPtr Pointer;
		internal HandleBox(IntPtr p) { Pointer = p; }
	}


	/// <summary>
	/// <see cref="NSoupHandle"/> Native wrapper delegates.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		/// <summary>
		/// Native implementation of NSoup.New() .
		/// </summary>
		/// <param name="p0">IntPtr.</param>
		/// <returns>tNSoup.</returns>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_New", ExactSpelling = true, SetLastError = true)]
    	public static extern IntPtr NSoup_New(IntPtr p0);

		/// <summary>
		/// Native implementation of NSoup.New() .
		/// </summary>
		/// <param name="p0">IntPtr.</param>
		/// <returns>tNSoup.</returns>
		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_New", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr NSoup_New_64(IntPtr p0);

		/// <summary>
		/// Native implementation of NSoup.NewFromThing() .
		/// </summary>
		/// <param name="p0">IntPtr.</param>
		/// <param name="p1">IntPtr.</param>
		/// <returns>tNSoup.</returns>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_NewFromThing", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr NSoup_NewFromThing(IntPtr p0, IntPtr p1);

		/// <summary>
		/// Native implementation of NSoup.NewFromThing() .
		/// </summary>
		/// <param name="p0">IntPtr.</param>
		/// <param name="p1">IntPtr.</param>
		/// <returns>tNSoup.</returns>
		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_NewFromThing", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr NSoup_NewFromThing_64(IntPtr p0, IntPtr p1);

		/// <summary>
		/// Native implementation of NSoup.Delete() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_Delete", ExactSpelling = true, SetLastError = true)]
		public static extern void NSoup_Delete(IntPtr p0);

		/// <summary>
		/// Native implementation of NSoup.Delete() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_Delete", ExactSpelling = true, SetLastError = true)]
		public static extern void NSoup_Delete_64(IntPtr p0);

		/// <summary>
		/// Native implementation of NSoup.get_Count() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <returns>int.</returns>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_get_Count", ExactSpelling = true, SetLastError = true)]
		public static extern int NSoup_get_Count(IntPtr p0);

		/// <summary>
		/// Native implementation of NSoup.get_Count() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <returns>int.</returns>
		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_get_Count", ExactSpelling = true, SetLastError = true)]
		public static extern int NSoup_get_Count_64(IntPtr p0);

		/// <summary>
		/// Native implementation of NSoup.get_Revisions() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">long ref.</param>
		/// <param name="p2">long ref.</param>
		/// <param name="p3">long ref.</param>
		/// <returns>int.</returns>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_get_Revisions", ExactSpelling = true, SetLastError = true)]
		public static extern int NSoup_get_Revisions(IntPtr p0, ref long p1, ref long p2, ref long p3);

		/// <summary>
		/// Native implementation of NSoup.get_Revisions() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">long ref.</param>
		/// <param name="p2">long ref.</param>
		/// <param name="p3">long ref.</param>
		/// <returns>int.</returns>
		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_get_Revisions", ExactSpelling = true, SetLastError = true)]
		public static extern int NSoup_get_Revisions_64(IntPtr p0, ref long p1, ref long p2, ref long p3);

		/// <summary>
		/// Native implementation of NSoup.GetRevisionEOFs() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">int.</param>
		/// <param name="p2">long[] ByVal.</param>
		/// <param name="p3">int.</param>
		/// <returns>int.</returns>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_GetRevisionEOFs", ExactSpelling = true, SetLastError = true)]
		public static extern int NSoup_GetRevisionEOFs(IntPtr p0, int p1, long[] p2, int p3);

		/// <summary>
		/// Native implementation of NSoup.GetRevisionEOFs() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">int.</param>
		/// <param name="p2">long[] ByVal.</param>
		/// <param name="p3">int.</param>
		/// <returns>int.</returns>
		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_GetRevisionEOFs", ExactSpelling = true, SetLastError = true)]
		public static extern int NSoup_GetRevisionEOFs_64(IntPtr p0, int p1, long[] p2, int p3);

		/// <summary>
		/// Native implementation of NSoup.GetRevisionEOFs() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">int.</param>
		/// <param name="p2">long ref.</param>
		/// <param name="p3">int.</param>
		/// <returns>int.</returns>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_GetRevisionEOFs", ExactSpelling = true, SetLastError = true)]
		public static extern int NSoup_GetRevisionEOFs(IntPtr p0, int p1, ref long p2, int p3);

		/// <summary>
		/// Native implementation of NSoup.GetRevisionEOFs() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">int.</param>
		/// <param name="p2">long ref.</param>
		/// <param name="p3">int.</param>
		/// <returns>int.</returns>
		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_GetRevisionEOFs", ExactSpelling = true, SetLastError = true)]
		public static extern int NSoup_GetRevisionEOFs_64(IntPtr p0, int p1, ref long p2, int p3);

		/// <summary>
		/// Native implementation of NSoup.GetXREFPosFromEOF() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">long.</param>
		/// <param name="p2">BString out.</param>
		/// <returns>long.</returns>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_GetXREFPosFromEOF", ExactSpelling = true, SetLastError = true)]
		public static extern long NSoup_GetXREFPosFromEOF(IntPtr p0, long p1, [MarshalAs(UnmanagedType.BStr)] out string p2);

		/// <summary>
		/// Native implementation of NSoup.GetXREFPosFromEOF() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">long.</param>
		/// <param name="p2">BString out.</param>
		/// <returns>long.</returns>
		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_GetXREFPosFromEOF", ExactSpelling = true, SetLastError = true)]
		public static extern long NSoup_GetXREFPosFromEOF_64(IntPtr p0, long p1, [MarshalAs(UnmanagedType.BStr)] out string p2);

		/// <summary>
		/// Native implementation of NSoup.GetXREFFromPos() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">tNSoup.</param>
		/// <param name="p2">int.</param>
		/// <param name="p3">long.</param>
		/// <param name="p4">const_NSoup_ptr ref.</param>
		/// <param name="p5">long ref.</param>
		/// <param name="p6">long ref.</param>
		/// <param name="p7">long ref.</param>
		/// <param name="p8">long ref.</param>
		/// <param name="p9">long ref.</param>
		/// <param name="p10">BString out.</param>
		/// <returns>tMixedObj.</returns>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_GetXREFFromPos", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr NSoup_GetXREFFromPos(IntPtr p0, IntPtr p1, int p2, long p3, ref IntPtr p4, ref long p5, ref long p6, ref long p7, ref long p8, ref long p9, [MarshalAs(UnmanagedType.BStr)] out string p10);

		/// <summary>
		/// Native implementation of NSoup.GetXREFFromPos() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">tNSoup.</param>
		/// <param name="p2">int.</param>
		/// <param name="p3">long.</param>
		/// <param name="p4">const_NSoup_ptr ref.</param>
		/// <param name="p5">long ref.</param>
		/// <param name="p6">long ref.</param>
		/// <param name="p7">long ref.</param>
		/// <param name="p8">long ref.</param>
		/// <param name="p9">long ref.</param>
		/// <param name="p10">BString out.</param>
		/// <returns>tMixedObj.</returns>
		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_GetXREFFromPos", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr NSoup_GetXREFFromPos_64(IntPtr p0, IntPtr p1, int p2, long p3, ref IntPtr p4, ref long p5, ref long p6, ref long p7, ref long p8, ref long p9, [MarshalAs(UnmanagedType.BStr)] out string p10);

		/// <summary>
		/// Native implementation of NSoup.GetUnderlyingStreamData() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">long.</param>
		/// <param name="p2">long.</param>
		/// <param name="p3">byte[] ByVal.</param>
		/// <param name="p4">char[] ByVal.</param>
		/// <returns>long.</returns>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_GetUnderlyingStreamData", ExactSpelling = true, SetLastError = true)]
		public static extern long NSoup_GetUnderlyingStreamData(IntPtr p0, long p1, long p2, byte[] p3, char[] p4);

		/// <summary>
		/// Native implementation of NSoup.GetUnderlyingStreamData() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">long.</param>
		/// <param name="p2">long.</param>
		/// <param name="p3">byte[] ByVal.</param>
		/// <param name="p4">char[] ByVal.</param>
		/// <returns>long.</returns>
		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_GetUnderlyingStreamData", ExactSpelling = true, SetLastError = true)]
		public static extern long NSoup_GetUnderlyingStreamData_64(IntPtr p0, long p1, long p2, byte[] p3, char[] p4);

		/// <summary>
		/// Native implementation of NSoup.get_Item() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">int.</param>
		/// <param name="p2">ItemKey.</param>
		/// <returns>tMixedObj.</returns>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_get_Item", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr NSoup_get_Item(IntPtr p0, int p1, NativeItems.ItemKey p2);

		/// <summary>
		/// Native implementation of NSoup.get_Item() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">int.</param>
		/// <param name="p2">ItemKey.</param>
		/// <returns>tMixedObj.</returns>
		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_get_Item", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr NSoup_get_Item_64(IntPtr p0, int p1, NativeItems.ItemKey p2);

		/// <summary>
		/// Native implementation of NSoup.put_Item() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">int.</param>
		/// <param name="p2">tMixedObj?.</param>
		/// <returns>int.</returns>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_put_Item", ExactSpelling = true, SetLastError = true)]
		public static extern int NSoup_put_Item(IntPtr p0, int p1, IntPtr p2);

		/// <summary>
		/// Native implementation of NSoup.put_Item() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">int.</param>
		/// <param name="p2">tMixedObj?.</param>
		/// <returns>int.</returns>
		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_put_Item", ExactSpelling = true, SetLastError = true)]
		public static extern int NSoup_put_Item_64(IntPtr p0, int p1, IntPtr p2);

		/// <summary>
		/// Native implementation of NSoup.GetOfType() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">int.</param>
		/// <param name="p2">bool.</param>
		/// <param name="p3">ObjectType array.</param>
		/// <param name="p4">int.</param>
		/// <returns>tMixedObj.</returns>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_GetOfType", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr NSoup_GetOfType(IntPtr p0, int p1, bool p2, ObjectType[] p3, int p4);

		/// <summary>
		/// Native implementation of NSoup.GetOfType() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">int.</param>
		/// <param name="p2">bool.</param>
		/// <param name="p3">ObjectType array.</param>
		/// <param name="p4">int.</param>
		/// <returns>tMixedObj.</returns>
		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_GetOfType", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr NSoup_GetOfType_64(IntPtr p0, int p1, bool p2, ObjectType[] p3, int p4);

		/// <summary>
		/// Native implementation of NSoup.Remove() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">int.</param>
		/// <returns>int.</returns>
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_Remove", ExactSpelling = true, SetLastError = true)]
		public static extern int NSoup_Remove(IntPtr p0, int p1);

		/// <summary>
		/// Native implementation of NSoup.Remove() .
		/// </summary>
		/// <param name="p0">tNSoup.</param>
		/// <param name="p1">int.</param>
		/// <returns>int.</returns>
		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NSoup_Remove", ExactSpelling = true, SetLastError = true)]
		public static extern int NSoup_Remove_64(IntPtr p0, int p1);
	}
}
