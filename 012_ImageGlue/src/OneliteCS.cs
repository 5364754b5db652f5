/*
 * Declares shared contracts, enums and small data structs that other code implements or passes
 * around. None of the types here has behaviour of its own. The largest pieces are a generic
 * adapter whose methods expose a nested path model without naming its concrete types, two
 * settings-and-operation interfaces for HTML rendering engines, and a COM import interface.
 * Several enums pin explicit numeric values, so their numbers form part of the contract as well as
 * their names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// A connection of type byp passes through three calls, and only TryHandle gives a result back to
/// the caller: a bool. OnOpen and OnClose return nothing.
/// </summary>
internal interface IConnectionHandler
{
    bool TryHandle(byp connection);

    void OnOpen(byp connection);

    void OnClose(byp connection);
}

/// <summary>
/// Backed by int. None is 0 and DeviceGray is 1, then numbering jumps to 3 for DeviceRGB and rises
/// by one up to Indexed at 9, so 2 has no name. Casting 2 to this type still succeeds but yields an
/// unnamed value that no case for a named member matches.
/// </summary>
internal enum ModuleFlags
{
    None,
    DeviceGray,
    DeviceRGB = 3,
    DeviceCMYK = 4,
    CalGray = 5,
    CalRGB = 6,
    ICCBased = 7,
    Lab = 8,
    Indexed = 9,
}

/// <summary>
/// Stored in one byte, so every value lies in 0 to 255. Default takes the top value, and the named
/// values leave gaps; for example, nothing sits between Solid at 0 and LinearGradient at 16.
/// </summary>
internal enum FillType : byte
{
    Solid,
    LinearGradient = 16, // 0x10
    RadialGradient = 18, // 0x12
    FocalGradient = 19, // 0x13
    AntiAliasedBitmapTile = 64, // 0x40
    AntiAliasedBitmap = 65, // 0x41
    AliasedBitmapTile = 66, // 0x42
    AliasedBitmap = 67, // 0x43
    Default = 255, // 0xFF
}

/// <summary>
/// The thirteen type arguments supply the concrete types of a nested path model. A path T0 exposes
/// a T10 list of T1 items, an item is mapped to a T11 list of T2 parts, and T12 is a list of
/// ControlPointInfo. The IList constraints let callers index, count and insert into those three
/// collections directly, alongside the Insert methods declared here.
/// </summary>
internal interface PathFactory<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12> where T10 : IList<T1> where T11 : IList<T2> where T12 : IList<ControlPointInfo>
{
    T0 CreateDefault();

    T0 CreateFromBox(BoundingBox box);

    bool IsEmpty(T0 path);

    cau GetState(T0 path);

    void SetState(T0 path, cau state);

    BoundingBox GetOptions(T0 path);

    double GetScale(T0 path);

    /// <summary>
    /// Clone and Normalize both return a T0 instead of being void. Code written against this
    /// interface should therefore keep the returned path, since an implementation may hand back
    /// either the argument or a new object.
    /// </summary>
    T0 Clone(T0 path);

    T0 Normalize(T0 path);

    void InsertItem(T10 items, int index, T1 item);

    /// <summary>
    /// Takes a StringBuilder and an indent yet also returns a string. The same shape repeats as
    /// AppendText2 for items and AppendText3 for parts, giving one text-dump method per level of
    /// the model.
    /// </summary>
    string AppendText(T0 path, StringBuilder builder, string indent);

    bool HasItems(T0 path);

    /// <summary>
    /// GetChildren and GetItems have identical signatures, and both yield a T10 list for a path.
    /// </summary>
    T10 GetChildren(T0 path);

    T10 GetItems(T0 path);

    bool IsEmpty3(T10 items);

    T0 Merge(T0 first, T0 second);

    T1 CreateItem();

    bool IsEmpty2(T1 item);

    ControlPointInfo GetValue(T1 item);

    void SetValue(T1 item, ControlPointInfo value);

    bool IsVisible(T1 item);

    void SetVisible(T1 item, bool visible);

    bool IsLocked(T1 item);

    void SetLocked(T1 item, bool locked);

    T1 Clone2(T1 item);

    T1 Normalize2(T1 item);

    void InsertEntry(T11 parts, int index, T2 part);

    string AppendText2(T1 item, StringBuilder builder, string indent);

    bool HasChildren(T1 item);

    /// <summary>
    /// Finding an item's parts takes the containing T10 list as well as the item, so a caller must
    /// hold the list the item came from. GetRangeCopy has the same inputs and output type.
    /// </summary>
    T11 GetRange(T10 items, T1 item);

    T11 GetRangeCopy(T10 items, T1 item);

    bool IsEmpty4(T11 parts);

    /// <summary>
    /// A T2 part stands for one of seven kinds, T3 through T9. Each ToPart overload wraps one kind
    /// into a part, and the TryGet methods below unwrap it, returning a bool next to the out value.
    /// </summary>
    T2 ToPart(T3 node);

    T2 ToPart(T4 nodes);

    T2 ToPart(T5 triangle);

    T2 ToPart(T6 triangles);

    T2 ToPart(T7 segment);

    T2 ToPart(T8 segments);

    T2 ToPart(T9 shape);

    /// <summary>
    /// The Try method suffixes do not follow type order: TryGetPart4 yields T3, TryGetPart2 T4,
    /// TryGetTriangle T5, TryGetPart5 T6, TryGetPart3 T7, TryGetPart6 T8 and TryGetPart T9. Choose
    /// by out parameter type, not by suffix.
    /// </summary>
    bool TryGetPart4(T2 part, out T3 node);

    bool TryGetPart2(T2 part, out T4 nodes);

    bool TryGetTriangle(T2 part, out T5 triangle);

    bool TryGetPart5(T2 part, out T6 triangles);

    bool TryGetPart3(T2 part, out T7 segment);

    bool TryGetPart6(T2 part, out T8 segments);

    bool TryGetPart(T2 part, out T9 shape);

    /// <summary>
    /// Single-element kinds are built from ControlPointInfo values plus a bool: one point for T3,
    /// start, control and end for T5, and start and end for T7. Their list counterparts T4, T6 and
    /// T8 come from the CreateEmpty methods and take no arguments.
    /// </summary>
    T3 CreateNode(ControlPointInfo point, bool flag);

    T4 CreateEmptyNode();

    T5 CreateTriangle(ControlPointInfo start, ControlPointInfo control, ControlPointInfo end, bool flag);

    T6 CreateEmptyTriangle();

    T7 CreateSegment(ControlPointInfo start, ControlPointInfo end, bool flag);

    T8 CreateEmptySegment();

    /// <summary>
    /// CreateShape is the only factory taking a size, a width, a closed state and a color. Each of
    /// these has a getter and setter at the end of the interface, and SetPoint2 pairs with the
    /// GetPoint overload for T9.
    /// </summary>
    T9 CreateShape(
        ControlPointInfo point,
        PageSize size,
        double width,
        bool closed,
        cam color,
        bool flag);

    /// <summary>
    /// There is one clone method per type: Clone3 for parts, then Clone4 through Clone10 for T3
    /// through T9 in that order.
    /// </summary>
    T2 Clone3(T2 part);

    T3 Clone4(T3 node);

    T4 Clone5(T4 nodes);

    T5 Clone6(T5 triangle);

    T6 Clone7(T6 triangles);

    T7 Clone8(T7 segment);

    T8 Clone9(T8 segments);

    T9 Clone10(T9 shape);

    /// <summary>
    /// Normalizing is offered only for the three list kinds T4, T6 and T8, and like Normalize each
    /// returns its result.
    /// </summary>
    T4 Normalize3(T4 nodes);

    T6 Normalize4(T6 triangles);

    T8 Normalize5(T8 segments);

    void InsertPoint(T12 points, int index, ControlPointInfo point);

    bool GetFlag(T2 part);

    void SetFlag(T2 part, bool value);

    string AppendText3(T2 part, StringBuilder builder, string indent);

    ControlPointInfo GetPoint(T3 node);

    void SetPoint(T3 node, ControlPointInfo point);

    /// <summary>
    /// Point lists for the list kinds are reached like item parts, by passing the containing T11
    /// list along with the element. The copying lookups share the overloaded name GetSubsetCopy,
    /// while the others are GetSubset, GetSubset2 and GetSubset3.
    /// </summary>
    T12 GetSubset(T11 parts, T4 nodes);

    T12 GetSubsetCopy(T11 parts, T4 nodes);

    ControlPointInfo GetStart(T5 triangle);

    void SetStart(T5 triangle, ControlPointInfo point);

    ControlPointInfo GetEnd(T5 triangle);

    void SetEnd(T5 triangle, ControlPointInfo point);

    /// <summary>
    /// The control point is the value passed in the middle position of CreateTriangle.
    /// </summary>
    ControlPointInfo GetControl(T5 triangle);

    void SetControl(T5 triangle, ControlPointInfo point);

    T12 GetSubset2(T11 parts, T6 triangles);

    T12 GetSubsetCopy(T11 parts, T6 triangles);

    ControlPointInfo GetStart2(T7 segment);

    void SetStart2(T7 segment, ControlPointInfo point);

    ControlPointInfo GetEnd2(T7 segment);

    void SetEnd2(T7 segment, ControlPointInfo point);

    T12 GetSubset3(T11 parts, T8 segments);

    T12 GetSubsetCopy(T11 parts, T8 segments);

    bool IsEmpty5(T12 points);

    ControlPointInfo GetPoint(T9 shape);

    void SetPoint2(T9 shape, ControlPointInfo point);

    PageSize GetStyle(T9 shape);

    void SetStyle(T9 shape, PageSize size);

    double GetWidth(T9 shape);

    void SetWidth(T9 shape, double width);

    bool IsClosed(T9 shape);

    void SetClosed(T9 shape, bool closed);

    cam GetColor(T9 shape);

    void SetColor(T9 shape, cam color);
}

/// <summary>
/// Converts in both directions between a native T0 and a stored T1. The interface itself sets no
/// rule that ToStored and FromStored undo each other.
/// </summary>
internal interface IStorageConverter<T0, T1>
{
    T0 FromStored(T1 storableObject);

    T1 ToStored(T0 nativeObject);
}

internal interface IDocumentParser
{
    /// <summary>
    /// Receives raw bytes together with an Encoding, so the parser is handed the text decoding
    /// rather than the caller.
    /// </summary>
    nl Parse(byte[] data, Encoding encoding);
}

/// <summary>
/// LayoutKind.Auto lets the runtime reorder these fields, so the struct has no fixed memory layout
/// for passing to unmanaged code. It bundles a cig transform, a 64-bit timestamp, int flags and an
/// AtomDictionary in Owner.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct TransformEntry
{
    public cig Transform;
    public long Timestamp;
    public int Flags;
    public AtomDictionary Owner;
}

internal delegate chj ValueFactory();

/// <summary>
/// Both type parameters must be reference types, so a default TaggedPair has Primary, Secondary and
/// Tag all null. Primary and Secondary share the type T0.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct TaggedPair<T0, T1> where T0 : class where T1 : class
{
    public T0 Primary;
    public T0 Secondary;
    public T1 Tag;
}

/// <summary>
/// The Category and Description attributes from System.ComponentModel are metadata that designers
/// and property grids read. They do not change what the members do.
/// </summary>
[Category("Component")]
internal interface IHtmlEngine
{
    [Category("Settings")]
    [Description("The width of the virtual browser in pixels.")]
    int VirtualBrowserWidth
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("A user name to be used for authentication.")]
    string UserName
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("A password to be used for authentication.")]
    string Password
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether hyperlinks should be live.")]
    bool LiveHyperlinks
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether form fields should be live.")]
    bool LiveFormFields
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether movies and other active content should be live.")]
    bool LiveActiveContent
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether the location of certain tags should be noted.")]
    bool NoteTagLocations
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
    bool AllowNewWindows
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
    bool DistinctFormValues
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether font substitution should be used to reduce file size.")]
    bool FontSubstitution
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether fonts should be embedded rather than referenced.")]
    bool EmbedFonts
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether embedded fonts should be subset.")]
    bool SubsetFonts
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether fonts with restricted licensing should be protected from embedding.")]
    bool ProtectRestrictedFonts
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
    int ImageQuality
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The maximum amount of time allowed for obtaining a page (ms).")]
    int PageTimeout
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The minimum number of content items required for a page to be valid.")]
    int MinContentItems
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The number of times a page should be retried if unavailable or invalid.")]
    int RetryCount
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether content should be rendered in multipaged format.")]
    bool MultiPagedFormat
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether content should be rendered in multipaged format.")]
    bool MultiPagedOutput
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Additional HTTP headers to send in the request.")]
    string ExtraHeaders
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The user-agent string.")]
    string UserAgent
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

    [Category("Settings")]
    [Description("The request method for URL.")]
    bsc RequestMethod
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether to disable automatic cookies.")]
    bool DisableCookies
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether to reload page.")]
    bool ReloadPage
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The conditions under which to coerce a vector output.")]
    bcd VectorCoercionConditions
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The conditions under which to disable vector-output coercion.")]
    bcd VectorCoercionDisableConditions
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether to host a WebBrowser control.")]
    bool HostBrowserControl
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether to deactivate the WebBrowser.")]
    bool DeactivateBrowser
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The method for loading URI/HTML.")]
    dhb LoadMethod
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The module for obtaining URI/HTML data.")]
    bqf ContentFetcher
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether to enable JavaScript and VBScript.")]
    bool EnableScripting
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether to enable ActiveX.")]
    bool EnableActiveX
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether to enable Java.")]
    bool EnableJava
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether to enable Video.")]
    bool EnableVideo
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether to resynchronize page.")]
    bool Resynchronize
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether any proxy servers should re-request items of content.")]
    bool ProxyReRequest
    {
        get;
        set;
    }

    /// <summary>
    /// UseTheme and NoTheme are get-only, unlike most settings here, so this interface can read
    /// them but not set them.
    /// </summary>
    [Category("Settings")]
    [Description("Whether to use theme.")]
    bool UseTheme
    {
        get;
    }

    [Category("Settings")]
    [Description("Whether not to use theme.")]
    bool NoTheme
    {
        get;
    }

    [Category("Settings")]
    [Description("Whether the page cache should be searched first.")]
    bool SearchCacheFirst
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The length of time that pages can be held in the cache (ms).")]
    int CacheDuration
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The number of pages that can be held in the cache.")]
    int CacheCount
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The maximum size at which an image may be regarded as atomic.")]
    int AtomicImageSize
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether HTML pages are marked up before conversion to PDF.")]
    bool MarkupBeforeConversion
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether HTML layout is checked and adjusted for optimal output to PDF.")]
    bool LayoutCheck
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("Whether to automatically clip redundant content at the end of the page.")]
    bool AutoClip
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The minimum width to be used for auto-sized pages.")]
    int MinAutoWidth
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The percentage of the current drawing area in which HTML breaks can occur.")]
    int BreakPercentage
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The page break logic for HTML.")]
    cgx PageBreakLogic
    {
        get;
        set;
    }

    /// <summary>
    /// Get-only, so the ue object cannot be replaced through this interface.
    /// </summary>
    [Category("Settings")]
    [Description("The options for new worker processes.")]
    ue WorkerOptions
    {
        get;
    }

    [Category("Settings")]
    [Description("The delegate called during HTML rendering.")]
    HtmlRenderCallback RenderingCallback
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The delegate called during HTML rendering.")]
    HtmlRenderHandler RenderingHandler
    {
        get;
        set;
    }

    /// <summary>
    /// The two ApplyFlags overloads take one or two bools, and no Description attribute states
    /// their effect.
    /// </summary>
    [Category("Settings")]
    void ApplyFlags(bool value);

    [Category("Settings")]
    void ApplyFlags(bool first, bool second);

    [Category("Operation")]
    void Convert();

    [Category("Operation")]
    void Reset();

    [Category("Operation")]
    void Cancel();

    [Category("Operation")]
    int SelectPages(IEnumerable<int> pages);

    /// <summary>
    /// The longer SelectPages overload adds a set of excluded pages and an append switch. Both
    /// overloads return an int.
    /// </summary>
    [Category("Operation")]
    int SelectPages(
        IEnumerable<int> pages,
        IEnumerable<int> excludedPages,
        bool append);

    /// <summary>
    /// Each page query takes an int page and returns, for that page, names, content geometry, link
    /// geometry, a status code or an info string.
    /// </summary>
    [Category("Operation")]
    string[] GetPageNames(int page);

    [Category("Operation")]
    PageGeometry[] GetPageContents(int page);

    [Category("Operation")]
    PageGeometry[] GetPageLinks(int page);

    [Category("Operation")]
    int GetPageStatus(int page);

    [Category("Operation")]
    string GetPageInfo(int page);
}

internal interface IPageInfo
{
    dgq GetPageSize();

    btq GetPageBox();

    /// <summary>
    /// Returns twenty doubles through out parameters, so a caller must declare twenty variables and
    /// pass them in the order m0 to m19.
    /// </summary>
    void GetMatrix(
        out double m0,
        out double m1,
        out double m2,
        out double m3,
        out double m4,
        out double m5,
        out double m6,
        out double m7,
        out double m8,
        out double m9,
        out double m10,
        out double m11,
        out double m12,
        out double m13,
        out double m14,
        out double m15,
        out double m16,
        out double m17,
        out double m18,
        out double m19);

    BoxStyle Transform(BoxStyle style);

    bool IsLandscape();

    bool IsEncrypted();

    bool HasForms();

    bool HasAnnotations();

    double GetScale();
}

/// <summary>
/// Auto layout again: pairs a double weight with a BoxStyle offset, and the field order in memory
/// is left to the runtime.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct WeightedStyle
{
    public double Weight;
    public BoxStyle Offset;
}

/// <summary>
/// ComImport with this Guid binds the interface to an existing COM interface by that identifier.
/// With InterfaceIsIUnknown, declaration order maps methods to vtable slots after the IUnknown
/// methods, so reordering or inserting members changes which native method a call reaches.
/// </summary>
[Guid("00000127-0000-0000-C000-000000000046")]
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IComStreamSource : IComConnectable
{
    /// <summary>
    /// SizeParamIndex = 0 tells the marshaler to take the length of values from the count argument.
    /// The result comes back as an IntPoint through the out parameter.
    /// </summary>
    void Process(uint count, int flags, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] ComVariant[] values, out IntPoint result);
}

/// <summary>
/// Given a list and an index, returns a Point2D. The signature states no rule on whether the index
/// must be in range.
/// </summary>
internal interface IRangeSelector<T0>
{
    Point2D GetRange(IList<T0> items, int index);
}

internal interface IReadyCheck
{
    bool IsReady();
}

internal interface IBoundsProvider
{
    vx GetResult();
}

/// <summary>
/// The sender arrives as a plain object, and the arguments arrive as an aaj.
/// </summary>
internal delegate void CommandReceivedHandler(object fromClient, aaj commandArguments);

/// <summary>
/// Covers several settings that IHtmlEngine also has under other names, such as BrowserWidth beside
/// VirtualBrowserWidth and LoadTimeout beside PageTimeout. The two interfaces are separate, with no
/// inheritance between them.
/// </summary>
[Category("Component")]
internal interface IBrowserEngine
{
    [Description("The width of the virtual browser in pixels.")]
    [Category("Settings")]
    int BrowserWidth
    {
        get;
        set;
    }

    [Description("Whether hyperlinks should be live.")]
    [Category("Settings")]
    bool LiveLinks
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The CSS media to use.")]
    aqh MediaType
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

    [Description("Whether to hide background graphics on a page.")]
    [Category("Settings")]
    bool HideBackground
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The maximum amount of time allowed for obtaining a page (ms).")]
    int LoadTimeout
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("The number of times a page should be retried if unavailable or invalid.")]
    int RetryAttempts
    {
        get;
        set;
    }

    [Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
    [Category("Settings")]
    int RepaintTimeout
    {
        get;
        set;
    }

    [Category("Settings")]
    [Description("A script to be run after the page is loaded.")]
    string LoadedScript
    {
        get;
        set;
    }

    [Category("Operation")]
    void Cancel();

    [Category("Operation")]
    int GetPageStatus(int page);

    [Category("Settings")]
    [Description("The options for new worker processes.")]
    ue ProcessOptions
    {
        get;
    }

    /// <summary>
    /// Configure takes a dfk settings object and returns an int.
    /// </summary>
    [Category("Operation")]
    int Configure(dfk settings);

    [Category("Settings")]
    [Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
    kf FireShieldSettings
    {
        get;
    }
}

/// <summary>
/// Both type parameters must be value types. Resolve maps a T0 key to a T1, while the overload that
/// adds a ushort glyph returns a ControlPointInfo instead.
/// </summary>
internal interface IGenericLink<T0, T1> : IValueHolder<T0> where T0 : struct where T1 : struct
{
    T1 Resolve(T0 key);

    ControlPointInfo Resolve(ushort glyph, T0 key);
}

/// <summary>
/// Byte-backed. String through ConstantIndex16 take 0 to 9 in order, then Unknown jumps to 128 and
/// Object follows at 129.
/// </summary>
internal enum PushValueType : byte
{
    String,
    Single,
    Null,
    Undefined,
    Register,
    Boolean,
    Double,
    Int32,
    ConstantIndex8,
    ConstantIndex16,
    Unknown = 128, // 0x80
    Object,
}

internal interface IValueSource
{
    bool HasValue();

    object GetValue();

    void Clear();
}

/// <summary>
/// GetFamily returns T1 by reference, so a caller can change the stored T1 in place instead of a
/// copy. T1 must implement ITokenMatcher over itself.
/// </summary>
internal interface IFontFamilyStore<T0, T1> where T1 : ITokenMatcher<T1>
{
    ref T1 GetFamily(T0 family);

    T0 NewFontFamily();
}

/// <summary>
/// This GetValue has the same name and empty parameter list as IValueSource.GetValue, differing
/// only in return type. A class implementing both must therefore implement at least one of them
/// explicitly.
/// </summary>
internal interface ITypedValueSource<T0> : IValueSource, IFlushable
{
    [SpecialName]
    T0 GetValue();
}

internal interface IOutputSink
{
    void Flush();

    void Write(byte[] buffer, int offset, int count);
}

/// <summary>
/// Adds a Write that takes a ref bool completed, which the callee can set, and a Write that takes
/// the buffer as a native-sized integer with a count but no offset.
/// </summary>
internal interface IBufferedSink : IOutputSink, IReadyState
{
    void Write(
        byte[] buffer,
        int offset,
        int count,
        ref bool completed);

    void Write(nint buffer, int count);
}

/// <summary>
/// Has no StructLayout attribute, so the C# default sequential layout for structs keeps Left, Top,
/// Right and Bottom in declaration order. Moving a field changes that layout.
/// </summary>
internal struct ComBinary
{
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
}

/// <summary>
/// Members take 0 to 4 in declaration order, from Default up to Error.
/// </summary>
internal enum LogLevel
{
    Default,
    Verbose,
    Info,
    Warning,
    Error,
}

/// <summary>
/// Each side setter takes a double?, so null can be passed as a value distinct from zero. The unit
/// is given separately as a string.
/// </summary>
internal interface IRectSettings
{
    bool IsReady();

    void SetLeft(double? value);

    void SetTop(double? value);

    void SetRight(double? value);

    void SetBottom(double? value);

    void SetUnit(string unit);
}

/// <summary>
/// Members take implicit values 0 to 7 in declaration order, from Pushbutton up to Unknown.
/// </summary>
[Description("FieldType Enumeration.")]
[Category("Settings")]
internal enum FieldType
{
    [Category("Settings")]
    [Description("Pushbutton Type.")]
    Pushbutton,
    [Category("Settings")]
    [Description("Checkbox Type.")]
    Checkbox,
    [Category("Settings")]
    [Description("Radio Type.")]
    Radio,
    [Category("Settings")]
    [Description("Text Type.")]
    Text,
    [Category("Settings")]
    [Description("List Type.")]
    List,
    [Category("Settings")]
    [Description("Combo Type.")]
    Combo,
    [Category("Settings")]
    [Description("Signature Type.")]
    Signature,
    [Category("Settings")]
    [Description("Unknown Type.")]
    Unknown,
}

/// <summary>
/// Members take implicit values 0 to 15 in declaration order, so inserting a member shifts the
/// number of every later member.
/// </summary>
[Description("UnitType Enumeration.")]
[Category("Settings")]
internal enum UnitType
{
    [Description("PostScript Points - 1/72 of an Inch.")]
    [Category("Settings")]
    Points,
    [Description("Twentieths of a Point - 1/20 of a PostScript Point.")]
    [Category("Settings")]
    Twips,
    [Description("Didot Points - 1/72 of a French Royal Inch.")]
    [Category("Settings")]
    Didots,
    [Description("ATA Points - 1/72.272 of an Inch.")]
    [Category("Settings")]
    ATAPoints,
    [Description("TeX Points - 1/72.27 of an Inch.")]
    [Category("Settings")]
    TeXPoints,
    [Description("L'Imprimerie Nationale Points - 0.4 mm.")]
    [Category("Settings")]
    INPoints,
    [Category("Settings")]
    [Description("Picas - 12 PostScript Points.")]
    Picas,
    [Description("Ciceros - 12 Didot Points.")]
    [Category("Settings")]
    Ciceros,
    [Description("ATA Ciceros - 12 ATA Points.")]
    [Category("Settings")]
    ATACiceros,
    [Category("Settings")]
    [Description("TeX Ciceros - 12 TeX Points.")]
    TeXCiceros,
    [Description("Microns - millionths of a metre.")]
    [Category("Settings")]
    Microns,
    [Description("Milimeters - thousandths of a metre.")]
    [Category("Settings")]
    Mm,
    [Category("Settings")]
    [Description("Centimeters - hundredths of a metre.")]
    Cm,
    [Category("Settings")]
    [Description("Meters.")]
    M,
    [Description("Inches.")]
    [Category("Settings")]
    Inches,
    [Description("Feet.")]
    [Category("Settings")]
    Feet,
}

/// <summary>
/// Members take implicit values 0 to 5, from Latin to ChineseT.
/// </summary>
[Description("LanguageType Enumeration.")]
[Category("Settings")]
internal enum FontOptions
{
    [Category("Settings")]
    [Description("Latin - the default and most efficient encoding for Western languages.")]
    Latin,
    [Description("Unicode - the setting you will most often want to use when embedding foreign character sets.")]
    [Category("Settings")]
    Unicode,
    [Category("Settings")]
    [Description("Korean.")]
    Korean,
    [Description("Japanese.")]
    [Category("Settings")]
    Japanese,
    [Description("Simplified Chinese.")]
    [Category("Settings")]
    ChineseS,
    [Category("Settings")]
    [Description("Traditional Chinese.")]
    ChineseT,
}

/// <summary>
/// Adds Close and an IsOpen query to what IReadyState declares.
/// </summary>
internal interface IOpenable : IReadyState
{
    void Close();

    bool IsOpen();
}

/// <summary>
/// Reports one FillType for the provider and an IWrapper for each ushort glyph.
/// </summary>
internal interface IUnitProvider
{
    FillType GetFillStyle();

    IWrapper GetGlyph(ushort glyph);
}

/// <summary>
/// BeginRead returns an IDisposable, so a caller can scope it with a using statement. MoveNext
/// reports its outcome as a bool.
/// </summary>
internal interface TextAlignment
{
    IDisposable BeginRead();

    wd GetHeader();

    dgp GetBody();

    string GetName();

    int GetCount();

    bool IsAtEnd();

    bool IsValid();

    long GetLength();

    bool MoveNext();

    Dictionary<string, string> GetProperties();

    bool IsComplete();
}

/// <summary>
/// Create builds a T0 from a single source argument.
/// </summary>
internal interface IItemFactory<T0, T1> where T1 : IReadyCheck
{
    T0 Create(dje_z9QCKYCTM4CQMDBKCP72AABSXAJW29LC4U6UTDR9P_ejd.dje_zHGY9SJU9_ejd source);
}
