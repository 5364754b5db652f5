/// <summary>
/// Gathers several small pieces of an image and script engine: Operand.Combine picks a result
/// operand class from the kinds of two render contexts, a few operator classes act on an
/// EvalContext, and value nodes wrap literals and bindings. ShapeRecordFlags packs record flags and
/// an edge bit count into one byte, and ContentElement4 maps script and handler property names to
/// codes and writes them through an ElementWriter. EmbeddedResource reads header text and a body
/// into bytes, decoding base64 or hex, and renames files by their leading bytes. ErrorLog writes to
/// the Windows event log, sharing one static message list and one EventLog instance under a single
/// lock.
/// </summary>
internal abstract class Operand : IRenderContext {
    /// <summary>
    /// Reports the kind that Combine switches on; the kind must match the runtime class, because
    /// Combine casts on the strength of it.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public abstract OperandKind GetCanvas();
    public abstract ValueProcessor GetMatrix();
    /// <summary>
    /// Every implementation must assign all twenty out values, as the language requires for out
    /// parameters.
    /// </summary>
    public abstract void ReadCoefficients(out double p0, out double p1, out double p2, out double p3, out double p4, out double p5, out double p6, out double p7, out double p8, out double p9, out double p10, out double p11, out double p12, out double p13, out double p14, out double p15, out double p16, out double p17, out double p18, out double p19);
    public abstract ColorValue2 Transform(ColorValue2 p0);
    [System.Runtime.CompilerServices.SpecialName]
    public abstract bool IsClipped();
    [System.Runtime.CompilerServices.SpecialName]
    public abstract bool IsTransparent();
    [System.Runtime.CompilerServices.SpecialName]
    public abstract bool IsIdentity();
    [System.Runtime.CompilerServices.SpecialName]
    public abstract bool HasOffsets();
    [System.Runtime.CompilerServices.SpecialName]
    public abstract double GetOpacity();
    public abstract Operand Clone();
    /// <summary>
    /// Builds the combined operand by dispatching on both kinds. The result class follows a
    /// ranking: if either side is ComponentColor or ColorComponents, the result is ColorComponents;
    /// otherwise, if either side is RgbaColor or ColorTransform, it is ColorTransform; otherwise
    /// both sides are SolidColor or RgbColor and the result is RgbColor. For example, RgbColor with
    /// RgbaColor gives ColorTransform. A reported kind that does not match the runtime class throws
    /// InvalidCastException, and an unlisted kind on either side throws ArgumentException.
    /// </summary>
    public static Operand Combine(IRenderContext left, IRenderContext right) {
        // The left kind is checked first, so an invalid left argument is reported even when the
        // right one is also invalid, and the right kind is never read in that case.
        switch (left.GetCanvas()) {
            case OperandKind.SolidColor: {
                    switch (right.GetCanvas()) {
                        case OperandKind.SolidColor: {
                                return new RgbColor((SolidColor)left, (SolidColor)right);
                            }
                        case OperandKind.RgbaColor: {
                                return new ColorTransform((SolidColor)left, (RgbaColor)right);
                            }
                        case OperandKind.ComponentColor: {
                                return new ColorComponents((SolidColor)left, (ComponentColor)right);
                            }
                        case OperandKind.RgbColor: {
                                return new RgbColor((SolidColor)left, (RgbColor)right);
                            }
                        case OperandKind.ColorTransform: {
                                return new ColorTransform((SolidColor)left, (ColorTransform)right);
                            }
                        case OperandKind.ColorComponents: {
                                return new ColorComponents((SolidColor)left, (ColorComponents)right);
                            }
                        default: {
                                throw new System.ArgumentException("Right argument is not valid for operator.");
                            }
                    }
                }
            case OperandKind.RgbaColor: {
                    switch (right.GetCanvas()) {
                        case OperandKind.SolidColor: {
                                return new ColorTransform((RgbaColor)left, (SolidColor)right);
                            }
                        case OperandKind.RgbaColor: {
                                return new ColorTransform((RgbaColor)left, (RgbaColor)right);
                            }
                        case OperandKind.ComponentColor: {
                                return new ColorComponents((RgbaColor)left, (ComponentColor)right);
                            }
                        case OperandKind.RgbColor: {
                                return new ColorTransform((RgbaColor)left, (RgbColor)right);
                            }
                        case OperandKind.ColorTransform: {
                                return new ColorTransform((RgbaColor)left, (ColorTransform)right);
                            }
                        case OperandKind.ColorComponents: {
                                return new ColorComponents((RgbaColor)left, (ColorComponents)right);
                            }
                        default: {
                                throw new System.ArgumentException("Right argument is not valid for operator.");
                            }
                    }
                }
            case OperandKind.ComponentColor: {
                    switch (right.GetCanvas()) {
                        case OperandKind.SolidColor: {
                                return new ColorComponents((ComponentColor)left, (SolidColor)right);
                            }
                        case OperandKind.RgbaColor: {
                                return new ColorComponents((ComponentColor)left, (RgbaColor)right);
                            }
                        case OperandKind.ComponentColor: {
                                return new ColorComponents((ComponentColor)left, (ComponentColor)right);
                            }
                        case OperandKind.RgbColor: {
                                return new ColorComponents((ComponentColor)left, (RgbColor)right);
                            }
                        case OperandKind.ColorTransform: {
                                return new ColorComponents((ComponentColor)left, (ColorTransform)right);
                            }
                        case OperandKind.ColorComponents: {
                                return new ColorComponents((ComponentColor)left, (ColorComponents)right);
                            }
                        default: {
                                throw new System.ArgumentException("Right argument is not valid for operator.");
                            }
                    }
                }
            case OperandKind.RgbColor: {
                    switch (right.GetCanvas()) {
                        case OperandKind.SolidColor: {
                                return new RgbColor((RgbColor)left, (SolidColor)right);
                            }
                        case OperandKind.RgbaColor: {
                                return new ColorTransform((RgbColor)left, (RgbaColor)right);
                            }
                        case OperandKind.ComponentColor: {
                                return new ColorComponents((RgbColor)left, (ComponentColor)right);
                            }
                        case OperandKind.RgbColor: {
                                return new RgbColor((RgbColor)left, (RgbColor)right);
                            }
                        case OperandKind.ColorTransform: {
                                return new ColorTransform((RgbColor)left, (ColorTransform)right);
                            }
                        case OperandKind.ColorComponents: {
                                return new ColorComponents((RgbColor)left, (ColorComponents)right);
                            }
                        default: {
                                throw new System.ArgumentException("Right argument is not valid for operator.");
                            }
                    }
                }
            case OperandKind.ColorTransform: {
                    switch (right.GetCanvas()) {
                        case OperandKind.SolidColor: {
                                return new ColorTransform((ColorTransform)left, (SolidColor)right);
                            }
                        case OperandKind.RgbaColor: {
                                return new ColorTransform((ColorTransform)left, (RgbaColor)right);
                            }
                        case OperandKind.ComponentColor: {
                                return new ColorComponents((ColorTransform)left, (ComponentColor)right);
                            }
                        case OperandKind.RgbColor: {
                                return new ColorTransform((ColorTransform)left, (RgbColor)right);
                            }
                        case OperandKind.ColorTransform: {
                                return new ColorTransform((ColorTransform)left, (ColorTransform)right);
                            }
                        case OperandKind.ColorComponents: {
                                return new ColorComponents((ColorTransform)left, (ColorComponents)right);
                            }
                        default: {
                                throw new System.ArgumentException("Right argument is not valid for operator.");
                            }
                    }
                }
            case OperandKind.ColorComponents: {
                    switch (right.GetCanvas()) {
                        case OperandKind.SolidColor: {
                                return new ColorComponents((ColorComponents)left, (SolidColor)right);
                            }
                        case OperandKind.RgbaColor: {
                                return new ColorComponents((ColorComponents)left, (RgbaColor)right);
                            }
                        case OperandKind.ComponentColor: {
                                return new ColorComponents((ColorComponents)left, (ComponentColor)right);
                            }
                        case OperandKind.RgbColor: {
                                return new ColorComponents((ColorComponents)left, (RgbColor)right);
                            }
                        case OperandKind.ColorTransform: {
                                return new ColorComponents((ColorComponents)left, (ColorTransform)right);
                            }
                        case OperandKind.ColorComponents: {
                                return new ColorComponents((ColorComponents)left, (ColorComponents)right);
                            }
                        default: {
                                throw new System.ArgumentException("Right argument is not valid for operator.");
                            }
                    }
                }
            default: {
                    throw new System.ArgumentException("Left argument is not valid for operator.");
                }
        }
    }
    /// <summary>
    /// Protected, so operands are created only through derived classes, such as the ones Combine
    /// constructs.
    /// </summary>
    protected Operand() {
    }
}
/// #EN#
/// -------------------------------------------------------------------------------------
/// <summary>
/// Represents the 'stop' action.
/// </summary>
/// -------------------------------------------------------------------------------------
internal sealed class StopAction : OperatorBase {
    public override string ToString() {
        return "stop";
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind GetOpcode() {
        return OperatorKind.Stop;
    }
    /// <summary>
    /// Clears the running flag in the context's state and returns null instead of a value; nothing
    /// is popped from the stack.
    /// </summary>
    public override ScriptValue Execute(EvalContext context) {
        context.GetState().SetRunning(false);
        return null;
    }
    public StopAction() {
    }
}
/// #EN#
/// -------------------------------------------------------------------------------------
/// <summary>
/// Schedules an action, which shifts the bits of an integer value.
/// </summary>
/// -------------------------------------------------------------------------------------
internal sealed class ShiftLeftAction : OperatorBase {
    public override string ToString() {
        return "bitlshift";
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind GetOpcode() {
        return OperatorKind.BitLShift;
    }
    public override ScriptValue Execute(EvalContext context) {
        int value;
        int shift;
        // PopIntegers returns a non-null error value when the two integers cannot be taken; that
        // error goes back through ReturnError and no shift is done.
        ScriptValue error = context.PopIntegers(out value, out shift);
        if (error != null) {
            return context.ReturnError(error);
        }
        // The first out value is shifted by the second. C# masks an int shift count to its low
        // five bits, so a shift of 33 acts as 1 and -1 acts as 31. Bits shifted past the top are
        // lost: 1 << 31 and 3 << 31 both give int.MinValue.
        return context.ReturnInteger(value << shift);
    }
    public ShiftLeftAction() {
    }
}
internal sealed class ExtractStringAction : OperatorBase {
    public override string ToString() {
        return "mbstrextract";
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind GetOpcode() {
        return OperatorKind.MbStringExtract;
    }
    /// <summary>
    /// All stack work and error handling happen in StringExtractOperation.ExtractString, and its
    /// result is returned unchanged.
    /// </summary>
    public override ScriptValue Execute(EvalContext context) {
        return StringExtractOperation.ExtractString(context);
    }
}
internal sealed partial class BitmapTag : ShapeDefinition {
    public BitmapTag() {
    }
    /// <summary>
    /// Reads a colour at the given byte offset through BinaryRecordReader.ReadRgba; no bounds check
    /// is made here, so the offset and the array length are the caller's concern.
    /// </summary>
    public static ColorValue2 ReadBitmap(byte[] data, int offset) {
        return BinaryRecordReader.ReadRgba(data, offset);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override AtomKind GetTagCode() {
        return AtomKind.Alpha;
    }
    public BitmapTag.BitmapInfo Bitmap;
}
/// #EN#
/// -------------------------------------------------------------------------------------
/// <summary>
/// Represents a literal floating point number.
/// </summary>
/// -------------------------------------------------------------------------------------
internal sealed class DoubleValue : ValueNode {
    private double value;
    public DoubleValue(double value) {
        this.value = value;
    }
    /// <summary>
    /// Two nodes are equal when they are the same instance, or when the other is a DoubleValue
    /// whose difference from this one MathHelper.IsZero accepts, so near-equal values can compare
    /// equal. Any other node type, or null, gives false because the as cast then yields null.
    /// </summary>
    public override bool IsEqualTo(ValueNode other) {
        if (object.ReferenceEquals(other, this)) {
            return true;
        }
        DoubleValue otherValue = other as DoubleValue;
        return otherValue != null && MathHelper.IsZero(this.value - otherValue.value);
    }
    public double GetValue() {
        return this.value;
    }
}
/// <summary>
/// Exposes the two halves of the stored binding: its Owner as the first value and its Value as the
/// second.
/// </summary>
internal sealed class ValuePair : ValueNode {
    private Binding2<BoundValue> binding;
    public ValuePair(Binding2<BoundValue> binding) {
        this.binding = binding;
    }
    public NamedReference GetFirstValue() {
        return this.binding.Owner;
    }
    public BoundValue GetSecondValue() {
        return this.binding.Value;
    }
}
/// <summary>
/// Packs shape-record flags and an edge bit count into a single byte. As a struct, the Set methods
/// called on a copy do not change the original.
/// </summary>
internal struct ShapeRecordFlags {
    private ShapeRecordFlags.ShapeFlags flags;
    /// <summary>
    /// Several members share bits. EdgeBitCountMask covers the low four bits, which are the values
    /// of HasMoveTo through HasLineStyle, and HasNewStyles and IsStraightEdge both equal 16.
    /// </summary>
    [System.Flags]
    private enum ShapeFlags : byte {
        HasMoveTo = 1,
        HasFillStyle0 = 2,
        HasFillStyle1 = 4,
        HasLineStyle = 8,
        HasNewStyles = 16,
        EdgeBitCountMask = 15,
        IsStraightEdge = 16,
        IsEdge = 32
    }
    /// <summary>
    /// Sets the bits of flag when value is true and clears them otherwise; all other bits keep
    /// their state.
    /// </summary>
    private void SetFlag(ShapeRecordFlags.ShapeFlags flag, bool value) {
        if (value) {
            this.flags |= flag;
            return;
        }
        this.flags &= ~flag;
    }
    public override string ToString() {
        return this.flags.ToString();
    }
    public byte ToByte() {
        return (byte)this.flags;
    }
    /// <summary>
    /// Takes the byte as is, without checks, including bits that no member names; ToByte returns
    /// the same byte, so the two round-trip.
    /// </summary>
    public void FromByte(byte value) {
        this.flags = (ShapeRecordFlags.ShapeFlags)value;
    }
    public bool HasEdge() {
        return (this.flags & ShapeRecordFlags.ShapeFlags.IsEdge) != 0;
    }
    public void SetEdge(bool value) {
        this.SetFlag(ShapeRecordFlags.ShapeFlags.IsEdge, value);
    }
    public bool HasMoveTo2() {
        return (this.flags & ShapeRecordFlags.ShapeFlags.HasMoveTo) != 0;
    }
    public void SetMoveTo(bool value) {
        this.SetFlag(ShapeRecordFlags.ShapeFlags.HasMoveTo, value);
    }
    public bool HasFillStyle02() {
        return (this.flags & ShapeRecordFlags.ShapeFlags.HasFillStyle0) != 0;
    }
    public void SetFillStyle0(bool value) {
        this.SetFlag(ShapeRecordFlags.ShapeFlags.HasFillStyle0, value);
    }
    public bool HasFillStyle12() {
        return (this.flags & ShapeRecordFlags.ShapeFlags.HasFillStyle1) != 0;
    }
    public void SetFillStyle1(bool value) {
        this.SetFlag(ShapeRecordFlags.ShapeFlags.HasFillStyle1, value);
    }
    public bool HasLineStyle2() {
        return (this.flags & ShapeRecordFlags.ShapeFlags.HasLineStyle) != 0;
    }
    public void SetLineStyle(bool value) {
        this.SetFlag(ShapeRecordFlags.ShapeFlags.HasLineStyle, value);
    }
    public bool HasNewStyles2() {
        return (this.flags & ShapeRecordFlags.ShapeFlags.HasNewStyles) != 0;
    }
    public void SetNewStyles(bool value) {
        this.SetFlag(ShapeRecordFlags.ShapeFlags.HasNewStyles, value);
    }
    /// <summary>
    /// Reads the same bit as HasNewStyles2 (value 16), so the two getters always agree and either
    /// setter changes both.
    /// </summary>
    public bool HasNewStylesAlt() {
        return (this.flags & ShapeRecordFlags.ShapeFlags.HasNewStyles) != 0;
    }
    public void SetNewStylesAlt(bool value) {
        this.SetFlag(ShapeRecordFlags.ShapeFlags.HasNewStyles, value);
    }
    /// <summary>
    /// Returns the low four bits, from 0 to 15. These are the same bits the style flags use, so a
    /// record with HasMoveTo and HasLineStyle set reads as a count of 9.
    /// </summary>
    public byte GetEdgeBitCount() {
        return (byte)(this.flags & ShapeRecordFlags.ShapeFlags.EdgeBitCountMask);
    }
    /// <summary>
    /// Clears the low four bits and ORs in count without masking it. Example: flags 37 (IsEdge plus
    /// 5) with count 3 gives (37 &amp; 240) | 3 = 35. A count above 15 also sets higher flags; 16,
    /// for example, sets the bit shared by HasNewStyles and IsStraightEdge.
    /// </summary>
    public void SetEdgeBitCount(byte count) {
        this.flags = (ShapeRecordFlags.ShapeFlags)((byte)(this.flags & ~ShapeRecordFlags.ShapeFlags.EdgeBitCountMask) | count);
    }
}
internal sealed partial class ContentElement4 : FontElement {
    /// <summary>
    /// Cleared by Reset and hidden from the debugger's variable display.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected RectangleElement innerElement;
    /// <summary>
    /// Every other constructor chains here, so each element starts enabled unless a later step
    /// changes it.
    /// </summary>
    public ContentElement4() {
        this.SetEnabled(true);
    }
    /// <summary>
    /// Throws ArgumentException when CanAttachTo rejects the atom in this context, so no
    /// half-attached element reaches the caller.
    /// </summary>
    public ContentElement4(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() {
        if (!this.CanAttachTo(atom, context)) {
            throw new System.ArgumentException("An integer array must be passed here");
        }
    }
    public ContentElement4(ParseContext context) : this() {
        if (!this.CanAttachTo(context)) {
            throw new System.ArgumentException("An integer array must be passed here");
        }
    }
    /// <summary>
    /// Default mode keeps the enabled state from the chained constructor, which is true; Enabled
    /// sets it again and Disabled clears it. The atom comes from element, so a null element throws
    /// NullReferenceException.
    /// </summary>
    public ContentElement4(WebAlvetor.IG.Elements.Element element, InitMode mode = InitMode.Default) : this() {
        if (mode == InitMode.Enabled) {
            this.SetEnabled(true);
        }
        if (mode == InitMode.Disabled) {
            this.SetEnabled(false);
        }
        this.SetAtom(element.GetAtom());
    }
    /// <summary>
    /// Adds only "script" after the base names; the three handler properties resolve in
    /// GetPropertyCode but are not listed here.
    /// </summary>
    internal override void CollectPropertyNames(System.Collections.Generic.List<string> names) {
        base.CollectPropertyNames(names);
        names.AddRange(new string[]
        {
            "script"
        });
    }
    /// <summary>
    /// Base class codes take priority, and the four local names are checked only when the base
    /// returns None. Matching is exact and case-sensitive, so "Script" gives None.
    /// </summary>
    public override ElementFlags GetPropertyCode(string name) {
        ElementFlags flags = base.GetPropertyCode(name);
        if (flags != ElementFlags.None) {
            return flags;
        }
        if (name == "script") {
            flags = ElementFlags.Text;
        }
        else if (name == "handler-callback") {
            flags = ElementFlags.Reference;
        }
        else if (name == "handler-data") {
            flags = ElementFlags.Text;
        }
        else if (name == "handler-program") {
            flags = ElementFlags.Code;
        }
        return flags;
    }
    /// <summary>
    /// Writes the local properties after the base ones, each after an Enter call that names it. Any
    /// exception goes to writer.ReportError instead of the caller. The finally block clears the
    /// writer and calls Exit even on the early return when Enter(this) refuses the element.
    /// </summary>
    public override void Serialize(ElementWriter writer) {
        try {
            if (!writer.Enter(this)) {
                return;
            }
            base.Serialize(writer);
            this.SetWriter(writer);
            writer.Enter("script");
            // A null kind is written as an explicit null, the value "image" writes nothing after
            // the name, and any other value is written as is.
            string text = this.GetKind();
            if (text == null) {
                writer.WriteNull();
            }
            else if (!(text == "image")) {
                writer.WriteValue(text);
            }
            writer.Enter("handler-callback");
            RectangleElement element = this.GetInnerElement();
            if (element != null) {
                element.WriteTo(writer);
            }
            writer.Enter("handler-data");
            // Null, "false" and "FALSE" write nothing here; other spellings such as "False" are
            // written.
            string storedValue = this.GetStoredValue();
            if (!(storedValue == "false") && !(storedValue == "FALSE") && storedValue != null) {
                writer.WriteValue(storedValue);
            }
            writer.Enter("handler-program");
            this.GetText();
        }
        catch (System.Exception e) {
            writer.ReportError(this, e);
        }
        finally {
            this.SetWriter(null);
            writer.Exit(this);
        }
    }
    /// <summary>
    /// Backed by the handler-data property, the same one that Serialize writes.
    /// </summary>
    public string GetStoredValue() {
        return this.GetProperty("handler-data");
    }
    public void SetStoredValue(string value) {
        this.SetProperty("handler-data", value);
    }
    /// <summary>
    /// GetText and SetText are backed by handler-program, not by script.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetText() {
        return this.GetProperty("handler-program");
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override void SetText(string value) {
        this.SetProperty("handler-program", value);
    }
    /// <summary>
    /// Drops the inner element after the base reset.
    /// </summary>
    public override void Reset() {
        base.Reset();
        this.innerElement = null;
    }
}
/// <summary>
/// Holds one embedded resource: a header list and the decoded body bytes, built from a text block
/// and an extractor.
/// </summary>
internal sealed class EmbeddedResource {
    public string emptyText = string.Empty;
    /// <summary>
    /// Starts as an empty array, so the signature checks and HasUtf8Bom return false until a body
    /// is read.
    /// </summary>
    public byte[] bytes = new byte[0];
    /// <summary>
    /// Compares keys case-insensitively when built here. When taken from the extractor, it is that
    /// object's own SortedList, so SetFileName and the other setters change the extractor's list
    /// too.
    /// </summary>
    public System.Collections.Generic.SortedList<string, string> headers;
    private string sourcePath;
    public EmbeddedResource(string text, ArchiveExtractor extractor) : this(text, extractor, true) {
    }
    /// <summary>
    /// Empty text builds nothing: headers stays null and bytes stays empty, so the header accessors
    /// then throw NullReferenceException.
    /// </summary>
    public EmbeddedResource(string text, ArchiveExtractor extractor, bool readHeaders) {
        if (text != string.Empty) {
            System.IO.StringReader stringReader = new System.IO.StringReader(text);
            try {
                if (readHeaders) {
                    this.headers = new System.Collections.Generic.SortedList<string, string>(System.StringComparer.OrdinalIgnoreCase);
                    HeaderReader.ReadHeaders(stringReader, this.headers);
                }
                else {
                    this.headers = extractor.ArchiveProperties;
                }
                HeaderReader.ParseContentType(this.headers, this.GetContentType());
                // A content type that contains the form-urlencoded name, in any case, passes the
                // rest of the reader to SplitByBoundary with the Location header as the second
                // argument; bytes is not filled in that branch.
                if (this.GetContentType().IndexOf("application/x-www-form-urlencoded", System.StringComparison.OrdinalIgnoreCase) != -1) {
                    extractor.SplitByBoundary(stringReader, this.GetContentBase());
                }
                else {
                    this.ReadBody(stringReader);
                }
            }
            finally {
                // The reader is disposed on every path, including when header parsing or decoding
                // throws.
                stringReader.Dispose();
            }
        }
    }
    public System.Text.Encoding GetEncoding() {
        string name;
        // An explicit Charset header wins. A name that the provider does not hold is looked up
        // among the built-in encodings. If the lookup throws, the method falls through to the
        // BOM check.
        if (this.headers.TryGetValue("Charset", out name)) {
            try {
                return System.Text.CodePagesEncodingProvider.Instance.GetEncoding(name) ?? System.Text.Encoding.GetEncoding(name);
            }
            catch {
            }
        }
        // When ReadBody calls this method, bytes is still the initial empty array, so without a
        // usable Charset the legacy encoding is chosen. The BOM branch matters only on calls made
        // after bytes is filled.
        if (!this.HasUtf8Bom()) {
            return ArchiveExtractor.GetLegacyEncoding();
        }
        return System.Text.Encoding.UTF8;
    }
    /// <summary>
    /// Normalises the Encoding header. A value containing base64 or ascii-hex, in any case, becomes
    /// that exact lowercase token, so "X-Base64" gives "base64", and base64 is tested first. Other
    /// values are returned unchanged, and a missing header gives an empty string.
    /// </summary>
    public string GetTransferEncoding() {
        string text;
        if (this.headers.TryGetValue("Encoding", out text)) {
            if (text.IndexOf("base64", System.StringComparison.OrdinalIgnoreCase) != -1) {
                return "base64";
            }
            if (text.IndexOf("ascii-hex", System.StringComparison.OrdinalIgnoreCase) != -1) {
                return "ascii-hex";
            }
            return text;
        }
        else {
            return string.Empty;
        }
    }
    /// <summary>
    /// A missing header gives an empty string, so callers can use IndexOf without a null check.
    /// </summary>
    public string GetContentType() {
        string text;
        if (!this.headers.TryGetValue("Content-Type", out text)) {
            return string.Empty;
        }
        return text;
    }
    public string GetContentBase() {
        string text;
        if (!this.headers.TryGetValue("Location", out text)) {
            return string.Empty;
        }
        return text;
    }
    public string GetFileName() {
        string text;
        if (!this.headers.TryGetValue("File-Name", out text)) {
            return string.Empty;
        }
        return text;
    }
    /// <summary>
    /// Null or empty removes the header instead of storing an empty value, so GetFileName then
    /// returns an empty string. SetDescription and SetLabel follow the same rule for their own
    /// headers.
    /// </summary>
    public void SetFileName(string value) {
        if (string.IsNullOrEmpty(value)) {
            this.headers.Remove("File-Name");
            return;
        }
        this.headers["File-Name"] = value;
    }
    /// <summary>
    /// Backed by the File-Ext header.
    /// </summary>
    public string GetDescription() {
        string text;
        if (!this.headers.TryGetValue("File-Ext", out text)) {
            return string.Empty;
        }
        return text;
    }
    public void SetDescription(string value) {
        if (string.IsNullOrEmpty(value)) {
            this.headers.Remove("File-Ext");
            return;
        }
        this.headers["File-Ext"] = value;
    }
    /// <summary>
    /// Backed by the IG-Bitmap-Key header.
    /// </summary>
    public string GetLabel() {
        string text;
        if (!this.headers.TryGetValue("IG-Bitmap-Key", out text)) {
            return string.Empty;
        }
        return text;
    }
    public void SetLabel(string value) {
        if (string.IsNullOrEmpty(value)) {
            this.headers.Remove("IG-Bitmap-Key");
            return;
        }
        this.headers["IG-Bitmap-Key"] = value;
    }
    public string GetSourcePath() {
        return this.sourcePath;
    }
    public void SetSourcePath(string value) {
        this.sourcePath = value;
    }
    /// <summary>
    /// Needs at least three bytes and compares them, read as ASCII, with "BMD".
    /// </summary>
    private bool IsBitmapData() {
        return this.bytes.Length > 2 && System.Text.Encoding.ASCII.GetString(this.bytes, 0, 3) == "BMD";
    }
    /// <summary>
    /// Checks the two leading and the two trailing bytes. With two or three bytes the leading and
    /// trailing positions overlap and demand different values, so only arrays of four or more bytes
    /// can match.
    /// </summary>
    private bool IsJpeg() {
        return this.bytes.Length > 1 && this.bytes[0] == 255 && this.bytes[1] == 216 && this.bytes[this.bytes.Length - 2] == 255 && this.bytes[this.bytes.Length - 1] == 217;
    }
    /// <summary>
    /// Matches when the first two bytes are both 73 or both 77; nothing after them is checked.
    /// </summary>
    private bool IsTiff() {
        return this.bytes.Length > 1 && ((this.bytes[0] == 73 && this.bytes[1] == 73) || (this.bytes[0] == 77 && this.bytes[1] == 77));
    }
    /// <summary>
    /// Compares the first eight bytes with a fixed sequence, so shorter arrays fail.
    /// </summary>
    private bool IsPng() {
        return this.bytes.Length > 7 && this.bytes[0] == 137 && this.bytes[1] == 80 && this.bytes[2] == 78 && this.bytes[3] == 71 && this.bytes[4] == 13 && this.bytes[5] == 10 && this.bytes[6] == 26 && this.bytes[7] == 10;
    }
    private bool IsBmp() {
        return this.bytes.Length > 1 && this.bytes[0] == 66 && this.bytes[1] == 77;
    }
    /// <summary>
    /// True when the content type contains "f-image" in any case, or when the source path ends in
    /// .jpg, .jfif or .jpeg and the content type is exactly application/octet-stream. A null source
    /// path gives a null extension that equals none of these, so only the first test can then
    /// succeed.
    /// </summary>
    public bool IsJavaScript() {
        string extension = System.IO.Path.GetExtension(this.GetSourcePath());
        return (this.GetContentType().IndexOf("f-image", System.StringComparison.OrdinalIgnoreCase) != -1 || ((string.Compare(extension, ".jpg", System.StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(extension, ".jfif", System.StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(extension, ".jpeg", System.StringComparison.OrdinalIgnoreCase) == 0) && string.Compare(this.GetContentType(), "application/octet-stream", System.StringComparison.OrdinalIgnoreCase) == 0));
    }
    /// <summary>
    /// Needs at least three bytes and looks only at bytes, never at the headers.
    /// </summary>
    public bool HasUtf8Bom() {
        return this.bytes.Length >= 3 && this.bytes[0] == 239 && this.bytes[1] == 187 && this.bytes[2] == 191;
    }
    /// <summary>
    /// Picks the decoding from GetTransferEncoding. Base64 text goes to DecodeBase64, ascii-hex
    /// text is trimmed and hex-decoded, and anything else is turned into bytes with GetEncoding, so
    /// the body is re-encoded from the text rather than copied.
    /// </summary>
    private void ReadBody(System.IO.TextReader reader) {
        if (this.GetTransferEncoding() == "base64") {
            this.bytes = EncodingHelper.DecodeBase64(reader.ReadToEnd());
            return;
        }
        if (this.GetTransferEncoding() == "ascii-hex") {
            string s = reader.ReadToEnd().Trim();
            this.bytes = EmbeddedResource.DecodeHex(s);
            return;
        }
        this.bytes = this.GetEncoding().GetBytes(reader.ReadToEnd());
    }
    /// <summary>
    /// Drops all whitespace, then reads two digits per byte. An odd count drops the last digit: "4
    /// 1 4" becomes "414" and yields the single byte 0x41. A pair that is not hex makes
    /// Convert.ToByte throw FormatException.
    /// </summary>
    private static byte[] DecodeHex(string text) {
        System.Text.StringBuilder digits = new System.Text.StringBuilder(text.Length);
        foreach (char c in text) {
            if (!char.IsWhiteSpace(c)) {
                digits.Append(c);
            }
        }
        byte[] result = new byte[digits.Length / 2];
        for (int i = 0; i < result.Length; i++) {
            result[i] = System.Convert.ToByte(digits.ToString(i * 2, 2), 16);
        }
        return result;
    }
    /// <summary>
    /// Cleans a non-empty file name first. For content types that contain "image" or ".ics8jpg", it
    /// then sets the extension from the leading bytes, testing IsPng, IsTiff and IsJpeg in that
    /// order, and only when IsJpeg fails, IsBitmapData and then IsBmp. A name that already ends in
    /// .jpg or .jpeg is kept for IsJpeg data; otherwise .jpeg is set. Data that matches no test
    /// leaves the name as it is.
    /// </summary>
    public void FixExtension() {
        if (this.GetFileName() != string.Empty) {
            this.SetFileName(EmbeddedResource.SanitizeFileName(this.GetFileName()));
        }
        if (this.GetContentType().IndexOf("image", System.StringComparison.OrdinalIgnoreCase) != -1 || this.GetContentType().IndexOf(".ics8jpg", System.StringComparison.OrdinalIgnoreCase) != -1) {
            if (this.IsPng()) {
                this.SetFileName(System.IO.Path.ChangeExtension(this.GetFileName(), ".png"));
                return;
            }
            if (this.IsTiff()) {
                this.SetFileName(System.IO.Path.ChangeExtension(this.GetFileName(), ".tif"));
                return;
            }
            if (this.IsJpeg()) {
                string extension = System.IO.Path.GetExtension(this.GetFileName());
                if (string.Compare(extension, ".jpg", System.StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(extension, ".jpeg", System.StringComparison.OrdinalIgnoreCase) != 0) {
                    this.SetFileName(System.IO.Path.ChangeExtension(this.GetFileName(), ".jpeg"));
                    return;
                }
            }
            else {
                if (this.IsBitmapData()) {
                    this.SetFileName(System.IO.Path.ChangeExtension(this.GetFileName(), ".bmd"));
                    return;
                }
                if (this.IsBmp()) {
                    this.SetFileName(System.IO.Path.ChangeExtension(this.GetFileName(), ".bmp"));
                }
            }
        }
    }
    /// <summary>
    /// Without a '?', every invalid path character in the whole name becomes '_'. With one, the
    /// first '?' ends the kept text, and a new GUID is inserted before the last '.' of that text;
    /// any part after the '?' is dropped. For "photo.jpg?v=2", i is 9 and the dot is at 5, so the
    /// ranges (0,5) and (5,4) surround "_" and the GUID.
    /// </summary>
    private static string SanitizeFileName(string fileName) {
        char[] invalidPathChars = System.IO.Path.GetInvalidPathChars();
        int i = fileName.IndexOf('?');
        if (i < 0) {
            fileName = NumberParser.ReplaceChars(fileName, invalidPathChars, '_');
        }
        else {
            // Steps back over the spaces before the '?', as NumberParser.IsSpace judges them, so
            // in "a.png ?x" the kept text ends before the space.
            while (i > 0 && NumberParser.IsSpace(fileName[i - 1])) {
                i--;
            }
            // A leading '?' leaves i at 0, which skips the search and takes the no-dot branch with
            // an empty leading range.
            int num = (i > 0) ? fileName.LastIndexOf('.', i - 1) : -1;
            if (num < 0) {
                // The GUID is new on each call, so the same input gives a different name every
                // time.
                fileName = NumberParser.ReplaceCharsInRange(fileName, 0, i, invalidPathChars, '_') + '_' + System.Guid.NewGuid().ToString();
            }
            else {
                fileName = string.Concat(new string[]
                {
                    NumberParser.ReplaceCharsInRange(fileName, 0, num, invalidPathChars, '_'),
                    "_",
                    System.Guid.NewGuid().ToString(),
                    NumberParser.ReplaceCharsInRange(fileName, num, i - num, invalidPathChars, '_')
                });
            }
        }
        return fileName;
    }
}
/// <summary>
/// Auto layout lets the runtime arrange the two fields, so this struct cannot be marshalled to
/// unmanaged code as a fixed layout.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct Coordinate {
    public int X;
    public int Y;
    public Coordinate(int x, int y) {
        this.X = x;
        this.Y = y;
    }
}
/// <summary>
/// Wraps one fixed GUID; the constructor is private, so Instance is the only object this class
/// creates.
/// </summary>
internal sealed class ComponentId {
    public readonly System.Guid Id;
    private ComponentId(System.Guid id) {
        this.Id = id;
    }
    public static ComponentId Instance = new ComponentId(new System.Guid("294e705c-b405-4fce-a65e-9ac5ba14bd28"));
}
internal sealed class FactoryHolder : ObjectCloner {
    public System.Func<ConversionResult> EntryFactory;
    public System.Func<ContextInfo> ContextFactory;
    /// <summary>
    /// Copies both delegate references onto target, so both holders then call the same factories; a
    /// null target throws NullReferenceException.
    /// </summary>
    public void CopyFactoriesTo(FactoryHolder target) {
        target.EntryFactory = this.EntryFactory;
        target.ContextFactory = this.ContextFactory;
    }
}
/// #EN#
/// -------------------------------------------------------------------------------------
/// <summary>
/// This static class contains utilities for performing event logging operations.
/// </summary>
/// -------------------------------------------------------------------------------------
internal static class ErrorLog {
    /// <summary>
    /// The ErrorLog type object serves as the lock for both LogOnce and GetEventLog, so the message
    /// list and the log creation are guarded by the same monitor.
    /// </summary>
    private static object GetLock() {
        return typeof(ErrorLog);
    }
    public static void LogOnce(string message) {
        ErrorLog.LogOnce(message, string.Empty);
    }
    /// <summary>
    /// Logs each distinct message at most once, and at most fifteen messages in all. The message is
    /// recorded under the lock, but the entry is written after the lock is released. Detail is
    /// appended to the written text but plays no part in the once-only check, so the same message
    /// with new detail is still skipped.
    /// </summary>
    public static void LogOnce(string message, string detail) {
        int count;
        lock (ErrorLog.GetLock()) {
            count = ErrorLog.loggedMessages.Count;
            if (ErrorLog.loggedMessages.Count >= 15) {
                return;
            }
            if (ErrorLog.loggedMessages.Contains(message)) {
                return;
            }
            ErrorLog.loggedMessages.Add(message);
            // At fifteen entries the strings are nulled but the count stays fifteen, so the early
            // return above ends every later call.
            if (ErrorLog.loggedMessages.Count >= 15) {
                for (int i = 0; i < ErrorLog.loggedMessages.Count; i++) {
                    ErrorLog.loggedMessages[i] = null;
                }
            }
        }
        ErrorLog.LogError(message + detail);
        // count was read before the add, so the call that adds the fifteenth message (count 14)
        // writes its own message and then the closing notice.
        if (count + 1 >= 15) {
            ErrorLog.LogError("No more Event Log errors will be displayed, to avoid potential security exceptions.");
        }
    }
    /// <summary>
    /// WriteEntry swallows any exception from the event log, so LogError does not throw.
    /// </summary>
    public static void LogError(string message) {
        ErrorLog.WriteEntry(message, System.Diagnostics.EventLogEntryType.Error);
    }
    public static void LogSuccess(string message) {
        ErrorLog.WriteEntry(message, System.Diagnostics.EventLogEntryType.SuccessAudit);
    }
    /// <summary>
    /// Puts the source, message and stack trace on separate lines. The catch also covers a null
    /// exception, whose property reads throw before WriteEntry is reached.
    /// </summary>
    public static void LogException(System.Exception exception) {
        try {
            ErrorLog.WriteEntry(string.Format("Source: {0}\nMessage: {1}\nStack trace: {2}", exception.Source, exception.Message, exception.StackTrace), System.Diagnostics.EventLogEntryType.Error);
        }
        catch {
        }
    }
    private static void WriteEntry(string message, System.Diagnostics.EventLogEntryType type) {
        try {
            ErrorLog.GetEventLog().WriteEntry(message, type);
        }
        catch {
        }
    }
    /// <summary>
    /// Creates the shared EventLog on first use with double-checked locking. The unlocked read
    /// returns an existing instance, and the second check under the lock keeps two threads from
    /// both creating one. A SecurityException from SourceExists counts as a missing source, so
    /// CreateEventSource is attempted; if that throws, eventLog stays null and the next call tries
    /// again.
    /// </summary>
    private static System.Diagnostics.EventLog GetEventLog() {
        if (ErrorLog.eventLog != null) {
            return ErrorLog.eventLog;
        }
        lock (ErrorLog.GetLock()) {
            if (ErrorLog.eventLog != null) {
                return ErrorLog.eventLog;
            }
            string text = "AcceleratorService";
            bool flag;
            try {
                flag = System.Diagnostics.EventLog.SourceExists(text);
            }
            catch (System.Security.SecurityException) {
                flag = false;
            }
            if (!flag) {
                System.Diagnostics.EventLog.CreateEventSource(text, "Application");
            }
            ErrorLog.eventLog = new System.Diagnostics.EventLog("Application", ".", text);
        }
        return ErrorLog.eventLog;
    }
    /// <summary>
    /// Holds the messages already logged. Only LogOnce changes it, capping it at fifteen entries,
    /// and it is never cleared, only nulled.
    /// </summary>
    private static System.Collections.Generic.List<string> loggedMessages = new System.Collections.Generic.List<string>();
    private static System.Diagnostics.EventLog eventLog = null;
}
