using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Principal;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Internal.Gecko;

/// <summary>
/// Generic matcher contract. TryAccept takes its argument by reference, and the [In] attribute only
/// affects interop marshaling, so in managed calls an implementation can still change the caller's
/// T0.
/// </summary>
internal interface IRecordMatcher<T0> {
    bool TryMatch(string p0);
    bool TryMatch(Locator p0);
    string ToText();
    bool TryAccept([In] ref T0 p0);
    string GetNameAt(int p0);
    bool Contains(ItemProbe p0);
    int Compare(ItemProbe p0);
    int Measure(ItemProbe p0);
    int Rank(ItemProbe p0);
    int Score(ItemProbe p0);
}

/// <summary>
/// TryResolve follows the Try pattern. C# requires every implementation to assign p1 before
/// returning, even when it returns false, so callers should rely on p1 only after a true result.
/// </summary>
internal interface IPathResolver {
    bool TryResolve(string p0, out string p1);
    bool Accepts(string p0, string p1);
    bool Accepts(string p0, int p1);
}

/// <summary>
/// Both type parameters must be value types, so ControlPoint returns a copy. Changing a field of
/// that copy leaves the stored point unchanged until the whole value is assigned back through the
/// setter.
/// </summary>
internal interface IControlledShape<T0, T1> : IPairSource<T0, T1>, IValueBase<T0> where T0 : struct where T1 : struct {
    T0 ControlPoint { get; set; }
    Segment GetSegment(ushort p0);
}

internal interface IPathBuilder {
    PathSnapshot Snapshot();
    bool IsEmpty();
    IPathBuilder Clone();
    Intersection Intersect(ComparisonContext p0, Bounds p1);
    bool ContainsPoint(ComparisonContext p0, double p1, double p2);
    bool ContainsPoint(ComparisonContext p0, Intersection p1);
}

internal interface IStringFilter {
    bool IsAllowed(string p0);
}

/// <summary>
/// Any implementer must provide Flush and IsReady together with every member inherited from
/// IRenderState.
/// </summary>
internal interface IFlushableRenderState : IRenderState {
    void Flush();
    bool IsReady();
}

internal interface IStoredValueConverter<T0, T1> {
    T0 FromStored(T1 p0);
    T1 ToStored(T0 p0);
}

internal interface IAnnotationList {
    bool HasEntry(Annotation p0);
    void Add(Annotation p0);
    void Remove(Annotation p0);
}

/// <summary>
/// Because the surface is IDisposable, whoever obtains one owns it and should release it, typically
/// with a using statement, once drawing is done.
/// </summary>
internal interface IGraphicsSurface : IDisposable {
    Stroke GetStroke();
    Transform GetTransform();
    double GetLeft();
    double GetTop();
    double GetRight();
    double GetBottom();
    double GetWidth();
    double GetHeight();
    double GetScale();
    Paint GetPaint();
    Color2 GetColor();
    void SetColor(Color2 p0);
    int GetIndex(Transform p0);
    void SetStep(Transform p0, int p1);
    void SetLevel(Transform p0, int p1);
}

internal interface IItemAccessor<T0> {
    Color2 GetItemAt(IList<T0> p0, int p1);
}

internal interface IMetricsSource : IScalable, IColorable, IPrintable {
    double GetMetric();
}

/// <summary>
/// Each setter takes a nullable double, so null is a legal argument that an implementation must
/// handle alongside numeric values.
/// </summary>
internal interface IViewportOptions {
    bool IsSet();
    void SetMinimum(double? p0);
    void SetMaximum(double? p0);
    void SetOffset(double? p0);
    void SetSpacing(double? p0);
    void SetLabel(string p0);
}

internal interface IAtomFactory {
    Descriptor2 CreateNode(Mapping p0);
    Atom Intern(Atom p0);
    Atom Intern(string p0);
}

internal interface IGeckoEngine {
    Version GetVersion(GeckoWorker.BaseOptions p0);
    void AddImage(string p0, double p1, double p2, GeckoWorker.AddImageUrlOptions p3, ImageTarget p4);
}

