/// <summary>
/// Declares internal contracts for HTML-to-PDF conversion: settings interfaces, PDF page, geometry
/// and content-stream abstractions, byte and image sinks, COM import interfaces, callback
/// delegates, and enums for Flash value tags, PDF resource categories, content operators and
/// rendering intents. IntPoint is the only struct with fields; the rest are shapes that other code
/// implements or calls. Several interfaces build on each other. IImageDataSink extends IByteSink
/// and is what IWorkerProxy.AddImage writes into, IContentStream extends IContentSource,
/// IExtendedContentSource extends IIndexedSource, and IDataAdviseRegistry extends IViewObjectAdvise
/// and returns IntPoint values. These declarations enforce no call order and hold no shared state.
/// </summary>
internal interface IValueMapper<TObject, TValue> : cfa<TObject>
    where TObject : struct
    where TValue : struct
{
    /// <summary>
    /// Both type parameters are constrained to struct, so the value travels in and out by value
    /// with no null case to handle.
    /// </summary>
    TValue MapToValue(TObject value);
    /// <summary>
    /// Unlike MapToValue, this direction also needs a 16-bit code beside the value and yields an
    /// OffsetPoint rather than a TObject, so the two methods do not form a round trip.
    /// </summary>
    OffsetPoint MapToObject(ushort code, TObject value);
}

/// <summary>
/// Because it extends IDisposable, whoever obtains a reader owns it and should wrap it in a using
/// block, so that Dispose runs even if reading throws.
/// </summary>
internal interface IRecordReader : System.IDisposable
{
    string GetFirstField();
    string GetSecondField();
    /// <summary>
    /// The interface has no separate advance method, so any move to the next record has to happen
    /// inside these three calls; check an implementation before reordering calls to it.
    /// </summary>
    bool HasNextRecord();
}

/// <summary>
/// The data argument is an untyped native pointer, so its meaning and lifetime are whatever the
/// caller and the callback agree on; the delegate itself checks nothing.
/// </summary>
internal delegate void WorkerCallback(AtomContext context, System.IntPtr data);

/// <summary>
/// Follows the usual (sender, args) event shape. The Category and Description attributes are
/// metadata for design-time tools and have no effect when the delegate is invoked.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
internal delegate void IndirectObjectOperationHandler(object sender, ProcessingResult e);

