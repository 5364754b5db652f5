/// <summary>
/// Wraps a raw native handle to an item-based metadata object held in a pair of native libraries,
/// one for 32-bit and one for 64-bit processes. Each method checks Product.Uses32Bit on every call
/// and forwards to the matching entry point, so both imports of a function must keep identical
/// signatures. Construction registers the handle with AtomHandles, and ReleaseHandle unregisters it
/// after freeing it natively. Loading and embedding report through an out error string filled by
/// the native side. The read, delete and embed methods run ProductGuard.Check first.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[System.Security.SecuritySafeCritical]
internal struct ImageHandle : IAtomBase, IAtomHandle
{
    /// <summary>
    /// Each function is imported twice under the same EntryPoint: the plain name binds to the -32
    /// library and the name ending in 2 binds to the -64 library. SuppressUnmanagedCodeSecurity
    /// skips the code-access stack walk on these calls. Every import uses UTF-16 strings, cdecl
    /// calling and SetLastError, so Marshal.GetLastWin32Error reflects the most recent call.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    private static class NativeMethods
    {
        /// <summary>
        /// Takes a source pointer and returns a native handle as an IntPtr.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NIptc_create", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern System.IntPtr NIptc_create(System.IntPtr source);

        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NIptc_create", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern System.IntPtr NIptc_create2(System.IntPtr source);

        /// <summary>
        /// ReleaseHandle calls this and then unregisters the handle from AtomHandles.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NIptc_release", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NIptc_release(System.IntPtr handle);

        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NIptc_release", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NIptc_release2(System.IntPtr handle);

        /// <summary>
        /// The error text comes back as a BSTR, which the marshaler turns into a managed string.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NIptc_loadInfo", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NIptc_loadInfo(System.IntPtr handle, System.IntPtr image, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);

        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NIptc_loadInfo", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NIptc_loadInfo2(System.IntPtr handle, System.IntPtr image, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);

        /// <summary>
        /// Reads an integer property chosen by a numeric id.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NIptc_get_PropInt", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NIptc_get_PropInt(System.IntPtr handle, int property);

        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NIptc_get_PropInt", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NIptc_get_PropInt2(System.IntPtr handle, int property);

        /// <summary>
        /// Returns a raw pointer, which GetItem wraps in an IptcItem.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NIptc_get_IPTCItemInt", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern System.IntPtr NIptc_get_IPTCItemInt(System.IntPtr handle, int index);

        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NIptc_get_IPTCItemInt", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern System.IntPtr NIptc_get_IPTCItemInt2(System.IntPtr handle, int index);

        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NIptc_get_IPTCItemString", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NIptc_get_IPTCItemString(System.IntPtr handle, string name);

        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NIptc_get_IPTCItemString", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NIptc_get_IPTCItemString2(System.IntPtr handle, string name);

        /// <summary>
        /// The bool argument is marshaled in the default four-byte Win32 BOOL form.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NIptc_Add", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern System.IntPtr NIptc_Add(System.IntPtr handle, string name, bool replace);

        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NIptc_Add", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern System.IntPtr NIptc_Add2(System.IntPtr handle, string name, bool replace);

        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NIptc_Delete", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NIptc_Delete(System.IntPtr handle, string name);

        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NIptc_Delete", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NIptc_Delete2(System.IntPtr handle, string name);

        /// <summary>
        /// The result is returned as a BSTR and converted to a managed string by the marshaler.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NIptc_Value", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string NIptc_Value(System.IntPtr handle, string name);

        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NIptc_Value", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string NIptc_Value2(System.IntPtr handle, string name);

        /// <summary>
        /// Like the single-value import, but it also passes a separator string; the result again
        /// comes back as a BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NIptc_Values", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string NIptc_Values(System.IntPtr handle, string name, string separator);

        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NIptc_Values", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string NIptc_Values2(System.IntPtr handle, string name, string separator);

        /// <summary>
        /// Takes a file path and reports any error through a BSTR out string.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NIptc_EmbedString", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NIptc_EmbedString(System.IntPtr handle, string path, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);

        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NIptc_EmbedString", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NIptc_EmbedString2(System.IntPtr handle, string path, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);

        /// <summary>
        /// Passes the input bytes with an explicit length. It gets back a pointer and a length for
        /// the result, plus an error string.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NIptc_EmbedData", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NIptc_EmbedData(System.IntPtr handle, byte[] data, int length, out System.IntPtr result, out int resultLength, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);

        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NIptc_EmbedData", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NIptc_EmbedData2(System.IntPtr handle, byte[] data, int length, out System.IntPtr result, out int resultLength, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string error);
    }

    /// <summary>
    /// LayoutKind.Auto lets the runtime choose the struct's field layout, so only this IntPtr,
    /// never the struct itself, crosses into native code. Copies of the struct carry the same value
    /// and so refer to one native object.
    /// </summary>
    private System.IntPtr handle;