internal interface IFlagHolder {
    bool GetVisible();
    void SetVisible(bool p0);
    bool GetLocked();
    void SetLocked(bool p0);
    bool GetHidden();
    void SetHidden(bool p0);
}

/// <summary>
/// The IStateCheckable constraint lets generic code call CheckState on NPtr without a cast.
/// </summary>
internal interface INativeHandleHolder<T0> where T0 : IStateCheckable {
    T0 NPtr { get; }
}

internal interface IRenderOptionsProvider : IColorable, IPrintable {
    StyleSet GetRenderContext();
    FilterSet GetFilter();
}

internal interface IScalarTransform {
    bool IsInRange(double p0);
    bool IsNegligible(double p0);
    double Normalize(double p0);
    double Scale(double p0);
}

internal interface IPaintable : IStateCheckable {
    void Repaint();
}

/// <summary>
/// Members take implicit values from zero in declared order, ExtGState 0 through Properties 7, so
/// reordering them changes any stored or compared numeric value.
/// </summary>
internal enum ResourceType {
    ExtGState,
    ColorSpace,
    Pattern,
    Shading,
    XObject,
    Font,
    ProcSet,
    Properties
}

/// <summary>
/// The byte base type caps values at 255. Unassigned members continue from the previous one:
/// AntiAliasedBitmapTile is 64, so AntiAliasedBitmap is 65, AliasedBitmapTile 66 and AliasedBitmap
/// 67, while Default takes byte.MaxValue, 255.
/// </summary>
internal enum BrushKind : byte {
    Solid = 0,
    LinearGradient = 16,
    RadialGradient = 18,
    FocalGradient = 19,
    AntiAliasedBitmapTile = 64,
    AntiAliasedBitmap,
    AliasedBitmapTile,
    AliasedBitmap,
    Default = byte.MaxValue
}

/// <summary>
/// Auto layout lets the runtime reorder fields, which also means this struct cannot be marshaled to
/// unmanaged code. Its default value has IsCaseSensitive false, Comparer and Label null, and
/// Threshold 0.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct ComparisonOptions {
    public bool IsCaseSensitive;
    public StringComparer Comparer;
    public string Label;
    public double Threshold;
}

internal interface IItemLookup<T0> {
    Item GetItem(IList<T0> p0, int p1);
}

/// <summary>
/// GetEnumerator returns the typed cursor, while GetCursor from ICursorSource returns the untyped
/// base, so implementations supply both views of the same sequence.
/// </summary>
internal interface IRecordSequence<T0> : ICursorSource {
    IRecordCursor<T0> GetEnumerator();
}

internal interface IRecordCursor<T0> : IEnumeratorBase, IRenderFinisher {
    /// <summary>
    /// SpecialName flags the method as having special meaning to compilers and tools, the same way
    /// property accessors are flagged.
    /// </summary>
    [SpecialName]
    T0 ReadCurrent();
}

/// <summary>
/// Every field is a reference type, so copying this struct copies only the references. All copies
/// share the same list, array and dictionary, and a default instance holds three nulls.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct CacheState {
    public List<PageRecord> Pages;
    public int[] Codes;
    public Dictionary<string, int> Indexes;
}

internal interface IMeasurable : ISourceProvider {
    double GetRatio();
    double GetOffset();
    int GetPriority();
}

/// <summary>
/// Values run from 0 to 4 in declared order, starting at Default and ending at Error.
/// </summary>
internal enum LogLevel {
    Default,
    Verbose,
    Info,
    Warning,
    Error
}

/// <summary>
/// All methods take the state by reference, so implementations work on the caller's T0 directly
/// rather than on a copy. TryReadMarker and TryWriteMarker can likewise replace the caller's
/// Marker.
/// </summary>
internal interface IStateHandler<T0> {
    void Apply(ref T0 p0, Flags p1);
    void Revert(ref T0 p0, Flags p1);
    bool TryRead(ref T0 p0, Flags p1);
    bool TryWrite(ref T0 p0, Flags p1);
    bool TryReadMarker(ref T0 p0, ref Marker p1);
    bool TryWriteMarker(ref T0 p0, ref Marker p1);
}

internal interface ICharacterMap<T0> : IBuffer<T0> {
    T0 GetAt(int p0);
    T0 GetAt(char p0, char p1);
    int IndexOf(T0 p0);
}

