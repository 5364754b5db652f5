/*
 * Declares the contracts the program codes against: a drawing context with clip, path, fill,
 * stroke and text calls; a geometry algebra that builds, converts and inspects path segments;
 * page, browser, engine and settings-store accessors; character maps and comparers; and a COM
 * interface for batch reads. It also holds plain enums, small data structs and fixed-length inline
 * buffers. No member here has a body, so behaviour lives in the implementers. The shared rules are
 * the ones the signatures enforce: generic constraints, ref, in and out passing, and the interop
 * attributes.
 */
using System.Runtime.InteropServices;

internal partial interface IGraphicsContext<T0> : System.IDisposable
{
    /// <summary>
    /// T0 is used only as the second argument of the IStyledRun constraint on DrawString,
    /// MeasureString and MeasureCharacterRanges. That ties each font type to the context type that
    /// draws it.
    /// </summary>
    double LineWidth();
    double MiterLimit();
    NativeGraphicsUnit GetBrush();
    void SetBrush(NativeGraphicsUnit p0);
    double GetFlatness();
    void SetFlatness(double p0);
    RectangleD GetTransform();
    RectangleD GetClipBounds();
    bool IsAntialiased();
    bool IsAdjusting();
    InterpolationKind GetFont();
    void SetFont(InterpolationKind p0);
    LineJoinStyle GetStrokeStyle();
    void SetStrokeStyle(LineJoinStyle p0);
    DashStyle GetFillStyle();
    void SetFillStyle(DashStyle p0);
    int TextContrast
    {
        get;
        set;
    }
    CompositingNative CompositingQuality
    {
        get;
        set;
    }
    void Flush(FlushKind p0);
    /// <summary>
    /// p0 is an out parameter, so every implementation must assign it on each return path before it
    /// returns.
    /// </summary>
    void ReadPixels
    (out ResourceHandle p0, bool p1);
    /// <summary>
    /// The rectangle is passed by read-only reference. The callee can read it but cannot assign to
    /// it.
    /// </summary>
    void SetClip(in RectangleD p0);
    void Translate(double p0, double p1);
    void ResetClip();
    void IntersectClip(in RectangleD p0);
    void UnionClip(in RectangleD p0);
    /// <summary>
    /// Returns a reference instead of a value. A caller that keeps it as a ref local and writes
    /// through it changes whatever storage the implementer exposes, without calling SetPathBuffer.
    /// </summary>
    ref AffineMatrix2 GetPathBuffer();
    /// <summary>
    /// [In] affects only interop marshalling. For managed callers p0 is still a ref argument: it
    /// must be an assignable variable, and the callee may write to it.
    /// </summary>
    void SetPathBuffer([System.Runtime.InteropServices.In]
        ref AffineMatrix2 p0);
    void Restore();
    void MoveTo2(double p0, double p1);
    void LineTo2(double p0, double p1);
    void CurveTo(double p0, double p1);
    void ArcTo(double p0, double p1);
    void ScaleBy(double p0);
    void RotateBy(double p0);
    void AppendPath([System.Runtime.InteropServices.In]
        ref AffineMatrix2 p0);
    void StrokePath([System.Runtime.InteropServices.In]
        ref AffineMatrix2 p0);
    void SetMatrix([System.Runtime.InteropServices.In]
        ref ColorValue
            p0);
    void FillRect([System.Runtime.InteropServices.In] ObjectCloner p0, in RectangleD p1);
    void FillRect([System.Runtime.InteropServices.In] ObjectCloner p0, in RectangleD p1, Point2D3 p2);
    /// <summary>
    /// PointT is open, so any element type an IndexedView can expose is accepted. The FillRule2
    /// value is passed through to pick the fill rule.
    /// </summary>
    void FillPolygon<PointT>([System.Runtime.InteropServices.In] ObjectCloner p0, IndexedView<PointT> 
        p1, FillRule2 p2);
    void FillEllipse([System.Runtime.InteropServices.In] ObjectCloner p0, in RectangleD p1);
    void FillPie([System.Runtime.InteropServices.In] ObjectCloner p0, in RectangleD p1, 
        double p2, double p3);
    void FillPolygonScaled<PointT>([System.Runtime.InteropServices.In] ObjectCloner p0, IndexedView<PointT> 
        p1, FillRule2 p2, double p3);
    void FillPath([System.Runtime.InteropServices.In] ObjectCloner p0, [System.Runtime.InteropServices.In]
        ref GeometryPath p1);
    void FillRegion([System.Runtime.InteropServices.In] ObjectCloner p0, [System.Runtime.InteropServices.In]
        ref
        ResourceHandle p1);
    void DrawLine([System.Runtime.InteropServices.In]
        ref StrokeStyle p0,
        Point2D p1, Point2D p2);
    void DrawLineWithStyle([System.Runtime.InteropServices.In]
        ref StrokeStyle p0,
        Point2D p1, ref AffineMatrix p2);
    void DrawRect([System.Runtime.InteropServices.In] 
        ref StrokeStyle p0,
        in RectangleD p1);
    void DrawRect([System.Runtime.InteropServices.In] ref StrokeStyle p0, in RectangleD p1, Point2D3 p2);
    void DrawEllipse([System.Runtime.InteropServices.In] 
        ref StrokeStyle p0,
        in RectangleD p1);
    void DrawArc([System.Runtime.InteropServices.In] ref StrokeStyle p0, in RectangleD p1,
        double p2, double p3);
    void DrawPie([System.Runtime.InteropServices.In] ref StrokeStyle p0, in RectangleD p1,
        double p2, double p3);
    void DrawCurve
    <PointT>([System.Runtime.InteropServices.In] ref StrokeStyle p0, IndexedView<PointT> p1, int p2, int p3, double p4);
    void DrawSpline
    <PointT>([System.Runtime.InteropServices.In] ref StrokeStyle p0, IndexedView<PointT> p1, 
        double p2);
    void DrawPolyline<PointT>([System.Runtime.InteropServices.In] ref StrokeStyle p0, IndexedView<PointT> p1);
    void DrawPolygon
    <PointT>([System.Runtime.InteropServices.In] 
        ref StrokeStyle p0, IndexedView<PointT> p1);
    void DrawClosedCurve<PointT>([System.Runtime.InteropServices.In]
        ref StrokeStyle p0,
        IndexedView<PointT> p1);
    void DrawRectangles
        <RectT>([System.Runtime.InteropServices.In] ref StrokeStyle p0, IndexedListView<RectT> p1);
    void DrawPath([System.Runtime.InteropServices.In]
        ref StrokeStyle p0, [System.Runtime.InteropServices.In]
        ref
        GeometryPath p1);
    /// <summary>
    /// p3 is Nullable, so callers may pass null. Implementers must test HasValue before reading
    /// Value, which throws InvalidOperationException when empty.
    /// </summary>
    void DrawString<FontT>(string p0, [System.Runtime.InteropServices.In] ref FontT p1, 
        [System.Runtime.InteropServices.In] 
        ObjectCloner p2, [System.Runtime.InteropServices.In]
        System.Nullable<StrokeStyle> p3,
        in RectangleD p4, [System.Runtime.InteropServices.In] 
        ref RenderState
            p5)
        where FontT : IStyledRun<FontT, T0>;
    Point2D3 MeasureString
        <FontT>(string p0, [System.Runtime.InteropServices.In] 
        ref FontT p1,
        [System.Runtime.InteropServices.In] 
        ref
        RenderState p2) where FontT : IStyledRun<FontT, T0>;
    /// <summary>
    /// Returns a list of lists, so each entry of the outer list can carry several rectangles.
    /// Callers must be ready for inner lists of any length, including empty ones.
    /// </summary>
    System.Collections.Generic.List<System.Collections.Generic.List<RectangleD>> 
    MeasureCharacterRanges
        <FontT>(string p0, [System.Runtime.InteropServices.In] 
        ref FontT p1,
        in RectangleD p2, [System.Runtime.InteropServices.In] 
        ref RenderState
        p3) where FontT : IStyledRun<FontT, T0>;
    /// <summary>
    /// The image comes as a Func rather than a value. Nothing is produced unless the implementer
    /// invokes p1, so it decides whether and when to pay for it.
    /// </summary>
    void RunWithBuffer([System.Runtime.InteropServices.In] LookupKey p0, [System.Runtime.InteropServices.In]
        System.Func<ManagedImage>
            p1, [System.Runtime.InteropServices.In]
        ref AffineMatrix2 p2);
    string ResolveName([System.Runtime.InteropServices.In] LookupKey p0,
        [System.Runtime.InteropServices.In]
        System.Func<ManagedImage> p1);
    string ResolveName([System.Runtime.InteropServices.In] ObjectCloner p0);
}