    /// <summary>
    /// Registers the handle with AtomHandles as soon as it is stored; ReleaseHandle undoes this.
    /// </summary>
    private ImageHandle(System.IntPtr handle)
    {
        this.handle = handle;
        AtomHandles.Register(this.handle);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsValid()
    {
        return this.handle == System.IntPtr.Zero;
    }

    /// <summary>
    /// Equality, both operators and GetHashCode compare only the handle value, so two copies
    /// holding the same IntPtr are equal and hash alike.
    /// </summary>
    public override bool Equals(object other)
    {
        return other is ImageHandle && this == (ImageHandle)other;
    }

    public override int GetHashCode()
    {
        return this.handle.GetHashCode();
    }

    public static bool operator ==(ImageHandle left, ImageHandle right)
    {
        return left.handle == right.handle;
    }

    public static bool operator !=(ImageHandle left, ImageHandle right)
    {
        return left.handle != right.handle;
    }

    /// <summary>
    /// Explicit IAtomBase implementation that releases the native handle; it is reachable only
    /// through the interface.
    /// </summary>
    void IAtomBase.Advance()
    {
        this.ReleaseHandle();
    }

    /// <summary>
    /// Frees the native object through the import that matches the process bitness, then removes
    /// the handle from AtomHandles. The stored IntPtr keeps its value afterward.
    /// </summary>
    public void ReleaseHandle()
    {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit)
        {
            ImageHandle.NativeMethods.NIptc_release(this.handle);
        }
        else
        {
            ImageHandle.NativeMethods.NIptc_release2(this.handle);
        }

        AtomHandles.Unregister(this.handle);
    }

    /// <summary>
    /// Loads information from the object behind options.GetHandle() into this handle after
    /// ProductGuard.Check. Any message from the native side is left in error for the caller to
    /// inspect.
    /// </summary>
    public void ReadInfo(ImageOptions options, out string error)
    {
        ProductGuard.Check();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit)
        {
            ImageHandle.NativeMethods.NIptc_loadInfo(this.handle, options.GetHandle(), out error);
        }
        else
        {
            ImageHandle.NativeMethods.NIptc_loadInfo2(this.handle, options.GetHandle(), out error);
        }
    }

    /// <summary>
    /// The condition is written the other way round here, but the choice is the same: the import
    /// ending in 2 runs when Uses32Bit is false.
    /// </summary>
    public int GetIntProperty(int property)
    {
        return !WebAlvetor.IG.Internal.Product.Uses32Bit ? ImageHandle.NativeMethods.NIptc_get_PropInt2(this.handle, property) : ImageHandle.NativeMethods.NIptc_get_PropInt(this.handle, property);
    }

    /// <summary>
    /// Wraps the returned item pointer in a new IptcItem. Unlike the read, delete and embed
    /// methods, this method and GetIntProperty run without ProductGuard.Check.
    /// </summary>
    public IptcItem GetItem(int index)
    {
        return new IptcItem(WebAlvetor.IG.Internal.Product.Uses32Bit ? ImageHandle.NativeMethods.NIptc_get_IPTCItemInt(this.handle, index) : ImageHandle.NativeMethods.NIptc_get_IPTCItemInt2(this.handle, index));
    }

    /// <summary>
    /// Removes the named item after ProductGuard.Check; this call has no error output.
    /// </summary>
    public void DeleteItem(string name)
    {
        ProductGuard.Check();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit)
        {
            ImageHandle.NativeMethods.NIptc_Delete(this.handle, name);
        }
        else
        {
            ImageHandle.NativeMethods.NIptc_Delete2(this.handle, name);
        }
    }

    /// <summary>
    /// Demands read and write FileIOPermission for path before anything else. A caller without that
    /// permission gets a SecurityException from the demand, and the native call is never made.
    /// </summary>
    public void EmbedString(string path, out string error)
    {
        new System.Security.Permissions.FileIOPermission(System.Security.Permissions.FileIOPermissionAccess.Read | System.Security.Permissions.FileIOPermissionAccess.Write, path).Demand();
        ProductGuard.Check();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit)
        {
            ImageHandle.NativeMethods.NIptc_EmbedString(this.handle, path, out error);
        }
        else
        {
            ImageHandle.NativeMethods.NIptc_EmbedString2(this.handle, path, out error);
        }
    }

    /// <summary>
    /// Embeds from an in-memory buffer instead of a file path. length tells the native side how
    /// many bytes of data to use, and result and resultLength carry back what it produces.
    /// </summary>
    public void EmbedData(byte[] data, int length, out System.IntPtr result, out int resultLength, out string error)
    {
        ProductGuard.Check();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit)
        {
            ImageHandle.NativeMethods.NIptc_EmbedData(this.handle, data, length, out result, out resultLength, out error);
        }
        else
        {
            ImageHandle.NativeMethods.NIptc_EmbedData2(this.handle, data, length, out result, out resultLength, out error);
        }
    }
}