/// <summary>
/// The constraints require T1 to be both a handle holder and a list of T0. GetSource therefore
/// returns a collection that exposes its own NPtr, and each of its entries exposes one too.
/// </summary>
internal interface IChainedSource<T0, T1> where T0 : INativeHandleHolder<ParseNode> where T1 : INativeHandleHolder<ParseNode>, IList<T0> {
    T1 GetSource();
}

/// <summary>
/// ComImport with InterfaceIsIUnknown makes the runtime treat this as a native COM interface
/// identified by the given GUID. Member order must match the native vtable exactly, so adding,
/// removing or reordering methods breaks calls.
/// </summary>
[ComImport]
[Guid("00000127-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IComBridge : IComUnknown {
    /// <summary>
    /// The marshaler sizes p2 from the p0 argument combined with SizeConst, so the count passed and
    /// the array length must agree with what the native side reads or writes.
    /// </summary>
    void ReadBatch(uint p0, int p1, [MarshalAs(UnmanagedType.LPArray, SizeConst = 1, SizeParamIndex = 0)] Element[] p2, out Descriptor p3);
}

/// <summary>
/// Auto layout rules out passing this struct to unmanaged code, the same as the other structs in
/// this file.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct PositionedValue {
    public double Weight;
    public Location Offset;
}

internal interface IStateCheckable {
    bool CheckState();
}

internal interface ICursorSource {
    IEnumeratorBase GetCursor();
}

internal delegate Output ResultFactory();

/// <summary>
/// Category and Description come from System.ComponentModel and are metadata for designers and
/// property grids. They do not change how the delegate is invoked.
/// </summary>
[Category("Settings")]
[Description("The delegate called during HTML rendering.")]
internal delegate void RenderCallback(Document p0, RenderContext p1);

internal interface IRenderFinisher {
    void Finish();
}

internal interface ISourceProvider {
    ProviderBase GetProvider();
}

internal interface IRefProvider {
    Handler GetHandler();
}

internal interface IReader<T0, T1> where T1 : IStateCheckable {
    T0 Read(StreamModel.Token p0);
}

/// <summary>
/// The attributes are descriptive metadata only. Members take implicit values from 0 in declared
/// order, MSHtml 0 through Chrome146 7, so new engines go at the end to keep existing numeric
/// values stable.
/// </summary>
[Category("Settings")]
[Description("The engine to use for HTML parsing and layout.")]
internal enum EngineKind {
    [Category("Settings")]
    [Description("Rendering engine used in Microsoft Internet Explorer.")]
    MSHtml,
    [Category("Settings")]
    [Description("Rendering engine used in Mozilla Firefox.")]
    Gecko,
    [Category("Settings")]
    [Description("Rendering engine used in Google Chrome version 65.")]
    Chrome65,
    [Category("Settings")]
    [Description("Rendering engine used in Google Chrome version 86.")]
    Chrome86,
    [Category("Settings")]
    [Description("Rendering engine used in WebKit HTML to PDF.")]
    WebKit,
    [Category("Settings")]
    [Description("Rendering engine used in Google Chrome version 117.")]
    Chrome117,
    [Category("Settings")]
    [Description("Rendering engine used in Google Chrome version 123.")]
    Chrome123,
    [Category("Settings")]
    [Description("Rendering engine used in Google Chrome version 145.")]
    Chrome146
}

/// <summary>
/// T3 is a value type, so StartPoint and ReadStartPoint hand back copies. The three
/// class-constrained parameters can hold null values.
/// </summary>
internal interface IGraphShape<T0, T1, T2, T3> where T0 : class where T1 : class where T2 : class where T3 : struct {
    StyleMap<T0, T1> Style { get; }
    T3 StartPoint { get; }
    T3 ReadStartPoint();
    Segment FindSegment(ushort p0);
    Segment FindSegmentAt(ushort p0);
    List<T2> Edges { get; }
}

/// <summary>
/// Connectors are disposable like IGraphicsSurface, so the owner must dispose one after its last
/// Execute call.
/// </summary>
internal interface IConnector : IDisposable {
    Outcome Execute(string p0, Arguments p1);
}

