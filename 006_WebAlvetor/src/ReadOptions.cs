/*
 * ReadOptions holds the settings for importing a source and performs the import. A file name, byte
 * array or stream goes either through the Read overloads, which fill a Document2 directly, or
 * through OpenFile, OpenBytes and OpenStream, which return a ManagedImage whose pages FetchPages
 * later copies into a document. When Module is Default, DetectFormat picks the module from header
 * bytes, then from the extension, then by a trial raster load. A switch on that kind then
 * dispatches to the XPS, office, SVG, PDF, EPS, text or raster importers. A RenderContext2 passed
 * along carries the title, the theme and the raster canvas, so an image loaded while detecting is
 * reused by the import. The Open methods write the resolved kind back into Module, which
 * FetchPages switches on, so FetchPages expects the instance that opened the element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ImageGlue.Internal;
#pragma warning disable 1591

[Category("Settings")]
internal sealed partial class ReadOptions : IDisposable, IEquatable<ReadOptions> {
	/// <summary>
	/// Import module kind. Default makes the Read and Open methods call DetectFormat. OpenFile,
	/// OpenBytes, OpenStream and ImportRaster overwrite it with the kind they resolved, and
	/// FetchPages, IsImageFormat and ReleaseOfficeIfUsed switch on it afterwards.
	/// </summary>
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private ImportModuleKind module;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private BookmarkMode bookmarkMode;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private ContentItemSet contentItems;
	/// <summary>
	/// Used by PDF SetSecurity, by the XpsAny importer when that importer has no password of its
	/// own, by the conversion in ReadXpsAnyFile, by the nested read in ReadPdfFile and through
	/// OptionsProvider.
	/// </summary>
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private string password;
	/// <summary>
	/// Used for byte and stream input, where there is no file name. It becomes the context title
	/// and the temp-file extension for office, WordGlue, XpsAny and SVG input, and
	/// DetectFormatOrNull matches it as an extension. SVG falls back to a fixed extension when it
	/// is null, while XpsAny throws.
	/// </summary>
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private string fileExtension;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private bool preserveTransparency;
	/// <summary>
	/// Milliseconds, 60000 by default. It becomes the ChartHost script timeout, the StaThreadRunner
	/// limit for RTF, and the limit for the XpsAny importer and conversion. ReadXpsAnyFile and
	/// ReadOpenOfficeFile reject zero or negative values.
	/// </summary>
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private int timeoutMs = 60000;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private bool enableMacros;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private bool distinctFormFieldValues = true;
	/// <summary>
	/// Optional caller-supplied importer. CreateChartHost requires a ChartHost and CreateImporter a
	/// DocumentImporter, otherwise they throw. When one is present it is used in place of a new
	/// one, the handlers those methods attach are not added to it, and Dispose disposes it, so this
	/// options object ends up owning it.
	/// </summary>
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private OperationBase operation;
	/// <summary>
	/// Frame requested from a multi-frame source. CreateChartHost raises values below 1 to 1, so 0
	/// and -5 both select frame 1.
	/// </summary>
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private long frame;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private ListDictionary openOfficeParams;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private Dictionary<string, string> msOfficeParams;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private bool liveFormFields;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private bool liveLinks;
	/// <summary>
	/// Equals, GetHashCode and Clone include it; Clone copies its entries into a new
	/// ListDictionary.
	/// </summary>
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private ListDictionary extraOptions;
	/// <summary>
	/// Page size used by CreatePageBuilder for RTF and by ImportSvg. When it is null,
	/// CreatePageBuilder rebuilds the same resource-based default, and CreateChartHost copies its
	/// title onto the boxes only when it is non-null.
	/// </summary>
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private XRect2 defaultDocumentSize = new XRect2(ManifestStrings.ResolveString(-42214931));
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private bool determineDocumentSize = true;
	/// <summary>
	/// Font name for SVG import and plain-text layout. LayoutText substitutes a fixed fallback name
	/// when it is null.
	/// </summary>
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private string defaultFont = ManifestStrings.ResolveString(-42065746);
	/// <summary>
	/// When set, LayoutText copies its StyleDescription into the document's text style. When it is
	/// null, the horizontal scale is set to 1 instead.
	/// </summary>
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private TextStyle3 pageSettings;
	private bool richConversion = true;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private ExportFormat flags;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private string importLog;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private bool repairCorrupt;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private int skipRevisions;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private bool openDefaultPortfolioDocument = true;
	private int pageLimit;
	/// <summary>
	/// Read through GetIgnoreErrors. ReadWithHandling passes it to ReleaseCanvas, and when it is
	/// true ImportRaster loads the canvas but adds no pages.
	/// </summary>
	private bool ignoreErrors;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private double defaultResolution = 96;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private ErrorMode errorHandling = default(ErrorMode);
	/// <summary>
	/// When true, the one extension that maps to SwfVector in DetectFormatOrNull maps to EmfVector
	/// instead.
	/// </summary>
	private bool skipFlag;

	/// <summary>
	/// Sets the same defaults as the field initializers and creates the two parameter dictionaries:
	/// OpenOfficeParams from SessionOptions.CreateDefaults and an empty MsOfficeParams. Module
	/// starts as Default, so a fresh instance detects the format on its first read.
	/// </summary>
	[Category("Settings")]
	[Description("XReadOptions constructor.")]
	public ReadOptions()
	{
 module=ImportModuleKind.Default;
timeoutMs=60000;
 distinctFormFieldValues=true;
 openOfficeParams= SessionOptions.CreateDefaults();
 msOfficeParams=new Dictionary<string, string>();
 determineDocumentSize = true;
defaultFont=ManifestStrings.ResolveString(-42065746);
 openDefaultPortfolioDocument = true;
 defaultResolution=96;
		errorHandling=default(ErrorMode);
	}

internal bool GetSkipFlag()
	{
		return skipFlag;
	}
	internal void SetSkipFlag(bool value){skipFlag=value;}
        
	/// <summary>
	/// Disposes a caller-supplied Operation and clears the field. A second Dispose then does
	/// nothing, and a later read on this instance builds its own importer.
	/// </summary>
	[Category("Settings")]
	[Description("Dispose of the XReadOptions.")]
	public void Dispose()
	{
		if(operation!=null){operation.Dispose();operation=null;}
	}


	[Category("Settings")]
	[Description("The module to use.")]
	public ImportModuleKind Module {
		get{ return module; }
		set{ module=value; }
	}

	[Category("Settings")]
	[Description("Bookmark creation strategy.")]
	public BookmarkMode BookmarkMode {
		get{ return bookmarkMode; }
		set{ bookmarkMode=value; }
	}

	[Category("Settings")]
	[Description("Content items to process.")]
	public ContentItemSet ContentItems {
		get{ return contentItems; }
		set{ contentItems=value; }
	}

	[Category("Settings")]
	[Description("The error-handling option.")]
	public ErrorMode ErrorHandling {
		get{ return errorHandling; }
		set{ errorHandling=value; }
	}

	[Category("Settings")]
	[Description("The password needed to read the source.")]
	public string Password {
		get{ return password; }
		set{ password=value; }
	}

	[Category("Settings")]
	[Description("The file extension when the source is specified not with a path or a file name.")]
	public string FileExtension {
		get{ return fileExtension; }
		set{ fileExtension=value; }
	}

	/// <summary>
	/// Callers can read the log, but only code inside the assembly can set it.
	/// </summary>
	[Category("Settings")]
	[Description("The import warning and information log.")]
	public string ImportLog {
		get{ return importLog; }
		internal set{ importLog=value; }
	}

	[Category("Settings")]
	[Description("Indicates whether the transparency of raster images should be preserved.")]
	public bool PreserveTransparency {
		get{ return preserveTransparency; }
		set{ preserveTransparency=value; }
	}

	[Category("Settings")]
	[Description("The timeout for external components.")]
	public int TimeoutMs {
		get{ return timeoutMs; }
		set{ timeoutMs=value; }
	}

	[Category("Settings")]
	[Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
	public bool EnableMacros {
		get{ return enableMacros; }
		set{ enableMacros=value; }
	}

	[Category("Settings")]
	[Description("Whether the values of form elements with the same name are distinct.")]
	public bool DistinctFormFieldValues {
		get{ return distinctFormFieldValues; }
		set{ distinctFormFieldValues=value; }
	}

	[Category("Settings")]
	[Description("The Operation to use.")]
	public OperationBase Operation {
		get{ return operation; }
		set{ operation=value; }
	}

	[Category("Settings")]
	[Description("The frame to be read from a multiple frame image such as a movie.")]
	public long Frame {
		get{ return frame; }
		set{ frame=value; }
	}

	[Category("Settings")]
	[Description("Whether form fields should be live.")]
	public bool LiveFormFields {
		get{ return liveFormFields; }
		set{ liveFormFields=value; }
	}

	[Category("Settings")]
	[Description("Whether links should be live.")]
	public bool LiveLinks {
		get{ return liveLinks; }
		set{ liveLinks=value; }
	}

	[Category("Settings")]
	[Description("OpenOffice.org PDF conversion control parameters.")]
	public ListDictionary OpenOfficeParams {
		get { return openOfficeParams; }
		set { openOfficeParams = value; }
	}

	[Category("Settings")]
	[Description("MS Office PDF conversion control parameters.")]
	public Dictionary<string, string> MsOfficeParams {
		get { return msOfficeParams; }
		set { msOfficeParams = value; }
	}

	[Category("Settings")]
	[Description("Whether to do rich conversion of documents.")]
	public bool RichConversion {
		get { return richConversion; }
		set { richConversion = value; }
	}

	[Category("Settings")]
	[Description("The default document size for documents that do not specify a size.")]
	public XRect2 DefaultDocumentSize {
		get { return defaultDocumentSize; }
		set { defaultDocumentSize = value; }
	}

	[Category("Settings")]
	[Description("Whether to try and determine the document size based on the size of the content.")]
	public bool DetermineDocumentSize {
		get { return determineDocumentSize; }
		set { determineDocumentSize = value; }
	}

	[Category("Settings")]
	[Description("The font to use for text that does not specify a font.")]
	public string DefaultFont {
		get { return defaultFont; }
		set { defaultFont = value; }
	}

	internal TextStyle3 GetPageSettings() {
		return pageSettings;
	}
	internal void SetPageSettings(TextStyle3 value) {
		pageSettings = value;
	}
	internal void SetFlag(ExportFormat value, bool flag) {
		if(flag) {
			flags |= value;
		} else {
			flags &= ~value;
		}
	}

	internal bool HasFlag(ExportFormat value) {
		return (flags & value) == value;
	}

	internal ExportFormat GetFlags() {
		return flags;
	}
	internal void SetFlags(ExportFormat value) {
		flags = value;
	}
	
	internal int GetPageLimit() {
		return pageLimit;
	}
	internal void SetPageLimit(int value) {
		pageLimit = value;
	}

	internal bool GetIgnoreErrors() {
		return ignoreErrors;
	}

	internal void SetIgnoreErrors(bool value) {
		ignoreErrors = value;
	}
	/// <summary>
	/// Alias of RepairCorrupt over the same field, so setting either one changes both.
	/// </summary>
	[Category("Settings")]
	[Description("Perform extra checks when reading, for importing non-compliant PDF documents.")]
	[Obsolete("Use 'Repair' instead.")]
	public bool ExtraChecks {
		get { return repairCorrupt; }
		set { repairCorrupt = value; }
	}

	[Category("Settings")]
	[Description("As far as possible, silently repair corrupt PDF documents during the read process.")]
	public bool RepairCorrupt {
		get { return repairCorrupt; }
		set { repairCorrupt = value; }
	}

	[Category("Settings")]
	[Description("Skip back a number of revisions when reading an incrementally saved PDF document.")]
	public int SkipRevisions {
		get { return skipRevisions; }
		set { skipRevisions = value; }
	}

	[Category("Settings")]
	[Description("Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.")]
	public bool OpenDefaultPortfolioDocument {
		get{ return openDefaultPortfolioDocument; }
		set{ openDefaultPortfolioDocument=value; }
	}

	[Category("Settings")]
	[Description("The default resolution to use for the import.")]
	public double DefaultResolution {
		get { return defaultResolution; }
		set { defaultResolution = value; }
	}

	/// <summary>
	/// Acts only when Module is MSOffice: it releases every cache-manager entry, clears the Office
	/// install cache and returns true. For every other module it does nothing and returns false.
	/// </summary>
	[Category("Operation")]
	public bool ReleaseOfficeIfUsed()
	{
		switch(module) {
		case ImportModuleKind.MSOffice:
			CacheManager.Instance.ReleaseAll();
			OfficeInstallLocator.ClearInstallCache();
			return true;
		}
		return false;
	}
	/// <summary>
	/// Supplies a fresh RenderContext2(96, 96) and disposes it in finally, so the title, theme and
	/// canvas state don't outlive the call. The two overloads that follow do the same for bytes and
	/// streams.
	/// </summary>
	internal void Read(Document2 imageFactory, string fileName)
	{
		var size = new RenderContext2(96, 96);
		try {
			Read(imageFactory, fileName, size);
		} finally {
            size.Dispose();
		}
	}
	internal void Read(Document2 imageFactory, byte[] bytes)
	{
		var size = new RenderContext2(96, 96);
		try {
			Read(imageFactory, bytes, size);
		} finally {
            size.Dispose();
		}
	}
	internal void Read(Document2 imageFactory, Stream stream)
	{
		var size = new RenderContext2(96, 96);
		try {
			Read(imageFactory, stream, size);
		} finally {
            size.Dispose();
		}
	}
	/// <summary>
	/// Binds ReadFromFile to the shared error handling. The caller keeps ownership of
	/// defaultPaperSize and must dispose it.
	/// </summary>
	internal void Read(Document2 imageFactory, string fileName, RenderContext2 defaultPaperSize)
	{
		ReadWithHandling<string>(imageFactory, fileName, defaultPaperSize, ReadFromFile);
	}
	internal void Read(Document2 imageFactory, byte[] bytes, RenderContext2 defaultPaperSize)
	{
		ReadWithHandling<byte[]>(imageFactory, bytes, defaultPaperSize, ReadFromBytes);
	}
	internal void Read(Document2 imageFactory, Stream stream, RenderContext2 defaultPaperSize)
	{
		ReadWithHandling<Stream>(imageFactory, stream, defaultPaperSize, ReadFromStream);
	}
	/// <summary>
	/// Resets the target document, then runs the source-specific reader. An IGException passes
	/// through unchanged, and any other exception is converted by IGException.Transcode. The
	/// finally block calls ReleaseCanvas with the IgnoreErrors setting after both success and
	/// failure, so a canvas loaded during detection or import is not left on the context by this
	/// call.
	/// </summary>
	private void ReadWithHandling<T>(Document2 imageFactory, T input, RenderContext2 defaultPaperSize, Action<Document2, T, RenderContext2> method)
	{
		try {
			imageFactory.Reset();
			method(imageFactory, input, defaultPaperSize);
		} catch(IGException) {
			throw;
		} catch(Exception e) {
			throw IGException.Transcode(e, true);
		} finally {
			defaultPaperSize.ReleaseCanvas(GetIgnoreErrors());
		}
	}

	/// <summary>
	/// Resolves the module for a file path and dispatches to the matching importer, filling
	/// imageFactory. It works on a local copy of Module, so detection alone leaves the setting
	/// unchanged. ImportRaster is the exception: it stores the raster kind into Module.
	/// </summary>
	private void ReadFromFile(Document2 imageFactory, string fileName, RenderContext2 defaultPaperSize)
	{
		var moduleId = module;
		importLog = null;
		if(fileName == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42387513), ManifestStrings.ResolveString(-42387502));
		}
		// The lower-cased extension becomes the context title. DetectFormatOrNull overwrites the
		// title when a header signature matches.
		defaultPaperSize.SetTitle(Path.GetExtension(fileName).ToLowerInvariant());

		// With detection pending, up to 256 header bytes are read for the signature tests. With an
		// explicit module only 1 byte is read, because the header is not inspected.
		byte[] bytes = FileIO.ReadFileHead(fileName, moduleId == ImportModuleKind.Default ? 256 : 1);

		if(moduleId == ImportModuleKind.Default) {
			// DetectFormat returns Default when nothing matches, and Default reaches the default
			// case below and throws.
			moduleId = DetectFormat(fileName, bytes, null, false, true, defaultPaperSize);
		}

		switch(moduleId) {
		case ImportModuleKind.SwfVector: {
				// Points the ChartHost at imageFactory for the import and restores the previous
				// TargetDocument in finally, so a supplied Operation is left as it was. Only a
				// host created here is disposed.
				var documentFactory = CreateChartHost(null, true, out bool bWeCreatedDocumentFactory);
				var oldFactory = documentFactory.TargetDocument;
				try {
					imageFactory.Reset();
					documentFactory.TargetDocument = imageFactory;
					documentFactory.Import(fileName);
				} finally {
					documentFactory.TargetDocument = oldFactory;
					if(bWeCreatedDocumentFactory) {
						documentFactory.Dispose();
					}
				}
				// Merges the page size into the draw rectangle when a page exists.
				ApplyPageRectangle(imageFactory);
				break;
			}
		case ImportModuleKind.MSOffice: {
				ImportMsOffice(imageFactory, fileName);
				break;
			}
		case ImportModuleKind.WordGlue: {
				ImportWordGlue(imageFactory, fileName);
				break;
			}
		case ImportModuleKind.RichTextFormat: {
				ImportRtf(imageFactory, fileName);
				break;
			}
		case ImportModuleKind.Xps: {
				ImportXps(imageFactory, fileName, true);
				break;
			}
		case ImportModuleKind.XpsAny: {
				ImportXpsAny(imageFactory, fileName, true);
				break;
			}
		case ImportModuleKind.OpenOffice: {
				ImportOpenOffice(imageFactory, fileName);
				break;
			}
		case ImportModuleKind.Svg: {
				ImportSvg(imageFactory, fileName);
				break;
			}
		case ImportModuleKind.Pdf: {
				// SetSecurity reports failure as a message rather than throwing; a non-null
				// message becomes an IGException. On success a portfolio may be replaced by its
				// default embedded document.
				string errMsg = imageFactory.SetSecurity(fileName, password, false, this);
				if(errMsg != null) {
					throw IGException.Create(errMsg);
				}
				OpenPortfolioDefault(imageFactory);
				break;
			}
		case ImportModuleKind.Eps: {
				imageFactory.LoadDocument(fileName, null, null, this, defaultPaperSize);
				break;
			}
		case ImportModuleKind.BasicImage:
		case ImportModuleKind.Tiff:
		case ImportModuleKind.QuickTimeGraphics:
		case ImportModuleKind.Gdi:
		case ImportModuleKind.Jbig2:
		case ImportModuleKind.Photoshop:
		case ImportModuleKind.DigitalNative:
		case ImportModuleKind.ImageMagick:
		case ImportModuleKind.QuickTimeMovie:
		case ImportModuleKind.Wic:
		case ImportModuleKind.FlashPix:
		case ImportModuleKind.Jpeg2000:
		case ImportModuleKind.EmfVector:
		case ImportModuleKind.WebP:
		case ImportModuleKind.FlashNative: {
				// Raster kinds go through ImportRaster, which reuses a canvas already loaded on
				// the context during detection instead of loading the file twice.
				ImportRaster(imageFactory, fileName, null, null, moduleId, defaultPaperSize);
				break;
			}
		default: {
				throw IGException.Create(ManifestStrings.ResolveString(-42388441));
			}
		}

		// The resolved module is recorded on the context only after the import has succeeded.
		defaultPaperSize.SetTheme(moduleId);
	}

	/// <summary>
	/// Like ReadFromFile, but returns a ManagedImage for a later FetchPages call instead of filling
	/// a document. It also writes the resolved kind into Module, which FetchPages switches on. A
	/// detection result of Default is not rejected here; it falls through to the raster path.
	/// </summary>
	internal ManagedImage OpenFile(string strFileName, RenderContext2 paramConversionOptions)
	{
		var moduleId = module;
		importLog = null;
		if(strFileName == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42388479), ManifestStrings.ResolveString(-42387502));
		}
		paramConversionOptions.SetTitle(Path.GetExtension(strFileName).ToLowerInvariant());

		byte[] bytes = FileIO.ReadFileHead(strFileName, moduleId == ImportModuleKind.Default ? 256 : 1);

		if(moduleId == ImportModuleKind.Default) {
			moduleId = DetectFormat(strFileName, bytes, null, false, true, paramConversionOptions);
		}

		module = moduleId;

		switch(moduleId) {
		case ImportModuleKind.SwfVector: {
				// A supplied Operation must be the importer type this kind needs, and this is
				// checked before the file is opened.
				if(operation != null && !(operation is ChartHost)) {
					throw IGException.Create(ManifestStrings.ResolveString(-42388452));
				}
				// Only the header is read from this stream. The element keeps filePath, and
				// FetchPages imports from that path again later.
				using(var stream = new FileStream(strFileName, FileMode.Open, FileAccess.Read)) {
					var element = ReadVectorImage(stream);
					element.filePath = strFileName;
					return element;
				}
			}
		case ImportModuleKind.Xps: {
				if(operation != null && !(operation is DocumentImporter)) {
					throw IGException.Create(ManifestStrings.ResolveString(-42388395));
				}
				return ReadXpsFile(strFileName);
			}
		case ImportModuleKind.XpsAny: {
				if(operation != null && !(operation is DocumentImporter)) {
					throw IGException.Create(ManifestStrings.ResolveString(-42388248));
				}
				return ReadXpsAnyFile(strFileName);
			}
		case ImportModuleKind.MSOffice: {
				return ReadMsOfficeFile(strFileName);
			}
		case ImportModuleKind.WordGlue: {
				return ReadWordGlueFile(strFileName);
			}
		case ImportModuleKind.RichTextFormat: {
				// The RTF is converted into a new Document2 and wrapped, so the element references
				// that document through Frames.
				return WrapDocument(ImportRtf(new Document2(), strFileName));
			}
		case ImportModuleKind.OpenOffice: {
				return ReadOpenOfficeFile(strFileName);
			}
		case ImportModuleKind.Svg: {
				return ReadSvgFile(strFileName);
			}
		case ImportModuleKind.Pdf: {
				return ReadPdfFile(strFileName, false);
			}
		case ImportModuleKind.Default:
		case ImportModuleKind.Eps:
		case ImportModuleKind.BasicImage:
		case ImportModuleKind.Tiff:
		case ImportModuleKind.QuickTimeGraphics:
		case ImportModuleKind.Gdi:
		case ImportModuleKind.Jbig2:
		case ImportModuleKind.Photoshop:
		case ImportModuleKind.DigitalNative:
		case ImportModuleKind.ImageMagick:
		case ImportModuleKind.QuickTimeMovie:
		case ImportModuleKind.Wic:
		case ImportModuleKind.FlashPix:
		case ImportModuleKind.Jpeg2000:
		case ImportModuleKind.EmfVector:
		case ImportModuleKind.WebP:
		case ImportModuleKind.FlashNative: {
				// CreateImage makes an empty ManagedImage, initializes it from the path with these
				// options, and sets its loader to this instance.
				return CreateImage<string>(strFileName, (element, input, opts) => element.InitializeFromFile(input, opts));
			}
		case ImportModuleKind.Text: {
				return ReadTextFile(File.ReadAllBytes(strFileName));
			}
		default: {
				throw IGException.Create(ManifestStrings.ResolveString(-42388441));
			}
		}
	}

	/// <summary>
	/// Byte-array counterpart of ReadFromFile. With no file name, FileExtension supplies the title
	/// and the temp-file extension for importers that need a path. Detection runs with
	/// verifyThatInputsAreRaster true and canReadWholeStream false.
	/// </summary>
	private void ReadFromBytes(Document2 imageFactory, byte[] bytes, RenderContext2 defaultPaperSize)
	{
		var moduleId = module;
		importLog = null;
		if(bytes == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42388190), ManifestStrings.ResolveString(-42388167));
		}
		defaultPaperSize.SetTitle(fileExtension);

		if(moduleId == ImportModuleKind.Default) {
			moduleId = DetectFormat(null, bytes, null, true, false, defaultPaperSize);
		}

		switch(moduleId) {
		case ImportModuleKind.SwfVector: {
				// Wraps the bytes in a read-only MemoryStream and goes through the stream overload
				// of Read. That overload creates its own RenderContext2 and reads Module again, so
				// with Default the stream is detected a second time inside this call.
				var source = new MemoryStream(bytes, false);
				try {
					Read(imageFactory, source);
				} finally {
					source.Dispose();
				}
				break;
			}
		case ImportModuleKind.MSOffice: {
				// ValidatePathArgument checks FileExtension before it becomes a temp-file
				// extension. The temp file holding the bytes lives only for the using block.
				FileIO.ValidatePathArgument(fileExtension, ManifestStrings.ResolveString(-42388222));
				using(var input = TempFile.FromBytes(fileExtension, bytes)) {
					ImportMsOffice(imageFactory, input.GetPath());
				}
				break;
			}
		case ImportModuleKind.WordGlue: {
				FileIO.ValidatePathArgument(fileExtension, ManifestStrings.ResolveString(-42420533));
				using(var input = TempFile.FromBytes(fileExtension, bytes)) {
					ImportWordGlue(imageFactory, input.GetPath());
				}
				break;
			}
		case ImportModuleKind.RichTextFormat: {
				ImportRtf(imageFactory, bytes);
				break;
			}
		case ImportModuleKind.Xps: {
				ImportXps(imageFactory, bytes, true);
				break;
			}
		case ImportModuleKind.XpsAny: {
				// XpsAny throws on a null FileExtension, while the SVG case below substitutes a
				// fixed extension.
				if(fileExtension == null) {
					throw IGException.Create(ManifestStrings.ResolveString(-42388195));
				}
				using(var input = TempFile.FromBytes(fileExtension, bytes)) {
					ImportXpsAny(imageFactory, input.GetPath(), true);
				}
				break;
			}
		case ImportModuleKind.OpenOffice: {
				FileIO.ValidatePathArgument(fileExtension, ManifestStrings.ResolveString(-42388136));
				using(var input = TempFile.FromBytes(fileExtension, bytes)) {
					ImportOpenOffice(imageFactory, input.GetPath());
				}
				break;
			}
		case ImportModuleKind.Svg: {
				using(var input = TempFile.FromBytes(fileExtension ?? ManifestStrings.ResolveString(-42071928), bytes)) {
					ImportSvg(imageFactory, input.GetPath());
				}
				break;
			}
		case ImportModuleKind.Pdf: {
				// PDF bytes go straight to the bytes overload of SetSecurity, with no temp file.
				string errMsg = imageFactory.SetSecurity(bytes, password, this);
				if(errMsg != null) {
					throw IGException.Create(errMsg);
				}
				OpenPortfolioDefault(imageFactory);
				break;
			}
		case ImportModuleKind.Eps: {
				imageFactory.LoadDocument(null, bytes, null, this, defaultPaperSize);
				break;
			}
		case ImportModuleKind.BasicImage:
		case ImportModuleKind.Tiff:
		case ImportModuleKind.QuickTimeGraphics:
		case ImportModuleKind.Gdi:
		case ImportModuleKind.Jbig2:
		case ImportModuleKind.Photoshop:
		case ImportModuleKind.DigitalNative:
		case ImportModuleKind.ImageMagick:
		case ImportModuleKind.QuickTimeMovie:
		case ImportModuleKind.Wic:
		case ImportModuleKind.FlashPix:
		case ImportModuleKind.Jpeg2000:
		case ImportModuleKind.EmfVector:
		case ImportModuleKind.WebP:
		case ImportModuleKind.FlashNative: {
				ImportRaster(imageFactory, null, bytes, null, moduleId, defaultPaperSize);
				break;
			}
		default: {
				throw IGException.Create(ManifestStrings.ResolveString(-42388441));
			}
		}

		defaultPaperSize.SetTheme(moduleId);
	}

	/// <summary>
	/// Byte-array counterpart of OpenFile. It also stores the resolved kind in Module for
	/// FetchPages.
	/// </summary>
	internal ManagedImage OpenBytes(byte[] bytes, RenderContext2 paramConversionOptions)
	{
		var moduleId = module;
		importLog = null;
		if(bytes == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42388055), ManifestStrings.ResolveString(-42388167));
		}
		paramConversionOptions.SetTitle(fileExtension);

		if(moduleId == ImportModuleKind.Default) {
			moduleId = DetectFormat(null, bytes, null, true, false, paramConversionOptions);
		}

		module = moduleId;

		switch(moduleId) {
		case ImportModuleKind.SwfVector: {
				if(operation != null && !(operation is ChartHost)) {
					throw IGException.Create(ManifestStrings.ResolveString(-42388452));
				}
				// The MemoryStream outlives this call as the element's SourceStream, which
				// FetchPages imports from. It is disposed here only when reading the header fails.
				var memoryStream = new MemoryStream(bytes, false);
				ManagedImage element;
				try {
					element = ReadVectorImage(memoryStream);
				} catch {
					memoryStream.Dispose();
					throw;
				}
				element.SourceStream = memoryStream;
				return element;
			}
		case ImportModuleKind.Xps: {
				if(operation != null && !(operation is DocumentImporter)) {
					throw IGException.Create(ManifestStrings.ResolveString(-42388395));
				}
				// ReadXpsFile sets filePath to the temp path. TakePath then hands that path to the
				// element, which is marked IsTempFile.
				using(var dataSource = TempFile.FromBytes(ManifestStrings.ResolveString(-42071917), bytes)) {
					var element = ReadXpsFile(dataSource.GetPath());
					element.filePath = dataSource.TakePath();
					element.IsTempFile = true;
					return element;
				}
			}
		case ImportModuleKind.XpsAny: {
				if(operation != null && !(operation is DocumentImporter)) {
					throw IGException.Create(ManifestStrings.ResolveString(-42388248));
				}
				if(fileExtension == null) {
					throw IGException.Create(ManifestStrings.ResolveString(-42388195));
				}
				using(var dataSource = TempFile.FromBytes(fileExtension, bytes)) {
					var element = ReadXpsAnyFile(dataSource.GetPath());
					// The element is on this temp path only when ReadXpsAnyFile read the input
					// directly. When it converted into its own temp file, the element already owns
					// that file, and this input file stays with the using block.
					if(element.filePath == dataSource.GetPath()) {
						element.filePath = dataSource.TakePath();
						element.IsTempFile = true;
					}
					return element;
				}
			}
		case ImportModuleKind.MSOffice: {
				FileIO.ValidatePathArgument(fileExtension, ManifestStrings.ResolveString(-42388222));
				using(var input = TempFile.FromBytes(fileExtension, bytes)) {
					return ReadMsOfficeFile(input.GetPath());
				}
			}
		case ImportModuleKind.WordGlue: {
				FileIO.ValidatePathArgument(fileExtension, ManifestStrings.ResolveString(-42420533));
				using(var input = TempFile.FromBytes(fileExtension, bytes)) {
					return ReadWordGlueFile(input.GetPath());
				}
			}
		case ImportModuleKind.RichTextFormat: {
				return WrapDocument(ImportRtf(new Document2(), bytes));
			}
		case ImportModuleKind.OpenOffice: {
				FileIO.ValidatePathArgument(fileExtension, ManifestStrings.ResolveString(-42388136));
				using(var input = TempFile.FromBytes(fileExtension, bytes)) {
					return ReadOpenOfficeFile(input.GetPath());
				}
			}
		case ImportModuleKind.Svg: {
				using(var input = TempFile.FromBytes(fileExtension ?? ManifestStrings.ResolveString(-42071928), bytes)) {
					return ReadSvgFile(input.GetPath());
				}
			}
		case ImportModuleKind.Pdf: {
				// The path is taken before reading. ReadPdfFile deletes the file if the read
				// fails, and otherwise registers it with the document through SetTempFile.
				using(var ms = TempFile.FromBytes(ManifestStrings.ResolveString(-42072034), bytes)) {
					return ReadPdfFile(ms.TakePath(), true);
				}
			}
		case ImportModuleKind.Default:
		case ImportModuleKind.Eps:
		case ImportModuleKind.BasicImage:
		case ImportModuleKind.Tiff:
		case ImportModuleKind.QuickTimeGraphics:
		case ImportModuleKind.Gdi:
		case ImportModuleKind.Jbig2:
		case ImportModuleKind.Photoshop:
		case ImportModuleKind.DigitalNative:
		case ImportModuleKind.ImageMagick:
		case ImportModuleKind.QuickTimeMovie:
		case ImportModuleKind.Wic:
		case ImportModuleKind.FlashPix:
		case ImportModuleKind.Jpeg2000:
		case ImportModuleKind.EmfVector:
		case ImportModuleKind.WebP:
		case ImportModuleKind.FlashNative: {
				return CreateImage<byte[]>(bytes, (element, input, opts) => element.InitializeFromBytes(input, opts));
			}
		case ImportModuleKind.Text: {
				return ReadTextFile(bytes);
			}
		default: {
				throw IGException.Create(ManifestStrings.ResolveString(-42388441));
			}
		}
	}

	/// <summary>
	/// Stream counterpart of ReadFromFile. Detection needs random access, so it is the only step
	/// that may copy the input into a seekable stream.
	/// </summary>
	private void ReadFromStream(Document2 imageFactory, Stream stream, RenderContext2 defaultPaperSize)
	{
		var moduleId = module;
		importLog = null;
		if(stream == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42388060), ManifestStrings.ResolveString(-42388045));
		}
		defaultPaperSize.SetTitle(fileExtension);

		//Only if we have to
		NativeImageStream memoryStream = null;
		byte[] bytes = null;

		if(moduleId == ImportModuleKind.Default) {
			// CopyToSeekableStream can return a copy. When it does, the copy replaces stream for
			// the rest of the method, and the PDF branch can pass it on without copying again.
			memoryStream = FileIO.CopyToSeekableStream(stream);
			if(memoryStream != null) {
				stream = memoryStream;
			}
			long offset = stream.Position;
			long numBytesToCopy = stream.Length - offset;
			// The buffer length is the remaining length clamped to 0..256: 1000 bytes left gives
			// 256, 100 gives 100, and 0 or less gives 0. The position is restored afterwards so
			// the importer starts at the same offset.
			bytes = new byte[numBytesToCopy >= 256L ? 256 : numBytesToCopy <= 0 ? 0 : (int)numBytesToCopy];
			stream.Read(bytes, 0, bytes.Length);
			stream.Position = offset;
			// With both flags true and a non-null stream, the raster trial inside
			// DetectFormatOrNull loads from this stream.
			moduleId = DetectFormat(null, bytes, stream, true, true, defaultPaperSize);
		}

		switch(moduleId) {
		case ImportModuleKind.SwfVector: {
				var documentFactory = CreateChartHost(null, true, out bool bWeCreatedDocumentFactory);
				var tempFactory = documentFactory.TargetDocument;
				try {
					imageFactory.Reset();
					documentFactory.TargetDocument = imageFactory;
					// Without a FileExtension no base URI is passed. Otherwise one of two fixed
					// prefixes, chosen by whether the extension starts with a dot, is joined to
					// it, made into a full path and turned into an absolute URI.
					documentFactory.Import(stream,
						string.IsNullOrEmpty(fileExtension) ? null :
						new Uri(PathUtilities.GetFullPathSafe((fileExtension[0] == '.' ? ManifestStrings.ResolveString(-42251298) : ManifestStrings.ResolveString(-42388070)) + fileExtension)).AbsoluteUri);
				} finally {
					documentFactory.TargetDocument = tempFactory;
					if(bWeCreatedDocumentFactory) {
						documentFactory.Dispose();
					}
				}
				ApplyPageRectangle(imageFactory);
				break;
			}
		case ImportModuleKind.MSOffice: {
				FileIO.ValidatePathArgument(fileExtension, ManifestStrings.ResolveString(-42388222));
				using(var input = TempFile.FromStream(fileExtension, stream)) {
					ImportMsOffice(imageFactory, input.GetPath());
				}
				break;
			}
		case ImportModuleKind.WordGlue: {
				FileIO.ValidatePathArgument(fileExtension, ManifestStrings.ResolveString(-42420533));
				using(var input = TempFile.FromStream(fileExtension, stream)) {
					ImportWordGlue(imageFactory, input.GetPath());
				}
				break;
			}
		case ImportModuleKind.RichTextFormat: {
				ImportRtf(imageFactory, stream);
				break;
			}
		case ImportModuleKind.Xps: {
				ImportXps(imageFactory, stream, true);
				break;
			}
		case ImportModuleKind.XpsAny: {
				if(fileExtension == null) {
					throw IGException.Create(ManifestStrings.ResolveString(-42388195));
				}
				using(var input = TempFile.FromStream(fileExtension, stream)) {
					ImportXpsAny(imageFactory, input.GetPath(), true);
				}
				break;
			}
		case ImportModuleKind.OpenOffice: {
				FileIO.ValidatePathArgument(fileExtension, ManifestStrings.ResolveString(-42388136));
				using(var input = TempFile.FromStream(fileExtension, stream)) {
					ImportOpenOffice(imageFactory, input.GetPath());
				}
				break;
			}
		case ImportModuleKind.Svg: {
				using(var input = TempFile.FromStream(fileExtension ?? ManifestStrings.ResolveString(-42071928), stream)) {
					ImportSvg(imageFactory, input.GetPath());
				}
				break;
			}
		case ImportModuleKind.Pdf: {
				// -1 means the limit has not been fetched yet. A seekable stream whose remaining
				// length exceeds GetStreamLengthLimit is rejected before any copying.
				long lComponentLengthLimit = -1;
				if(stream.CanSeek) {
					if(stream.Length - stream.Position > (lComponentLengthLimit = imageFactory.nativeDocument.GetStreamLengthLimit())) {
						throw IGException.Create(ManifestStrings.ResolveString(-42181742));
					}
				}
				// Keeps imageFactory reachable until the native call made through its
				// nativeDocument has finished.
				GC.KeepAlive(imageFactory);

				// A NativeImageStream is passed on directly, whether it is the caller's stream or
				// the seekable copy made during detection. Any other stream is copied into a new
				// NativeImageStream sized to the remaining length, or 0 when that length is
				// unknown, with the same length limit applied during the copy.
				var msTempStream = stream as NativeImageStream;
				if(msTempStream == null) {
					if(memoryStream != null) {
						memoryStream.Dispose();
					}

					try {
						bool bCanSeek = stream.CanSeek;
						// A non-seekable stream gets length -1, and the copy then runs to the end
						// of the stream under the limit.
						long lLength = bCanSeek ? stream.Length - stream.Position : -1;
						memoryStream = new NativeImageStream(Math.Max(0, lLength));
						if(lComponentLengthLimit < 0) {
							lComponentLengthLimit = imageFactory.nativeDocument.GetStreamLengthLimit();
						}
						GC.KeepAlive(imageFactory);
						FileIO.CopyStream(stream, memoryStream, lLength, lComponentLengthLimit);
						memoryStream.Position = 0;
					} catch(IGException) {
						throw;
					} catch(Exception e) {
						throw IGException.Transcode(e, true);
					}
					msTempStream = memoryStream;
				}

				// The second argument is true when the stream is one this method created, either
				// the detection copy or the new buffer, and false for a NativeImageStream that
				// belongs to the caller.
				string errMsg = imageFactory.SetSecurity(msTempStream, ReferenceEquals(msTempStream, memoryStream), password, this);
				if(errMsg != null) {
					throw IGException.Create(errMsg);
				}
				OpenPortfolioDefault(imageFactory);
				break;
			}
		case ImportModuleKind.Eps: {
				imageFactory.LoadDocument(null, null, stream, this, defaultPaperSize);
				break;
			}
		// Only these seven raster kinds are accepted for stream input; other raster kinds reach
		// the default case and throw.
		case ImportModuleKind.BasicImage:
		case ImportModuleKind.Tiff:
		case ImportModuleKind.Photoshop:
		case ImportModuleKind.Jpeg2000:
		case ImportModuleKind.EmfVector:
		case ImportModuleKind.WebP:
		case ImportModuleKind.FlashNative: {
				ImportRaster(imageFactory, null, null, stream, moduleId, defaultPaperSize);
				break;
			}
		default: {
				throw IGException.Create(ManifestStrings.ResolveString(-42388441));
			}
		}

		defaultPaperSize.SetTheme(moduleId);
	}

	/// <summary>
	/// Stream counterpart of OpenFile. It stores the resolved kind in Module, and when detection
	/// made a seekable copy, that copy is what the element keeps or the temp file receives.
	/// </summary>
	internal ManagedImage OpenStream(Stream stream, RenderContext2 paramConversionOptions)
	{
		var moduleId = module;
		importLog = null;
		if(stream == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42388073), ManifestStrings.ResolveString(-42388045));
		}
		paramConversionOptions.SetTitle(fileExtension);

		//Only if we have to
		byte[] bytes = null;

		if(moduleId == ImportModuleKind.Default) {
			var memoryStream = FileIO.CopyToSeekableStream(stream);
			if(memoryStream != null) {
				stream = memoryStream;
			}
			long offset = stream.Position;
			long numBytesToCopy = stream.Length - offset;
			bytes = new byte[numBytesToCopy >= 256L ? 256 : numBytesToCopy <= 0 ? 0 : (int)numBytesToCopy];
			stream.Read(bytes, 0, bytes.Length);
			stream.Position = offset;
			moduleId = DetectFormat(null, bytes, stream, true, true, paramConversionOptions);
		}

		module = moduleId;

		switch(moduleId) {
		case ImportModuleKind.SwfVector: {
				if(operation != null && !(operation is ChartHost)) {
					throw IGException.Create(ManifestStrings.ResolveString(-42388452));
				}
				// The element keeps the stream as SourceStream for FetchPages, so it must stay
				// readable until the pages have been fetched.
				var element = ReadVectorImage(stream);
				element.SourceStream = stream;
				return element;
			}
		case ImportModuleKind.Xps: {
				if(operation != null && !(operation is DocumentImporter)) {
					throw IGException.Create(ManifestStrings.ResolveString(-42388395));
				}
				// The stream is copied into a temp file with a fixed extension, and the element
				// takes over that path as its temp file.
				using(var dataSource = TempFile.FromStream(ManifestStrings.ResolveString(-42071917), stream)) {
					var element = ReadXpsFile(dataSource.GetPath());
					element.filePath = dataSource.TakePath();
					element.IsTempFile = true;
					return element;
				}
			}
		case ImportModuleKind.XpsAny: {
				if(operation != null && !(operation is DocumentImporter)) {
					throw IGException.Create(ManifestStrings.ResolveString(-42388248));
				}
				if(fileExtension == null) {
					throw IGException.Create(ManifestStrings.ResolveString(-42388195));
				}
				using(var dataSource = TempFile.FromStream(fileExtension, stream)) {
					var element = ReadXpsAnyFile(dataSource.GetPath());
					if(element.filePath == dataSource.GetPath()) {
						element.filePath = dataSource.TakePath();
						element.IsTempFile = true;
					}
					return element;
				}
			}
		case ImportModuleKind.MSOffice: {
				FileIO.ValidatePathArgument(fileExtension, ManifestStrings.ResolveString(-42388222));
				using(var input = TempFile.FromStream(fileExtension, stream)) {
					return ReadMsOfficeFile(input.GetPath());
				}
			}
		case ImportModuleKind.WordGlue: {
				FileIO.ValidatePathArgument(fileExtension, ManifestStrings.ResolveString(-42420533));
				using(var input = TempFile.FromStream(fileExtension, stream)) {
					return ReadWordGlueFile(input.GetPath());
				}
			}
		case ImportModuleKind.RichTextFormat: {
				return WrapDocument(ImportRtf(new Document2(), stream));
			}
		case ImportModuleKind.OpenOffice: {
				FileIO.ValidatePathArgument(fileExtension, ManifestStrings.ResolveString(-42388136));
				using(var input = TempFile.FromStream(fileExtension, stream)) {
					return ReadOpenOfficeFile(input.GetPath());
				}
			}
		case ImportModuleKind.Svg: {
				using(var input = TempFile.FromStream(fileExtension ?? ManifestStrings.ResolveString(-42071928), stream)) {
					return ReadSvgFile(input.GetPath());
				}
			}
		case ImportModuleKind.Pdf: {
				using(var ms = TempFile.FromStream(ManifestStrings.ResolveString(-42072034), stream)) {
					return ReadPdfFile(ms.TakePath(), true);
				}
			}
		case ImportModuleKind.Default:
		case ImportModuleKind.Eps:
		case ImportModuleKind.BasicImage:
		case ImportModuleKind.Tiff:
		case ImportModuleKind.QuickTimeGraphics:
		case ImportModuleKind.Gdi:
		case ImportModuleKind.Jbig2:
		case ImportModuleKind.Photoshop:
		case ImportModuleKind.DigitalNative:
		case ImportModuleKind.ImageMagick:
		case ImportModuleKind.QuickTimeMovie:
		case ImportModuleKind.Wic:
		case ImportModuleKind.FlashPix:
		case ImportModuleKind.Jpeg2000:
		case ImportModuleKind.EmfVector:
		case ImportModuleKind.WebP:
		case ImportModuleKind.FlashNative: {
				return CreateImage<Stream>(stream, (element, input, opts) => element.InitializeFromStream(input, opts, false));
			}
		case ImportModuleKind.Text: {
				// Plain text is read in full and laid out immediately into a new document.
				return ReadTextFile(stream);
			}
		default: {
				throw IGException.Create(ManifestStrings.ResolveString(-42388441));
			}
		}
	}

	/// <summary>
	/// loader is assigned only after the read delegate returns, so the initialization sees an
	/// element whose loader is not yet this instance.
	/// </summary>
	private ManagedImage CreateImage<T>(T source, Action<ManagedImage, T, ReadOptions> read)
	{
		var element = new ManagedImage();
		read(element, source, this);
		element.loader = this;
		return element;
	}

	/// <summary>
	/// When OpenDefaultPortfolioDocument is on, it replaces the read document with the embedded
	/// file named by a root catalog entry. An empty name means there is nothing to open, and the
	/// document stays as read.
	/// </summary>
	private void OpenPortfolioDefault(Document2 imageFactory)
	{
		if(OpenDefaultPortfolioDocument) {
			string firstFrameName = imageFactory.GetInfo(imageFactory.RootCatalogId, ManifestStrings.ResolveString(-42387998));
			if(string.IsNullOrEmpty(firstFrameName)) {
				return;
			}
			IDictionary<string, FileSpecification> names = imageFactory.IndirectObjectStore.EmbeddedFiles.GetEntries();
			FileSpecification namesElement = null;
			if(!names.TryGetValue(firstFrameName, out namesElement)) {
				// When the named entry is missing, the embedded files are sorted by key with
				// string.CompareTo and the first one is used; keys "b.pdf" and "a.pdf" pick
				// "a.pdf".
				var list = new List<KeyValuePair<string, FileSpecification>>(names);
				list.Sort(delegate(KeyValuePair<string, FileSpecification> left, KeyValuePair<string, FileSpecification> right) {
							return left.Key.CompareTo(right.Key);
				});
				// With no embedded files at all, the document is reset and a single blank page is
				// added.
				if(list.Count == 0) {
					imageFactory.Reset();
					imageFactory.CurrentPage = imageFactory.AddPage();
					return;
				}
				namesElement = list[0].Value;
			}

			// An entry with no embedded data is an error rather than an empty document.
			if(!namesElement.EmbeddedFile.HasData()) {
				throw IGException.Create(ManifestStrings.ResolveString(-42388023));
			}
			// The embedded bytes are read into the same document with these options. Any failure
			// is wrapped in an IGException that keeps the original exception as its inner
			// exception.
			try {
				imageFactory.Read(namesElement.EmbeddedFile.GetBytes(), this);
			} catch(Exception e) {
				throw IGException.Create(ManifestStrings.ResolveString(-42399178), e);
			}
		}
	}

	/// <summary>
	/// True for Default, Eps and the raster kinds listed. Default counts because the Open methods
	/// send it down the raster path.
	/// </summary>
	internal bool IsImageFormat()
	{
		return (module == ImportModuleKind.Eps || module == ImportModuleKind.Default || module == ImportModuleKind.BasicImage ||
			module == ImportModuleKind.Tiff || module == ImportModuleKind.QuickTimeGraphics || module == ImportModuleKind.Gdi ||
			module == ImportModuleKind.Jbig2 || module == ImportModuleKind.DigitalNative || module == ImportModuleKind.ImageMagick ||
			module == ImportModuleKind.QuickTimeMovie || module == ImportModuleKind.Wic || module == ImportModuleKind.FlashPix ||
			module == ImportModuleKind.Photoshop || module == ImportModuleKind.Jpeg2000 || module == ImportModuleKind.EmfVector ||
			module == ImportModuleKind.WebP);
	}
	/// <summary>
	/// Imports the pages of an element returned by an Open method into imageSp, choosing the path
	/// from Module. Raster kinds use ImportInternal. SWF imports again from filePath or
	/// SourceStream, and the XPS kinds import again starting at the element's current frame.
	/// Document kinds copy a page of the wrapped Document2. Afterwards ImportLog is read from
	/// imageSp's info for the returned value.
	/// </summary>
	internal int FetchPages(Document2 imageSp, ManagedImage element, bool verifyModuleIdConsistency,
		bool causeRendering, bool stopIfNotAllowed)
	{
		int numPages = 0;
		switch(module) {
		case ImportModuleKind.Default:
		case ImportModuleKind.Eps:
		case ImportModuleKind.BasicImage:
		case ImportModuleKind.Tiff:
		case ImportModuleKind.QuickTimeGraphics:
		case ImportModuleKind.Gdi:
		case ImportModuleKind.Jbig2:
		case ImportModuleKind.Photoshop:
		case ImportModuleKind.DigitalNative:
		case ImportModuleKind.ImageMagick:
		case ImportModuleKind.QuickTimeMovie:
		case ImportModuleKind.Wic:
		case ImportModuleKind.FlashPix:
		case ImportModuleKind.Jpeg2000:
		case ImportModuleKind.EmfVector:
		case ImportModuleKind.WebP:
		case ImportModuleKind.FlashNative: {
				numPages = imageSp.ImportInternal(element, verifyModuleIdConsistency, causeRendering, stopIfNotAllowed);
				break;
			}
		case ImportModuleKind.SwfVector: {
				// The ChartHost's ObjectProcessed handler writes the processed object's id into
				// this one-element array. If the handler never fires, the result is 0, and that
				// includes a supplied Operation, which gets no handler.
				int[] pages = new int[1];
				var swfRenderer = CreateChartHost(pages, false, out bool bWeCreatedDocumentFactory);
				var tempFactory = swfRenderer.TargetDocument;
				try {
					swfRenderer.TargetDocument = imageSp;
					if(element.filePath != null) {
						swfRenderer.Import(element.filePath);
					} else {
						swfRenderer.Import(element.SourceStream, string.IsNullOrEmpty(fileExtension) ? null :
							new Uri(PathUtilities.GetFullPathSafe((fileExtension[0] == '.' ? ManifestStrings.ResolveString(-42251298) : ManifestStrings.ResolveString(-42388070)) + fileExtension)).AbsoluteUri);
					}
				} finally {
					swfRenderer.TargetDocument = tempFactory;
					if(bWeCreatedDocumentFactory) {
						swfRenderer.Dispose();
					}
				}
				numPages = pages[0];
				break;
			}
		case ImportModuleKind.Xps: {
				ImportXps(imageSp, element.filePath, false,
					element.CurrentFrame);
				break;
			}
		case ImportModuleKind.XpsAny: {
				ImportXpsAny(imageSp, element.filePath, false,
					element.CurrentFrame);
				break;
			}
		case ImportModuleKind.OpenOffice:
		case ImportModuleKind.Pdf:
		case ImportModuleKind.Svg:
		case ImportModuleKind.MSOffice:
		case ImportModuleKind.WordGlue:
		case ImportModuleKind.RichTextFormat: {
				// Document kinds need the Document2 that WrapDocument stored in Frames; an element
				// without one throws.
				if(element.Frames == null) {
					throw IGException.Create(ManifestStrings.ResolveString(-42399129));
				}

				if (element.Frames != null)
				{
					// Form fields in the wrapped document are pruned, and those on its current
					// page are deleted, before the page is copied. This changes element.Frames
					// itself, not a copy.
					element.Frames.FormFields.PruneFields();
					
					var page = element.Frames.IndirectObjectStore[element.Frames.CurrentPage] as PageRef;
					if (page != null)
						foreach (Annotation2 part in page.GetFormFields())
						{					
							part.Delete();
						}

				}

				// Only PDF passes the wrapped document's DrawRectangle as the rectangle argument;
				// the other document kinds pass null.
				XRect2 profile = module == ImportModuleKind.Pdf ? element.Frames.DrawRectangle : null;
				numPages = imageSp.ImportPage(element.Frames, element.CurrentFrame,
					profile, false, false, new double?(), stopIfNotAllowed);
				break;
			}
		case ImportModuleKind.Text: {
				if(element.Frames == null) {
					throw IGException.Create(ManifestStrings.ResolveString(-42399129));
				}
				// Text pages pass the wrapped document's DrawRectangle and keep their form fields.
				numPages = imageSp.ImportPage(element.Frames, element.CurrentFrame,
					element.Frames.DrawRectangle, false, false, new double?(), stopIfNotAllowed);
				break;
			}
		default: {
				throw IGException.Create(ManifestStrings.ResolveString(-42388441));
			}
		}

		// The log is looked up in imageSp's info under the value the importer returned.
		importLog = imageSp.GetInfo(numPages, ManifestStrings.ResolveString(-42071796));
		if(importLog == string.Empty) {
			importLog = null;
		}

		return numPages;
	}

	/// <summary>
	/// Rewinds the stream to 0 and reads only the header through PdfDocumentReader. It builds a
	/// ManagedImage from that header without importing any content, and a header error message
	/// becomes an IGException.
	/// </summary>
	private ManagedImage ReadVectorImage(Stream stream)
	{
		if(stream.Position != 0) {
			stream.Seek(0, SeekOrigin.Begin);
		}
		GlyphRunInfo format = default(GlyphRunInfo);
		using(var settings = new PdfDocumentReader(stream, true)) {
			string sError = settings.ReadEntry(ref format, out int errCode);
			if(sError != null) {
				throw IGException.Create(sError);
			}
		}
		// Frame count, scale, width and height come from the header. Tolerance and Opacity are set
		// to 1920 for this kind, where WrapDocument uses 72 and ReadXpsFile uses 96.
		return new ManagedImage{
			loader = this, StateC = format.Weight, Scale = format.Offset.ToFloat(),
			Gamma = format.Brush.Width, Threshold = format.Brush.Height,
			Tolerance = 1920, Opacity = 1920
		};
	}

	/// <summary>
	/// Runs a DocumentImporter against a scratch Document2 only to collect counts and page size.
	/// The handler records the document and page counts, and at the first PageContent event it
	/// stores width and height and cancels. The scratch document and the importer are disposed, and
	/// the element keeps just the path and these options.
	/// </summary>
	private ManagedImage ReadXpsFile(string strFileName)
	{
		ManagedImage element = null;
		Document2 imageFactory = null;
		DocumentImporter asposeReadOptions = null;
		try
		{
			asposeReadOptions = new DocumentImporter();
			asposeReadOptions.Annotations = liveLinks ? DocumentImporter.AnnotationKind.Links : DocumentImporter.AnnotationKind.None;
			// The handler reads the captured element variable when it fires. element is assigned
			// before ImportToFile starts, so every event sees the new instance.
			asposeReadOptions.ObjectProcessing += new EventHandler(delegate(object sender, CancelArgs e) {
				switch(e.Info.EventType) {
					case OperationSource.Document: {
						element.StateA = e.Info.DocumentCount ?? 0;
						// Document and page indexes above 1 are cleared to null.
						if (e.Info.DocumentIndex != null && e.Info.DocumentIndex.Value > 1)
							e.Info.DocumentIndex = null;
						break;
					}
					case OperationSource.Page: {
						element.StateB = e.Info.PageCount ?? 0;
						if (e.Info.PageIndex != null && e.Info.PageIndex.Value > 1)
							e.Info.PageIndex = null;
						break;
					}
					case OperationSource.PageContent: {
						element.Gamma = e.Info.Width ?? 0;
						element.Threshold = e.Info.Height ?? 0;
						element.Tolerance = 96;
						element.Opacity = 96;
						e.Cancel = true;
						break;
					}
				}
			});

			imageFactory = new Document2();

			element = new ManagedImage();
			asposeReadOptions.ImportToFile(imageFactory, strFileName);
		}
		catch
		{
			// On failure the partly filled element is disposed before the exception is rethrown.
			if (element != null)
				element.Dispose();

			throw;
		}
		finally
		{
			if (asposeReadOptions != null)
				asposeReadOptions.Dispose();

			if (imageFactory != null)
				imageFactory.Dispose();
		}

		element.loader = this;
		element.filePath = strFileName;
		return element;
	}

	/// <summary>
	/// Files whose extension matches one of the two listed extensions are read directly as XPS. Any
	/// other file goes to BuildOptionString with the timeout, the input path, a new temp file path,
	/// the password and the macro setting. That temp file is then read by ReadXpsFile and handed to
	/// the element as its temp file.
	/// </summary>
	private ManagedImage ReadXpsAnyFile(string strFileName)
	{
		if(Utilities.ExtensionMatchesAny(strFileName, new string[] { ManifestStrings.ResolveString(-42071917), ManifestStrings.ResolveString(-42071826) })) {
			return ReadXpsFile(strFileName);
		}
		// Zero or negative TimeoutMs is rejected before any conversion starts.
		if(timeoutMs <= 0) {
			throw IGException.Create(ManifestStrings.ResolveString(-42386578));
		}
		Document2 imageSp = null;
		var source = new TempFile(ManifestStrings.ResolveString(-42071917));
		try {
			imageSp = new Document2();
			ImageGlueHelpers.BuildOptionString(imageSp.nativeDocument, timeoutMs, strFileName, source.GetPath(), ManifestStrings.ResolveString(-42386610), password, enableMacros);
			GC.KeepAlive(imageSp);
			var element = ReadXpsFile(source.GetPath());
			element.filePath = source.TakePath();
			element.IsTempFile = true;
			return element;
		} finally {
			// source is disposed on both success and failure. On success its path has already been
			// taken by the element.
			source.Dispose();
			if(imageSp != null) {
				imageSp.Dispose();
			}
		}
	}

	/// <summary>
	/// Same timeout guard as ReadXpsAnyFile, then imports into a new document and wraps it.
	/// </summary>
	private ManagedImage ReadOpenOfficeFile(string strFileName)
	{
		if(timeoutMs <= 0) {
			throw IGException.Create(ManifestStrings.ResolveString(-42386578));
		}
		var imageSp = new Document2();
		ImportOpenOffice(imageSp, strFileName);
		return WrapDocument(imageSp);
	}

	private ManagedImage ReadSvgFile(string strFileName)
	{
		var imageSp = new Document2();
		ImportSvg(imageSp, strFileName);
		return WrapDocument(imageSp);
	}

	/// <summary>
	/// Each of these Read*File helpers imports into a new Document2 and wraps it, so the returned
	/// element references that document.
	/// </summary>
	private ManagedImage ReadMsOfficeFile(string strFileName)
	{
		var imageSp = new Document2();
		ImportMsOffice(imageSp, strFileName);
		return WrapDocument(imageSp);
	}

	private ManagedImage ReadWordGlueFile(string strFileName)
	{
		var imageSp = new Document2();
		ImportWordGlue(imageSp, strFileName);
		return WrapDocument(imageSp);
	}

	/// <summary>
	/// Reads the PDF through a nested ReadOptions that sets only Module to Pdf and Password to this
	/// password, so every other setting takes its constructor default. When deleteInputOnException
	/// is true the input is a temp file: it is deleted if the read fails, and otherwise attached to
	/// the document with SetTempFile.
	/// </summary>
	private ManagedImage ReadPdfFile(string strFileName, bool deleteInputOnException)
	{
		Document2 imageSp = null;
		try {
			imageSp = new Document2();
			// The nested options have no Operation, so disposing them affects nothing else.
			using(var oldParamConversionOptions = new ReadOptions()) {
				oldParamConversionOptions.Module = ImportModuleKind.Pdf;
				oldParamConversionOptions.Password = password;
				imageSp.Read(strFileName, oldParamConversionOptions);
			}
		} catch {
			if(deleteInputOnException && File.Exists(strFileName)) { File.Delete(strFileName); }
			if(imageSp != null) {
				imageSp.Dispose();
			}
			throw;
		}

		if(deleteInputOnException) {
			imageSp.SetTempFile(strFileName);
		}
		return WrapDocument(imageSp);
	}

	/// <summary>
	/// Builds a ManagedImage around an already-filled document. StateC gets the page count, Gamma
	/// and Threshold get the width and height of PageSize, and the selection rectangle spans 0,0 to
	/// that size. The element references the document through Frames rather than copying it.
	/// </summary>
	internal ManagedImage WrapDocument(Document2 imageSp)
	{
		var element = new ManagedImage();
		element.StateC = imageSp.PageCount;
		PathCursor format = imageSp.PageSize.ToBuilder();
		element.Gamma = format.GetWidth();
		element.Threshold = format.GetHeight();
		element.Tolerance = 72;
		element.Opacity = 72;
		element.Frames = imageSp;
		element.loader = this;
		element.SelectionRectangle.SetBounds(0d, 0d, element.Gamma, element.Threshold);
		return element;
	}

	/// <summary>
	/// Sizes the buffer from stream.Length and fills it with ReadAtLeast. Passing false means
	/// reaching the end of the stream does not throw.
	/// </summary>
	private ManagedImage ReadTextFile(Stream stream)
	{
		var bytes = new byte[(int)stream.Length];
		stream.ReadAtLeast(bytes, bytes.Length, false);
		return ReadTextFile(bytes);
	}

	private ManagedImage ReadTextFile(byte[] bytes)
	{
		// The encoding is chosen by Utilities.DetectEncoding from the bytes themselves before
		// decoding.
		string convStr = Utilities.DetectEncoding(bytes).GetString(bytes);

		var imageSp = new Document2();
		var element = new ManagedImage();
		LayoutText(convStr, imageSp, element);
		return element;
	}

	/// <summary>
	/// Lays out decoded text as flowing pages in imageFactory and, when an element is given, fills
	/// it in the same way WrapDocument does. Page size is the maximum over all pages, and
	/// FrameLabels gets one rectangle per page.
	/// </summary>
	private void LayoutText(string convStr, Document2 imageFactory, ManagedImage element)
	{
		if(pageSettings != null) {
			imageFactory.TextStyle.StyleDescription = pageSettings.StyleDescription;
		} else {
			imageFactory.TextStyle.HorizontalScale = 1;
		}
		int fontPos;
		bool bIsUnicode = false;
		string fontName;

		// Any character above 127 switches to a Unicode font added with the extra flags. Pure
		// ASCII text uses a Latin-encoded font.
		foreach(char c in convStr) {
			if(c > 127) {
				bIsUnicode = true;
				break;
			}
		}

		fontName = defaultFont ?? ManifestStrings.ResolveString(-42399149);
		var fontPosTemp = bIsUnicode ?
			imageFactory.AddFont(
				fontName,
				TextEncoding.Unicode,
				false, true) :
			imageFactory.AddFont(fontName,
				TextEncoding.Latin);

		// A font id of zero or less leaves the document's current font unchanged.
		if(fontPosTemp > 0) {
			imageFactory.CurrentFontId = fontPosTemp;
		}

		fontPos = imageFactory.AddText(convStr);

		// AddText returns the text id that the chaining loop continues from. A value of zero or
		// less means nothing was placed, and the method throws.
		if(fontPos <= 0) {
			throw IGException.Create(ManifestStrings.ResolveString(-42399067));
		}


		// The first page's rectangle text is saved so it can be restored after the loop has added
		// further pages.
		imageFactory.DrawRectangle.Text = imageFactory.GetInfo(fontPos, ManifestStrings.ResolveString(-42059854));
		string oldFillColor = imageFactory.DrawRectangle.Text;
		

		if(element != null)
			element.FrameLabels.Add(imageFactory.DrawRectangle.Text);

		double iSeriesMaxWidth = imageFactory.DrawRectangle.Width;
		double iSeriesMaxHeight = imageFactory.DrawRectangle.Height;

		// Each pass adds a page, continues the text from the previous id with ChainText, and
		// records that page's rectangle while updating the running maxima. For pages of 612x792
		// and 600x800, the maxima become 612 and 800.
		while(imageFactory.HasResource(fontPos)) {
			imageFactory.CurrentPage = imageFactory.AddPage();
			fontPos = imageFactory.ChainText(convStr, fontPos);
			imageFactory.DrawRectangle.Text = imageFactory.GetInfo(fontPos, ManifestStrings.ResolveString(-42059854));

			if(element != null)
				element.FrameLabels.Add(imageFactory.DrawRectangle.Text);

			if(imageFactory.DrawRectangle.Width > iSeriesMaxWidth) iSeriesMaxWidth = imageFactory.DrawRectangle.Width;
			if(imageFactory.DrawRectangle.Height > iSeriesMaxHeight) iSeriesMaxHeight = imageFactory.DrawRectangle.Height;
		}

		// Returns to page 1 and restores its saved rectangle, so the document is positioned at the
		// start.
		imageFactory.PageNumber = 1;
		imageFactory.DrawRectangle.Text = oldFillColor;

		if(element != null) {
			element.StateC = imageFactory.PageCount;
			element.SelectedFrame = 1;
			element.Gamma = iSeriesMaxWidth;
			element.Threshold = iSeriesMaxHeight;
			element.Tolerance = 72;
			element.Opacity = 72;
			element.Frames = imageFactory;
			element.loader = this;
			// PhysicalBounds text is formatted from the maximum width and height, and the
			// selection rectangle is given the same text.
			element.PhysicalBounds.Text = string.Format(ManifestStrings.ResolveString(-42399101), iSeriesMaxWidth, iSeriesMaxHeight);
			element.SelectionRectangle.Text = element.PhysicalBounds.Text;
		}
	}

	/// <summary>
	/// With no current page (0) there is nothing to adjust. Otherwise the page size is merged into
	/// the draw rectangle.
	/// </summary>
	private static void ApplyPageRectangle(Document2 imageFactory)
	{
		if(imageFactory.CurrentPage == 0) {
			return;
		}
		imageFactory.DrawRectangle.Merge(imageFactory.PageSize);
	}

	/// <summary>
	/// Returns the supplied Operation if it is a ChartHost, with createdNewDocumentFactory false so
	/// callers neither dispose it nor get the handlers below; any other Operation type throws.
	/// Otherwise it creates a host whose handlers select frame max(1, Frame) and, when verifyInputs
	/// is true, fit the page and content boxes to the frame's aspect ratio.
	/// </summary>
	private ChartHost CreateChartHost(int[] pages, bool verifyInputs, out bool createdNewDocumentFactory)
	{
		long lFrame = Math.Max(1, frame);

		// The handlers read defaultDocumentSize through this captured reference when events fire,
		// not when the host is created.
		ReadOptions paramConversionOptions = this;

		if(operation != null) {
			var swfRenderer = operation as ChartHost;
			if(swfRenderer == null) {
				throw IGException.Create(ManifestStrings.ResolveString(-42388452));
			}
			createdNewDocumentFactory = false;
			return swfRenderer;
		}

		// ScriptTimeout is built from ticks, at 10000 ticks per millisecond, so 60000 gives
		// 600,000,000 ticks, or 60 seconds. The long cast keeps the multiplication from
		// overflowing int.
		var swfRenderer2 = new ChartHost {
			ScriptTimeout = TimeSpan.FromTicks((long)timeoutMs * 10000)
		};

		swfRenderer2.ObjectProcessing += new EventHandler(delegate(object sender, CancelArgs e) {
			// Only multi-frame events that already carry a frame index are changed. The index
			// becomes lFrame, and the event is tagged so ObjectProcessed can recognise it.
			if(e.Info.EventType == OperationSource.MultiFrameImage) {
				if(e.Info.FrameIndex != null) {
					e.Info.FrameIndex = lFrame;
					e.Tag = OperationSource.MultiFrameImage;
					if(verifyInputs) {

						ChartHost re = (sender as ChartHost);
						PathCursor contentBox = re.TargetDocument.DrawRectangle.ToBuilder();
						PathCursor outputBox = re.TargetDocument.PageSize.ToBuilder();
						if (paramConversionOptions.defaultDocumentSize != null)
						{
							String paperNamer = paramConversionOptions.defaultDocumentSize.ToBuilder().GetTitle();
							contentBox.SetTitle(paperNamer);
							outputBox.SetTitle(paperNamer);
						}

						double width = e.Info.Width.Value;
						double height = e.Info.Height.Value;
						// Cross-multiplying compares aspect ratios without division. For a 612x792
						// output box and an 800x600 frame, rectWidth is 367200 and rectHeight is
						// 633600, so SetSkew gets 367200/800 = 459, i.e. 612 × 600/800. The
						// content box is changed only when it exceeds that value, and equal ratios
						// change nothing.
						var rectWidth = outputBox.GetWidth() * height;
						var rectHeight = outputBox.GetHeight() * width;
						if (rectHeight > rectWidth) {
							var scale = rectWidth / width;
							outputBox.SetSkew(scale);
							if (contentBox.GetHeight() > scale) {
								contentBox.SetSkew(scale);
							}
						} else if (rectHeight < rectWidth) {
							var scale = rectHeight / height;
							outputBox.SetScale(scale);
							if (contentBox.GetWidth() > scale) {
								contentBox.SetScale(scale);
							}
						}
					}
				}
			}
		});
		// For tagged, successful events, writes the resulting object's id into pages[0]. With
		// pages null, as in the Read paths, nothing is recorded.
		swfRenderer2.ObjectProcessed += new IndirectObjectOperationHandler(delegate(object sender, ProcessedObjectEventArgs e) {
			if(e.Succeeded && e.UserData is OperationSource && (OperationSource)e.UserData == OperationSource.MultiFrameImage) {
				if(e.ProcessedObject != null && pages != null && pages.Length > 0) {
					pages[0] = e.ProcessedObject.ObjectId;
				}
			}
		});
		createdNewDocumentFactory = true;
		return swfRenderer2;
	}

	/// <summary>
	/// Returns the supplied Operation when it is a DocumentImporter, with the created flag false so
	/// callers don't dispose it. Otherwise it builds one that keeps link annotations when LiveLinks
	/// is on. For a starting page of 1 or more, the handler turns page index 1 into that page and
	/// clears other indexes; with starting page 3, page event 1 becomes 3. Page events are tagged
	/// so ObjectProcessed can reset page stream objects whose encoded length exceeds 64.
	/// </summary>
	private DocumentImporter CreateImporter(int iStartingPage, out bool bCreatedNewDocumentFactory)
	{
		int iIndex = iStartingPage;
		if(operation != null) {
			var asposeRenderer = operation as DocumentImporter;
			if(asposeRenderer == null) {
				throw IGException.Create(ManifestStrings.ResolveString(-42388395));
			}
			bCreatedNewDocumentFactory = false;
			return asposeRenderer;
		}
		var swfRenderer = new DocumentImporter {
			Annotations = liveLinks ? DocumentImporter.AnnotationKind.Links : DocumentImporter.AnnotationKind.None
		};
		swfRenderer.ObjectProcessing += new EventHandler((object sender, CancelArgs e) =>
		{
			if ((iIndex >= 1) &&
			    (e.Info.EventType == OperationSource.Page)) {
				Nullable<int> pageIndex = e.Info.PageIndex;
				if (pageIndex.GetValueOrDefault() == 1)
				{
					e.Info.PageIndex = iIndex;
				}
				else
				{
					ProcessingInfo info = e.Info;
					pageIndex = default(Nullable<int>);
					info.PageIndex = pageIndex;
				}
			}
			e.Tag = e.Info.EventType;
			return;
		});
		swfRenderer.ObjectProcessed += new IndirectObjectOperationHandler((object sender, ProcessedObjectEventArgs e) =>
		{
			if (e.UserData is OperationSource && (OperationSource)e.UserData == OperationSource.Page)
			{
				var streamObject = (object)e.ProcessedObject as StreamObject;
				if ((streamObject != null) && (streamObject.EncodedLength > 64))
					streamObject.Reset();
			}
			return;
		});
		bCreatedNewDocumentFactory = true;
		return swfRenderer;
	}

	/// <summary>
	/// Path overload with the default index -1, which means no page remapping.
	/// </summary>
	private void ImportXps(Document2 imageFactory, string filePath, bool bUpdateComponentForOpen)
	{
		ImportXps(imageFactory, filePath, bUpdateComponentForOpen,
			-1);
	}
	/// <summary>
	/// Stream and byte input are written to a temp file with a fixed extension, because the
	/// importer works from a path. The temp file lasts only for the import.
	/// </summary>
	private void ImportXps(Document2 imageFactory, Stream stream, bool bUpdateComponentForOpen)
	{
		using(var ms = TempFile.FromStream(ManifestStrings.ResolveString(-42071917), stream)) {
			ImportXps(imageFactory, ms.GetPath(), bUpdateComponentForOpen);
		}
	}
	private void ImportXps(Document2 imageFactory, byte[] bytes, bool bUpdateComponentForOpen)
	{
		using(var ms = TempFile.FromBytes(ManifestStrings.ResolveString(-42071917), bytes)) {
			ImportXps(imageFactory, ms.GetPath(), bUpdateComponentForOpen);
		}
	}

	/// <summary>
	/// Imports an XPS file into imageFactory, resetting it first when bUpdateComponentForOpen is
	/// true. A DocumentImporter created here is disposed afterwards, while a supplied one is kept.
	/// </summary>
	private void ImportXps(Document2 imageFactory, string filePath, bool bUpdateComponentForOpen, int iIndex)
	{
		if(filePath == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42399087), ManifestStrings.ResolveString(-42387502));
		}
		var xpsReadFile = CreateImporter(iIndex, out bool bCreatedNewDocumentFactory);
		try {
			if(bUpdateComponentForOpen) {
				imageFactory.Reset();
			}
			xpsReadFile.ImportToFile(imageFactory, filePath);
		} finally {
			if(bCreatedNewDocumentFactory) {
				xpsReadFile.Dispose();
			}
		}
		// With the default index -1 the document is moved to page 1. A positive index leaves the
		// page where the import ended.
		if(iIndex < 1) {
			imageFactory.PageNumber = 1;
		}

		ApplyPageRectangle(imageFactory);
	}
	private void ImportXpsAny(Document2 imageFactory, string filePath, bool bUpdateComponentForOpen)
	{
		ImportXpsAny(imageFactory, filePath, bUpdateComponentForOpen, -1);
	}
	private void ImportXpsAny(Document2 imageFactory, string filePath, bool bUpdateComponentForOpen, int iIndex)
	{
		if(filePath == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42398996), ManifestStrings.ResolveString(-42387502));
		}
		var xpsReadFile = CreateImporter(iIndex, out bool bCreatedNewDocumentFactory);
		// The importer's own password is saved and restored in finally, so a supplied Operation
		// does not keep this instance's password. This instance's password is filled in only when
		// the importer has none.
		string sHtmlTempFileName = xpsReadFile.Password;
		try {
			if(bUpdateComponentForOpen) {
				imageFactory.Reset();
			}
			if(string.IsNullOrEmpty(xpsReadFile.Password)) {
				xpsReadFile.Password = password;
			}
			xpsReadFile.ImportDocument(imageFactory, filePath, timeoutMs);
		} finally {
			xpsReadFile.Password = sHtmlTempFileName;
			if(bCreatedNewDocumentFactory) {
				xpsReadFile.Dispose();
			}
		}
		if(iIndex < 1) {
			imageFactory.PageNumber = 1;
		}

		ApplyPageRectangle(imageFactory);
	}
	/// <summary>
	/// Hands the file and these options to the document's LoadFromFile.
	/// </summary>
	private void ImportOpenOffice(Document2 imageSp, string filePath)
	{
		if(filePath == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42398981), ManifestStrings.ResolveString(-42387502));
		}
		imageSp.LoadFromFile(filePath, false, this);
	}

	/// <summary>
	/// Wraps the document and these options in the two nested adapters so ImageLoader can drive the
	/// import through its interfaces.
	/// </summary>
	private void ImportMsOffice(Document2 imageFactory, string filePath)
	{
		ImageLoader.OpenDocument(new DocumentAdapter(imageFactory), filePath, new OptionsProvider(this));
	}

	/// <summary>
	/// Width and height come from defaultDocumentSize, or from a freshly parsed default when that
	/// field is null.
	/// </summary>
	private PageBuilder CreatePageBuilder()
	{
		double dWidth, dHeight;
		if(defaultDocumentSize == null) {
			var size = new XRect2(ManifestStrings.ResolveString(-42214931));
			dWidth = size.Width;
			dHeight = size.Height;
		} else {
			DoublePoint size = defaultDocumentSize.ToBuilder().GetRectangle();
			dWidth = size.X;
			dHeight = size.Y;
		}
		return new PageBuilder(dWidth, dHeight);
	}

	/// <summary>
	/// Each RTF overload loads the content into a PageBuilder sized by CreatePageBuilder and runs
	/// it through StaThreadRunner.RunWithTimeout with TimeoutMs. The resulting bytes are imported
	/// through the byte overload of ImportXps, which resets the document first.
	/// </summary>
	private Document2 ImportRtf(Document2 imageFactory, string inputPath)
	{
		var defaultSize = CreatePageBuilder();
		ImportXps(imageFactory, StaThreadRunner.RunWithTimeout(defaultSize.SetContent(inputPath), timeoutMs).Bytes, true);
		return imageFactory;
	}
	private Document2 ImportRtf(Document2 imageFactory, Stream inputStream)
	{
		var defaultSize = CreatePageBuilder();
		ImportXps(imageFactory, StaThreadRunner.RunWithTimeout(defaultSize.SetContent(inputStream), timeoutMs).Bytes, true);
		return imageFactory;
	}
	private Document2 ImportRtf(Document2 imageFactory, byte[] inputBuffer)
	{
		var defaultSize = CreatePageBuilder();
		ImportXps(imageFactory, StaThreadRunner.RunWithTimeout(defaultSize.SetContent(inputBuffer), timeoutMs).Bytes, true);
		return imageFactory;
	}

	/// <summary>
	/// Resets the document, then attaches it to the file through RuntimeLoader.
	/// </summary>
	private void ImportWordGlue(Document2 imageFactory, string filePath)
	{
		if(filePath == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42398986), ManifestStrings.ResolveString(-42387502));
		}

		imageFactory.Reset();
		RuntimeLoader.AttachPlugin(imageFactory, filePath);
	}

	/// <summary>
	/// The SVG is added with the default size, the size-detection flag, the default font and the
	/// default resolution.
	/// </summary>
	private void ImportSvg(Document2 imageFactory, string filePath)
	{
		if(filePath == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42399027), ManifestStrings.ResolveString(-42387502));
		}
		imageFactory.AddImageFile(filePath, false, defaultDocumentSize, determineDocumentSize,
			defaultFont, new double?(defaultResolution));
	}

	internal static double ToPixelSize(double real)
	{
		return BitmapConverter.SafeAbsolute(real);
	}

	/// <summary>
	/// Has two roles. With imageFactory null, as when called from DetectFormatOrNull, it only tries
	/// to load the source into the context's canvas. In that role errors are swallowed, a failed
	/// load clears the canvas and rewinds a seekable stream, and the return value reports whether a
	/// canvas exists. With a document, the canvas, loaded now or reused from detection, supplies
	/// one page per frame, and load errors propagate.
	/// </summary>
	private bool ImportRaster(Document2 imageFactory, string fileName,
		byte[] bytes, Stream stream, ImportModuleKind? moduleIdForErrorChecking, RenderContext2 defaultPaperSize)
	{
		if(defaultPaperSize.GetCanvas() == null) {
			bool foundImageFormat = false;
			long lOffset = -1;

			try {
				defaultPaperSize.SetCanvas(new ManagedImage());
				// Module is set to the given kind before loading, so the loader sees it through
				// these options. This also changes Module for later calls on this instance.
				if(moduleIdForErrorChecking.HasValue) {
					module = moduleIdForErrorChecking.Value;
				}

				//Load the images.
				if(fileName != null) {
					defaultPaperSize.GetCanvas().InitializeFromFile(fileName, this);
				} else if(bytes != null) {
					defaultPaperSize.GetCanvas().InitializeFromBytes(bytes, this);
				} else if(stream != null) {
					if(stream.CanSeek) {
						lOffset = stream.Position;
					}
					defaultPaperSize.GetCanvas().InitializeFromStream(stream, this, true);
				}

				// A load that yields no frames counts as not found.
				if(defaultPaperSize.GetCanvas().FrameCount > 0) {
					foundImageFormat = true;
				}
			} catch {
				// During detection, with no document, load errors are swallowed so the remaining
				// tests can run. With a document they propagate.
				if(imageFactory != null) {
					throw;
				}
			} finally {
				// A failed or empty load is disposed and removed, so the context does not keep a
				// canvas without frames.
				if(!foundImageFormat && (defaultPaperSize.GetCanvas() != null)) {
					defaultPaperSize.GetCanvas().Dispose();
					defaultPaperSize.SetCanvas(null);
				}
			}
			// Detection only: the stream is put back at its starting offset so the next test or
			// the importer reads from the same place.
			if(!foundImageFormat && (imageFactory == null) && (lOffset >= 0)) {
				stream.Position = lOffset;
			}
		}

		//If we have a document, add a page for each image.
		if((imageFactory != null) && (defaultPaperSize.GetCanvas() != null) && (!GetIgnoreErrors())) {
			// Pages are added only when a document is given, a canvas exists and IgnoreErrors is
			// off. The document is reset first.
			imageFactory.Reset();
			for(int index = 1, endIndex = defaultPaperSize.GetCanvas().FrameCount; index <= endIndex; index++) {
				defaultPaperSize.GetCanvas().CurrentFrame = index;
				// Page size in points is pixels times 72 divided by the resolution through
				// SafeAbsolute. A 1920x1080 frame at 96 per inch gives 1440x810.
				double dWidth = (defaultPaperSize.GetCanvas().FrameWidth * 72) / BitmapConverter.SafeAbsolute(
					defaultPaperSize.GetCanvas().HorizontalResolution);
				double dHeight = (defaultPaperSize.GetCanvas().FrameHeight * 72) / BitmapConverter.SafeAbsolute(
					defaultPaperSize.GetCanvas().VerticalResolution);
				imageFactory.PageSize.SetEdges(0, 0, dWidth, dHeight);
				imageFactory.DrawRectangle.Text = imageFactory.PageSize.Text;
				imageFactory.CurrentPage = imageFactory.AddPage();
				imageFactory.AddImageObject(defaultPaperSize.GetCanvas(), preserveTransparency);
			}

			// After the loop the document returns to page 1, and the draw rectangle matches the
			// page size of the last frame added.
			imageFactory.PageNumber = 1;
			imageFactory.DrawRectangle.Text = imageFactory.PageSize.Text;
		}
		return defaultPaperSize.GetCanvas() != null;
	}
	/// <summary>
	/// Wraps DetectFormatOrNull and maps "no match" to Default.
	/// </summary>
	internal ImportModuleKind DetectFormat(string fileName, byte[] bytes, Stream stream,
		bool verifyThatInputsAreRaster, bool canReadWholeStream, RenderContext2 defaultPaperSize)
	{
		return DetectFormatOrNull(fileName, bytes, stream, verifyThatInputsAreRaster, canReadWholeStream,
			defaultPaperSize).GetValueOrDefault(ImportModuleKind.Default);
	}
	/// <summary>
	/// Detection runs in stages and the first decision wins. The first stage tests signatures on
	/// the header bytes, the second matches the extension, the third checks office handlers, the
	/// fourth tries a raster load, and the fifth raises errors for office-type extensions with no
	/// handler. The last stage tests signatures again on up to 100000 bytes. Header and deep
	/// matches also set the context title.
	/// </summary>
	internal ImportModuleKind? DetectFormatOrNull(string fileName, byte[] bytes, Stream stream,
		bool verifyThatInputsAreRaster, bool canReadWholeStream, RenderContext2 defaultPaperSize)
	{
		//Let's try to detect what type of file it is based on the bytes themselves
		//to avoid having to go down Streams that have unknown potential.
		bool bIsRegisteredImage = IsRegisteredImageExtension(fileName);

		// Signature tests run only when more than 4 bytes are available. The IsTiffHeader and
		// IsRiffHeader results are ignored when the file's extension belongs to a registered image
		// format.
		if(bytes != null) {
			if(bytes.Length > 4) {
				if(ImageGlueHelpers.IsTiffOrBmpSignature(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42072034));
					return ImportModuleKind.Pdf;
				} else if(ImageGlueHelpers.IsEpsFile(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42399016));
					return ImportModuleKind.Eps;
				} else if(ImageGlueHelpers.IsPdfFile(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42420583));
					return ImportModuleKind.RichTextFormat;
				} else if(ImageGlueHelpers.IsMpegFile(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42287510));
					return ImportModuleKind.BasicImage;
				} else if(ImageGlueHelpers.IsTextSignatureOne(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42399017));
					return ImportModuleKind.Photoshop;
				} else if(ImageGlueHelpers.IsTiffHeader(bytes) && !bIsRegisteredImage) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42287492));
					return ImportModuleKind.Tiff;
				} else if(ImageGlueHelpers.IsRiffHeader(bytes) && !bIsRegisteredImage) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42398942));
					return ImportModuleKind.WebP;
				} else if(ImageGlueHelpers.IsPhotoshopLike(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42398914));
					return ImportModuleKind.Jpeg2000;
				} else if(ImageGlueHelpers.IsBitmapInfoHeader(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42287563));
					return ImportModuleKind.BasicImage;
				} else if(ImageGlueHelpers.IsLegacyMagic(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42287541));
					return ImportModuleKind.BasicImage;
				} else if(ImageGlueHelpers.IsTextSignatureTwo(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42287519));
					return ImportModuleKind.BasicImage;
				} else if(ImageGlueHelpers.IsSvgDocument(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42071928));
					return ImportModuleKind.Svg;
				}
			}
		}

		//No match so far, so let's try the file name.
		ProductKind calValue = default(ProductKind);
		bool bWeDetectedMSOffice = false;
		bool bWeDetectedOpenOffice = false;
		bool bWeDetectedWordGlue = false;
		// The extension comes from the file name when there is one. Otherwise FileExtension is
		// used with one leading dot removed and lower-cased, so ".SVG" becomes "svg", while a null
		// or empty FileExtension stays as it is and skips the extension stage.
		string strExtension = fileName != null ? Utilities.GetExtension(fileName).ToLowerInvariant()
			: (string.IsNullOrEmpty(fileExtension) ? fileExtension : (fileExtension[0] == '.' ? fileExtension.Substring(1) : fileExtension).ToLowerInvariant());

		if(!string.IsNullOrEmpty(strExtension)) {
			if(strExtension == ManifestStrings.ResolveString(-42263871) || strExtension == ManifestStrings.ResolveString(-42398923) ||
				strExtension == ManifestStrings.ResolveString(-42398974)) {
				return ImportModuleKind.Pdf;
			} else if(strExtension == ManifestStrings.ResolveString(-42218218) || strExtension == ManifestStrings.ResolveString(-42398952)) {
				return ImportModuleKind.Svg;
			} else if(strExtension == ManifestStrings.ResolveString(-42182094) || strExtension == ManifestStrings.ResolveString(-42398953)) {
				return ImportModuleKind.Xps;
			} else if(strExtension == ManifestStrings.ResolveString(-42071054)) {
				return GetSkipFlag() ? ImportModuleKind.EmfVector : ImportModuleKind.SwfVector;
			} else if(strExtension == ManifestStrings.ResolveString(-42398878) || strExtension == ManifestStrings.ResolveString(-42398856) ||
				strExtension == ManifestStrings.ResolveString(-42071096)) {
				return ImportModuleKind.Eps;
			} else if(strExtension == ManifestStrings.ResolveString(-42430750) || strExtension == ManifestStrings.ResolveString(-42430728)) {
				return ImportModuleKind.Tiff;
			} else if(strExtension == ManifestStrings.ResolveString(-42398857)) {
				return ImportModuleKind.QuickTimeGraphics;
			} else if(strExtension == ManifestStrings.ResolveString(-42398910) || strExtension == ManifestStrings.ResolveString(-42398882)) {
				return ImportModuleKind.Jbig2;
			} else if(strExtension == ManifestStrings.ResolveString(-42398892)) {
				return ImportModuleKind.DigitalNative;
			} else if(strExtension == ManifestStrings.ResolveString(-42398814) || strExtension == ManifestStrings.ResolveString(-42398792)) {
				return ImportModuleKind.QuickTimeMovie;
			} else if(strExtension == ManifestStrings.ResolveString(-42398794)) {
				return ImportModuleKind.FlashPix;
			} else if(strExtension == ManifestStrings.ResolveString(-42421645)) {
				return ImportModuleKind.Text;
			} else if(strExtension == ManifestStrings.ResolveString(-42398836)) {
				return ImportModuleKind.Photoshop;
			} else if(strExtension == ManifestStrings.ResolveString(-42300038) || strExtension == ManifestStrings.ResolveString(-42398822)) {
				return ImportModuleKind.RichTextFormat;
			} else {
				// Extensions outside the fixed table are checked against office handlers in turn.
				// MS Office wins when the product is installed with components, then OpenOffice
				// when IsKnownFormatName and CheckWriteAccess hold, then WordGlue when it is
				// loaded. An installed MS Office product without components falls back to XpsAny.
				calValue = OfficeInstallLocator.ParseProduct(strExtension);
				if(calValue != default(ProductKind)) {
					bWeDetectedMSOffice = OfficeInstallLocator.IsInstalled(calValue);
					if(bWeDetectedMSOffice && OfficeInstallLocator.HasInstalledComponents(calValue)) {
						return ImportModuleKind.MSOffice;
					}
				}
				if(ImageFileHelpers.IsKnownFormatName(strExtension)) {
					bWeDetectedOpenOffice = true;
					if(ImageFileHelpers.CheckWriteAccess()) {
						return ImportModuleKind.OpenOffice;
					}
				}
				if(RuntimeLoader.IsPlaceholderName(strExtension)) {
					bWeDetectedWordGlue = true;
					if(RuntimeLoader.IsLoaded()) {
						return ImportModuleKind.WordGlue;
					}
				}
				if(calValue != default(ProductKind) && bWeDetectedMSOffice) {
					return ImportModuleKind.XpsAny;
				}
				if(bIsRegisteredImage) {
					return ImportModuleKind.BasicImage;
				}
			}
		}

		//No match so far. The raster module setting is a good educated guess.
		if(!verifyThatInputsAreRaster || !canReadWholeStream || stream != null) {
			// The raster trial. A file (verify false) loads from fileName, bytes (whole-stream
			// false) load from the bytes, and a stream is loaded from the stream alone. On success
			// the canvas stays on the context for the later import.
			if(ImportRaster(null, verifyThatInputsAreRaster ? null : fileName,
				canReadWholeStream ? null : bytes, stream, ImportModuleKind.BasicImage, defaultPaperSize)) {
				return ImportModuleKind.BasicImage;
			}
		}

		// An office-type extension that was recognised without an available handler gets a
		// specific error here, and the deeper scan below does not run. The first test covers the
		// case where all three handler types were recognised.
		if(calValue != default(ProductKind) && bWeDetectedOpenOffice
			&& bWeDetectedWordGlue) {
			throw IGException.Create(ManifestStrings.ResolveString(-42398832));
		} else if(calValue != default(ProductKind)) {
			throw IGException.Create(ManifestStrings.ResolveString(-42399698));
		} else if(bWeDetectedOpenOffice) {
			throw IGException.Create(ManifestStrings.ResolveString(-42399737));
		} else if(bWeDetectedWordGlue) {
			throw IGException.Create(ManifestStrings.ResolveString(-42399618));
		}


		// Reads up to 100000 bytes when fewer are held. For a seekable stream the bytes already
		// held are kept, the stream is advanced past them and the rest is appended, and then the
		// position is restored; 256 bytes held of 5000 remaining gives a 5000-byte array. Read
		// failures are ignored, and the bytes already held stay.
		if(canReadWholeStream) {
			if(bytes == null || bytes.Length < 100000) {
				try {
					if(fileName != null) {
						bytes = FileIO.ReadFileHead(fileName, 100000);
					} else if(stream != null && stream.CanSeek) {
						long offset = stream.Position;
						long numAvailableBytes = stream.Length - offset;
						int desiredArrayLength = numAvailableBytes >= 100000 ? 100000 :
							numAvailableBytes <= 0 ? 0 : (int)numAvailableBytes;
						int bytesRead = bytes == null ? 0 : bytes.Length;
						if(bytesRead < desiredArrayLength) {
							try {
								if(bytesRead > 0) {
									stream.Seek(bytesRead, SeekOrigin.Current);
								}
								var response = new byte[desiredArrayLength];
								if(bytesRead > 0) {
									Array.Copy(bytes, 0, response, 0, bytesRead);
								}
								stream.Read(response, bytesRead, desiredArrayLength - bytesRead);
								bytes = response;
							} finally {
								stream.Position = offset;
							}
						}
					}
				} catch {
				}
			}
		}

		//If we could not identify it yet, we should look deeper into the stream.
		if(bytes != null) {
			// A second signature pass over the longer buffer adds two tests (IsEmbeddedFormat and
			// IsJpegStream) and reorders the rest. If nothing matches, the result is null.
			if(bytes.Length > 4) {
				if(ImageGlueHelpers.IsTiffOrBmpSignature(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42072034));
					return ImportModuleKind.Pdf;
				} else if(ImageGlueHelpers.IsEpsFile(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42399016));
					return ImportModuleKind.Eps;
				} else if(ImageGlueHelpers.IsTextSignatureOne(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42399017));
					return ImportModuleKind.Photoshop;
				} else if(ImageGlueHelpers.IsTiffHeader(bytes) && !bIsRegisteredImage) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42287492));
					return ImportModuleKind.Tiff;
				} else if(ImageGlueHelpers.IsPhotoshopLike(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42398914));
					return ImportModuleKind.Jpeg2000;
				} else if(ImageGlueHelpers.IsPdfFile(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42420583));
					return ImportModuleKind.RichTextFormat;
				} else if(ImageGlueHelpers.IsMpegFile(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42287510));
					return ImportModuleKind.BasicImage;
				} else if(ImageGlueHelpers.IsEmbeddedFormat(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42072034));
					return ImportModuleKind.Pdf;
				} else if(ImageGlueHelpers.IsJpegStream(bytes)) {
					defaultPaperSize.SetTitle(ManifestStrings.ResolveString(-42399016));
					return ImportModuleKind.Eps;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// True when some license entry lists the file's extension as returned by Path.GetExtension,
	/// dot included, after skipping entries whose upper-cased name starts with one of seven
	/// prefixes or contains a given substring. A null file name gives false, so byte and stream
	/// input never counts as registered.
	/// </summary>
	private static bool IsRegisteredImageExtension(string fileName)
	{
		if(fileName == null) {
			return false;
		}
		string extension = Path.GetExtension(fileName);
		foreach(LicenseSettings.LicenseEntry formatter in LicenseSettings.GetLicenseEntries()) {
			string upperCaseDescription = formatter.Name.ToUpperInvariant();
			if(!upperCaseDescription.StartsWith(ManifestStrings.ResolveString(-42399649)) &&
				!upperCaseDescription.StartsWith(ManifestStrings.ResolveString(-42296877)) &&
				!upperCaseDescription.StartsWith(ManifestStrings.ResolveString(-42399659)) &&
				!upperCaseDescription.StartsWith(ManifestStrings.ResolveString(-42399581)) &&
				!upperCaseDescription.StartsWith(ManifestStrings.ResolveString(-42399559)) &&
				!upperCaseDescription.StartsWith(ManifestStrings.ResolveString(-42399564)) &&
				!upperCaseDescription.StartsWith(ManifestStrings.ResolveString(-42399614)) &&
				!upperCaseDescription.Contains(ManifestStrings.ResolveString(-42430510)) &&
				formatter.Values.Contains(extension)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Compares 22 settings field by field. The dictionaries, extraOptions and operation are
	/// compared through object.Equals. GetHashCode combines the same 22 fields in the same order,
	/// so equal instances get equal hashes.
	/// </summary>
	[Category("Settings")]
	[Description("Test whether the two XReadOptions are the same.")]
	public bool Equals(ReadOptions value)
	{
		return ReferenceEquals(this, value) ||
			(value != null &&
			liveFormFields == value.liveFormFields &&
			liveLinks == value.liveLinks &&
			bookmarkMode == value.bookmarkMode &&
			contentItems == value.contentItems &&
			defaultFont == value.defaultFont &&
			Equals(defaultDocumentSize, value.defaultDocumentSize) &&
			frame == value.frame &&
			enableMacros == value.enableMacros &&
			Equals(extraOptions, value.extraOptions) &&
			errorHandling == value.errorHandling &&
			repairCorrupt == value.repairCorrupt &&
			fileExtension == value.fileExtension &&
			importLog == value.importLog &&
			distinctFormFieldValues == value.DistinctFormFieldValues &&
			Equals(openOfficeParams, value.openOfficeParams) &&
			Equals(msOfficeParams, value.msOfficeParams) &&
			Equals(operation, value.operation) &&
			password == value.password &&
			preserveTransparency == value.preserveTransparency &&
			module == value.module &&
			skipRevisions == value.skipRevisions &&
			timeoutMs == value.timeoutMs);
	}
	/// <summary>
	/// Anything that is not a ReadOptions becomes null through the as-cast and compares unequal.
	/// </summary>
	[Category("Settings")]
	[Description("Test whether the two read options are the same.")]
	public override bool Equals(object value)
	{
		return Equals(value as ReadOptions);
	}
	[Category("Settings")]
	[Description("A hash code for the XReadOption.")]
	public override int GetHashCode()
	{
		// Starts at 17 and folds each field's hash in with HashCombineInPlace. Null references
		// contribute 0.
		int hash=17;
		Utilities.HashCombineInPlace(ref hash, liveFormFields.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, liveLinks.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, bookmarkMode.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, contentItems.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, (defaultFont == null) ? 0 : defaultFont.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, (defaultDocumentSize == null) ? 0 : defaultDocumentSize.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, frame.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, enableMacros.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, (extraOptions == null) ? 0 : extraOptions.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, errorHandling.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, repairCorrupt.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, (fileExtension == null) ? 0 : fileExtension.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, (importLog == null) ? 0 : importLog.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, distinctFormFieldValues.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, (openOfficeParams == null) ? 0 : openOfficeParams.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, (msOfficeParams == null) ? 0 : msOfficeParams.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, (operation == null) ? 0 : operation.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, (password == null) ? 0 : password.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, preserveTransparency.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, module.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, skipRevisions.GetHashCode());
		Utilities.HashCombineInPlace(ref hash, timeoutMs.GetHashCode());
		return hash;
	}

	/// <summary>
	/// The three dictionaries are rebuilt entry by entry, so adding to the copy's collections
	/// leaves this instance's collections untouched. The size is cloned through XRect2.Clone.
	/// Fields such as Operation are not assigned and keep the constructor's values, so disposing
	/// the copy leaves this instance's Operation alone.
	/// </summary>
	[Category("Settings")]
	public ReadOptions Clone()
	{
		var result = new ReadOptions();
		result.liveFormFields = liveFormFields;
		result.liveLinks = liveLinks;
		result.bookmarkMode = bookmarkMode;
		result.contentItems = contentItems;
		result.defaultFont = defaultFont;
		result.defaultDocumentSize = defaultDocumentSize == null ? null : defaultDocumentSize.Clone();
		result.frame = frame;
		result.enableMacros = enableMacros;
		result.extraOptions = null;
		if(extraOptions != null) {
			result.extraOptions = new ListDictionary();
			foreach(DictionaryEntry de in extraOptions) {
				result.extraOptions.Add(de.Key, de.Value);
			}
		}
		result.errorHandling = errorHandling;
		result.repairCorrupt = repairCorrupt;
		result.fileExtension = fileExtension;
		result.importLog = importLog;
		result.distinctFormFieldValues = distinctFormFieldValues;
		result.openOfficeParams = null;
		if(openOfficeParams != null) {
			result.openOfficeParams = new ListDictionary();
			foreach(DictionaryEntry de in openOfficeParams) {
				result.openOfficeParams.Add(de.Key, de.Value);
			}
		}
		result.msOfficeParams = null;
		if(msOfficeParams != null) {
			result.msOfficeParams = new Dictionary<string, string>();
			foreach(var kv in msOfficeParams) {
				result.msOfficeParams.Add(kv.Key, kv.Value);
			}
		}
		result.password = password;
		result.preserveTransparency = preserveTransparency;
		result.module = module;
		result.skipRevisions = skipRevisions;
		result.timeoutMs = timeoutMs;
		return result;
	}
	internal sealed partial class DocumentAdapter : IFieldValueStore {
		private Document2 document;
		public DocumentAdapter(Document2 target){document=target;}

		public int ReadInt(){return document.CurrentPage;}
		public void WriteInt(int value){document.CurrentPage=value;}
		public int ReadCount(){return document.RootCatalogId;}
		public int ReadFlags(){return document.PageNumber;}
        public void WriteFlags(int value){document.PageNumber=value;}
		public int ReadOffset(){return document.PageCount;}
        public NativeRect.NativeRectView ReadKind(){return new NativeRect.NativeRectView(document.PageSize.NativeRect);}

		public void WriteOffset(int page) {
			document.DeletePage(page);
		}

		/// <summary>
		/// Casts the scope from settings to ReadOptions. This works with OptionsProvider because
		/// its CreateScope returns the options object itself.
		/// </summary>
		public string ReadText(string path, string filePassword, bool readOnly, IEngineSettings settings) {
			return document.SetSecurity(path, filePassword, readOnly, (ReadOptions)settings.CreateScope());
		}

		public void LoadFile(string path, IEngineSettings settings) {
			document.LoadImageFile(path, false);
		}

		public string ReadName(int id, string key) {
			return document.GetInfo(id, key);
		}

		public int ReadIndex(int id, string key) {
			return document.GetInfoInt(id, key);
		}

		public double ReadNumber(int id, string key) {
			return document.ReadNumber(id, key);
		}

		public void SetValue(int id, string key, string value) {
			document.SetInfo(id, key, value);
		}

		public void SetValue(int id, string key, int value) {
			document.SetInfo(id, key, value);
		}

		public void SetValue(int id, string key, double value) {
			document.SetInfo(id, key, value);
		}

		public void SetValue(int id, string key, DateTime value) {
			document.SetInfo(id, key, value);
		}

		public int FindKey(string name) {
			return document.AddFont(name);
		}

		public int OpenStream(string name, TextEncoding encoding,
			bool vertical, bool embed) {
			return document.AddFont(name, encoding, vertical, embed);
		}

		public int GetKeyIndex(string name) {
			return document.AddObject(name);
		}

		/// <summary>
		/// Creates a bookmark, appends it under the document's top bookmark and returns its object
		/// id.
		/// </summary>
		public int AddBookmark() {
			var bookmark = Bookmark.Create();
			document.TopBookmark.Append(bookmark);
			return bookmark.ObjectId;
		}
	}

	/// <summary>
	/// Read-only view of a ReadOptions for ImageLoader. Each getter forwards to one property; for
	/// example GetRetryCount returns TimeoutMs and GetTimeoutTicks returns Frame. CreateScope
	/// returns the options object itself, which DocumentAdapter.ReadText relies on.
	/// </summary>
	private sealed class OptionsProvider : IEngineSettings {
		private ReadOptions options;
		public OptionsProvider(ReadOptions source){options=source;}
		public IDisposable CreateScope(){return options;}
		public BookmarkMode GetLoader(){return options.BookmarkMode;}
		public ContentItemSet GetHandler(){return options.ContentItems;}
		public string GetConnectionString(){return options.Password;}
        public int GetRetryCount(){return options.TimeoutMs;}
        public bool IsEnabled(){return options.EnableMacros;}
        public bool IsTracing(){return options.DistinctFormFieldValues;}
        public long GetTimeoutTicks(){return options.Frame;}
        public bool HasFeature(){return options.LiveFormFields;}
        public Dictionary<string, string> GetProperties(){return options.MsOfficeParams;}
        public bool IsInitialized(){return options.RichConversion;}
	}
}
