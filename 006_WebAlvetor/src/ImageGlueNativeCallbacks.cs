using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

using WebAlvetor.ImageGlue.Internal;

internal sealed class ImageJob : Annotation2 {
    private PageElement _Session;
    /// <summary>
    /// Builds the session element on the appearance's owning document. It is then named, sized and
    /// bounded, and given c's components as its background.
    /// </summary>
    public ImageJob(Document2 document, double[] pixelSize, PdfColor c) : base(document, ManifestStrings.ResolveString(-42375859)) {
        SetSession(new PageElement(GetAppearance().GetOwningDocument()));
        GetSession().SetSource(ManifestStrings.ResolveString(-42021265));
        GetSession().SetPixelSize(pixelSize);
        // The rectangle comes from an array built from pixelSize and 0.5 and is tied to this
        // object.
        GetSession().SetRect(new RectangleElement(ArrayAtom.FindArray(Annotation2.GetBounds(pixelSize, 0.5)), this));
        GetSession().SetBackgroundColor(c.Components);
    }
    /// <summary>
    /// Wraps an existing native object. The session is built over this object with no name, size,
    /// rectangle or colour set.
    /// </summary>
    internal ImageJob(NativeThingHandle handle, ObjectCollection parent) : base(handle, parent) {
        SetSession(new PageElement(this));
    }
    public PageElement GetSession() { return _Session; }
    private void SetSession(PageElement value) { _Session = value; }
}

