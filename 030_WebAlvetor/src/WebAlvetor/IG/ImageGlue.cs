/*
 * Declares shared types with no method bodies: enums for encryption methods, resource kinds, fill
 * kinds, text layout flags, destination kinds, reader modules and byte-coded operators; interfaces
 * for drawing, measuring, writing documents, conversion settings and caching; two COM dispatch
 * interfaces; and small data structs and callback delegates. CryptMethodType is the only type
 * inside the WebAlvetor.IG namespace; every type after that namespace's closing brace is in the
 * global namespace and is named with no prefix. Many structs use LayoutKind.Auto, so they live
 * only in managed code and cannot be marshaled to native calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace WebAlvetor.IG
{
    /// <summary>
    /// CryptMethodType Enumeration.
    /// </summary>
    [Category("Settings")]
    [Description("EncryptionMethodType Enumeration.")]
    internal enum CryptMethodType
    {
        /// <summary>
        /// (Not supported.)
        /// </summary>
        [Category("Settings")]
        [Description("(Not supported.)")]
        None = 0,

        /// <summary>
        /// No encryption.
        /// </summary>
        [Category("Settings")]
        [Description("No encryption.")]
        Identity = 1,

        /// <summary>
        /// Uses the RC4 algorithm.
        /// </summary>
        [Category("Settings")]
        [Description("Uses the RC4 algorithm.")]
        Rc4 = 2,

        /// <summary>
        /// Uses the 128-bit AES algorithm.
        /// </summary>
        [Category("Settings")]
        [Description("Uses the 128-bit AES algorithm.")]
        Aes128 = 3,

        /// <summary>
        /// Uses the 256-bit AES algorithm.
        /// </summary>
        [Category("Settings")]
        [Description("Uses the 256-bit AES algorithm.")]
        Aes256 = 4,
    };
}

/// <summary>
/// The source type of operations.
/// </summary>
[Category("Settings")]
[Description("The source type of operations.")]
internal enum ResourceKind
{
    /// <summary>
    /// No information was set.
    /// </summary>
    [Category("Settings")]
    [Description("No information was set.")]
    Unknown = 0,

    /// <summary>
    /// A document.
    /// </summary>
    [Category("Settings")]
    [Description("A document.")]
    Document = 1,

    /// <summary>
    /// A document page.
    /// </summary>
    [Category("Settings")]
    [Description("A document page.")]
    Page = 2,

    /// <summary>
    /// A page content.
    /// </summary>
    [Category("Settings")]
    [Description("A page content.")]
    PageContent = 3,

    /// <summary>
    /// A standard image (single-frame).
    /// </summary>
    [Category("Settings")]
    [Description("A standard image (single-frame).")]
    Image = 4,

    /// <summary>
    /// An image used as a mask.
    /// </summary>
    [Category("Settings")]
    [Description("An image used as a mask.")]
    ImageMask = 5,

    /// <summary>
    /// A multi-frame image.
    /// </summary>
    [Category("Settings")]
    [Description("A multi-frame image.")]
    MultiFrameImage = 6,

    /// <summary>
    /// A frame in a multi-frame image.
    /// </summary>
    [Category("Settings")]
    [Description("A frame in a multi-frame image.")]
    ImageFrame = 7,

    /// <summary>
    /// A stream in a PDF document.
    /// </summary>
    [Category("Settings")]
    [Description("A stream in a PDF document.")]
    Stream = 8,

    /// <summary>
    /// A path element in a PDF stream.
    /// </summary>
    [Category("Settings")]
    [Description("A path element in a PDF stream.")]
    Path = 9,

    /// <summary>
    /// A text element in a PDF stream.
    /// </summary>
    [Category("Settings")]
    [Description("A text element in a PDF stream.")]
    Text = 10,

    /// <summary>
    /// A form XObject in a PDF stream.
    /// </summary>
    [Category("Settings")]
    [Description("A form XObject in a PDF stream.")]
    FormXObject = 11,

    /// <summary>
    /// A shading operator in a PDF stream.
    /// </summary>
    [Category("Settings")]
    [Description("A shading operator in a PDF stream.")]
    Shading = 12,

    /// <summary>
    /// A font in a PDF.
    /// </summary>
    [Category("Settings")]
    [Description("A font in a PDF.")]
    Font = 13,
};

/// <summary>
/// The BStr attribute makes the marshaler pass the string as a COM BSTR when this delegate crosses
/// to native code. If an instance is handed to native code as a function pointer, it must stay
/// referenced for as long as native code may call it, or the garbage collector can reclaim it.
/// </summary>
internal delegate void StringCallback([MarshalAs(UnmanagedType.BStr)] string p0);

/// <summary>
/// Implementers also supply every member of IMetricsProvider and IContentSource, since this
/// interface inherits both.
/// </summary>
internal interface IMeasurable : IMetricsProvider, IContentSource
{
    double GetExtent();

    double GetSpacing();
};

internal interface IPaintSource
{
    /// <summary>
    /// Returns one of the FillKind byte codes; Default (0xFF) is the only value outside the solid,
    /// gradient and bitmap groups.
    /// </summary>
    FillKind GetFillKind();

    /// <summary>
    /// The index is a ushort, so a caller can address at most 65,536 sources, numbered 0 to 65,535.
    /// </summary>
    IIndexedSource GetSource(ushort p0);
};

/// <summary>
/// LayoutKind.Auto lets the runtime reorder these fields for size. The marshaler rejects
/// auto-layout structs, so this type can't be passed by value to a P/Invoke or COM call.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct AnchorPoint
{
    public double Position;
    public ArgbColor Target;
};

/// <summary>
/// Follows the event pattern of a sender object plus an event-argument object.
/// </summary>
internal delegate void FlashCommandHandler(object p0, FlashCommandEventArgs p1);

/// <summary>
/// All three members take the same asu argument. The interface leaves repeated Select calls, or a
/// Deselect on an item that isn't selected, to each implementation.
/// </summary>
internal interface IItemSelector
{
    bool IsSelected(asu p0);

    void Select(asu p0);

    void Deselect(asu p0);
};

/// <summary>
/// T0 is constrained to a value type, so the EndPoint getter returns a copy. Changing a field of
/// that copy leaves the source unchanged until the whole value is assigned back through the setter.
/// </summary>
internal interface IEndPointSource<T0> where T0 : struct
{
    T0 EndPoint
    {
        get;
        set;
    }

    /// <summary>
    /// Points are indexed by ushort, the same index width that IPaintSource uses.
    /// </summary>
    OffsetPoint GetPoint(ushort p0);

    bool HasNext();
};

internal interface IGraphicsState
{
    er GetFillPaint();

    cre GetStrokePaint();

    /// <summary>
    /// Yields exactly twenty doubles, p0 through p19. The language requires an implementation to
    /// assign every out parameter before it returns. Callers must pass twenty variables, or use out
    /// _ discards for values they don't need.
    /// </summary>
    void GetTransformValues(out double p0, out double p1, out double p2, out double p3, out double p4, out double p5, out double p6, out double p7, out double p8, out double p9, out double p10, out double p11, out double p12, out double p13, out double p14, out double p15, out double p16, out double p17, out double p18, out double p19);

    /// <summary>
    /// Takes and returns ArgbColor by value, so the argument is never changed in place.
    /// </summary>
    ArgbColor ApplyTransform(ArgbColor p0);

    bool IsVisible();

    bool IsClipped();

    bool IsStroked();

    bool IsFilled();

    double GetOpacity();
};

/// <summary>
/// A dispatch-only source interface: calls arrive through IDispatch::Invoke keyed by the DispId
/// values. Method names and their order here have no effect, but each DispId must match the one the
/// sender uses. FHidden hides the interface from type library browsers.
/// </summary>
[ComImport]
[Guid("D27CDB6D-AE6D-11CF-96B8-444553540000")]
[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
internal interface IFlashEvents
{
    /// <summary>
    /// -609 is the standard OLE dispatch id for ready-state change notifications raised by ActiveX
    /// controls.
    /// </summary>
    [DispId(-609)]
    void OnReadyStateChange(int p0);

    [DispId(1958)]
    void OnProgress(int p0);

    /// <summary>
    /// Both arguments arrive as BSTRs, which the marshaler converts to managed strings.
    /// </summary>
    [DispId(150)]
    void FSCommand([MarshalAs(UnmanagedType.BStr)] string p0, [MarshalAs(UnmanagedType.BStr)] string p1);

    [DispId(197)]
    void FlashCall([MarshalAs(UnmanagedType.BStr)] string p0);
};

/// <summary>
/// default(RenderState) has IsSet false and every other field zeroed or null. IsSet therefore tells
/// a filled-in value apart from one that was never assigned.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct RenderState
{
    public bool IsSet;
    public byte Flags;
    public uint ColorValue;
    public ats Clip;
    public cty Tint;
    public ushort Mode;
};

/// <summary>
/// Options object for downloading content from a URL.
/// </summary>
[Category("Component")]
internal interface IConvertOptions
{
    [Category("Settings")]
    [Description("The minimum width to be used for auto-sized pages.")]
    int MinPageWidth
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The width of the virtual browser in pixels.")]
    int ViewportWidth
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The base URL to use for all relative URLs in the page.")]
    string BaseUrl
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether hyperlinks should be live.")]
    bool LiveLinks
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Ignores certificate-related errors. Default is true.")]
    bool IgnoreCertErrors
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The CSS media to use.")]
    cic MediaType
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether to enable JavaScript and VBScript.")]
    bool EnableScripts
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether form fields should be live.")]
    bool LiveForms
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether the location of certain tags should be noted.")]
    bool TrackTagLocations
    {
        get;
        set;
    }

    /// <summary>
    /// Nullable, so null is a third state alongside true and false. Callers must check HasValue
    /// before reading Value, or an InvalidOperationException is thrown.
    /// </summary>
    [Category("Settings")]
    [Description("Whether HTML ID attributes should be tracked to allow internal links to be resolved.")]
    System.Nullable<bool> TrackIdAttributes
    {
        // The getter may return null; code that needs a plain bool must choose what null maps to.
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether HTML name attributes should be tracked to allow internal links to be resolved.")]
    System.Nullable<bool> TrackNameAttributes
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether to hide background graphics on a page.")]
    bool HideBackground
    {
        get;
        set;
    }

    /// <summary>
    /// A plain int with no bound enforced by the interface, so any zero, negative or very large
    /// value is handled by the implementation.
    /// </summary>
    [Category("Settings")]
    [Description("The maximum amount of time allowed for obtaining a page (ms).")]
    int PageTimeout
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The number of times a page should be retried if unavailable or invalid.")]
    int PageRetries
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The maximum interval to wait.for paint prior to assuming page is rendered (ms).")]
    int PaintWaitInterval
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
    int RepaintWaitLimit
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("A script to be run after the page is loaded.")]
    string PostLoadScript
    {
        get;
        set;
    }

    /// <summary>
    /// Declared next to the settings but gives no guarantee about which properties it restores.
    /// </summary>
    [Category("Operation")]
    void Reset();

    /// <summary>
    /// The four operations below this one also take a single int argument. Nothing in the interface
    /// relates that int to PageRetries or any other setting.
    /// </summary>
    [Category("Operation")]
    string[] GetMessages(int p0);

    [Category("Operation")]
    ConfigBag[] GetSections(int p0);

    [Category("Operation")]
    ConfigBag[] GetPages(int p0);

    [Category("Operation")]
    int GetErrorCount(int p0);

    [Category("Operation")]
    string GetErrorText(int p0);

    /// <summary>
    /// Get-only, so a caller can't replace this object through the interface. Any change has to be
    /// made on the instance it returns.
    /// </summary>
    [Category("Settings")]
    [Description("The options for new worker processes.")]
    dt WorkerOptions { get; }

    /// <summary>
    /// Returns an int rather than a bool, so the result may carry more than pass or fail.
    /// </summary>
    [Category("Operation")]
    int Validate(cbo p0);

    /// <summary>
    /// The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.
    /// </summary>
    [Category("Settings")]
    [Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
    aoi FileAccessSettings { get; }

    [Category("Settings")]
    [Description("Whether a proxy server should be used. This property is false by default as the search for proxy server settings can reduce performance.")]
    bool UseProxy
    {
        get;
        set;
    }
};

/// <summary>
/// Because it extends IComparer&lt;T0&gt;, an instance can be passed to List&lt;T&gt;.Sort,
/// SortedSet&lt;T&gt; and similar library types. Those use only Compare, never the three extra
/// members.
/// </summary>
internal interface IOrderedComparer<T0> : IComparer<T0>
{
    int CompareKeys(T0 p0, T0 p1);

    int CompareValues(T0 p0, T0 p1);

    /// <summary>
    /// Takes a T0 and an int and returns a T0, so the result is of the same type as the input.
    /// </summary>
    T0 GetAt(T0 p0, int p1);
};

internal interface IIndexedSource2
{
    /// <summary>
    /// The returned IScaledSource is itself an IIndexedSource2, so a caller can walk items
    /// recursively by calling GetItemAt on each result.
    /// </summary>
    IScaledSource GetItemAt(ushort p0);
};

/// <summary>
/// The kind of fill.
/// </summary>
internal enum FillKind : byte
{
    /// <summary>
    /// A solid fill.
    /// </summary>
    Solid = 0x00,

    /// <summary>
    /// A linear gradient fill.
    /// </summary>
    LinearGradient = 0x10,

    /// <summary>
    /// A radial gradient fill.
    /// </summary>
    RadialGradient = 0x12,

    /// <summary>
    /// A focal gradient fill.
    /// </summary>
    FocalGradient = 0x13,

    /// <summary>
    /// An anti-aliased bitmap fill.
    /// </summary>
    AntiAliasedBitmapTile = 0x40,

    /// <summary>
    /// An anti-aliased bitmap fill.
    /// </summary>
    AntiAliasedBitmap = 0x41,

    /// <summary>
    /// An aliased bitmap fill.
    /// </summary>
    AliasedBitmapTile = 0x42,

    /// <summary>
    /// An aliased bitmap fill.
    /// </summary>
    AliasedBitmap = 0x43,

    /// <summary>
    /// 0xFF falls outside the solid (0x00), gradient (0x10 to 0x13) and bitmap (0x40 to 0x43)
    /// groups, so it can't collide with a real fill code. Among the bitmap codes, bit 0x02
    /// separates aliased (0x42, 0x43) from anti-aliased (0x40, 0x41), and bit 0x01 separates plain
    /// (odd) from tiled (even).
    /// </summary>
    Default = 0xFF,
}

/// <summary>
/// Restating IMetricsProvider and IContentSource adds nothing, since IMeasurable already inherits
/// them. Implementers supply the members of all three plus these five.
/// </summary>
internal interface IExtendedMetrics2 : IMeasurable, IMetricsProvider, IContentSource
{
    mi GetBounds();

    ArgbColor GetOffset();

    double GetOffsetX();

    ArgbColor GetScale();

    double GetScaleY();
};

/// <summary>
/// Disposable, so owners should wrap instances in using. The interface only declares Begin, Commit
/// and Rollback; nothing in it enforces an order of calls.
/// </summary>
internal interface IDocumentWriter : IDisposable
{
    cmt OpenStream();

    void WriteEntry(PdfDocument p0, Stream p1);

    void WriteHeader(he p0);

    void WriteBody(bzr p0);

    void Begin();

    /// <summary>
    /// Returns bool, so it lets a caller test a bmx value before writing it rather than relying on
    /// an exception.
    /// </summary>
    bool CanWrite(bmx p0);

    void WriteFooter(PenStyles p0);

    void WriteMetadata(bsd p0);

    void WriteResource(PathInput p0);

    void Commit();

    void Rollback();

    bool HasElement(ow p0);

    void WriteLink(daz p0);

    void WriteImage(ik p0);

    void WriteFont(bdt p0);

    void WriteAnnotation(adh p0);
};

/// <summary>
/// Formatting options for the DrawString method.
/// </summary>
[Flags]
internal enum TextLayoutOptions
{
    /// <summary>
    /// Characters will be laid out from right to left.
    /// </summary>
    DirectionRightToLeft = 0x0001,

    /// <summary>
    /// Every value in this [Flags] enum is a single bit, so any set combines by bitwise OR without
    /// overlap. For example, NoWrap | NoClip gives 0x5000, and a test such as (options &amp;
    /// NoWrap) != 0 checks one flag.
    /// </summary>
    DirectionVertical = 0x0002,

    FitBlackBox = 0x0004,

    /// <summary>
    /// Bits 0x0008, 0x0010 and 0x0040 to 0x0200 are unused here, so no combination of these members
    /// ever sets them.
    /// </summary>
    DisplayFormatControl = 0x0020,

    NoFontFallback = 0x0400,

    MeasureTrailingSpaces = 0x0800,

    NoWrap = 0x1000,

    LineLimit = 0x2000,

    /// <summary>
    /// 0x4000 is the highest bit used; the full set of members ORed together is 0x7C27.
    /// </summary>
    NoClip = 0x4000,
};

/// <summary>
/// Adds glyph lookup by int position and by a pair of chars to the inherited
/// ICharacterMapper&lt;T0&gt; members. IndexOf goes from a glyph back to an int.
/// </summary>
internal interface ICharacterSource<T0> : ICharacterMapper<T0>
{
    T0 GetGlyph(int p0);

    T0 GetGlyph(char p0, char p1);

    int IndexOf(T0 p0);
};

/// <summary>
/// A disposable drawing surface whose type parameter ties it to the font types accepted by
/// DrawString, MeasureString and MeasureCharacterRanges. State such as alpha, blend mode, pattern,
/// smoothing and the transform is read and written through paired getters and setters.
/// </summary>
internal interface IGraphicsContext<T0> : IDisposable
{
    double GetLineWidth();

    double GetMiterLimit();

    cpd GetStrokePaint();

    void SetStrokePaint(cpd p0);

    double GetAlpha();

    void SetAlpha(double p0);

    RectF GetFillColor();

    RectF GetStrokeColor();

    bool GetAntialias();

    bool GetDither();

    aeo GetBlendMode();

    void SetBlendMode(aeo p0);

    cui GetPattern();

    void SetPattern(cui p0);

    cm GetSmoothing();

    void SetSmoothing(cm p0);

    /// <summary>
    /// TextContrast is an unbounded int in the interface; valid ranges are left to the
    /// implementation.
    /// </summary>
    int TextContrast
    {
        get;
        set;
    }

    bfu CompositingQuality
    {
        get;
        set;
    }

    void Flush(azz p0);

    /// <summary>
    /// The region comes back through an out bk, so the implementation must assign it before
    /// returning. The bool argument is passed in to the implementation.
    /// </summary>
    void GetClipBounds(out bk p0, bool p1);

    /// <summary>
    /// RectF is passed by reference to avoid copying it, and [In] marks it as input only.
    /// </summary>
    void SetClip([In] [ImageRef] ref RectF p0);

    void Translate(double p0, double p1);

    void ResetTransform();

    void IntersectClip([In] [ImageRef] ref RectF p0);

    void UnionClip([In] [ImageRef] ref RectF p0);

    /// <summary>
    /// A ref return: the caller gets a reference to the implementation's matrix storage rather than
    /// a copy, so assigning through it changes that storage directly.
    /// </summary>
    ref Matrix GetTransformMatrix();

    /// <summary>
    /// Takes the matrix by [In] ref, so the caller's value is read without a copy. Compare
    /// SetTransform, which has the same signature.
    /// </summary>
    void SetTransformMatrix([In] ref Matrix p0);

    /// <summary>
    /// The interface offers Save but no paired restore member among the ones shown.
    /// </summary>
    void Save();

    void Scale(double p0, double p1);

    void Skew(double p0, double p1);

    void MoveTo(double p0, double p1);

    void LineTo(double p0, double p1);

    void Rotate(double p0);

    void Flip(double p0);

    void ConcatTransform([In] ref Matrix p0);

    void SetTransform([In] ref Matrix p0);

    void ApplyClipRegion([In] ref pj p0);

    void FillRect(
        [In] djr p0,
        [In] [ImageRef] ref RectF p1
    );

    /// <summary>
    /// Same as the two-argument FillRect with an extra acw argument; overload resolution picks this
    /// one only when a third argument is given.
    /// </summary>
    void FillRect(
        [In] djr p0,
        [In] [ImageRef] ref RectF p1,
        acw p2
    );

    /// <summary>
    /// Generic in the point type, so one member serves any dpa&lt;PointT&gt; collection. The
    /// PieceKind argument is passed alongside the points.
    /// </summary>
    void FillPolygon<PointT>(
        [In] djr p0,
        dpa<PointT> p1,
        PieceKind p2
    );

    void FillEllipse(
        [In] djr p0,
        [In] [ImageRef] ref RectF p1
    );

    void FillPie(
        [In] djr p0,
        [In] [ImageRef] ref RectF p1,
        double p2,
        double p3
    );

    void FillCurve<PointT>(
        [In] djr p0,
        dpa<PointT> p1,
        PieceKind p2,
        double p3
    );

    void FillPath(
        [In] djr p0,
        [In] ref Geometry p1
    );

    void FillRegion(
        [In] djr p0,
        [In] ref bk p1
    );

    void DrawLine(
        [In] ref abp p0,
        Point p1,
        Point p2
    );

    void DrawBezier(
        [In] ref abp p0,
        Point p1,
        ref ckd p2
    );

    void DrawRect(
        [In] ref abp p0,
        [In] [ImageRef] ref RectF p1
    );

    void DrawRect(
        [In] ref abp p0,
        [In] [ImageRef] ref RectF p1,
        acw p2
    );

    void DrawEllipse(
        [In] ref abp p0,
        [In] [ImageRef] ref RectF p1
    );

    void DrawArc(
        [In] ref abp p0,
        [In] [ImageRef] ref RectF p1,
        double p2,
        double p3
    );

    void DrawPie(
        [In] ref abp p0,
        [In] [ImageRef] ref RectF p1,
        double p2,
        double p3
    );

    /// <summary>
    /// Unlike the other polygon and curve members, this one takes two ints and a double besides the
    /// pen and points.
    /// </summary>
    void DrawPolygon<PointT>(
        [In] ref abp p0,
        dpa<PointT> p1,
        int p2,
        int p3,
        double p4
    );

    void DrawCurve<PointT>(
        [In] ref abp p0,
        dpa<PointT> p1,
        double p2
    );

    void DrawClosedCurve<PointT>(
        [In] ref abp p0,
        dpa<PointT> p1
    );

    void DrawLines<PointT>(
        [In] ref abp p0,
        dpa<PointT> p1
    );

    void DrawPolyline<PointT>(
        [In] ref abp p0,
        dpa<PointT> p1
    );

    void DrawRects<RectT>(
        [In] ref abp p0,
        cit<RectT> p1
    );

    void DrawPath(
        [In] ref abp p0,
        [In] ref Geometry p1
    );

    /// <summary>
    /// FontT must implement IPageElement&lt;FontT, T0&gt;, which binds the font type to itself and
    /// to this context's T0. The abp? parameter requires abp to be a value type, so a caller can
    /// pass null for the pen.
    /// </summary>
    void DrawString<FontT>(
        string p0,
        [In] ref FontT p1,
        [In] djr p2,
        [In] abp? p3,
        [In] [ImageRef] ref RectF p4,
        [In] ref ol p5
    ) where FontT : IPageElement<FontT, T0>;

    /// <summary>
    /// Takes the same string, font and ol arguments as DrawString but needs no brush, pen or target
    /// rectangle, and returns an acw result.
    /// </summary>
    acw MeasureString<FontT>(
        string p0,
        [In] ref FontT p1,
        [In] ref ol p2
    ) where FontT : IPageElement<FontT, T0>;

    /// <summary>
    /// Returns a list of lists of rectangles, so each inner list can hold several RectF values for
    /// one measured range.
    /// </summary>
    List<List<RectF>> MeasureCharacterRanges<FontT>(
        string p0,
        [In] ref FontT p1,
        [In] [ImageRef] ref RectF p2,
        [In] ref ol p3
    ) where FontT : IPageElement<FontT, T0>;

    /// <summary>
    /// The text source is supplied lazily as a Func&lt;clt&gt;, so the implementation decides
    /// whether and when to invoke it.
    /// </summary>
    void RenderText(
        [In] byi p0,
        [In] Func<clt> p1,
        [In] ref Matrix p2
    );

    string GetText(
        [In] byi p0,
        [In] Func<clt> p1
    );

    string GetText(
        [In] djr p0
    );
};

internal interface ILayoutOptions
{
    /// <summary>
    /// A bool probe, so a caller can test whether setup has happened before calling the setters.
    /// </summary>
    bool IsConfigured();

    /// <summary>
    /// Each margin setter takes double?, so null is a value distinct from 0.
    /// </summary>
    void SetMarginLeft(double? p0);

    void SetMarginRight(double? p0);

    void SetMarginTop(double? p0);

    void SetMarginBottom(double? p0);

    void SetUnitName(string p0);
};

/// <summary>
/// Auto layout, so this pair of a ushort code and a name stays managed-only.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct NamedEntry
{
    public ushort Code;
    public string Name;
};

internal interface IRangeCheck
{
    /// <summary>
    /// IsAtMost and IsAtLeast each test one bound; Clamp and Normalize both take and return a
    /// double.
    /// </summary>
    bool IsAtMost(double p0);

    bool IsAtLeast(double p0);

    double Clamp(double p0);

    double Normalize(double p0);
};

internal interface IHasSource
{
    bjv GetSource();
};

/// <summary>
/// default(CompareOptions) has Enabled false, Comparer and Text null and Tolerance 0, so any code
/// reading Comparer from a default value gets null.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct CompareOptions
{
    public bool Enabled;
    public StringComparer Comparer;
    public string Text;
    public double Tolerance;
};

/// <summary>
/// A predicate over a raw handle. As with the other IntPtr-based delegates, an instance handed to
/// native code must stay referenced while native code may call it.
/// </summary>
internal delegate bool IntPtrPredicate(IntPtr p0);

/// <summary>
/// Another dispatch-only interface: each call goes through IDispatch::Invoke with the listed
/// DispId. The ids increase by one per method in declaration order, from 1610743808 to 1610743815,
/// and must match the target object's ids.
/// </summary>
[ComImport]
[Guid("A6EF9860-C720-11D0-9337-00A0C90DCAA9")]
[TypeLibType(TypeLibTypeFlags.FDispatchable)]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
internal interface IScriptHost
{
    [DispId(1610743808)]
    void FindName([MarshalAs(UnmanagedType.BStr)] string p0, uint p1, out int p2);

    /// <summary>
    /// DISPPARAMS is passed by reference as input, the result and EXCEPINFO come back as out
    /// values, and p9 is both read and written. The EXCEPINFO out value is where exception details
    /// can be returned.
    /// </summary>
    [DispId(1610743809)]
    void Invoke(int p0, uint p1, uint p2, [In] ref System.Runtime.InteropServices.ComTypes.DISPPARAMS p3, out object p4, out System.Runtime.InteropServices.ComTypes.EXCEPINFO p5, IComServiceLocator p6, uint p7, [In] ref uint p8, [In][Out] ref object p9);

    [DispId(1610743810)]
    void SetName([MarshalAs(UnmanagedType.BStr)] string p0, uint p1);

    [DispId(1610743811)]
    void Remove(int p0);

    [DispId(1610743812)]
    void GetCount(int p0, uint p1, out uint p2);

    /// <summary>
    /// The name comes back as a BSTR, which the marshaler turns into a managed string.
    /// </summary>
    [DispId(1610743813)]
    void GetItemName(int p0, [MarshalAs(UnmanagedType.BStr)] out string p1);

    [DispId(1610743814)]
    void IndexOf(uint p0, int p1, out int p2);

    /// <summary>
    /// Returns the enumerator as a plain IUnknown object, so the caller must cast it to the
    /// interface it needs.
    /// </summary>
    [DispId(1610743815)]
    void GetEnumerator([MarshalAs(UnmanagedType.IUnknown)] out object p0);
};

internal interface IFontMetrics
{
    /// <summary>
    /// Every metric below is a separate call returning a double or a bool; none of them take
    /// arguments.
    /// </summary>
    AffineMatrix GetFontData();

    bool IsItalic();

    bool IsUnderlined();

    double Ascent();

    double Descent();

    double LineGap();

    double CapHeight();

    double XHeight();

    double StemWidth();

    double ItalicAngle();

    double BoundingLeft();

    double BoundingTop();
};

/// <summary>
/// Uses the same sender-plus-arguments shape as the other event delegates.
/// </summary>
internal delegate void ReadyStateChangedHandler(object p0, ReadyStateEventArgs p1);

internal delegate void WindowCallback(IntPtr p0, IntPtr p1);

/// <summary>
/// T0 must be both a value type and an ILayoutOptions. Calls through the constraint run on the
/// given value without boxing. Because T0 is passed and returned by value, setters invoked on a
/// copy don't change the caller's variable unless the returned value is stored.
/// </summary>
internal interface ICacheableSurface<T0> where T0 : struct, ILayoutOptions
{
    bool IsDirty();

    TimeSpan GetAge();

    bool IsLocked();

    Expression.akd GetOwner();

    bool IsReady();

    Expression.amt GetState();

    Nullable<ArgbColor> GetTimestamp();

    /// <summary>
    /// The try pattern returns false when no bounds are available. The four out doubles must still
    /// be assigned, so callers should ignore them on false.
    /// </summary>
    bool TryGetBounds(out double p0, out double p1, out double p2, out double p3);

    object GetValue(ImageContext p0, T0 p1);

    void SetValue(ImageContext p0, bool p1, object p2);

    /// <summary>
    /// Takes a T0 and returns a new T0; a caller that wants the result must keep the return value.
    /// </summary>
    T0 Convert(ResourceKind p0, T0 p1);
};

/// <summary>
/// Joins IValueMapper&lt;T0, T1&gt; with IEndPointSource&lt;T0&gt;, with both type arguments
/// limited to value types. ControlPoint has the same copy-on-read behaviour as EndPoint.
/// </summary>
internal interface IControlPointSource<T0, T1> : IValueMapper<T0, T1>, IEndPointSource<T0> where T0 : struct where T1 : struct
{
    T0 ControlPoint
    {
        get;
        set;
    }

    OffsetPoint MapToValue(ushort p0);
};

/// <summary>
/// Disposable, and it hands out separate writer, reader and error reader objects. Whether disposing
/// this object also closes those objects isn't stated by the interface.
/// </summary>
internal interface ChildProcess : IDisposable
{
    StreamWriter OpenWriter();

    StreamReader OpenReader();

    StreamReader OpenErrorReader();

    int GetPosition();

    bool IsOpen();

    IntPtr GetHandle();

    int GetLength();

    void Reset();

    void Rewind();

    void Truncate();
};

/// <summary>
/// Describes the kind of annotation.
/// </summary>
internal enum AnnotationMarkup
{
    /// <summary>
    /// An underline line at the bottom of the text.
    /// </summary>
    Underline = 0,
    /// <summary>
    /// A highlighted background behind the text.
    /// </summary>
    Highlight = 1,
    /// <summary>
    /// A line drawn through the text.
    /// </summary>
    StrikeOut = 2,
    /// <summary>
    /// A squiggly line at the bottom of the text.
    /// </summary>
    Squiggly = 3,
};

/// <summary>
/// As a struct holding three references, a copy shares the same list, array and dictionary as the
/// original, so changes made through one copy are seen through all of them.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct LookupTables2
{
    public List<EntityBase> Entries;
    public int[] Offsets;
    public Dictionary<string, int> NameIndex;
};

/// <summary>
/// Offset and Length are long, so windows can begin and extend past the 2 GB limit of an int.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct SampleWindow
{
    public int Index;
    public long Offset;
    public long Length;
};

/// <summary>
/// Adds Advance to the validity check inherited from IAtomHandle.
/// </summary>
internal interface IAtomBase : IAtomHandle
{
    void Advance();
};

/// <summary>
/// A parameterless factory delegate; each call produces one cdx.
/// </summary>
internal delegate cdx ItemFactory();

internal interface IBytesDecoder
{
    /// <summary>
    /// The caller supplies the Encoding with the bytes, so the same bytes can decode differently
    /// depending on the Encoding passed.
    /// </summary>
    gv Decode(byte[] p0, System.Text.Encoding p1);
};

internal interface IAtomHandle
{
    bool IsValid();
};

internal interface IPathFilter
{
    bool IsAllowed(string p0);
};

/// <summary>
/// The names follow the PDF destination types.
/// </summary>
internal enum DestinationKind
{
    None = 0,
    XYZ = 1,
    /// <summary>
    /// The value 2 is skipped, so casting the integer 2 to this enum yields a value that matches no
    /// named member.
    /// </summary>
    Fit = 3,
    FitH = 4,
    FitV = 5,
    FitR = 6,
    FitB = 7,
    FitBH = 8,
    FitBV = 9,
};

internal interface IAreaInfo : IContentSource
{
    double GetWidth();

    double GetHeight();

    /// <summary>
    /// Rotation is an int, unlike the double width and height.
    /// </summary>
    int GetRotation();
};

/// <summary>
/// The delegate called during HTML rendering.
/// </summary>
[Category("Settings")]
[Description("The delegate called during HTML rendering.")]
internal delegate void RenderCallback(string p0, object p1);

internal interface IResourceOpener : IDisposable
{
    AutomationResult ExportDocument(
        string p0,
        ExportRange p1
    );
};

internal interface IClipSource : IDisposable
{
    /// <summary>
    /// Takes EncodeSettings by reference to avoid copying it, with [In] marking it as input only.
    /// </summary>
    void ApplyClipPath([In] [ImageRef] ref EncodingInfo.EncodeSettings p0);

    double GetLeft();

    double GetTop();

    void SetRect(
        double p0,
        double p1,
        double p2,
        double p3
    );
};

/// <summary>
/// No StructLayout attribute, so C# gives this struct sequential layout by default. Major and Minor
/// are followed by the IntPoint field.
/// </summary>
internal struct DeviceHandle
{
    public uint Major;
    public uint Minor;
    public IntPoint Owner;
};

internal interface IValueProducer<T0> : IStatefulItem, IFlushable
{
    [System.Runtime.CompilerServices.SpecialName]
    T0 GetState();
};

internal interface ISupportsFlag
{
    bool IsSupported();
};

/// <summary>
/// Handles and the bjh value pass through unchanged. The returned IntPtr goes back to the caller.
/// </summary>
internal delegate IntPtr MessageHandler(IntPtr p0, bjh p1, IntPtr p2);

/// <summary>
/// Default sequential layout: Id takes 4 bytes and the four ushorts take 8, ending at offset 12. On
/// a 64-bit process Handle aligns to offset 16, for 24 bytes in all; on 32-bit it sits at 12, for
/// 16 bytes.
/// </summary>
[ComConversionLoss]
internal struct PackedBounds
{
    public uint Id;
    public ushort Width;
    public ushort Height;
    public ushort Depth;
    public ushort Format;
    [ComConversionLoss]
    public IntPtr Handle;
};

internal interface IScaledSource : IIndexedSource2
{
    double GetScale();

    bool IsScaled();
};

/// <summary>
/// GetAngle returns float, while the other scale and metric members in this file return double.
/// </summary>
internal interface IGradientSource : IScaledSource, IIndexedSource2
{
    czr GetStops();

    float GetAngle();

    IIndexedSource GetColor();
};

/// <summary>
/// Values rise from 0 to 4, so a numeric test such as mode &gt;= Warning selects both Warning and
/// Error.
/// </summary>
internal enum LaunchMode
{
    Default = 0,
    Verbose = 1,
    Info = 2,
    Warning = 3,
    Error = 4,
};

internal delegate void ProgressHandler2(object p0, ProgressEventArgs p1);

internal interface IVariableStore
{
    /// <summary>
    /// Try pattern: on false the out string carries no found value.
    /// </summary>
    bool TryGetVariable(string p0, out string p1);

    bool SetVariable(string p0, string p1);

    /// <summary>
    /// With an int argument, overload resolution picks this overload over the string one; both
    /// return bool.
    /// </summary>
    bool SetVariable(string p0, int p1);
};

/// <summary>
/// A byte-sized set of operator codes. As in the SWF action format, codes of 0x80 and above are
/// followed by a 16-bit length and a payload, while codes below 0x80 stand alone with no length
/// field.
/// </summary>
internal enum OperatorKind : byte
{
    End = 0x00,
    NextFrame = 0x04,
    PreviousFrame = 0x05,
    Play = 0x06,
    Stop = 0x07,
    ToggleQuality = 0x08,
    StopSounds = 0x09,

    /// <summary>
    /// The first code here with the high bit set; GetUrl, StoreRegister, ConstantPool and the other
    /// high-bit codes below also carry payloads.
    /// </summary>
    GoToFrame = 0x81,
    GetUrl = 0x83,

    StoreRegister = 0x87,
    ConstantPool = 0x88,
    StrictMode = 0x89,

    /// <summary>
    /// The declaration order isn't numeric: the list returns from the 0x8x codes to 0x0A, so
    /// readers should go by the assigned values.
    /// </summary>
    Add = 0x0A,
    Subtract = 0x0B,
    Multiply = 0x0C,
    Divide = 0x0D,
    Equals = 0x0E,
    Less = 0x0F,
    And = 0x10,
    Or = 0x11,
    Not = 0x12,
    StringEquals = 0x13,
    StringLength = 0x14,
    StringExtract = 0x15,

    WaitForFrame = 0x8A,
    SetTarget = 0x8B,
    GoToLabel = 0x8C,
    WaitForFrame2 = 0x8D,
    DefineFunction2 = 0x8E,
    Try = 0x8F,
    With = 0x94,

    Push = 0x96,
    Pop = 0x17,
    ToInteger = 0x18,

    Jump = 0x99,
    GetUrl2 = 0x9A,
    DefineFunction = 0x9B,
    GetVariable = 0x1C,
    SetVariable = 0x1D,

    If = 0x9D,
    Call = 0x9E,
    GoToFrame2 = 0x9F,
    SetTarget2 = 0x20,
    StringAdd = 0x21,
    GetProperty = 0x22,
    SetProperty = 0x23,
    CloneSprite = 0x24,
    RemoveSprite = 0x25,
    Trace = 0x26,
    StartDrag = 0x27,
    EndDrag = 0x28,
    StringLess = 0x29,
    Throw = 0x2A,
    CastOp = 0x2B,
    ImplementsOp = 0x2C,
    FSCommand2 = 0x2D,

    RandomNumber = 0x30,
    MbStringLength = 0x31,
    CharToAscii = 0x32,
    AsciiToChar = 0x33,
    GetTime = 0x34,
    MbStringExtract = 0x35,
    MbCharToAscii = 0x36,
    MbAsciiToChar = 0x37,

    Delete = 0x3A,
    Delete2 = 0x3B,
    DefineLocal = 0x3C,
    CallFunction = 0x3D,
    Return = 0x3E,
    Modulo = 0x3F,
    NewObject = 0x40,
    DefineLocal2 = 0x41,
    InitArray = 0x42,
    InitObject = 0x43,
    TypeOf = 0x44,
    TargetPath = 0x45,
    Enumerate = 0x46,
    Add2 = 0x47,
    Less2 = 0x48,
    Equals2 = 0x49,
    ToNumber = 0x4A,
    _ToString = 0x4B,
    PushDuplicate = 0x4C,
    StackSwap = 0x4D,
    GetMember = 0x4E,
    SetMember = 0x4F,
    Increment = 0x50,
    Decrement = 0x51,
    CallMethod = 0x52,
    NewMethod = 0x53,
    InstanceOf = 0x54,
    Enumerate2 = 0x55,

    BitAnd = 0x60,
    BitOr = 0x61,
    BitXor = 0x62,
    BitLShift = 0x63,
    BitRShift = 0x64,
    BitURShift = 0x65,
    StrictEquals = 0x66,
    Greater = 0x67,
    StringGreater = 0x68,
    Extends = 0x69,
};

/// <summary>
/// Sequential with Pack = 1: four doubles take 32 bytes and Flags follows at offset 32 with no
/// padding, for 36 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct BoundingBox
{
    public double Left;
    public double Top;
    public double Right;
    public double Bottom;
    public int Flags;
};

/// <summary>
/// The module used for read operations.
/// </summary>
[Category("Settings")]
[Description("The module used for read operations.")]
internal enum ReaderModule
{
    /// <summary>
    /// A default set of modules.
    /// </summary>
    [Category("Settings")]
    [Description("A default set of modules.")]
    Default = 0,

    /// <summary>
    /// The SWF vector module.
    /// </summary>
    [Category("Settings")]
    [Description("The SWF vector module.")]
    SwfVector,

    /// <summary>
    /// The XPS module.
    /// </summary>
    [Category("Settings")]
    [Description("The XPS module.")]
    Xps,

    /// <summary>
    /// The XPS module with the XPS printer driver.
    /// </summary>
    [Category("Settings")]
    [Description("The XPS module with the XPS printer driver.")]
    XpsAny,

    /// <summary>
    /// The OpenOffice.org PDF conversion.
    /// </summary>
    [Category("Settings")]
    [Description("The OpenOffice.org PDF conversion.")]
    OpenOffice,

    /// <summary>
    /// The PDF read module.
    /// </summary>
    [Category("Settings")]
    [Description("The PDF read module.")]
    Pdf,

    /// <summary>
    /// The SVG vector import module.
    /// </summary>
    [Category("Settings")]
    [Description("The SVG vector import module.")]
    Svg,

    /// <summary>
    /// The EPS vector import module.
    /// </summary>
    [Category("Settings")]
    [Description("The EPS vector import module.")]
    Eps,

    /// <summary>
    /// The base raster image import module.
    /// </summary>
    [Category("Settings")]
    [Description("The base raster image import module.")]
    BasicImage,

    /// <summary>
    /// The tiff import module.
    /// </summary>
    [Category("Settings")]
    [Description("The tiff import module.")]
    Tiff,

    /// <summary>
    /// The quicktime graphics import module.
    /// </summary>
    [Category("Settings")]
    [Description("The quicktime graphics import module.")]
    QuickTimeGraphics,

    /// <summary>
    /// The GDI import module.
    /// </summary>
    [Category("Settings")]
    [Description("The GDI import module.")]
    Gdi,

    /// <summary>
    /// The JBIG2 import module.
    /// </summary>
    [Category("Settings")]
    [Description("The JBIG2 import module.")]
    Jbig2,

    /// <summary>
    /// The Photoshop import module.
    /// </summary>
    [Category("Settings")]
    [Description("The Photoshop import module.")]
    Photoshop,

    /// <summary>
    /// The adobe digital native import module.
    /// </summary>
    [Category("Settings")]
    [Description("The adobe digital native import module.")]
    DigitalNative,

    /// <summary>
    /// The image magic import module.
    /// </summary>
    [Category("Settings")]
    [Description("The image magic import module.")]
    ImageMagick,

    /// <summary>
    /// The quick time movie import module.
    /// </summary>
    [Category("Settings")]
    [Description("The quick time movie import module.")]
    QuickTimeMovie,

    /// <summary>
    /// The basic text import module.
    /// </summary>
    [Category("Settings")]
    [Description("The basic text import module.")]
    Text,

    /// <summary>
    /// The windows imaging component.
    /// </summary>
    [Category("Settings")]
    [Description("The windows imaging component.")]
    Wic,

    /// <summary>
    /// FlashPIX import module.
    /// </summary>
    [Category("Settings")]
    [Description("FlashPIX import module.")]
    FlashPix,

    /// <summary>
    /// Microsoft Office import module.
    /// </summary>
    [Category("Settings")]
    [Description("Microsoft Office import module.")]
    MSOffice,

    /// <summary>
    /// WordGlue import module.
    /// </summary>
    [Category("Settings")]
    [Description("WordGlue import module.")]
    WordGlue,

    /// <summary>
    /// Rich Text Format (RTF) import module.
    /// </summary>
    [Category("Settings")]
    [Description("Rich Text Format (RTF) import module.")]
    RichTextFormat,

    /// <summary>
    /// JPEG 2000 (JP2 / JPX) import module.
    /// </summary>
    [Category("Settings")]
    [Description("JPEG 2000 (JP2 / JPX) import module.")]
    Jpeg2000,

    /// <summary>
    /// EMF and WMF vector import module.
    /// </summary>
    [Category("Settings")]
    [Description("EMF and WMF vector import module.")]
    EmfVector,

    /// <summary>
    /// Google WebP import module.
    /// </summary>
    [Category("Settings")]
    [Description("Google WebP import module.")]
    WebP,

    /// <summary>
    /// The native Flash module for SWF data. You should prefer the SwfVector module over this one.
    /// </summary>
    [Category("Settings")]
    [Description("The native Flash module for SWF data. You should prefer the SwfVector module over this one.")]
    FlashNative = 30,
};

/// <summary>
/// Inherits IsSupported from ISupportsFlag alongside Execute and IsComplete.
/// </summary>
internal interface IExecutable : ISupportsFlag
{
    void Execute();

    bool IsComplete();
};

/// <summary>
/// Auto layout again, so this reference to a qx source, a long offset, an index and a byc kind
/// stays managed-only.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct ObjectReference
{
    public qx Source;
    public long Offset;
    public int Index;
    public byc Kind;
};
