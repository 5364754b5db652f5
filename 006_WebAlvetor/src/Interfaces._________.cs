/*
 * Declares the internal contracts, small value types and enums that a page-rendering and
 * PDF-output pipeline shares; it contains no executable bodies, so all behaviour lives in the
 * implementers. The central contract is a settings host: it carries browser, cache, font and
 * pagination options as properties and exposes start, stop and reset operations plus per-page
 * queries. Around it sit interfaces for geometry, drawing contexts, node hierarchies, styled text
 * runs, stream sinks and a Gecko worker. Enums fix numeric codes for text styles, annotation
 * markup, PDF object kinds and colour spaces, so persisted or compared values depend on keeping
 * those numbers unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Internal.Gecko;

/// <summary>
/// Members are tagged through System.ComponentModel attributes, with Category "Settings" on the
/// configuration properties and "Operation" on the page actions, so designer tools and property
/// grids group and label them by that text; renaming a category moves the member in those tools but
/// changes no behaviour.
/// </summary>
[Category("Component")] internal interface ISettingsHost
{
	/// <summary>
	/// Only the unit (pixels) comes from the description; the interface enforces no range, so zero
	/// or negative widths reach the implementer unchecked.
	/// </summary>
	[Category("Settings")][Description("The width of the virtual browser in pixels.")] int ViewportWidth3{get;set;}
	/// <summary>
	/// Both credential properties are plain strings with getters and setters, so any null or empty
	/// handling belongs to the implementing class.
	/// </summary>
	[Category("Settings")][Description("A user name to be used for authentication.")] string UserName2{get;set;}
	[Category("Settings")][Description("A password to be used for authentication.")] string Password2{get;set;}
	[Category("Settings")][Description("Whether hyperlinks should be live.")] bool EnableLinks{get;set;}
	[Category("Settings")][Description("Whether form fields should be live.")] bool EnableFormFields{get;set;}
	[Category("Settings")][Description("Whether movies and other active content should be live.")] bool EnableMultimedia{get;set;}
	[Category("Settings")][Description("Whether the location of certain tags should be noted.")] bool RecordTagLocations{get;set;}
	[Category("Settings")][Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")] bool AllowNewWindows{get;set;}
	[Category("Settings")][Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")] bool DistinctFormValues2{get;set;}
	[Category("Settings")][Description("Whether font substitution should be used to reduce file size.")] bool UseFontSubstitution{get;set;}
	[Category("Settings")][Description("Whether fonts should be embedded rather than referenced.")] bool EmbedFonts2{get;set;}
	[Category("Settings")][Description("Whether embedded fonts should be subset.")] bool SubsetFonts2{get;set;}
	[Category("Settings")][Description("Whether fonts with restricted licensing should be protected from embedding.")] bool ProtectRestrictedFonts{get;set;}
	[Category("Settings")][Description("The quality of compression acceptable for continuous tone images such as JPEGs.")] int ImageQuality2{get;set;}
	/// <summary>
	/// Measured in milliseconds, so 30 seconds is written as 30000; the int type caps it near 24.8
	/// days.
	/// </summary>
	[Category("Settings")][Description("The maximum amount of time allowed for obtaining a page (ms).")] int PageTimeout2{get;set;}
	[Category("Settings")][Description("The minimum number of content items required for a page to be valid.")] int MinContentItems2{get;set;}
	/// <summary>
	/// Counts retries, not total attempts; what the implementer does with a value of zero or below
	/// is not fixed here.
	/// </summary>
	[Category("Settings")][Description("The number of times a page should be retried if unavailable or invalid.")] int RetryCount2{get;set;}
	[Category("Settings")][Description("Whether content should be rendered in multipaged format.")] bool RenderMultiPaged{get;set;}
	[Category("Settings")][Description("Whether content should be rendered in multipaged format.")] bool PaginateOutput{get;set;}
	[Category("Settings")][Description("Additional HTTP headers to send in the request.")] string HttpHeaders{get;set;}
	[Category("Settings")][Description("The user-agent string.")] string UserAgent{get;set;}
	[Category("Settings")][Description("A script to be run after the page is loaded.")] string PostLoadScript2{get;set;}
	[Category("Settings")][Description("The request method for URL.")] HttpMethod RequestMethod2{get;set;}
	[Category("Settings")][Description("Whether to disable automatic cookies.")] bool DisableCookies{get;set;}
	[Category("Settings")][Description("Whether to reload page.")] bool ReloadPage{get;set;}
	/// <summary>
	/// Shares the VectorCoercionMode type with the next property, one listing when coercion applies
	/// and the other when it is suppressed, so any overlap between the two is resolved by the
	/// implementer.
	/// </summary>
	[Category("Settings")][Description("The conditions under which to coerce a vector output.")] VectorCoercionMode CoerceVectorConditions{get;set;}
	[Category("Settings")][Description("The conditions under which to disable vector-output coercion.")] VectorCoercionMode VectorCoercionExclusions{get;set;}
	[Category("Settings")][Description("Whether to host a WebBrowser control.")] bool HostWebBrowser{get;set;}
	[Category("Settings")][Description("Whether to deactivate the WebBrowser.")] bool DeactivateWebBrowser{get;set;}
	[Category("Settings")][Description("The method for loading URI/HTML.")] LoadMethodType LoadMethod{get;set;}
	[Category("Settings")][Description("The module for obtaining URI/HTML data.")] ContentSource DataSource{get;set;}
	[Category("Settings")][Description("Whether to enable JavaScript and VBScript.")] bool EnableScripting2{get;set;}
	[Category("Settings")][Description("Whether to enable ActiveX.")] bool EnableActiveX{get;set;}
	[Category("Settings")][Description("Whether to enable Java.")] bool EnableJava{get;set;}
	[Category("Settings")][Description("Whether to enable Video.")] bool EnableVideo{get;set;}
	[Category("Settings")][Description("Whether to resynchronize page.")] bool ResyncPage{get;set;}
	[Category("Settings")][Description("Whether any proxy servers should re-request items of content.")] bool ProxyRerequest2{get;set;}
	/// <summary>
	/// This property and the next are get-only, unlike most settings, so callers cannot change
	/// theme use through this interface.
	/// </summary>
	[Category("Settings")][Description("Whether to use theme.")] bool UseTheme{get;}
	[Category("Settings")][Description("Whether not to use theme.")] bool DisableTheme{get;}
	[Category("Settings")][Description("Whether the page cache should be searched first.")] bool SearchCacheFirst{get;set;}
	/// <summary>
	/// Lifetime is in milliseconds while CacheSize counts pages, so the two limits are measured in
	/// different units.
	/// </summary>
	[Category("Settings")][Description("The length of time that pages can be held in the cache (ms).")] int CacheLifetime{get;set;}
	[Category("Settings")][Description("The number of pages that can be held in the cache.")] int CacheSize{get;set;}
	[Category("Settings")][Description("The maximum size at which an image may be regarded as atomic.")] int AtomicImageSize{get;set;}
	[Category("Settings")][Description("Whether HTML pages are marked up before conversion to PDF.")] bool MarkupBeforeConversion{get;set;}
	[Category("Settings")][Description("Whether HTML layout is checked and adjusted for optimal output to PDF.")] bool AdjustLayoutForPdf{get;set;}
	[Category("Settings")][Description("Whether to automatically clip redundant content at the end of the page.")] bool AutoClipContent{get;set;}
	[Category("Settings")][Description("The minimum width to be used for auto-sized pages.")] int MinAutoWidth2{get;set;}
	[Category("Settings")][Description("The percentage of the current drawing area in which HTML breaks can occur.")] int PageBreakPercent{get;set;}
	[Category("Settings")][Description("The page break logic for HTML.")] PageBreakMode PageBreakLogic{get;set;}
	/// <summary>
	/// Get-only: callers adjust worker options through the returned accessor object rather than
	/// replacing it.
	/// </summary>
	[Category("Settings")][Description("The options for new worker processes.")] EngineSettingsAccessor WorkerOptions3{get;}
	/// <summary>
	/// This delegate property and the next take different delegate types, HtmlRenderingHandler and
	/// FontCallback, so each must be assigned separately.
	/// </summary>
	[Category("Settings")][Description("The delegate called during HTML rendering.")] HtmlRenderingHandler RenderCallback{get;set;}
	[Category("Settings")][Description("The delegate called during HTML rendering.")] FontCallback RenderHandler{get;set;}

	/// <summary>
	/// The two overloads differ only in how many bool arguments they take.
	/// </summary>
	[Category("Settings")] void ApplyFlags(bool p0);
	[Category("Settings")] void ApplyFlags(bool p0, bool p1);
	/// <summary>
	/// Start, Stop and Reset return nothing, so failures can only surface as exceptions or later
	/// state.
	/// </summary>
	[Category("Operation")] void Start();
	[Category("Operation")] void Stop();
	[Category("Operation")] void Reset();
	/// <summary>
	/// Both overloads reduce integer sequences to one count; the longer one adds a second sequence
	/// and a flag.
	/// </summary>
	[Category("Operation")] int CountItems(System.Collections.Generic.IEnumerable<int> p0);
	[Category("Operation")] int CountItems(System.Collections.Generic.IEnumerable<int> p0, System.Collections.Generic.IEnumerable<int> p1, bool p2);
	/// <summary>
	/// Each page query takes a single int page argument and returns data for that page: names, item
	/// rectangles, link rectangles, a length and a title.
	/// </summary>
	[Category("Operation")] string[] GetPageNames(int p0);
	[Category("Operation")] XRect2[] GetPageItems(int p0);
	[Category("Operation")] XRect2[] GetPageLinks(int p0);
	[Category("Operation")] int GetPageLength(int p0);
	[Category("Operation")] string GetPageTitle(int p0);

}

/// <summary>
/// Extends IDisposable, so callers should release each context, typically with a using statement.
/// </summary>
internal interface IDrawingContext: System.IDisposable
{
	/// <summary>
	/// The options are passed with the in modifier, as a read-only reference, so the callee cannot
	/// reassign the caller's variable.
	/// </summary>
	void SetTransform(in ImageOutput.ExportOptions p0);
	double GetScaleX();
	double GetScaleY();
	/// <summary>
	/// Clip bounds arrive as four separate doubles rather than a rectangle type.
	/// </summary>
	void SetClipBounds(double p0, double p1, double p2, double p3);
}

/// <summary>
/// Maps a list and an index to a GridPoint; the element type is left open by T0.
/// </summary>
internal interface ILookup<T0>
{
	GridPoint ItemAt(System.Collections.Generic.IList<T0> p0, int p1);
}

[StructLayout(LayoutKind.Auto)]
internal partial struct Triple<T0, T1> where T0 : class where T1 : class
{
	/// <summary>
	/// First and Second share type T0 while Third uses T1.
	/// </summary>
	public T0 First;
	public T0 Second;
	public T1 Third;
}

/// <summary>
/// Combines the members of INumericProperty and IGlyphLookup with placement flags, a float rotation
/// and an anchor node.
/// </summary>
internal interface IPlaceable: INumericProperty,IGlyphLookup
{
	StrokeFlags2 GetPlacement();
	float GetRotation();
	IHierarchyNode GetAnchor();
}

/// <summary>
/// Exposes a shape's edges, size and state flags plus coordinate conversion.
/// </summary>
internal interface IGeometry
{
	double GetLeft();
	double GetTop();
	double GetRight();
	double GetBottom();
	double GetWidth();
	double GetHeight();
	bool IsClosed();
	bool IsRotated();
	bool IsFlipped();
	bool IsEmpty();
	RectangleD Multiply(RectangleD p0);
	/// <summary>
	/// The two Convert overloads take coordinates either as separate doubles or as a Point2D and
	/// return the result through out parameters.
	/// </summary>
	void Convert(double p0, double p1, [Out] out double p2, [Out] out double p3);
	void Convert(Point2D p0, [Out] out Point2D p1);
	/// <summary>
	/// Like Multiply, takes a RectangleD and returns a new RectangleD.
	/// </summary>
	RectangleD Invert(RectangleD p0);
}

internal interface INameValidator
{
	bool Validate(string p0);
}

/// <summary>
/// GetParent returns IPaintable rather than IHierarchyNode, so walking further up the tree needs a
/// type check or cast at each step.
/// </summary>
internal interface IHierarchyNode: IPaintable
{
	IPaintable GetParent();
	/// <summary>
	/// A ushort index limits positions to 0 through 65535.
	/// </summary>
	ushort GetIndex();
}

[StructLayout(LayoutKind.Auto)]
internal struct Span2
{
	public int Index;
	public long Offset;
	public long Length;
}

/// <summary>
/// Adds a double weight to a node that is both a document node and a hierarchy node.
/// </summary>
internal interface IWeightedNode: IDocumentNode,IHierarchyNode,IPaintable
{
	double GetWeight();
}

/// <summary>
/// Flag values are distinct powers of two, so styles combine with bitwise or: Bold | Italic is 3
/// and Bold | Underline | Strikeout is 13. Regular is zero, the absence of every flag, which makes
/// HasFlag(TextStyle.Regular) true for any value; test for plain text with equality to Regular
/// instead.
/// </summary>
[Flags] internal enum TextStyle
{
	Regular = 0,
	Bold = 1,
	Italic = 2,
	Underline = 4,
	Strikeout = 8
}

/// <summary>
/// Sequential, not a flags enum, so a value names exactly one markup kind.
/// </summary>
internal enum AnnotationMarkupKind
{
	Underline = 0,
	Highlight = 1,
	StrikeOut = 2,
	Squiggly = 3
}

/// <summary>
/// Adds two write paths to the members of IBufferSink and IEnabledState.
/// </summary>
internal interface IStreamWriter: IBufferSink,IEnabledState
{
	/// <summary>
	/// The managed overload passes a byte array with two ints and a ref bool, so the callee can
	/// report a flag back to the caller.
	/// </summary>
	void Write(byte[] p0, int p1, int p2, ref bool p3);
	/// <summary>
	/// The second overload reads from unmanaged memory through a pointer and an int, so the caller
	/// must keep that memory valid during the call.
	/// </summary>
	void Write(System.IntPtr p0, int p1);
}

/// <summary>
/// Values sit in numeric bands starting at 64, 256, 384, 512, 2048, 3072, 3456 and 5120, with gaps
/// between them. Code that classifies a kind by range relies on these exact numbers, so new members
/// must stay inside their band. Any int can still be cast to this type, so undeclared values pass
/// through unchecked.
/// </summary>
internal enum PdfObjectKind
{
	None = 0,
	Name = 64,
	FilterName = 65,
	DeviceCS = 66,
	RenderingIntent = 67,
	EncodingName = 68,
	CMapName = 69,
	SpotFunctionName = 70,
	BlendMode = 71,
	PageBoundary = 72,
	TransDm = 73,
	TransM = 74,
	LineEnding = 75,
	StandardStructType = 76,
	Placement = 77,
	WritingMode = 78,
	TextAlign = 79,
	BlockAlign = 80,
	InlineAlign = 81,
	TextDecoration = 82,
	ListNumbering = 83,
	OCIntent = 84,
	FontStretch = 85,
	BorderStyle = 86,
	RubyAlign = 87,
	RubyPosition = 88,
	TableHeaderScope = 89,
	DigestMethod = 90,
	FieldRole = 91,
	CheckState = 92,
	/// <summary>
	/// The jump from 92 to 256 starts a new band; 93 through 255 are unnamed.
	/// </summary>
	String = 256,
	Date = 257,
	Lang = 258,
	Rectangle = 384,
	Contents = 385,
	CalGrayCS = 386,
	CalRGBCS = 387,
	LabCS = 388,
	ICCBasedCS = 389,
	IndexedCS = 390,
	SeparationCS = 391,
	DeviceNCS = 392,
	PatternCS = 393,
	XYZDest = 394,
	FitDest = 395,
	FitHDest = 396,
	FitVDest = 397,
	FitRDest = 398,
	FitBDest = 399,
	FitBHDest = 400,
	FitBVDest = 401,
	XYZDestR = 402,
	FitDestR = 403,
	FitHDestR = 404,
	FitVDestR = 405,
	FitRDestR = 406,
	FitBDestR = 407,
	FitBHDestR = 408,
	FitBVDestR = 409,
	OCNotVE = 410,
	OCAndVE = 411,
	OCOrVE = 412,
	LZWDecodeParms = 512,
	FlateDecodeParms = 513,
	CCITTFaxDecodeParms = 514,
	JBIG2DecodeParms = 515,
	DCTDecodeParms = 516,
	Trailer = 517,
	Encrypt = 518,
	Catalog = 519,
	Pages = 520,
	Page = 521,
	Names = 522,
	ContentStream = 523,
	Resources = 524,
	DestsNode = 525,
	APNode = 526,
	JavaScriptNode = 527,
	PagesNode = 528,
	TemplatesNode = 529,
	IDSNode = 530,
	URLSNode = 531,
	EmbeddedFilesNode = 532,
	AlternatePresentationsNode = 533,
	PageLabelsNode = 534,
	SampledFunction = 535,
	ExponentialFunction = 536,
	StitchingFunction = 537,
	PSFunction = 538,
	ExternalFilespec = 539,
	EmbeddedFilespec = 540,
	EmbeddedFile = 541,
	EmbeddedFileParams = 542,
	MacOSFileInfo = 543,
	ExtGState = 544,
	CalGrayCSAttr = 545,
	CalRGBCSAttr = 546,
	LabCSAttr = 547,
	ICCProfile = 548,
	DeviceNCSAttr = 549,
	DeviceNProcess = 550,
	DeviceNMixingHints = 551,
	TilingPattern = 552,
	ShadingPattern = 553,
	FunctionBasedShading = 554,
	AxialShading = 555,
	RadialShading = 556,
	FreeTriangleShading = 557,
	LatticeTriangleShading = 558,
	CoonsPatchShading = 559,
	TensorProductPatchShading = 560,
	PSXObject = 561,
	ImageXObject = 562,
	AlternateImage = 563,
	FormXObject = 564,
	Reference = 565,
	Type1Font = 566,
	MMType1Font = 567,
	TrueTypeFont = 568,
	Type3Font = 569,
	Type3GlyphDescription = 570,
	Encoding = 571,
	CIDSystemInfo = 572,
	Type0CIDFont = 573,
	Type2CIDFont = 574,
	CMap = 575,
	Type0Font = 576,
	Type1FontDescriptor = 577,
	MMType1FontDescriptor = 578,
	TrueTypeFontDescriptor = 579,
	Type3FontDescriptor = 580,
	Type0CIDFontDescriptor = 581,
	Type2CIDFontDescriptor = 582,
	CIDGlyphClassFontDescriptorMap = 583,
	CIDGlyphClassFontDescriptor = 584,
	Type1FontFile = 585,
	TrueTypeFontFile = 586,
	Type1CFontFile = 587,
	Type0CCIDFontFile = 588,
	Type1Halftone = 589,
	Type6Halftone = 590,
	Type10Halftone = 591,
	Type16Halftone = 592,
	Type5Halftone = 593,
	AlphaMask = 594,
	LuminosityMask = 595,
	SMaskImageXObject = 596,
	AlphaTransparencyGroupXObject = 597,
	LuminosityTransparencyGroupXObject = 598,
	TransparencyGroup = 599,
	AlphaTransparencyGroup = 600,
	LuminosityTransparencyGroup = 601,
	ViewerPreferences = 602,
	Outlines = 603,
	OutlineItem = 604,
	ThumbImageXObject = 605,
	PageLabel = 606,
	Thread = 607,
	Bead = 608,
	RTrans = 609,
	SplitTrans = 610,
	BlindsTrans = 611,
	BoxTrans = 612,
	WipeTrans = 613,
	DissolveTrans = 614,
	GlitterTrans = 615,
	Border = 616,
	Appearance = 617,
	TextAnnot = 618,
	LinkAnnot = 619,
	FreeTextAnnot = 620,
	LineAnnot = 621,
	SquareAnnot = 622,
	CircleAnnot = 623,
	HighlightAnnot = 624,
	UnderlineAnnot = 625,
	SquigglyAnnot = 626,
	StrikeOutAnnot = 627,
	StampAnnot = 628,
	InkAnnot = 629,
	PopupAnnot = 630,
	FileAttachmentAnnot = 631,
	SoundAnnot = 632,
	MovieAnnot = 633,
	WidgetAnnot = 634,
	FieldWidgetAnnot = 635,
	AppearanceCharacteristics = 636,
	Annot_AA = 637,
	Page_AA = 638,
	Field_AA = 639,
	Catalog_AA = 640,
	DictContainingD = 641,
	GoToAction = 642,
	GoToRAction = 643,
	LaunchAction = 644,
	WindowsLaunchParams = 645,
	ThreadAction = 646,
	URIAction = 647,
	URI = 648,
	SoundAction = 649,
	MovieAction = 650,
	SetStateAction = 651,
	HideAction = 652,
	NamedAction = 653,
	NoOpAction = 654,
	AcroForm = 655,
	InternalField = 656,
	GenericBtnField = 657,
	PushbtnField = 658,
	CheckBoxField = 659,
	RadioBtnField = 660,
	TxField = 661,
	ChField = 662,
	SigField = 663,
	SubmitFormAction = 664,
	ResetFormAction = 665,
	ImportDataAction = 666,
	JavaScriptAction = 667,
	Template = 668,
	IconFit = 669,
	Sig = 670,
	Sound = 671,
	Movie = 672,
	MovieActivation = 673,
	EmbeddedSlideShow = 674,
	DictContainingTypeNode = 675,
	DictContainingType = 676,
	DocumentInfo = 677,
	ThreadInfo = 678,
	Metadata = 679,
	PagePiece = 680,
	ApplicationData = 681,
	MarkInfo = 682,
	StructTreeRoot = 683,
	StructElemNode = 684,
	ParentStructElemNode = 685,
	StructElem = 686,
	MCR = 687,
	OBJR = 688,
	BaseAttribute = 689,
	UserPropertiesAttribute = 690,
	UserProperty = 691,
	LayoutAttribute = 692,
	ListAttribute = 693,
	TableAttribute = 694,
	FormatSpecificAttribute = 695,
	SpiderInfo = 696,
	SpiderPageSet = 697,
	SpiderImageSet = 698,
	SourceInfo = 699,
	URLAlias = 700,
	SpiderCommand = 701,
	SpiderCommandSettings = 702,
	BoxColorInfo = 703,
	BoxStyle = 704,
	PrinterMarkAnnot = 705,
	Separation = 706,
	GTS_PDFXOutputIntent = 707,
	GTS_PDFA1OutputIntent = 708,
	TrapNetAnnot = 709,
	OPIVersion = 710,
	OPI1_3 = 711,
	OPI2_0 = 712,
	TrapRegion = 713,
	CryptDecodeParms = 714,
	ObjStm = 715,
	XRef = 716,
	CryptFilter = 717,
	RenditionsNode = 718,
	OCG = 719,
	OCMD = 720,
	OCProperties = 721,
	OCConfig = 722,
	OCUsage = 723,
	OCUsageApp = 724,
	FlyTrans = 725,
	PushTrans = 726,
	CoverTrans = 727,
	UncoverTrans = 728,
	FadeTrans = 729,
	NavNode = 730,
	BorderEffect = 731,
	PolygonAnnot = 732,
	PolyLineAnnot = 733,
	CaretAnnot = 734,
	ScreenAnnot = 735,
	SetOCGStateAction = 736,
	RenditionAction = 737,
	TransAction = 738,
	SigFieldLock = 739,
	SV = 740,
	SVCert = 741,
	SigRef = 742,
	DocMDPTransformParams = 743,
	URTransformParams = 744,
	FieldMDPTransformParams = 745,
	BuildProp = 746,
	BuildData = 747,
	AppBuildData = 748,
	Perms = 749,
	Legal = 750,
	RenditionViability = 751,
	MediaCriteria = 752,
	MinBitDepth = 753,
	MinScreenSize = 754,
	MediaRendition = 755,
	SelectorRendition = 756,
	MediaClipData = 757,
	MediaPermissions = 758,
	MediaClipDataViability = 759,
	MediaClipSection = 760,
	MediaClipSectionViability = 761,
	MediaPlayParams = 762,
	MediaPlayParamsViability = 763,
	MediaDuration = 764,
	MediaScreenParams = 765,
	MediaScreenParamsViability = 766,
	FWParams = 767,
	MediaOffsetTime = 768,
	MediaOffsetFrame = 769,
	MediaOffsetMarker = 770,
	STimespan = 771,
	MediaPlayers = 772,
	MediaPlayerInfo = 773,
	SoftwareIdentifier = 774,
	OpenTypeFontFile = 775,
	WatermarkAnnot = 776,
	FixedPrint = 777,
	GoToEAction = 778,
	Target = 779,
	GoTo3DViewAction = 780,
	Viewport = 781,
	RLMeasure = 782,
	NumberFormat = 783,
	/// <summary>
	/// Names that would start with a digit take a leading underscore, since C# identifiers cannot
	/// begin with one.
	/// </summary>
	_3DAnnot = 784,
	_3DActivation = 785,
	_3D = 786,
	AnyNode = 787,
	_3DRef = 788,
	_3DView = 789,
	OProjection = 790,
	PProjection = 791,
	SC3DBG = 792,
	CollectionItem = 793,
	CollectionSubitem = 794,
	Collection = 795,
	CollectionSchema = 796,
	CollectionField = 797,
	CollectionSort = 798,
	RedactAnnot = 799,
	SigQBuildData = 800,
	EnableJavaScriptsRequirement = 801,
	NoOpReqHandler = 802,
	JSReqHandler = 803,
	None3DAnimationStyle = 804,
	Linear3DAnimationStyle = 805,
	Oscillating3DAnimationStyle = 806,
	_3DRenderMode = 807,
	_3DLightingScheme = 808,
	_3DCrossSection = 809,
	_3DNode = 810,
	Markup3DExData = 811,
	PrintFieldAttribute = 812,
	XFAResourcesNode = 813,
	Extensions = 814,
	DeveloperExtensions = 815,
	CollectionColors = 816,
	CollectionSplit = 817,
	Folder = 818,
	Navigator = 819,
	CollectionResourcesNode = 820,
	StringsNode = 821,
	MarkupGeoExData = 822,
	ProjectionAnnot = 823,
	RichMediaExecuteAction = 824,
	RichMediaCommand = 825,
	PaperMetaData = 826,
	GEOMeasure = 827,
	GEOGCS = 828,
	PROJCS = 829,
	CloudPtData = 830,
	_3DU = 831,
	LD3DMeasure = 832,
	PD3DMeasure = 833,
	AD3DMeasure = 834,
	RD3DMeasure = 835,
	_3DCMeasure = 836,
	_3DMExData = 837,
	RichMediaAnnot = 838,
	RichMediaSettings = 839,
	RichMediaActivation = 840,
	RichMediaDeactivation = 841,
	RichMediaAnimation = 842,
	RichMediaPresentation = 843,
	RichMediaWindow = 844,
	RichMediaPosition = 845,
	RichMediaContent = 846,
	RichMediaConfiguration = 847,
	RichMediaInstance = 848,
	RichMediaParams = 849,
	CuePoint = 850,
	ViewParams = 851,
	EncryptedPayload = 852,
	DocumentPartGoToAction = 853,
	DocumentSecurityStore = 854,
	SignatureValidationRelatedInformation = 855,
	Namespace = 856,
	DocumentPartRoot = 857,
	DocumentPart = 858,
	EncryptionRequirement = 859,
	DigSigRequirement = 860,
	DigSigValidationRequirement = 861,
	DigSigMDPRequirement = 862,
	ArtifactAttribute = 863,
	DestOutputProfileRef = 864,
	/// <summary>
	/// Another band begins at 2048, well clear of the 864 that ends the previous run.
	/// </summary>
	Stream = 2048,
	StreamDecodeParms = 2049,
	FileDecodeParms = 2050,
	NamedDest = 2051,
	Function = 2052,
	FilespecUse = 2053,
	Filespec = 2054,
	TypedFilespec = 2055,
	URLFilespec = 2056,
	Group = 2057,
	Font = 2058,
	EncodingUse = 2059,
	ColorSpace = 2060,
	Pattern = 2061,
	Shading = 2062,
	XObject = 2063,
	QuasiFormXObject = 2064,
	Halftone = 2065,
	Mask = 2066,
	Dest = 2067,
	ExplicitDest = 2068,
	DestR = 2069,
	ExplicitDestR = 2070,
	Trans = 2071,
	Annot = 2072,
	Action = 2073,
	Field = 2074,
	BtnField = 2075,
	AlternatePresentation = 2076,
	SlideShow = 2077,
	Attribute = 2078,
	SpiderContentSet = 2079,
	OutputIntent = 2080,
	OC = 2081,
	TransformParams = 2082,
	Rendition = 2083,
	MediaClip = 2084,
	MediaOffset = 2085,
	Timespan = 2086,
	OCVE = 2087,
	OCVEOperand = 2088,
	Measure = 2089,
	Projection = 2090,
	_3DBG = 2091,
	Requirement = 2092,
	ReqHandler = 2093,
	_3DAnimationStyle = 2094,
	ExData = 2095,
	PtData = 2096,
	_3DMeasure = 2097,
	/// <summary>
	/// InContent and InlineFilterName share 3072, so converting that value back to a name may yield
	/// either, and a switch cannot have case labels for both.
	/// </summary>
	InContent = 3072,
	InlineFilterName = 3072,
	InlineDeviceCS = 3073,
	InlineNamedCS = 3074,
	InlineIndexedCS = 3232,
	InlineDecodeParms = 3296,
	InlineImage = 3297,
	InlineColorSpace = 3392,
	/// <summary>
	/// NonReferenced and DecodeParms share 3456, with the same naming and switch consequences.
	/// </summary>
	NonReferenced = 3456,
	DecodeParms = 3456,
	FontDescriptor = 3457,
	NamedPage = 3458,
	/// <summary>
	/// ManagedCodeOnly and PdfAStatelessAppearance share 5120; the three values after it continue
	/// that band.
	/// </summary>
	ManagedCodeOnly = 5120,
	PdfAStatelessAppearance = 5120,
	PdfAStatefulAppearance = 5121,
	PdfAStatelessFieldWidgetAnnot = 5122,
	PdfAStatefulFieldWidgetAnnot = 5123
}

/// <summary>
/// InlineArray(10) makes the runtime lay out ten contiguous T0 values from the single declared
/// field, reachable by index or as a span over indices 0 through 9.
/// </summary>
[StructLayout(LayoutKind.Auto)][InlineArray(10)]
internal struct FixedBuffer<T0>
{
	/// <summary>
	/// InlineArray requires exactly one instance field; its type fixes the element type, so adding
	/// another field would break the type.
	/// </summary>
	private T0 element;
}

/// <summary>
/// Both members take option objects nested in GeckoWorker: one resolves a System.Version, the other
/// sends an image through an IStreamWriter.
/// </summary>
internal interface IGeckoWorker
{
	System.Version ResolveVersion(WebAlvetor.IG.Internal.Gecko.GeckoWorker.BaseOptions p0);
	/// <summary>
	/// The output is delivered through the supplied IStreamWriter rather than returned, so the
	/// caller owns and supplies that sink.
	/// </summary>
	void AddImage(string p0, double p1, double p2, WebAlvetor.IG.Internal.Gecko.GeckoWorker.AddImageUrlOptions p3, IStreamWriter p4);
}

/// <summary>
/// No member has the value 2, so casting 2 produces an unnamed value that Enum.IsDefined reports as
/// undefined.
/// </summary>
internal enum ColorSpaceKind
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
	Pattern = 10,
	Separation = 11,
	DeviceN = 12
}

/// <summary>
/// Same shape as ILookup but returns an IntPoint2 instead of a GridPoint.
/// </summary>
internal interface IItemReader<T0>
{
	IntPoint2 GetItem(System.Collections.Generic.IList<T0> p0, int p1);
}

/// <summary>
/// The self-referencing constraint makes T0 the implementing type, so Apply and Contains take
/// another run of the same kind by reference. The Apply overloads cover combinations of a string, a
/// double size, a TextStyle and a NativeGraphicsUnit.
/// </summary>
internal interface IStyledRun<T0, T1> where T0: IStyledRun<T0, T1>
{
	bool Matches(string p0, double p1, TextStyle p2);
	/// <summary>
	/// Marked [In] with ref, the argument passes by reference without copying, and the attribute
	/// marks it as input only.
	/// </summary>
	void Apply([In] ref T0 p0, TextStyle p1);
	void Apply(string p0, double p1);
	void Apply(string p0, double p1, TextStyle p2);
	void Apply(string p0, double p1, NativeGraphicsUnit p2);
	void Apply(string p0, double p1, TextStyle p2, NativeGraphicsUnit p3);
	/// <summary>
	/// Core exposes the T1 value; the context overload of Width needs an IGraphicsContext of that
	/// same T1.
	/// </summary>
	T1 Core{get;}
	string GetFamily();
	string GetName();
	NativeGraphicsUnit GetAlignment();
	double GetLineWidth();
	double GetSpacing();
	TextStyle GetStyle();
	bool IsEnabled();
	bool IsVisible();
	bool IsSelected();
	bool IsLocked();
	/// <summary>
	/// Returns a TextStyle mask alongside GetStyle, so callers can combine the two with bitwise
	/// operations.
	/// </summary>
	TextStyle GetStyleMask();
	void Refresh();
	bool Contains([In] ref T0 p0);
	/// <summary>
	/// Three Width overloads: with no argument, with a double, or measured against a graphics
	/// context.
	/// </summary>
	double Width();
	double Width(double p0);
	double Width(IGraphicsContext<T1> p0);
}