/// <summary>
/// A COM interface bound to a native object by the Guid. With InterfaceIsIUnknown, the vtable
/// starts with the three IUnknown slots, so declared members must stay in native vtable order after
/// them.
/// </summary>
[System.Runtime.InteropServices.ComImport]
[Guid("00000127-0000-0000-C000-000000000046")]
[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType
    .InterfaceIsIUnknown)]
internal interface IComBatchProcessor : IComBase
{
    /// <summary>
    /// The marshaller reads the length of the p2 array from p0, as SizeParamIndex = 0 points at it,
    /// with SizeConst also set. p3 is filled by the native side as an out struct.
    /// </summary>
    void ReadBatch(uint p0, int p1,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType
            .LPArray,
            SizeParamIndex = 0, SizeConst = 1)]
        ComDataBlock[] p2, out IntPoint p3);
}

/// <summary>
/// Adds a single Commit step on top of whatever IValidatable requires, so an implementer carries
/// both contracts.
/// </summary>
internal interface IStateCommittable : IValidatable
{
    void Commit();
}

/// <summary>
/// T0, T1 and T2 must be reference types and T3 a value type, so StartPoint and GetCurrentPoint
/// return copies that cannot be null.
/// </summary>
internal interface IPathFigure<T0, T1, T2, T3> where T0 : class where T1 : class where T2 : class where T3
    : struct
{
    Triple<T0, T1> Style
    {
        get;
    }
    T3 StartPoint
    {
        get;
    }
    T3 GetCurrentPoint();
    /// <summary>
    /// The index is a ushort, so only positions 0 to 65535 can be addressed, and negative indexes
    /// cannot be expressed.
    /// </summary>
    PointD GetSegmentAt(ushort p0);
    PointD GetEndPointAt(ushort p0);
    System.Collections.Generic.List<T2> Edges
    {
        get;
    }
}

