/*
 * Wraps native library records and stream converters, a dictionary element with nine fixed keys,
 * PDF/A and PDF/UA conformance settings read from a native document, expression-evaluator
 * operators, and small I/O, exception, secure-string and locking helpers. The native wrappers pick
 * the 32-bit or 64-bit entry point on every call by checking Product.Uses32Bit, and most of them
 * pass the library handle from NativeHandleHolder. DimensionElement reads and writes its keys
 * through the base Element's typed getters and setters. Its Accept walks those keys in a fixed
 * order under a visitor. Each operator pops its operands from an Evaluator2, stops at the first
 * non-null step result, and otherwise pushes its own result.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Threading;
using WebAlvetor.IG.Internal;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue.Internal;
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[System.Security.SecuritySafeCriticalAttribute]
internal partial struct ExifRecordHandle : IValidatable {
    /// <summary>
    /// Raw native pointer to a record; the struct only wraps it and never frees it, and equality
    /// and hashing go by this pointer alone.
    /// </summary>
    private nint handle;
    internal ExifRecordHandle(nint a) {
        handle=a;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsSatisfied() {
        // Reports true only for a zero pointer, so a default-constructed value counts as
        // satisfied.
        return handle==System.IntPtr.Zero;
    }
    public override bool Equals(object a) {
        // Boxed values of another type are never equal; otherwise the comparison goes through the
        // pointer equality operator below.
        return a is ExifRecordHandle&&this==(ExifRecordHandle)a;
    }
    public override int GetHashCode() {
        return handle.GetHashCode();
    }
    public static bool operator==(ExifRecordHandle a,ExifRecordHandle b) {
        return a.handle==b.handle;
    }
    public static bool operator!=(ExifRecordHandle a,ExifRecordHandle b) {
        return!(a.handle==b.handle);
    }
    public int GetPropertyInt(int a) {
        // Chooses the entry point that matches the process bitness; the library handle comes first
        // and the record pointer second on both paths.
        if(!WebAlvetor.IG.Internal.Product.Uses32Bit)return NativeMethods.GetPropIntX64(NativeHandleHolder.GetHandle(),handle,a);
        return NativeMethods.GetPropIntX86(NativeHandleHolder.GetHandle(),handle,a);
    }
    public void GetData(out nint a,out int b) {
        // The native call fills in a pointer to the data and its length; the memory stays behind
        // the native record and is not copied here.
        if(WebAlvetor.IG.Internal.Product.Uses32Bit){NativeMethods.GetDataX86(NativeHandleHolder.GetHandle(),handle,out a,out b);return;}
        NativeMethods.GetDataX64(NativeHandleHolder.GetHandle(),handle,out a,out b);
    }
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    private static class NativeMethods {
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,EntryPoint="NExifRec_get_PropInt",SetLastError=true)]
        public static extern int GetPropIntX86(nint library,nint record,int property);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,EntryPoint="NExifRec_get_PropInt",SetLastError=true)]
        public static extern int GetPropIntX64(nint library,nint record,int property);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,EntryPoint="NExifRec_get_PropString",SetLastError=true)]
        [return:System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string GetPropStringX86(nint library,nint record,int property);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,EntryPoint="NExifRec_get_PropString",SetLastError=true)]
        [return:System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public static extern string GetPropStringX64(nint library,nint record,int property);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,EntryPoint="NExifRec_GetData",SetLastError=true)]
        public static extern void GetDataX86(nint library,nint record,out nint output,out int length);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,EntryPoint="NExifRec_GetData",SetLastError=true)]
        public static extern void GetDataX64(nint library,nint record,out nint output,out int length);
    }
}
internal sealed partial class FloatRectangle { public float X;
    public float Y;
    public float Width;
    public float Height;
    /// <summary>
    /// Arguments map in order to X, Y, Width and Height, with no check on sign or size.
    /// </summary>
    public FloatRectangle(float a,float b,float e,float g) {
        X = a;
        Y = b;
        Width = e;
        Height = g;
    }}
/// <summary>
/// Typed view over a dictionary atom; each key has a getter and a setter pair, and the key names
/// are resolved at run time on every access.
/// </summary>
internal sealed class DimensionElement:WebAlvetor.IG.Elements.Element {
    public DimensionElement() {
    }
    public DimensionElement(WebAlvetor.IG.Atoms.Atom a,IndirectObject b):this() {
        // Initialization fails when the base rejects the atom or the atom is not a dictionary, and
        // the constructor turns that into an ArgumentException.
        if(!Initialize(a,b))throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
    }
    public DimensionElement(IndirectObject a):this() {
        if(!Initialize(a))throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
    }
    /// <summary>
    /// Owned and Referenced set atom ownership explicitly, and any other mode leaves it as the base
    /// sets it. Only the document of the given element is attached; its atom is not taken over.
    /// </summary>
    public DimensionElement(WebAlvetor.IG.Elements.Element a,CreateMode b=default):this() {
        if(b==CreateMode.Owned)SetOwnsAtom(true);
        if(b==CreateMode.Referenced)SetOwnsAtom(false);
        AttachDocument(a.GetDocument());
    }
    public override bool Initialize(WebAlvetor.IG.Atoms.Atom a,IndirectObject b) {
        // The base initialization must succeed first, because the atom type check reads the atom
        // it stores.
        return base.Initialize(a,b)&&GetAtom() is DictAtom;
    }
    public override ElementFlags GetKeyKind(string a) {
        // A non-default classification from the base wins; only keys the base leaves unclassified
        // can be marked as known here.
        var b=base.GetKeyKind(a);if(b!=default(ElementFlags))return b;
        // The same nine key names used by the getters and setters below are the ones reported as
        // known.
        if(a==ManifestStrings.ResolveString(-42011885)
            ||a==ManifestStrings.ResolveString(-42011799)
            ||a==ManifestStrings.ResolveString(-42011809)
            ||a==ManifestStrings.ResolveString(-42011801)
            ||a==ManifestStrings.ResolveString(-42011779)
            ||a==ManifestStrings.ResolveString(-42011820)
            ||a==ManifestStrings.ResolveString(-42011829)
            ||a==ManifestStrings.ResolveString(-42011839)
            ||a==ManifestStrings.ResolveString(-42011731))
                b=ElementFlags.KnownKey;
        return b;
    }
    public override void Accept(ContentVisitor a) {
        try {
            // Returning here still runs the finally block, so EndElement is called even when the
            // visitor declines the element.
            if(!a.BeginElement(this))return;
            // Base content is visited before the visitor is attached to this element, so only the
            // key getters below run under it.
            base.Accept(a);SetVisitor(a);
            // Each getter is called right after its BeginKey so the visitor set above sees the
            // value under that key; keys are visited in this fixed order.
            a.BeginKey(ManifestStrings.ResolveString(-42011885));GetNullableValue1();
            a.BeginKey(ManifestStrings.ResolveString(-42011799));GetNullableValue2();
            a.BeginKey(ManifestStrings.ResolveString(-42011809));GetTextValue1();
            a.BeginKey(ManifestStrings.ResolveString(-42011801));GetNullableValue3();
            a.BeginKey(ManifestStrings.ResolveString(-42011779));GetNullableValue4();
            a.BeginKey(ManifestStrings.ResolveString(-42011820));GetTextValue2();
            a.BeginKey(ManifestStrings.ResolveString(-42011829));GetNullableValue5();
            a.BeginKey(ManifestStrings.ResolveString(-42011839));GetNullableValue6();
            a.BeginKey(ManifestStrings.ResolveString(-42011731));GetTextValue3();
        } catch(System.Exception ex) {
            a.ReportError(this,ex);
        } finally {
            // Detaching the visitor before EndElement keeps later getter calls from reporting to a
            // finished visit.
            SetVisitor(null);
            a.EndElement(this);
        }
    }
    /// <summary>
    /// Returns null when the key is absent, as do the other double getters; setting null goes
    /// through the same base setter.
    /// </summary>
    public double? GetNullableValue1() {
        return GetDoubleValue(ManifestStrings.ResolveString(-42011885));
    }
    public void SetNullableValue1(double? a) {
        SetDoubleValue(ManifestStrings.ResolveString(-42011885),a);
    }
    public double? GetNullableValue2() {
        return GetDoubleValue(ManifestStrings.ResolveString(-42011799));
    }
    public void SetNullableValue2(double? a) {
        SetDoubleValue(ManifestStrings.ResolveString(-42011799),a);
    }
    /// <summary>
    /// Name-valued keys read and write plain strings through the base name accessors.
    /// </summary>
    public string GetTextValue1() {
        return GetNameValue(ManifestStrings.ResolveString(-42011809));
    }
    public void SetTextValue1(string a) {
        SetNameValue(ManifestStrings.ResolveString(-42011809),a);
    }
    public double? GetNullableValue3() {
        return GetDoubleValue(ManifestStrings.ResolveString(-42011801));
    }
    public void SetNullableValue3(double? a) {
        SetDoubleValue(ManifestStrings.ResolveString(-42011801),a);
    }
    public double? GetNullableValue4() {
        return GetDoubleValue(ManifestStrings.ResolveString(-42011779));
    }
    public void SetNullableValue4(double? a) {
        SetDoubleValue(ManifestStrings.ResolveString(-42011779),a);
    }
    public string GetTextValue2() {
        return GetNameValue(ManifestStrings.ResolveString(-42011820));
    }
    public void SetTextValue2(string a) {
        SetNameValue(ManifestStrings.ResolveString(-42011820),a);
    }
    public double? GetNullableValue5() {
        return GetDoubleValue(ManifestStrings.ResolveString(-42011829));
    }
    public void SetNullableValue5(double? a) {
        SetDoubleValue(ManifestStrings.ResolveString(-42011829),a);
    }
    public double? GetNullableValue6() {
        return GetDoubleValue(ManifestStrings.ResolveString(-42011839));
    }
    public void SetNullableValue6(double? a) {
        SetDoubleValue(ManifestStrings.ResolveString(-42011839),a);
    }
    public string GetTextValue3() {
        return GetNameValue(ManifestStrings.ResolveString(-42011731));
    }
    public void SetTextValue3(string a) {
        SetNameValue(ManifestStrings.ResolveString(-42011731),a);
    }
    public override void ResetElements() {
        // Adds nothing over the base reset, because all values live in the atom rather than in
        // fields.
        base.ResetElements();
    }
}
/// <summary>
/// Exposes the conformance parts held in a descriptor; instances come from Create, which fills the
/// descriptor from a document.
/// </summary>
[System.ComponentModel.Category("Settings")]
internal sealed class PdfConformanceSettings {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private FormatDescriptor descriptor;
    public PdfConformanceSettings() {
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Schema namespace prefix.")]
    public string SchemaNamespacePrefix {
        get {
            // Prefix access goes through the descriptor's code methods, while the four other
            // strings are plain descriptor parts.
            return descriptor.GetCode();
        }
        set {
            descriptor.SetCode(value);
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Conformance version identifier.")]
    public string ConformanceVersion {
        get {
            return descriptor.Part1;
        }
        set {
            descriptor.Part1 = value;
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Conformance amendment identifier.")]
    public string ConformanceAmendment {
        get {
            return descriptor.Part2;
        }
        set {
            descriptor.Part2 = value;
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Conformance corrigendum identifier.")]
    public string ConformanceCorrigendum {
        get {
            return descriptor.Part3;
        }
        set {
            descriptor.Part3 = value;
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Conformance level.")]
    public string ConformanceLevel {
        get {
            return descriptor.Part4;
        }
        set {
            descriptor.Part4 = value;
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The effective PdfConformance value.")]
    public PdfConformance EffectiveConformance {
        get {
            // The kind character selects the family: 'a' for the PDF/A values and 'u' for the
            // PDF/UA values. Part1 picks the member and Part4 the level, and any combination not
            // matched falls through to default(PdfConformance).
            char b=descriptor.GetKind();switch(b) {
            // For the first Part1 value, one Part4 value gives A1a and anything else A1b. The next
            // two Part1 values each test two Part4 values for the a and u levels and otherwise
            // give the b level, and a fourth Part1 value gives A4 whatever Part4 holds.
            case 'a':string d=descriptor.Part1;if(d==ManifestStrings.ResolveString(-42061333))return descriptor.Part4==ManifestStrings.ResolveString(-42067397)?PdfConformance.PdfA1a:PdfConformance.PdfA1b;else if(d==ManifestStrings.ResolveString(-42239137)){string f=descriptor.Part4;if(f==ManifestStrings.ResolveString(-42067397))return PdfConformance.PdfA2a;else if(f==ManifestStrings.ResolveString(-42070981))return PdfConformance.PdfA2u;return PdfConformance.PdfA2b;}else if(d==ManifestStrings.ResolveString(-42252620)){string f=descriptor.Part4;if(f==ManifestStrings.ResolveString(-42067397))return PdfConformance.PdfA3a;else if(f==ManifestStrings.ResolveString(-42070981))return PdfConformance.PdfA3u;return PdfConformance.PdfA3b;}else if(d==ManifestStrings.ResolveString(-42028894))return PdfConformance.PdfA4;break;
            // PDF/UA ignores Part4; only the first two Part1 values are recognized.
            case 'u':string a=descriptor.Part1;if(a==ManifestStrings.ResolveString(-42061333))return PdfConformance.PdfUA1;else if(a==ManifestStrings.ResolveString(-42239137))return PdfConformance.PdfUA2;break;
            }
            return default(PdfConformance);
        }
    }
    [System.ComponentModel.Category("Settings")]
    public static PdfConformanceSettings Create(Document2 a,PdfConformance b) {
        // Only the family character is derived from the requested value, so the exact level is not
        // passed on. For example, PdfA2u and PdfA3b both parse with 'a', and the parts come from
        // the document itself.
        char c='\0';switch(b) {
            case PdfConformance.PdfA1b:
            case PdfConformance.PdfA1a:
            case PdfConformance.PdfA2b:
            case PdfConformance.PdfA2u:
            case PdfConformance.PdfA2a:
            case PdfConformance.PdfA3b:
            case PdfConformance.PdfA3u:
            case PdfConformance.PdfA3a:
            case PdfConformance.PdfA4:
                c='a';
                break;
            case PdfConformance.PdfUA1:
            case PdfConformance.PdfUA2:
                c='u';
                break;
            default:
                // Any value outside the listed PDF/A and PDF/UA members is rejected before any
                // native work is done.
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42379259),ManifestStrings.ResolveString(-42379140));
        }PdfConformanceSettings d=new PdfConformanceSettings();System.Exception e=d.descriptor.ParseRecord(a.nativeDocument,c);System.GC.KeepAlive(a);if(e!=null)throw e;return d;
    }
}
internal static class IoHelpers {
    public static void CopyFileTo(string a,System.IO.Stream b) {
        // The file stream is opened read-only and disposed after the copy; the destination stream
        // is left open and its position ends after the copied bytes.
        using(System.IO.FileStream c=System.IO.File.OpenRead(a))FileIO.CopyStream(c,b);
    }
    public static string NormalizePath(string a) {
        return PathUtilities.GetFullPathSafe(a);
    }
    public static string PreserveRootStyle(string a) {
        // Keeps the caller's spelling whenever normalization would change only how the root is
        // written. A reference-equal result means nothing changed, and a relative input always
        // yields the normalized form.
        string b=NormalizePath(a);if(object.ReferenceEquals(b,a))return a;if(!System.IO.Path.IsPathRooted(a))return b;if(a[0]==System.IO.Path.DirectorySeparatorChar||a[0]=='\\'||a[0]=='/') {
            // A root that starts with a separator is kept as written as long as the normalized
            // path also starts with one.
            if(b[0]!=System.IO.Path.DirectorySeparatorChar&&b[0]!='\\'&&b[0]!='/')return b;return a;
        }if(a.Length<3) {
            if(b!=a)return b;return a;
        }if(a[1]==System.IO.Path.VolumeSeparatorChar&&b[1]==System.IO.Path.VolumeSeparatorChar) {
            if(a[2]==System.IO.Path.DirectorySeparatorChar||a[2]=='\\'||a[2]=='/') {
                if(b[2]==System.IO.Path.DirectorySeparatorChar||b[2]=='\\'||b[2]=='/')return a;
            }
        }return b;
    }
    public static int GetHResult(System.Exception a) {
        return WebAlvetor.ImageGlue.Internal.IGException.GetHRForException(a);
    }
    private static bool IsSerializableChain(System.Exception a) {
        // Walks the whole inner-exception chain, so one non-serializable exception anywhere makes
        // the result false; a null start is rejected rather than treated as serializable.
        if(a==null)throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42344923));do {
            if(!a.GetType().IsSerializable)return false;a=a.InnerException;
        } while(a!=null);return true;
    }
    public static System.Exception EnsureSerializable(System.Exception a) {
        // A non-serializable chain is replaced by a plain Exception carrying a prefix plus the
        // full ToString text, which keeps the message and stack text but not the original types.
        if(IsSerializableChain(a))return a;return new System.Exception(ManifestStrings.ResolveString(-42344912)+a.ToString());
    }
    public static string EncodeSecureString(System.Security.SecureString a) {
        // The output has two header characters followed by one character per secret character, so
        // a three-character secret gives five characters.
        if(a==null)return null;char[] b=new char[a.Length+2];nint c;int d,e;
        // The header holds an even random value in bits 1 to 15, which leaves bit 0 free for the
        // read-only flag.
        e=System.Security.Cryptography.RandomNumberGenerator.GetInt32(32768)<<1;
        if(a.IsReadOnly())e|=1;b[0]=(char)e;if(a.Length>0) {
            // The offset comes from 128 up to 65407 and is added to every character. Casting to
            // char wraps the sum, so 'A' (65) with offset 200 becomes 265, and decoding subtracts
            // 200 to get 65 back.
            char g=(char)System.Security.Cryptography.RandomNumberGenerator.GetInt32(128,65408);b[1]=g;c=System.IntPtr.Zero;try {
                // The secret is copied into unmanaged UTF-16 memory and read two bytes at a time;
                // the finally block zeroes and frees that copy even if reading fails.
                c=NativeInterop.SecureStringToUnicodeMemory(a);
                d=0;
                int h;for(h=0;h<a.Length;h++) {
                    b[h+2]=(char)(NativeInterop.ReadInt16At(c,d)+g);d+=2;
                }
            } finally {
                if(c!=System.IntPtr.Zero)NativeInterop.ZeroFreeUnicodeString(c);
            }
        }return new string(b);
    }
    public static System.Security.SecureString DecodeSecureString(string a) {
        // Only the low bit of the first character is used, to restore read-only state; an encoded
        // empty secret has length two, so no characters are appended.
        if(a==null)return null;System.Security.SecureString b=new System.Security.SecureString();char c=a[0];if(a.Length>2) {
            // Subtraction wraps in the char cast, undoing the additive offset from
            // EncodeSecureString.
            char d=a[1];for(int e=2;e<a.Length;e++)b.AppendChar((char)(a[e]-d));
        }if((c&1)!=0)b.MakeReadOnly();return b;
    }
    public static void NoOp(string a,string b) {
    }
    /// <summary>
    /// Takes the writer lock in the constructor and releases it on Dispose, so it belongs in a
    /// using block. The int is the acquire timeout in milliseconds, and a timeout throws from the
    /// constructor with nothing held.
    /// </summary>
    internal sealed class WriterLockScope:System.IDisposable {
        private System.Threading.ReaderWriterLock rwLock;
        public WriterLockScope(System.Threading.ReaderWriterLock a,int b) {
            rwLock=a;rwLock.AcquireWriterLock(b);
        }
        public void Dispose() {
            rwLock.ReleaseWriterLock();
        }
    }
    /// <summary>
    /// Same pattern as the writer scope for a reader lock; Dispose must run exactly once for each
    /// successful construction.
    /// </summary>
    internal sealed class ReaderLockScope:System.IDisposable {
        private System.Threading.ReaderWriterLock rwLock;
        public ReaderLockScope(System.Threading.ReaderWriterLock a,int b) {
            rwLock=a;rwLock.AcquireReaderLock(b);
        }
        public void Dispose() {
            rwLock.ReleaseReaderLock();
        }
    }
}
internal sealed class TypeCodeOperator:IndexedEntry {
    public TypeCodeOperator() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override ElementKind2 Holder() {
        // Always reports the TypeCode kind; the class adds no state of its own.
        return ElementKind2.TypeCode;
    }
}
internal sealed class InstanceOfOperator:Operation {
    public InstanceOfOperator() {
    }
    public override string ToString() {
        return ManifestStrings.ResolveString(-42061866);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind Kind() {
        return OperatorKind.InstanceOf;
    }
    public override Expression2 Accept(Evaluator2 a) {
        // The operand read second is the one tested as a function object; any other value yields a
        // quoted error. A non-null result from popping or from HasInstance ends evaluation through
        // NullToUndefined, and otherwise the boolean from HasInstance is pushed.
        Expression2 b;Expression2 c;Expression2 d=a.PopTwo(out b,out c);if(d!=null)return a.NullToUndefined(d);Expression2.FunctionObject e=c as Expression2.FunctionObject;if(e==null)return a.CreateQuotedError(true,ManifestStrings.ResolveString(-42062809));bool f;d=e.HasInstance(a,b,out f);if(d!=null)return a.NullToUndefined(d);return a.PushBool(f);
    }
}
internal sealed class DefineLocalOperator:Operation {
    public DefineLocalOperator() {
    }
    public override string ToString() {
        return ManifestStrings.ResolveString(-42057291);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind Kind() {
        return OperatorKind.DefineLocal2;
    }
    public override Expression2 Accept(Evaluator2 a) {
        // A failed pop returns its result; otherwise the popped name is bound with a null value,
        // and the binding result is returned.
        string b;return a.PopString(out b)??a.BindValue(b,null);
    }
}
internal static class IntPtrComparer {
    public static int CompareNative(nint a,nint b) {
        // Compares as signed integers of pointer width, so on 32-bit an address above 0x7FFFFFFF
        // sorts below zero. The result is -1, 0 or 1.
        if(System.IntPtr.Size<=4) {
            int c=a.ToInt32();int d=b.ToInt32();if(c<d)return-1;if(c>d)return 1;return 0;
        }long e=a.ToInt64();long f=b.ToInt64();if(e<f)return-1;if(e>f)return 1;return 0;
    }
}
internal sealed class MultiplyOperator:Operation {
    public MultiplyOperator() {
    }
    public override string ToString() {
        return ManifestStrings.ResolveString(-42046101);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind Kind() {
        return OperatorKind.Multiply;
    }
    public override Expression2 Accept(Evaluator2 a) {
        // The first popped operand is converted to a number before the second, and the first
        // failing step stops evaluation. The product follows double arithmetic, so large values
        // overflow to infinity rather than failing.
        Expression2 b;Expression2 c;Expression2 d=a.PopTwo(out b,out c);if(d!=null)return a.NullToUndefined(d);double e;d=b.ToNumber(a,out e);if(d!=null)return a.NullToUndefined(d);double f;d=c.ToNumber(a,out f);if(d!=null)return a.NullToUndefined(d);return a.PushNumber(e*f);
    }
}
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[System.Security.SecuritySafeCriticalAttribute]
internal partial struct StreamConverter : IStateCommittable, IValidatable {
    /// <summary>
    /// Native converter pointer; the private constructor adds a library reference for it, and
    /// Commit deletes the converter and drops that reference. Copies of the struct share this
    /// pointer, so only one copy should be committed.
    /// </summary>
    private nint converter;
    private StreamConverter(nint a) {
        converter=a;NativeHandleHolder.AddReference(converter);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsSatisfied() {
        return converter==System.IntPtr.Zero;
    }
    public override bool Equals(object a) {
        return a is StreamConverter&&this==(StreamConverter)a;
    }
    public override int GetHashCode() {
        return converter.GetHashCode();
    }
    public static bool operator==(StreamConverter a,StreamConverter b) {
        return a.converter==b.converter;
    }
    public static bool operator!=(StreamConverter a,StreamConverter b) {
        return!(a.converter==b.converter);
    }
    public void Commit() {
        // The native converter is deleted before the reference is released, so the library is
        // still referenced while the delete runs.
        if(WebAlvetor.IG.Internal.Product.Uses32Bit)NativeMethods.DeleteStreamConvertX86(converter);else NativeMethods.DeleteStreamConvertX64(converter);
        NativeHandleHolder.ReleaseReference(converter);
    }
    public int Convert(int a,byte[] b,int e,int g,byte[] i,int m,int p,out int r) {
        // The array overload passes the input offset and count and the output offset and count as
        // given, with no range check here; the native result is the return value, with a length
        // reported through the out parameter.
        if(!WebAlvetor.IG.Internal.Product.Uses32Bit)return NativeMethods.ConvertStreamX64Bytes(converter,a,b,e,g,i,m,p,out r);
        return NativeMethods.ConvertStreamX86Bytes(converter,a,b,e,g,i,m,p,out r);
    }
    public int Convert(int a,System.ReadOnlySpan<byte> b,System.Span<byte> e,out int g) {
        // References to the first element of each span are passed with offset 0 and the span's
        // full length, because a span already starts at the element it covers.
        ref byte i=ref System.Runtime.InteropServices.MemoryMarshal.GetReference(b);ref byte m=ref System.Runtime.InteropServices.MemoryMarshal.GetReference(e);
        if(!WebAlvetor.IG.Internal.Product.Uses32Bit)return NativeMethods.ConvertStreamX64Ref(converter,a,ref i,0,b.Length,ref m,0,e.Length,out g);
        return NativeMethods.ConvertStreamX86Ref(converter,a,ref i,0,b.Length,ref m,0,e.Length,out g);
    }
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    private static class NativeMethods {
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,EntryPoint="NDoc_NewStreamConvert",SetLastError=true)]
        public static extern nint NewStreamConvertX86(nint library,int format,int offset,int mode,string options);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,EntryPoint="NDoc_NewStreamConvert",SetLastError=true)]
        public static extern nint NewStreamConvertX64(nint library,int format,int offset,int mode,string options);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,EntryPoint="NDoc_DeleteStreamConvert",SetLastError=true)]
        public static extern void DeleteStreamConvertX86(nint converter);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,EntryPoint="NDoc_DeleteStreamConvert",SetLastError=true)]
        public static extern void DeleteStreamConvertX64(nint converter);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,EntryPoint="NDoc_ConvertStream",SetLastError=true)]
        public static extern int ConvertStreamX86Bytes(nint converter,int mode,byte[] input,int offset,int inputCount,byte[] output,int outputOffset,int outputCount,out int length);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,EntryPoint="NDoc_ConvertStream",SetLastError=true)]
        public static extern int ConvertStreamX64Bytes(nint converter,int mode,byte[] input,int offset,int inputCount,byte[] output,int outputOffset,int outputCount,out int length);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-32.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,EntryPoint="NDoc_ConvertStream",SetLastError=true)]
        public static extern int ConvertStreamX86Ref(nint converter,int mode,ref byte input,int offset,int inputCount,ref byte output,int outputOffset,int outputCount,out int length);
        [System.Runtime.InteropServices.DllImport("ImageGlue9-64.dll",CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl,CharSet=System.Runtime.InteropServices.CharSet.Unicode,ExactSpelling=true,EntryPoint="NDoc_ConvertStream",SetLastError=true)]
        public static extern int ConvertStreamX64Ref(nint converter,int mode,ref byte input,int offset,int inputCount,ref byte output,int outputOffset,int outputCount,out int length);
    }
}
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct ArraySlice<T0> { public readonly T0[] Items;
    public int Offset;
    public int Count;
    /// <summary>
    /// Covers the whole array; a null array throws when its Length is read.
    /// </summary>
    public ArraySlice(T0[] a) : this(a,0,a.Length) {
    }
    public ArraySlice(T0[] a,int b,int e) {
        Items = a;
        Offset = b;
        Count = e;
    }}
/// <summary>
/// Immutable after construction, because its setters are private and only the constructor calls
/// them.
/// </summary>
internal sealed class ProcessingContext {
    private AffineTransform sourceSettings;
    private XRect2 targetOptions;
    private PinnedBufferBinding binding;
    internal ProcessingContext(PinnedBufferBinding a,AffineTransform b,XRect2 e) {
        SetBinding(a);SetTargetOptions(e);SetSourceSettings(b);
    }
    public AffineTransform SourceSettings() {
        return sourceSettings;
    }
    private void SetSourceSettings(AffineTransform a) {
        sourceSettings=a;
    }
    public XRect2 TargetOptions() {
        return targetOptions;
    }
    private void SetTargetOptions(XRect2 a) {
        targetOptions=a;
    }
    public string DocumentName() {
        // The name is read from the binding's path on each call rather than stored.
        return GetBinding().GetPath();
    }
    private PinnedBufferBinding GetBinding() {
        return binding;
    }
    private void SetBinding(PinnedBufferBinding a) {
        binding=a;
    }
}