[StructLayout(LayoutKind.Auto)]
internal struct ImageHandle : IStateCommittable, IValidatable {
    private NativeHandle6 callback;
    internal ImageHandle(NativeThingHandle handle) : this(new NativeHandle6(handle)) { }
    internal ImageHandle(NativeHandle6 handle) {
        callback = handle;
    }
    public bool IsSatisfied() {
        return callback.IsSatisfied();
    }
    public NativeThingHandle GetInner() { return callback.GetHandle(); }
    public NativeHandle6 GetHandle() { return callback; }
    public override bool Equals(object other) {
        // Equality and hashing depend only on the wrapped callback, so two wrappers of the same
        // callback are equal.
        return other is ImageHandle && this == (ImageHandle)other;
    }
    public override int GetHashCode() {
        return callback.GetHashCode();
    }
    public static bool operator ==(ImageHandle left, ImageHandle right) {
        return left.callback == right.callback;
    }
    public static bool operator !=(ImageHandle left, ImageHandle right) {
        return left.callback != right.callback;
    }
    public void Commit() {
        callback.Commit();
    }
    public ImageHandle CheckedCast() {
        NativeThingHandle ii = GetInner();
        NativeThingHandle jj = ii.ValidateInterface();
        // The cast fails only when the validated handle is unsatisfied and its object type Id
        // differs from the source's. The validated handle is committed before the throw, and an
        // unsatisfied handle of the same type is returned as is.
        if (!jj.IsSatisfied() && jj.GetObjectType().Value != ii.GetObjectType().Value) {
            jj.Commit();
            throw new InvalidCastException();
        }
        return new ImageHandle(jj);
    }
    public int GetId() {
        return callback.GetCursorPosition();
    }
    public int GetCount() {
        return callback.GetLength();
    }
    public int GetMode() {
        return callback.GetIntAt(LookupKeys3.LookupKey082, 0);
    }
    public int GetDepth() {
        return callback.GetIntAt(LookupKeys3.LookupKey083, 0);
    }
    public int GetOffsetX() {
        return callback.GetIntAt(LookupKeys3.LookupKey006, 0);
    }
    public int GetOffsetY() {
        return callback.GetIntAt(LookupKeys3.LookupKey084, 0);
    }
    public int GetSizeX() {
        return callback.GetIntAt(LookupKeys3.LookupKey007, 0);
    }
    public int GetSizeY() {
        return callback.GetIntAt(LookupKeys3.LookupKey008, 0);
    }
    public void SetSizeY(int value) {
        callback.SetIntAt(LookupKeys3.LookupKey008, 0, value);
    }
    public bool IsEnabled() {
        return callback.GetBoolAt(LookupKeys3.LookupKey085, 0);
    }
    public void SetEnabled(bool value) {
        callback.SetBoolAt(LookupKeys3.LookupKey085, 0, value);
    }
    public bool IsLocked() {
        return callback.GetBoolAt(LookupKeys3.LookupKey086, 0);
    }
    public bool IsBelow(double value) {
        // Values at or above 32768.49998474098 map to Int32.MaxValue; smaller values are scaled by
        // 65535 and rounded half up, so 0.5 gives (int)(32767.5 + 0.5) = 32768 and 1.0 gives
        // 65535. This cut-off stops the multiply from overflowing Int32.
        return callback.GetBoolAt(LookupKeys3.LookupKey095, value >= 32768.49998474098 ? Int32.MaxValue : (int)(value * 65535.0 + 0.5));
    }
    public bool IsAbove(double value) {
        // Uses the same 65535 scaling and the same Int32.MaxValue cut-off as IsBelow, so the two
        // stay comparable for one input.
        return callback.GetBoolAt(LookupKeys3.LookupKey096, value >= 32768.49998474098 ? Int32.MaxValue : (int)(value * 65535.0 + 0.5));
    }
    public void SetScale(double value) {
        // Convert.ToInt32 rounds half to even, so 2.5 becomes 2 and 3.5 becomes 4. Values outside
        // the Int32 range throw OverflowException.
        callback.SetIntAt(LookupKeys3.LookupKey087, 0, Convert.ToInt32(value));
    }
    public void SetLabel(string value) {
        callback.SetStringAt(LookupKeys3.LookupKey088, 0, value);
    }
    public void Reset() {
        callback.SetIntAt(LookupKeys3.LookupKey089, 0, 0);
    }
    public void Execute(NativeHandle5 target, string command) {
        // The command goes to the target under this handle's cursor position. Any non-empty
        // returned text becomes an exception, and null or empty text means success.
        string tt = target.GetStringAttribute(GetId(), command, null);
        if (!String.IsNullOrEmpty(tt))
            throw IGException.Create(tt);
    }
    /// <summary>
    /// This does not check the returned error text the way Execute does; the result comes only from
    /// the handle's flag, read after the callback.
    /// </summary>
    public bool RunWithStatus(NativeHandle5 target, int b, int c) {
        System.Globalization.NumberFormatInfo invariant = System.Globalization.NumberFormatInfo.InvariantInfo;
        // Invariant formatting keeps the command text the same under any current culture.
        String tt = ManifestStrings.ResolveString(-42299109) + b.ToString(invariant) + ManifestStrings.ResolveString(-42047742) + c.ToString(invariant);
        target.GetStringAttribute(GetId(), tt, null);
        return callback.GetFlag();
    }
    public void Run(NativeHandle5 target) {
        Execute(target, ManifestStrings.ResolveString(-42299031));
    }
    public void ExecuteConditional(NativeHandle5 target, bool b) {
        // The lock is checked before anything is sent, so a locked handle never reaches the native
        // callback.
        if (IsLocked()) throw IGException.Create(ManifestStrings.ResolveString(-42299013));
        string tt = ManifestStrings.ResolveString(-42298965) + (b ? ManifestStrings.ResolveString(-42061333) : ManifestStrings.ResolveString(-42046743));
        Execute(target, tt);
    }
    public void ExecuteIndexed(NativeHandle5 target, int b) {
        string tt = ManifestStrings.ResolveString(-42298952) + b.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
        Execute(target, tt);
    }
    public void ExecuteRegion(NativeHandle5 target, int b, int c, int d, bool e) {
        System.Globalization.NumberFormatInfo ni = System.Globalization.NumberFormatInfo.InvariantInfo;
        // The three ints and the flag are joined with the same separator in argument order.
        // Invariant formatting keeps negative signs and digits independent of the current culture.
        string tt = ManifestStrings.ResolveString(-42299000) + b.ToString(ni) + ManifestStrings.ResolveString(-42047742) + c.ToString(ni) + ManifestStrings.ResolveString(-42047742) + d.ToString(ni) + ManifestStrings.ResolveString(-42047742) + (e ? ManifestStrings.ResolveString(-42061333) : ManifestStrings.ResolveString(-42046743));
        Execute(target, tt);
    }
    public void ExecuteWithFlag(NativeHandle5 target, string b, int c, bool d) {
        System.Globalization.NumberFormatInfo ni = System.Globalization.NumberFormatInfo.InvariantInfo;
        // The parts are ordered c, then the flag, then b, which differs from the parameter order.
        // The string b is added as it stands.
        string tt = ManifestStrings.ResolveString(-42298982) + c.ToString(ni) + ManifestStrings.ResolveString(-42047742) + (d ? ManifestStrings.ResolveString(-42061333) : ManifestStrings.ResolveString(-42046743)) + ManifestStrings.ResolveString(-42047742) + b.ToString(ni);
        Execute(target, tt);
    }
    public void ExecuteArrays(NativeHandle5 target, int[] b, int[] c) {
        System.Globalization.NumberFormatInfo ni = System.Globalization.NumberFormatInfo.InvariantInfo;
        // The command is the prefix followed by two bracketed, comma-separated lists, e.g. b =
        // {1,2}, c = {} gives "[1,2][]". Either array may be empty, but neither may be null.
        System.Text.StringBuilder sb = new System.Text.StringBuilder(ManifestStrings.ResolveString(-42298898));
        sb.Append('[');
        for (int x = 0; x < b.Length; x++) {
            if (x != 0) sb.Append(',');
            sb.Append(b[x].ToString(ni));
        }
        sb.Append(']');
        sb.Append('[');
        for (int y = 0; y < c.Length; y++) {
            if (y != 0) sb.Append(',');
            sb.Append(c[y].ToString(ni));
        }
        sb.Append(']');
        Execute(target, sb.ToString());
    }
    public void ThrowIfErrorAt(int index) {
        // Each ThrowIfError method reads one error-text property, and only non-empty text throws.
        // The indexed variants pass index through to the native read.
        string tt = callback.GetStringAt(LookupKeys3.LookupKey090, index);
        if (!String.IsNullOrEmpty(tt))
            throw IGException.Create(tt);
    }
    public void ThrowIfErrorDefault() {
        string tt = callback.GetStringAt(LookupKeys3.LookupKey091, 0);
        if (!String.IsNullOrEmpty(tt))
            throw IGException.Create(tt);
    }
    public void ThrowIfErrorIndexed(int index) {
        string tt = callback.GetStringAt(LookupKeys3.LookupKey092, index);
        if (!String.IsNullOrEmpty(tt))
            throw IGException.Create(tt);
    }
    public void ThrowIfErrorNow() {
        string tt = callback.GetStringAt(LookupKeys3.LookupKey093, 0);
        if (!String.IsNullOrEmpty(tt))
            throw IGException.Create(tt);
    }
    public void Flip(NativeHandle5 target) {
        Execute(target, ManifestStrings.ResolveString(-42298887));
    }
    public void Rotate(NativeHandle5 target) {
        Execute(target, ManifestStrings.ResolveString(-42298936));
    }
    public void Blur(NativeHandle5 target) {
        Execute(target, ManifestStrings.ResolveString(-42298920));
    }
    public void Sharpen(NativeHandle5 target) {
        Execute(target, ManifestStrings.ResolveString(-42298924));
    }
}