internal interface ITextSession : System.IDisposable
{
    string GetSourceName();
    string GetTargetName();
    bool IsOpen();
}

internal interface IGraphicsState : System.IDisposable
{
    LayoutTemplate GetTextMatrix();
    PageSelector GetColorSpace();
    double GetLeftMargin();
    double GetTopMargin();
    double GetRightMargin();
    double GetBottomMargin();
    double GetHorizontalScale();
    double GetVerticalScale();
    double GetLineSpacing();
    RectangleD GetCurrentTransform();
    ColorValue GetBackgroundColor();

    void SetBackgroundColor
        (ColorValue p0);

    int GetColorIndex(PageSelector p0);
    void SetColorIndex(PageSelector p0, int p1);
    void SetColorValue(PageSelector p0, int p1);
}

/// <summary>
/// Merges the IValueHolder and IReleasable contracts with a typed GetValue, so an implementer must
/// also supply Release2.
/// </summary>
internal interface IValueSource2<T0> :
        IValueHolder
        , IReleasable
{
    /// <summary>
    /// SpecialName only sets a metadata flag on GetValue marking its name as special to tools; the
    /// call itself is an ordinary method call.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    T0 GetValue();
}

/// <summary>
/// Every member maps one double to a bool or a double. The tolerance or precision used is left to
/// the implementer.
/// </summary>
internal interface IRealNumberOps
{
    bool IsNearZero(double p0);
    bool IsNearOne(double p0);
    double RoundToPrecision(double p0);
    double NormalizeAngle(double p0);
}

