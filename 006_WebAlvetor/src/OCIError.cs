/*
 * Wraps a raw pointer to a native object collection from the ImageGlue9 libraries in a value type.
 * Each operation is routed at call time to a 32-bit or 64-bit import, chosen from
 * Product.Uses32Bit. Handles made by the pointer-only constructor register the pointer with
 * NativeHandleHolder. Commit both deletes the native object and drops that registration. TryAssign
 * and EnsureAttached build on these calls. The file also holds a small renderer that copies a
 * tag's settings into its base class before rendering, and a plain page-geometry record.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
[System.Security.SecuritySafeCritical]
internal partial struct DocumentHandle : IStateCommittable, IValidatable
{
    /// <summary>
    /// The native pointer. IntPtr.Zero means no object, which IsSatisfied reports as true. Equality
    /// and hashing use this value alone.
    /// </summary>
    private IntPtr m_handle;
    /// <summary>
    /// Adds a reference for the pointer in NativeHandleHolder, which Commit later releases.
    /// </summary>
    private DocumentHandle(IntPtr a)
    {
        m_handle = a;
        NativeHandleHolder.AddReference(m_handle);
    }

    /// <summary>
    /// Wraps the pointer without adding a NativeHandleHolder reference; the bool argument is not
    /// read.
    /// </summary>
    internal DocumentHandle(bool a, IntPtr b)
    {
        m_handle = b;
    }

    /// <summary>
    /// Returns true only for an empty handle (IntPtr.Zero), so callers read a false result as a
    /// live native object being present.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsSatisfied()
    {
        return m_handle == IntPtr.Zero;
    }

    internal IntPtr ToIntPtr()
    {
        return m_handle;
    }

    /// <summary>
    /// Two handles are equal when they hold the same pointer, so copies of one struct compare
    /// equal; boxed values of any other type give false.
    /// </summary>
    public override bool Equals(object a)
    {
        return a is DocumentHandle && (this == (DocumentHandle)a);
    }
    public override int GetHashCode()
    {
        return m_handle.GetHashCode();
    }
    public static bool operator ==(DocumentHandle a, DocumentHandle b)
    {
        return a.m_handle == b.m_handle;
    }
    public static bool operator !=(DocumentHandle a, DocumentHandle b)
    {
        return !(a.m_handle == b.m_handle);
    }
    /// <summary>
    /// Deletes the native object through the import for the current bitness, then releases the
    /// reference taken by the pointer constructor. The pointer field is not cleared, so this struct
    /// and its copies still hold the same address afterwards.
    /// </summary>
    public void Commit()
    {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit)
        {
            NativeMethods.NSoup_Delete2(m_handle);
        }
        else
        {
            NativeMethods.NSoup_Delete(m_handle);
        }
        NativeHandleHolder.ReleaseReference(m_handle);
    }

    /// <summary>
    /// Here the 64-bit import carries the 2 suffix, while in Commit the suffixed name is the 32-bit
    /// one. The suffix does not follow bitness, so check each DllImport library name before editing
    /// either branch.
    /// </summary>
    public int GetCount()
    {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit == false)
        {
            return NativeMethods.NSoup_get_Count2(m_handle);
        }
        return NativeMethods.NSoup_get_Count(m_handle);
    }

    /// <summary>
    /// Passes a zeroed value in and discards what comes back through it, keeping only the returned
    /// count.
    /// </summary>
    public int GetRevisionCount()
    {
        long a = 0;
        return GetRevisionRange(ref a);
    }
    /// <summary>
    /// Forwards to the three-reference overload with two extra zeroed values whose results are
    /// dropped; only the first reference reaches the caller.
    /// </summary>
    public int GetRevisionRange(ref long a)
    {
        long b = 0; long c = 0;
        return GetRevisionRange(ref a, ref b, ref c);
    }

    /// <summary>
    /// Builds a string of exactly b characters, written by CreateStringState.Fill with this handle
    /// as the state argument; the offset a travels inside the state object.
    /// </summary>
    public string ReadString(long a, int b)
    {
        CreateStringState c = new CreateStringState();
        c.Offset = a; c.Length = b;
        // string.Create rejects a negative length, so zero or negative lengths return early; for
        // example b = -1 gives string.Empty without calling into Fill.
        if ((c.Length <= 0))
        {
            return string.Empty;
        }
        return string.Create(c.Length, this, c.Fill);
    }
    /// <summary>
    /// Checks whether this collection holds an entry equal to a by fetching the entry stored under
    /// a's id and comparing the two. Returns false at once when a reports IsSatisfied.
    /// </summary>
    public bool TryAssign(NativeThingHandle a)
    {
        if (a.IsSatisfied())
        {
            return false;
        }

        NativeThingHandle b;
        // Set to default before the try so the finally block can inspect it even when FetchEntry
        // throws.
        b = default(NativeThingHandle);
        try
        {
            b = ImageGlueHelpers.FetchEntry(this, a.GetId(), false, null);
            return NativeThingHandle.AreEqual(a, b);
        }
        finally
        {
            // Commits the fetched handle whenever it is non-empty, whether the comparison returns
            // or throws; a itself is left untouched.
            if (b.IsSatisfied() == false)
            {
                b.Commit();
            }
        }
    }
    /// <summary>
    /// Forwards to the two-argument overload with -2 as its first argument.
    /// </summary>
    public int FindItem(NativeThingHandle a)
    {
        return FindItem(-2, a);
    }

    /// <summary>
    /// Gives a an ObjectCollection over its SoupPointer only if it has none yet. An existing Soup
    /// is kept, and a pointer that yields an empty handle leaves Soup null.
    /// </summary>
    public static void EnsureAttached(IndirectObject a)
    {
        if (a.Soup != null) { return; }

        DocumentHandle b = FromPointer(a.SoupPointer);
        if (b.IsSatisfied() == false)
        {
            a.Soup = new ObjectCollection(b, null);
        }
    }

    [StructLayout(LayoutKind.Auto)]
    internal struct NativeRef
    {
        internal IntPtr Pointer;
        internal NativeRef(IntPtr a)
        {
            Pointer = a;
        }
    }
    private sealed partial class CreateStringState
    {
        public long Offset;
        public int Length;
    }

    /// <summary>
    /// Each native entry point is declared twice, once against ImageGlue9-32.dll and once against
    /// ImageGlue9-64.dll, with one of the pair named with a trailing 2. Which bitness carries the
    /// suffix differs from function to function. All use Cdecl with Unicode strings and record the
    /// last Win32 error.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    private static class NativeMethods
    {
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSoup_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NSoup_New(IntPtr source);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSoup_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NSoup_New2(IntPtr source);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSoup_NewFromThing", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NSoup_NewFromThing(IntPtr source, IntPtr thing);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSoup_NewFromThing", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NSoup_NewFromThing2(IntPtr source, IntPtr thing);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSoup_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NSoup_Delete2(IntPtr soup);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSoup_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void NSoup_Delete(IntPtr soup);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSoup_get_Count", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSoup_get_Count(IntPtr soup);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSoup_get_Count", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSoup_get_Count2(IntPtr soup);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSoup_get_Revisions", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSoup_get_Revisions2(IntPtr soup, ref long first, ref long second, ref long third);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSoup_get_Revisions", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSoup_get_Revisions(IntPtr soup, ref long first, ref long second, ref long third);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSoup_GetRevisionEOFs", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSoup_GetRevisionEOFs(IntPtr soup, int revision, long[] eofPositions, int count);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSoup_GetRevisionEOFs", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSoup_GetRevisionEOFs2(IntPtr soup, int revision, long[] eofPositions, int count);

        /// <summary>
        /// This second GetRevisionEOFs shape passes a single long by reference instead of an array,
        /// so a caller can hand over one value or a whole buffer through the same entry point.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSoup_GetRevisionEOFs", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSoup_GetRevisionEOFs(IntPtr soup, int revision, ref long eofPositions, int count);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSoup_GetRevisionEOFs", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSoup_GetRevisionEOFs2(IntPtr soup, int revision, ref long eofPositions, int count);

        /// <summary>
        /// The error text comes back as a BSTR, which the marshaller turns into a managed string.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSoup_GetXREFPosFromEOF", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern long NSoup_GetXREFPosFromEOF2(IntPtr soup, long position, [MarshalAs(UnmanagedType.BStr)] out string error);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSoup_GetXREFPosFromEOF", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern long NSoup_GetXREFPosFromEOF(IntPtr soup, long position, [MarshalAs(UnmanagedType.BStr)] out string error);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSoup_GetXREFFromPos", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NSoup_GetXREFFromPos2(IntPtr soup, IntPtr source, int flags, long position, ref IntPtr xref, ref long value1, ref long value2, ref long value3, ref long value4, ref long value5, [MarshalAs(UnmanagedType.BStr)] out string error);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSoup_GetXREFFromPos", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NSoup_GetXREFFromPos(IntPtr soup, IntPtr source, int flags, long position, ref IntPtr xref, ref long value1, ref long value2, ref long value3, ref long value4, ref long value5, [MarshalAs(UnmanagedType.BStr)] out string error);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSoup_GetUnderlyingStreamData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern long NSoup_GetUnderlyingStreamData(IntPtr soup, long position, long length, byte[] buffer, ref char kind);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSoup_GetUnderlyingStreamData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern long NSoup_GetUnderlyingStreamData2(IntPtr soup, long position, long length, byte[] buffer, ref char kind);

        /// <summary>
        /// The callback delegate is handed to native code, so the caller must keep it reachable for
        /// as long as native code may invoke it.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSoup_get_Item", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NSoup_get_Item2(IntPtr soup, int index, NativeCallDispatcher.DispatchCallback callback);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSoup_get_Item", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NSoup_get_Item(IntPtr soup, int index, NativeCallDispatcher.DispatchCallback callback);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSoup_put_Item", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSoup_put_Item(IntPtr soup, int index, IntPtr thing);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSoup_put_Item", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSoup_put_Item2(IntPtr soup, int index, IntPtr thing);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSoup_GetOfType", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NSoup_GetOfType2(IntPtr soup, int index, bool recursive, ObjectKind2[] kinds, int count);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSoup_GetOfType", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NSoup_GetOfType(IntPtr soup, int index, bool recursive, ObjectKind2[] kinds, int count);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NSoup_Remove", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSoup_Remove(IntPtr soup, int index);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NSoup_Remove", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSoup_Remove2(IntPtr soup, int index);
    }
}

internal sealed partial class TemplateRenderer<T0, T1> : ElementBase2 where T0 : PdfImageSupport.ICodec<T0, T1>, new()
{
    /// <summary>
    /// The pair store this renderer draws for, set once in the constructor.
    /// </summary>
    private PairStoreResultBase<T0, T1> m_owner;
    public TemplateRenderer(PairStoreResultBase<T0, T1> a, AffineMatrix3 b, uint c, ElementRegistry e) : base(b, c, e)
    {
        m_owner = a;
    }

    public PairStoreResultBase<T0, T1> Owner()
    {
        return m_owner;
    }

    /// <summary>
    /// Copies the tag's filter, the tag's ratio and the owner's primary kind into the inherited
    /// state, then returns what RenderCore produces.
    /// </summary>
    public string Render(DeferredTag a)
    {
        Attach(a.GetFilter());
        scale = a.Ratio;
        kind = m_owner.GetPrimaryKind().Kind;
        return RenderCore();
    }
}

/// <summary>
/// Plain layout values for a page. Every field starts at zero, as with any struct, and ResetScale
/// puts Scale back to 100.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct PageGeometry
{
    public double Left;
    public double Top;
    public double Scale;
    public double Margin;
    public double Padding;
    public int Flags;
    public void ResetScale()
    {
        Scale = 100d;
    }
}
