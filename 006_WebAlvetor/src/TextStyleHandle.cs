[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[System.Security.SecuritySafeCriticalAttribute]
internal partial struct TextStyleHandle : IStateCommittable, IValidatable {
    /// <summary>
    /// Raw native pointer; zero means no native object. Copies of the struct share this value, and
    /// equality and hashing use it alone.
    /// </summary>
    private nint handle;
    /// <summary>
    /// Registers the pointer with NativeHandleHolder, which pairs with the ReleaseReference in
    /// Commit.
    /// </summary>
    private TextStyleHandle(nint value) {
        handle = value;
        NativeHandleHolder.AddReference(handle);
    }
    /// <summary>
    /// The bool only selects this overload; no reference is added with NativeHandleHolder, unlike
    /// the private constructor.
    /// </summary>
    internal TextStyleHandle(bool borrowed, nint value) {
        handle = value;
    }
    /// <summary>
    /// True only for a zero pointer, such as default(TextStyleHandle).
    /// </summary>
    public bool IsSatisfied() {
        return handle == System.IntPtr.Zero;
    }
    internal nint GetHandle() {
        return handle;
    }
    /// <summary>
    /// The text is built from the raw pointer by Utilities.FormatPointer, not from any style
    /// property.
    /// </summary>
    public string ToDisplayString() {
        return Utilities.FormatPointer(handle);
    }
    /// <summary>
    /// Two handles are equal exactly when their pointers match, whichever constructor made them; an
    /// object of any other type gives false.
    /// </summary>
    public override bool Equals(object obj) {
        return obj is TextStyleHandle && this == (TextStyleHandle)obj;
    }
    /// <summary>
    /// Consistent with ==, since both use only the pointer.
    /// </summary>
    public override int GetHashCode() {
        return handle.GetHashCode();
    }
    public static bool operator ==(TextStyleHandle left, TextStyleHandle right) {
        return left.handle == right.handle;
    }
    public static bool operator !=(TextStyleHandle left, TextStyleHandle right) {
        return !(left.handle == right.handle);
    }
    /// <summary>
    /// Deletes the native style through the import matching Product.Uses32Bit, then drops the
    /// holder reference. The handle field keeps its value afterwards, so this struct and its copies
    /// still hold the same pointer.
    /// </summary>
    public void Commit() {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            TextStyleHandle.NativeMethods.NTextStyle_Delete(handle);
        } else {
            TextStyleHandle.NativeMethods.NTextStyle_Delete_64(handle);
        }
        NativeHandleHolder.ReleaseReference(handle);
    }
    /// <summary>
    /// Each accessor below maps to one LookupKeys2 key, always at index 0. The keys run from 034 to
    /// 058 in declaration order, except GetFlag4 and SetFlag4, which use LookupKey008.
    /// </summary>
    public string GetTextValue() {
        return GetPropString(LookupKeys2.LookupKey034, 0);
    }
    public void SetTextValue(string value) {
        SetPropString(LookupKeys2.LookupKey034, 0, value);
    }
    /// <summary>
    /// GetRoundedValue is derived from this same key.
    /// </summary>
    public double GetDouble1() {
        return GetPropDouble(LookupKeys2.LookupKey035, 0);
    }
    /// <summary>
    /// Passed straight to native code with no range check on this side.
    /// </summary>
    public void SetDouble1(double value) {
        SetPropDouble(LookupKeys2.LookupKey035, 0, value);
    }
    /// <summary>
    /// Adds 0.5 and casts, and the cast truncates toward zero: 2.5 gives 3 and 2.4 gives 2, but
    /// -2.7 becomes -2.2 and then -2. A sum outside the int range has an unspecified result in the
    /// default unchecked context.
    /// </summary>
    public int GetRoundedValue() {
        return (int)(GetDouble1() + 0.5);
    }
    public double GetDouble2() {
        return GetPropDouble(LookupKeys2.LookupKey036, 0);
    }
    public void SetDouble2(double value) {
        SetPropDouble(LookupKeys2.LookupKey036, 0, value);
    }
    public double GetDouble3() {
        return GetPropDouble(LookupKeys2.LookupKey037, 0);
    }
    public void SetDouble3(double value) {
        SetPropDouble(LookupKeys2.LookupKey037, 0, value);
    }
    public double GetDouble4() {
        return GetPropDouble(LookupKeys2.LookupKey038, 0);
    }
    public void SetDouble4(double value) {
        SetPropDouble(LookupKeys2.LookupKey038, 0, value);
    }
    public double GetDouble5() {
        return GetPropDouble(LookupKeys2.LookupKey039, 0);
    }
    public void SetDouble5(double value) {
        SetPropDouble(LookupKeys2.LookupKey039, 0, value);
    }
    public double GetDouble6() {
        return GetPropDouble(LookupKeys2.LookupKey040, 0);
    }
    public void SetDouble6(double value) {
        SetPropDouble(LookupKeys2.LookupKey040, 0, value);
    }
    /// <summary>
    /// Raw native int; unlike the flags, nothing is normalized to 0 or 1 on read or write.
    /// </summary>
    public int GetInt1() {
        return GetPropInt32(LookupKeys2.LookupKey041, 0);
    }
    public void SetInt1(int value) {
        SetPropInt32(LookupKeys2.LookupKey041, 0, value);
    }
    public double GetDouble7() {
        return GetPropDouble(LookupKeys2.LookupKey042, 0);
    }
    public void SetDouble7(double value) {
        SetPropDouble(LookupKeys2.LookupKey042, 0, value);
    }
    /// <summary>
    /// Any nonzero native value reads as true; SetFlag1 always stores exactly 1 or 0.
    /// </summary>
    public bool GetFlag1() {
        return GetPropBool(LookupKeys2.LookupKey043, 0);
    }
    public void SetFlag1(bool value) {
        SetPropBool(LookupKeys2.LookupKey043, 0, value);
    }
    public bool GetFlag2() {
        return GetPropBool(LookupKeys2.LookupKey044, 0);
    }
    public void SetFlag2(bool value) {
        SetPropBool(LookupKeys2.LookupKey044, 0, value);
    }
    public bool GetFlag3() {
        return GetPropBool(LookupKeys2.LookupKey045, 0);
    }
    public void SetFlag3(bool value) {
        SetPropBool(LookupKeys2.LookupKey045, 0, value);
    }
    public double GetDouble8() {
        return GetPropDouble(LookupKeys2.LookupKey046, 0);
    }
    public void SetDouble8(double value) {
        SetPropDouble(LookupKeys2.LookupKey046, 0, value);
    }
    /// <summary>
    /// LookupKey008 breaks the 034–058 run used by its neighbours, so it must not be renumbered
    /// along with them.
    /// </summary>
    public bool GetFlag4() {
        return GetPropBool(LookupKeys2.LookupKey008, 0);
    }
    public void SetFlag4(bool value) {
        SetPropBool(LookupKeys2.LookupKey008, 0, value);
    }
    public bool GetFlag5() {
        return GetPropBool(LookupKeys2.LookupKey047, 0);
    }
    public void SetFlag5(bool value) {
        SetPropBool(LookupKeys2.LookupKey047, 0, value);
    }
    public bool GetFlag6() {
        return GetPropBool(LookupKeys2.LookupKey048, 0);
    }
    public void SetFlag6(bool value) {
        SetPropBool(LookupKeys2.LookupKey048, 0, value);
    }
    /// <summary>
    /// Same int32 channel as GetInt1 under its own key, read without any conversion.
    /// </summary>
    public int GetInt2() {
        return GetPropInt32(LookupKeys2.LookupKey049, 0);
    }
    public void SetInt2(int value) {
        SetPropInt32(LookupKeys2.LookupKey049, 0, value);
    }
    public int GetInt3() {
        return GetPropInt32(LookupKeys2.LookupKey050, 0);
    }
    public void SetInt3(int value) {
        SetPropInt32(LookupKeys2.LookupKey050, 0, value);
    }
    /// <summary>
    /// Like every double getter, this dispatches on Uses32Bit at each call.
    /// </summary>
    public double GetDouble9() {
        return GetPropDouble(LookupKeys2.LookupKey051, 0);
    }
    public void SetDouble9(double value) {
        SetPropDouble(LookupKeys2.LookupKey051, 0, value);
    }
    public int GetInt4() {
        return GetPropInt32(LookupKeys2.LookupKey052, 0);
    }
    public void SetInt4(int value) {
        SetPropInt32(LookupKeys2.LookupKey052, 0, value);
    }
    public int GetInt5() {
        return GetPropInt32(LookupKeys2.LookupKey053, 0);
    }
    public void SetInt5(int value) {
        SetPropInt32(LookupKeys2.LookupKey053, 0, value);
    }
    public double GetDouble10() {
        return GetPropDouble(LookupKeys2.LookupKey054, 0);
    }
    public void SetDouble10(double value) {
        SetPropDouble(LookupKeys2.LookupKey054, 0, value);
    }
    public double GetDouble11() {
        return GetPropDouble(LookupKeys2.LookupKey055, 0);
    }
    public void SetDouble11(double value) {
        SetPropDouble(LookupKeys2.LookupKey055, 0, value);
    }
    /// <summary>
    /// The last three flags use consecutive keys 056–058 and share the bool-over-int32 encoding.
    /// </summary>
    public bool GetFlag7() {
        return GetPropBool(LookupKeys2.LookupKey056, 0);
    }
    public void SetFlag7(bool value) {
        SetPropBool(LookupKeys2.LookupKey056, 0, value);
    }
    public bool GetFlag8() {
        return GetPropBool(LookupKeys2.LookupKey057, 0);
    }
    public void SetFlag8(bool value) {
        SetPropBool(LookupKeys2.LookupKey057, 0, value);
    }
    public bool GetFlag9() {
        return GetPropBool(LookupKeys2.LookupKey058, 0);
    }
    public void SetFlag9(bool value) {
        SetPropBool(LookupKeys2.LookupKey058, 0, value);
    }
    /// <summary>
    /// This is the only setter that calls ErrorThrower.Default() before the native call. The string
    /// crosses to native code as UTF-16, per the import's CharSet.Unicode.
    /// </summary>
    private void SetPropString(int id, int index, string value) {
        ErrorThrower.Default();
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            TextStyleHandle.NativeMethods.NTextStyle_set_PropString(handle, id, index, value);
            return;
        }
        TextStyleHandle.NativeMethods.NTextStyle_set_PropString_64(handle, id, index, value);
    }
    /// <summary>
    /// Tests the 64-bit case first, the reverse of the setters, but Uses32Bit selects the import in
    /// the same way.
    /// </summary>
    private int GetPropInt32(int id, int index) {
        if (!WebAlvetor.IG.Internal.Product.Uses32Bit) {
            return TextStyleHandle.NativeMethods.NTextStyle_get_PropInt32_64(handle, id, index);
        }
        return TextStyleHandle.NativeMethods.NTextStyle_get_PropInt32(handle, id, index);
    }
    private void SetPropInt32(int id, int index, int value) {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            TextStyleHandle.NativeMethods.NTextStyle_set_PropInt32(handle, id, index, value);
            return;
        }
        TextStyleHandle.NativeMethods.NTextStyle_set_PropInt32_64(handle, id, index, value);
    }
    /// <summary>
    /// Booleans use the int32 channel, so 2 or -1 stored natively still read as true.
    /// </summary>
    private bool GetPropBool(int id, int index) {
        return GetPropInt32(id, index) != 0;
    }
    /// <summary>
    /// Writes only 1 or 0, so a flag set here always reads back unchanged through GetPropBool.
    /// </summary>
    private void SetPropBool(int id, int index, bool value) {
        SetPropInt32(id, index, value != false ? 1 : 0);
    }
    /// <summary>
    /// Uses32Bit is read on every call and not cached in the struct.
    /// </summary>
    private double GetPropDouble(int id, int index) {
        if (!WebAlvetor.IG.Internal.Product.Uses32Bit) {
            return TextStyleHandle.NativeMethods.NTextStyle_get_PropDouble_64(handle, id, index);
        }
        return TextStyleHandle.NativeMethods.NTextStyle_get_PropDouble(handle, id, index);
    }
    /// <summary>
    /// Same dispatch as SetPropInt32; the double is passed by value with no conversion.
    /// </summary>
    private void SetPropDouble(int id, int index, double value) {
        if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
            TextStyleHandle.NativeMethods.NTextStyle_set_PropDouble(handle, id, index, value);
            return;
        }
        TextStyleHandle.NativeMethods.NTextStyle_set_PropDouble_64(handle, id, index, value);
    }
    /// <summary>
    /// Each entry point is declared twice under the same EntryPoint name, once against the -32 DLL
    /// and once against the -64 one; callers pick one by Product.Uses32Bit. Every import uses
    /// Cdecl, Unicode strings and SetLastError.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    private static class NativeMethods {
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTextStyle_New", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern nint NTextStyle_New(nint source);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTextStyle_New", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern nint NTextStyle_New_64(nint source);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTextStyle_Delete", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NTextStyle_Delete(nint handle);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTextStyle_Delete", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NTextStyle_Delete_64(nint handle);
        /// <summary>
        /// The return value is marshaled from a BSTR, which the interop marshaler copies into a
        /// managed string and then frees.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTextStyle_get_PropString", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string NTextStyle_get_PropString(nint handle, int id, int index);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTextStyle_get_PropString", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string NTextStyle_get_PropString_64(nint handle, int id, int index);
        /// <summary>
        /// value is marshaled as a UTF-16 string, per CharSet.Unicode.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTextStyle_set_PropString", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NTextStyle_set_PropString(nint handle, int id, int index, string value);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTextStyle_set_PropString", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NTextStyle_set_PropString_64(nint handle, int id, int index, string value);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTextStyle_get_PropInt32", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NTextStyle_get_PropInt32(nint handle, int id, int index);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTextStyle_get_PropInt32", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int NTextStyle_get_PropInt32_64(nint handle, int id, int index);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTextStyle_set_PropInt32", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NTextStyle_set_PropInt32(nint handle, int id, int index, int value);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTextStyle_set_PropInt32", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NTextStyle_set_PropInt32_64(nint handle, int id, int index, int value);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTextStyle_get_PropDouble", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern double NTextStyle_get_PropDouble(nint handle, int id, int index);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTextStyle_get_PropDouble", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern double NTextStyle_get_PropDouble_64(nint handle, int id, int index);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NTextStyle_set_PropDouble", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NTextStyle_set_PropDouble(nint handle, int id, int index, double value);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NTextStyle_set_PropDouble", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void NTextStyle_set_PropDouble_64(nint handle, int id, int index, double value);
    }
}