/// <summary>
/// The constraints force T10 to be a list of T1, T11 a list of T2 and T12 a list of PointD. The
/// methods then move between a whole value (T0), its items (T1), segments (T2) and seven concrete
/// segment kinds (T3 to T9).
/// </summary>
internal interface IGeometryAlgebra<T0, T1, T2, T3, T4, T5, T6,
    T7, T8, T9, T10, T11, T12> where T10 : System.Collections.Generic.IList<T1>
        where T11 : System.Collections.Generic.IList<T2> where T12
        : System.Collections.Generic.IList<PointD>
{
    T0 CreateEmpty();
    T0 CreateFromKind(Bounds3 p0);
    /// <summary>
    /// IsEmpty2222, Clone2222222222, Invert2222, SetItem22 and AppendTo22 are overloaded only by
    /// type parameter. If an implementation supplies the same type for two of those parameters,
    /// calls become ambiguous and fail to compile.
    /// </summary>
    bool IsEmpty2222(T0 p0);
    ColorBuffer GetStyle(T0 p0);
    void SetStyle(T0 p0, ColorBuffer p1);
    Bounds3 GetKind(T0 p0);
    double GetWeight(T0 p0);
    T0 Clone2222222222(T0 p0);
    T0 Invert2222(T0 p0);
    void SetItem22
    (T10 p0, int p1, T1 p2);
    string AppendTo22(T0 p0, System.Text.StringBuilder p1, string p2);
    bool IsValid(T0 p0);
    T10 GetFirstList(T0 p0);
    T10 GetSecondList(T0 p0);
    bool IsEmpty2222(T10 p0);
    T0 Combine(T0 p0, T0 p1);
    T1 CreateItem();
    bool IsEmpty2222(T1 p0);
    PointD GetPoint(T1 p0);
    void SetPoint(T1 p0, PointD p1);
    bool IsFlagged(T1 p0);
    void SetFlagged(T1 p0, bool p1);
    bool IsSelected(T1 p0);
    void SetSelected(T1 p0, bool p1);
    T1 Clone2222222222(T1 p0);
    T1 Invert2222(T1 p0);
    void SetItem22
    (T11 p0, int p1, T2 p2);
    string AppendTo22(T1 p0, System.Text.StringBuilder p1, string p2);
    bool IsVisibleFlag(T1 p0);
    T11 GetRow(T10 p0, T1 p1);
    T11 GetColumn(T10 p0, T1 p1);
    bool IsEmpty2222(T11 p0);
    /// <summary>
    /// Each AsSegment overload widens one concrete kind, T3 through T9, into the general segment
    /// type T2. The TryGetSegment methods narrow back: they return false when p0 is not that kind
    /// and then the out value must not be relied on.
    /// </summary>
    T2 AsSegment(T3 p0);
    T2 AsSegment(T4 p0);
    T2 AsSegment(T5 p0);
    T2 AsSegment(T6 p0);
    T2 AsSegment(T7 p0);
    T2 AsSegment(T8 p0);
    T2 AsSegment(T9 p0);
    bool TryGetSegment4
    (T2 p0, out T3 p1);
    bool TryGetSegment5
    (T2 p0, out T4 p1);
    bool TryGetSegment2
    (T2 p0, out T5 p1);
    bool TryGetSegment6
    (T2 p0, out T6 p1);
    bool TryGetSegment7
    (T2 p0, out T7 p1);
    bool TryGetSegment
    (T2 p0, out T8 p1);
    bool TryGetSegment3(T2 p0, out T9 p1);
    /// <summary>
    /// Each factory returns a different concrete kind: CreateLine gives T3, CreateEmptyCurve T4,
    /// CreateCubic T5, CreateClose T6, CreateQuad T7, CreateBreak T8 and CreateText T9. AsSegment
    /// turns any of them into a T2.
    /// </summary>
    T3 CreateLine(PointD p0, bool p1);
    T4 CreateEmptyCurve();
    T5 CreateCubic(PointD p0, PointD p1, PointD p2, bool p3);
    T6 CreateClose();
    T7 CreateQuad(PointD p0, PointD p1, bool p2);
    T8 CreateBreak();
    T9 CreateText(PointD p0, DoublePoint p1, double p2, bool p3, Orientation p4, bool p5);
    T2 Clone2222222222(T2 p0);
    T3 Clone2222222222(T3 p0);
    T4 Clone2222222222(T4 p0);
    T5 Clone2222222222(T5 p0);
    T6 Clone2222222222(T6 p0);
    T7 Clone2222222222(T7 p0);
    T8 Clone2222222222(T8 p0);
    T9 Clone2222222222(T9 p0);
    T4 Invert2222(T4 p0);
    T6 Invert2222(T6 p0);
    T8 Invert2222(T8 p0);
    void SetItem22
    (T12 p0, int p1, PointD p2);
    bool IsClosed(T2 p0);
    void SetClosed(T2 p0, bool p1);
    string AppendTo22(T2 p0, System.Text.StringBuilder p1, string p2);
    PointD GetEndPoint22(T3 p0);
    void SetEndPoint22(T3 p0, PointD p1);
    /// <summary>
    /// Join22 and Split22 are overloaded for T4, T6 and T8. Each pairs a segment list with one kind
    /// and yields a PointD list that IsEmpty2222(T12) can test.
    /// </summary>
    T12 Join22(T11 p0, T4 p1);
    T12 Split22(T11 p0, T4 p1);
    PointD GetControlA22(T5 p0);
    void SetControlA22(T5 p0, PointD p1);
    PointD GetControlB22(T5 p0);
    void SetControlB22(T5 p0, PointD p1);
    PointD GetControlC(T5 p0);
    void SetControlC(T5 p0, PointD p1);
    T12 Join22(T11 p0, T6 p1);
    T12 Split22(T11 p0, T6 p1);
    PointD GetControlA22(T7 p0);
    void SetControlA22(T7 p0, PointD p1);
    PointD GetControlB22(T7 p0);
    void SetControlB22(T7 p0, PointD p1);
    T12 Join22(T11 p0, T8 p1);
    T12 Split22(T11 p0, T8 p1);
    bool IsEmpty2222(T12 p0);
    PointD GetEndPoint22(T9 p0);
    void SetEndPoint22(T9 p0, PointD p1);
    DoublePoint GetFontRef(T9 p0);
    void SetFontRef(T9 p0, DoublePoint p1);
    double GetSize(T9 p0);
    void SetSize(T9 p0, double p1);
    bool IsVisible(T9 p0);
    void SetVisible(T9 p0, bool p1);
    Orientation GetStyleRef(T9 p0);
    void SetStyleRef(T9 p0, Orientation p1);
}

