[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[System.Security.SecuritySafeCriticalAttribute]
internal partial struct FontHandle : IValidatable, System.IEquatable<FontHandle> {
    /// <summary>
    /// Native font pointer this struct wraps. Equality, hashing and the Dictionary lookups in
    /// FontBuffer all rest on this one value, so two FontHandle values wrapping the same pointer
    /// are interchangeable.
    /// </summary>
    private nint ptr;
    internal FontHandle(nint handle) {
        this.ptr = handle;
    }
    /// <summary>
    /// Returns true only when the wrapped pointer is zero, so a default-constructed FontHandle
    /// satisfies it and any handle built from a real pointer does not.
    /// </summary>
    public bool IsSatisfied() {
        return this.ptr == System.IntPtr.Zero;
    }
    internal nint ToIntPtr() {
        return this.ptr;
    }
    /// <summary>
    /// A null argument or a boxed value of another type fails the type test and yields false, so
    /// the cast never throws.
    /// </summary>
    public override bool Equals(object obj) {
        return obj is FontHandle && this == (FontHandle)obj;
    }
    public override int GetHashCode() {
        return this.ptr.GetHashCode();
    }
    /// <summary>
    /// Compares the raw pointers only, with no call into native code. This is what lets FontBuffer
    /// match a freshly enumerated record against an existing wrapper's NPtr.
    /// </summary>
    public static bool operator ==(FontHandle left, FontHandle right) {
        return left.ptr == right.ptr;
    }
    public static bool operator !=(FontHandle left, FontHandle right) {
        return !(left.ptr == right.ptr);
    }
    public bool Equals(FontHandle other) {
        return this == other;
    }
    /// <summary>
    /// Wraps the caller's factory and existing wrappers in a FontBuffer, then lets EnumerateFonts
    /// drive its OnFontEnumerated callback starting at index 0 with zero user data. The returned
    /// array always has length count. A slot skipped for a zero record handle stays null, and a
    /// slot holds a reused existing object wherever a handle matched.
    /// </summary>
    public static XFontT[] FillFonts<XFontT, XFontFactoryT>(NativeFontStore.FontSet fontSet, XFontFactoryT factory, XFontT[] existing, int count) where XFontT : class, IHandleProvider<FontHandle> where XFontFactoryT : IDescriptorReader<XFontT, FontHandle> {
        FontHandle.FontBuffer<XFontT, XFontFactoryT> buffer = new FontHandle.FontBuffer<XFontT, XFontFactoryT>(factory, existing, count);
        FontHandle.EnumerateFonts(fontSet, new FontHandle.FontCallback(buffer.OnFontEnumerated), System.IntPtr.Zero, 0);
        return buffer.Results;
    }
    /// <summary>
    /// The native side hands the kerning data back through the Pin callback into the PinnedArray.
    /// Unpin runs in finally, so the pin is released even if the native call throws. The items are
    /// read only after unpinning. Uses32Bit picks between two imports: GetUnicodeKernings2 binds
    /// the 32-bit library and GetUnicodeKernings binds the 64-bit one.
    /// </summary>
    public int GetKernings(out int[] kernings) {
        AtomHandle.PinnedArray<int> pinned = new AtomHandle.PinnedArray<int>();
        ErrorThrower.Default();
        int result;
        try {
            result = WebAlvetor.IG.Internal.Product.Uses32Bit ? FontHandle.NativeFontMethods.GetUnicodeKernings2(NativeHandleHolder.GetHandle(), this.ptr, new AtomHandle.ArrayPinCallback(pinned.Pin)) : FontHandle.NativeFontMethods.GetUnicodeKernings(NativeHandleHolder.GetHandle(), this.ptr, new AtomHandle.ArrayPinCallback(pinned.Pin));
        } finally {
            pinned.Unpin();
        }
        kernings = pinned.Items;
        return result;
    }
    /// <summary>
    /// This getter and the ones after it each read one native option at index 0 through
    /// GetIntOption or GetStringOption. The boolean getters treat any non-zero value as true, so 2
    /// or -1 also read as set.
    /// </summary>
    public bool IsBold() {
        return this.GetIntOption(LookupKeys2.LookupKey009, 0) != 0;
    }
    public int FontKind() {
        return this.GetIntOption(LookupKeys2.LookupKey010, 0);
    }
    public int Weight() {
        return this.GetIntOption(LookupKeys2.LookupKey012, 0);
    }
    public bool IsItalic() {
        return this.GetIntOption(LookupKeys2.LookupKey008, 0) != 0;
    }
    public bool IsFixedPitch() {
        return this.GetIntOption(LookupKeys2.LookupKey013, 0) != 0;
    }
    public bool IsScript() {
        return this.GetIntOption(LookupKeys2.LookupKey014, 0) != 0;
    }
    public bool IsSerif() {
        return this.GetIntOption(LookupKeys2.LookupKey015, 0) != 0;
    }
    public bool IsSymbolic() {
        return this.GetIntOption(LookupKeys2.LookupKey016, 0) != 0;
    }
    public string FullName() {
        return this.GetStringOption(LookupKeys2.LookupKey018, 0);
    }
    public string FamilyName() {
        return this.GetStringOption(LookupKeys2.LookupKey019, 0);
    }
    public string PostScriptName() {
        return this.GetStringOption(LookupKeys2.LookupKey017, 0);
    }
    /// <summary>
    /// The metric getters return the option value exactly as GetIntOption returns it, with no
    /// scaling or sign change applied here.
    /// </summary>
    public int Baseline() {
        return this.GetIntOption(LookupKeys2.LookupKey021, 0);
    }
    public int EmHeight() {
        return this.GetIntOption(LookupKeys2.LookupKey022, 0);
    }
    public int Ascender() {
        return this.GetIntOption(LookupKeys2.LookupKey023, 0);
    }
    public int Descender() {
        return this.GetIntOption(LookupKeys2.LookupKey024, 0);
    }
    public int LineSpacing() {
        return this.GetIntOption(LookupKeys2.LookupKey025, 0);
    }
    public bool IsEmbeddable() {
        return this.GetIntOption(LookupKeys2.LookupKey030, 0) != 0;
    }
    public string EncodingName() {
        return this.GetStringOption(LookupKeys2.LookupKey029, 0);
    }
    /// <summary>
    /// Returns false for an empty encoding name and for four names resolved at run time. Those
    /// names are compared with InvariantCultureIgnoreCase, so differences in letter case still
    /// count as a match. Any other name returns true.
    /// </summary>
    public bool IsUsableEncoding() {
        string encoding = this.EncodingName();
        if (encoding.Length == 0) {
            return false;
        }
        if (encoding.Equals(ManifestStrings.ResolveString(-42033460), System.StringComparison.InvariantCultureIgnoreCase)) {
            return false;
        }
        if (encoding.Equals(ManifestStrings.ResolveString(-42295543), System.StringComparison.InvariantCultureIgnoreCase)) {
            return false;
        }
        if (encoding.Equals(ManifestStrings.ResolveString(-42033507), System.StringComparison.InvariantCultureIgnoreCase)) {
            return false;
        }
        if (encoding.Equals(ManifestStrings.ResolveString(-42295526), System.StringComparison.InvariantCultureIgnoreCase)) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Returns the alias list split from one escaped string, with duplicates removed and order
    /// kept. The PostScript name is added last when it is non-empty and not already present.
    /// StringCollection.Contains is case-sensitive, so names that differ only in case are both
    /// kept.
    /// </summary>
    public System.Collections.Specialized.StringCollection GetAliases() {
        // The alias option arrives as a single string. SplitUnescape breaks it on a separator
        // resolved at run time.
        string name = this.GetStringOption(LookupKeys2.LookupKey011, 0);
        string[] parts = Utilities.SplitUnescape(name, ManifestStrings.ResolveString(-42070574));
        System.Collections.Specialized.StringCollection aliases = new System.Collections.Specialized.StringCollection();
        for (int i = 0; i < parts.Length; i++) {
            // The first occurrence wins, so the order of first appearance is what the caller sees.
            if (!aliases.Contains(parts[i])) {
                aliases.Add(parts[i]);
            }
        }
        name = this.PostScriptName();
        // The check compares against string.Empty, so a PostScript name made only of spaces is
        // still added.
        if (name != string.Empty && !aliases.Contains(name)) {
            aliases.Add(name);
        }
        return aliases;
    }
    /// <summary>
    /// Unlike the other getters, this passes the caller's index through as the option index instead
    /// of 0.
    /// </summary>
    public string GetNameAt(int index) {
        return this.GetStringOption(LookupKeys2.LookupKey020, index);
    }
    /// <summary>
    /// Enumeration sink used by FillFonts. For each native record it writes a wrapper into Results
    /// at the callback's index. It reuses a wrapper from SourceFonts when the handles match and
    /// calls Factory.Read only otherwise. SourceByHandle starts null and is built at most once, the
    /// first time the same-position shortcut misses.
    /// </summary>
    private sealed class FontBuffer<T0, T1> where T0 : class, IHandleProvider<FontHandle> where T1 : IDescriptorReader<T0, FontHandle> {
        public T1 Factory;
        public T0[] SourceFonts;
        public T0[] Results;
        public System.Collections.Generic.Dictionary<FontHandle, T0> SourceByHandle;
        public FontBuffer(T1 factory, T0[] sourceFonts, int count) {
            this.Factory = factory;
            this.SourceFonts = sourceFonts;
            this.Results = new T0[count];
        }
        /// <summary>
        /// Returns the index the enumeration should report next, or -1 once index + 1 reaches
        /// Results.Length. With Results of length 3, index 0 returns 1 and index 2 returns -1. The
        /// method writes Results[index] directly, so the index must already be below
        /// Results.Length.
        /// </summary>
        public int OnFontEnumerated(nint context, FontHandle.FontRecord record, int index) {
            int next = index + 1 >= this.Results.Length ? -1 : index + 1;
            // A zero handle leaves the slot null, but the enumeration still moves on to the next
            // index.
            if (record.Handle == System.IntPtr.Zero) {
                return next;
            }
            // With no existing wrappers there is nothing to reuse, so every non-zero record gets a
            // new object from the factory.
            if (this.SourceFonts == null) {
                this.Results[index] = this.Factory.Read(record);
            } else {
                FontHandle handle = new FontHandle(record.Handle);
                // Shortcut while no map exists: if the existing wrapper at the same position has
                // the same handle, it is reused without any lookup. For example, if existing holds
                // [A, B] and the record at index 1 carries B's handle, B is placed at Results[1].
                if (this.SourceByHandle == null && index < this.SourceFonts.Length) {
                    if (this.SourceFonts[index] != null && handle == this.SourceFonts[index].NPtr ) 
 {
                        this.Results[index] = this.SourceFonts[index];
                        return next;
                    }
                    // On the first mismatch, this builds the map from every non-null wrapper at
                    // this index and beyond; earlier positions are not included. Dictionary.Add
                    // throws if two of those wrappers share a handle. If every remaining entry is
                    // null the map stays null, and the next call repeats this block. For example,
                    // with existing [A, B, C], a record at index 1 carrying C's handle builds the
                    // map {B, C} and resolves to C.
                    for (int m = index; m < this.SourceFonts.Length; m++) {
                        if (this.SourceFonts[m] != null) {
                            if (this.SourceByHandle == null) {
                                this.SourceByHandle = new System.Collections.Generic.Dictionary<FontHandle, T0>();
                            }
                            this.SourceByHandle.Add(this.SourceFonts[m].NPtr, this.SourceFonts[m]);
                        }
                    }
                }
                // TryGetValue writes straight into the Results slot, storing null on a miss before
                // the factory overwrites it. Once the map exists the same-position shortcut is
                // never tried again. Indexes beyond SourceFonts.Length also fall through to the
                // factory.
                if (this.SourceByHandle == null || !this.SourceByHandle.TryGetValue(handle, out this.Results[index])) {
                    this.Results[index] = this.Factory.Read(record);
                }
            }
            return next;
        }
    }
    /// <summary>
    /// Alternative enumeration sink that only gathers records. Zero handles are skipped. Records
    /// stays null until the first real record arrives, so callers must allow for a null list when
    /// nothing was found.
    /// </summary>
    internal sealed class FontRecordCollector {
        public System.Collections.Generic.List<FontHandle.FontRecord> Records;
        public FontRecordCollector() {
        }
        /// <summary>
        /// Returns 1 whatever the index, unlike OnFontEnumerated, which returns the next index or
        /// -1.
        /// </summary>
        public int CollectRecord(nint context, FontHandle.FontRecord record, int index) {
            if (record.Handle != System.IntPtr.Zero) {
                if (this.Records == null) {
                    this.Records = new System.Collections.Generic.List<FontHandle.FontRecord>();
                }
                this.Records.Add(record);
            }
            return 1;
        }
    }
    /// <summary>
    /// Record exchanged with native code through FontCallback and returned by value from
    /// GetFontWithStyle. Its field order and types are the shape the native side reads and writes.
    /// </summary>
    internal struct FontRecord {
        public nint Handle;
        public byte Flags;
        /// <summary>
        /// Flags is cleared first because a struct constructor must assign every field before
        /// calling an instance method such as SetFlag.
        /// </summary>
        public FontRecord(FontHandle font, bool flag) {
            this.Flags = 0;
            this.Handle = font.ToIntPtr();
            this.SetFlag(flag);
        }
        public bool IsSet() {
            return this.Flags != 0;
        }
        public void SetFlag(bool value) {
            // Stores exactly 1 or 0. IsSet accepts any non-zero byte, so a value other than 1
            // written by native code also reads as set.
            this.Flags = (byte)(value != false ? 1 : 0);
        }
    }
    /// <summary>
    /// Every native entry point is imported twice, once from the 32-bit library and once from the
    /// 64-bit one. The "2" suffix does not consistently mean either bitness: for GetUnicodeKernings
    /// it is the 32-bit import, while for GetFont and FindName it is the 64-bit one. Check the
    /// DllImport before choosing a method. The attribute on the class skips the per-call
    /// unmanaged-code permission stack walk.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    private static class NativeFontMethods {
        /// <summary>
        /// Every import marshals strings as UTF-16, uses cdecl, and sets SetLastError, so
        /// Marshal.GetLastWin32Error reflects the native call just made.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetToUnicodeEncoding", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int GetToUnicodeEncoding(nint context, string name, bool option, ref nint result);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetToUnicodeEncoding", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int GetToUnicodeEncoding2(nint context, string name, bool option, ref nint result);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetToCIDEncoding", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int GetToCIDEncoding(nint context, string name, bool option, ref nint result);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetToCIDEncoding", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int GetToCIDEncoding2(nint context, string name, bool option, ref nint result);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetStandardFont", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern nint GetStandardFont2(nint context, int index);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetStandardFont", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern nint GetStandardFont(nint context, int index);
        /// <summary>
        /// The font set and both counts are passed by ref, so the native side can write them back
        /// to the caller's variables.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetCount", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int GetCount2(nint context, ref NativeFontStore.FontSet fontSet, ref int count, ref int extra);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetCount", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int GetCount(nint context, ref NativeFontStore.FontSet fontSet, ref int count, ref int extra);
        /// <summary>
        /// This overload takes a managed FontCallback. The delegate instance must stay reachable
        /// for as long as native code may call it, as FillFonts keeps it in scope during the call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetFont", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int GetFont(nint context, ref NativeFontStore.FontSet fontSet, FontHandle.FontCallback callback, nint userData, int index);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetFont", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int GetFont2(nint context, ref NativeFontStore.FontSet fontSet, FontHandle.FontCallback callback, nint userData, int index);
        /// <summary>
        /// Same entry point declared with a raw function pointer and a by-ref user-data slot, for
        /// callers that supply their own callback pointer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetFont", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int GetFont(nint context, ref NativeFontStore.FontSet fontSet, nint callback, ref nint userData, int index);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetFont", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int GetFont2(nint context, ref NativeFontStore.FontSet fontSet, nint callback, ref nint userData, int index);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int FindFamily2(nint context, nint store, FontHandle.FontCallback callback, nint userData, string name, nint names);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int FindFamily(nint context, nint store, FontHandle.FontCallback callback, nint userData, string name, nint names);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int FindFamily2(nint context, nint store, nint callback, ref nint userData, string name, nint names);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int FindFamily(nint context, nint store, nint callback, ref nint userData, string name, nint names);
        /// <summary>
        /// This FindFamily overload passes the name as a raw pointer and the candidate names as a
        /// marshaled string array.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int FindFamily2(nint context, nint store, nint callback, ref nint userData, nint name, string[] names);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int FindFamily(nint context, nint store, nint callback, ref nint userData, nint name, string[] names);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_FindName", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int FindName(nint context, nint store, FontHandle.FontCallback callback, nint userData, string name);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_FindName", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int FindName2(nint context, nint store, FontHandle.FontCallback callback, nint userData, string name);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_FindName", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int FindName(nint context, nint store, nint callback, ref nint userData, string name);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_FindName", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int FindName2(nint context, nint store, nint callback, ref nint userData, string name);
        /// <summary>
        /// The record comes back by value, so the Handle and Flags layout must match what the
        /// native function returns.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetFontWithStyle", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern FontHandle.FontRecord GetFontWithStyle2(nint context, nint store, nint font, int style, bool exact);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetFontWithStyle", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern FontHandle.FontRecord GetFontWithStyle(nint context, nint store, nint font, int style, bool exact);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_TextWidth", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int TextWidth2(nint context, nint font, string text);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_TextWidth", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int TextWidth(nint context, nint font, string text);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetUnicodeKernings", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int GetUnicodeKernings2(nint context, nint font, AtomHandle.ArrayPinCallback callback);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetUnicodeKernings", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int GetUnicodeKernings(nint context, nint font, AtomHandle.ArrayPinCallback callback);
        /// <summary>
        /// The result is declared as a BSTR, so the interop marshaller converts it to a managed
        /// string and frees the native BSTR after the call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetOptionString", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string GetOptionString(nint context, nint font, int option, int index);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetOptionString", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string GetOptionString2(nint context, nint font, int option, int index);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetOptionInt", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int GetOptionInt2(nint context, nint font, int option, int index);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetOptionInt", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int GetOptionInt(nint context, nint font, int option, int index);
    }
    /// <summary>
    /// Signature shared by FontBuffer.OnFontEnumerated and FontRecordCollector.CollectRecord. The
    /// native enumerator receives it as a function pointer and interprets the int it returns.
    /// </summary>
    internal delegate int FontCallback(nint context, FontHandle.FontRecord record, int index);
}