/// <summary>
/// A default instance has Index, Start and End all zero.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct TimingInfo {
    public int Index;
    public long Start;
    public long End;
}

internal interface IStreamWriter {
    void Close();
    void Write(byte[] p0, int p1, int p2);
}

/// <summary>
/// The Category attribute on the interface groups it for designers. Within it, Settings members are
/// described properties and Operation members are methods.
/// </summary>
[Category("Component")]
internal interface IBrowserSettings {
    [Category("Settings")]
    [Description("The minimum width to be used for auto-sized pages.")]
    int MinimumPageWidth { get; set; }
    [Category("Settings")]
    [Description("The width of the virtual browser in pixels.")]
    int ViewportWidth { get; set; }
    [Category("Settings")]
    [Description("The base URL to use for all relative URLs in the page.")]
    string BaseUrl { get; set; }
    [Category("Settings")]
    [Description("Whether hyperlinks should be live.")]
    bool LiveHyperlinks { get; set; }
    [Category("Settings")]
    [Description("Ignores certificate-related errors. Default is true.")]
    bool IgnoreCertificateErrors { get; set; }
    [Category("Settings")]
    [Description("The CSS media to use.")]
    MediaType CssMedia { get; set; }
    [Category("Settings")]
    [Description("Whether to enable JavaScript and VBScript.")]
    bool EnableScripts { get; set; }
    [Category("Settings")]
    [Description("Whether form fields should be live.")]
    bool LiveFormFields { get; set; }
    [Category("Settings")]
    [Description("Whether the location of certain tags should be noted.")]
    bool TrackTagLocations { get; set; }
    /// <summary>
    /// This property is nullable, so implementations have a third state, null, besides true and
    /// false. TrackNames below works the same way.
    /// </summary>
    [Category("Settings")]
    [Description("Whether HTML ID attributes should be tracked to allow internal links to be resolved.")]
    bool? TrackIds { get; set; }
    [Category("Settings")]
    [Description("Whether HTML name attributes should be tracked to allow internal links to be resolved.")]
    bool? TrackNames { get; set; }
    [Category("Settings")]
    [Description("Whether to hide background graphics on a page.")]
    bool HideBackgrounds { get; set; }
    [Category("Settings")]
    [Description("The maximum amount of time allowed for obtaining a page (ms).")]
    int PageTimeout { get; set; }
    [Category("Settings")]
    [Description("The number of times a page should be retried if unavailable or invalid.")]
    int RetryCount { get; set; }
    [Category("Settings")]
    [Description("The maximum interval to wait.for paint prior to assuming page is rendered (ms).")]
    int PaintWaitInterval { get; set; }
    [Category("Settings")]
    [Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
    int RepaintMaxWait { get; set; }
    [Category("Settings")]
    [Description("A script to be run after the page is loaded.")]
    string PostLoadScript { get; set; }
    [Category("Operation")]
    void Reset();
    [Category("Operation")]
    string[] GetMessages(int p0);
    [Category("Operation")]
    Frame[] GetFrames(int p0);
    [Category("Operation")]
    Frame[] GetLinks(int p0);
    [Category("Operation")]
    int GetStatusCode(int p0);
    [Category("Operation")]
    string GetPageText(int p0);
    /// <summary>
    /// Get-only, so callers cannot assign a new value here. FireShield further down is read-only in
    /// the same way.
    /// </summary>
    [Category("Settings")]
    [Description("The options for new worker processes.")]
    WorkerConfig WorkerOptions { get; }
    [Category("Operation")]
    int Convert(ConversionInput p0);
    [Category("Settings")]
    [Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
    FileAccessPolicy FireShield { get; }
    [Category("Settings")]
    [Description("Whether a proxy server should be used. This property is false by default as the search for proxy server settings can reduce performance.")]
    bool UseProxy { get; set; }
}

/// <summary>
/// The metadata matches RenderCallback. The second parameter is an untyped object, so handlers must
/// check its runtime type before using it.
/// </summary>
[Category("Settings")]
[Description("The delegate called during HTML rendering.")]
internal delegate void LogCallback(string p0, object p1);
