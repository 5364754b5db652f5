/*
 * Declares shared contracts and plain data types with no behaviour of their own: settings readers
 * and writers, a large generic graph of nodes, items and shape variants, rendering and drawing
 * interfaces, a COM interop interface, native callback delegates, and blend-mode enums in a
 * managed form and a byte-sized native form. Callers and implementers meet only through these
 * signatures, so changing a member's order, type or parameter list affects every implementation.
 * The COM interface and the sequential struct also fix a binary layout that native code depends
 * on.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

/// <summary>
/// Each optional setter takes a nullable value, so null is an argument distinct from zero; what
/// null means is left to the implementation.
/// </summary>
internal interface ISettingsWriter {
    SettingsState GetCurrentSettings();

    void SetOptionalIntA(int? p0);

    void SetOptionalIntB(int? p0);

    void SetOptionalIntC(int? p0);

    void SetOptionalIntD(int? p0);

    void SetOptionalDoubleA(double? p0);

    void SetOptionalDoubleB(double? p0);

    void SetFlag(bool p0);

    void SetOptionalLongA(long? p0);

    void SetOptionalLongB(long? p0);

    void SetText(string p0);
}

/// <summary>
/// Adds a reset and a readiness query to IReadable; the interface itself imposes no order between
/// Reset, IsReady and the inherited members.
/// </summary>
internal interface IResettableView : IReadable {
    void Reset();

    bool IsReady();
}

/// <summary>
/// Three independent boolean switches, each exposed as a get/set method pair rather than a
/// property.
/// </summary>
internal interface IFlagSettings {
    bool GetEnabledA();

    void SetEnabledA(bool p0);

    bool GetEnabledB();

    void SetEnabledB(bool p0);

    bool GetEnabledC();

    void SetEnabledC(bool p0);
}

/// <summary>
/// The module used for read operations.
/// </summary>
[Category("Settings")]
[Description("The module used for read operations.")]
internal enum ReadModule {
    /// <summary>
    /// A default set of modules.
    /// </summary>
    [Category("Settings")]
    [Description("A default set of modules.")]
    Default,
    /// <summary>
    /// The SWF vector module.
    /// </summary>
    [Category("Settings")]
    [Description("The SWF vector module.")]
    SwfVector,
    /// <summary>
    /// The XPS Module.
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
    /// The OpenOffice PDF Conversion. 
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
    FlashNative = 30
}

internal interface IPageSource {
    IValueSlot GetPageSource();
}

/// <summary>
/// Sixteen modes declared in the same order as NativeBlendMode, so each name has the same
/// underlying value in both enums: casting BlendMode2.Hue gives NativeBlendMode.Hue, both 12.
/// Reordering either enum breaks that correspondence.
/// </summary>
internal enum BlendMode2 {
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
    Luminosity
}

/// <summary>
/// The type parameters play fixed roles shown by the signatures: T0 is a node with a BoundingBox2
/// and a weight, T1 an item carrying a Point2D value, T2 a wrapper over the seven kinds T3 to T9,
/// and T10, T11 and T12 are lists of T1, T2 and Point2D, as the constraints require.
/// </summary>
internal interface IDocumentGraph<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12>
    where T10 : IList<T1>
    where T11 : IList<T2>
    where T12 : IList<Point2D> {
    T0 GetRoot();
    T0 ReadEntry(BoundingBox2 p0);
    bool IsValid(T0 p0);
    ElementState GetState(T0 p0);
    void SetState(T0 p0, ElementState p1);
    BoundingBox2 GetInfo(T0 p0);
    double GetWeight(T0 p0);
    T0 Normalize(T0 p0);
    T0 Simplify(T0 p0);
    /// <summary>
    /// Places a T1 into a T10 list at the given index; the IList constraint on T10 is what allows
    /// positional insertion.
    /// </summary>
    void Insert(T10 p0, int p1, T1 p2);
    string Format(T0 p0, StringBuilder p1, string p2);
    bool IsEmpty(T0 p0);
    T10 GetColumns(T0 p0);
    T10 GetRows(T0 p0);
    bool IsValid(T10 p0);
    /// <summary>
    /// Takes two nodes and returns a single node; whether either argument is changed is up to the
    /// implementation.
    /// </summary>
    T0 Combine(T0 p0, T0 p1);
    T1 Current();
    bool IsValid(T1 p0);
    Point2D GetValue(T1 p0);
    void SetValue(T1 p0, Point2D p1);
    bool GetFlag(T1 p0);
    void SetFlag(T1 p0, bool p1);
    bool IsSet(T1 p0);
    void SetEnabled(T1 p0, bool p1);
    T1 Normalize(T1 p0);
    T1 Simplify(T1 p0);
    void Insert(T11 p0, int p1, T2 p2);
    string Format(T1 p0, StringBuilder p1, string p2);
    bool IsDefined(T1 p0);
    /// <summary>
    /// Select and Find both take a T1 list plus one T1 and return a T2 list; they differ only by
    /// name here.
    /// </summary>
    T11 Select(T10 p0, T1 p1);
    T11 Find(T10 p0, T1 p1);
    bool IsValid(T11 p0);
    /// <summary>
    /// The seven Convert overloads wrap each of T3 to T9 as a T2, and the TryGet methods below go
    /// the other way; following the Try pattern, each bool reports whether the out value was
    /// produced.
    /// </summary>
    T2 Convert(T3 p0);
    T2 Convert(T4 p0);
    T2 Convert(T5 p0);
    T2 Convert(T6 p0);
    T2 Convert(T7 p0);
    T2 Convert(T8 p0);
    T2 Convert(T9 p0);
    bool TryGetMarker(T2 p0, out T3 p1);
    bool TryGetPath(T2 p0, out T4 p1);
    bool TryGetCurve(T2 p0, out T5 p1);
    bool TryGetFigure(T2 p0, out T6 p1);
    bool TryGetLine(T2 p0, out T7 p1);
    bool TryGetOutline(T2 p0, out T8 p1);
    bool TryGetLabel(T2 p0, out T9 p1);
    /// <summary>
    /// The Create methods build each shape kind from its defining points and options; the trailing
    /// bool on several of them matches the flag later read by HasValue.
    /// </summary>
    T3 Create(Point2D p0, bool p1);
    T4 CreatePath();
    T5 CreateCurve(Point2D p0, Point2D p1, Point2D p2, bool p3);
    T6 CreateFigure();
    T7 CreateLine(Point2D p0, Point2D p1, bool p2);
    T8 CreateOutline();
    T9 CreateLabel(Point2D p0, PointD p1, double p2, bool p3, BrushData p4, bool p5);
    /// <summary>
    /// Normalize exists for the wrapper and for every one of the seven kinds, while Simplify below
    /// exists only for T4, T6 and T8.
    /// </summary>
    T2 Normalize(T2 p0);
    T3 Normalize(T3 p0);
    T4 Normalize(T4 p0);
    T5 Normalize(T5 p0);
    T6 Normalize(T6 p0);
    T7 Normalize(T7 p0);
    T8 Normalize(T8 p0);
    T9 Normalize(T9 p0);
    /// <summary>
    /// T4, T6 and T8 are also the only kinds with Join and Split overloads that turn a T2 list into
    /// a Point2D list.
    /// </summary>
    T4 Simplify(T4 p0);
    T6 Simplify(T6 p0);
    T8 Simplify(T8 p0);
    /// <summary>
    /// Inserts a single point into a T12 list at the given index.
    /// </summary>
    void Insert(T12 p0, int p1, Point2D p2);
    bool HasValue(T2 p0);
    void SetHasValue(T2 p0, bool p1);
    string Format(T2 p0, StringBuilder p1, string p2);
    Point2D GetTarget(T3 p0);
    void SetTarget(T3 p0, Point2D p1);
    T12 Join(T11 p0, T4 p1);
    T12 Split(T11 p0, T4 p1);
    /// <summary>
    /// A T5 carries three points (source, destination and offset), matching the three Point2D
    /// arguments of CreateCurve.
    /// </summary>
    Point2D GetSource(T5 p0);
    void SetSource(T5 p0, Point2D p1);
    Point2D GetDestination(T5 p0);
    void SetDestination(T5 p0, Point2D p1);
    Point2D GetOffset(T5 p0);
    void SetOffset(T5 p0, Point2D p1);
    T12 Join(T11 p0, T6 p1);
    T12 Split(T11 p0, T6 p1);
    Point2D GetSource(T7 p0);
    void SetSource(T7 p0, Point2D p1);
    Point2D GetDestination(T7 p0);
    void SetDestination(T7 p0, Point2D p1);
    T12 Join(T11 p0, T8 p1);
    T12 Split(T11 p0, T8 p1);
    bool IsValid(T12 p0);
    /// <summary>
    /// The T9 accessors mirror CreateLabel's arguments: target point, style, width, visibility and
    /// brush.
    /// </summary>
    Point2D GetTarget(T9 p0);
    void SetTarget(T9 p0, Point2D p1);
    PointD GetStyle(T9 p0);
    void SetStyle(T9 p0, PointD p1);
    double GetWidth(T9 p0);
    void SetWidth(T9 p0, double p1);
    bool IsVisible(T9 p0);
    void SetVisible(T9 p0, bool p1);
    BrushData GetBrush(T9 p0);
    void SetBrush(T9 p0, BrushData p1);
}

internal interface IMeasuredItem : IIndexedLookup {
    double GetWeight();

    bool IsVisible();
}

/// <summary>
/// T0 is constrained to a non-nullable value type, so EndPoint exchanges copies; changing a field
/// of the returned value has no effect on the provider until it is assigned back through the
/// setter.
/// </summary>
internal interface IEndPointProvider<T0> where T0 : struct {
    T0 EndPoint { get; set; }


    /// <summary>
    /// The ushort parameter limits the argument to 0 through 65535.
    /// </summary>
    Point2D GetPortBinding(ushort p0);

    bool IsListening();
}

internal interface IItemLocator<T0> {
    ColorValue3 SelectSequence(IList<T0> p0, int p1);
}

/// <summary>
/// Represents the method that handles the event of performing an Operation on an IndirectObject.
/// </summary>
[Category("Settings")]
[Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
internal delegate void ObjectOperationHandler(object p0, FrameEventArgs p1);

/// <summary>
/// Default is 0, so an unset LogLevel field reads as Default; the other members ascend from Verbose
/// (1) to Error (4), allowing ordered comparison.
/// </summary>
internal enum LogLevel {
    Default,
    Verbose,
    Info,
    Warning,
    Error
}

internal interface IRenderContext {
    IDrawingSurface GetCanvas();

    ValueProcessor GetMatrix();

    /// <summary>
    /// Returns twenty doubles through out parameters; C# requires an implementation to assign every
    /// one of them before returning normally.
    /// </summary>
    void ReadCoefficients(out double p0, out double p1, out double p2, out double p3, out double p4,
        out double p5, out double p6, out double p7, out double p8, out double p9, out double p10, out double p11,
        out double p12, out double p13, out double p14, out double p15, out double p16, out double p17, out double p18,
        out double p19);

    ColorValue2 Transform(ColorValue2 p0);

    bool IsClipped();

    bool IsTransparent();

    bool IsInverted();

    bool IsIsolated();

    double GetOpacity();
}

/// <summary>
/// Derives from IDisposable, so a caller can scope a session with a using block and Dispose marks
/// its end.
/// </summary>
internal interface IDrawSession : IDisposable {
    /// <summary>
    /// The in modifier passes the value by read-only reference, so the callee cannot reassign the
    /// argument.
    /// </summary>
    void Draw(in FieldSpec.FieldValue p0);

    double GetScale();

    double GetRotation();

    void SetBounds(double p0, double p1, double p2, double p3);
}

/// <summary>
/// ComImport with InterfaceIsIUnknown means the runtime calls these methods through the native
/// vtable in declaration order, after the three IUnknown slots; reordering, inserting or removing a
/// member changes which native method is reached. Without PreserveSig, a failing HRESULT surfaces
/// as an exception, and an int return maps to a trailing out parameter of the native method.
/// </summary>
[ComImport]
[ComConversionLoss]
[Guid("0000010D-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IOleAdviseSink {
    /// <summary>
    /// The array arguments are marshalled as C-style arrays whose length the marshaller takes from
    /// the first parameter together with SizeConst; the callback is passed as an unmanaged function
    /// pointer, so the delegate instance must stay referenced while native code may still call it.
    /// </summary>
    void Advise(uint p0, int p1, nint p2, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] ClipRegion[] p3, nint p4, nint p5,
        [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] NativeRect[] p6,
        [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] NativeRect[] p7,
        [MarshalAs(UnmanagedType.FunctionPtr)] DrawContinueCallback p8, nint p9);

    int Unadvise(uint p0, int p1, nint p2, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] ClipRegion[] p3, nint p4, out nint p5);

    int EnumAdvise(uint p0, int p1, nint p2, out uint p3);

    void SendUpdate(uint p0);

    /// <summary>
    /// The sink is a COM IAdviseSink from the interop ComTypes namespace; GetAdvise returns the
    /// same triple of two uints and a sink.
    /// </summary>
    void SetAdvise(uint p0, uint p1, IAdviseSink p2);

    void GetAdvise(out uint p0, out uint p1, out IAdviseSink p2);
}

/// <summary>
/// The handler returns the new matrix and may also update the TransformState in place through the
/// ref parameter.
/// </summary>
internal delegate Matrix2 ItemTransformHandler(Matrix2 p0, ref TransformState p1);

internal interface IContentNode : IPartNode, IFillSource {
    ILayout GetLayout();

    BackgroundData GetBackground();

    /// <summary>
    /// Each child is an ItemMeasure value, which pairs a length with bounds.
    /// </summary>
    IList<ItemMeasure> GetChildren();
}

internal interface IPrintableNode : IBoundedShape, IFontMetrics, IDescriptor {
    bool IsPrintable();

    ColorValue2 GetBounds();

    double GetDpi();

    bool HasChildren();
}

internal interface IBrowserSession {
    /// <summary>
    /// The returned IDisposable ends the scope when it is disposed.
    /// </summary>
    IDisposable OpenScope();

    BookmarkMode GetHeaders();

    ContentSelection GetCookies();

    string GetUserAgent();

    int GetTimeout();

    bool IsSecure();

    bool IsRedirected();

    long GetContentLength();

    bool IsCached();

    /// <summary>
    /// Form fields come back as a string-to-string dictionary, so each field name maps to at most
    /// one value.
    /// </summary>
    Dictionary<string, string> GetFormFields();

    bool HasCredentials();
}

/// <summary>
/// T0 must implement this same interface with the same arguments, a self-referencing constraint
/// that lets inherited members speak of the implementing type itself.
/// </summary>
internal interface IDrawable<T0, T1, T2> : ICoreProvider<T0, T2>
    where T0 : IDrawable<T0, T1, T2>
    where T1 : IValueType<T1> {
    /// <summary>
    /// [In] on a ref parameter is only an interop marshalling hint; in managed calls the callee can
    /// still write through the reference, unlike the in modifier. The four overloads add an
    /// optional FontStyle2, NativeGraphicsUnit or both to the double.
    /// </summary>
    void Assign([In] ref T1 p0, double p1);

    void Assign([In] ref T1 p0, double p1, FontStyle2 p2);

    void Assign([In] ref T1 p0, double p1, NativeGraphicsUnit p2);

    void Assign([In] ref T1 p0, double p1, FontStyle2 p2, NativeGraphicsUnit p3);

    /// <summary>
    /// Takes the value by writable reference, so normalization replaces the caller's value in
    /// place.
    /// </summary>
    void Normalize(ref T1 p0);
}

[Category("Component")]
internal interface ISettings {
    [Category("Settings")]
    Version GetVersion();

    /// <summary>
    /// Measured in pixels, per its description; no range is enforced by the interface.
    /// </summary>
    [Category("Settings")]
    [Description("The width of the virtual browser in pixels.")]
    int ViewportWidth { get; set; }

    [Category("Settings")]
    [Description("A user name to be used for authentication.")]
    string UserName { get; set; }

    [Category("Settings")]
    [Description("A password to be used for authentication.")]
    string Password { get; set; }

    [Category("Settings")]
    [Description("Whether hyperlinks should be live.")]
    bool LiveHyperlinks { get; set; }

    [Category("Settings")]
    [Description("Whether form fields should be live.")]
    bool LiveFormFields { get; set; }

    [Category("Settings")]
    [Description("Whether movies and other active content should be live.")]
    bool LiveMovies { get; set; }

    [Category("Settings")]
    [Description("Whether the location of certain tags should be noted.")]
    bool RecordTagLocations { get; set; }

    [Category("Settings")]
    [Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
    bool DistinctFormValues { get; set; }

    [Category("Settings")]
    [Description("Whether font substitution should be used to reduce file size.")]
    bool UseFontSubstitution { get; set; }

    [Category("Settings")]
    [Description("Whether fonts should be embedded rather than referenced.")]
    bool EmbedFonts { get; set; }

    [Category("Settings")]
    [Description("Whether embedded fonts should be subset.")]
    bool SubsetFonts { get; set; }

    [Category("Settings")]
    [Description("Whether fonts with restricted licensing should be protected from embedding.")]
    bool ProtectRestrictedFonts { get; set; }

    [Category("Settings")]
    [Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
    int ImageQuality { get; set; }

    /// <summary>
    /// Given in milliseconds; PageRetryCount below sets how many further attempts follow a timeout
    /// or an invalid page.
    /// </summary>
    [Category("Settings")]
    [Description("The maximum amount of time allowed for obtaining a page (ms).")]
    int PageTimeout { get; set; }

    /// <summary>
    /// A page with fewer content items than this counts as invalid, which can trigger the retries
    /// set by PageRetryCount.
    /// </summary>
    [Category("Settings")]
    [Description("The minimum number of content items required for a page to be valid.")]
    int MinContentItems { get; set; }

    [Category("Settings")]
    [Description("The number of times a page should be retried if unavailable or invalid.")]
    int PageRetryCount { get; set; }

    [Category("Settings")]
    [Description("Whether content should be rendered in multipaged format.")]
    bool MultiPagedOutput { get; set; }

    [Category("Settings")]
    [Description("A script to be run after the page is loaded.")]
    string PostLoadScript { get; set; }

    [Category("Settings")]
    [Description("The request method for URL.")]
    RequestVerb RequestMethod { get; set; }

    [Category("Settings")]
    [Description("The CSS media to use.")]
    MediaType MediaType { get; set; }

    [Category("Settings")]
    [Description("Whether to enable JavaScript and VBScript.")]
    bool EnableScripting { get; set; }

    [Category("Settings")]
    [Description("Whether any proxy servers should re-request items of content.")]
    bool ProxyRefetch { get; set; }

    [Category("Settings")]
    [Description("Whether to improve the support for page-break-inside of avoid.")]
    bool AvoidPageBreakInside { get; set; }

    [Category("Settings")]
    [Description("Whether to improve the support for page break in table to prevent missing rows.")]
    bool TablePageBreakFix { get; set; }

    [Category("Settings")]
    [Description("Whether to disable the default background color.")]
    bool DisableBackground { get; set; }

    [Category("Settings")]
    [Description("Whether to disable the snap rounding of coordinates and lengths.")]
    bool DisableSnapRounding { get; set; }

    [Category("Settings")]
    [Description("The minimum width to be used for auto-sized pages.")]
    int MinAutoWidth { get; set; }

    /// <summary>
    /// Has no setter, so worker options can be changed only through the returned object, if its
    /// type allows it, and never by replacing it.
    /// </summary>
    [Category("Settings")]
    [Description("The options for new worker processes.")]
    WorkerSettings WorkerOptions { get; }

    [Category("Operation")]
    void Run();

    /// <summary>
    /// The second overload takes a second integer sequence and a bool; both overloads return an
    /// int.
    /// </summary>
    [Category("Operation")]
    int Process(IEnumerable<int> p0);

    [Category("Operation")]
    int Process(IEnumerable<int> p0, IEnumerable<int> p1, bool p2);

    /// <summary>
    /// These lookups take an int key and return arrays of names or rectangles, the next int, a
    /// label, or an index for a ConvertRequest.
    /// </summary>
    [Category("Operation")]
    string[] GetNames(int p0);

    [Category("Operation")]
    Rectangle2[] GetItems(int p0);

    [Category("Operation")]
    Rectangle2[] GetAltItems(int p0);

    [Category("Operation")]
    int GetNext(int p0);

    [Category("Operation")]
    string GetLabel(int p0);

    [Category("Operation")]
    int GetIndex(ConvertRequest p0);
}

/// <summary>
/// Regular is 0, meaning no bits set, so Bold | Italic is 3 and Bold | Underline | Strikeout is 13;
/// because HasFlag(Regular) is true for every value, test for Regular by comparing with it
/// directly.
/// </summary>
[Flags]
internal enum FontStyle2 {
    Regular = 0,
    Bold = 1,
    Italic = 2,
    Underline = 4,
    Strikeout = 8
}

/// <summary>
/// Auto layout lets the runtime reorder fields, so this struct cannot be marshalled to native code
/// and its field order must not be relied on.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct ItemMeasure {
    public double Length;

    public ColorValue2 Bounds;
}

internal interface IClipTarget {
    bool Owns(ReferenceHolder p0);

    void AddChild(ReferenceHolder p0);

    void RemoveChild(ReferenceHolder p0);
}

internal interface IFinalizable {
    void Finish();
}

/// <summary>
/// NativeAllocCallback, ProcCallback and ChildProcCallback deal in native-sized integers; if handed
/// to native code as function pointers, each delegate instance must stay referenced for as long as
/// native code may call it.
/// </summary>
internal delegate nint NativeAllocCallback(nint p0, IntPtrHandle p1, nint p2);

internal delegate void ProcCallback(NativePointer p0, nint p1);

/// <summary>
/// Sequential with Pack set to 1 keeps declared order with no padding: Left, Top, Right and Bottom
/// sit at offsets 0, 8, 16 and 24, Flags at 32, and the struct is 36 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct NativeBounds {
    public double Left;
    public double Top;
    public double Right;
    public double Bottom;
    public int Flags;
}

internal delegate void ChildProcCallback(nint p0, nint p1);

/// <summary>
/// The byte base type stores each mode in a single byte, which fits all seventeen values, 0 through
/// 16.
/// </summary>
internal enum NativeBlendMode : byte {
    Normal = 0,
    Multiply = 1,
    Screen = 2,
    Overlay = 3,
    Darken = 4,
    Lighten = 5,
    ColorDodge = 6,
    ColorBurn = 7,
    HardLight = 8,
    SoftLight = 9,
    Difference = 10,
    Exclusion = 11,
    Hue = 12,
    Saturation = 13,
    Color = 14,
    Luminosity = 15,
    /// <summary>
    /// Max is 16, the count of the sixteen modes above it, and has no counterpart in BlendMode2.
    /// </summary>
    Max = 16,
}