internal sealed class SampleFormat {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FontFace nativeValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string fallbackName;
    public SampleFormat() {
    }
    public SampleFormat(in FontFace value) {
        nativeValue = value;
    }
    /// <summary>
    /// Only the kind is stored. name is not kept, so fallbackName stays null and GetName returns
    /// the native name.
    /// </summary>
    public SampleFormat(FormatKind2 kind, string name) {
        nativeValue.TrySetFamily(kind);
    }
    public static SampleFormat Gray8 = new SampleFormat(FormatKind2.Gray8, ManifestStrings.ResolveString(-42222858));
    public static SampleFormat Rgb24 = new SampleFormat(FormatKind2.Rgb24, ManifestStrings.ResolveString(-42222910));
    public static SampleFormat Rgba32 = new SampleFormat(FormatKind2.Rgba32, ManifestStrings.ResolveString(-42222887));
    public string GetName() {
        // A non-null fallbackName takes precedence over the native name.
        if (fallbackName == null)
            return nativeValue.GetName();
        return fallbackName;
    }
    public int GetEmHeight(IImageData data) {
        // data must be a TextStyle at runtime, or the cast throws InvalidCastException. The same
        // applies to the two methods below.
        return nativeValue.GetEmHeight((TextStyle)data);
    }
    public int GetCellAscent(IImageData data) {
        return nativeValue.GetCellAscent((TextStyle)data);
    }
    public int GetCellDescent(IImageData data) {
        return nativeValue.GetCellDescent((TextStyle)data);
    }
}