internal interface IFileSession : System.IDisposable
{
    /// <summary>
    /// The three stream getters hand out reader and writer objects. Whether they share one position
    /// with GetPosition, Rewind and Truncate is decided by the implementer.
    /// </summary>
    System.IO.StreamWriter OpenWriter();
    System.IO.StreamReader OpenReader();
    System.IO.StreamReader OpenTextReader();
    int GetPosition();
    bool CanSeek();
    /// <summary>
    /// nint is pointer-sized, so the handle value is 32 or 64 bits depending on the process.
    /// </summary>
    nint GetHandleValue();
    int GetBufferSize();
    void FlushBuffer();
    void Rewind();
    void Truncate();
}

internal interface ILayoutMetrics
{
    AffineMatrix3 GetBounds();
    bool IsClipped();
    bool IsRotated();
    double GetLeft();
    double GetTop();
    double GetRight();
    double GetBottom();
    double GetWidth();
    double GetHeight();
    double GetMarginLeft();
    double GetMarginTop();
    double GetMarginRight();
}

/// <summary>
/// Extends IComparer, so implementers must also supply Compare besides CompareValues. Difference
/// returns an int, so gaps outside the int range cannot be expressed.
/// </summary>
internal interface IOrderedComparer<T0> : System.Collections.Generic.IComparer<T0>
{
    int Difference(T0 p0, T0 p1);
    int CompareValues(T0 p0, T0 p1);
    T0 Offset(T0 p0, int p1);
}

/// <summary>
/// A sender-plus-args delegate in the usual .NET event shape. Handlers receive the object raising
/// it as p0 and the details in p1.
/// </summary>
[System.ComponentModel.Description(
    "Represents the method that handles the event of performing an Operation on an IndirectObject.")]
[System.ComponentModel.Category("Settings")]
internal delegate void IndirectObjectOperationHandler(object p0, ProcessedObjectEventArgs p1);

internal interface IGlyphLookup
{
    INumericProperty GetGlyph(ushort p0);
}

internal interface IPageSettings : IDocumentHolder
{
    double GetScaleX();
    double GetScaleY();
    double GetRotation();
    int GetPageIndex();
    bool IsLandscape();
}

/// <summary>
/// IDocumentHolder is listed directly and again through IPageSettings. That is legal, and an
/// implementer still writes one GetDocument.
/// </summary>
internal interface IPageSource : IAngleProvider, IPageSettings, IDocumentHolder
{
    BlendMode4 GetContentStream();
    Color32 GetResources();
    double GetCropWidth();
    Color32 GetAnnotations();
    double GetCropHeight();
}

