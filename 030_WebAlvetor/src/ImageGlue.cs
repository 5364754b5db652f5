/*
 * Wraps a native render-options object and supplies image export, shader text and list helpers.
 * NativeRenderOptions holds a native handle and reads or writes typed option slots by integer key,
 * calling into either the 32-bit or the 64-bit native library as Product.Uses32Bit selects; its
 * free-form extra options are cached in a lazily parsed map and written back as one delimited
 * string on flush. ImageExporter loads pixel data from base64, a file, or a pixel or frame source,
 * can pad it to power-of-two dimensions, and builds a fresh renderer for each save to a file or to
 * a base64 string. MappedList, TriangleSetShaderWriter and ListUtil are small helpers used by
 * other parts of the program.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using WebAlvetor.IG.Internal;
using WebAlvetor.IG.Objects;

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct NativeRenderOptions : IAtomBase, IAtomHandle {
    /// <summary>
    /// Native pointer passed to every read, write and Advance call; equality and hashing use only
    /// this value, so copies of the struct that wrap the same native object compare equal.
    /// </summary>
    IntPtr handle;
    /// <summary>
    /// Null for a zero handle, otherwise a new map; copying the struct copies this reference, so
    /// all copies of one instance share the same cached extras.
    /// </summary>
    ExtraOptionMap extras;

    /// <summary>
    /// Registers the handle with AtomHandles so that Advance's Unregister has a matching entry.
    /// </summary>
    internal NativeRenderOptions(IntPtr p) {
        handle = p;
        extras = handle == default(IntPtr) ? null : new ExtraOptionMap();
        AtomHandles.Register(handle);
    }

    /// <summary>
    /// Builds the same state as the other constructor but does not call AtomHandles.Register; the
    /// bool argument is never read.
    /// </summary>
    internal NativeRenderOptions(bool ignore, IntPtr p) {
        handle = p;
        extras = handle == default(IntPtr) ? null : new ExtraOptionMap ();
    }

    public bool IsValid() { return handle == IntPtr.Zero; }
    internal IntPtr GetHandle() { return handle; }

    /// <summary>
    /// Boxed values of any other type are unequal; otherwise the comparison goes through operator
    /// ==, which compares handles.
    /// </summary>
    public override bool Equals(object o) { return o is NativeRenderOptions && this == (NativeRenderOptions)o; }
    public override int GetHashCode() { return handle.GetHashCode(); }
    public static bool operator == (NativeRenderOptions lhs, NativeRenderOptions rhs) { return lhs.handle == rhs.handle; }
    public static bool operator != (NativeRenderOptions lhs, NativeRenderOptions rhs) { return lhs.handle != rhs.handle; }

    /// <summary>
    /// Deletes the native object through the entry point for the current bitness, then unregisters
    /// the handle. The struct keeps the pointer value afterwards, so call this once per native
    /// object and make no further calls on this instance or on its copies.
    /// </summary>
    public void Advance() {
        if(Product.Uses32Bit) NativeMethods.NRenderOpts_Delete(handle);
        else NativeMethods.NRenderOpts_Delete2(handle);
        AtomHandles.Unregister(handle);
    }

    /// <summary>
    /// Each write helper runs ProductGuard.Check before the native call; word is the
    /// RenderOptionKey slot, and the 32-bit or 64-bit entry point is chosen on every call.
    /// </summary>
    void WriteDouble(int word,double val) { ProductGuard.Check ();
        if(Product.Uses32Bit) NativeMethods.NRenderOpts_SetDouble(handle,word,val);
        else NativeMethods.NRenderOpts_SetDouble2(handle,word,val);
    }

    void WriteString(int word,string val) { ProductGuard.Check ();
        if(Product.Uses32Bit) NativeMethods.NRenderOpts_SetString(handle,word,val);
        else NativeMethods.NRenderOpts_SetString2(handle,word,val);
    }

    void WriteInt(int word,int val) { ProductGuard.Check ();
        if(Product.Uses32Bit) NativeMethods.NRenderOpts_SetInt(handle,word,val);
        else NativeMethods.NRenderOpts_SetInt2(handle,word,val);
    }

    /// <summary>
    /// Booleans are stored as the ints 1 and 0; ReadBool treats any nonzero int as true, so a slot
    /// holding 2 reads back as true.
    /// </summary>
    void WriteBool(int word,bool val) { WriteInt(word, val ? 1 : 0 ); }
    bool ReadBool(int word) { return ReadInt (word) != 0; }

    /// <summary>
    /// Passes the native handle of the FormatOptions value rather than the struct itself, so that
    /// object must still be alive when this runs.
    /// </summary>
    public void SetCropBox(FormatOptions val) {
        if(Product.Uses32Bit) NativeMethods.NRenderOpts_SetCropBox(handle,val.GetHandle());
        else NativeMethods.NRenderOpts_SetCropBox2(handle,val.GetHandle());
    }

    /// <summary>
    /// Each Get/Set pair below forwards to the typed read or write with one fixed RenderOptionKey,
    /// and both members of a pair use the same key, so a value set through one is read back through
    /// the other.
    /// </summary>
    public double GetDouble1() { return ReadDouble (RenderOptionKey.Double1); }
    public void SetDouble1(double value) { WriteDouble(RenderOptionKey.Double1,value); }

    public double GetDouble2() { return ReadDouble (RenderOptionKey.Double2); }
    public void SetDouble2(double value) { WriteDouble(RenderOptionKey.Double2,value); }

    public double GetDouble3() { return ReadDouble (RenderOptionKey.Double3); }
    public void SetDouble3(double value) { WriteDouble(RenderOptionKey.Double3,value); }

    public double GetDouble4() { return ReadDouble (RenderOptionKey.Double4); }
    public void SetDouble4(double value) { WriteDouble(RenderOptionKey.Double4,value); }

    public string GetString1() { return ReadString (RenderOptionKey.String1); }
    public void SetString1(string value) { WriteString(RenderOptionKey.String1,value); }

    public int GetInt1() { return ReadInt (RenderOptionKey.Int1); }
    public void SetInt1(int value) { WriteInt(RenderOptionKey.Int1,value); }

    public int GetInt2() { return ReadInt (RenderOptionKey.Int2); }
    public void SetInt2(int value) { WriteInt(RenderOptionKey.Int2,value); }

    public int GetInt3() { return ReadInt (RenderOptionKey.Int3); }
    public void SetInt3(int value) { WriteInt(RenderOptionKey.Int3,value); }

    public bool GetBool1() { return ReadBool (RenderOptionKey.Bool1); }
    public void SetBool1(bool value) { WriteBool(RenderOptionKey.Bool1,value); }

    public bool GetBool2() { return ReadBool (RenderOptionKey.Bool2); }
    public void SetBool2(bool value) { WriteBool(RenderOptionKey.Bool2,value); }

    public bool GetBool3() { return ReadBool (RenderOptionKey.Bool3); }
    public void SetBool3(bool value) { WriteBool(RenderOptionKey.Bool3,value); }

    public bool GetBool4() { return ReadBool (RenderOptionKey.Bool4); }
    public void SetBool4(bool value) { WriteBool(RenderOptionKey.Bool4,value); }

    public int GetInt4() { return ReadInt (RenderOptionKey.Int4); }
    public void SetInt4(int value) { WriteInt(RenderOptionKey.Int4,value); }

    public bool GetBool5() { return ReadBool (RenderOptionKey.Bool5); }
    public void SetBool5(bool value) { WriteBool(RenderOptionKey.Bool5,value); }

    public bool GetBool6() { return ReadBool (RenderOptionKey.Bool6); }
    public void SetBool6(bool value) { WriteBool(RenderOptionKey.Bool6,value); }

    public bool GetBool7() { return ReadBool (RenderOptionKey.Bool7); }
    public void SetBool7(bool value) { WriteBool(RenderOptionKey.Bool7,value); }

    public int GetInt5() { return ReadInt (RenderOptionKey.Int5); }
    public void SetInt5(int value) { WriteInt(RenderOptionKey.Int5,value); }

    public string GetString2() { return ReadString (RenderOptionKey.String2); }
    public void SetString2(string value) { WriteString(RenderOptionKey.String2,value); }

    public string GetString3() { return ReadString (RenderOptionKey.String3); }
    public void SetString3(string value) { WriteString(RenderOptionKey.String3,value); }

    public string GetString4() { return ReadString (RenderOptionKey.String4); }
    public void SetString4(string value) { WriteString(RenderOptionKey.String4,value); }

    public string GetString5() { return ReadString (RenderOptionKey.String5); }
    public void SetString5(string value) { WriteString(RenderOptionKey.String5,value); }

    public bool GetBool8() { return ReadBool (RenderOptionKey.Bool8); }
    public void SetBool8(bool value) { WriteBool(RenderOptionKey.Bool8,value); }

    public bool GetBool9() { return ReadBool (RenderOptionKey.Bool9); }
    public void SetBool9(bool value) { WriteBool(RenderOptionKey.Bool9,value); }

    public string GetString6() { return ReadString (RenderOptionKey.String6); }
    public void SetString6(string value) { WriteString(RenderOptionKey.String6,value); }

    public string GetString7() { return ReadString (RenderOptionKey.String7); }
    public void SetString7(string value) { WriteString(RenderOptionKey.String7,value); }

    public bool GetBool10() { return ReadBool (RenderOptionKey.Bool10); }
    public void SetBool10(bool value) { WriteBool(RenderOptionKey.Bool10,value); }

    public bool GetBool11() { return ReadBool (RenderOptionKey.Bool11); }
    public void SetBool11(bool value) { WriteBool(RenderOptionKey.Bool11,value); }

    public int GetInt6() { return ReadInt (RenderOptionKey.Int6); }
    public void SetInt6(int value) { WriteInt(RenderOptionKey.Int6,value); }

    public bool GetBool12() { return ReadBool (RenderOptionKey.Bool12); }
    public void SetBool12(bool value) { WriteBool(RenderOptionKey.Bool12,value); }

    public bool GetBool13() { return ReadBool (RenderOptionKey.Bool13); }
    public void SetBool13(bool value) { WriteBool(RenderOptionKey.Bool13,value); }

    /// <summary>
    /// String8 has a getter only; this type offers no setter for that slot.
    /// </summary>
    public string GetString8() { return ReadString (RenderOptionKey.String8); }

    /// <summary>
    /// Returns null for a zero-handle instance; otherwise the map parses the native string on the
    /// first call and returns the cached dictionary after that.
    /// </summary>
    public IDictionary<string,string> GetExtraOptions()
        { return extras == null ? null : extras.LoadExtras (this); }
    /// <summary>
    /// Replaces the cached map and marks it loaded without touching native state; the change
    /// reaches the native object only when FlushExtraOptions runs. A zero-handle instance has a
    /// null extras field, so this call throws NullReferenceException there.
    /// </summary>
    public void SetExtraOptions(IDictionary<string,string> value) { extras.AssignExtras(value); }

    /// <summary>
    /// Tags are kept as one comma-joined string; setting ["a","b"] stores "a,b", which reads back
    /// as ["a","b"], but a tag that contains a comma comes back split in two.
    /// </summary>
    public IList<string> GetTags() { var ks = ReadString(RenderOptionKey.Tags);
        return ks != null ? ks.Split(',') : null; }
    /// <summary>
    /// The cast selects the IEnumerable&lt;string&gt; overload of string.Join; a null list stores a
    /// null string.
    /// </summary>
    public void SetTags(IList<string> value) { WriteString(RenderOptionKey.Tags,
        value == null ? null : string.Join (",",(IEnumerable<string>)value)); }

    public int GetInt7() { return ReadInt (RenderOptionKey.Int7); }
    public void SetInt7(int value) { WriteInt(RenderOptionKey.Int7,value); }

    public string GetString9() { return ReadString (RenderOptionKey.String9); }
    public void SetString9(string value) { WriteString(RenderOptionKey.String9,value); }

    public string GetString10() { return ReadString (RenderOptionKey.String10); }
    public void SetString10(string value) { WriteString(RenderOptionKey.String10,value); }

    public string GetString11() { return ReadString (RenderOptionKey.String11); }
    public void SetString11(string value) { WriteString(RenderOptionKey.String11,value); }

    public string GetString12() { return ReadString (RenderOptionKey.String12); }
    public void SetString12(string value) { WriteString(RenderOptionKey.String12,value); }

    public bool GetBool14() { return ReadBool (RenderOptionKey.Bool14); }
    public void SetBool14(bool value) { WriteBool(RenderOptionKey.Bool14,value); }

    public bool GetBool15() { return ReadBool (RenderOptionKey.Bool15); }
    public void SetBool15(bool value) { WriteBool(RenderOptionKey.Bool15,value); }

    public string GetString13() { return ReadString (RenderOptionKey.String13); }
    public void SetString13(string value) { WriteString(RenderOptionKey.String13,value); }

    public string GetString14() { return ReadString (RenderOptionKey.String14); }
    public void SetString14(string value) { WriteString(RenderOptionKey.String14,value); }

    public bool GetBool16() { return ReadBool (RenderOptionKey.Bool16); }
    public void SetBool16(bool value) { WriteBool(RenderOptionKey.Bool16,value); }

    public double GetDouble5() { return ReadDouble (RenderOptionKey.Double5); }
    public void SetDouble5(double value) { WriteDouble(RenderOptionKey.Double5,value); }

    public double GetDouble6() { return ReadDouble (RenderOptionKey.Double6); }
    public void SetDouble6(double value) { WriteDouble(RenderOptionKey.Double6,value); }

    public string GetString15() { return ReadString (RenderOptionKey.String15); }
    public void SetString15(string value) { WriteString(RenderOptionKey.String15,value); }

    public int GetInt8() { return ReadInt (RenderOptionKey.Int8); }
    public void SetInt8(int value) { WriteInt(RenderOptionKey.Int8,value); }

    public bool GetBool17() { return ReadBool (RenderOptionKey.Bool17); }
    public void SetBool17(bool value) { WriteBool(RenderOptionKey.Bool17,value); }

    public int GetInt9() { return ReadInt (RenderOptionKey.Int9); }
    public void SetInt9(int value) { WriteInt(RenderOptionKey.Int9,value); }

    public int GetInt10() { return ReadInt (RenderOptionKey.Int10); }
    public void SetInt10(int value) { WriteInt(RenderOptionKey.Int10,value); }

    public int GetInt11() { return ReadInt (RenderOptionKey.Int11); }
    public void SetInt11(int value) { WriteInt(RenderOptionKey.Int11,value); }

    public int GetInt12() { return ReadInt (RenderOptionKey.Int12); }
    public void SetInt12(int value) { WriteInt(RenderOptionKey.Int12,value); }

    /// <summary>
    /// Writes the cached extras back to the native object; this does nothing unless GetExtraOptions
    /// or SetExtraOptions ran first, and, like SetExtraOptions, it needs a non-zero handle.
    /// </summary>
    public void FlushExtraOptions() { extras.WriteExtras (this); }

    /// <summary>
    /// Caches the extra options. The loaded flag makes the native string get parsed at most once,
    /// and it stops WriteExtras from overwriting native data that was never read or assigned.
    /// </summary>
    sealed class ExtraOptionMap {
        bool loaded;
        IDictionary<string,string> extras;

        public ExtraOptionMap() { }

        /// <summary>
        /// Sets loaded before parsing, so later calls return the cached result without reading
        /// native state again. The string is split into pairs, and each pair is split into a key
        /// and a value with a second separator; the dictionary is created on the first complete
        /// pair, so a string with no complete pair leaves the result null, and a repeated key keeps
        /// its last value.
        /// </summary>
        public IDictionary<string,string> LoadExtras(NativeRenderOptions o) {
            if( ! loaded ) { loaded = true;
                var ks = o.ReadString(RenderOptionKey.ExtraOptions); if( ! string.IsNullOrEmpty(ks) ) {
                    Dictionary<string,string> dic = null;
                    // Scratch slots for AtomText.Split; the outer split is passed slot index 1 and
                    // the inner split slot index 0.
                    var buffers = new char[2][];
                    foreach(var pair in AtomText.Split(ks,StringTable.Get(1402977983),buffers,1)) {
                        using(var e = AtomText.Split(pair,StringTable.Get(1402981327),buffers,0).GetEnumerator()) {
                            // A pair that yields no part or only a key is skipped, and any parts
                            // after the second are ignored.
                            if( ! e.MoveNext() ) continue; var key = e.Current;
                            if( ! e.MoveNext() ) continue; var val = e.Current;
                            // The field is set only here, so it stays null until the first
                            // complete pair is found.
                            if(dic == null) extras = dic = new Dictionary<string,string>();
                            dic[key] = val;
                        }
                    }
                }
            }
            return extras;
        }

        /// <summary>
        /// Stores the caller's dictionary reference itself, so edits the caller makes to it before
        /// the flush are included; a null value makes the flush write an empty string.
        /// </summary>
        public void AssignExtras(IDictionary<string,string> value) {
            extras = value;
            loaded = true;
        }

        /// <summary>
        /// Each entry is written as key=value; with the key escaped for '=' and the whole entry
        /// escaped for ';'. A null value writes the key and ';' only. For example
        /// {"a":"1","b":null} gives "a=1;b;" when nothing needs escaping. A null or empty map
        /// writes an empty string, which clears the native value.
        /// </summary>
        public void WriteExtras(NativeRenderOptions o) {
            if(!loaded) return;
            string str = string.Empty;
            if(extras != null && extras.Count > 0) { var sb = new StringBuilder();
                // Scratch buffers that AtomText reuses across entries through the ref parameters.
                char[] c1 = null; char[] c2 = null;
                foreach(var item in extras) { var val = item.Value;
                    if(val == null) {
                        AtomText.AppendEscaped(sb,AtomText.Escape(item.Key,'=',ref c1),';',ref c2);
                        sb.Append(";"); // Empty values.
                    }
                    else {
                        AtomText.AppendEscaped(sb,AtomText.Escape(item.Key,'=',ref c1) + "=" + val,';',ref c2);
                        sb.Append(';');
                    }
                }
                str = sb.ToString();
            }
            // Writing goes through the same guarded WriteString path as ordinary string options.
            o.WriteString(RenderOptionKey.ExtraOptions,str);
        }
    }

    /// <summary>
    /// Each native function is declared twice under the same export name: the plain name binds the
    /// 32-bit library and the name ending in 2 binds the 64-bit one. SuppressUnmanagedCodeSecurity
    /// skips the runtime's security stack walk on each call.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    static class NativeMethods {
        [DllImport("ImageGlue9-32.dll",EntryPoint="NRenderOpts_Delete",ExactSpelling=true,SetLastError=true,CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public static extern void NRenderOpts_Delete(IntPtr p0);
        [DllImport("ImageGlue9-64.dll",EntryPoint="NRenderOpts_Delete",ExactSpelling=true,SetLastError=true,CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public static extern void NRenderOpts_Delete2(IntPtr p0);
        [DllImport("ImageGlue9-32.dll",EntryPoint="NRenderOpts_SetDouble",ExactSpelling=true,SetLastError=true,CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public static extern void NRenderOpts_SetDouble(IntPtr p0, int p1, double p2);
        [DllImport("ImageGlue9-64.dll",EntryPoint="NRenderOpts_SetDouble",ExactSpelling=true,SetLastError=true,CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public static extern void NRenderOpts_SetDouble2(IntPtr p0, int p1, double p2);
        [DllImport("ImageGlue9-32.dll",EntryPoint="NRenderOpts_SetString",ExactSpelling=true,SetLastError=true,CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public static extern void NRenderOpts_SetString(IntPtr p0, int p1, string p2);
        [DllImport("ImageGlue9-64.dll",EntryPoint="NRenderOpts_SetString",ExactSpelling=true,SetLastError=true,CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public static extern void NRenderOpts_SetString2(IntPtr p0, int p1, string p2);
        [DllImport("ImageGlue9-32.dll",EntryPoint="NRenderOpts_SetInt",ExactSpelling=true,SetLastError=true,CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public static extern void NRenderOpts_SetInt(IntPtr p0, int p1, int p2);
        [DllImport("ImageGlue9-64.dll",EntryPoint="NRenderOpts_SetInt",ExactSpelling=true,SetLastError=true,CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public static extern void NRenderOpts_SetInt2(IntPtr p0, int p1, int p2);
        [DllImport("ImageGlue9-32.dll",EntryPoint="NRenderOpts_GetDouble",ExactSpelling=true,SetLastError=true,CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public static extern double NRenderOpts_GetDouble(IntPtr p0, int p1);
        [DllImport("ImageGlue9-64.dll",EntryPoint="NRenderOpts_GetDouble",ExactSpelling=true,SetLastError=true,CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public static extern double NRenderOpts_GetDouble2(IntPtr p0, int p1);
        /// <summary>
        /// The returned BSTR is converted to a managed string by the marshaler, which then frees
        /// the native string.
        /// </summary>
        [DllImport("ImageGlue9-32.dll",EntryPoint="NRenderOpts_GetString",ExactSpelling=true,SetLastError=true,CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NRenderOpts_GetString(IntPtr p0, int p1);
        [DllImport("ImageGlue9-64.dll",EntryPoint="NRenderOpts_GetString",ExactSpelling=true,SetLastError=true,CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string NRenderOpts_GetString2(IntPtr p0, int p1);
        [DllImport("ImageGlue9-32.dll",EntryPoint="NRenderOpts_GetInt",ExactSpelling=true,SetLastError=true,CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public static extern int NRenderOpts_GetInt(IntPtr p0, int p1);
        [DllImport("ImageGlue9-64.dll",EntryPoint="NRenderOpts_GetInt",ExactSpelling=true,SetLastError=true,CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public static extern int NRenderOpts_GetInt2(IntPtr p0, int p1);
        [DllImport("ImageGlue9-32.dll",EntryPoint="NRenderOpts_SetCropBox",ExactSpelling=true,SetLastError=true,CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public static extern void NRenderOpts_SetCropBox(IntPtr p0, IntPtr p1);
        [DllImport("ImageGlue9-64.dll",EntryPoint="NRenderOpts_SetCropBox",ExactSpelling=true,SetLastError=true,CallingConvention=CallingConvention.Cdecl,CharSet=CharSet.Unicode)]
        public static extern void NRenderOpts_SetCropBox2(IntPtr p0, IntPtr p1);
    }
}

/// <summary>
/// Pairs a list with an IListBreaker that turns an index into an IndexRange over that list.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct MappedList<T0> {
    IListBreaker<T0> breaker;
    IList<T0> list;

    public MappedList(IListBreaker<T0> ctx,IList<T0> call) {
        breaker = ctx;
        list = call;
    }

    /// <summary>
    /// A default instance or one built with a null list is unmapped; GetCount reads list.Count
    /// directly, so check this first.
    /// </summary>
    public bool IsUnmapped() { return list == null; }
    public int GetCount() { return list.Count; }

    /// <summary>
    /// IndexerName only renames the indexer in metadata; C# callers still use brackets, and the
    /// range for idx is whatever breaker.FindBreak computes.
    /// </summary>
    [IndexerName("Range")] public IndexRange this[int idx] {
        get { return breaker.FindBreak(list,idx); }
    }
}

/// <summary>
/// Sets up the base writer with the TriangleSet_Test kind, a position attribute only and no
/// uniforms, then builds both shader texts from string-table fragments.
/// </summary>
sealed class TriangleSetShaderWriter : ShaderWriterBase {
    public TriangleSetShaderWriter(ShaderWriterBase.ShaderWriterArgs calls)
        : base(ShaderWriterBase.ShaderKind.TriangleSet_Test,ShaderWriterBase.MeshAttributes.Position,ShaderWriterBase.MeshUniforms.None,calls) { }

    /// <summary>
    /// Emits a header line, one declaration, three declarations that share a prefix, and then a
    /// block. In the first statement of the block, the three names declared with the shared prefix
    /// are used again in reverse order, joined by one fragment; the second statement reuses the
    /// name from the single declaration.
    /// </summary>
    public override void AppendPrimarySource(StringBuilder sb, in ShaderContext ctx) {
        sb
            .Append(ctx.Indent()).Append(StringTable.Get(1402584798)).Append(ctx.NewLine).Append(ctx.NewLine);
        sb
            .Append(ctx.Indent()).Append(StringTable.Get(1402584765)).Append(StringTable.Get(1402584707)).Append(';').Append(ctx.NewLine).Append(ctx.NewLine);
        sb
            .Append(ctx.Indent()).Append(StringTable.Get(1402584695)).Append(StringTable.Get(1402584667)).Append(';').Append(ctx.NewLine)
            .Append(ctx.Indent()).Append(StringTable.Get(1402584695)).Append(StringTable.Get(1402584621)).Append(';').Append(ctx.NewLine)
            .Append(ctx.Indent()).Append(StringTable.Get(1402584695)).Append(StringTable.Get(1402584638)).Append(';').Append(ctx.NewLine).Append(ctx.NewLine);
        // OpenBlock and CloseBlock are both called with depth 1 and matching brace characters, so
        // they must stay paired for ctx's indentation to come back to where it started.
        sb
            .Append(ctx.Indent()).Append(StringTable.Get(1402585059)).Append(ctx.NewLine)
            .Append(ctx.OpenBlock(1,'{'));
        sb
            .Append(ctx.Indent()).Append(StringTable.Get(1402585052)).Append(StringTable.Get(1402584638))
            .Append(StringTable.Get(1402585006)).Append(StringTable.Get(1402584621))
            .Append(StringTable.Get(1402585006)).Append(StringTable.Get(1402584667)).Append(';').Append(ctx.NewLine);
        sb
            .Append(ctx.Indent()).Append(StringTable.Get(1402585016)).Append(StringTable.Get(1402584707)).Append(StringTable.Get(1402584984)).Append(ctx.NewLine);
        sb
            .Append(ctx.CloseBlock(1,'}'));
    }

    /// <summary>
    /// Starts with the same header line as the primary source, then emits a block holding a single
    /// statement.
    /// </summary>
    public override void AppendSecondarySource(StringBuilder sb, in ShaderContext ctx) {
        sb
            .Append(ctx.Indent()).Append(StringTable.Get(1402584798)).Append(ctx.NewLine).Append(ctx.NewLine);
        sb
            .Append(ctx.Indent()).Append(StringTable.Get(1402585059)).Append(ctx.NewLine)
            .Append(ctx.OpenBlock(1,'{'));
        sb
            .Append(ctx.Indent()).Append(StringTable.Get(1402584950)).Append(ctx.NewLine);
        sb
            .Append(ctx.CloseBlock(1,'}'));
    }
}

/// <summary>
/// Keeps the decoded input, render frame, transforms and two sizes: the source size, and the padded
/// size that the encoder writes. Each save builds a new renderer from this state, so an exporter
/// can be saved more than once.
/// </summary>
internal sealed class ImageExporter<T0,T1> : IDisposable where T0 : Imaging2.IImageConverter<T0,T1>,new() {
    int sourceWidth;
    int sourceHeight;
    int paddedWidth;
    int paddedHeight;
    ImageInput input;
    ContextStack<T0,T1>.Frame frame;
    AffineMatrix transform;
    AffineMatrix postTransform;
    bool smooth;

    /// <summary>
    /// Size comes from w and h with no rounding, and the scan argument is not read.
    /// Convert.FromBase64String throws FormatException on text that is not valid base64.
    /// </summary>
    public ImageExporter(string blob,int w,int h,int scan,CodecKind lf = CodecKind.Dds) {
        frame = new ContextStack<T0,T1>.Frame();
        transform = new AffineMatrix();
        postTransform = new AffineMatrix();
        SetSize(w,h,false);
        input = new T0().LoadInput(lf,Convert.FromBase64String(blob));
    }

    /// <summary>
    /// The extension is matched after lowercasing: .dds selects Dds, .tga or .png selects Raster,
    /// and anything else throws DecoderException before any file is read. The size is taken from
    /// the decoded input and is never padded.
    /// </summary>
    public ImageExporter(string file) {
        var lf = Path.GetExtension(file).ToLower() == ".dds" ? CodecKind.Dds
            : Path.GetExtension(file).ToLower() == ".tga" || Path.GetExtension(file).ToLower() == ".png" ? CodecKind.Raster
            : throw new DecoderException(StringTable.Get(1402605970));
        input = new T0().LoadInput(lf,file);
        frame = new ContextStack<T0,T1>.Frame();
        transform = new AffineMatrix();
        postTransform = new AffineMatrix();
        SetSize(input.GetWidth(),input.GetHeight(),false);
    }

    /// <summary>
    /// The image's transform is copied, then the post-transform is appended unless it is the
    /// identity. SetSize must run before CreateInput, because CreateInput reads the source and
    /// padded sizes to decide whether to pad.
    /// </summary>
    public ImageExporter(IPixelSource image,Imaging2.ContextFlags fmts,ContextStack<T0,T1>.Frame txp,AffineMatrix buf,bool round) {
        transform = new AffineMatrix(image.GetTransform().Elements,image.GetTransform());
        postTransform = buf.Clone();
        if(!postTransform.IsIdentity()) transform.Append(postTransform);
        frame = new ContextStack<T0,T1>.Frame(txp);
        SetSize(image.GetWidth(),image.GetHeight(),round);
        var part = Imaging2.ImageLoader.Resolve(fmts,image.Format,image);
        var buf2 = image.GetBuffer();
        input = CreateInput(part.Format,part.ColorSpace,buf2.HasAlpha,Imaging2.ImageLoader.GetInterpolation(image),buf2);
    }

    /// <summary>
    /// The padded sizes are first set to powers of two and then overwritten by SetSize, so round
    /// decides the final values; for 100x60 with round false, they become 128x64 and then 100x60.
    /// </summary>
    public ImageExporter(IFrameSource image,ContextStack<T0,T1>.Frame txp,AffineMatrix buf,bool round) {
        transform = new AffineMatrix(image.GetTransform().Elements,image.GetTransform());
        postTransform = buf.Clone();
        if(!postTransform.IsIdentity()) transform.Append(postTransform);
        frame = new ContextStack<T0,T1>.Frame(txp);
        sourceWidth = image.GetWidth();
        sourceHeight = image.GetHeight();
        paddedWidth = RoundUpToPowerOfTwo(sourceWidth);
        paddedHeight = RoundUpToPowerOfTwo(sourceHeight);
        SetSize(image.GetWidth(),image.GetHeight(),round);
        var buf2 = image.GetBuffer();
        input = CreateInput(image.GetPixelFormat(),image.GetColorSpace(),buf2.HasAlpha,Imaging2.ImageLoader.GetInterpolation(image),buf2);
    }

    /// <summary>
    /// When padding is needed, allocates a zeroed buffer with paddedWidth times 4 bytes per row
    /// with alpha, or 3 without, and copies each source row at the source stride. For 100x60 RGB
    /// padded to 128x64, the new stride is 384 and the buffer is 24576 bytes; only the first 60
    /// rows hold data, and the rest stays zero. The copy assumes the source stride is no larger
    /// than the new stride.
    /// </summary>
    ImageInput CreateInput(PixelFormat fmt,ColorSpaceType cs,bool hasalpha,bool pixelip,ImageBuffer buf) {
        // Pad each scanline.
        var scan = buf.GetStride();
        var arr = buf.GetBytes();
        if(sourceWidth != paddedWidth || sourceHeight != paddedHeight) {
            scan = paddedWidth*(hasalpha ? 4 : 3); arr = new byte[scan*paddedHeight]; int tsr = 0,tds = 0;
            for(int y = 0; y < sourceHeight; y++) { Array.Copy(buf.GetBytes(),tsr,arr,tds,buf.GetStride()); tsr += buf.GetStride(); tds += scan; }
        }
        // The input is always built at 96 DPI with the padded dimensions.
        return new T0().NewImageInput(new Imaging2.ImageData(paddedWidth,paddedHeight,96d,cs,hasalpha,pixelip,fmt,arr,scan));
    }

    /// <summary>
    /// Only the decoded input is released; each renderer and encoder is disposed by the save call
    /// that created it.
    /// </summary>
    public void Dispose() {
        if(input != null) input.Dispose();
    }

    /// <summary>
    /// An empty path returns false without rendering. FileMode.Create truncates an existing file;
    /// the stream, encoder and renderer are disposed in that order, and any exception from encoding
    /// propagates instead of returning false.
    /// </summary>
    public bool SaveToFile(string file,in EncodingInfo.EncodeSettings opt,CodecKind lf) {
        if(file.Length == 0) return false;
        using(RenderSession2 run = CreateRenderer(lf)) using(var enc = run.CreateEncoder(opt.Format,paddedWidth,paddedHeight))
            using(var rw = new FileStream(file,FileMode.Create,FileAccess.Write)) enc.Encode(rw,in opt);
        return true;
    }

    /// <summary>
    /// The optional header is a string-table prefix, the encoder's MIME type and a suffix; it is
    /// built inside the using block while the encoder is still alive.
    /// </summary>
    public string ToBase64(bool header,in EncodingInfo.EncodeSettings opt,CodecKind lf) {
        string head; MemoryStream rw;
        using(RenderSession2 run = CreateRenderer(lf)) using(var enc = run.CreateEncoder(opt.Format,paddedWidth,paddedHeight)) {
            rw = new MemoryStream();
            enc.Encode(rw,in opt);
            head = ! header ? string.Empty : StringTable.Get(1402605913) + enc.GetMimeType(in opt) + StringTable.Get(1402605909);
        }
        // GetBuffer can return more bytes than were written, so only the first Length bytes are
        // encoded.
        return head + Convert.ToBase64String(rw.GetBuffer(),0,(int)rw.Length);
    }

    public int GetPaddedWidth() { return paddedWidth; }
    public int GetPaddedHeight() { return paddedHeight; }
    public int GetSourceWidth() { return sourceWidth; }
    public int GetSourceHeight() { return sourceHeight; }

    /// <summary>
    /// The crop rectangle uses the source size, not the padded size, so padding rows and columns
    /// fall outside it. Dds output is flipped vertically after the transform is set and before the
    /// post-transform is applied.
    /// </summary>
    ImageBase<T1> CreateRenderer(CodecKind lf) {
        var bsm = new T0().CreateImage(input,new RectValue(0,0,sourceWidth,sourceHeight));
        bsm.SetFrame<T0> (frame); bsm.SetTransform (transform);
        if(lf == CodecKind.Dds) bsm.FlipVertical();
        bsm.SetPostTransform (postTransform); bsm.SetSmoothing (smooth);
        return bsm;
    }

    /// <summary>
    /// With round false the padded size equals the source size, so CreateInput copies nothing.
    /// </summary>
    void SetSize(int w,int h,bool round) { sourceWidth = w; sourceHeight = h;
        if(round) { paddedWidth = RoundUpToPowerOfTwo(sourceWidth); paddedHeight = RoundUpToPowerOfTwo(sourceHeight); }
        else { paddedWidth = sourceWidth; paddedHeight = sourceHeight; }
    }

    /// <summary>
    /// Copies the highest set bit of a-1 into every lower bit, then adds one. For 100: 99 becomes
    /// 127, then 128. Exact powers are unchanged (64 gives 63, 63, then 64), 1 gives 1, and 0 gives
    /// 0. Inputs above 2^30 wrap to int.MinValue in an unchecked context.
    /// </summary>
    static int RoundUpToPowerOfTwo(int a) {
        a--;
        a |= a >> 1;
        a |= a >> 2;
        a |= a >> 4;
        a |= a >> 8;
        a |= a >> 16;
        a++;
        return a;
    }
}

static class ListUtil {
    /// <summary>
    /// True for null or for a collection with no elements.
    /// </summary>
    public static bool IsNullOrEmpty<T>(ICollection<T> ctx) { return ctx == null || ! (ctx.Count > 0); }

    /// <summary>
    /// Returns the list itself when the range covers it from 0 to Count; any other range is wrapped
    /// in a ListSlice, so Slice(l,1,3) never returns l.
    /// </summary>
    public static IList<T> Slice<T>(IList<T> list,int s,int e) { return s != 0 || e != list.Count ? new ListSlice<T>(list,s,e) : list; }

    /// <summary>
    /// A shallow copy: a new array of the same length, in which reference-type elements still point
    /// to the same objects.
    /// </summary>
    public static T[] CloneArray<T>(T[] arr) { var ret = new T[arr.Length]; Array.Copy(arr,ret,arr.Length); return ret; }
}
