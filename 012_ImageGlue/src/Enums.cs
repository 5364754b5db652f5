/*
 * Declares the enumerations that name read modules, font style bits, text markup kinds, page
 * resource categories and PDF object kinds. Every member has an explicit value, so the numbers
 * stay fixed if members are reordered, and code that stores or exchanges these values as integers
 * keeps working. ReadModule carries Category and Description attributes from
 * System.ComponentModel, which property grids and similar designers read. PdfObjectKind groups its
 * members into numbered bands separated by gaps, and three pairs of its members share a value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;

/// <summary>
/// Modules used for read operations.
/// </summary>
[Category("Settings")]
[Description("The module used for read operations.")]
internal enum ReadModule
{
    /// <summary>
    /// Zero makes this the value of default(ReadModule) and of any ReadModule field that is never
    /// assigned, so an unset choice lands on this member.
    /// </summary>
    [Category("Settings")]
    [Description("A default set of modules.")]
    Default = 0,

    /// <summary>
    /// Direct vector import of SWF (Flash) files.
    /// </summary>
    [Category("Settings")]
    [Description("The SWF vector module.")]
    SwfVector = 1,

    /// <summary>
    /// Import and rasterization of XPS files.
    /// </summary>
    [Category("Settings")]
    [Description("The XPS module.")]
    Xps = 2,

    /// <summary>
    /// Kept separate from Xps (2), so a caller can pick either the plain XPS module or, as the
    /// description says, the one that goes through the XPS printer driver.
    /// </summary>
    [Category("Settings")]
    [Description("The XPS module with the XPS printer driver.")]
    XpsAny = 3,

    /// <summary>
    /// Its own member, apart from Pdf (5), even though the description calls it a PDF conversion;
    /// choosing one value does not choose the other.
    /// </summary>
    [Category("Settings")]
    [Description("The OpenOffice.org PDF conversion.")]
    OpenOffice = 4,

    /// <summary>
    /// PDF rasterization.
    /// </summary>
    [Category("Settings")]
    [Description("The PDF read module.")]
    Pdf = 5,

    /// <summary>
    /// SVG vector import.
    /// </summary>
    [Category("Settings")]
    [Description("The SVG vector import module.")]
    Svg = 6,

    /// <summary>
    /// EPS vector import.
    /// </summary>
    [Category("Settings")]
    [Description("The EPS vector import module.")]
    Eps = 7,

    /// <summary>
    /// Values run without gaps from Default (0) through WebP (25), and FlashNative jumps to 30.
    /// Values 26 to 29 name no member, so casting 27 to ReadModule gives a value for which
    /// Enum.IsDefined returns false.
    /// </summary>
    [Category("Settings")]
    [Description("The base raster image import module.")]
    BasicImage = 8,

    /// <summary>
    /// TIFF rasterization.
    /// </summary>
    [Category("Settings")]
    [Description("The tiff import module.")]
    Tiff = 9,

    /// <summary>
    /// QuickTime has two members: this one for graphics and QuickTimeMovie (16) for movies and
    /// frames. They are unrelated numbers.
    /// </summary>
    [Category("Settings")]
    [Description("The quicktime graphics import module.")]
    QuickTimeGraphics = 10,

    /// <summary>
    /// ReadModule has no Flags attribute and its values are not powers of two, so modules cannot be
    /// combined with bitwise OR. For example, Xps (2) | Pdf (5) gives 7, which is Eps.
    /// </summary>
    [Category("Settings")]
    [Description("The GDI import module.")]
    Gdi = 11,

    /// <summary>
    /// JBIG2 rasterization.
    /// </summary>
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

    /// <summary>
    /// Movie and frame import.
    /// </summary>
    [Category("Settings")]
    [Description("The quick time movie import module.")]
    QuickTimeMovie = 16,

    /// <summary>
    /// Plain text has this member, while RTF, Office and WordGlue input each have their own member
    /// (22, 20 and 21).
    /// </summary>
    [Category("Settings")]
    [Description("The basic text import module.")]
    Text = 17,

    /// <summary>
    /// Wic names the Windows Imaging Component, the Windows codec framework. It is a separate
    /// choice from Gdi (11) and BasicImage (8).
    /// </summary>
    [Category("Settings")]
    [Description("The windows imaging component.")]
    Wic = 18,

    /// <summary>
    /// FlashPIX support.
    /// </summary>
    [Category("Settings")]
    [Description("FlashPIX import module.")]
    FlashPix = 19,

    /// <summary>
    /// Office file import - XLS, DOC, PPT.
    /// </summary>
    [Category("Settings")]
    [Description("Microsoft Office import module.")]
    MSOffice = 20,

    [Category("Settings")]
    [Description("WordGlue import module.")]
    WordGlue = 21,

    /// <summary>
    /// RTF file import.
    /// </summary>
    [Category("Settings")]
    [Description("Rich Text Format (RTF) import module.")]
    RichTextFormat = 22,

    /// <summary>
    /// JPEG 2000 (JP2, JPX) file import.
    /// </summary>
    [Category("Settings")]
    [Description("JPEG 2000 (JP2 / JPX) import module.")]
    Jpeg2000 = 23,

    /// <summary>
    /// EMF and WMF vector import.
    /// </summary>
    [Category("Settings")]
    [Description("EMF and WMF vector import module.")]
    EmfVector = 24,

    /// <summary>
    /// WebP file import.
    /// </summary>
    [Category("Settings")]
    [Description("Google WebP import module.")]
    WebP = 25,

    /// <summary>
    /// Native Flash SWF import.
    /// It is recommended to use SwfVector in preference to this module.
    /// </summary>
    [Category("Settings")]
    [Description("The native Flash module for SWF data. You should prefer the SwfVector module over this one.")]
    FlashNative = 30

};

/// <summary>
/// Font styles.
/// </summary>
[Flags]
internal enum FontStyleFlags
{
    /// <summary>
    /// Zero means no style bits are set. Enum.HasFlag with a zero argument is always true, so test
    /// for Regular by comparing the whole value with 0.
    /// </summary>
    Regular = 0,
    /// <summary>
    /// Each member is a distinct power of two, so styles combine with OR and are tested with AND.
    /// For example, Bold | Italic is 3, and 3 &amp; Underline is 0, so underline is not set.
    /// </summary>
    Bold = 1,
    Italic = 2,
    /// <summary>
    /// The numbers match System.Drawing.FontStyle member for member, so a cast between the two
    /// enums keeps each style's meaning.
    /// </summary>
    Underline = 4,
    Strikeout = 8
};

/// <summary>
/// Kinds of text markup.
/// </summary>
internal enum TextMarkupKind
{
    /// <summary>
    /// Values 0 to 3 run without gaps, and Underline is 0, so default(TextMarkupKind) is Underline
    /// rather than an empty kind.
    /// </summary>
    Underline = 0,
    Highlight = 1,
    StrikeOut = 2,
    Squiggly = 3
};

/// <summary>
/// Categories of page resources.
/// </summary>
internal enum ResourceCategory
{
    /// <summary>
    /// The names match the keys of a PDF page's resource dictionary. They are numbered 0 to 7
    /// without gaps, so a value can index an eight-slot array directly.
    /// </summary>
    ExtGState = 0,
    ColorSpace = 1,
    Pattern = 2,
    Shading = 3,
    XObject = 4,
    /// <summary>
    /// PdfObjectKind also has members named ExtGState, ColorSpace, Pattern, Shading, XObject and
    /// Font, with values 544 and 2058 to 2063. The names match but the values do not. For example,
    /// ResourceCategory.Font (5) cast to PdfObjectKind is not a defined member.
    /// </summary>
    Font = 5,
    ProcSet = 6,
    Properties = 7
};

/// <summary>
/// Kinds of PDF objects.
/// </summary>
internal enum PdfObjectKind
{
    /// <summary>
    /// Zero is the value of default(PdfObjectKind), and no other member lies below 64, so None
    /// cannot be mistaken for a real kind.
    /// </summary>
    None = 0,
    /// <summary>
    /// The first band runs from 64 to 92 without gaps. By name, its members are kinds of PDF name
    /// objects, such as filter, blend mode and line ending names.
    /// </summary>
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
    /// The second band runs from 256 to 258 and holds the string-valued kinds String, Date and
    /// Lang.
    /// </summary>
    String = 256,
    Date = 257,
    Lang = 258,
    /// <summary>
    /// The third band runs from 384 to 412. By name, its members are mostly PDF array forms, such
    /// as rectangles, colour space arrays, explicit destinations and visibility expressions.
    /// </summary>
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
    /// <summary>
    /// The destination kinds 394 to 401 have R-suffixed counterparts at 402 to 409, in the same
    /// order. Each pair therefore differs by 8. For example, XYZDest is 394 and XYZDestR is 402,
    /// and FitBVDest is 401 and FitBVDestR is 409.
    /// </summary>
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
    /// <summary>
    /// The fourth and largest band runs from 512 to 864 with no gaps. It holds dictionary and
    /// stream kinds, from decode parameters, trailer and catalog through annotations, actions,
    /// fields, structure elements and rich media.
    /// </summary>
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
    /// The leading underscore is needed because a C# identifier cannot begin with a digit. The same
    /// applies to every other member whose name starts with _3D.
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
    /// The fifth band runs from 2048 to 2097 with no gaps. It holds broader names whose specific
    /// forms appear in the 512 band. For example, Font (2058) pairs with Type1Font (566), Annot
    /// (2072) with TextAnnot (618), and Action (2073) with GoToAction (642).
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
    /// InContent and InlineFilterName share 3072. Enum.ToString on that value may return either
    /// name, and a switch cannot list both as case labels. This band has gaps, using only 3072 to
    /// 3074, 3232, 3296, 3297 and 3392.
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
    /// NonReferenced and DecodeParms share 3456, which opens the band 3456 to 3458. As with 3072,
    /// comparing the two names gives true, and formatting the value may yield either name.
    /// </summary>
    NonReferenced = 3456,
    DecodeParms = 3456,
    FontDescriptor = 3457,
    NamedPage = 3458,
    /// <summary>
    /// ManagedCodeOnly and PdfAStatelessAppearance share 5120, which opens the final band 5120 to
    /// 5123. Enum.GetName on 5120 returns only one of the two names.
    /// </summary>
    ManagedCodeOnly = 5120,
    PdfAStatelessAppearance = 5120,
    PdfAStatefulAppearance = 5121,
    PdfAStatelessFieldWidgetAnnot = 5122,
    PdfAStatefulFieldWidgetAnnot = 5123
};
