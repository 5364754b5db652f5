/*
 * Wraps a native font-store handle as a value type and sends each native call to the 32-bit or
 * 64-bit library chosen by Product.Uses32Bit. The private constructor registers a reference with
 * NativeHandleHolder, and Commit deletes the native store and then releases that reference. The
 * attach-only constructor registers nothing. Equality and hashing use the handle alone.
 * ReleaseFonts walks a subscription's fonts and counts the ones it releases.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct NativeFontStore : IStateCommittable, IValidatable
{
    /// <summary>
    /// The only state; copies of the struct carry the same handle, so committing one copy affects
    /// the native store that all copies refer to.
    /// </summary>
    private nint handle;

    /// <summary>
    /// Adds the reference that Commit later releases.
    /// </summary>
    private NativeFontStore(nint storeHandle)
    {
        handle = storeHandle;
        NativeHandleHolder.AddReference(handle);
    }

    /// <summary>
    /// Stores the handle without adding a reference; the bool only selects this overload.
    /// </summary>
    internal NativeFontStore(bool attachOnly, nint storeHandle)
    {
        handle = storeHandle;
    }

    [SpecialName]
    public bool IsSatisfied()
    {
        // True only for a zero handle, as in a default-constructed struct.
        return handle == IntPtr.Zero;
    }

    internal nint GetHandle()
    {
        return handle;
    }

    /// <summary>
    /// Any boxed NativeFontStore with the same handle is equal, whichever constructor built it;
    /// other types give false.
    /// </summary>
    public override bool Equals(object other)
    {
        if (other is NativeFontStore)
        {
            return this == (NativeFontStore)other;
        }
        return false;
    }

    /// <summary>
    /// Hashes the handle, which keeps hashing consistent with the handle-based equality.
    /// </summary>
    public override int GetHashCode()
    {
        return handle.GetHashCode();
    }

    public static bool operator ==(NativeFontStore left, NativeFontStore right)
    {
        return left.handle == right.handle;
    }

    public static bool operator !=(NativeFontStore left, NativeFontStore right)
    {
        return left.handle != right.handle;
    }

    /// <summary>
    /// The native store is deleted before the holder's reference is released.
    /// </summary>
    public void Commit()
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.NFontStore_Delete2(NativeHandleHolder.GetHandle(), handle);
        }
        else
        {
            NativeMethods.NFontStore_Delete(NativeHandleHolder.GetHandle(), handle);
        }
        NativeHandleHolder.ReleaseReference(handle);
    }

    public FontStoreArgs CreateArgs(bool flag)
    {
        return new FontStoreArgs(this, flag);
    }

    /// <summary>
    /// The value is passed by reference, so the native call receives the address of this method's
    /// local copy.
    /// </summary>
    public void SetIntProperty(NativeFontOption option, int index, int value)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.NFontStore_set_PropInt32(NativeHandleHolder.GetHandle(), handle, (int)option, index, ref value);
        }
        else
        {
            NativeMethods.NFontStore_set_PropInt32_2(NativeHandleHolder.GetHandle(), handle, (int)option, index, ref value);
        }
    }

    /// <summary>
    /// Releases each non-null font in the array and then the single value, counting each release.
    /// If the single value is also in the array, reference comparison nulls it so it is not
    /// released twice. For example, values [a, null, b] with value b gives 2, and with a separate
    /// value c gives 3.
    /// </summary>
    public int ReleaseFonts<XFontT>(NameMap.LockNode<XFontT>.Subscription subscription) where XFontT : class, IHandleProvider<FontHandle>, NameMap.ILinked
    {
        int result = 0;
        XFontT current = subscription.value;
        XFontT[] values = subscription.values;
        if (values != null)
        {
            for (int i = 0; i < values.Length; i++)
            {
                XFontT font = values[i];
                if (font != null)
                {
                    if (current == font)
                    {
                        current = null;
                    }
                    ReleaseFont(font.NPtr);
                    result++;
                }
            }
        }
        if (current != null)
        {
            ReleaseFont(current.NPtr);
            result++;
        }
        return result;
    }

    /// <summary>
    /// Sequential layout with Flag marshalled as one byte, so the native side sees the handle
    /// followed by a single-byte bool.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct FontStoreArgs
    {
        public nint Handle;

        [MarshalAs(UnmanagedType.U1)]
        public bool Flag;

        public FontStoreArgs(NativeFontStore store, bool flag)
        {
            Handle = store.handle;
            Flag = flag;
        }
    }

    /// <summary>
    /// Each entry point is declared once per library, and the "2" suffix does not consistently mean
    /// one bitness: NFontStore_Delete2 binds the 32-bit library, while NFontStore_set_PropInt32_2
    /// binds the 64-bit one. Go by the DllImport library name.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods
    {
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NFontStore_New", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern nint NFontStore_New(nint context, nint store);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NFontStore_New", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern nint NFontStore_New2(nint context, nint store);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NFontStore_Delete", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern void NFontStore_Delete2(nint context, nint store);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NFontStore_Delete", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern void NFontStore_Delete(nint context, nint store);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NFontStore_set_PropInt32", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern int NFontStore_set_PropInt32(nint context, nint store, int property, int index, nint value);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NFontStore_set_PropInt32", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern int NFontStore_set_PropInt32_2(nint context, nint store, int property, int index, nint value);

        /// <summary>
        /// Same entry point as the nint overload above, but the int is passed by reference;
        /// overload resolution picks this form for SetIntProperty.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NFontStore_set_PropInt32", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern int NFontStore_set_PropInt32(nint context, nint store, int property, int index, ref int value);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NFontStore_set_PropInt32", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern int NFontStore_set_PropInt32_2(nint context, nint store, int property, int index, ref int value);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NFontStore_GetSolelyOwnedFonts", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern int NFontStore_GetSolelyOwnedFonts2(nint context, nint store, FontHandle.NativeArgs fontArgs, nint fonts);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NFontStore_GetSolelyOwnedFonts", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern int NFontStore_GetSolelyOwnedFonts(nint context, nint store, FontHandle.NativeArgs fontArgs, nint fonts);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NFontStore_AddFont", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern nint NFontStore_AddFont2(nint context, nint store, FontHandle.NativeArgs fontArgs, nint fonts, nint data, string name);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NFontStore_AddFont", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern nint NFontStore_AddFont(nint context, nint store, FontHandle.NativeArgs fontArgs, nint fonts, nint data, string name);

        [DllImport("ImageGlue9-32.dll", EntryPoint = "NFontStore_AddFonts", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern int NFontStore_AddFonts2(nint context, nint store, nint fonts);

        [DllImport("ImageGlue9-64.dll", EntryPoint = "NFontStore_AddFonts", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern int NFontStore_AddFonts(nint context, nint store, nint fonts);
    }
}
