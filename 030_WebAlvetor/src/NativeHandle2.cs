/*
 * Wraps a single native pointer and sends each operation to a flat C export. On every call it
 * picks the 32-bit or the 64-bit library from Product.Uses32Bit. The struct holds nothing but the
 * pointer, so copies behave the same and the == operator compares pointers only, while AreEqual
 * compares the objects the native side reports as unwrapped. Most setters, and the property-data,
 * string, stream and font calls, run ProductGuard.Check before they reach native code; the plain
 * int getters call straight through. Text comes back either as a marshalled BSTR string or, in
 * GetPropString, through a StringCallback into a CallbackCollector slot.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct NativeHandle2: IAtomBase, IAtomHandle {
    /// <summary>
    /// The only field. Every instance wrapper passes it as the first native argument. Nothing in
    /// the struct reassigns it after construction, so it keeps the same address even after Advance
    /// has called the native delete on it.
    /// </summary>
    private IntPtr m_Ptr;
    /// <summary>
    /// Stores the pointer first and then hands it to AtomHandles.Init, so that step runs for every
    /// handle built through this overload.
    /// </summary>
    internal NativeHandle2(IntPtr ptr) {
        m_Ptr = ptr;
        AtomHandles.Init(m_Ptr);
    }
    /// <summary>
    /// The bool parameter is never read; it only selects this overload. This overload stores the
    /// pointer without calling AtomHandles.Init, so a handle built here skips that step.
    /// </summary>
    internal NativeHandle2(bool unused, IntPtr ptr) {
        m_Ptr = ptr;
    }
    /// <summary>
    /// Static because it frees whatever pointer it is given, not this instance's. The guard check
    /// runs first, and AtomHandles.Fail() supplies the leading argument that NThing_FreeData takes
    /// before the object pointer.
    /// </summary>
    public static void Release(IntPtr obj) {
        ProductGuard.Check();
        // The negated test takes the 64-bit import whenever Uses32Bit is false. Every wrapper
        // below repeats this pattern, and both imports of a pair name the same entry point, so
        // only the library file differs between the branches.
        if (!Product.Uses32Bit) {
            NativeMethods.FreeData64(AtomHandles.Fail(), obj);
        }
        else {
            NativeMethods.FreeData(AtomHandles.Fail(), obj);
        }
    }
    /// <summary>
    /// Returns true exactly when the pointer is IntPtr.Zero. AreEqual uses this to handle zero
    /// handles without calling into native code.
    /// </summary>
    public bool IsValid() {
        return m_Ptr == IntPtr.Zero;
    }
    /// <summary>
    /// Compares the address with the one AtomText.NoError() returns, so the result depends on
    /// pointer identity alone and never on what the pointer refers to.
    /// </summary>
    public bool IsSentinel() {
        return m_Ptr == AtomText.NoError();
    }
    /// <summary>
    /// Passes the raw pointer to AtomText.GetString and returns its string unchanged.
    /// </summary>
    public string ToText() {
        return AtomText.GetString(m_Ptr);
    }
    /// <summary>
    /// Returns the stored pointer unchanged, with no native call and no guard check.
    /// </summary>
    internal IntPtr GetHandle() {
        return m_Ptr;
    }
    /// <summary>
    /// Anything that is not a boxed NativeHandle2, null included, gives false. Otherwise it defers
    /// to ==, so two handles are equal exactly when their pointers match.
    /// </summary>
    public override bool Equals(object obj) {
        return obj is NativeHandle2 && (this == (NativeHandle2) obj);
    }
    /// <summary>
    /// Hashes only the pointer, which keeps it consistent with == and Equals. Two handles that
    /// AreEqual treats as equal can still hash differently.
    /// </summary>
    public override int GetHashCode() {
        return m_Ptr.GetHashCode();
    }
    /// <summary>
    /// Compares addresses only. Two different pointers that unwrap to the same native object are
    /// unequal here, unlike in AreEqual.
    /// </summary>
    public static bool operator ==(NativeHandle2 ref1, NativeHandle2 ref2) {
        return ref1.m_Ptr == ref2.m_Ptr;
    }
    /// <summary>
    /// The exact negation of ==, again comparing addresses only.
    /// </summary>
    public static bool operator !=(NativeHandle2 ref1, NativeHandle2 ref2) {
        return ref1.m_Ptr != ref2.m_Ptr;
    }
    /// <summary>
    /// Two zero handles are equal, and a zero handle never equals a non-zero one. Two non-zero
    /// handles are equal when GetUnwrappedObject returns the same pointer for both. Example:
    /// handles at different addresses that unwrap to one object give true here but false from ==.
    /// Because &amp;&amp; short-circuits, a zero pointer never reaches the native unwrap call.
    /// </summary>
    public static bool AreEqual(NativeHandle2 ref1, NativeHandle2 ref2) {
        if (ref1.IsValid()) {
            return ref2.IsValid();
        }
        return !ref2.IsValid() && (ref1.GetUnwrappedObject() == ref2.GetUnwrappedObject());
    }
    /// <summary>
    /// Calls NThing_Delete on the pointer and only then passes that same pointer to
    /// AtomHandles.CheckError. m_Ptr is not cleared, so this copy and any other copies still hold
    /// the old address afterwards.
    /// </summary>
    public void Advance() {
        if (!Product.Uses32Bit) {
            NativeMethods.Delete64(m_Ptr);
        }
        else {
            NativeMethods.Delete(m_Ptr);
        }
        AtomHandles.CheckError(m_Ptr);
    }
    /// <summary>
    /// Returns the pointer that NThing_get_UnwrappedObject reports for this handle. AreEqual calls
    /// it on both handles to compare what they wrap.
    /// </summary>
    public IntPtr GetUnwrappedObject() {
        if (!Product.Uses32Bit) {
            return NativeMethods.GetUnwrappedObject64(m_Ptr);
        }
        return NativeMethods.GetUnwrappedObject(m_Ptr);
    }
    /// <summary>
    /// Forwards the native int as it is. Like GetGeneration, GetVersion, GetAlive and GetHash, it
    /// calls native code without ProductGuard.Check.
    /// </summary>
    public int GetId() {
        if (!Product.Uses32Bit) {
            return NativeMethods.GetId64(m_Ptr);
        }
        return NativeMethods.GetId(m_Ptr);
    }
    public int GetGeneration() {
        if (!Product.Uses32Bit) {
            return NativeMethods.GetGen64(m_Ptr);
        }
        return NativeMethods.GetGen(m_Ptr);
    }
    public int GetVersion() {
        if (!Product.Uses32Bit) {
            return NativeMethods.GetVersion64(m_Ptr);
        }
        return NativeMethods.GetVersion(m_Ptr);
    }
    /// <summary>
    /// Writes through NThing_set_Version without a guard check and without any range check on value
    /// here.
    /// </summary>
    public void SetVersion(int value) {
        if (!Product.Uses32Bit) {
            NativeMethods.SetVersion64(m_Ptr, value);
        }
        else {
            NativeMethods.SetVersion(m_Ptr, value);
        }
    }
    /// <summary>
    /// Both levels pass by reference, so the native call can read and overwrite them. The bool
    /// result uses DllImport's default 4-byte BOOL marshalling. After the call the ints hold
    /// whatever values came back, whichever bool is returned.
    /// </summary>
    public bool TryGetAdbeExtLevel(ref int baseLev, ref int extLev) {
        if (!Product.Uses32Bit) {
            return NativeMethods.TryGetAdbeExtLevel64(m_Ptr, ref baseLev, ref extLev);
        }
        return NativeMethods.TryGetAdbeExtLevel(m_Ptr, ref baseLev, ref extLev);
    }
    /// <summary>
    /// The setter counterpart of TryGetAdbeExtLevel. It forwards both levels as plain ints with no
    /// guard check.
    /// </summary>
    public void SetAdbeExtLevel(int baseLev, int extLev) {
        if (!Product.Uses32Bit) {
            NativeMethods.SetAdbeExtLevel64(m_Ptr, baseLev, extLev);
        }
        else {
            NativeMethods.SetAdbeExtLevel(m_Ptr, baseLev, extLev);
        }
    }
    /// <summary>
    /// Returns the raw int from NThing_get_Alive without mapping it to a bool.
    /// </summary>
    public int GetAlive() {
        if (!Product.Uses32Bit) {
            return NativeMethods.GetAlive64(m_Ptr);
        }
        return NativeMethods.GetAlive(m_Ptr);
    }
    /// <summary>
    /// The native call returns a 64-bit long, which is wrapped in a PackedValue as it is. The
    /// condition is written the other way round from the other wrappers but still picks the 32-bit
    /// import when Uses32Bit is true.
    /// </summary>
    public PackedValue GetObjectType() {
        return new PackedValue(Product.Uses32Bit ? NativeMethods.GetObjectType(m_Ptr) : NativeMethods.GetObjectType64(m_Ptr));
    }
    /// <summary>
    /// This is the native object's hash, separate from GetHashCode, which hashes only the pointer
    /// address.
    /// </summary>
    public int GetHash() {
        if (!Product.Uses32Bit) {
            return NativeMethods.GetHash64(m_Ptr);
        }
        return NativeMethods.GetHash(m_Ptr);
    }
    /// <summary>
    /// Only the other atom's handle value, taken from atom.GetHandle(), crosses into native code,
    /// after the guard check.
    /// </summary>
    public void SetAtom(Atom2 atom) {
        ProductGuard.Check();
        if (!Product.Uses32Bit) {
            NativeMethods.SetAtom64(m_Ptr, atom.GetHandle());
        }
        else {
            NativeMethods.SetAtom(m_Ptr, atom.GetHandle());
        }
    }
    /// <summary>
    /// Both strings are marshalled as UTF-16 because the imports declare CharSet.Unicode.
    /// </summary>
    public void SetInfo(string key, string value) {
        ProductGuard.Check();
        if (!Product.Uses32Bit) {
            NativeMethods.SetInfo64(m_Ptr, key, value);
        }
        else {
            NativeMethods.SetInfo(m_Ptr, key, value);
        }
    }
    /// <summary>
    /// propIndex and writability are forwarded unchanged in that order. SetPropBool also goes
    /// through this method, so its guard check applies there too.
    /// </summary>
    public void SetPropInt32(int propIndex, int writability, int value) {
        ProductGuard.Check();
        if (!Product.Uses32Bit) {
            NativeMethods.SetPropInt32_64(m_Ptr, propIndex, writability, value);
        }
        else {
            NativeMethods.SetPropInt32(m_Ptr, propIndex, writability, value);
        }
    }
    /// <summary>
    /// Reduces the int property to a bool: any non-zero value, negatives included, gives true.
    /// Example: a stored value of 1 from SetPropBool(true) reads back as true, and 0 reads back as
    /// false.
    /// </summary>
    public bool HasPropInt32(int propIndex, int writability) {
        return GetPropInt32(propIndex, writability) != 0;
    }
    /// <summary>
    /// Stores true as 1 and false as 0 through SetPropInt32, so it shares that method's guard check
    /// and gives the values HasPropInt32 tests against zero.
    /// </summary>
    public void SetPropBool(int propIndex, int writability, bool value) {
        SetPropInt32(propIndex, writability, value ? 1 : 0);
    }
    /// <summary>
    /// The slot is sized by capacity, and slot.Receive is wrapped in a StringCallback passed to the
    /// native call with IntPtr.Zero as its context, so the native side may call Receive during the
    /// call. The BSTR the import also returns is not read. The result is built from the slot, not
    /// from that return value.
    /// </summary>
    public CallbackCollector GetPropString(int propIndex, int writability, int getFlags, int capacity) {
        using (CallbackCollector.CallbackSlot slot = new CallbackCollector.CallbackSlot(capacity)) {
            ProductGuard.Check();
            if (!Product.Uses32Bit) {
                NativeMethods.GetPropString64(m_Ptr, propIndex, writability, getFlags, new StringCallback(slot.Receive), IntPtr.Zero);
            }
            else {
                NativeMethods.GetPropString(m_Ptr, propIndex, writability, getFlags, new StringCallback(slot.Receive), IntPtr.Zero);
            }
            // Finish runs before GetResult, and both run inside the using block, so the result is
            // taken before the slot is disposed.
            slot.Finish();
            return slot.GetResult();
        }
    }
    /// <summary>
    /// The whole values string goes out as one UTF-16 string, after the guard check.
    /// </summary>
    public void SetPropString(int propIndex, int writability, string values) {
        ProductGuard.Check();
        if (!Product.Uses32Bit) {
            NativeMethods.SetPropString64(m_Ptr, propIndex, writability, values);
        }
        else {
            NativeMethods.SetPropString(m_Ptr, propIndex, writability, values);
        }
    }
    /// <summary>
    /// getFlags is fixed at 0 here, while GetPropString forwards its own. data and dataBytes come
    /// back as a raw pointer and a byte count, and nothing in this method copies or frees the
    /// memory they describe.
    /// </summary>
    public void GetPropData(int propIndex, int writability, out IntPtr data, out int dataBytes) {
        ProductGuard.Check();
        if (!Product.Uses32Bit) {
            NativeMethods.GetPropData64(m_Ptr, propIndex, writability, 0, out data, out dataBytes);
        }
        else {
            NativeMethods.GetPropData(m_Ptr, propIndex, writability, 0, out data, out dataBytes);
        }
    }
    /// <summary>
    /// The array overload lets the marshaller pass a managed byte array. dataBytes is forwarded as
    /// given and is not checked against data.Length here.
    /// </summary>
    public void SetPropData(int propIndex, int writability, byte[] data, int dataBytes) {
        ProductGuard.Check();
        if (!Product.Uses32Bit) {
            NativeMethods.SetPropData64(m_Ptr, propIndex, writability, data, dataBytes);
        }
        else {
            NativeMethods.SetPropData(m_Ptr, propIndex, writability, data, dataBytes);
        }
    }
    /// <summary>
    /// Uses the same entry point as the array overload, but the caller supplies an unmanaged
    /// pointer, so the caller must keep that buffer valid for the duration of the call.
    /// </summary>
    public void SetPropData(int propIndex, int writability, IntPtr data, int dataBytes) {
        ProductGuard.Check();
        if (!Product.Uses32Bit) {
            NativeMethods.SetPropData64(m_Ptr, propIndex, writability, data, dataBytes);
        }
        else {
            NativeMethods.SetPropData(m_Ptr, propIndex, writability, data, dataBytes);
        }
    }
    /// <summary>
    /// Static, and it works on the passed atom's handle rather than on m_Ptr.
    /// discardFontGlyphSubset is marshalled by default as a 4-byte BOOL.
    /// </summary>
    public static void ClearDecompressedStream(Atom2 atom, bool discardFontGlyphSubset) {
        ProductGuard.Check();
        if (!Product.Uses32Bit) {
            NativeMethods.ClearDecompressedStreamAndDelete64(atom.GetHandle(), discardFontGlyphSubset);
        }
        else {
            NativeMethods.ClearDecompressedStreamAndDelete(atom.GetHandle(), discardFontGlyphSubset);
        }
    }
    /// <summary>
    /// Calls NThing_ClearStreamRawData on this handle after the guard check. Nothing is returned,
    /// and no error is checked here.
    /// </summary>
    public void ClearRawData() {
        ProductGuard.Check();
        if (!Product.Uses32Bit) {
            NativeMethods.ClearStreamRawData64(m_Ptr);
        }
        else {
            NativeMethods.ClearStreamRawData(m_Ptr);
        }
    }
    /// <summary>
    /// This handle fills the import's pdf slot, source's pointer the fontObject slot and face's
    /// handle the fontFaceDictionary slot. bold and italic come back as ints, and the marshaller
    /// turns the returned BSTR into the managed unitUsed string.
    /// </summary>
    public void GetFontInfo(NativeHandle2 source, Atom2 face, int index, out int bold, out int italic, out string unitUsed) {
        ProductGuard.Check();
        if (!Product.Uses32Bit) {
            NativeMethods.GetFontInfo64(m_Ptr, source.m_Ptr, face.GetHandle(), index, out bold, out italic, out unitUsed);
        }
        else {
            NativeMethods.GetFontInfo(m_Ptr, source.m_Ptr, face.GetHandle(), index, out bold, out italic, out unitUsed);
        }
    }
    /// <summary>
    /// The signature native code uses to call back into managed code: a data pointer, a 64-bit
    /// length, an int of flags and the context pointer given to the originating call, with an int
    /// result. A delegate passed straight to a P/Invoke call is kept alive by the marshaller only
    /// until that call returns.
    /// </summary>
    internal delegate int StringCallback(IntPtr data, long length, int flags, IntPtr context);
    /// <summary>
    /// SuppressUnmanagedCodeSecurity makes the runtime skip its stack-walk permission demand on
    /// every call into the imports declared in this class.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods {
        /// <summary>
        /// Every import is declared twice, once against each library name, with identical entry
        /// points and marshalling settings, so each 32-bit and 64-bit pair differs only in the file
        /// it loads.
        /// </summary>
        private const string DLLNAME32 = "ImageGlue9-32.dll";
        /// <summary>
        /// DllImport resolves a library at the first call into it. A process therefore loads only
        /// the library whose imports the Uses32Bit branches actually call.
        /// </summary>
        private const string DLLNAME64 = "ImageGlue9-64.dll";
        /// <summary>
        /// Under Cdecl the caller cleans up the arguments, ExactSpelling stops the runtime from
        /// probing A or W suffixed names, SetLastError lets callers read the native error code
        /// through Marshal.GetLastWin32Error, and CharSet.Unicode sends strings as UTF-16. Every
        /// import below uses these same settings.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_FreeData")]
        public static extern void FreeData(IntPtr fail, IntPtr obj);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_FreeData")]
        public static extern void FreeData64(IntPtr fail, IntPtr obj);
        /// <summary>
        /// Creation imports that return a new native pointer, built either from a UTF-16 string or
        /// from an int type code. Like FreeData, they take a leading fail pointer.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_NewFromString")]
        public static extern IntPtr NewFromString(IntPtr fail, string s);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_NewFromString")]
        public static extern IntPtr NewFromString64(IntPtr fail, string s);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_NewFromTypeCode")]
        public static extern IntPtr NewFromTypeCode(IntPtr fail, int typeCode);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_NewFromTypeCode")]
        public static extern IntPtr NewFromTypeCode64(IntPtr fail, int typeCode);
        /// <summary>
        /// The delete that Advance calls. It takes only the object pointer and returns nothing, so
        /// any failure must be read some other way.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_Delete")]
        public static extern void Delete(IntPtr obj);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_Delete")]
        public static extern void Delete64(IntPtr obj);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_UnwrappedObject")]
        public static extern IntPtr GetUnwrappedObject(IntPtr o);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_UnwrappedObject")]
        public static extern IntPtr GetUnwrappedObject64(IntPtr o);
        /// <summary>
        /// Compare, Clone and Transcode take only native pointers, plus the blobLimit int for
        /// Compare, and return an int or a new pointer.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_Compare")]
        public static extern int Compare(IntPtr o, IntPtr aux, int blobLimit);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_Compare")]
        public static extern int Compare64(IntPtr o, IntPtr aux, int blobLimit);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_Clone")]
        public static extern IntPtr Clone(IntPtr o);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_Clone")]
        public static extern IntPtr Clone64(IntPtr o);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_Transcode")]
        public static extern IntPtr Transcode(IntPtr o);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_Transcode")]
        public static extern IntPtr Transcode64(IntPtr o);
        /// <summary>
        /// Each of these simple getters maps one export to a function that takes the object pointer
        /// and returns an int.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_ID")]
        public static extern int GetId(IntPtr o);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_ID")]
        public static extern int GetId64(IntPtr o);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_Gen")]
        public static extern int GetGen(IntPtr o);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_Gen")]
        public static extern int GetGen64(IntPtr o);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_Version")]
        public static extern int GetVersion(IntPtr o);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_Version")]
        public static extern int GetVersion64(IntPtr o);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_set_Version")]
        public static extern void SetVersion(IntPtr o, int v);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_set_Version")]
        public static extern void SetVersion64(IntPtr o, int v);
        /// <summary>
        /// baseLev and extLev are passed by reference, and the bool return is marshalled as a
        /// 4-byte BOOL.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_AdbeExtLevel")]
        public static extern bool TryGetAdbeExtLevel(IntPtr o, ref int baseLev, ref int extLev);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_AdbeExtLevel")]
        public static extern bool TryGetAdbeExtLevel64(IntPtr o, ref int baseLev, ref int extLev);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_set_AdbeExtLevel")]
        public static extern void SetAdbeExtLevel(IntPtr o, int baseLev, int extLev);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_set_AdbeExtLevel")]
        public static extern void SetAdbeExtLevel64(IntPtr o, int baseLev, int extLev);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_Alive")]
        public static extern int GetAlive(IntPtr o);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_Alive")]
        public static extern int GetAlive64(IntPtr o);
        /// <summary>
        /// Declared as returning long in both imports; GetObjectType wraps the value in a
        /// PackedValue.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_Type")]
        public static extern long GetObjectType(IntPtr o);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_Type")]
        public static extern long GetObjectType64(IntPtr o);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_Hash")]
        public static extern int GetHash(IntPtr o);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_Hash")]
        public static extern int GetHash64(IntPtr o);
        /// <summary>
        /// The get and set imports for the linked atom, both exchanging raw pointers.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_Atom")]
        public static extern IntPtr GetAtom(IntPtr o);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_Atom")]
        public static extern IntPtr GetAtom64(IntPtr o);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_set_Atom")]
        public static extern void SetAtom(IntPtr o, IntPtr atom);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_set_Atom")]
        public static extern void SetAtom64(IntPtr o, IntPtr atom);
        /// <summary>
        /// CopyData takes the destination pointer first and the source second, and returns an int.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_CopyData")]
        public static extern int CopyData(IntPtr dest, IntPtr src);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_CopyData")]
        public static extern int CopyData64(IntPtr dest, IntPtr src);
        /// <summary>
        /// The BStr return attribute makes the marshaller turn the returned BSTR into a managed
        /// string and free the native copy. The ItemKey flags go across as the enum's underlying
        /// value.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_GetInfo")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetInfo(IntPtr o, string key, NativeItems.ItemKey flags);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_GetInfo")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetInfo64(IntPtr o, string key, NativeItems.ItemKey flags);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_SetInfo")]
        public static extern void SetInfo(IntPtr o, string key, string values);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_SetInfo")]
        public static extern void SetInfo64(IntPtr o, string key, string values);
        /// <summary>
        /// In each property import, writability follows propIndex, matching the order in which the
        /// wrappers pass them.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_PropInt32")]
        public static extern int GetPropInt32(IntPtr o, int propIndex, int writability);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_PropInt32")]
        public static extern int GetPropInt32_64(IntPtr o, int propIndex, int writability);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_set_PropInt32")]
        public static extern void SetPropInt32(IntPtr o, int propIndex, int writability, int value);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_set_PropInt32")]
        public static extern void SetPropInt32_64(IntPtr o, int propIndex, int writability, int value);
        /// <summary>
        /// Besides calling the callback, this import returns a BSTR. callbackParms is passed
        /// through as the context argument StringCallback receives.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_PropString")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetPropString(IntPtr o, int propIndex, int writability, int getFlags, StringCallback callback, IntPtr callbackParms);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_PropString")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetPropString64(IntPtr o, int propIndex, int writability, int getFlags, StringCallback callback, IntPtr callbackParms);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_set_PropString")]
        public static extern void SetPropString(IntPtr o, int propIndex, int writability, string values);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_set_PropString")]
        public static extern void SetPropString64(IntPtr o, int propIndex, int writability, string values);
        /// <summary>
        /// getFlags comes before the two out parameters that receive the data pointer and its byte
        /// count.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_PropData")]
        public static extern void GetPropData(IntPtr o, int propIndex, int writability, int getFlags, out IntPtr data, out int dataBytes);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_PropData")]
        public static extern void GetPropData64(IntPtr o, int propIndex, int writability, int getFlags, out IntPtr data, out int dataBytes);
        /// <summary>
        /// Two overloads share NThing_set_PropData: the byte[] form passes a managed array through
        /// the marshaller, and the IntPtr form passes a buffer the caller owns.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_set_PropData")]
        public static extern void SetPropData(IntPtr o, int propIndex, int writability, byte[] data, int dataBytes);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_set_PropData")]
        public static extern void SetPropData64(IntPtr o, int propIndex, int writability, byte[] data, int dataBytes);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_set_PropData")]
        public static extern void SetPropData(IntPtr o, int propIndex, int writability, IntPtr data, int dataBytes);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_set_PropData")]
        public static extern void SetPropData64(IntPtr o, int propIndex, int writability, IntPtr data, int dataBytes);
        /// <summary>
        /// The method number, both int options and one option string are forwarded, and the result
        /// comes back as a BSTR string.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_InvokeMethod")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string InvokeMethod(IntPtr o, int method, int options1, int options2, string options);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_InvokeMethod")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string InvokeMethod64(IntPtr o, int method, int options1, int options2, string options);
        /// <summary>
        /// Takes a WindowCallback, two context pointers and a pass count, and returns a BSTR
        /// string.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_EnumeratePageContent")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string EnumeratePageContent(IntPtr p, WindowCallback procB, IntPtr parms1, IntPtr parms2, int passes);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_EnumeratePageContent")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string EnumeratePageContent64(IntPtr p, WindowCallback procB, IntPtr parms1, IntPtr parms2, int passes);
        /// <summary>
        /// This overload receives both pointers as out values; the next one, with the same entry
        /// point, takes them by value instead.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_GetStreamRawData")]
        public static extern uint GetStreamRawData(IntPtr p, out IntPtr rawB, out IntPtr rawL);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_GetStreamRawData")]
        public static extern uint GetStreamRawData64(IntPtr p, out IntPtr rawB, out IntPtr rawL);
        /// <summary>
        /// The by-value form lets a caller pass pointers of its own rather than receive results
        /// through out parameters.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_GetStreamRawData")]
        public static extern uint GetStreamRawData(IntPtr p, IntPtr rawB, IntPtr rawL);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_GetStreamRawData")]
        public static extern uint GetStreamRawData64(IntPtr p, IntPtr rawB, IntPtr rawL);
        /// <summary>
        /// Called by ClearDecompressedStream; the bool goes across as a 4-byte BOOL.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_ClearDecompressedStreamAndDelete")]
        public static extern void ClearDecompressedStreamAndDelete(IntPtr p, bool discardFontGlyphSubset);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_ClearDecompressedStreamAndDelete")]
        public static extern void ClearDecompressedStreamAndDelete64(IntPtr p, bool discardFontGlyphSubset);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_ClearStreamRawData")]
        public static extern void ClearStreamRawData(IntPtr p);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_ClearStreamRawData")]
        public static extern void ClearStreamRawData64(IntPtr p);
        /// <summary>
        /// unitUsed is an out BSTR, which the marshaller converts into a managed string.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_GetFontInfo")]
        public static extern void GetFontInfo(IntPtr pdf, IntPtr fontObject, IntPtr fontFaceDictionary, int index, out int bold, out int italic, [MarshalAs(UnmanagedType.BStr)] out string unitUsed);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_GetFontInfo")]
        public static extern void GetFontInfo64(IntPtr pdf, IntPtr fontObject, IntPtr fontFaceDictionary, int index, out int bold, out int italic, [MarshalAs(UnmanagedType.BStr)] out string unitUsed);
        /// <summary>
        /// Each box getter takes the object pointer and a rect pointer the caller supplies, and
        /// returns a 4-byte BOOL.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_MediaBox")]
        public static extern bool GetMediaBox(IntPtr p, IntPtr rect);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_MediaBox")]
        public static extern bool GetMediaBox64(IntPtr p, IntPtr rect);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_CropBox")]
        public static extern bool GetCropBox(IntPtr p, IntPtr rect);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_CropBox")]
        public static extern bool GetCropBox64(IntPtr p, IntPtr rect);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_TrimBox")]
        public static extern bool GetTrimBox(IntPtr p, IntPtr rect);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_TrimBox")]
        public static extern bool GetTrimBox64(IntPtr p, IntPtr rect);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_ArtBox")]
        public static extern bool GetArtBox(IntPtr p, IntPtr rect);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_ArtBox")]
        public static extern bool GetArtBox64(IntPtr p, IntPtr rect);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_BleedBox")]
        public static extern bool GetBleedBox(IntPtr p, IntPtr rect);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_BleedBox")]
        public static extern bool GetBleedBox64(IntPtr p, IntPtr rect);
        /// <summary>
        /// The uncompress flag and noiseLevel are forwarded with the pointer, and a bool comes
        /// back.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_CompressFlate")]
        public static extern bool CompressFlate(IntPtr p, bool uncompress, int noiseLevel);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_CompressFlate")]
        public static extern bool CompressFlate64(IntPtr p, bool uncompress, int noiseLevel);
        /// <summary>
        /// Returns a double directly, with no BSTR or out parameters.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_UserUnit")]
        public static extern double GetUserUnit(IntPtr p);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_UserUnit")]
        public static extern double GetUserUnit64(IntPtr p);
        /// <summary>
        /// RenderInit returns a pointer, while the save, data and bitmap calls that follow each
        /// return a BSTR string alongside their out values.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_RenderInit")]
        public static extern IntPtr RenderInit(IntPtr p);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_RenderInit")]
        public static extern IntPtr RenderInit64(IntPtr p);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_RenderSave")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string RenderSave(IntPtr p, string format, IntPtr args);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_RenderSave")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string RenderSave64(IntPtr p, string format, IntPtr args);
        /// <summary>
        /// dataBytes, dataB and dataL come back as out values in addition to the returned string.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_RenderData")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string RenderData(IntPtr p, string format, IntPtr args, out int dataBytes, out IntPtr dataB, out IntPtr dataL);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_RenderData")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string RenderData64(IntPtr p, string format, IntPtr args, out int dataBytes, out IntPtr dataB, out IntPtr dataL);
        /// <summary>
        /// pb, w and h come back as out ints alongside the returned string.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_GetRenderBitmapInfo")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetRenderBitmapInfo(IntPtr p, IntPtr args, out int pb, out int w, out int h);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_GetRenderBitmapInfo")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetRenderBitmapInfo64(IntPtr p, IntPtr args, out int pb, out int w, out int h);
        /// <summary>
        /// The arguments are the format string, the args pointer, flags, two DPI values, a blur
        /// amount and a bitmap pointer the caller supplies.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_RenderBitmap")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string RenderBitmap(IntPtr p, string format, IntPtr args, int flags, int dpiX, int dpiY, int blurAmount, IntPtr bitmap);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_RenderBitmap")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string RenderBitmap64(IntPtr p, string format, IntPtr args, int flags, int dpiX, int dpiY, int blurAmount, IntPtr bitmap);
        /// <summary>
        /// The DL variants take an extra capt pointer after the object pointer.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_GetRenderBitmapInfoDL")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetRenderBitmapInfoDL(IntPtr p, IntPtr capt, IntPtr args, out int pb, out int w, out int h);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_GetRenderBitmapInfoDL")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetRenderBitmapInfoDL64(IntPtr p, IntPtr capt, IntPtr args, out int pb, out int w, out int h);
        /// <summary>
        /// A new pointer is handed out through cap, and a BSTR string is returned.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_RenderCaptureDL")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string RenderCaptureDL(IntPtr p, IntPtr capt, out IntPtr cap);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_RenderCaptureDL")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string RenderCaptureDL64(IntPtr p, IntPtr capt, out IntPtr cap);
        /// <summary>
        /// Takes only the object pointer and returns a BSTR string.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_RenderDisposeDL")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string RenderDisposeDL(IntPtr p);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_RenderDisposeDL")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string RenderDisposeDL64(IntPtr p);
        /// <summary>
        /// The argument order differs from RenderBitmap: blurAmount and flags come after the two
        /// DPI values, so each call has to follow its own signature.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_RenderBitmapFromDL")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string RenderBitmapFromDL(IntPtr p, string format, IntPtr fonter, IntPtr capt, int dpiX, int dpiY, int blurAmount, int flags, IntPtr bitmap);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_RenderBitmapFromDL")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string RenderBitmapFromDL64(IntPtr p, string format, IntPtr fonter, IntPtr capt, int dpiX, int dpiY, int blurAmount, int flags, IntPtr bitmap);
        /// <summary>
        /// BaseFont returns a raw pointer, and Vertical, the next pair, returns a 4-byte BOOL.
        /// </summary>
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_BaseFont")]
        public static extern IntPtr GetBaseFont(IntPtr p);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_BaseFont")]
        public static extern IntPtr GetBaseFont64(IntPtr p);
        [DllImport(DLLNAME32, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_Vertical")]
        public static extern bool GetVertical(IntPtr p);
        [DllImport(DLLNAME64, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="NThing_get_Vertical")]
        public static extern bool GetVertical64(IntPtr p);
    }
}