/// <summary>
/// Unknown is first, so it has value 0 and is the default(OperationSource) of any unset field.
/// Reordering members changes every stored numeric value.
/// </summary>
[System.ComponentModel.Description("The source type of operations.")]
[System.ComponentModel.Category("Settings")]
internal enum OperationSource
{
    [System.ComponentModel.Description("No information was set.")]
    [System.ComponentModel.Category("Settings")]
    Unknown,
    [System.ComponentModel.Description("A document.")]
    [System.ComponentModel.Category("Settings")]
    Document,
    [System.ComponentModel.Description("A document page.")]
    [System.ComponentModel.Category("Settings")]
    Page,
    [System.ComponentModel.Description("A page content.")]
    [System.ComponentModel.Category("Settings")]
    PageContent,
    [System.ComponentModel.Description("A standard image (single-frame).")]
    [System.ComponentModel.Category("Settings")]
    Image,
    [System.ComponentModel.Description("An image used as a mask.")]
    [System.ComponentModel.Category("Settings")]
    ImageMask,
    [System.ComponentModel.Description("A multi-frame image.")]
    [System.ComponentModel.Category("Settings")]
    MultiFrameImage,
    [System.ComponentModel.Description("A frame in a multi-frame image.")]
    [System.ComponentModel.Category("Settings")]
    ImageFrame,
    [System.ComponentModel.Description("A stream in a PDF document.")]
    [System.ComponentModel.Category("Settings")]
    Stream,
    [System.ComponentModel.Description("A path element in a PDF stream.")]
    [System.ComponentModel.Category("Settings")]
    Path,
    [System.ComponentModel.Description("A text element in a PDF stream.")]
    [System.ComponentModel.Category("Settings")]
    Text,
    [System.ComponentModel.Description("A form XObject in a PDF stream.")]
    [System.ComponentModel.Category("Settings")]
    FormXObject,
    [System.ComponentModel.Description("A shading operator in a PDF stream.")]
    [System.ComponentModel.Category("Settings")]
    Shading,
    [System.ComponentModel.Description("A font in a PDF.")]
    [System.ComponentModel.Category("Settings")]
    Font,
}

/// <summary>
/// InlineArray(9) repeats the single private field nine times inside the struct, giving a
/// fixed-length buffer with no heap array. Elements are reached by indexing or as a Span, and
/// indexes must be 0 to 8.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[System.Runtime.CompilerServices.InlineArray(9)]
internal struct InlineBuffer9<T0>
{
    private T0 element;
}

internal interface ILabel
{
    string GetLabel();
}

internal interface IScopedSession : System.IDisposable
{
    PageResources OpenSession(string p0, ExportOptions2 p1);
}

internal interface IOptionsProvider
{
    OperationQueue GetOptions();
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[System.Runtime.CompilerServices.InlineArray(7)]
internal struct InlineBuffer7<T0>
{
    private T0 element;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[System.Runtime.CompilerServices.InlineArray(33)]
internal struct InlineBuffer33<T0>
{
    private T0 element;
}

/// <summary>
/// Points is value 0 and the default, and Feet is value 15. The descriptions fix the ratios, for
/// example Twips: 72 points per inch times 20 gives 1440 twips per inch, and Picas: 12 of 72 points
/// gives one sixth of an inch.
/// </summary>
[System.ComponentModel.Description("UnitType Enumeration.")]
[System.ComponentModel.Category("Settings")]
internal enum UnitType
{
    [System.ComponentModel.Description("PostScript Points - 1/72 of an Inch.")]
    [System.ComponentModel.Category("Settings")]
    Points,
    [System.ComponentModel.Description("Twentieths of a Point - 1/20 of a PostScript Point.")]
    [System.ComponentModel.Category("Settings")]
    Twips,
    [System.ComponentModel.Description("Didot Points - 1/72 of a French Royal Inch.")]
    [System.ComponentModel.Category("Settings")]
    Didots,
    [System.ComponentModel.Description("ATA Points - 1/72.272 of an Inch.")]
    [System.ComponentModel.Category("Settings")]
    ATAPoints,
    [System.ComponentModel.Description("TeX Points - 1/72.27 of an Inch.")]
    [System.ComponentModel.Category("Settings")]
    TeXPoints,
    [System.ComponentModel.Description("L'Imprimerie Nationale Points - 0.4 mm.")]
    [System.ComponentModel.Category("Settings")]
    INPoints,
    [System.ComponentModel.Description("Picas - 12 PostScript Points.")]
    [System.ComponentModel.Category("Settings")]
    Picas,
    [System.ComponentModel.Description("Ciceros - 12 Didot Points.")]
    [System.ComponentModel.Category("Settings")]
    Ciceros,
    [System.ComponentModel.Description("ATA Ciceros - 12 ATA Points.")]
    [System.ComponentModel.Category("Settings")]
    ATACiceros,
    [System.ComponentModel.Description("TeX Ciceros - 12 TeX Points.")]
    [System.ComponentModel.Category("Settings")]
    TeXCiceros,
    [System.ComponentModel.Description("Microns - millionths of a metre.")]
    [System.ComponentModel.Category("Settings")]
    Microns,
    [System.ComponentModel.Description("Milimeters - thousandths of a metre.")]
    [System.ComponentModel.Category("Settings")]
    Mm,
    [System.ComponentModel.Description("Centimeters - hundredths of a metre.")]
    [System.ComponentModel.Category("Settings")]
    Cm,
    [System.ComponentModel.Description("Meters.")]
    [System.ComponentModel.Category("Settings")]
    M,
    [System.ComponentModel.Description("Inches.")]
    [System.ComponentModel.Category("Settings")]
    Inches,
    [System.ComponentModel.Description("Feet.")]
    [System.ComponentModel.Category("Settings")]
    Feet,
}

internal delegate void ReportEventHandler(object p0, RetryCancelEventArgs p1);

internal interface IMethodCallLogger
{
    /// <summary>
    /// The arguments arrive as object[], so value-type arguments are boxed, and the array order
    /// follows the parameter order of p0.
    /// </summary>
    void LogCall(System.Reflection.MethodBase p0,
        object[] p1);
}

internal interface IEngineSettings
{
    /// <summary>
    /// Returns IDisposable, so a caller can wrap work in a using block and the scope ends when
    /// Dispose runs.
    /// </summary>
    System.IDisposable CreateScope();
    BookmarkMode GetLoader();
    ContentItemSet GetHandler();
    string GetConnectionString();
    int GetRetryCount();
    bool IsEnabled();
    bool IsTracing();
    long GetTimeoutTicks();
    bool HasFeature();

