/*
 * Wraps a raw pointer to a native IPTC item and forwards property and data requests to the native
 * library. Each call passes the shared context from NativeHandleHolder.GetHandle() together with
 * the item pointer. Product.Uses32Bit decides whether the 32-bit or the 64-bit export is called.
 * The struct is a plain value: copies share the same pointer, and equality compares only that
 * pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct IptcItemHandle : IValidatable
{
    /// <summary>
    /// Each export is declared twice, once per DLL bitness, under the same native entry point. For
    /// some pairs the 2 suffix marks the 32-bit binding and for others the 64-bit one, so check the
    /// DllImport attribute rather than the name.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods
    {
        [DllImport("ImageGlue9-32.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "NIptcItem_get_PropInt")]
        public static extern int NIptcItem_get_PropInt2(IntPtr context, IntPtr item, int id);

        [DllImport("ImageGlue9-64.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "NIptcItem_get_PropInt")]
        public static extern int NIptcItem_get_PropInt(IntPtr context, IntPtr item, int id);

        /// <summary>
        /// The marshaller converts the BSTR return value to a managed string and frees the native
        /// string.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "NIptcItem_get_PropString")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NIptcItem_get_PropString(IntPtr context, IntPtr item, int id);

        [DllImport("ImageGlue9-64.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "NIptcItem_get_PropString")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NIptcItem_get_PropString2(IntPtr context, IntPtr item, int id);

        /// <summary>
        /// CharSet.Unicode makes the value argument marshal as a UTF-16 wide string.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "NIptcItem_set_PropString")]
        public static extern void NIptcItem_set_PropString2(IntPtr context, IntPtr item, int id, string value);

        [DllImport("ImageGlue9-64.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "NIptcItem_set_PropString")]
        public static extern void NIptcItem_set_PropString(IntPtr context, IntPtr item, int id, string value);

        /// <summary>
        /// The data pointer and the length come back as raw values; no bytes are copied into
        /// managed memory here.
        /// </summary>
        [DllImport("ImageGlue9-32.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "NIptcItem_GetData")]
        public static extern void NIptcItem_GetData(IntPtr context, IntPtr item, out IntPtr data, out int length);

        [DllImport("ImageGlue9-64.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "NIptcItem_GetData")]
        public static extern void NIptcItem_GetData2(IntPtr context, IntPtr item, out IntPtr data, out int length);
    }

    /// <summary>
    /// The native item pointer that every call passes along; a zero value marks an empty handle.
    /// </summary>
    private IntPtr _ptr;

    /// <summary>
    /// Returns true only for a zero pointer, such as a default-constructed handle.
    /// </summary>
    public bool IsSatisfied()
    {
        return _ptr == IntPtr.Zero;
    }

    internal IptcItemHandle(IntPtr ptr)
    {
        _ptr = ptr;
    }

    /// <summary>
    /// Null, and boxed values of any other type, compare unequal.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is IptcItemHandle)
        {
            return this == (IptcItemHandle)obj;
        }
        return false;
    }

    /// <summary>
    /// Hashing and equality both use only the pointer, which keeps them consistent for use as
    /// dictionary keys.
    /// </summary>
    public override int GetHashCode()
    {
        return _ptr.GetHashCode();
    }

    public static bool operator ==(IptcItemHandle left, IptcItemHandle right)
    {
        return left._ptr == right._ptr;
    }

    public static bool operator !=(IptcItemHandle left, IptcItemHandle right)
    {
        return left._ptr != right._ptr;
    }

    public int GetPropInt(int id)
    {
        // The test here is the reverse of the one in the other methods: the 64-bit binding is
        // taken when Uses32Bit is false.
        if (!Product.Uses32Bit)
        {
            return NativeMethods.NIptcItem_get_PropInt(NativeHandleHolder.GetHandle(), _ptr, id);
        }
        return NativeMethods.NIptcItem_get_PropInt2(NativeHandleHolder.GetHandle(), _ptr, id);
    }

    public void SetPropString(int id, string value)
    {
        // ErrorThrower.Default() runs before the native setter on every call; no other method here
        // calls it.
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            NativeMethods.NIptcItem_set_PropString2(NativeHandleHolder.GetHandle(), _ptr, id, value);
        }
        else
        {
            NativeMethods.NIptcItem_set_PropString(NativeHandleHolder.GetHandle(), _ptr, id, value);
        }
    }

    public void GetData(out IntPtr data, out int length)
    {
        if (Product.Uses32Bit)
        {
            NativeMethods.NIptcItem_GetData(NativeHandleHolder.GetHandle(), _ptr, out data, out length);
        }
        else
        {
            NativeMethods.NIptcItem_GetData2(NativeHandleHolder.GetHandle(), _ptr, out data, out length);
        }
    }
}