/// <summary>
/// The Category and Description attributes are read by designers such as PropertyGrid to group and
/// describe members; they change nothing at run time. Many members share a name and type with
/// IHtmlConverterSettings, so one public member on a class that implements both interfaces
/// satisfies both.
/// </summary>
[System.ComponentModel.Category("Component")]
internal interface IHtmlConverterOptions
{
    [System.ComponentModel.Category("Settings")]
    System.Version GetVersion();

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The width of the virtual browser in pixels.")]
    int ViewportWidth { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("A user name to be used for authentication.")]
    string UserName { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("A password to be used for authentication.")]
    string Password { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether hyperlinks should be live.")]
    bool LiveHyperlinks { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether form fields should be live.")]
    bool LiveFormFields { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether movies and other active content should be live.")]
    bool LiveMovies { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether the location of certain tags should be noted.")]
    bool RecordTagLocations { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
    bool DistinctFormValues { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether font substitution should be used to reduce file size.")]
    bool UseFontSubstitution { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether fonts should be embedded rather than referenced.")]
    bool EmbedFonts { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether embedded fonts should be subset.")]
    bool SubsetFonts { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether fonts with restricted licensing should be protected from embedding.")]
    bool ProtectRestrictedFonts { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
    int JpegQuality { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The maximum amount of time allowed for obtaining a page (ms).")]
    int TimeoutMs { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The minimum number of content items required for a page to be valid.")]
    int MinContentItems { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The number of times a page should be retried if unavailable or invalid.")]
    int RetryCount { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether content should be rendered in multipaged format.")]
    bool Multipaged { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("A script to be run after the page is loaded.")]
    string OnLoadScript { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The request method for URL.")]
    aot RequestMethod { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The CSS media to use.")]
    cic CssMedia { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to enable JavaScript and VBScript.")]
    bool EnableScripting { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether any proxy servers should re-request items of content.")]
    bool ProxyRerequest { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to improve the support for page-break-inside of avoid.")]
    bool ImproveAvoidPageBreak { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to improve the support for page break in table to prevent missing rows.")]
    bool ImproveTableBreaks { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to disable the default background color.")]
    bool DisableDefaultBackground { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to disable the snap rounding of coordinates and lengths.")]
    bool DisableSnapRounding { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The minimum width to be used for auto-sized pages.")]
    int MinAutoWidth { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The options for new worker processes.")]
    dt WorkerOptions { get; }

    [System.ComponentModel.Category("Operation")]
    void Start();

    [System.ComponentModel.Category("Operation")]
    int AddPages(System.Collections.Generic.IEnumerable<int> pageIds);

    [System.ComponentModel.Category("Operation")]
    int AddPages(System.Collections.Generic.IEnumerable<int> pageIds, System.Collections.Generic.IEnumerable<int> extraIds, bool combine);

    /// <summary>
    /// This and the following lookups take the same int id type that AddPage and AddPages return.
    /// </summary>
    [System.ComponentModel.Category("Operation")]
    string[] GetPageUrls(int id);

    [System.ComponentModel.Category("Operation")]
    ConfigBag[] GetImages(int id);

    [System.ComponentModel.Category("Operation")]
    ConfigBag[] GetLinks(int id);

    [System.ComponentModel.Category("Operation")]
    int GetPageStatus(int id);

    [System.ComponentModel.Category("Operation")]
    string GetPageTitle(int id);

    [System.ComponentModel.Category("Operation")]
    int AddPage(cbo page);
}

/// <summary>
/// Disposable, so the writer's owner must dispose it once finished with the document and its pages.
/// </summary>
internal interface IPdfDocumentWriter : System.IDisposable
{
    aqi GetDocument();
    dcg GetPage();
    double GetPageWidth();
    double GetPageHeight();
    double GetMarginLeft();
    double GetMarginTop();
    double GetMarginRight();
    double GetMarginBottom();
    double GetScale();
    RectF GetBounds();
    pj GetColor();
    void SetColor(pj color);
    /// <summary>
    /// GetPageIndex, InsertPage and RemovePage all identify a page by its dcg object, and the last
    /// two also take an int position.
    /// </summary>
    int GetPageIndex(dcg page);
    void InsertPage(dcg page, int index);
    void RemovePage(dcg page, int index);
}

/// <summary>
/// GetContent has the same signature in IContentStream and IExtendedContentSource, so a class
/// implementing several of these needs only one public GetContent to satisfy them all.
/// </summary>
internal interface IRenderableSource : dle, cjs
{
    ArgbColor GetContent();
}

/// <summary>
/// The edges, size and state flags are methods rather than properties, so an implementation may
/// compute each one on every call.
/// </summary>
internal interface IPageGeometry
{
    double Left();
    double Top();
    double Right();
    double Bottom();
    double Width();
    double Height();
    bool IsEmpty();
    bool IsVisible();
    bool IsClosed();
    bool IsHidden();
    /// <summary>
    /// ApplyTransform and ApplyInverseTransform form a pair taking and returning RectF, so a
    /// rectangle can be mapped into this geometry's space and back.
    /// </summary>
    RectF ApplyTransform(RectF rect);
    /// <summary>
    /// Returns both coordinates through out parameters, so converting a point allocates no result
    /// object.
    /// </summary>
    void ConvertPoint(double x, double y, out double outX, out double outY);
    /// <summary>
    /// The result comes back through an out parameter of the same cet type as the input.
    /// </summary>
    void ConvertRect(cet input, out cet output);
    RectF ApplyInverseTransform(RectF rect);
}

/// <summary>
/// The byte underlying type lets a tag be cast straight from one byte read from data. Values 0 to 9
/// are consecutive and the last two set the high bit; a byte from 10 to 127 or above 129 has no
/// name here, but casting it to this enum still succeeds without an error.
/// </summary>
internal enum FlashValueType : byte
{
    String = 0,
    Single = 1,
    Null = 2,
    Undefined = 3,
    Register = 4,
    Boolean = 5,
    Double = 6,
    Int32 = 7,
    ConstantIndex8 = 8,
    ConstantIndex16 = 9,
    /// <summary>
    /// Unknown and Object are 128 and 129, the only values with the high bit set.
    /// </summary>
    Unknown = 128,
    Object = 129,
}

/// <summary>
/// The names match the resource dictionary categories defined by the PDF format. The values run
/// consecutively from 0 to 7, so a value can index a table of eight entries.
/// </summary>
internal enum PdfResourceType : int
{
    ExtGState = 0,
    ColorSpace = 1,
    Pattern = 2,
    Shading = 3,
    XObject = 4,
    Font = 5,
    ProcSet = 6,
    Properties = 7,
}

/// <summary>
/// The self-referencing constraint means TSelf is the implementing type itself, so Place and
/// Matches take another element of exactly that type.
/// </summary>
internal interface IPageElement<TSelf, TCore>
    where TSelf : IPageElement<TSelf, TCore>
{
    bool TryPlace(string text, double size, aao alignment);
    /// <summary>
    /// Passing TSelf as [In] ref hands over a reference to the caller's element instead of a copy,
    /// which matters when TSelf is a struct.
    /// </summary>
    void Place([System.Runtime.InteropServices.In] ref TSelf other, aao alignment);
    /// <summary>
    /// Place has five overloads, each taking a text and a size, with an optional aao alignment and
    /// optional cpd style; only TryPlace reports the outcome as a bool.
    /// </summary>
    void Place(string text, double size);
    void Place(string text, double size, aao alignment);
    void Place(string text, double size, cpd style);
    void Place(string text, double size, aao alignment, cpd style);
    TCore Core { get; }
    string GetName();
    string GetText();
    cpd GetStyle();
    double GetWidth();
    double GetHeight();
    aao GetAlignment();
    bool IsLocked();
    bool IsSelected();
    bool IsEnabled();
    bool IsDirty();
    aao GetPadding();
    void Refresh();
    bool Matches([System.Runtime.InteropServices.In] ref TSelf other);
    double GetRotation();
    /// <summary>
    /// Rotate is overloaded on a plain angle and on a cor&lt;TCore&gt;, and both overloads return a
    /// double.
    /// </summary>
    double Rotate(double angle);
    double Rotate(cor<TCore> rotation);
}

/// <summary>
/// A C# struct is laid out sequentially by default, so two int fields give the same layout as a
/// native pair of 32-bit integers; IDataAdviseRegistry returns sizes in this form.
/// </summary>
internal struct IntPoint
{
    public int X;
    public int Y;
}

/// <summary>
/// Shares many property names with IHtmlConverterOptions, but neither interface contains the other.
/// This one adds caching, theming, vector coercion and browser-hosting settings, while only the
/// other has CssMedia, GetVersion and AddPage.
/// </summary>
[System.ComponentModel.Category("Component")]
internal interface IHtmlConverterSettings
{
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The width of the virtual browser in pixels.")]
    int ViewportWidth { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("A user name to be used for authentication.")]
    string UserName { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("A password to be used for authentication.")]
    string Password { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether hyperlinks should be live.")]
    bool LiveHyperlinks { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether form fields should be live.")]
    bool LiveFormFields { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether movies and other active content should be live.")]
    bool LiveMovies { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether the location of certain tags should be noted.")]
    bool RecordTagLocations { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
    bool AllowNewWindows { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
    bool DistinctFormValues { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether font substitution should be used to reduce file size.")]
    bool UseFontSubstitution { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether fonts should be embedded rather than referenced.")]
    bool EmbedFonts { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether embedded fonts should be subset.")]
    bool SubsetFonts { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether fonts with restricted licensing should be protected from embedding.")]
    bool ProtectRestrictedFonts { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
    int JpegQuality { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The maximum amount of time allowed for obtaining a page (ms).")]
    int TimeoutMs { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The minimum number of content items required for a page to be valid.")]
    int MinContentItems { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The number of times a page should be retried if unavailable or invalid.")]
    int RetryCount { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether content should be rendered in multipaged format.")]
    bool Multipaged { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether content should be rendered in multipaged format.")]
    bool MultipagedFallback { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Additional HTTP headers to send in the request.")]
    string ExtraHeaders { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The user-agent string.")]
    string UserAgent { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("A script to be run after the page is loaded.")]
    string OnLoadScript { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The request method for URL.")]
    aot RequestMethod { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to disable automatic cookies.")]
    bool DisableCookies { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to reload page.")]
    bool ReloadPage { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The conditions under which to coerce a vector output.")]
    dey VectorCoercionOn { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The conditions under which to disable vector-output coercion.")]
    dey VectorCoercionOff { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to host a WebBrowser control.")]
    bool HostBrowserControl { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to deactivate the WebBrowser.")]
    bool DeactivateBrowser { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The method for loading URI/HTML.")]
    cep LoadMethod { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The module for obtaining URI/HTML data.")]
    bwf DataModule { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to enable JavaScript and VBScript.")]
    bool EnableScripting { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to enable ActiveX.")]
    bool EnableActiveX { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to enable Java.")]
    bool EnableJava { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to enable Video.")]
    bool EnableVideo { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to resynchronize page.")]
    bool ResyncPage { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether any proxy servers should re-request items of content.")]
    bool ProxyRerequest { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to use theme.")]
    bool UseTheme { get; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether not to use theme.")]
    bool NoTheme { get; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether the page cache should be searched first.")]
    bool SearchCacheFirst { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The length of time that pages can be held in the cache (ms).")]
    int CacheLifetimeMs { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The number of pages that can be held in the cache.")]
    int CacheCapacity { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The maximum size at which an image may be regarded as atomic.")]
    int AtomicImageSize { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether HTML pages are marked up before conversion to PDF.")]
    bool MarkupBeforeConversion { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether HTML layout is checked and adjusted for optimal output to PDF.")]
    bool CheckLayoutForPdf { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to automatically clip redundant content at the end of the page.")]
    bool ClipRedundantContent { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The minimum width to be used for auto-sized pages.")]
    int MinAutoWidth { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The percentage of the current drawing area in which HTML breaks can occur.")]
    int BreakPercentage { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The page break logic for HTML.")]
    cmr PageBreakLogic { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The options for new worker processes.")]
    dt WorkerOptions { get; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The delegate called during HTML rendering.")]
    dgm RenderCallback { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The delegate called during HTML rendering.")]
    hr RenderEventHandler { get; set; }

    [System.ComponentModel.Category("Settings")]
    void SetSecurity(bool enabled);

    [System.ComponentModel.Category("Settings")]
    void SetSecurity(bool enabled, bool strict);

    [System.ComponentModel.Category("Operation")]
    void Begin();

    [System.ComponentModel.Category("Operation")]
    void Finish();

    [System.ComponentModel.Category("Operation")]
    void Start();

    [System.ComponentModel.Category("Operation")]
    int AddPages(System.Collections.Generic.IEnumerable<int> pageIds);

    [System.ComponentModel.Category("Operation")]
    int AddPages(System.Collections.Generic.IEnumerable<int> pageIds, System.Collections.Generic.IEnumerable<int> extraIds, bool combine);

    [System.ComponentModel.Category("Operation")]
    string[] GetPageUrls(int id);

    [System.ComponentModel.Category("Operation")]
    ConfigBag[] GetImages(int id);

    [System.ComponentModel.Category("Operation")]
    ConfigBag[] GetLinks(int id);

    [System.ComponentModel.Category("Operation")]
    int GetPageStatus(int id);

    [System.ComponentModel.Category("Operation")]
    string GetPageTitle(int id);
}

/// <summary>
/// Implementing it means the whole IList&lt;TItem&gt; contract, plus a replaceable
/// Func&lt;TProvider&gt; exposed through a getter and setter pair rather than a property.
/// </summary>
internal interface IProviderList<TItem, TProvider> : System.Collections.Generic.IList<TItem>, System.Collections.Generic.ICollection<TItem>, System.Collections.Generic.IEnumerable<TItem>, System.Collections.IEnumerable
{
    System.Func<TProvider> GetFactory();
    void SetFactory(System.Func<TProvider> factory);
}

/// <summary>
/// ListBreaker, LineBreaker and ColumnBreaker all declare FindBreak(IList&lt;TItem&gt;, int) and
/// differ only in return type. C# cannot overload on return type, so a class implementing two of
/// them for the same TItem must implement at least one explicitly.
/// </summary>
internal interface IListBreaker<TItem>
{
    cyu FindBreak(System.Collections.Generic.IList<TItem> items, int start);
}

/// <summary>
/// InterfaceIsIUnknown means the vtable begins with the three IUnknown methods and then these
/// methods in the order declared. ComConversionLoss marks that some type detail from the native
/// declaration was lost, so several pointers appear only as IntPtr.
/// </summary>
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.ComConversionLoss]
[System.Runtime.InteropServices.Guid("0000010D-0000-0000-C000-000000000046")]
[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface IViewObjectAdvise
{
    /// <summary>
    /// Each LPArray parameter is passed as a pointer to its first element, so a one-element array
    /// stands in for a pointer to a single structure. The callback is marshalled as a native
    /// function pointer, which stays valid only while the delegate is alive.
    /// </summary>
    void Advise(uint drawAspect, int index, System.IntPtr aspect, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] dlb[] targetDevice, System.IntPtr targetDc, System.IntPtr drawDc, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] dz[] bounds, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] dz[] windowBounds, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.FunctionPtr)] csr continueCallback, System.IntPtr continueData);
    /// <summary>
    /// Without PreserveSig, a failing HRESULT is thrown as an exception and the int return stands
    /// for a trailing native out value, not the HRESULT itself.
    /// </summary>
    int EnumAdvise(uint drawAspect, int index, System.IntPtr aspect, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] dlb[] targetDevice, System.IntPtr targetDc, out System.IntPtr colorSet);
    /// <summary>
    /// Follows the same rule: the int carries a native out value, the handle comes back through the
    /// out parameter, and failures arrive as exceptions.
    /// </summary>
    int GetAdviseHandle(uint drawAspect, int index, System.IntPtr aspect, out uint handle);
    void Unadvise(uint handle);
    /// <summary>
    /// The sink uses the framework's IAdviseSink from System.Runtime.InteropServices.ComTypes, so
    /// the runtime marshals it as a COM interface pointer.
    /// </summary>
    void SetAdvise(uint aspects, uint flags, System.Runtime.InteropServices.ComTypes.IAdviseSink sink);
    void GetAdvise(out uint aspects, out uint flags, out System.Runtime.InteropServices.ComTypes.IAdviseSink sink);
}

internal interface IByteSink
{
    void Flush();
    void Write(byte[] buffer, int offset, int count);
}

/// <summary>
/// Registered and removed through IConversionEvents; the int is not range-checked by the delegate.
/// </summary>
internal delegate void ProgressHandler(int percent);

/// <summary>
/// Has both Release and Dispose. Depth is a nullable int, so a null depth is a distinct state from
/// any number, and callers must handle it before comparing.
/// </summary>
internal interface IMethodInvoker : System.IDisposable
{
    void Release();
    /// <summary>
    /// Results come back three ways: the returned object, slots the implementation writes into the
    /// outArgs array, and the int out parameter. The IMethodCallback argument is notified with the
    /// method and its arguments.
    /// </summary>
    object Invoke(IMethodCallback callback, object target, object proxy, System.Reflection.MethodBase method, object[] args, object[] outArgs, out int result);
    System.Nullable<int> GetMaxDepth();
    void SetMaxDepth(System.Nullable<int> depth);
}

internal interface IMethodCallback
{
    void NotifyCall(System.Reflection.MethodBase method, object[] args);
}

internal delegate void DataEventHandler(object sender, bud e);

/// <summary>
/// TypeLibType with a value of zero sets no type-library flags. Because the interface is
/// IUnknown-based, QueryService occupies the first slot after IUnknown.
/// </summary>
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.Guid("6D5140C1-7436-11CE-8034-00AA006009FA")]
[System.Runtime.InteropServices.TypeLibType((short)0)]
[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface IComServiceLocator
{
    /// <summary>
    /// Both Guids are passed as [In] ref, so each travels as a pointer and nothing is copied back.
    /// The result is marshalled from an IUnknown pointer to a runtime-callable wrapper, which
    /// callers then cast to the interface they asked for.
    /// </summary>
    void QueryService([System.Runtime.InteropServices.In] ref System.Guid service, [System.Runtime.InteropServices.In] ref System.Guid riid, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object result);
}


/// <summary>
/// Interop lays out only the methods an interface declares itself, so the inherited ones are
/// declared again first, in their vtable order, and its own methods follow them. Changing the
/// method order shifts every slot.
/// </summary>
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.ComConversionLoss]
[System.Runtime.InteropServices.Guid("3AF24292-0C96-11CE-A0CF-00AA00600AB8")]
[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface IDataAdviseRegistry : zi, IViewObjectAdvise
{
    new void Advise(uint drawAspect, int index, System.IntPtr aspect, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] dlb[] targetDevice, System.IntPtr targetDc, System.IntPtr drawDc, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] dz[] bounds, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] dz[] windowBounds, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.FunctionPtr)] csr continueCallback, System.IntPtr continueData);
    new int EnumAdvise(uint drawAspect, int index, System.IntPtr aspect, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] dlb[] targetDevice, System.IntPtr targetDc, out System.IntPtr colorSet);
    new int GetAdviseHandle(uint drawAspect, int index, System.IntPtr aspect, out uint handle);
    new void Unadvise(uint handle);
    new void SetAdvise(uint aspects, uint flags, System.Runtime.InteropServices.ComTypes.IAdviseSink sink);
    new void GetAdvise(out uint aspects, out uint flags, out System.Runtime.InteropServices.ComTypes.IAdviseSink sink);
    void WriteBuffer(uint format, int index, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] PackedBounds[] targetDevice, out IntPoint size);
    void GetConnection(uint aspect, out dz rect);
    void GetCount(out uint count);
    /// <summary>
    /// This Advise overload sits in a later slot than the redeclared Advise above; C# lets the
    /// names match because the parameter lists differ, and only position decides which native
    /// method is called.
    /// </summary>
    void Advise(uint aspect, [System.Runtime.InteropServices.In] ref dz bounds, mf point, int tolerance, out uint result);
    void AdviseNotify(uint aspect, [System.Runtime.InteropServices.In] ref dz bounds, [System.Runtime.InteropServices.In] ref dz location, int tolerance, out uint result);
    /// <summary>
    /// The sizes come back as an LPArray of IntPoint, so each element is read using IntPoint's
    /// sequential two-int layout.
    /// </summary>
    void AdviseEnum(uint aspect, int index, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] dlb[] targetDevice, System.IntPtr dc, [System.Runtime.InteropServices.In] ref dio info, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] out IntPoint[] sizes);
}

/// <summary>
/// Extends IByteSink, so a sink also takes the plain Write(byte[], int, int) and Flush;
/// IWorkerProxy.AddImage delivers image data through this type.
/// </summary>
internal interface IImageDataSink : IByteSink, djh
{
    /// <summary>
    /// The cancel flag is passed by reference, so the implementation can set it and the caller sees
    /// the new value after the call returns.
    /// </summary>
    void Write(byte[] buffer, int offset, int count, ref bool cancel);
    /// <summary>
    /// Takes raw unmanaged memory with an int length, so a single call covers at most int.MaxValue
    /// units, and the pointer must stay valid for the duration of the call.
    /// </summary>
    void Write(System.IntPtr data, int length);
}

internal interface ILineBreaker<TItem>
{
    cet FindBreak(System.Collections.Generic.IList<TItem> items, int start);
}

internal interface IColumnBreaker<TItem>
{
    RectF FindBreak(System.Collections.Generic.IList<TItem> items, int start);
}

/// <summary>
/// Its option parameters are nested types of GeckoWorker in WebAlvetor.IG.Internal.Gecko, so this
/// proxy is tied to that worker's option classes.
/// </summary>
internal interface IWorkerProxy
{
    System.Version GetWorkerVersion(WebAlvetor.IG.Internal.Gecko.GeckoWorker.BaseOptions options);
    /// <summary>
    /// Returns void, so the image data can come back only through the sink passed in.
    /// </summary>
    void AddImage(string url, double width, double height, WebAlvetor.IG.Internal.Gecko.GeckoWorker.AddImageUrlOptions options, IImageDataSink sink);
}

internal interface IContentSource
{
    aym GetContentStream();
}

/// <summary>
/// Values below 2 are status codes rather than operators, which keeps the real content-stream
/// operators in the range 2 to 73. Entries follow the PDF operator set, for example SaveState and
/// RestoreState for q and Q, BeginText and EndText for BT and ET, and BeginImage, BeginImageData
/// and EndImage for BI, ID and EI.
/// </summary>
internal enum PdfOperator : int
{
    NotAnOperator = -2,
    End = -1,
    Error = 0,
    Unknown = 1,
    SaveState = 2,
    RestoreState = 3,
    Transform = 4,
    ClipNonZero = 5,
    ClipOdd = 6,
    SetStrokeColorSpace = 7,
    SetFillColorSpace = 8,
    SetStrokeColor = 9,
    SetStrokeColorName = 10,
    SetFillColor = 11,
    SetFillColorName = 12,
    SetStrokeGray = 13,
    SetFillGray = 14,
    SetStrokeRgb = 15,
    SetFillRgb = 16,
    SetStrokeCmyk = 17,
    SetFillCmyk = 18,
    SetFont = 19,
    SetTextRender = 20,
    SetCharSpacing = 21,
    SetWordSpacing = 22,
    SetHorzTextScale = 23,
    SetTextLeading = 24,
    SetTextRise = 25,
    SetLineWidth = 26,
    SetLineCap = 27,
    SetLineJoin = 28,
    SetMiterLimit = 29,
    SetDash = 30,
    SetRenderingIntent = 31,
    SetFlatness = 32,
    SetGState = 33,
    MoveTo = 34,
    AddLine = 35,
    AddCurve = 36,
    AddCurveEndControl = 37,
    AddCurveStartControl = 38,
    ClosePath = 39,
    AddRectangle = 40,
    Stroke = 41,
    StrokeClosed = 42,
    FillNonZero = 43,
    FillOdd = 44,
    FillNonZeroStroke = 45,
    FillOddStroke = 46,
    FillNonZeroStrokeClosed = 47,
    FillOddStrokeClosed = 48,
    EndPath = 49,
    PaintShading = 50,
    DoXObject = 51,
    BeginImage = 52,
    BeginImageData = 53,
    EndImage = 54,
    BeginText = 55,
    EndText = 56,
    MoveText = 57,
    MoveTextLeading = 58,
    SetTextTransform = 59,
    MoveTextLeft = 60,
    ShowText = 61,
    ShowTextLeft = 62,
    ShowTextLeftSpacing = 63,
    ShowTextPositioned = 64,
    SetGlyphWidth = 65,
    SetGlyphWidthBounds = 66,
    BeginCompatibility = 67,
    EndCompatibility = 68,
    DefineMark = 69,
    DefineMarkWithProperties = 70,
    BeginMark = 71,
    BeginMarkWithProperties = 72,
    EndMark = 73,
}

/// <summary>
/// Combines aaf with IContentSource, so any content stream can also hand out its content through
/// GetContentStream.
/// </summary>
internal interface IContentStream : aaf, IContentSource
{
    bool IsTransparent();
    ArgbColor GetContent();
    double GetLineWidth();
}

/// <summary>
/// The text is marshalled as a null-terminated UTF-16 string, and the [In] ref info is passed as a
/// pointer with no copy back; the returned IntPtr is whatever the native side and the callback
/// agree on.
/// </summary>
internal delegate System.IntPtr NativeStringCallback([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string text, int x, int y, int width, int height, [System.Runtime.InteropServices.In] ref sr info, System.IntPtr context);

/// <summary>
/// Clone returns IRenderState rather than object, so a copy can be used without a cast. HitTest
/// takes either raw coordinates or an apl point.
/// </summary>
internal interface IRenderState
{
    c GetCanvas();
    bool IsEmpty();
    IRenderState Clone();
    apl Draw(ParseContext context, AffineMatrix matrix);
    bool HitTest(ParseContext context, double x, double y);
    bool HitTest(ParseContext context, apl point);
}

internal interface IDocumentInfo
{
    /// <summary>
    /// Returns an IDisposable, so a caller ends the scope by disposing it, typically with a using
    /// block.
    /// </summary>
    System.IDisposable BeginScope();
    cgb GetSettings();
    ddt GetResources();
    string GetTitle();
    int GetPageCount();
    bool IsEncrypted();
    bool IsLinearized();
    long GetFileSize();
    bool HasOutlines();
    /// <summary>
    /// Returns a concrete, mutable Dictionary, so callers can change the entries they receive;
    /// whether that affects the document depends on the implementation.
    /// </summary>
    System.Collections.Generic.Dictionary<string, string> GetMetadata();
    bool IsValid();
}

/// <summary>
/// Finish has the same signature as IHtmlConverterSettings.Finish, so one public method on a class
/// implementing both satisfies both.
/// </summary>
internal interface IFlushable
{
    void Finish();
}

/// <summary>
/// A smaller set of page-level settings. It shares ViewportWidth, scripting, timeout and retry
/// settings with the converter interfaces and adds HideBackground, RepaintTimeoutMs and
/// FileAccessOptions.
/// </summary>
[System.ComponentModel.Category("Component")]
internal interface IHtmlPageOptions
{
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The width of the virtual browser in pixels.")]
    int ViewportWidth { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether hyperlinks should be live.")]
    bool LiveHyperlinks { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The CSS media to use.")]
    cic CssMedia { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to enable JavaScript and VBScript.")]
    bool EnableScripting { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Whether to hide background graphics on a page.")]
    bool HideBackground { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The maximum amount of time allowed for obtaining a page (ms).")]
    int TimeoutMs { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The number of times a page should be retried if unavailable or invalid.")]
    int RetryCount { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The maximum amount of time to wait for repaints when using RepaintDelay (ms).")]
    int RepaintTimeoutMs { get; set; }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("A script to be run after the page is loaded.")]
    string OnLoadScript { get; set; }

    [System.ComponentModel.Category("Operation")]
    void Start();

    [System.ComponentModel.Category("Operation")]
    int GetPageStatus(int id);

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The options for new worker processes.")]
    dt WorkerOptions { get; }

    [System.ComponentModel.Category("Operation")]
    int AddPage(cbo page);

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
    aoi FileAccessOptions { get; }

}

/// <summary>
/// ComEventInterface names the COM source interface first and the type that provides these add and
/// remove methods second. ComVisible(false) keeps the interface itself hidden from COM clients.
/// </summary>
[System.Runtime.InteropServices.ComEventInterface(
    typeof(IFlashEvents), 
    typeof(dgl))]
[System.Runtime.InteropServices.ComVisible(false)]
internal interface IConversionEvents
{
    /// <summary>
    /// Each kind of handler has its own Add and Remove pair; ProgressHandler and
    /// ConversionMessageHandler are the delegate types declared in this file.
    /// </summary>
    void AddProgressHandler(ProgressHandler handler);
    void RemoveProgressHandler(ProgressHandler handler);
    void AddDataHandler(ds handler);
    void RemoveDataHandler(ds handler);
    void AddMessageHandler(ConversionMessageHandler handler);
    void RemoveMessageHandler(ConversionMessageHandler handler);
    void AddCompletedHandler(byr handler);
    void RemoveCompletedHandler(byr handler);
}

/// <summary>
/// Both strings are marshalled as BSTR, so the delegate can receive strings passed in COM's
/// length-prefixed form.
/// </summary>
internal delegate void ConversionMessageHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string name, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string value);

/// <summary>
/// The names and values 0 to 3 follow the ICC rendering-intent numbering, which the PDF ri
/// operator's intent names also use.
/// </summary>
internal enum RenderingIntent : int
{
    Perceptual = 0,
    RelativeColorimetric = 1,
    Saturation = 2,
    AbsoluteColorimetric = 3,
}

/// <summary>
/// Inherits bzy both directly and through IIndexedSource, which C# allows; an implementer provides
/// bzy's members only once.
/// </summary>
internal interface IExtendedContentSource : IIndexedSource, bzy
{
    ArgbColor GetContent();
}

/// <summary>
/// An implementer is itself a bzy and also returns one from GetSource. GetIndex returns a ushort,
/// so an index runs from 0 to 65535.
/// </summary>
internal interface IIndexedSource : bzy
{
    bzy GetSource();
    ushort GetIndex();
}