    System.Collections.Generic.Dictionary<string, string> GetProperties
        ();

    bool IsInitialized();
}

internal interface IStoreConverter<T0, T1>
{
    T0 FromStored(T1 p0);
    T1 ToStored(T0 p0);
}

internal interface ISettingsStore
{
    /// <summary>
    /// The accessors are declared as plain get_ and set_ methods, not properties, so C# callers
    /// invoke them as method calls.
    /// </summary>
    System.Collections.Generic.Dictionary<string, string> get_Values
        ();

    void set_Values
        (System.Collections.Generic.Dictionary<string, string> p0);

    bool get_Loaded();
    void set_Loaded(bool p0);
    IScopedSession OpenSession(string p0, string p1, int p2);
    int get_Handle();
    bool IsValid();
    void ReleaseHandle();
    object GetState();
    void Reset();
    void CommitChanges();
    void Shutdown();
    bool IsCommitted();
}

internal interface IDocumentHolder
{
    ElementKind3 GetDocument();
}

[System.ComponentModel.Category("Component")]
internal interface IBrowserOptions
{
    /// <summary>
    /// ViewportWidth is in pixels, while PageTimeoutMs and RepaintTimeoutMs are in milliseconds, as
    /// their descriptions state.
    /// </summary>
    [System.ComponentModel.Description("The width of the virtual browser in pixels.")]
    [System.ComponentModel.Category("Settings")]
    int ViewportWidth
    {
        get;
        set;
    }
    [System.ComponentModel.Description("Whether hyperlinks should be live.")]
    [System.ComponentModel.Category("Settings")]
    bool EnableHyperlinks
    {
        get;
        set;
    }
    [System.ComponentModel.Description("The CSS media to use.")]
    [System.ComponentModel.Category("Settings")]
    CssMediaType MediaType
    {
        get;
        set;
    }
    [System.ComponentModel.Description("Whether to enable JavaScript and VBScript.")]
    [System.ComponentModel.Category("Settings")]
    bool EnableScripts
    {
        get;
        set;
    }
    [System.ComponentModel.Description("Whether to hide background graphics on a page.")]
    [System.ComponentModel.Category("Settings")]
    bool HideBackgroundGraphics
    {
        get;
        set;
    }
    [System.ComponentModel.Description(
        "The maximum amount of time allowed for obtaining a page (ms).")]
    [System.ComponentModel.Category("Settings")]
    int PageTimeoutMs
    {
        get;
        set;
    }
    [System.ComponentModel.Description(
        "The number of times a page should be retried if unavailable or invalid.")]
    [System.ComponentModel.Category("Settings")]
    int PageRetryCount
    {
        get;
        set;
    }
    [System.ComponentModel.Description(
        "The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
    [System.ComponentModel.Category("Settings")]
    int RepaintTimeoutMs
    {
        get;
        set;
    }
    [System.ComponentModel.Description(
        "A script to be run after the page is loaded.")]
    [System.ComponentModel.Category("Settings")]
    string PostLoadScript
    {
        get;
        set;
    }
    [System.ComponentModel.Category("Operation")]
    void Reset();
    [System.ComponentModel.Category("Operation")]
    int GetPageLength(int p0);
    [System.ComponentModel.Description("The options for new worker processes.")]
    [System.ComponentModel.Category("Settings")]
    EngineSettingsAccessor WorkerOptions
    {
        get;
    }
    [System.ComponentModel.Category("Operation")]
    int ResolveStatus(ExecutionKind p0);
    /// <summary>
    /// The property has the same name as its type. C# allows this, and inside an implementer the
    /// name refers to the property unless the context needs the type.
    /// </summary>
    [System.ComponentModel.Description("The FireShield settings that dynamically determine " +
        "the file access that should be allowed for HTML conversion.")]
    [System.ComponentModel.Category("Settings")]
    FileAccessSettings FileAccessSettings
    {
        get;
    }
}

/// <summary>
/// The eight members carry the entry names of a PDF resource dictionary, so ToString() on a member
/// gives that key text. ExtGState is 0 and the default.
/// </summary>
internal enum PdfResourceKind
{
    ExtGState,
    ColorSpace,
    Pattern,
    Shading,
    XObject,
    Font,
    ProcSet,
    Properties,
}

internal interface ICharacterMap<T0>
{
    /// <summary>
    /// MapChar goes from a char to T0, and TryGetChar reverses it, returning false when p0 has no
    /// char. IsKnown reports whether a T0 is mapped at all.
    /// </summary>
    T0 MapChar(char p0);
    bool IsKnown(T0 p0);
    bool TryGetChar
    (T0 p0, out char p1);
}

/// <summary>
/// Both type arguments must be value types. The ushort Convert overload takes an index limited to 0
/// to 65535.
/// </summary>
internal interface IBezierControl<T0, T1> :
        IValueConverter<T0, T1>, IEndpointProvider<T0>
        where T0 : struct where T1 : struct
{
    T0 ControlPoint
    {
        get;
        set;
    }
    PointD Convert(ushort p0);
}

internal interface IReleasable
{
    void Release2();
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[System.Runtime.CompilerServices.InlineArray(5)]
internal struct InlineBuffer5<T0>
{
    private T0 element;
}

/// <summary>
/// The sixteen members carry the PDF blend mode names. The first twelve are the separable modes
/// that work per colour channel, and Hue, Saturation, Color and Luminosity are the non-separable
/// ones. Normal is 0 and the default.
/// </summary>
internal enum BlendMode2
{
    Normal,
    Multiply,
    Screen,
    Overlay,
    Darken,
    Lighten,
    ColorDodge,
    ColorBurn,
    HardLight,
    SoftLight,
    Difference,
    Exclusion,
    Hue,
    Saturation,
    Color,
    Luminosity,
}

internal interface IStringLookup
{
    /// <summary>
    /// Follows the Try pattern: it returns false when p0 has no entry, and p1 must then not be
    /// used.
    /// </summary>
    bool TryGetValue
        (string p0, out string p1);

    bool MatchesValue(string p0, string p1);
    bool MatchesIndex(string p0, int p1);
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal partial struct PositionedValue
{
    /// <summary>
    /// Auto layout lets the runtime reorder Position and Color. The struct therefore cannot be
    /// marshaled to native code or laid over raw bytes.
    /// </summary>
    public double Position;
    public Color32 Color;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct ObjectReference2
{
    public TokenKind Owner;
    /// <summary>
    /// Offset is a long but Length is an int, so a referenced span can start beyond the 2 GB mark
    /// yet be at most int.MaxValue long.
    /// </summary>
    public long Offset;
    public int Length;
    public DictAtom Flags;
}

internal interface ICharacterRangeMap<T0> : ICharacterMap<T0>
{
    /// <summary>
    /// Adds index and range lookups to ICharacterMap. IndexOf is the inverse of MapIndex for values
    /// this map produced.
    /// </summary>
    T0 MapIndex(int p0);
    T0 MapRange(char p0, char p1);
    int IndexOf(T0 p0);
}
