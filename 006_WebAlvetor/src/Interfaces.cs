/*
 * Declares only contracts and data shapes, with no method bodies. These include a COM view
 * interface whose member order is its native vtable, settings and query interfaces for rendering
 * pages, and value stores, codecs and node interfaces that build on each other by inheritance.
 * Enums with explicit numbers round it out. Structs with the default sequential layout are passed
 * across the COM boundary, so their field order is the native layout. The LayoutKind.Auto structs
 * let the runtime reorder fields and so cannot be marshaled to native code. Nothing here holds
 * state or sets a call order; all behavior comes from the implementers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// The GUID and IUnknown layout bind this interface to an existing COM contract, so the order of
/// the inherited and declared methods is part of the vtable and must not be changed. Interop lays
/// out only the methods an interface declares itself, so the inherited ones are declared again
/// first, in their vtable order.
/// </summary>
[ComImport]
[ComConversionLoss]
[Guid("3AF24292-0C96-11CE-A0CF-00AA00600AB8")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IComDocumentView : IComBatchProcessor, IComViewObject
{
	/// <summary>
	/// The new modifier only hides the base member in C#; what matters to interop is that this
	/// redeclaration takes the first vtable slot. Array parameters are marshaled as C-style
	/// pointers to their first element. continueCallback crosses as a native function pointer, so
	/// if native code keeps that pointer after the call returns, the delegate must stay referenced.
	/// </summary>
	new void Draw(uint drawAspect, int index, nint aspect, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] ComDataBlock[] targetDevice, nint targetDeviceContext, nint drawContext, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] BoundingBox2[] bounds, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] BoundingBox2[] windowBounds, [MarshalAs(UnmanagedType.FunctionPtr)] HandlePredicate continueCallback, nint continueArgument);
	new int GetColorSet(uint drawAspect, int index, nint aspect, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] ComDataBlock[] targetDevice, nint targetDeviceContext, out nint colorSet);
	/// <summary>
	/// freezeKey comes back as an out value of the same type that Unfreeze accepts.
	/// </summary>
	new int Freeze(uint drawAspect, int index, nint aspect, out uint freezeKey);
	new void Unfreeze(uint freezeKey);
	/// <summary>
	/// The sink crosses as a COM interface pointer of the standard IAdviseSink type from
	/// System.Runtime.InteropServices.ComTypes.
	/// </summary>
	new void SetAdvise(uint aspects, uint flags, System.Runtime.InteropServices.ComTypes.IAdviseSink sink);
	new void GetAdvise(out uint aspects, out uint flags, out System.Runtime.InteropServices.ComTypes.IAdviseSink sink);
	/// <summary>
	/// ReadBatch comes after the six view methods even though IComBatchProcessor is listed first in
	/// the base list, so the vtable order is the order of these redeclarations, not of the base
	/// list.
	/// </summary>
	new void ReadBatch(uint p0, int p1, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] ComDataBlock[] p2, out IntPoint p3);
	/// <summary>
	/// First member this interface declares itself; it and everything after it sit in the vtable
	/// after the seven redeclared slots.
	/// </summary>
	void GetBounds(uint aspect, out BoundingBox2 bounds);
	void GetFlags(out uint flags);
	/// <summary>
	/// Overloads the redeclared Draw by parameter list; each takes its own vtable slot. bounds is
	/// passed [In] by ref, so native code receives a pointer to the caller's struct.
	/// </summary>
	void Draw(uint aspect, [In] ref BoundingBox2 bounds, IDrawCallback callback, int index, out uint result);
	void CopyRegion(uint aspect, [In] ref BoundingBox2 source, [In] ref BoundingBox2 target, int index, out uint result);
	/// <summary>
	/// On return the marshaler builds a new managed IntPoint array from the native pointer, so the
	/// caller never supplies the array.
	/// </summary>
	void FetchItems(uint count, int index, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] ComDataBlock[] blocks, nint handle, [In] ref MeasuredBox box, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] out IntPoint[] points);
}

/// <summary>
/// Adds Reset and a readiness query to the cancellation query inherited from IEnabledState.
/// </summary>
internal interface IPageLoader : IEnabledState
{
	void Reset();
	bool IsReady();
}

internal interface IRenderTarget : INumericProperty, IGlyphLookup
{
	Color32 GetBrush();
}

/// <summary>
/// Category and Description come from System.ComponentModel and are read by designers such as
/// PropertyGrid to group and caption members; they change no runtime behavior.
/// </summary>
[Category("Component")]
internal interface IRenderSettings
{
	[Category("Settings")]
	Version GetVersion();

	[Category("Settings")]
	[Description("The width of the virtual browser in pixels.")]
	int ViewportWidth2 { get; set; }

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
	bool NoteTagLocations { get; set; }

	[Category("Settings")]
	[Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
	bool DistinctFormValues { get; set; }

	[Category("Settings")]
	[Description("Whether font substitution should be used to reduce file size.")]
	bool FontSubstitution { get; set; }

	[Category("Settings")]
	[Description("Whether fonts should be embedded rather than referenced.")]
	bool EmbedFonts { get; set; }

	[Category("Settings")]
	[Description("Whether embedded fonts should be subset.")]
	bool SubsetFonts { get; set; }

	[Category("Settings")]
	[Description("Whether fonts with restricted licensing should be protected from embedding.")]
	bool ProtectFontLicensing { get; set; }

	[Category("Settings")]
	[Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
	int ImageQuality { get; set; }

	[Category("Settings")]
	[Description("The maximum amount of time allowed for obtaining a page (ms).")]
	int PageTimeout { get; set; }

	[Category("Settings")]
	[Description("The minimum number of content items required for a page to be valid.")]
	int MinContentItems { get; set; }

	[Category("Settings")]
	[Description("The number of times a page should be retried if unavailable or invalid.")]
	int RetryCount { get; set; }

	[Category("Settings")]
	[Description("Whether content should be rendered in multipaged format.")]
	bool MultiPagedRendering { get; set; }

	[Category("Settings")]
	[Description("A script to be run after the page is loaded.")]
	string Script { get; set; }

	[Category("Settings")]
	[Description("The request method for URL.")]
	HttpMethod RequestMethod { get; set; }

	[Category("Settings")]
	[Description("The CSS media to use.")]
	CssMediaType MediaType2 { get; set; }

	[Category("Settings")]
	[Description("Whether to enable JavaScript and VBScript.")]
	bool EnableScripting { get; set; }

	[Category("Settings")]
	[Description("Whether any proxy servers should re-request items of content.")]
	bool ProxyRerequest { get; set; }

	[Category("Settings")]
	[Description("Whether to improve the support for page-break-inside of avoid.")]
	bool AvoidBreakInside { get; set; }

	[Category("Settings")]
	[Description("Whether to improve the support for page break in table to prevent missing rows.")]
	bool TableRowBreakFix { get; set; }

	[Category("Settings")]
	[Description("Whether to disable the default background color.")]
	bool DisableDefaultBackground { get; set; }

	[Category("Settings")]
	[Description("Whether to disable the snap rounding of coordinates and lengths.")]
	bool DisableSnapRounding { get; set; }

	[Category("Settings")]
	[Description("The minimum width to be used for auto-sized pages.")]
	int MinAutoWidth { get; set; }

	/// <summary>
	/// Only a getter is exposed, so callers adjust worker options through the returned accessor
	/// rather than replacing it.
	/// </summary>
	[Category("Settings")]
	[Description("The options for new worker processes.")]
	EngineSettingsAccessor WorkerOptions2 { get; }

	[Category("Operation")]
	void Reset();

	[Category("Operation")]
	int CountItems(IEnumerable<int> pages);

	/// <summary>
	/// Extends the single-sequence CountItems with a second sequence and a combine switch; C# picks
	/// this overload only when all three arguments are given.
	/// </summary>
	[Category("Operation")]
	int CountItems(IEnumerable<int> pages, IEnumerable<int> others, bool combine);

	[Category("Operation")]
	string[] GetPageNames(int page);

	[Category("Operation")]
	XRect2[] GetPageItems(int page);

	[Category("Operation")]
	XRect2[] GetPageLinks(int page);

	[Category("Operation")]
	int GetPageLength(int page);

	[Category("Operation")]
	string GetPageTitle(int page);

	[Category("Operation")]
	int ResolveStatus(ExecutionKind kind);
}

/// <summary>
/// Read and Write members come in pairs for the same quantity (Int, Flags, Offset, Text), while
/// indexed values are keyed by an index and a string key.
/// </summary>
internal interface IFieldValueStore
{
	int ReadInt();
	void WriteInt(int value);
	int ReadCount();
	int ReadFlags();
	void WriteFlags(int flags);
	int ReadOffset();
	NativeRect.NativeRectView ReadKind();
	void WriteOffset(int offset);
	string ReadText(string key, string defaultValue, bool required, IEngineSettings settings);
	void WriteText(string text, IEngineSettings settings);
	string ReadName(int index, string key);
	int ReadIndex(int index, string key);
	double ReadNumber(int index, string key);
	/// <summary>
	/// The four SetValue overloads are chosen by the static type of value. For example, SetValue(0,
	/// "k", 5) binds to the int overload and SetValue(0, "k", 5.0) to the double one.
	/// </summary>
	void SetValue(int index, string key, string value);
	void SetValue(int index, string key, int value);
	void SetValue(int index, string key, double value);
	void SetValue(int index, string key, DateTime value);
	int FindKey(string key);
	/// <summary>
	/// The encoding argument uses the TextEncoding enum declared below.
	/// </summary>
	int OpenStream(string name, TextEncoding encoding, bool append, bool create);
	int GetKeyIndex(string key);
	int ReadLength();
}

/// <summary>
/// TOptions is constrained to a struct, so options pass by value. Decode receives a copy and hands
/// its result back as the return value, and calls on a struct TOptions through IRenderOptions need
/// no boxing when the concrete type is known.
/// </summary>
internal interface IValueCodec<TOptions> where TOptions : struct, IRenderOptions
{
	bool IsEmpty();
	TimeSpan GetDuration();
	bool IsValid();
	ScaleMode GetCategory();
	bool IsLocked();
	AnchorFlags GetKind();
	Color32? GetOptionalBrush();
	/// <summary>
	/// C# requires an implementation to assign all four out values even when it returns false, so
	/// callers should use them only after a true result.
	/// </summary>
	bool TryGetBounds(out double left, out double top, out double right, out double bottom);
	object Encode(IndirectObject target, TOptions options);
	void Apply(IndirectObject target, bool replace, object value);
	TOptions Decode(OperationSource source, TOptions options);
}

/// <summary>
/// InlineArray(4) makes the runtime repeat the single element field four times in place, giving
/// four T values without a heap array. The attribute requires exactly one instance field, and
/// indexing outside 0 to 3 fails with a bounds error.
/// </summary>
[StructLayout(LayoutKind.Auto)]
[InlineArray(4)]
internal struct Buffer4<T>
{
	private T element;
}

internal interface IDocumentNode : IHierarchyNode, IPaintable
{
	ILayoutMetrics GetStyle();
	GradientState GetLayout();
	IList<PositionedValue> GetChildren();
}

/// <summary>
/// Intersect and both Contains overloads take an Evaluator2, so their answers depend on the
/// evaluator the caller passes as well as on the region.
/// </summary>
internal interface IClipRegion
{
	ElementKind2 Holder();
	bool IsClosed();
	IClipRegion Copy();
	Rectangle2 Intersect(Evaluator2 evaluator, AffineMatrix3 matrix);
	bool Contains(Evaluator2 evaluator, double x, double y);
	bool Contains(Evaluator2 evaluator, Rectangle2 rect);
}

/// <summary>
/// Uses the default sequential layout and appears in the COM signatures above, so its field order
/// is the native layout. Handle is pointer-sized, so the struct is larger in a 64-bit process than
/// in a 32-bit one.
/// </summary>
[ComConversionLoss]
internal struct ComDataBlock
{
	public uint Size;
	public ushort ColorIndex;
	public ushort Rows;
	public ushort Columns;
	public ushort Flags;
	[ComConversionLoss]
	public nint Handle;
}

/// <summary>
/// Explicit values 0 to 7 with no gaps keep stored numbers stable even if members are reordered.
/// </summary>
[Category("Settings")]
[Description("FieldType Enumeration.")]
internal enum FormFieldType : int
{
	[Category("Settings")]
	[Description("Pushbutton Type.")]
	Pushbutton = 0,
	[Category("Settings")]
	[Description("Checkbox Type.")]
	Checkbox = 1,
	[Category("Settings")]
	[Description("Radio Type.")]
	Radio = 2,
	[Category("Settings")]
	[Description("Text Type.")]
	Text = 3,
	[Category("Settings")]
	[Description("List Type.")]
	List = 4,
	[Category("Settings")]
	[Description("Combo Type.")]
	Combo = 5,
	[Category("Settings")]
	[Description("Signature Type.")]
	Signature = 6,
	[Category("Settings")]
	[Description("Unknown Type.")]
	Unknown = 7,
}

/// <summary>
/// Handed out by IValueSource.GetValueHolder.
/// </summary>
internal interface IValueHolder
{
	bool HasValue();
	object GetValue();
	void Release();
}

/// <summary>
/// state is passed by ref, so an implementation updates the caller's own variable. Each of Push and
/// Pop has a Try counterpart that reports success as a bool.
/// </summary>
internal interface IStateStack<T>
{
	void Push(ref T state, Point2D point);
	void Pop(ref T state, Point2D point);
	bool TryPush(ref T state, Point2D point);
	bool TryPop(ref T state, Point2D point);
	bool TryMerge(ref T state, ref AffineMatrix matrix);
	bool TryReplace(ref T state, ref AffineMatrix matrix);
}

internal interface IGraphicsNode : IHierarchyNode, IPaintable
{
	ElementBase GetOutline();
	ILayoutMetrics GetStyle();
}

/// <summary>
/// The IValidatable constraint lets callers call IsSatisfied on NPtr without a cast.
/// </summary>
internal interface IHandleProvider<T> where T : IValidatable
{
	T NPtr { get; }
}

[StructLayout(LayoutKind.Auto)]
internal struct GlyphRunInfo
{
	public bool IsVisible;
	public byte Alpha;
	public uint Color;
	public Bounds2 Brush;
	public FixedPoint3 Offset;
	public ushort Weight;
}

/// <summary>
/// Backed by a byte, so 255 for Default is the largest value. Gradients occupy 16, 18 and 19,
/// leaving 17 unused, and bitmaps occupy 64 to 67. Among bitmaps the aliased kinds are the
/// anti-aliased ones plus 2 and the non-tile kinds are the tile ones plus 1; for example
/// AliasedBitmap is 64 + 2 + 1 = 67.
/// </summary>
internal enum PaintKind : byte
{
	Solid = 0,
	LinearGradient = 16,
	RadialGradient = 18,
	FocalGradient = 19,
	AntiAliasedBitmapTile = 64,
	AntiAliasedBitmap = 65,
	AliasedBitmapTile = 66,
	AliasedBitmap = 67,
	Default = 255,
}

internal interface IValueSource
{
	IValueHolder GetValueHolder();
}

/// <summary>
/// Used as the encoding argument of IFieldValueStore.OpenStream; default(TextEncoding) is Latin
/// because its value is 0.
/// </summary>
[Category("Settings")]
[Description("LanguageType Enumeration.")]
internal enum TextEncoding : int
{
	[Category("Settings")]
	[Description("Latin - the default and most efficient encoding for Western languages.")]
	Latin = 0,
	[Category("Settings")]
	[Description("Unicode - the setting you will most often want to use when embedding foreign character sets.")]
	Unicode = 1,
	[Category("Settings")]
	[Description("Korean.")]
	Korean = 2,
	[Category("Settings")]
	[Description("Japanese.")]
	Japanese = 3,
	[Category("Settings")]
	[Description("Simplified Chinese.")]
	ChineseS = 4,
	[Category("Settings")]
	[Description("Traditional Chinese.")]
	ChineseT = 5,
}

/// <summary>
/// Combines IDisposable with releasing one native handle at a time, so an implementation has two
/// ways to let go of native resources.
/// </summary>
internal interface IHandleReleaser : IDisposable
{
	void ReleaseHandle(nint handle);
}

/// <summary>
/// The metric queries all take a TextStyle, so one accessor answers for every style it supports.
/// </summary>
internal interface IStringAccessor<T>
{
	bool Matches(string name);
	bool Matches(FormatKind2 kind);
	string GetName();
	bool Validate([In] ref T value);
	string GetNameAt(int index);
	bool IsSupported(TextStyle style);
	int GetEmHeight(TextStyle style);
	int GetCellAscent(TextStyle style);
	int GetCellDescent(TextStyle style);
	int GetRank(TextStyle style);
}

/// <summary>
/// Every member is a single bit, so values combine with the | operator; for example NoWrap | NoClip
/// is 4096 + 16384 = 20480. Bits 8, 16 and 64 to 512 are unassigned.
/// </summary>
[Flags]
internal enum TextLayoutFlags : int
{
	DirectionRightToLeft = 1,
	DirectionVertical = 2,
	FitBlackBox = 4,
	DisplayFormatControl = 32,
	NoFontFallback = 1024,
	MeasureTrailingSpaces = 2048,
	NoWrap = 4096,
	LineLimit = 8192,
	NoClip = 16384,
}

/// <summary>
/// FlashNative is 30, which leaves 27 to 29 free; the values are stored settings, so existing
/// numbers must stay fixed.
/// </summary>
[Category("Settings")]
[Description("The module used for read operations.")]
internal enum ImportModuleKind : int
{
	[Category("Settings")]
	[Description("A default set of modules.")]
	Default = 0,
	[Category("Settings")]
	[Description("The SWF vector module.")]
	SwfVector = 1,
	[Category("Settings")]
	[Description("The XPS module.")]
	Xps = 2,
	[Category("Settings")]
	[Description("The XPS module with the XPS printer driver.")]
	XpsAny = 3,
	[Category("Settings")]
	[Description("The OpenOffice.org PDF conversion.")]
	OpenOffice = 4,
	[Category("Settings")]
	[Description("The PDF read module.")]
	Pdf = 5,
	[Category("Settings")]
	[Description("The SVG vector import module.")]
	Svg = 6,
	[Category("Settings")]
	[Description("The EPS vector import module.")]
	Eps = 7,
	[Category("Settings")]
	[Description("The base raster image import module.")]
	BasicImage = 8,
	[Category("Settings")]
	[Description("The tiff import module.")]
	Tiff = 9,
	[Category("Settings")]
	[Description("The quicktime graphics import module.")]
	QuickTimeGraphics = 10,
	[Category("Settings")]
	[Description("The GDI import module.")]
	Gdi = 11,
	[Category("Settings")]
	[Description("The JBIG2 import module.")]
	Jbig2 = 12,
	[Category("Settings")]
	[Description("The Photoshop import module.")]
	Photoshop = 13,
	[Category("Settings")]
	[Description("The adobe digital native import module.")]
	DigitalNative = 14,
	[Category("Settings")]
	[Description("The image magic import module.")]
	ImageMagick = 15,
	[Category("Settings")]
	[Description("The quick time movie import module.")]
	QuickTimeMovie = 16,
	[Category("Settings")]
	[Description("The basic text import module.")]
	Text = 17,
	[Category("Settings")]
	[Description("The windows imaging component.")]
	Wic = 18,
	[Category("Settings")]
	[Description("FlashPIX import module.")]
	FlashPix = 19,
	[Category("Settings")]
	[Description("Microsoft Office import module.")]
	MSOffice = 20,
	[Category("Settings")]
	[Description("WordGlue import module.")]
	WordGlue = 21,
	[Category("Settings")]
	[Description("Rich Text Format (RTF) import module.")]
	RichTextFormat = 22,
	[Category("Settings")]
	[Description("JPEG 2000 (JP2 / JPX) import module.")]
	Jpeg2000 = 23,
	[Category("Settings")]
	[Description("EMF and WMF vector import module.")]
	EmfVector = 24,
	[Category("Settings")]
	[Description("Google WebP import module.")]
	WebP = 25,
	// Named only as a case of XImage.DefaultRes (which returns the default 96 for it); nothing produces it.
	Pdp = 26,
	/// <summary>
	/// Kept at 30 rather than following WebP, in line with the numbering rule above.
	/// </summary>
	[Category("Settings")]
	[Description("The native Flash module for SWF data. You should prefer the SwfVector module over this one.")]
	FlashNative = 30,
}

internal interface IDescriptorReader<TResult, TState> where TState : IValidatable
{
	TResult Read(FontHandle.FontRecord record);
}

/// <summary>
/// Passed by ref to IComDocumentView.FetchItems, so its sequential field order is what native code
/// reads.
/// </summary>
internal struct MeasuredBox
{
	public uint Width;
	public uint Height;
	public IntPoint Origin;
}

[StructLayout(LayoutKind.Auto)]
internal struct NamedTag
{
	public ushort Code;
	public string Label;
}

/// <summary>
/// Four ints in sequential order, 16 bytes, passed directly to the COM Draw, CopyRegion and
/// GetBounds members.
/// </summary>
internal struct BoundingBox2
{
	public int Left;
	public int Top;
	public int Right;
	public int Bottom;
}

/// <summary>
/// Value 2 is unassigned; default(ColorSpace2) is None because None is 0.
/// </summary>
internal enum ColorSpace2 : int
{
	None = 0,
	DeviceGray = 1,
	DeviceRGB = 3,
	DeviceCMYK = 4,
	CalGray = 5,
	CalRGB = 6,
	ICCBased = 7,
	Lab = 8,
	Indexed = 9,
}

internal interface INumericProperty : IGlyphLookup
{
	double GetNumber();
	bool IsInteger();
}

/// <summary>
/// default(CompressionMethod) is None because None is 0.
/// </summary>
[Category("Settings")]
[Description("CompressionType Enumeration.")]
internal enum CompressionMethod : int
{
	[Category("Settings")]
	[Description("Not compressed.")]
	None = 0,
	[Category("Settings")]
	[Description("Compressed in an undefined or complex way.")]
	Unknown = 1,
	[Category("Settings")]
	[Description("Flate compressed.")]
	Flate = 2,
	[Category("Settings")]
	[Description("LZW compressed.")]
	Lzw = 3,
	[Category("Settings")]
	[Description("CCITT compressed.")]
	Ccitt = 4,
	[Category("Settings")]
	[Description("JPEG compressed.")]
	Jpeg = 5,
	[Category("Settings")]
	[Description("JPEG 2000 compressed.")]
	Jpx = 6,
	[Category("Settings")]
	[Description("ASCII Hex encoded.")]
	AsciiHex = 7,
	[Category("Settings")]
	[Description("ASCII 85 encoded.")]
	Ascii85 = 8,
	[Category("Settings")]
	[Description("Run length compressed.")]
	RunLength = 9,
	[Category("Settings")]
	[Description("JBIG2 compressed.")]
	Jbig2 = 10,
	[Category("Settings")]
	[Description("Security handler encrypted.")]
	Crypt = 11,
}

internal interface IImageSource : IAngleProvider, IPageSettings, IDocumentHolder
{
	bool IsCompressed();
	Color32 GetBrush();
	double GetScale();
	bool HasAlpha();
}

internal interface IRenderableItem : IHierarchyNode, IPaintable
{
	Color32 GetBrush();
}

/// <summary>
/// Serves as the constraint on IHandleProvider and IDescriptorReader.
/// </summary>
internal interface IValidatable
{
	bool IsSatisfied();
}

/// <summary>
/// GetChild takes a ushort index, so child positions range from 0 to 65535.
/// </summary>
internal interface IPaintable
{
	PaintKind GetPaintKind();
	IHierarchyNode GetChild(ushort index);
}

/// <summary>
/// Values run from 0 to 7 without gaps; default(HtmlEngine) is MSHtml because it is 0.
/// </summary>
[Category("Settings")]
[Description("The engine to use for HTML parsing and layout.")]
internal enum HtmlEngine : int
{
	[Category("Settings")]
	[Description("Rendering engine used in Microsoft Internet Explorer.")]
	MSHtml = 0,
	[Category("Settings")]
	[Description("Rendering engine used in Mozilla Firefox.")]
	Gecko = 1,
	[Category("Settings")]
	[Description("Rendering engine used in Google Chrome version 65.")]
	Chrome65 = 2,
	[Category("Settings")]
	[Description("Rendering engine used in Google Chrome version 86.")]
	Chrome86 = 3,
	[Category("Settings")]
	[Description("Rendering engine used in WebKit HTML to PDF.")]
	WebKit = 4,
	[Category("Settings")]
	[Description("Rendering engine used in Google Chrome version 117.")]
	Chrome117 = 5,
	[Category("Settings")]
	[Description("Rendering engine used in Google Chrome version 123.")]
	Chrome123 = 6,
	[Category("Settings")]
	[Description("Rendering engine used in Google Chrome version 145.")]
	Chrome146 = 7,
}

internal interface IListAccessor<T>
{
	Margins GetItem(IList<T> items, int index);
}

/// <summary>
/// Two ints in sequential order, 8 bytes, used as the element type of the COM out parameters above.
/// </summary>
internal struct IntPoint
{
	public int X;
	public int Y;
}

/// <summary>
/// default(CompareOptions) leaves Comparer and Prefix null, Tolerance 0 and IgnoreCase false.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct CompareOptions
{
	public bool IgnoreCase;
	public StringComparer Comparer;
	public string Prefix;
	public double Tolerance;
}

/// <summary>
/// default(EncryptionMethod) is None because None is 0.
/// </summary>
[Category("Settings")]
[Description("EncryptionMethodType Enumeration.")]
internal enum EncryptionMethod : int
{
	[Category("Settings")]
	[Description("(Not supported.)")]
	None = 0,
	[Category("Settings")]
	[Description("No encryption.")]
	Identity = 1,
	[Category("Settings")]
	[Description("Uses the RC4 algorithm.")]
	V2 = 2,
	[Category("Settings")]
	[Description("Uses the 128-bit AES algorithm.")]
	AESV2 = 3,
	[Category("Settings")]
	[Description("Uses the 256-bit AES algorithm.")]
	AESV3 = 4,
}

/// <summary>
/// Same inline-array pattern as Buffer4 but with eight in-place elements, indexed 0 to 7.
/// </summary>
[StructLayout(LayoutKind.Auto)]
[InlineArray(8)]
internal struct Buffer8<T>
{
	private T element;
}

internal interface IBooleanFlags
{
	bool GetFirst();
	void SetFirst(bool value);
	bool GetSecond();
	void SetSecond(bool value);
	bool GetThird();
	void SetThird(bool value);
}

internal interface IEnabledState
{
	bool IsCancelled();
}

/// <summary>
/// End and NotAnOperator sit below zero and Error is 0, the default value. The remaining members
/// from SaveState (2) to EndMark (73) are contiguous, so a range test such as value &gt;= SaveState
/// &amp;&amp; value &lt;= EndMark selects them.
/// </summary>
internal enum ContentOperator : int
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
/// T is a struct, so the EndPoint getter returns a copy. Changing a field on that copy leaves the
/// stored value unchanged; the whole value must be assigned back through the setter.
/// </summary>
internal interface IEndpointProvider<T> where T : struct
{
	T EndPoint { get; set; }
	PointD GetPoint(ushort index);
	bool HasEndpoint();
}

/// <summary>
/// All three fields are references, so copying the struct copies only the references and both
/// copies share the same list, array and dictionary. In a default instance all three are null.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct LookupTable
{
	public List<CoreBase> Items;
	public int[] Codes;
	public Dictionary<string, int> Index;
}
