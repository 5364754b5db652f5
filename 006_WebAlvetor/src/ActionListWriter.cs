/// <summary>
/// Builds, evaluates and serializes script actions and draws vector shapes. Operation subclasses
/// such as GetPropertyAction pop operands from an Evaluator2 and push one result. ActionListWriter
/// collects operations in order, merges adjacent value pushes and writes the list as one DoAction
/// record, filling in function body sizes through deferred patches. ByteStreamReader reads
/// big-endian integers from a stream, ShapeDrawer turns ImageRenderOptions into fill and stroke
/// calls on a canvas document, and EvaluationContext carries the documents and flags for one
/// ElementTransformHelper call. The remaining types are small holders: a text segment accumulator,
/// a per-channel color transform, tag nodes and a grouped action code.
/// </summary>
internal sealed class ByteConstantAction : Operation {
    /// <summary>
    /// The byte that ToString places between two resolved strings; Accept never reads it.
    /// </summary>
    public byte Value;
    public ByteConstantAction() {
    }
    public override string ToString() {
        return ManifestStrings.ResolveString(-42059537) + Value.ToString() + ManifestStrings.ResolveString(-42041671);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind Kind() {
        return OperatorKind.StrictMode;
    }
    /// <summary>
    /// Evaluation does nothing: no operand is popped or pushed, and null is returned to the
    /// evaluator.
    /// </summary>
    public override Expression2 Accept(Evaluator2 evaluator) {
        return null;
    }
}
internal sealed class GetPropertyAction : Operation {
    public GetPropertyAction() {
    }
    public override string ToString() {
        return ManifestStrings.ResolveString(-42063368);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind Kind() {
        return OperatorKind.GetProperty;
    }
    /// <summary>
    /// Pops a target and a property number and pushes exactly one result. That result is either a
    /// value read from the resolved binding or null. Null is pushed when the number is out of range
    /// or not whole, or when the target resolves to no binding. An error from popping, number
    /// conversion, reference resolution or a size lookup is returned through NullToUndefined
    /// instead of pushing.
    /// </summary>
    public override Expression2 Accept(Evaluator2 evaluator) {
        ElementBinding binding;
        Expression2 error;
        double index, truncated, size;
        int property;
        Expression2 target, propertyValue;
        error = evaluator.PopTwo(out target, out propertyValue);
        if (error != null) {
            return evaluator.NullToUndefined(error);
        }
        error = propertyValue.ToNumber(evaluator, out index);
        if (error != null) {
            return evaluator.NullToUndefined(error);
        }
        // Only whole numbers from 0 through 21 select a property. For example, 3 reads the
        // opacity, while 22 or -1 push null before the target is ever resolved.
        if (index < 0d || index > 21d) {
            return evaluator.PushNull();
        }
        // Truncation detects fractions: 2.5 truncates to 2, which differs from 2.5, so null is
        // pushed. A value of 2.0 passes and becomes property 2.
        truncated = System.Math.Truncate(index);
        if (index != truncated) {
            return evaluator.PushNull();
        }
        error = evaluator.ResolveReference(target, out binding);
        if (error != null) {
            return evaluator.NullToUndefined(error);
        }
        // A missing binding with no error still pushes null, so the caller always finds one result
        // on the stack.
        if (binding == null) {
            return evaluator.PushNull();
        }
        property = (int)truncated;
        switch (property) {
        case 0:
            return evaluator.PushNumber(binding.GetRotationDegrees());
        case 1:
            return evaluator.PushNumber(binding.GetSkewDegrees());
        case 2:
            return evaluator.PushNumber(binding.GetScalePercent());
        case 3:
            return evaluator.PushNumber(binding.GetOpacityPercent());
        // Properties 4, 5, 12, 17 and 18 are guarded. When the binding's check fails, the property
        // reads as null and its getter is not called.
        case 4:
            if (!binding.HasSequence()) {
                return evaluator.PushNull();
            }
            return evaluator.PushInt(binding.GetNextIndex());
        case 5:
            if (!binding.CanRetreat()) {
                return evaluator.PushNull();
            }
            return evaluator.PushInt(binding.GetCount());
        case 6:
            return evaluator.PushNumber(binding.GetBlurPercent());
        case 7:
            return evaluator.PushBool(binding.IsVisible());
        case 8:
            // Width and height are the only properties that can fail, so they report through an
            // error value and an out parameter like the earlier fallible steps.
            error = binding.GetWidth(evaluator, out size);
            if (error != null) {
                return evaluator.NullToUndefined(error);
            }
            return evaluator.PushNumber(size);
        case 9:
            error = binding.GetHeight(evaluator, out size);
            if (error != null) {
                return evaluator.NullToUndefined(error);
            }
            return evaluator.PushNumber(size);
        case 10:
            return evaluator.PushNumber(binding.GetRotationRadians());
        case 11:
            return evaluator.PushString(binding.GetPath());
        case 12:
            if (!binding.CanAdvance()) {
                return evaluator.PushNull();
            }
            return evaluator.PushInt(binding.GetMaxCount());
        case 13:
            return evaluator.PushString(binding.GetLayerName());
        case 14:
            return evaluator.PushString(binding.GetLabel());
        case 15:
            return evaluator.PushString(binding.GetTypeName());
        case 16:
            return evaluator.PushInt(binding.GetVersion());
        case 17:
            if (!binding.AcceptsChildren()) {
                return evaluator.PushNull();
            }
            return evaluator.PushBool(binding.IsEditable());
        case 18:
            if (!binding.IsConvertible()) {
                return evaluator.PushNull();
            }
            return evaluator.PushInt(binding.GetBufferTime());
        case 19:
            return evaluator.PushString(binding.GetDefaultName());
        case 20:
            return evaluator.PushNumber(binding.GetOffsetX());
        case 21:
            return evaluator.PushNumber(binding.GetOffsetY());
        default:
            return evaluator.PushNull();
        }
    }
}
/// <summary>
/// Reads integers most significant byte first from the wrapped stream and throws
/// EndOfStreamException as soon as a needed byte is missing.
/// </summary>
internal sealed class ByteStreamReader {
    private System.IO.Stream stream;
    public ByteStreamReader(System.IO.Stream stream) {
        SetStream(stream);
    }
    public System.IO.Stream GetStream() {
        return stream;
    }
    public void SetStream(System.IO.Stream value) {
        stream = value;
    }
    public byte ReadU8() {
        // Stream.ReadByte returns -1 at end of stream, so the negative check turns that into an
        // exception rather than a byte of 255.
        int value = GetStream().ReadByte();
        if (value < 0) {
            throw new System.IO.EndOfStreamException();
        }
        return (byte)value;
    }
    public short ReadS16() {
        // C# evaluates operands left to right, so the first byte read is the high byte. The cast
        // to short sign-extends, turning bytes FF FE into -2.
        return (short)(ReadU8() << 8 | ReadU8());
    }
    /// <summary>
    /// Writes high byte first to the same stream the reader uses, so 258 becomes bytes 01 02. Any
    /// value outside 0..65535 throws before a byte is written.
    /// </summary>
    internal void WriteU16(int value) {
        if (value < 0 || value > 65535) {
            throw new System.Exception(ManifestStrings.ResolveString(-42343401));
        }
        GetStream().WriteByte((byte)(value >> 8));
        GetStream().WriteByte((byte)value);
    }
    public int ReadU16() {
        return ReadU8() << 8 | ReadU8();
    }
    public int ReadU32() {
        // The result is an int, so a first byte of 0x80 or above yields a negative number even
        // though all four bytes are read as unsigned.
        return ReadU8() << 24 | ReadU8() << 16 | ReadU8() << 8 | ReadU8();
    }
    public long ReadU64() {
        // Each half passes through uint to stop sign extension. Without that, a high word with its
        // top bit set would fill the upper 32 bits with ones and corrupt the combined value.
        long high = (uint)ReadU32();
        return high << 32 | (uint)ReadU32();
    }
    /// <summary>
    /// Consumes bytes up to and including the first one equal to marker and returns it. If the
    /// stream ends first, it returns -1. The marker byte is consumed, not left in the stream.
    /// </summary>
    public int ReadUntilByte(byte marker) {
        int value;
        do {
            value = GetStream().ReadByte();
        } while (value >= 0 && value != marker);
        return value;
    }
    /// <summary>
    /// Reads until count bytes arrive or the stream ends. With allowPartial, a stream that ends
    /// early leaves the tail of the buffer as zeros. The caller cannot tell how many bytes were read.
    /// </summary>
    public byte[] ReadBytes(int count, bool allowPartial) {
        byte[] buffer = new byte[count];
        // throwOnEndOfStream is false, so an early end shows up only in the returned count, which
        // the next check turns into an exception unless partial reads are allowed.
        int read = GetStream().ReadAtLeast(buffer, count, false);
        if (!allowPartial && read < count) {
            throw new System.IO.EndOfStreamException();
        }
        return buffer;
    }
    /// <summary>
    /// Copies at most count bytes in chunks of up to 32768. It stops when the source ends, or when
    /// count reaches zero, because the next read then asks for zero bytes and returns 0.
    /// </summary>
    public void CopyTo(System.IO.Stream destination, int count) {
        byte[] buffer = new byte[32768];
        while (true) {
            int read = GetStream().Read(buffer, 0, System.Math.Min(buffer.Length, count));
            if (read == 0) {
                break;
            }
            destination.Write(buffer, 0, read);
            count -= read;
        }
    }
}
/// <summary>
/// Draws one shape kind onto a canvas document, using the points, colors, pen size and drawing type
/// held in ImageRenderOptions, and fills, strokes or does both as that type requires.
/// </summary>
internal sealed class ShapeDrawer {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ShapeDrawer.ShapeType kind;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ImageRenderOptions drawing;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private WebAlvetor.ImageGlue6.Canvas canvas;
    public ShapeDrawer(ShapeDrawer.ShapeType kind, WebAlvetor.ImageGlue6.Canvas canvas, ImageRenderOptions drawing) {
        this.kind = kind;
        this.canvas = canvas;
        this.drawing = drawing;
    }
    public ShapeDrawer(string kind, WebAlvetor.ImageGlue6.Canvas canvas, ImageRenderOptions drawing) {
        this.kind = ParseKind(kind);
        this.canvas = canvas;
        this.drawing = drawing;
    }
    /// <summary>
    /// Enum.Parse ignores case and also accepts numeric strings, so "polygon" and "2" both give
    /// Polygon. A number with no named member, such as "9", parses without error and fails only
    /// later in DrawShape. Text matching no member is compared with three alias strings, and if
    /// none matches an IGException naming the input is thrown.
    /// </summary>
    private static ShapeDrawer.ShapeType ParseKind(string name) {
        try {
            return (ShapeDrawer.ShapeType)System.Enum.Parse(typeof(ShapeDrawer.ShapeType), name, true);
        } catch (System.ArgumentException) {
            if (GeneralUtilities.EqualsIgnoreCase(name, ManifestStrings.ResolveString(-42298132))) {
                return ShapeDrawer.ShapeType.Rectangle;
            }
            if (GeneralUtilities.EqualsIgnoreCase(name, ManifestStrings.ResolveString(-42341889))) {
                return ShapeDrawer.ShapeType.Polygon;
            }
            if (GeneralUtilities.EqualsIgnoreCase(name, ManifestStrings.ResolveString(-42341942))) {
                return ShapeDrawer.ShapeType.RoundRectangle;
            }
            throw WebAlvetor.ImageGlue6.IGException.Create(string.Format(ManifestStrings.ResolveString(-42341926), name));
        }
    }
    /// <summary>
    /// The order of steps matters. The options are first sized against the canvas and switched to
    /// Fit mode. They are then turned into bounds, which are applied to the canvas before drawing,
    /// and sized again with those bounds afterwards. The returned bounds are the ones computed
    /// before the shape is drawn.
    /// </summary>
    public BoundingBox Draw() {
        Vector2 size = GetCanvas().GetSize();
        GetDrawing().ApplySizeChecked(GetCanvas(), size, true);
        GetDrawing().SetSizeMode(ImageRenderOptions.SizeMode.Fit);
        BoundingBox bounds = GetDrawing().ComputeBoundsFromPoint(size);
        GetDrawing().ApplyToCanvas(GetCanvas(), bounds);
        DrawShape();
        GetDrawing().ApplySize(GetCanvas(), bounds);
        return bounds;
    }
    /// <summary>
    /// Rectangle and RoundRectangle share one routine that differs only in corner size. Any other
    /// value, such as one parsed from an unnamed number, raises an IGException.
    /// </summary>
    private void DrawShape() {
        switch (kind) {
        case ShapeDrawer.ShapeType.Rectangle:
        case ShapeDrawer.ShapeType.RoundRectangle:
            DrawRectangle();
            return;
        case ShapeDrawer.ShapeType.Oval:
            DrawOval();
            return;
        case ShapeDrawer.ShapeType.Line:
            DrawLine();
            return;
        case ShapeDrawer.ShapeType.Polygon:
            DrawPolygon();
            return;
        default:
            throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42340828));
        }
    }
    private void DrawRectangle() {
        // Plain rectangles keep zero corner sizes. Rounded ones use half the icon size, so an icon
        // 20 wide and 10 high gives corners of 10 by 5.
        System.Drawing.Size cornerSize = new System.Drawing.Size(0, 0);
        if (kind == ShapeDrawer.ShapeType.RoundRectangle) {
            cornerSize.Width = (int)CoordinateTransform.Identity(GetDrawing().GetIconSize().Width / 2);
            cornerSize.Height = (int)CoordinateTransform.Identity(GetDrawing().GetIconSize().Height / 2);
        }
        // With drawing type Both, the fill is issued before the frame, so the outline is added
        // after the filled area. A return value of zero or below from the canvas document counts
        // as failure and throws.
        if (GetDrawing().GetDrawingType() == ImageRenderOptions.ShapeDrawingType.Both || GetDrawing().GetDrawingType() == ImageRenderOptions.ShapeDrawingType.Paint) {
            ApplyFill();
            if (GetCanvas().Doc.FillRect(cornerSize.Width, cornerSize.Height) <= 0) {
                throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42340857));
            }
        }
        if (GetDrawing().GetDrawingType() == ImageRenderOptions.ShapeDrawingType.Both || GetDrawing().GetDrawingType() == ImageRenderOptions.ShapeDrawingType.Draw) {
            ApplyStroke();
            if (GetCanvas().Doc.FrameRect(cornerSize.Width, cornerSize.Height, true) <= 0) {
                throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42340857));
            }
        }
    }
    private void DrawOval() {
        if (GetDrawing().GetDrawingType() == ImageRenderOptions.ShapeDrawingType.Both || GetDrawing().GetDrawingType() == ImageRenderOptions.ShapeDrawingType.Paint) {
            ApplyFill();
            // The boolean selects a filled oval when painting and an outlined one when drawing,
            // each after its own color setup.
            if (GetCanvas().Doc.AddOval(true) <= 0) {
                throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42340766));
            }
        }
        if (GetDrawing().GetDrawingType() == ImageRenderOptions.ShapeDrawingType.Both || GetDrawing().GetDrawingType() == ImageRenderOptions.ShapeDrawingType.Draw) {
            ApplyStroke();
            if (GetCanvas().Doc.AddOval(false) <= 0) {
                throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42340766));
            }
        }
    }
    private void DrawLine() {
        if (GetDrawing().GetDrawingType() == ImageRenderOptions.ShapeDrawingType.Both || GetDrawing().GetDrawingType() == ImageRenderOptions.ShapeDrawingType.Paint) {
            // Painting a line fills the closed point list, while stroking it uses the open list,
            // so no segment joins the last point back to the first.
            FillPolygon();
        }
        if (GetDrawing().GetDrawingType() == ImageRenderOptions.ShapeDrawingType.Both || GetDrawing().GetDrawingType() == ImageRenderOptions.ShapeDrawingType.Draw) {
            ApplyStroke();
            if (GetCanvas().Doc.AddPolygon(Vector2.FormatAll(GetShapePoints(false)), false) <= 0) {
                throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42340791));
            }
        }
    }
    private void DrawPolygon() {
        if (GetDrawing().GetDrawingType() == ImageRenderOptions.ShapeDrawingType.Both || GetDrawing().GetDrawingType() == ImageRenderOptions.ShapeDrawingType.Paint) {
            FillPolygon();
        }
        if (GetDrawing().GetDrawingType() == ImageRenderOptions.ShapeDrawingType.Both || GetDrawing().GetDrawingType() == ImageRenderOptions.ShapeDrawingType.Draw) {
            ApplyStroke();
            // Unlike DrawLine, the stroke uses the closed list, so the outline returns to its
            // starting point.
            if (GetCanvas().Doc.AddPolygon(Vector2.FormatAll(GetShapePoints(true)), false) <= 0) {
                throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42340780));
            }
        }
    }
    private void FillPolygon() {
        ApplyFill();
        if (GetCanvas().Doc.AddPolygon(Vector2.FormatAll(GetShapePoints(true)), true) <= 0) {
            throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42340780));
        }
    }
    /// <summary>
    /// When the pattern's IsSatisfied check is false, an image built from that pattern is read into
    /// a canvas object and set as the current layer. Otherwise the paint color is copied into the
    /// draw color.
    /// </summary>
    private void ApplyFill() {
        if (!GetDrawing().GetPattern().IsSatisfied()) {
            GetCanvas().Doc.SetLayer(GetCanvas().Doc.ReadObjectAt(new ManagedImage(GetDrawing().GetPattern())));
            return;
        }
        GetCanvas().Doc.DrawColor.CopyFrom(GetDrawing().GetPaintColor().mColor);
    }
    /// <summary>
    /// Sets any non-zero layer back to 0, which clears a pattern layer chosen by ApplyFill, before
    /// copying the pen color and width for the outline.
    /// </summary>
    internal void ApplyStroke() {
        if (GetCanvas().Doc.GetLayer() != 0) {
            GetCanvas().Doc.SetLayer(0);
        }
        GetCanvas().Doc.DrawColor.CopyFrom(GetDrawing().GetPenColor().mColor);
        GetCanvas().Doc.LineWidth = GetDrawing().GetPenSize();
    }
    /// <summary>
    /// Converts each option point through CoordinateTransform.ToPoint. When close is true, one
    /// extra slot repeats the first point, so three points give four entries. Closing reads index
    /// 0, so at least one point must exist.
    /// </summary>
    private Vector2[] GetShapePoints(bool close) {
        Vector2[] points = new Vector2[GetDrawing().GetPoints().Count + (close ? 1 : 0)];
        int index = 0;
        foreach (Vector2 point in GetDrawing().GetPoints()) {
            points[index++] = CoordinateTransform.ToPoint(point);
        }
        if (close) {
            points[index] = CoordinateTransform.ToPoint(GetDrawing().GetPoints()[0]);
        }
        return points;
    }
    public ShapeDrawer.ShapeType GetKind() {
        return kind;
    }
    public void SetKind(ShapeDrawer.ShapeType value) {
        kind = value;
    }
    internal ImageRenderOptions GetDrawing() {
        return drawing;
    }
    internal void SetDrawing(ImageRenderOptions value) {
        drawing = value;
    }
    internal WebAlvetor.ImageGlue6.Canvas GetCanvas() {
        return canvas;
    }
    internal void SetCanvas(WebAlvetor.ImageGlue6.Canvas value) {
        canvas = value;
    }
    /// <summary>
    /// The numeric values matter because ParseKind accepts them as strings through Enum.Parse.
    /// </summary>
    public enum ShapeType : int {
        Rectangle = 0,
        Line = 1,
        Polygon = 2,
        RoundRectangle = 3,
        Oval = 4,
    }
}
/// <summary>
/// Holds the target and root documents plus playback flags for one
/// ElementTransformHelper.ApplyCorrection call. It also owns a NativeHandleMap, which is released
/// by Dispose or by the finalizer.
/// </summary>
internal sealed class EvaluationContext : System.IDisposable {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal NativeHandleMap handleMap;
    private Document2 target;
    private Document2 root;
    private bool looping;
    private bool paused;
    private IndirectObject parent;
    private bool completed;
    private System.Nullable<double> threshold;
    public EvaluationContext(Document2 target, Document2 root) {
        // Both documents are required. The three flags start false and the threshold starts with
        // no value.
        if (target == null) {
            throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42384980));
        }
        if (root == null) {
            throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42384965));
        }
        SetTarget(target);
        SetRoot(root);
        handleMap = new NativeHandleMap(GetRoot(), new System.Func<NativeHandle5>(GetNativeDocument));
        SetLooping(false);
        SetPaused(false);
        SetCompleted(false);
        SetThreshold(default(System.Nullable<double>));
    }
    /// <summary>
    /// The finalizer path also disposes the handle map, because Dispose(bool) treats both cases the
    /// same way.
    /// </summary>
    ~EvaluationContext() {
        Dispose(false);
    }
    public void Dispose() {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
    private void Dispose(bool disposing) {
        // Setting the field to null makes a second Dispose call skip the map.
        if (handleMap != null) {
            handleMap.Dispose();
            handleMap = null;
        }
        // KeepAlive keeps this object reachable until the map has been disposed.
        System.GC.KeepAlive(this);
    }
    public Document2 GetTarget() {
        return target;
    }
    private void SetTarget(Document2 value) {
        target = value;
    }
    public Document2 GetRoot() {
        return root;
    }
    private void SetRoot(Document2 value) {
        root = value;
    }
    public bool IsLooping() {
        return looping;
    }
    public void SetLooping(bool value) {
        looping = value;
    }
    public bool IsPaused() {
        return paused;
    }
    public void SetPaused(bool value) {
        paused = value;
    }
    public IndirectObject GetParent() {
        return parent;
    }
    public void SetParent(IndirectObject value) {
        parent = value;
    }
    public bool IsCompleted() {
        return completed;
    }
    public void SetCompleted(bool value) {
        completed = value;
    }
    public System.Nullable<double> GetThreshold() {
        return threshold;
    }
    public void SetThreshold(System.Nullable<double> value) {
        threshold = value;
    }
    /// <summary>
    /// Looks up the object stored for the target's current page. The as cast yields null when that
    /// object is not a PageRef; GetRootSprite does the same for the root.
    /// </summary>
    internal PageRef GetTargetSprite() {
        return (object)GetTarget().IndirectObjectStore[GetTarget().CurrentPage] as PageRef;
    }
    internal PageRef GetRootSprite() {
        return (object)GetRoot().IndirectObjectStore[GetRoot().CurrentPage] as PageRef;
    }
    /// <summary>
    /// Parent is cleared first, so if the call throws it stays null rather than keeping an earlier
    /// result. The target's DrawRectangle is passed only when the completed flag is set.
    /// Afterwards, parent becomes the root's object whose id matches the result's owning document,
    /// or null when there is no result or the id is 0.
    /// </summary>
    public int Execute() {
        SetParent(null);
        SvgDocument result;
        int status = ElementTransformHelper.ApplyCorrection(GetRoot(), GetTarget(), GetTarget().PageNumber, IsCompleted() ? GetTarget().DrawRectangle : null, IsLooping(), IsPaused(), GetThreshold(), false, handleMap, out result);
        int id = result != null ? result.GetOwningDocument().ObjectId : 0;
        SetParent(id != 0 ? GetRoot().IndirectObjectStore[id] : null);
        return status;
    }
    private NativeHandle5 GetNativeDocument() {
        return GetRoot().nativeDocument;
    }
}
/// <summary>
/// Accumulates text segments in order, building their joined text and a rectangle that encloses all
/// their bounds.
/// </summary>
[System.ComponentModel.Category("Component")]
internal sealed class ExpressionBuilder2 {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.List<TextSegment> items = new System.Collections.Generic.List<TextSegment>();
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string text = string.Empty;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private XRect2 tracker = new XRect2();
    internal ExpressionBuilder2() {
    }
    /// <summary>
    /// Returns the status of the first appended segment, or 0 when nothing has been appended.
    /// </summary>
    public int GetFirstValue() {
        if (GetItems().Count <= 0) {
            return 0;
        }
        return GetItems()[0].GetStatus();
    }
    public XRect2 GetTracker() {
        return tracker;
    }
    public string GetText() {
        return text;
    }
    public System.Collections.Generic.IList<TextSegment> GetItems() {
        return items;
    }
    /// <summary>
    /// Each append adds the break text for the given kind and separator, then the segment's own
    /// text, so the first segment is also preceded by its break text. The tracker is enlarged to
    /// enclose the segment's bounds.
    /// </summary>
    internal void Append(TextSegment.BreakKind breakKind, TextSegment segment, char separator) {
        GetItems().Add(segment);
        text = text + TextSegment.GetBreakText(breakKind, separator) + segment.GetText();
        GetTracker().Enclose(segment.GetBounds());
    }
}
/// <summary>
/// An IndirectObject wrapper whose typed Equals defers entirely to the base class comparison.
/// </summary>
[System.ComponentModel.Category("Component")]
internal sealed class GraphicsState : IndirectObject, System.IEquatable<GraphicsState> {
    internal GraphicsState(NativeThingHandle handle, ObjectCollection objects) : base(handle, objects) {
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Test whether the two GraphicsStates are the same.")]
    public bool Equals(GraphicsState other) {
        return base.Equals(other);
    }
}
/// <summary>
/// Per-channel color transform with a multiplier and an additive offset for each of red, green,
/// blue and alpha. Snapshot consumers see it as a diagonal matrix plus shifts.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct ColorTransform2 : ISystemSnapshot {
    public FixedPoint redMultiplier;
    public FixedPoint greenMultiplier;
    public FixedPoint blueMultiplier;
    public FixedPoint alphaMultiplier;
    public short redOffset;
    public short greenOffset;
    public short blueOffset;
    public short alphaOffset;
    [System.Runtime.CompilerServices.SpecialName]
    public ColorKind GetPrimaryInfo() {
        return ColorKind.ColorTransform;
    }
    public NumericOperation GetSecondaryInfo() {
        return new ChannelFactors(ref this);
    }
    /// <summary>
    /// The multipliers fill the diagonal of a 4x4 matrix and every other entry is zero. Offsets are
    /// divided by 255, so an alpha offset of 255 becomes a shift of 1.0 and -128 becomes about
    /// -0.502.
    /// </summary>
    void ISystemSnapshot.ReadMetrics(out double m00, out double m01, out double m02, out double m03, out double m10, out double m11, out double m12, out double m13, out double m20, out double m21, out double m22, out double m23, out double m30, out double m31, out double m32, out double m33, out double redShift, out double greenShift, out double blueShift, out double alphaShift) {
        m00 = redMultiplier.ToFloat();
        m10 = m03 = m02 = m01 = 0d;
        m11 = greenMultiplier.ToFloat();
        m21 = m20 = m13 = m12 = 0d;
        m22 = blueMultiplier.ToFloat();
        m32 = m31 = m30 = m23 = 0d;
        m33 = alphaMultiplier.ToFloat();
        redShift = redOffset / 255d;
        greenShift = greenOffset / 255d;
        blueShift = blueOffset / 255d;
        alphaShift = alphaOffset / 255d;
    }
    public Color32 Normalize(Color32 color) {
        return Color32.FromBytes(NumericHelper.ClampToByte(alphaMultiplier.ToSingle() * color.R + alphaOffset), NumericHelper.ClampToByte(redMultiplier.ToSingle() * color.G + redOffset), NumericHelper.ClampToByte(greenMultiplier.ToSingle() * color.B + greenOffset), NumericHelper.ClampToByte(blueMultiplier.ToSingle() * color.A + blueOffset));
    }
    /// <summary>
    /// True only for the identity transform: all four offsets zero and all four multipliers exactly
    /// one.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsEnabled() {
        return redOffset == 0 && greenOffset == 0 && blueOffset == 0 && alphaOffset == 0 && redMultiplier.IsOne() && greenMultiplier.IsOne() && blueMultiplier.IsOne() && alphaMultiplier.IsOne();
    }
    /// <summary>
    /// Tests whether effective alpha, the multiplier plus the offset over 255, is essentially one,
    /// with a threshold just under 1. A multiplier of 0.5 with offset 128 gives about 1.002 and
    /// passes.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsReady() {
        return alphaMultiplier.ToSingle() + alphaOffset / 255d >= 0.9999999999999998;
    }
    bool ISystemSnapshot.IsConnected() {
        return true;
    }
    bool ISystemSnapshot.IsActive() {
        return true;
    }
    /// <summary>
    /// Uses the same effective alpha as IsReady, clamped to 0..1. A multiplier of 0.25 with offset
    /// -128 gives about -0.25 and returns 0, while 0.75 with offset 0 returns 0.75.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public double GetRatio() {
        double ratio = alphaMultiplier.ToSingle() + alphaOffset / 255d;
        if (!(ratio >= 1d)) {
            if (!(ratio <= 0d)) {
                return ratio;
            }
            return 0d;
        }
        return 1d;
    }
    /// <summary>
    /// Restores the identity transform, after which IsEnabled returns true.
    /// </summary>
    public void Reset() {
        redMultiplier.SetOne();
        greenMultiplier.SetOne();
        blueMultiplier.SetOne();
        alphaMultiplier.SetOne();
        redOffset = 0;
        greenOffset = 0;
        blueOffset = 0;
        alphaOffset = 0;
    }
}
/// <summary>
/// Holds event records, an operation list and one ClipEvent, and reports ClipActions as its element
/// kind; the nested ClipEvent reports ClipEvent.
/// </summary>
internal sealed class ClipActionsTag : ValueVisitorBase {
    public System.Collections.Generic.List<ResourceRecord> events;
    public System.Collections.Generic.List<Operation> actions;
    public ClipActionsTag.ClipEvent EventHandler;
    public ClipActionsTag() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override ElementKind2 Holder() {
        return ElementKind2.ClipActions;
    }
    internal sealed class ClipEvent : ElementHolder {
        public ColorTransform4 handler;
        public ClipEvent() {
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override ElementKind2 Holder() {
            return ElementKind2.ClipEvent;
        }
    }
}
/// <summary>
/// Collects operations in order and serializes them into one DoAction record. Consecutive value
/// pushes are merged into a single push action as they are added.
/// </summary>
internal sealed class ActionListWriter : ValueResolver {
    /// <summary>
    /// Order matters: Evaluate writes the actions in list order, and function body patches count
    /// positions in this list.
    /// </summary>
    private System.Collections.Generic.List<Operation> actions;
    public ActionListWriter() {
        actions = new System.Collections.Generic.List<Operation>();
    }
    public int GetCount() {
        return actions.Count;
    }
    public void Clear() {
        actions.Clear();
    }
    public void Add(Operation operation) {
        actions.Add(operation);
    }
    /// <summary>
    /// List.Insert rules apply: an index equal to the count appends, and a larger index throws.
    /// </summary>
    public void InsertAt(int index, Operation operation) {
        actions.Insert(index, operation);
    }
    /// <summary>
    /// AddRange copies references, so both writers then hold the same Operation instances.
    /// </summary>
    public void AddAll(ActionListWriter other) {
        actions.AddRange(other.actions);
    }
    public void AddRegisterRef(ref ChartAxisMapper.RenderResources resources) {
        actions.Add(resources.CallOperation);
    }
    public void Push(string value) {
        Push(new Expression2.StringValue(value));
    }
    public void Push(int value) {
        Push(new Expression2.IntegerValue(value));
    }
    /// <summary>
    /// Whole numbers within int range are pushed as integers, so 3.0 becomes IntegerValue 3, while
    /// 3.5 stays a NumberValue.
    /// </summary>
    public void Push(double value) {
        int whole = (int)value;
        if (whole == value) {
            Push(whole);
            return;
        }
        Push(new Expression2.NumberValue(value));
    }
    /// <summary>
    /// The byte is stored as a RegisterOperand index, not as a numeric value.
    /// </summary>
    public void PushByte(byte value) {
        RegisterOperandBase.RegisterOperand operand = new RegisterOperandBase.RegisterOperand();
        operand.RegisterIndex = value;
        Push(operand);
    }
    /// <summary>
    /// Merges with the previous action when possible. Push("a") followed by Push(1) leaves one
    /// PushValuesAction holding both, and a third push is appended to that list. Any other action
    /// in between, such as one added by PushWithOperation, makes the next push start a new single
    /// action.
    /// </summary>
    private void Push(RegisterOperandBase value) {
        PushAction.PushValueAction single;
        if (actions.Count <= 0) {
            single = new PushAction.PushValueAction();
            single.Value = value;
            actions.Add(single);
            return;
        }
        PushAction.PushValuesAction multiple;
        Operation last = actions[actions.Count - 1];
        single = (object)last as PushAction.PushValueAction;
        if (single != null) {
            multiple = new PushAction.PushValuesAction();
            multiple.Values = new System.Collections.Generic.List<RegisterOperandBase>();
            multiple.Values.Add(single.Value);
            multiple.Values.Add(value);
            actions[actions.Count - 1] = multiple;
            return;
        }
        multiple = (object)last as PushAction.PushValuesAction;
        if (multiple == null) {
            single = new PushAction.PushValueAction();
            single.Value = value;
            actions.Add(single);
            return;
        }
        multiple.Values.Add(value);
    }
    /// <summary>
    /// Each name push is followed by its lookup operation, so the only merge happens where the
    /// integer 1 is directly followed by the next resolved name string. The sequence ends with a
    /// register reference and the call operation from resources.
    /// </summary>
    public void PushVariable(ref ChartAxisMapper.RenderResources resources, string firstName, string secondName) {
        PushFirstName(ref resources, ManifestStrings.ResolveString(-42046485));
        PushSecondName(ref resources, secondName);
        Push(1);
        PushFirstName(ref resources, ManifestStrings.ResolveString(-42046485));
        PushSecondName(ref resources, firstName);
        PushRegisterRef(ref resources, ManifestStrings.ResolveString(-42043584));
        AddRegisterRef(ref resources);
    }
    public void PushFirstName(ref ChartAxisMapper.RenderResources resources, string name) {
        PushWithOperation(name, resources.FirstNameOperation);
    }
    public void PushSecondName(ref ChartAxisMapper.RenderResources resources, string name) {
        PushWithOperation(name, resources.SecondNameOperation);
    }
    /// <summary>
    /// The name and value land in one merged push, followed by the member-set binding from
    /// resources.
    /// </summary>
    public void PushNamedDouble(ref ChartAxisMapper.RenderResources resources, string name, double value) {
        Push(name);
        Push(value);
        actions.Add(resources.GetMemberSetBinding());
    }
    public void PushNamedByte(ref ChartAxisMapper.RenderResources resources, string name, byte value) {
        Push(name);
        PushByte(value);
        actions.Add(resources.GetMemberSetBinding());
    }
    public void PushTargetRef(ref ChartAxisMapper.RenderResources resources, string name) {
        PushWithOperation(name, resources.TargetOperation);
    }
    public void PushRegisterRef(ref ChartAxisMapper.RenderResources resources, string name) {
        PushWithOperation(name, resources.RegisterOperation);
    }
    /// <summary>
    /// Appends a StoreRegisterOperand action carrying the register number; no value is pushed.
    /// </summary>
    public void PushRegister(byte register) {
        StoreRegisterOperand operand = new StoreRegisterOperand();
        operand.Register = register;
        actions.Add(operand);
    }
    private void PushWithOperation(string name, Operation operation) {
        Push(name);
        actions.Add(operation);
    }
    /// <summary>
    /// An empty list writes nothing and returns 0. Otherwise it writes the record header and a zero
    /// length placeholder, then encodes each action in order. A trailing zero byte ends the list,
    /// and the placeholder is then overwritten with the body length. The return value adds 6 for
    /// the bytes written before the body.
    /// </summary>
    public override uint Evaluate(PackedBitWriter writer, ItemSequence items) {
        if (actions.Count <= 0) {
            return 0u;
        }
        writer.WriteInt16WithOperand(63u, ElementKind2.DoAction);
        uint length;
        ActionListWriter.WriterState state;
        Operation operation;
        int count;
        ActionListWriter.PendingPatch patch;
        int i, j;
        System.Collections.Generic.IList<int> keys;
        System.Collections.Generic.IList<ActionListWriter.PendingPatch> values;
        long lengthPosition = writer.GetPosition();
        writer.WriteUInt32(0u);
        // Starts at 1 to count the trailing zero byte written after the loop.
        length = 1u;
        state = default(ActionListWriter.WriterState);
        state.patches = new ParallelKeyValueList<int, ActionListWriter.PendingPatch>();
        keys = state.patches.GetKeyList();
        values = state.patches.GetValueList();
        while (state.index < actions.Count) {
            // Patches stay sorted by target action index, so the resolved ones form a prefix. Each
            // patch whose target is at or before the current action receives the byte distance
            // from its source offset to where this action starts.
            if (state.patches.Count > 0 && keys[0] <= state.index) {
                count = 1;
                for (int patchCount = state.patches.Count; count < patchCount; count++) {
                    if (keys[count] > state.index) {
                        break;
                    }
                }
                for (i = 0; i < count; i++) {
                    patch = values[i];
                    writer.WriteUInt16At(patch.patchOffset, NumericHelper.ClampToUShort(writer.GetPosition() - patch.sourceOffset));
                }
                state.patches.RemoveRange(0, count);
            }
            operation = actions[state.index];
            // Kinds below 128 are single-byte actions with no payload. Kinds of 128 and above
            // carry a two-byte length field and must be one of the three handled here, or an
            // InvalidOperationException is raised.
            if ((byte)operation.Kind() < 128) {
                writer.WriteByte((byte)operation.Kind());
                length++;
            } else {
                switch (operation.Kind()) {
                case OperatorKind.StoreRegister:
                    length += WriteStoreRegister(writer, operation, ref state);
                    break;
                case OperatorKind.DefineFunction2:
                    length += WriteDefineFunction(writer, operation, ref state);
                    break;
                case OperatorKind.Push:
                    length += WritePush(writer, operation, ref state);
                    break;
                default:
                    throw new System.InvalidOperationException(ManifestStrings.ResolveString(-42057743));
                }
            }
            state.index++;
        }
        // Patches whose targets lie past the last action resolve to the end of the list, just
        // before the trailing zero byte.
        for (j = 0; j < state.patches.Count; j++) {
            patch = values[j];
            writer.WriteUInt16At(patch.patchOffset, NumericHelper.ClampToUShort(writer.GetPosition() - patch.sourceOffset));
        }
        writer.WriteByte(0);
        writer.WriteUInt32At(lengthPosition, length);
        return 6u + length;
    }
    /// <summary>
    /// Writes the kind byte, a payload length of 1 and the register byte, four bytes in all.
    /// </summary>
    private static uint WriteStoreRegister(PackedBitWriter writer, Operation operation, ref ActionListWriter.WriterState state) {
        StoreRegisterOperand operand = (StoreRegisterOperand)(object)operation;
        writer.WriteByte((byte)operation.Kind());
        writer.WriteUInt16(1);
        writer.WriteByte(operand.Register);
        return 4u;
    }
    /// <summary>
    /// Writes the kind, a length placeholder, the name, the parameter count, the arity and the
    /// 16-bit flags. It then writes a register byte and a name for each parameter, and finally a
    /// zero body-size field. The 7 in length covers count, arity, flags and body size (2+1+2+2),
    /// and the return adds 3 for the kind byte and length field.
    /// </summary>
    private static uint WriteDefineFunction(PackedBitWriter writer, Operation operation, ref ActionListWriter.WriterState state) {
        FunctionSignature signature = (FunctionSignature)(object)operation;
        writer.WriteByte((byte)operation.Kind());
        int i;
        uint length;
        string[] parameters;
        byte[] payload;
        long position;
        long start = writer.GetPosition();
        writer.WriteUInt16(0);
        length = 7u + writer.WriteString(signature.Name ?? string.Empty);
        parameters = signature.Parameters;
        writer.WriteUInt16(parameters == null ? (ushort)0 : (ushort)parameters.Length);
        writer.WriteByte(signature.Arity);
        writer.WriteUInt16(signature.Kind2.GetRawValue());
        if (parameters != null) {
            payload = signature.Payload;
            for (i = 0; i < signature.Parameters.Length; i++) {
                // A missing or short payload array gives register 0 to the remaining parameters.
                writer.WriteByte(payload == null || i >= payload.Length ? (byte)0 : payload[i]);
                length += 1u + writer.WriteString(parameters[i] ?? string.Empty);
            }
        }
        writer.WriteUInt16(0);
        // A positive Index counts the following actions that form the body. For a function at
        // index 5 with Index 3, the patch targets action 9. The body-size field just written
        // (position minus 2) then receives the byte count from the end of that field to the start
        // of action 9.
        if (signature.Index > 0) {
            position = writer.GetPosition();
            state.AddPatch(state.index + 1 + signature.Index, position, position - 2L);
        }
        writer.WriteUInt16At(start, (ushort)length);
        return 3u + length;
    }
    /// <summary>
    /// The payload length is the sum of the sizes WriteValue reports for each value. The two-byte
    /// length is written afterwards over the placeholder, and the return adds 3 for the kind byte
    /// and length field.
    /// </summary>
    private static uint WritePush(PackedBitWriter writer, Operation operation, ref ActionListWriter.WriterState state) {
        writer.WriteByte((byte)operation.Kind());
        uint length;
        int i;
        PushAction.PushValueAction single;
        System.Collections.Generic.List<RegisterOperandBase> values;
        long start = writer.GetPosition();
        writer.WriteUInt16(0);
        length = 0u;
        single = (object)operation as PushAction.PushValueAction;
        if (single != null) {
            length += writer.WriteValue(single.Value);
        } else {
            PushAction.PushValuesAction multiple = (object)operation as PushAction.PushValuesAction;
            if (multiple == null) {
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42057771), ManifestStrings.ResolveString(-42058721));
            }
            values = multiple.Values;
            for (i = 0; i < values.Count; i++) {
                length += writer.WriteValue(values[i]);
            }
        }
        writer.WriteUInt16At(start, (ushort)length);
        return 3u + length;
    }
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    private struct PendingPatch {
        public long sourceOffset;
        public long patchOffset;
        public PendingPatch(long sourceOffset, long patchOffset) {
            this.sourceOffset = sourceOffset;
            this.patchOffset = patchOffset;
        }
    }
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    private struct WriterState {
        public int index;
        public ParallelKeyValueList<int, ActionListWriter.PendingPatch> patches;
        /// <summary>
        /// Binary search keeps the keys sorted. A negative result is complemented into the
        /// insertion point, while an equal key inserts at the found position, so several patches
        /// can share one target.
        /// </summary>
        public void AddPatch(int target, long sourceOffset, long patchOffset) {
            int position = patches.BinarySearchKey(target);
            patches.InsertPair(position < 0 ? ~position : position, target, new ActionListWriter.PendingPatch(sourceOffset, patchOffset));
        }
    }
}
/// <summary>
/// An action code tagged with a group: the public constructor uses Standard, while CreateFromCode
/// uses Coded through the private constructor.
/// </summary>
internal sealed class CodedAction : FlaggedBase {
    public CodedAction(int code) : base(ActionGroup.Standard, code) {
    }
    private CodedAction(ActionGroup group, int code) : base(group, code) {
    }
    public static CodedAction CreateFromCode(int code) {
        return new CodedAction(ActionGroup.Coded, code);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override ActionKind2 CreateNode() {
        return ActionKind2.CodedAction;
    }
}
