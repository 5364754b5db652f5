/*
 * Holds the settings for loading a document and performs the load, choosing a ReadModule from the
 * Module property or, when that is Default, through TryDetectFormat, which checks header bytes,
 * then the file extension, then a trial image load. There are two paths. The Convert overloads go
 * through _Convert into _ConvertFile, _ConvertBytes or _ConvertStream and fill a given Document3
 * at once. OpenFile, OpenBytes and OpenStream instead store the chosen module in _Module and
 * return a ConversionResult, which RenderPages later imports using that same _Module, so
 * RenderPages must run on the options object that produced the result. Byte and stream sources
 * whose handler reads only from disk are first written to TempFile copies. Equality, hashing and
 * cloning cover a fixed subset of the fields, and two nested adapters expose the document and
 * these options to PageLoader.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// <para>A <see cref="ReadOptions"/> object contains configuration parameters that are used when loading a document.</para>
/// </summary>
[Category("Settings")]
internal sealed class ReadOptions : IDisposable, IEquatable<ReadOptions>
{
	/// <summary>
	/// Default means the format is detected on each load; the Open methods and _LoadWithModule
	/// overwrite this field with the module they actually use.
	/// </summary>
	private ReadModule _Module;
	private BookmarkMode _BookmarkMode;
	private ContentSelection _ContentSelection;
	/// <summary>
	/// Passed to PDF reads, to XPS import when the operation has no password of its own, and to the
	/// conversion to XPS.
	/// </summary>
	private string _Password;
	/// <summary>
	/// Extension hint for byte and stream sources. TryDetectFormat strips one leading dot before
	/// matching it, and several handlers refuse to run without it because they need a named temp
	/// file.
	/// </summary>
	private string _ExtOrPath;
	private bool _PreserveTransparency;
	/// <summary>
	/// Milliseconds. _CreateSwfImport converts it to ticks, and _ReadAnyXps and _ReadOpenOffice
	/// throw when it is zero or less.
	/// </summary>
	private int _Timeout;
	private bool _EnableMacros;
	private bool _DistinctFormValues;
	/// <summary>
	/// Optional caller-supplied import operation. When it is set, the SWF and XPS paths reuse it
	/// instead of creating one, and they throw if its type does not match the module. Dispose
	/// disposes it, so assigning it hands it to this object.
	/// </summary>
	private EffectBase _Operation;
	/// <summary>
	/// Frame used by SWF import; _CreateSwfImport raises values below 1 to 1.
	/// </summary>
	private long _FrameNumber;
	private ListDictionary _OpenOfficeParams;
	private Dictionary<string, string> _OfficeParams;
	private bool _LiveForms;
	private bool _LiveLinks;
	/// <summary>
	/// Read only by Equals, GetHashCode and Clone.
	/// </summary>
	private ListDictionary _DocOptions;
	private bool _AutoDetectSize;
	private string _DefaultFont;
	private TextStyle _LayoutSettings;
	private ConvertFlags _Flags;
	/// <summary>
	/// Set by RenderPages from the target document's info and cleared at the start of every open or
	/// convert.
	/// </summary>
	private string _ImportLog;
	private bool _Repair;
	private int _SkipRevisions;
	private bool _OpenDefaultPortfolio;
	private double _Resolution;
	private ErrorPolicy _ErrorHandling;
	/// <summary>
	/// TryDetectFormat reads this to choose FlashNative over SwfVector for the same extension.
	/// </summary>
	private bool _Rotated;
	/// <summary>
	/// Read and written only through GetCounter and SetCounter.
	/// </summary>
	private int _Counter;
	/// <summary>
	/// When set, _LoadWithModule loads the image but adds no pages, and _Convert passes the flag to
	/// ConversionContext.Complete.
	/// </summary>
	private bool _Suppressed;
	/// <summary>
	/// Default page size. It supplies the units for SWF resizing, the page size for SVG reading and
	/// the RTF page size. Clone copies it through Rectangle2.Clone.
	/// </summary>
	private Rectangle2 _PageSettings = new Rectangle2(StringTable.Get(1990281411));
	/// <summary>
	/// The only field initialised at its declaration; PageLoader reads it through
	/// OptionsAdapter.HasCredentials.
	/// </summary>
	private bool _RichConversion = true;

	#region "Settings"

	/// <summary>
	/// Sets the defaults: format detection, a 60000 ms (60 s) timeout, resolution 96, and size
	/// detection, distinct form values and portfolio default-document opening all switched on.
	/// Fields not set here keep their type defaults, for example false for PreserveTransparency and
	/// 0 for SkipRevisions.
	/// </summary>
	[Category("Settings"), Description("XReadOptions constructor.")]
	public ReadOptions()
	{
		_Module = ReadModule.Default;
		_Timeout = 60000;
		_DistinctFormValues = true;
		// Filled from CacheSettings.CreateDefaultSettings; Clone copies its entries into a new
		// ListDictionary.
		_OpenOfficeParams = CacheSettings.CreateDefaultSettings();
		_OfficeParams = new Dictionary<string, string>();
		_AutoDetectSize = true;
		_DefaultFont = StringTable.Get(1990504832);
		_OpenDefaultPortfolio = true;
		_Resolution = 96;
		_ErrorHandling = default(ErrorPolicy);
	}

	/// <summary>
	/// Only TryDetectFormat reads this flag.
	/// </summary>
	internal bool IsRotated() { return _Rotated; }
	internal void SetRotated(bool v) { _Rotated = v; }

	/// <summary>
	/// Dispose of the XReadOptions.
	/// </summary>
	[Category("Settings"), Description("Dispose of the XReadOptions.")]
	public void Dispose()
	{
		// The operation is cleared after disposal, so a second Dispose call does nothing more.
		if (_Operation != null) {
			_Operation.Dispose();
			_Operation = null;
		}
	}

	#endregion

	#region Properties

	/// <summary>
	/// The module to use.
	/// </summary>
	[Category("Settings"), Description("The module to use.")]
	public ReadModule Module {
		get { return _Module; }
		set { _Module = value; }
	}

	/// <summary>
	/// Bookmark creation strategy.
	/// </summary>
	[Category("Settings"), Description("Bookmark creation strategy.")]
	public BookmarkMode BookmarkMode {
		get { return _BookmarkMode; }
		set { _BookmarkMode = value; }
	}

	/// <summary>
	/// Content items to process.
	/// </summary>
	[Category("Settings"), Description("Content items to process.")]
	public ContentSelection ContentSelection {
		get { return _ContentSelection; }
		set { _ContentSelection = value; }
	}

	/// <summary>
	/// The error-handling option.
	/// </summary>
	[Category("Settings"), Description("The error-handling option.")]
	public ErrorPolicy ErrorPolicy {
		get { return _ErrorHandling; }
		set { _ErrorHandling = value; }
	}

	/// <summary>
	/// The password needed to read the source.
	/// </summary>
	[Category("Settings"), Description("The password needed to read the source.")]
	public string Password {
		get { return _Password; }
		set { _Password = value; }
	}

	/// <summary>
	/// The file extension when the source is specified not with a path or a file name.
	/// </summary>
	[Category("Settings"), Description("The file extension when the source is specified not with a path or a file name.")]
	public string FileExtension {
		// Backed by _ExtOrPath. It may be given with or without a leading dot.
		get { return _ExtOrPath; }
		set { _ExtOrPath = value; }
	}

	/// <summary>
	/// The import warning and information log.
	/// </summary>
	[Category("Settings"), Description("The import warning and information log.")]
	public string ImportLog {
		get { return _ImportLog; }
		// Readers may see null: every load clears it, and RenderPages turns an empty log into
		// null.
		internal set { _ImportLog = value; }
	}

	/// <summary>
	/// Indicates whether the transparency of raster images should be preserved.
	/// </summary>
	[Category("Settings"), Description("Indicates whether the transparency of raster images should be preserved.")]
	public bool PreserveTransparency {
		get { return _PreserveTransparency; }
		set { _PreserveTransparency = value; }
	}

	/// <summary>
	/// The timeout for external components.
	/// </summary>
	[Category("Settings"), Description("The timeout for external components.")]
	public int Timeout {
		get { return _Timeout; }
		set { _Timeout = value; }
	}

	/// <summary>
	/// Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.
	/// </summary>
	[Category("Settings"), Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
	public bool EnableMacros {
		get { return _EnableMacros; }
		set { _EnableMacros = value; }
	}

	/// <summary>
	/// Whether the values of form elements with the same name are distinct.
	/// </summary>
	[Category("Settings"), Description("Whether the values of form elements with the same name are distinct.")]
	public bool DistinctFormValues {
		get { return _DistinctFormValues; }
		set { _DistinctFormValues = value; }
	}

	/// <summary>
	/// The Operation to use.
	/// </summary>
	[Category("Settings"), Description("The Operation to use.")]
	public EffectBase Operation {
		// Assigning an operation makes this object dispose it in Dispose.
		get { return _Operation; }
		set { _Operation = value; }
	}

	/// <summary>
	/// The frame to be read from a multiple frame image such as a movie.
	/// </summary>
	[Category("Settings"), Description("The frame to be read from a multiple frame image such as a movie.")]
	public long Frame {
		get { return _FrameNumber; }
		set { _FrameNumber = value; }
	}

	/// <summary>
	/// Whether form fields should be live.
	/// </summary>
	[Category("Settings"), Description("Whether form fields should be live.")]
	public bool LiveFormFields
	{
		get { return _LiveForms; }
		set { _LiveForms = value; }
	}

	/// <summary>
	/// Whether links should be live.
	/// </summary>
	[Category("Settings"), Description("Whether links should be live.")]
	public bool LiveLinks
	{
		get { return _LiveLinks; }
		set { _LiveLinks = value; }
	}

	/// <summary>
	/// OpenOffice.org PDF conversion control parameters.
	/// </summary>
	[Category("Settings"), Description("OpenOffice.org PDF conversion control parameters.")]
	public ListDictionary OpenOfficeParams
	{
		get { return _OpenOfficeParams; }
		set { _OpenOfficeParams = value; }
	}

	/// <summary>
	/// MS Office PDF conversion control parameters.
	/// </summary>
	[Category("Settings"), Description("MS Office PDF conversion control parameters.")]
	public Dictionary<string, string> OfficeParams
	{
		get { return _OfficeParams; }
		set { _OfficeParams = value; }
	}

	/// <summary>
	/// Whether to do rich conversion of documents.
	/// </summary>
	[Category("Settings"), Description("Whether to do rich conversion of documents.")]
	public bool RichConversion
	{
		get { return _RichConversion; }
		set { _RichConversion = value; }
	}

	/// <summary>
	/// The default document size for documents that do not specify a size.
	/// </summary>
	[Category("Settings"), Description("The default document size for documents that do not specify a size.")]
	public Rectangle2 PageSettings {
		get { return _PageSettings; }
		set { _PageSettings = value; }
	}

	/// <summary>
	/// Whether to try and determine the document size based on the size of the content.
	/// </summary>
	[Category("Settings"), Description("Whether to try and determine the document size based on the size of the content.")]
	public bool AutoDetectSize
	{
		get { return _AutoDetectSize; }
		set { _AutoDetectSize = value; }
	}

	/// <summary>
	/// The font to use for text that does not specify a font.
	/// </summary>
	[Category("Settings"), Description("The font to use for text that does not specify a font.")]
	public string DefaultFont
	{
		get { return _DefaultFont; }
		set { _DefaultFont = value; }
	}

	/// <summary>
	/// When set, _LayoutText copies their Definition into the document's text style; otherwise it
	/// only sets horizontal justification to 1.0.
	/// </summary>
	internal TextStyle GetLayoutSettings() { return _LayoutSettings; }
	internal void SetLayoutSettings(TextStyle v) { _LayoutSettings = v; }

	/// <summary>
	/// SetFlag sets or clears every bit of op. HasFlag is true only when all bits of op are set:
	/// with flags 0b011, HasFlag(0b101) is false because 0b011 &amp; 0b101 gives 0b001.
	/// </summary>
	internal void SetFlag(ConvertFlags op, bool chk) { if (chk) _Flags |= op; else _Flags &= ~op; }
	internal bool HasFlag(ConvertFlags op) { return (_Flags & op) == op; }
	internal ConvertFlags GetFlags() { return _Flags; }
	internal void SetFlags(ConvertFlags val) { _Flags = val; }

	internal int GetCounter() { return _Counter; }
	internal void SetCounter(int num) { _Counter = num; }

	internal bool IsSuppressed() { return _Suppressed; }
	internal void SetSuppressed(bool v) { _Suppressed = v; }

	/// <summary>
	/// Perform extra checks when reading, for importing non-compliant PDF documents.
	/// </summary>
	[Category("Settings"), Description("Perform extra checks when reading, for importing non-compliant PDF documents.")]
	[Obsolete("Use 'Repair' instead.")]
	public bool ExtraChecks
	{
		// Shares _Repair with Repair, so both properties read and write the same value.
		get { return _Repair; }
		set { _Repair = value; }
	}

	/// <summary>
	/// As far as possible, silently repair corrupt PDF documents during the read process.
	/// </summary>
	[Category("Settings"), Description("As far as possible, silently repair corrupt PDF documents during the read process.")]
	public bool Repair
	{
		get { return _Repair; }
		set { _Repair = value; }
	}

	/// <summary>
	/// Skip back a number of revisions when reading an incrementally saved PDF document.
	/// </summary>
	[Category("Settings"), Description("Skip back a number of revisions when reading an incrementally saved PDF document.")]
	public int SkipRevisions {
		get { return _SkipRevisions; }
		set { _SkipRevisions = value; }
	}

	/// <summary>
	/// Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.
	/// </summary>
	[Category("Settings"), Description("Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.")]
	public bool OpenDefaultPortfolioDocument
	{
		get { return _OpenDefaultPortfolio; }
		set { _OpenDefaultPortfolio = value; }
	}

	/// <summary>
	/// The default resolution to use for the import.
	/// </summary>
	[Category("Settings"), Description("The default resolution to use for the import.")]
	public double Resolution
	{
		// Within this class only _ConvertSvg passes it on, to ReadSvg.
		get { return _Resolution; }
		set { _Resolution = value; }
	}
	#endregion

	/// <summary>
	/// <para>Use the MS Office module when loading Document, Presentation and Workbook formats.</para>
	/// </summary>
	[Category("Operation")]
	public bool PrepareOffice()
	{
		// Acts only when Module is already MSOffice. No detection runs here, so a Default module
		// returns false.
		if (_Module == ReadModule.MSOffice) {

			// Initialises office automation and then clears OfficeLocator's cache, in that order.
			OfficeAutomation.Current.Initialize();
			OfficeLocator.ClearCache();
			return true;

		} else
			return false;
	}

	/// <summary>
	/// This and the next two overloads build a ConversionContext(96.0, 96.0) and dispose it once
	/// the load finishes.
	/// </summary>
	internal void Convert(Document3 doc, string path)
	{
		using (ConversionContext context = new ConversionContext(96.0, 96.0))
			Convert(doc, path, context);
	}

	internal void Convert(Document3 doc, byte[] data)
	{
		using (ConversionContext context = new ConversionContext(96.0, 96.0))
			Convert(doc, data, context);
	}

	internal void Convert(Document3 doc, Stream stream)
	{
		using (ConversionContext context = new ConversionContext(96.0, 96.0))
			Convert(doc, stream, context);
	}

	/// <summary>
	/// Each source type goes through _Convert with its matching handler.
	/// </summary>
	internal void Convert(Document3 doc, string path, ConversionContext context)
	{
		_Convert<string>(doc, path, context, _ConvertFile);
	}

	internal void Convert(Document3 doc, byte[] data, ConversionContext context)
	{
		_Convert<byte[]>(doc, data, context, _ConvertBytes);
	}

	internal void Convert(Document3 doc, Stream stream, ConversionContext context)
	{
		_Convert<Stream>(doc, stream, context, _ConvertStream);
	}

	/// <summary>
	/// Resets doc before the handler runs. An IGException is rethrown unchanged and any other
	/// exception is wrapped by IGException.Transcode. context.Complete runs in every case with the
	/// suppressed flag.
	/// </summary>
	private void _Convert<T>(Document3 doc, T source, ConversionContext context, Action<Document3, T, ConversionContext> convert)
	{
		try {
			doc.Reset();

			convert(doc, source, context);
		} catch (IGException) {
			throw;
		} catch (Exception x) {
			throw IGException.Transcode(x, true);
		} finally {
			context.Complete(IsSuppressed());
		}
	}

	private void _ConvertFile(Document3 doc, string path, ConversionContext context)
	{
		// A local copy, so this path does not store the detected module in _Module (image modules
		// still set it through _LoadWithModule); context.SetModule records the result instead.
		ReadModule mod = _Module;

		_ImportLog = null;

		if (path == null)
			throw new ArgumentNullException(StringTable.Get(1990436585), StringTable.Get(1990436604));

		// The path's lowercased extension goes onto the context. Detection may overwrite it with
		// the extension of the format it finds.
		context.SetExtension(Path.GetExtension(path).ToLowerInvariant());

		// Only detection uses the prefix, so 256 bytes are read when the module is Default and a
		// single byte otherwise.
		byte[] head = FileUtilities.ReadFilePrefix(path, mod == default(ReadModule) ? 256 : 1);

		// ignorePath false and headerOnly true: the image probe may open the path, and a prefix of
		// up to 100000 bytes may be read later.
		if (mod == default(ReadModule))
			mod = DetectFormat(path, head, null, false, true, context);

		switch (mod) {
			case ReadModule.SwfVector: {
				bool free;
				// free is false when the caller's Operation is reused; only an operation created
				// here is disposed.
				SwfImportOperation swf = _CreateSwfImport(null, true, out free);

				// The operation's previous target is restored in finally, so a caller's operation
				// ends up pointing at its own document again.
				Document3 saved = swf.TargetDocument;
				try {
					doc.Reset();

					swf.TargetDocument = doc;
					swf.Import(path);
				} finally {
					swf.TargetDocument = saved;
					if (free)
						swf.Dispose();
				}

				_ApplyMediaBox(doc);
				break;
			}
			case ReadModule.MSOffice:
				_ConvertMSOffice(doc, path);
				break;
			case ReadModule.WordGlue:
				_ConvertHtml(doc, path);
				break;
			case ReadModule.RichTextFormat:
				_ConvertRtf(doc, path);
				break;
			case ReadModule.Xps:
				_ImportXps(doc, path, true);
				break;
			case ReadModule.XpsAny:
				_ImportAnyXps(doc, path, true);
				break;
			case ReadModule.OpenOffice:
				_ConvertOpenOffice(doc, path);
				break;
			case ReadModule.Svg:
				_ConvertSvg(doc, path);
				break;
			case ReadModule.Pdf: {
				// ReadPdf returns an error message or null; a non-null message becomes an
				// IGException before any portfolio handling.
				string p = doc.ReadPdf(path, _Password, false, this);
				if (p != null)
					throw IGException.Create(p);

				_OpenDefaultDocument(doc);
				break;
			}
			case ReadModule.Eps:
				doc.ReadEps(path, null, null, this, context);
				break;
			case ReadModule.BasicImage:
			case ReadModule.Tiff:
			case ReadModule.QuickTimeGraphics:
			case ReadModule.Gdi:
			case ReadModule.Jbig2:
			case ReadModule.Photoshop:
			case ReadModule.DigitalNative:
			case ReadModule.ImageMagick:
			case ReadModule.QuickTimeMovie:
			case ReadModule.Wic:
			case ReadModule.FlashPix:
			case ReadModule.Jpeg2000:
			case ReadModule.EmfVector:
			case ReadModule.WebP:
			case ReadModule.FlashNative:
				// _LoadWithModule reuses an image that detection already left in the context
				// instead of loading it again.
				_LoadWithModule(doc, path, null, null, mod, context);
				break;
			default:
				// Modules with no file handler here end in this exception, including Text and a
				// failed detection (Default).
				throw IGException.Create(StringTable.Get(1990436105));
		}

		// Reached only on success; any exception skips recording the module.
		context.SetModule(mod);
	}

	/// <summary>
	/// Runs the same detection as _ConvertFile but stores the module in _Module, so RenderPages
	/// later takes the matching branch. It returns a description of the source instead of filling a
	/// document.
	/// </summary>
	internal ConversionResult OpenFile(string path, ConversionContext context)
	{
		ReadModule mod = _Module;
		_ImportLog = null;
		if (path == null)
			throw new ArgumentNullException(StringTable.Get(1990436143), StringTable.Get(1990436604));
		context.SetExtension(Path.GetExtension(path).ToLowerInvariant());
		byte[] head = FileUtilities.ReadFilePrefix(path, mod == default(ReadModule) ? 256 : 1);
		if (mod == default(ReadModule))
			mod = DetectFormat(path, head, null, false, true, context);
		_Module = mod;

		switch (mod) {
			case ReadModule.SwfVector:
				// A caller-set Operation must match the module, or this throws before the file is
				// opened.
				if (_Operation != null && !(_Operation is SwfImportOperation))
					throw IGException.Create(StringTable.Get(1990436146));
				// The stream is closed on return. The result keeps FilePath, and RenderPages
				// imports again from that path.
				using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read)) {
					ConversionResult sp = _ReadSwf(fs);
					sp.FilePath = path;
					return sp;
				}
			case ReadModule.Xps:
				if (_Operation != null && !(_Operation is XpsImportOperation))
					throw IGException.Create(StringTable.Get(1990436219));
				return _ReadXps(path);
			case ReadModule.XpsAny:
				if (_Operation != null && !(_Operation is XpsImportOperation))
					throw IGException.Create(StringTable.Get(1990436294));
				return _ReadAnyXps(path);
			case ReadModule.MSOffice:
				return _ReadMSOffice(path);
			case ReadModule.WordGlue:
				return _ReadHtml(path);
			case ReadModule.RichTextFormat:
				// RTF is converted at once into a new Document3, which the wrapped result carries.
				return WrapDocument(_ConvertRtf(new Document3(), path));
			case ReadModule.OpenOffice:
				return _ReadOpenOffice(path);
			case ReadModule.Svg:
				return _ReadSvg(path);
			case ReadModule.Pdf:
				return _ReadPdf(path, false);
			// Default is listed so that a detection that found nothing still gets one try through
			// ConversionResult.Load.
			case ReadModule.Default:
			case ReadModule.Eps:
			case ReadModule.BasicImage:
			case ReadModule.Tiff:
			case ReadModule.QuickTimeGraphics:
			case ReadModule.Gdi:
			case ReadModule.Jbig2:
			case ReadModule.Photoshop:
			case ReadModule.DigitalNative:
			case ReadModule.ImageMagick:
			case ReadModule.QuickTimeMovie:
			case ReadModule.Wic:
			case ReadModule.FlashPix:
			case ReadModule.Jpeg2000:
			case ReadModule.EmfVector:
			case ReadModule.WebP:
			case ReadModule.FlashNative:
				return _ReadImage(path, (result, file, options) => result.Load(file, options));
			case ReadModule.Text:
				// Text is read whole into memory and laid out at once.
				return _ReadText(File.ReadAllBytes(path));
		}

		throw IGException.Create(StringTable.Get(1990436105));
	}

	/// <summary>
	/// Takes its extension from _ExtOrPath. Detection runs with ignorePath true and headerOnly
	/// false, so the full array serves both as header and as probe data.
	/// </summary>
	private void _ConvertBytes(Document3 doc, byte[] data, ConversionContext context)
	{
		ReadModule mod = _Module;
		_ImportLog = null;

		if (data == null)
			throw new ArgumentNullException(StringTable.Get(1990435852), StringTable.Get(1990435863));

		context.SetExtension(_ExtOrPath);

		if (mod == default(ReadModule))
			mod = DetectFormat(null, data, null, true, false, context);

		switch (mod) {
			case ReadModule.SwfVector:
				// SWF bytes go through Convert(doc, Stream), which creates its own context and
				// resets doc again; this method then records SwfVector on the outer context.
				using (MemoryStream ms = new MemoryStream(data, false))
					Convert(doc, ms);
				break;
			case ReadModule.MSOffice:
				// The Office, HTML and OpenOffice handlers need a file name, so the extension must
				// be non-empty before the bytes are written to a temp file carrying it.
				FileUtilities.ValidateNotEmpty(_ExtOrPath, StringTable.Get(1990435884));
				using (TempFile sp = TempFile.FromBytes(_ExtOrPath, data))
					_ConvertMSOffice(doc, sp.GetPath());
				break;
			case ReadModule.WordGlue:
				FileUtilities.ValidateNotEmpty(_ExtOrPath, StringTable.Get(1990338533));
				using (TempFile sp = TempFile.FromBytes(_ExtOrPath, data))
					_ConvertHtml(doc, sp.GetPath());
				break;
			case ReadModule.RichTextFormat:
				_ConvertRtf(doc, data);
				break;
			case ReadModule.Xps:
				_ImportXps(doc, data, true);
				break;
			case ReadModule.XpsAny:
				// XpsAny throws only when _ExtOrPath is null.
				if (_ExtOrPath == null)
					throw IGException.Create(StringTable.Get(1990435891));
				using (TempFile sp = TempFile.FromBytes(_ExtOrPath, data))
					_ImportAnyXps(doc, sp.GetPath(), true);
				break;
			case ReadModule.OpenOffice:
				FileUtilities.ValidateNotEmpty(_ExtOrPath, StringTable.Get(1990435958));
				using (TempFile sp = TempFile.FromBytes(_ExtOrPath, data))
					_ConvertOpenOffice(doc, sp.GetPath());
				break;
			case ReadModule.Svg:
				// Without an extension, SVG falls back to a fixed extension string for the temp
				// file.
				using (TempFile sp = TempFile.FromBytes(_ExtOrPath ?? StringTable.Get(1990498726), data))
					_ConvertSvg(doc, sp.GetPath());
				break;
			case ReadModule.Pdf: {
				string p = doc.ReadPdf(data, _Password, this);
				if (p != null)
					throw IGException.Create(p);

				_OpenDefaultDocument(doc);
				break;
			}
			case ReadModule.Eps:
				doc.ReadEps(null, data, null, this, context);
				break;
			case ReadModule.BasicImage:
			case ReadModule.Tiff:
			case ReadModule.QuickTimeGraphics:
			case ReadModule.Gdi:
			case ReadModule.Jbig2:
			case ReadModule.Photoshop:
			case ReadModule.DigitalNative:
			case ReadModule.ImageMagick:
			case ReadModule.QuickTimeMovie:
			case ReadModule.Wic:
			case ReadModule.FlashPix:
			case ReadModule.Jpeg2000:
			case ReadModule.EmfVector:
			case ReadModule.WebP:
			case ReadModule.FlashNative:
				// No path is given, so _LoadWithModule loads from the byte array.
				_LoadWithModule(doc, null, data, null, mod, context);
				break;
			default:
				throw IGException.Create(StringTable.Get(1990436105));
		}

		context.SetModule(mod);
	}

	/// <summary>
	/// Mirrors _ConvertBytes but stores the module and returns a ConversionResult for a later
	/// RenderPages.
	/// </summary>
	internal ConversionResult OpenBytes(byte[] data, ConversionContext context)
	{
		ReadModule mod = _Module;
		_ImportLog = null;

		if (data == null)
			throw new ArgumentNullException(StringTable.Get(1990435975), StringTable.Get(1990435863));

		context.SetExtension(_ExtOrPath);

		if (mod == default(ReadModule))
			mod = DetectFormat(null, data, null, true, false, context);

		_Module = mod;

		switch (mod) {
			case ReadModule.SwfVector: {
				if (_Operation != null && !(_Operation is SwfImportOperation))
					throw IGException.Create(StringTable.Get(1990436146));
				// On success the MemoryStream stays open in result.Stream for RenderPages; it is
				// disposed here only when the header read fails.
				MemoryStream ms = new MemoryStream(data, false);
				ConversionResult sp;
				try {
					sp = _ReadSwf(ms);
				} catch {
					ms.Dispose();
					throw;
				}
				sp.Stream = ms;
				return sp;
			}
			case ReadModule.Xps:
				if (_Operation != null && !(_Operation is XpsImportOperation))
					throw IGException.Create(StringTable.Get(1990436219));
				// XPS bytes are written to a temp file. ReadPathAndClose passes its path to the
				// result, which is flagged IsTempFile.
				using (TempFile fn = TempFile.FromBytes(StringTable.Get(1990498749), data)) {
					ConversionResult sp = _ReadXps(fn.GetPath());
					sp.FilePath = fn.ReadPathAndClose();
					sp.IsTempFile = true;
					return sp;
				}
			case ReadModule.XpsAny:
				if (_Operation != null && !(_Operation is XpsImportOperation))
					throw IGException.Create(StringTable.Get(1990436294));
				if (_ExtOrPath == null)
					throw IGException.Create(StringTable.Get(1990435891));
				using (TempFile sp = TempFile.FromBytes(_ExtOrPath, data)) {
					ConversionResult anyResult = _ReadAnyXps(sp.GetPath());
					// FilePath equals the temp path only when _ReadAnyXps read that file directly.
					// When it converted to a second XPS file, the result already carries that
					// file's path and flag.
					if (anyResult.FilePath == sp.GetPath()) {
						anyResult.FilePath = sp.ReadPathAndClose();
						anyResult.IsTempFile = true;
					}
					return anyResult;
				}
			case ReadModule.MSOffice:
				FileUtilities.ValidateNotEmpty(_ExtOrPath, StringTable.Get(1990435884));
				using (TempFile sp = TempFile.FromBytes(_ExtOrPath, data))
					return _ReadMSOffice(sp.GetPath());
			case ReadModule.WordGlue:
				FileUtilities.ValidateNotEmpty(_ExtOrPath, StringTable.Get(1990338533));
				using (TempFile sp = TempFile.FromBytes(_ExtOrPath, data))
					return _ReadHtml(sp.GetPath());
			case ReadModule.RichTextFormat:
				return WrapDocument(_ConvertRtf(new Document3(), data));
			case ReadModule.OpenOffice:
				FileUtilities.ValidateNotEmpty(_ExtOrPath, StringTable.Get(1990435958));
				using (TempFile sp = TempFile.FromBytes(_ExtOrPath, data))
					return _ReadOpenOffice(sp.GetPath());
			case ReadModule.Svg:
				using (TempFile sp = TempFile.FromBytes(_ExtOrPath ?? StringTable.Get(1990498726), data))
					return _ReadSvg(sp.GetPath());
			case ReadModule.Pdf:
				// PDF bytes always go through a temp file. _ReadPdf, with free true, registers the
				// file with the document or deletes it on failure.
				using (TempFile sp = TempFile.FromBytes(StringTable.Get(1990498608), data))
					return _ReadPdf(sp.ReadPathAndClose(), true);
			case ReadModule.Default:
			case ReadModule.Eps:
			case ReadModule.BasicImage:
			case ReadModule.Tiff:
			case ReadModule.QuickTimeGraphics:
			case ReadModule.Gdi:
			case ReadModule.Jbig2:
			case ReadModule.Photoshop:
			case ReadModule.DigitalNative:
			case ReadModule.ImageMagick:
			case ReadModule.QuickTimeMovie:
			case ReadModule.Wic:
			case ReadModule.FlashPix:
			case ReadModule.Jpeg2000:
			case ReadModule.EmfVector:
			case ReadModule.WebP:
			case ReadModule.FlashNative:
				return _ReadImage(data, (result, bytes, o) => result.Load(bytes, o));
			case ReadModule.Text:
				return _ReadText(data);
		}
		throw IGException.Create(StringTable.Get(1990436105));
	}

	/// <summary>
	/// Stream variant of _ConvertBytes. Detection may replace the caller's stream with a seekable
	/// copy, and PDF may need a NativeStream copy.
	/// </summary>
	private void _ConvertStream(Document3 doc, Stream f, ConversionContext context)
	{
		ReadModule mod = _Module;
		_ImportLog = null;

		if (f == null)
			throw new ArgumentNullException(StringTable.Get(1990435978), StringTable.Get(1990435997));

		context.SetExtension(_ExtOrPath);

		NativeStream z = null;

		byte[] head = null;

		// Detect module
		if (mod == default(ReadModule)) {

			// Detection needs seeking. When CopyToSeekableStream returns a copy, that copy
			// replaces f for all later reads.
			z = FileUtilities.CopyToSeekableStream(f);
			if (z != null)
				f = z;

			long p = f.Position;

			// The head holds the remaining bytes capped at 256 and clamped at 0: 100 bytes left
			// gives a 100-byte head, 5000 gives 256, and a position at the end gives 0. The
			// position is restored so handlers read from the same point.
			long len = f.Length - p;
			head = new byte[len < 256 ? (len <= 0 ? 0 : (int)len) : 256];
			f.Read(head, 0, head.Length);
			f.Position = p;

			// With a stream passed, the image probe gets the stream itself, and a prefix of up to
			// 100000 bytes may be read.
			mod = DetectFormat(null, head, f, true, true, context);
		}

		switch (mod) {
			case ReadModule.SwfVector: {
				bool free;
				SwfImportOperation swf = _CreateSwfImport(null, true, out free);

				Document3 saved = swf.TargetDocument;
				try {
					doc.Reset();

					swf.TargetDocument = doc;
					// The base URI is null without an extension. Otherwise one of two prefixes is
					// chosen by whether the extension starts with a dot, joined to it, resolved to
					// a full path and turned into an absolute URI.
					swf.Import(f, String.IsNullOrEmpty(_ExtOrPath) ? null : new Uri(PathUtil.ResolvePath((_ExtOrPath[0] == '.' ? StringTable.Get(1990318832) : StringTable.Get(1990436020)) + _ExtOrPath)).AbsoluteUri);
				} finally {
					swf.TargetDocument = saved;
					if (free)
						swf.Dispose();
				}

				_ApplyMediaBox(doc);
				break;
			}
			case ReadModule.MSOffice:
				FileUtilities.ValidateNotEmpty(_ExtOrPath, StringTable.Get(1990435884));
				using (TempFile sp = TempFile.FromStream(_ExtOrPath, f))
					_ConvertMSOffice(doc, sp.GetPath());
				break;
			case ReadModule.WordGlue:
				FileUtilities.ValidateNotEmpty(_ExtOrPath, StringTable.Get(1990338533));
				using (TempFile sp = TempFile.FromStream(_ExtOrPath, f))
					_ConvertHtml(doc, sp.GetPath());
				break;
			case ReadModule.RichTextFormat:
				_ConvertRtf(doc, f);
				break;
			case ReadModule.Xps:
				_ImportXps(doc, f, true);
				break;
			case ReadModule.XpsAny:
				if (_ExtOrPath == null)
					throw IGException.Create(StringTable.Get(1990435891));
				using (TempFile sp = TempFile.FromStream(_ExtOrPath, f))
					_ImportAnyXps(doc, sp.GetPath(), true);
				break;
			case ReadModule.OpenOffice:
				FileUtilities.ValidateNotEmpty(_ExtOrPath, StringTable.Get(1990435958));
				using (TempFile sp = TempFile.FromStream(_ExtOrPath, f))
					_ConvertOpenOffice(doc, sp.GetPath());
				break;
			case ReadModule.Svg:
				using (TempFile sp = TempFile.FromStream(_ExtOrPath ?? StringTable.Get(1990498726), f))
					_ConvertSvg(doc, sp.GetPath());
				break;
			case ReadModule.Pdf: {
				// For a seekable stream, the remaining length is checked against
				// doc.Core.GetMaxInputLength before any copy. max stays -1 otherwise and is
				// fetched just before copying.
				long max = -1;
				if (f.CanSeek) {

					if (f.Length - f.Position > (max = doc.Core.GetMaxInputLength()))
						throw IGException.Create(StringTable.Get(1990642364));
				}

				// Keeps doc reachable until after the Core call above.
				GC.KeepAlive(doc);

				// A NativeStream is used as is. Any other stream is copied into a new NativeStream
				// bounded by max; an unseekable source gives left -1, so the copy starts with
				// capacity 0.
				NativeStream native = f as NativeStream;
				if (native == null) {

					if (z != null)
						z.Dispose();

					try {

						long left = f.CanSeek ? f.Length - f.Position : -1;
						z = new NativeStream(Math.Max(0, left));

						if (max < 0)
							max = doc.Core.GetMaxInputLength();

						GC.KeepAlive(doc);

						FileUtilities.CopyStreamBounded(f, z, left, max);
						z.Position = 0;
					} catch (IGException) {
						throw;
					} catch (Exception x) {
						throw IGException.Transcode(x, true);
					}

					native = z;
				}

				// The second argument tells ReadPdf whether the native stream was created in this
				// method.
				string p = doc.ReadPdf(native, native == z, _Password, this);
				if (p != null)
					throw IGException.Create(p);

				_OpenDefaultDocument(doc);
				break;
			}
			case ReadModule.Eps:
				doc.ReadEps(null, null, f, this, context);
				break;
			// Only these image modules accept a stream here. Others, such as Gdi or Wic, reach the
			// default and throw.
			case ReadModule.BasicImage:
			case ReadModule.Tiff:
			case ReadModule.Photoshop:
			case ReadModule.Jpeg2000:
			case ReadModule.EmfVector:
			case ReadModule.WebP:
			case ReadModule.FlashNative:
				_LoadWithModule(doc, null, null, f, mod, context);
				break;
			default:
				throw IGException.Create(StringTable.Get(1990436105));
		}

		context.SetModule(mod);
	}

	/// <summary>
	/// Mirrors _ConvertStream but stores the module and returns a ConversionResult.
	/// </summary>
	internal ConversionResult OpenStream(Stream f, ConversionContext context)
	{
		ReadModule mod = _Module;
		_ImportLog = null;

		if (f == null)
			throw new ArgumentNullException(StringTable.Get(1990436025), StringTable.Get(1990435997));

		context.SetExtension(_ExtOrPath);

		byte[] b = null;
		NativeStream z = null;

		// Detect module
		if (mod == default(ReadModule)) {

			z = FileUtilities.CopyToSeekableStream(f);
			if (z != null)
				f = z;

			long pos = f.Position;
			long left = f.Length - pos;
			b = new byte[left < 256 ? (left <= 0 ? 0 : (int)left) : 256];
			f.Read(b, 0, b.Length);
			f.Position = pos;

			mod = DetectFormat(null, b, f, true, true, context);
		}

		_Module = mod;

		switch (mod) {

			case ReadModule.SwfVector:
				if (_Operation != null && !(_Operation is SwfImportOperation))
					throw IGException.Create(StringTable.Get(1990436146));
				// result.Stream keeps the source, or its seekable copy, for RenderPages; this
				// method does not dispose it.
				ConversionResult sp = _ReadSwf(f);
				sp.Stream = f;
				return sp;

			case ReadModule.Xps:
				if (_Operation != null && !(_Operation is XpsImportOperation))
					throw IGException.Create(StringTable.Get(1990436219));
				using (TempFile fn = TempFile.FromStream(StringTable.Get(1990498749), f)) {
					ConversionResult sp2 = _ReadXps(fn.GetPath());
					sp2.FilePath = fn.ReadPathAndClose();
					sp2.IsTempFile = true;
					return sp2;
				}
			case ReadModule.XpsAny:
				if (_Operation != null && !(_Operation is XpsImportOperation))
					throw IGException.Create(StringTable.Get(1990436294));
				if (_ExtOrPath == null)
					throw IGException.Create(StringTable.Get(1990435891));
				using (TempFile sp2 = TempFile.FromStream(_ExtOrPath, f)) {
					ConversionResult anyResult = _ReadAnyXps(sp2.GetPath());
					if (anyResult.FilePath == sp2.GetPath()) {
						anyResult.FilePath = sp2.ReadPathAndClose();
						anyResult.IsTempFile = true;
					}
					return anyResult;
				}
			case ReadModule.MSOffice:
				FileUtilities.ValidateNotEmpty(_ExtOrPath, StringTable.Get(1990435884));
				using (TempFile sp2 = TempFile.FromStream(_ExtOrPath, f))
					return _ReadMSOffice(sp2.GetPath());
			case ReadModule.WordGlue:
				FileUtilities.ValidateNotEmpty(_ExtOrPath, StringTable.Get(1990338533));
				using (TempFile sp2 = TempFile.FromStream(_ExtOrPath, f))
					return _ReadHtml(sp2.GetPath());
			case ReadModule.RichTextFormat:
				return WrapDocument(_ConvertRtf(new Document3(), f));
			case ReadModule.OpenOffice:
				FileUtilities.ValidateNotEmpty(_ExtOrPath, StringTable.Get(1990435958));
				using (TempFile sp2 = TempFile.FromStream(_ExtOrPath, f))
					return _ReadOpenOffice(sp2.GetPath());
			case ReadModule.Svg:
				using (TempFile sp2 = TempFile.FromStream(_ExtOrPath ?? StringTable.Get(1990498726), f))
					return _ReadSvg(sp2.GetPath());
			case ReadModule.Pdf:
				using (TempFile sp2 = TempFile.FromStream(StringTable.Get(1990498608), f))
					return _ReadPdf(sp2.ReadPathAndClose(), true);
			case ReadModule.Default:
			case ReadModule.Eps:
			case ReadModule.BasicImage:
			case ReadModule.Tiff:
			case ReadModule.QuickTimeGraphics:
			case ReadModule.Gdi:
			case ReadModule.Jbig2:
			case ReadModule.Photoshop:
			case ReadModule.DigitalNative:
			case ReadModule.ImageMagick:
			case ReadModule.QuickTimeMovie:
			case ReadModule.Wic:
			case ReadModule.FlashPix:
			case ReadModule.Jpeg2000:
			case ReadModule.EmfVector:
			case ReadModule.WebP:
			case ReadModule.FlashNative:
				return _ReadImage(f, (result, s, o) => result.Load(s, o, false));
			case ReadModule.Text:
				// _ReadText(Stream) sizes its buffer from the stream's Length.
				return _ReadText(f);
		}

		throw IGException.Create(StringTable.Get(1990436105));
	}

	/// <summary>
	/// A new result is filled by the loader delegate, and the options are attached only after a
	/// successful load.
	/// </summary>
	private ConversionResult _ReadImage<T>(T i, Action<ConversionResult, T, ReadOptions> f)
	{
		ConversionResult result = new ConversionResult();
		f(result, i, this);
		result.Options = this;
		return result;
	}

	/// <summary>
	/// Applies only when OpenDefaultPortfolioDocument is set. It reads the root's info entry naming
	/// the default document and returns without change when that entry is missing or empty.
	/// </summary>
	private void _OpenDefaultDocument(Document3 dest)
	{
		if (OpenDefaultPortfolioDocument) {

			string dst = dest.GetInfo(dest.Root, StringTable.Get(1990436044));
			if (String.IsNullOrEmpty(dst))
				return;

			IDictionary<string, EmbeddedFile> targets = dest.Objects.Catalog.GetEmbeddedFiles();

			EmbeddedFile trg = null;

			// When the named file is missing, the first embedded file in key order is used
			// instead.
			if (!targets.TryGetValue(dst, out trg)) {
				List<KeyValuePair<string, EmbeddedFile>> l = new List<KeyValuePair<string, EmbeddedFile>>(targets);
				// Keys are ordered with string.CompareTo, which compares by the current culture.
				l.Sort(delegate (KeyValuePair<string, EmbeddedFile> a, KeyValuePair<string, EmbeddedFile> b) {
					return a.Key.CompareTo(b.Key);
				});

				// With no embedded files at all, the document is reset to a single blank page.
				if (l.Count == 0) {
					dest.Reset();

					dest.Page = dest.AddPage();
					return;
				}

				trg = l[0].Value;
			}

			// A non-PDF embedded file throws instead of being loaded.
			if (!trg.Content.IsPdf())
				throw IGException.Create(StringTable.Get(1990436071));

			try {
				// The embedded PDF is read with this same options object; any failure is wrapped
				// with the inner exception attached.
				dest.Read(trg.Content.GetData(), this);
			} catch (Exception x) {
				throw IGException.Create(StringTable.Get(1990433560), x);
			}
		}
	}

	/// <summary>
	/// True for Default, Eps and the image modules listed. The document-based modules, SwfVector,
	/// Text and FlashNative give false.
	/// </summary>
	internal bool IsNativeFormat()
	{
		return (_Module == ReadModule.Eps || _Module == default(ReadModule) || _Module == ReadModule.BasicImage || _Module == ReadModule.Tiff
			|| _Module == ReadModule.QuickTimeGraphics || _Module == ReadModule.Gdi || _Module == ReadModule.Jbig2 || _Module == ReadModule.DigitalNative
				|| _Module == ReadModule.ImageMagick || _Module == ReadModule.QuickTimeMovie || _Module == ReadModule.Wic || _Module == ReadModule.FlashPix
					|| _Module == ReadModule.Photoshop || _Module == ReadModule.Jpeg2000 || _Module == ReadModule.EmfVector || _Module == ReadModule.WebP);
	}

	/// <summary>
	/// Imports the source described by p into doc, switching on _Module, which must still hold what
	/// the Open call stored. The returned value is also passed as the object id when reading the
	/// import log; the XPS branches leave it 0.
	/// </summary>
	internal int RenderPages(Document3 doc, ConversionResult p, bool renum, bool incremental, bool allowTextExtraction)
	{
		int c = 0;

		switch (_Module) {
			case ReadModule.Default:
			case ReadModule.Eps:
			case ReadModule.BasicImage:
			case ReadModule.Tiff:
			case ReadModule.QuickTimeGraphics:
			case ReadModule.Gdi:
			case ReadModule.Jbig2:
			case ReadModule.Photoshop:
			case ReadModule.DigitalNative:
			case ReadModule.ImageMagick:
			case ReadModule.QuickTimeMovie:
			case ReadModule.Wic:
			case ReadModule.FlashPix:
			case ReadModule.Jpeg2000:
			case ReadModule.EmfVector:
			case ReadModule.WebP:
			case ReadModule.FlashNative:
				c = doc.ImportImage(p, renum, incremental, allowTextExtraction);
				break;
			case ReadModule.SwfVector: {
				// A one-element array shared with the ObjectProcessed handler, which writes the
				// frame count into it.
				int[] tot = new int[1];
				bool free;
				SwfImportOperation swf = _CreateSwfImport(tot, false, out free);
				Document3 saved = swf.TargetDocument;
				try {
					swf.TargetDocument = doc;

					// Prefers the file path. Otherwise it uses the stream kept by OpenBytes or
					// OpenStream.
					if (p.FilePath != null)
						swf.Import(p.FilePath);
					else
						swf.Import(p.Stream, String.IsNullOrEmpty(_ExtOrPath) ? null : new Uri(PathUtil.ResolvePath((_ExtOrPath[0] == '.' ? StringTable.Get(1990318832) : StringTable.Get(1990436020)) + _ExtOrPath)).AbsoluteUri);
				} finally {
					swf.TargetDocument = saved;
					if (free)
						swf.Dispose();
				}

				c = tot[0];
				break;
			}
			case ReadModule.Xps:
				// p.PageNumber picks one page through _CreateXpsImport. f is false, so doc keeps
				// its existing content.
				_ImportXps(doc, p.FilePath, false, p.PageNumber);
				break;
			case ReadModule.XpsAny:
				_ImportAnyXps(doc, p.FilePath, false, p.PageNumber);
				break;
			case ReadModule.OpenOffice:
			case ReadModule.Pdf:
			case ReadModule.Svg:
			case ReadModule.MSOffice:
			case ReadModule.WordGlue:
			case ReadModule.RichTextFormat: {

				if (p.Document == null)
					throw IGException.Create(StringTable.Get(1990433609));

				if (p.Document != null) {
					// The source's cache is flushed and annotation updates on its current page are
					// applied before import.
					p.Document.Cache.Flush();

					Page2 page = p.Document.Objects[p.Document.Page] as Page2;
					if (page != null) {
						foreach (Annotation3 annotation in page.GetAnnotations())
							annotation.ApplyUpdates();
					}
				}

				// Only PDF sources pass their rectangle; the other document modules pass null.
				Rectangle2 rect = (_Module == ReadModule.Pdf ? p.Document.Rect : null);

				c = doc.ImportDocument(p.Document, p.PageNumber, rect, false, false, null, allowTextExtraction);
				break;
			}
			case ReadModule.Text:
				if (p.Document == null)
					throw IGException.Create(StringTable.Get(1990433609));

				// Text always passes the rectangle _LayoutText left on the document.
				c = doc.ImportDocument(p.Document, p.PageNumber, p.Document.Rect, false, false, null, allowTextExtraction);
				break;
			default:
				throw IGException.Create(StringTable.Get(1990436105));
		}

		// The log is read from doc with the import's return value; an empty log is stored as null.
		_ImportLog = doc.GetInfo(c, StringTable.Get(1990498338));

		if (_ImportLog == string.Empty)
			_ImportLog = null;

		return c;
	}

	/// <summary>
	/// Rewinds to the start and parses the SWF header. A returned error string is thrown.
	/// </summary>
	private ConversionResult _ReadSwf(Stream s)
	{
		if (s.Position != 0)
			s.Seek(0, SeekOrigin.Begin);

		SwfHeader st = default(SwfHeader);

		using (StreamParser b = new StreamParser(s, true)) {
			int pc;
			string err = b.ReadHeader(ref st, out pc);
			if (err != null)
				throw IGException.Create(err);
		}

		// PageCount is the frame count. Width and height come from the header size, and both
		// resolutions are set to 1920.
		return new ConversionResult() {
			Options = this,
			PageCount = st.FrameCount,
			FrameRate = st.Rate.ToDouble(),
			Width = st.Size.Width,
			Height = st.Size.Height,
			ResolutionX = 1920,
			ResolutionY = 1920
		};
	}

	/// <summary>
	/// Measures an XPS file without keeping its content. The handler records counts, lets only the
	/// first document and page through, and cancels at page content after recording its width and
	/// height at 96 dpi.
	/// </summary>
	private ConversionResult _ReadXps(string path)
	{
		ConversionResult result = null;
		Document3 doc = null;
		XpsImportOperation xps = null;

		try {
			xps = new XpsImportOperation();
			xps.AnnotationTypes = _LiveLinks ? XpsImportOperation.AnnotationType.All : XpsImportOperation.AnnotationType.None;
			// The lambda captures result, which is assigned below before ImportThroughPrinter
			// raises any event.
			xps.ObjectProcessing += (sender, e) => {
				switch (e.Frame.Source) {
					case OperationSource.Document:
						result.DocumentCount = e.Frame.DocumentCount.GetValueOrDefault();
						if (e.Frame.DocumentNumber.HasValue && e.Frame.DocumentNumber.Value > 1) {
							e.Frame.DocumentNumber = null;
							return;
						}
						break;
					case OperationSource.Page:
						result.XpsPageCount = e.Frame.PageCount.GetValueOrDefault();
						if (e.Frame.PageNumber.HasValue && e.Frame.PageNumber.Value > 1) {
							e.Frame.PageNumber = null;
							return;
						}
						break;
					case OperationSource.PageContent:
						result.Width = e.Frame.Width.GetValueOrDefault();
						result.Height = e.Frame.Height.GetValueOrDefault();
						result.ResolutionX = 96;
						result.ResolutionY = 96;
						e.Cancel = true;
						break;
				}
			};

			doc = new Document3();
			result = new ConversionResult();

			xps.ImportThroughPrinter(doc, path);
		} catch {
			if (result != null)
				result.Dispose();
			throw;
		} finally {
			if (xps != null)
				xps.Dispose();
			if (doc != null)
				doc.Dispose();
		}

		result.Options = this;
		result.FilePath = path;
		return result;
	}

	/// <summary>
	/// Paths already ending in one of the XPS extensions are read directly. Anything else is
	/// converted into a temp XPS file within _Timeout and then measured.
	/// </summary>
	private ConversionResult _ReadAnyXps(string path)
	{
		if (NumberParser.EndsWithAny(path, new string[] { StringTable.Get(1990498749), StringTable.Get(1990498752) }))
			return _ReadXps(path);

		if (_Timeout <= 0)
			throw IGException.Create(StringTable.Get(1990437440));

		Document3 doc = null;

		TempFile fn = new TempFile(StringTable.Get(1990498749));
		try {
			doc = new Document3();

			Diagnostics2.ConvertToXps(doc.Core, _Timeout, path, fn.GetPath(), StringTable.Get(1990437472), _Password, _EnableMacros);
			GC.KeepAlive(doc);

			ConversionResult result = _ReadXps(fn.GetPath());
			// The result takes the temp XPS path from ReadPathAndClose and is flagged IsTempFile
			// before fn is disposed in finally.
			result.FilePath = fn.ReadPathAndClose();
			result.IsTempFile = true;
			return result;
		} finally {
			fn.Dispose();
			if (doc != null)
				doc.Dispose();
		}
	}

	/// <summary>
	/// The timeout is checked before any conversion starts.
	/// </summary>
	private ConversionResult _ReadOpenOffice(string file)
	{
		if (_Timeout <= 0)
			throw IGException.Create(StringTable.Get(1990437440));

		Document3 doc = new Document3();
		_ConvertOpenOffice(doc, file);
		return WrapDocument(doc);
	}

	/// <summary>
	/// As in the next two methods, the new document passes to the wrapped result, and the caller
	/// owns it from then on.
	/// </summary>
	private ConversionResult _ReadSvg(string path)
	{
		Document3 doc = new Document3();
		_ConvertSvg(doc, path);
		return WrapDocument(doc);
	}

	private ConversionResult _ReadMSOffice(string file)
	{
		Document3 doc = new Document3();
		_ConvertMSOffice(doc, file);
		return WrapDocument(doc);
	}

	private ConversionResult _ReadHtml(string file)
	{
		Document3 doc = new Document3();
		_ConvertHtml(doc, file);
		return WrapDocument(doc);
	}

	/// <summary>
	/// Reads with a fresh options object carrying only Module Pdf and Password, so no other setting
	/// here affects the read. With free true, path is a temp file: it is deleted on failure and
	/// handed to the document with AddTempFile on success.
	/// </summary>
	private ConversionResult _ReadPdf(string path, bool free)
	{
		Document3 doc = null;

		try {
			doc = new Document3();

			using (ReadOptions opt = new ReadOptions()) {
				opt.Module = ReadModule.Pdf;
				opt.Password = _Password;

				doc.Read(path, opt);
			}
		} catch {
			if (free && File.Exists(path))
				File.Delete(path);

			if (doc != null)
				doc.Dispose();

			throw;
		}

		if (free)
			doc.AddTempFile(path);

		return WrapDocument(doc);
	}

	/// <summary>
	/// Size comes from the media box at 72 dpi, so a 612×792 box gives Width 612 and Height 792,
	/// and Box is set to 0,0,612,792.
	/// </summary>
	internal ConversionResult WrapDocument(Document3 doc)
	{
		ConversionResult result = new ConversionResult();
		result.PageCount = doc.PageCount;

		RegionBounds bounds = doc.MediaBox.GetBounds();
		result.Width = bounds.GetWidth();
		result.Height = bounds.GetHeight();
		result.ResolutionX = 72;
		result.ResolutionY = 72;

		result.Document = doc;
		result.Options = this;

		result.Box.Set(0, 0, result.Width, result.Height);

		return result;
	}

	/// <summary>
	/// The buffer length is s.Length and the read starts at the current position.
	/// </summary>
	private ConversionResult _ReadText(Stream s)
	{
		byte[] l = new byte[s.Length];
		s.ReadAtLeast(l, l.Length, false);
		return _ReadText(l);
	}

	/// <summary>
	/// The encoding is detected from the bytes. The laid-out document is returned inside the
	/// result.
	/// </summary>
	private ConversionResult _ReadText(byte[] b)
	{
		string sz = NumberParser.DetectEncoding(b).GetString(b);
		Document3 doc = new Document3();
		ConversionResult result = new ConversionResult();
		_LayoutText(sz, doc, result);
		return result;
	}

	private void _LayoutText(string sz, Document3 f, ConversionResult result)
	{
		// Custom layout settings replace the whole text style definition; without them only
		// horizontal justification is set, to 1.0.
		if (_LayoutSettings != null)
			f.TextStyle.Definition = _LayoutSettings.Definition;
		else
			f.TextStyle.HorizontalJustification = 1.0;

		// Any character above 127 switches to AddFont with CharsetKind.Unicode; pure ASCII text
		// uses a Latin code page index instead.
		bool unicode = false;
		for (int i = 0; i < sz.Length; i++) {
			if (sz[i] > 127) {
				unicode = true;
				break;
			}
		}

		string fn = _DefaultFont ?? StringTable.Get(1990433661);

		int def = unicode ? f.AddFont(fn, CharsetKind.Unicode, false, true) : f.GetCodePageIndex(fn, CharsetKind.Latin);

		// A result of 0 or less keeps the document's current font.
		if (def > 0)
			f.Font = def;

		int res = f.AddText(sz);

		// Zero or a negative id means AddText placed nothing.
		if (res <= 0)
			throw IGException.Create(StringTable.Get(1990433675));

		// The page rectangle is set from the placed text's info, and this first rectangle is kept
		// in od.
		f.Rect.String = f.GetInfo(res, StringTable.Get(1990502044));

		string od = f.Rect.String;

		if (result != null)
			result.PageRects.Add(f.Rect.String);

		double pdfw = f.Rect.Width;
		double pdfh = f.Rect.Height;

		// While text is left over, a new page gets chained text and the largest size is tracked;
		// pages of 400×300 and 420×280 give pdfw 420 and pdfh 300.
		while (f.IsChainable(res)) {
			f.Page = f.AddPage();

			res = f.AddChainedText(sz, res);

			f.Rect.String = f.GetInfo(res, StringTable.Get(1990502044));

			if (result != null)
				result.PageRects.Add(f.Rect.String);

			if (f.Rect.Width > pdfw)
				pdfw = f.Rect.Width;
			if (f.Rect.Height > pdfh)
				pdfh = f.Rect.Height;
		}

		// Returns to page 1 and its original rectangle, so the caller sees the first page.
		f.PageNumber = 1;
		f.Rect.String = od;

		if (result != null) {
			result.PageCount = f.PageCount;
			result.ImageCount = 1;

			result.Width = pdfw;
			result.Height = pdfh;
			result.ResolutionX = 72;
			result.ResolutionY = 72;

			result.Document = f;
			result.Options = this;

			// OriginalBox is formatted from the largest width and height, and Box copies it.
			result.OriginalBox.String = string.Format(StringTable.Get(1990433709), pdfw, pdfh);
			result.Box.String = result.OriginalBox.String;
		}
	}

	/// <summary>
	/// Does nothing when there is no current page (0); otherwise the rectangle becomes the media
	/// box.
	/// </summary>
	private static void _ApplyMediaBox(Document3 doc)
	{
		if (doc.Page == 0)
			return;

		doc.Rect.Set(doc.MediaBox);
	}

	/// <summary>
	/// Reuses the caller's Operation (free false) or builds one (free true) whose events select the
	/// frame and, with applyResize, fit the media box to the frame's aspect ratio.
	/// </summary>
	private SwfImportOperation _CreateSwfImport(int[] pageCount, bool applyResize, out bool free)
	{
		if (_Operation != null) {

			SwfImportOperation op = _Operation as SwfImportOperation;
			if (op == null)
				throw IGException.Create(StringTable.Get(1990436146));

			free = false;
			return op;
		}

		// A frame number of 0 or less becomes 1.
		long frameNumber = Math.Max(1L, _FrameNumber);

		SwfImportOperation swf = new SwfImportOperation();
		// 60000 ms × 10000 ticks per millisecond gives 600000000 ticks, which is 60 s.
		swf.ScriptTimeout = new TimeSpan(TimeSpan.TicksPerMillisecond * _Timeout);

		swf.ObjectProcessing += (sender, e) => {
			// Only multi-frame events that carry a frame number are changed: the frame is forced
			// to frameNumber and the event is tagged for ObjectProcessed.
			if (e.Frame.Source == OperationSource.MultiFrameImage && e.Frame.FrameNumber.HasValue) {
				e.Frame.FrameNumber = frameNumber;
				e.Tag = OperationSource.MultiFrameImage;
				if (applyResize) {
					SwfImportOperation source = sender as SwfImportOperation;
					RegionBounds rect = source.TargetDocument.Rect.GetBounds();
					RegionBounds mediaBox = source.TargetDocument.MediaBox.GetBounds();
					if (_PageSettings != null) {
						// Both boxes are switched to the units of PageSettings before the
						// arithmetic, when PageSettings is set.
						string units = _PageSettings.GetBounds().GetUnits();
						rect.SetUnits(units);
						mediaBox.SetUnits(units);
					}
					double frameWidth = e.Frame.Width.Value;
					double frameHeight = e.Frame.Height.Value;
					// The two cross-products compare aspect ratios. A 612×792 box with a 400×300
					// frame gives 183600 against 316800, so the height becomes 183600/400 = 459. A
					// 300×400 frame gives 237600 against 244800, so the width becomes 237600/400 =
					// 594.
					double scaledWidth = mediaBox.GetWidth() * frameHeight;
					double scaledHeight = mediaBox.GetHeight() * frameWidth;
					if (scaledHeight > scaledWidth) {
						double h = scaledWidth / frameWidth;
						mediaBox.SetHeight(h);
						// The rectangle is shrunk only when it is larger than the new box side.
						if (rect.GetHeight() > h)
							rect.SetHeight(h);
					} else if (scaledHeight < scaledWidth) {
						double w = scaledHeight / frameHeight;
						mediaBox.SetWidth(w);
						if (rect.GetWidth() > w)
							rect.SetWidth(w);
					}
				}
			}
		};
		// The tag set in ObjectProcessing comes back as UserData. The processed object's Count
		// goes into pageCount[0] when the tag matches and an array was given.
		swf.ObjectProcessed += (sender, e) => {
			if (e.Succeeded && e.UserData is OperationSource && (OperationSource)e.UserData == OperationSource.MultiFrameImage
				&& e.ProcessedObject != null && pageCount != null && pageCount.Length != 0)
				pageCount[0] = e.ProcessedObject.Count;
		};

		free = true;
		return swf;
	}

	/// <summary>
	/// Reuses the caller's Operation when its type fits, or builds one whose links follow
	/// _LiveLinks.
	/// </summary>
	private XpsImportOperation _CreateXpsImport(int pageNumber, out bool free)
	{
		if (_Operation != null) {

			XpsImportOperation xps = _Operation as XpsImportOperation;
			if (xps == null)
				throw IGException.Create(StringTable.Get(1990436219));

			free = false;
			return xps;
		}

		XpsImportOperation xpsi = new XpsImportOperation();

		xpsi.AnnotationTypes = _LiveLinks ? XpsImportOperation.AnnotationType.All : XpsImportOperation.AnnotationType.None;

		xpsi.ObjectProcessing += (sender, e) => {
			// With pageNumber 1 or more, the page-1 event is redirected to pageNumber and every
			// other page event gets null. For example, pageNumber 3 leaves only page 3.
			if (pageNumber >= 1 && e.Frame.Source == OperationSource.Page) {
				if (e.Frame.PageNumber.GetValueOrDefault() == 1)
					e.Frame.PageNumber = pageNumber;
				else
					e.Frame.PageNumber = null;
			}
			// Every event is tagged with its source so ObjectProcessed can tell page events apart.
			e.Tag = e.Frame.Source;
		};
		xpsi.ObjectProcessed += (sender, e) => {
			if (e.UserData is OperationSource && (OperationSource)e.UserData == OperationSource.Page) {
				ContentStream content = e.ProcessedObject as ContentStream;
				// After each page, a content stream whose CacheSize exceeds 64 has its cache
				// cleared.
				if (content != null && content.CacheSize > 64)
					content.ClearCache();
			}
		};

		free = true;
		return xpsi;
	}

	/// <summary>
	/// -1 means no page selection: everything is imported and page 1 is selected afterwards.
	/// </summary>
	private void _ImportXps(Document3 doc, string path, bool f)
	{
		_ImportXps(doc, path, f, -1);
	}

	/// <summary>
	/// Stream and byte sources are written to a temp file with an XPS extension, and that import
	/// always resets doc.
	/// </summary>
	private void _ImportXps(Document3 doc, Stream stm, bool f)
	{
		using (TempFile fn = TempFile.FromStream(StringTable.Get(1990498749), stm))
			_ImportXps(doc, fn.GetPath(), true);
	}

	private void _ImportXps(Document3 doc, byte[] stm, bool f)
	{
		using (TempFile fn = TempFile.FromBytes(StringTable.Get(1990498749), stm))
			_ImportXps(doc, fn.GetPath(), true);
	}

	/// <summary>
	/// f decides whether doc is reset before import.
	/// </summary>
	private void _ImportXps(Document3 doc, string path, bool f, int pageNumber)
	{
		if (path == null)
			throw new ArgumentNullException(StringTable.Get(1990433727), StringTable.Get(1990436604));

		bool free;
		XpsImportOperation x = _CreateXpsImport(pageNumber, out free);
		try {
			if (f)
				doc.Reset();

			x.ImportThroughPrinter(doc, path);
		} finally {
			if (free)
				x.Dispose();
		}

		// After a full import, the first page becomes current.
		if (pageNumber < 1)
			doc.PageNumber = 1;

		_ApplyMediaBox(doc);
	}

	private void _ImportAnyXps(Document3 doc, string path, bool f)
	{
		_ImportAnyXps(doc, path, f, -1);
	}

	/// <summary>
	/// Unlike _ImportXps it calls Import with _Timeout. _Password is filled in only when the
	/// operation has no password, and the operation's own password is restored in finally.
	/// </summary>
	private void _ImportAnyXps(Document3 doc, string path, bool f, int pageNumber)
	{
		if (path == null)
			throw new ArgumentNullException(StringTable.Get(1990433730), StringTable.Get(1990436604));

		bool free;
		XpsImportOperation x = _CreateXpsImport(pageNumber, out free);

		string saved = x.Password;

		try {
			if (f)
				doc.Reset();

			if (String.IsNullOrEmpty(x.Password))
				x.Password = _Password;

			x.Import(doc, path, _Timeout);
		} finally {
			x.Password = saved;

			if (free)
				x.Dispose();
		}

		if (pageNumber < 1)
			doc.PageNumber = 1;

		_ApplyMediaBox(doc);
	}

	private void _ConvertOpenOffice(Document3 doc, string path)
	{
		if (path == null)
			throw new ArgumentNullException(StringTable.Get(1990433749), StringTable.Get(1990436604));

		doc.ReadOpenOffice(path, false, this);
	}

	/// <summary>
	/// PageLoader receives the document and these options wrapped in the adapters below.
	/// </summary>
	private void _ConvertMSOffice(Document3 doc, string path)
	{
		PageLoader.RepairPageTree(new DocumentAdapter(doc), path, new OptionsAdapter(this));
	}

	/// <summary>
	/// Without PageSettings, the size comes from a PaperSizeInfo built with the same string key as
	/// the field's default; otherwise it is the size of the PageSettings bounds.
	/// </summary>
	private PageSize _GetRtfPageSize()
	{
		double pw, ph;

		if (_PageSettings == null) {

			PaperSizeInfo pager = new PaperSizeInfo(StringTable.Get(1990281411));
			pw = pager.GetWidth();
			ph = pager.GetHeight();

		} else {
			PointD mb = _PageSettings.GetBounds().GetSize();

			pw = mb.X;
			ph = mb.Y;
		}

		return new PageSize(pw, ph);
	}

	/// <summary>
	/// RTF is rendered at that page size, written to XPS within _Timeout, and imported with a
	/// reset. The other two overloads do the same for streams and bytes.
	/// </summary>
	private Document3 _ConvertRtf(Document3 doc, string path)
	{
		PageSize fs = _GetRtfPageSize();

		_ImportXps(doc, XpsWriter.Write(fs.Render(path), _Timeout).Path, true);

		return doc;
	}

	private Document3 _ConvertRtf(Document3 doc, Stream path)
	{
		PageSize fs = _GetRtfPageSize();

		_ImportXps(doc, XpsWriter.Write(fs.Render(path), _Timeout).Path, true);

		return doc;
	}

	private Document3 _ConvertRtf(Document3 doc, byte[] path)
	{
		PageSize fs = _GetRtfPageSize();

		_ImportXps(doc, XpsWriter.Write(fs.Render(path), _Timeout).Path, true);
		return doc;
	}

	/// <summary>
	/// The document is reset before TypeResolver.Convert fills it.
	/// </summary>
	private void _ConvertHtml(Document3 doc, string path)
	{
		if (path == null)
			throw new ArgumentNullException(StringTable.Get(1990433752), StringTable.Get(1990436604));

		doc.Reset();

		TypeResolver.Convert(doc, path);
	}

	private void _ConvertSvg(Document3 doc, string path)
	{
		if (path == null)
			throw new ArgumentNullException(StringTable.Get(1990433763), StringTable.Get(1990436604));

		// Passes page settings, size detection, default font and resolution straight to ReadSvg.
		doc.ReadSvg(path, false, _PageSettings, _AutoDetectSize, _DefaultFont, _Resolution);
	}

	/// <summary>
	/// Same helper that _LoadWithModule uses on the image DPI values.
	/// </summary>
	internal static double SanitizeDouble(double d)
	{
		return ImageConverter.AbsoluteOrDefault(d);
	}

	/// <summary>
	/// Has two roles. With a null a it is a detection probe whose load errors are swallowed and
	/// whose stream position is restored. With a document it builds one page per frame. A loaded
	/// image is cached in the context, so a successful probe is reused by the later real load.
	/// </summary>
	private bool _LoadWithModule(Document3 a, string path, byte[] bytes, Stream strm, ReadModule? mod, ConversionContext context)
	{
		if (context.GetImage() == null) {
			bool done = false;
			long pos = -1;

			try {
				context.SetImage(new ConversionResult());

				// Side effect: the probe run by detection also sets _Module, to BasicImage.
				if (mod.HasValue)
					_Module = mod.Value;

				if (path != null)
					context.GetImage().Load(path, this);
				else if (bytes != null)
					context.GetImage().Load(bytes, this);
				else if (strm != null) {

					// The position is saved before loading so a failed probe can rewind.
					if (strm.CanSeek)
						pos = strm.Position;

					context.GetImage().Load(strm, this, true);
				}

				// An image with zero frames counts as a failure and is discarded.
				if (context.GetImage().FrameCount > 0)
					done = true;
			} catch {
				// Only a real load rethrows; for the probe, a failure just means the format was
				// not an image.
				if (a != null)
					throw;
			} finally {
				if (!done && context.GetImage() != null) {
					context.GetImage().Dispose();
					context.SetImage(null);
				}
			}

			if (!done && a == null && pos >= 0)
				strm.Position = pos;
		}

		// With Suppressed set, the image stays loaded but no pages are added.
		if (a != null && context.GetImage() != null && !IsSuppressed()) {

			a.Reset();

			for (int x = 1, xn = context.GetImage().FrameCount; x <= xn; x++) {
				context.GetImage().PageNumber = x;

				// Points are pixels × 72 / DPI: 1200 pixels at 300 dpi gives 288 points.
				double pw = context.GetImage().PixelWidth * 72 / ImageConverter.AbsoluteOrDefault(context.GetImage().HorizontalDpi);
				double ph = context.GetImage().PixelHeight * 72 / ImageConverter.AbsoluteOrDefault(context.GetImage().VerticalDpi);

				a.MediaBox.SetRect(0, 0, pw, ph);

				a.Rect.String = a.MediaBox.String;
				a.Page = a.AddPage();

				a.AddImage(context.GetImage(), _PreserveTransparency);
			}

			// Page 1 and its media box are current when the loop ends.
			a.PageNumber = 1;

			a.Rect.String = a.MediaBox.String;
		}

		// Reports whether an image is now held in the context.
		return context.GetImage() != null;
	}

	/// <summary>
	/// Default stands for no match, which callers then reject or pass to the image loader.
	/// </summary>
	internal ReadModule DetectFormat(string path, byte[] czm, Stream strm, bool ignorePath, bool headerOnly, ConversionContext p)
	{
		return TryDetectFormat(path, czm, strm, ignorePath, headerOnly, p) ?? ReadModule.Default;
	}

	/// <summary>
	/// Works in order: header signatures, then the extension, then a trial image load, then a
	/// longer prefix scan. Each signature hit also sets the matching extension on p.
	/// </summary>
	internal ReadModule? TryDetectFormat(string path, byte[] czm, Stream strm, bool ignorePath, bool headerOnly, ConversionContext p)
	{
		// The txt result blocks the TIFF and WebP signatures, and an unmatched extension then maps
		// to BasicImage.
		bool txt = _IsTextFile(path);

		// The first pass needs at least 5 bytes.
		if (czm != null && czm.Length > 4) {
			if (Diagnostics2.IsPdf(czm)) {
				p.SetExtension(StringTable.Get(1990498608));
				return ReadModule.Pdf;
			}

			if (Diagnostics2.IsEps(czm)) {
				p.SetExtension(StringTable.Get(1990433782));
				return ReadModule.Eps;
			}

			if (Diagnostics2.IsRtf(czm)) {
				p.SetExtension(StringTable.Get(1990338487));
				return ReadModule.RichTextFormat;
			}

			if (Diagnostics2.IsJpeg(czm)) {
				p.SetExtension(StringTable.Get(1990209348));
				return ReadModule.BasicImage;
			}

			if (Diagnostics2.IsPsd(czm)) {
				p.SetExtension(StringTable.Get(1990433785));
				return ReadModule.Photoshop;
			}

			if (Diagnostics2.IsTiff(czm) && !txt) {
				p.SetExtension(StringTable.Get(1990209362));
				return ReadModule.Tiff;
			}

			if (Diagnostics2.IsWebP(czm) && !txt) {
				p.SetExtension(StringTable.Get(1990433292));
				return ReadModule.WebP;
			}

			if (Diagnostics2.IsJpeg2000(czm)) {
				p.SetExtension(StringTable.Get(1990433296));
				return ReadModule.Jpeg2000;
			}

			if (Diagnostics2.IsPng(czm)) {
				p.SetExtension(StringTable.Get(1990209307));
				return ReadModule.BasicImage;
			}

			if (Diagnostics2.IsGif(czm)) {
				p.SetExtension(StringTable.Get(1990209381));
				return ReadModule.BasicImage;
			}

			if (Diagnostics2.IsBmp(czm)) {
				p.SetExtension(StringTable.Get(1990209359));
				return ReadModule.BasicImage;
			}

			if (Diagnostics2.IsSvg(czm)) {
				p.SetExtension(StringTable.Get(1990498726));
				return ReadModule.Svg;
			}
		}

		OfficeProduct od = default(OfficeProduct);
		bool mtyp = false;
		bool ootyp = false;
		bool wwtyp = false;

		// Uses the path's extension, or else _ExtOrPath without one leading dot, lowercased:
		// ".Abc" becomes "abc". A null or empty _ExtOrPath stays as it is and skips this block.
		string ext = path != null ? NumberParser.GetExtension(path).ToLowerInvariant() : (String.IsNullOrEmpty(_ExtOrPath) ? _ExtOrPath : (_ExtOrPath[0] == '.' ? _ExtOrPath.Substring(1) : _ExtOrPath).ToLowerInvariant());
		if (!String.IsNullOrEmpty(ext)) {
			// Fixed extensions return a module without checking content.
			if (ext == StringTable.Get(1990298607) || ext == StringTable.Get(1990433307) || ext == StringTable.Get(1990433324)) {
				return ReadModule.Pdf;
			} else if (ext == StringTable.Get(1990286392) || ext == StringTable.Get(1990433334)) {
				return ReadModule.Svg;
			} else if (ext == StringTable.Get(1990642460) || ext == StringTable.Get(1990433337)) {
				return ReadModule.Xps;
			} else if (ext == StringTable.Get(1990499036)) {
				return IsRotated() ? ReadModule.FlashNative : ReadModule.SwfVector;
			} else if (ext == StringTable.Get(1990433356) || ext == StringTable.Get(1990433366) || ext == StringTable.Get(1990499046)) {
				return ReadModule.Eps;
			} else if (ext == StringTable.Get(1990336460) || ext == StringTable.Get(1990336470)) {
				return ReadModule.Tiff;
			} else if (ext == StringTable.Get(1990433369)) {
				return ReadModule.QuickTimeGraphics;
			} else if (ext == StringTable.Get(1990433388) || ext == StringTable.Get(1990433392)) {
				return ReadModule.Jbig2;
			} else if (ext == StringTable.Get(1990433402)) {
				return ReadModule.DigitalNative;
			} else if (ext == StringTable.Get(1990433420) || ext == StringTable.Get(1990433430)) {
				return ReadModule.QuickTimeMovie;
			} else if (ext == StringTable.Get(1990433432)) {
				return ReadModule.FlashPix;
			} else if (ext == StringTable.Get(1990337373)) {
				return ReadModule.Text;
			} else if (ext == StringTable.Get(1990433442)) {
				return ReadModule.Photoshop;
			} else if (ext == StringTable.Get(1990204500) || ext == StringTable.Get(1990433460)) {
				return ReadModule.RichTextFormat;
			} else {

				// Other extensions go through the office-style handlers in order: MSOffice if the
				// product is installed with its files, then OpenOffice, then WordGlue, then XpsAny
				// if the product is only installed. The flags remember types that were recognised
				// but unavailable.
				od = OfficeLocator.ProductFromName(ext);

				if (od != default(OfficeProduct)) {

					mtyp = OfficeLocator.IsInstalled(od);

					if (mtyp && OfficeLocator.HasRequiredFiles(od))
						return ReadModule.MSOffice;

				}

				if (ImageFileHelper.IsKnownKey(ext)) {
					ootyp = true;
					if (ImageFileHelper.IsAvailable())
						return ReadModule.OpenOffice;
				}

				if (TypeResolver.IsSupported(ext)) {
					wwtyp = true;
					if (TypeResolver.IsAvailable())
						return ReadModule.WordGlue;
				}

				if (od != default(OfficeProduct) && mtyp)
					return ReadModule.XpsAny;

				if (txt)
					return ReadModule.BasicImage;
			}
		}

		// Skipped only for a header-only array with no stream. The path is offered only when
		// ignorePath is false and the bytes only when headerOnly is false.
		if (!ignorePath || !headerOnly || strm != null) {

			if (_LoadWithModule(null, ignorePath ? null : path, headerOnly ? null : czm, strm, ReadModule.BasicImage, p))
				return ReadModule.BasicImage;
		}

		// Errors for recognised but unavailable types come after the probe, so an image that loads
		// still wins.
		if (od != default(OfficeProduct) && ootyp && wwtyp)
			throw IGException.Create(StringTable.Get(1990433470));
		else if (od != default(OfficeProduct))
			throw IGException.Create(StringTable.Get(1990433024));
		else if (ootyp)
			throw IGException.Create(StringTable.Get(1990433065));
		else if (wwtyp)
			throw IGException.Create(StringTable.Get(1990433104));

		// A header-only caller gets a second look at up to 100000 bytes, from the path or from a
		// seekable stream.
		if (headerOnly) {

			if (czm == null || czm.Length < 100000) {
				try {
					if (path != null)
						czm = FileUtilities.ReadFilePrefix(path, 100000);
					else if (strm != null && strm.CanSeek) {

						long pos = strm.Position;

						long left = strm.Length - pos;
						int len = left < 100000 ? (left <= 0 ? 0 : (int)left) : 100000;

						int have = czm == null ? 0 : czm.Length;
						// With 256 bytes held and 100000 wanted, the stream moves 256 forward, the
						// held bytes are copied, the remaining 99744 are read, and the position is
						// restored in finally.
						if (have < len) {

							try {

								if (have > 0)
									strm.Seek(have, SeekOrigin.Current);
								byte[] czm2 = new byte[len];
								if (have > 0)
									Array.Copy(czm, 0, czm2, 0, have);
								strm.Read(czm2, have, len - have);
								czm = czm2;
							} finally {

								strm.Position = pos;
							}
						}
					}
				} catch {
				}
			}
		}

		// The second pass checks fewer signatures in a different order, then adds the ContainsPdf
		// and ContainsEps checks.
		if (czm != null && czm.Length > 4) {
			if (Diagnostics2.IsPdf(czm)) {
				p.SetExtension(StringTable.Get(1990498608));
				return ReadModule.Pdf;
			}
			if (Diagnostics2.IsEps(czm)) {
				p.SetExtension(StringTable.Get(1990433782));
				return ReadModule.Eps;
			}
			if (Diagnostics2.IsPsd(czm)) {
				p.SetExtension(StringTable.Get(1990433785));
				return ReadModule.Photoshop;
			}
			if (Diagnostics2.IsTiff(czm) && !txt) {
				p.SetExtension(StringTable.Get(1990209362));
				return ReadModule.Tiff;
			}
			if (Diagnostics2.IsJpeg2000(czm)) {
				p.SetExtension(StringTable.Get(1990433296));
				return ReadModule.Jpeg2000;
			}
			if (Diagnostics2.IsRtf(czm)) {
				p.SetExtension(StringTable.Get(1990338487));
				return ReadModule.RichTextFormat;
			}
			if (Diagnostics2.IsJpeg(czm)) {
				p.SetExtension(StringTable.Get(1990209348));
				return ReadModule.BasicImage;
			}
			if (Diagnostics2.ContainsPdf(czm)) {
				p.SetExtension(StringTable.Get(1990498608));
				return ReadModule.Pdf;
			}
			if (Diagnostics2.ContainsEps(czm)) {
				p.SetExtension(StringTable.Get(1990433782));
				return ReadModule.Eps;
			}
		}

		// Null reaches DetectFormat as Default.
		return null;
	}

	/// <summary>
	/// True when some license feature whose upper-cased name avoids a set of prefixes and one
	/// marker lists the path's extension, including its dot, among its arguments. A null path gives
	/// false.
	/// </summary>
	private static bool _IsTextFile(string path)
	{
		if (path == null)
			return false;

		string file = Path.GetExtension(path);

		if (LicenseSettings.GetFeatures().Any((xt) => {
			string v = xt.Name.ToUpperInvariant();
			return (!v.StartsWith(StringTable.Get(1990433137)) && !v.StartsWith(StringTable.Get(1990199549)) && !v.StartsWith(StringTable.Get(1990433147)) && !v.StartsWith(StringTable.Get(1990433165)) && !v.StartsWith(StringTable.Get(1990433175)) && !v.StartsWith(StringTable.Get(1990433178)) && !v.StartsWith(StringTable.Get(1990433196)) && !v.Contains(StringTable.Get(1990336252))) && xt.Arguments.Contains(file);})) {
			return true;
		}

		return false;
	}

	#region Equals, GetHashCode and Clone

	/// <summary>
	/// Test whether the two XReadOptions are the same.
	/// </summary>
	[Category("Settings"), Description("Test whether the two XReadOptions are the same.")]
	public bool Equals(ReadOptions o)
	{
		// Compares only the fields listed. Others, such as _Resolution, _RichConversion,
		// _AutoDetectSize and _Flags, do not affect equality. The dictionaries and the operation
		// go through object.Equals, which for these collection types compares references.
		return ((object)this == (object)o || (o != null
			&& _LiveForms == o._LiveForms
			&& _LiveLinks == o._LiveLinks
			&& _BookmarkMode == o._BookmarkMode
			&& _ContentSelection == o._ContentSelection
			&& _DefaultFont == o._DefaultFont
			&& object.Equals(_PageSettings, o._PageSettings)
			&& _FrameNumber == o._FrameNumber
			&& _EnableMacros == o._EnableMacros
			&& object.Equals(_DocOptions, o._DocOptions)
			&& (_ErrorHandling == o._ErrorHandling)
			&& (_Repair == o._Repair)
			&& (_ExtOrPath == o._ExtOrPath)
			&& (_ImportLog == o._ImportLog)
			&& (_DistinctFormValues == o._DistinctFormValues)
			&& object.Equals(_OpenOfficeParams, o._OpenOfficeParams)
			&& object.Equals(_OfficeParams, o._OfficeParams)
			&& object.Equals(_Operation, o._Operation)
			&& (_Password == o._Password)
			&& (_PreserveTransparency == o._PreserveTransparency)
			&& (_Module == o._Module)
			&& (_SkipRevisions == o._SkipRevisions)
			&& (_Timeout == o._Timeout)
		));
	}

	/// <summary>
	/// Test whether the two read options are the same.
	/// </summary>
	[Category("Settings"), Description("Test whether the two read options are the same.")]
	public override bool Equals(object obj)
	{
		// Any non-ReadOptions object becomes null and compares unequal.
		return Equals(obj as ReadOptions);
	}

	/// <summary>
	/// A hash code for the XReadOption.
	/// </summary>
	[Category("Settings"), Description("A hash code for the XReadOption.")]
	public override int GetHashCode()
	{
		// Hashes the same fields Equals compares, with nulls counting as 0, so equal objects get
		// equal hashes.
		int h = 17;

		NumberParser.CombineHash(ref h, _LiveForms.GetHashCode());
		NumberParser.CombineHash(ref h, _LiveLinks.GetHashCode());
		NumberParser.CombineHash(ref h, _BookmarkMode.GetHashCode());
		NumberParser.CombineHash(ref h, _ContentSelection.GetHashCode());
		NumberParser.CombineHash(ref h, _DefaultFont == null ? 0 : _DefaultFont.GetHashCode());
		NumberParser.CombineHash(ref h, _PageSettings == null ? 0 : _PageSettings.GetHashCode());
		NumberParser.CombineHash(ref h, _FrameNumber.GetHashCode());
		NumberParser.CombineHash(ref h, _EnableMacros.GetHashCode());
		NumberParser.CombineHash(ref h, _DocOptions == null ? 0 : _DocOptions.GetHashCode());
		NumberParser.CombineHash(ref h, _ErrorHandling.GetHashCode());
		NumberParser.CombineHash(ref h, _Repair.GetHashCode());
		NumberParser.CombineHash(ref h, _ExtOrPath == null ? 0 : _ExtOrPath.GetHashCode());
		NumberParser.CombineHash(ref h, _ImportLog == null ? 0 : _ImportLog.GetHashCode());
		NumberParser.CombineHash(ref h, _DistinctFormValues.GetHashCode());
		NumberParser.CombineHash(ref h, _OpenOfficeParams == null ? 0 : _OpenOfficeParams.GetHashCode());
		NumberParser.CombineHash(ref h, _OfficeParams == null ? 0 : _OfficeParams.GetHashCode());
		NumberParser.CombineHash(ref h, _Operation == null ? 0 : _Operation.GetHashCode());
		NumberParser.CombineHash(ref h, _Password == null ? 0 : _Password.GetHashCode());
		NumberParser.CombineHash(ref h, _PreserveTransparency.GetHashCode());
		NumberParser.CombineHash(ref h, _Module.GetHashCode());
		NumberParser.CombineHash(ref h, _SkipRevisions.GetHashCode());
		NumberParser.CombineHash(ref h, _Timeout.GetHashCode());
		return h;
	}

	/// <summary>
	/// Clone the XReadOption.
	/// </summary>
	[Category("Settings")]
	public ReadOptions Clone()
	{
		// Fields not copied below keep the constructor defaults, among them _Operation (null),
		// _Resolution, _RichConversion and _Flags.
		ReadOptions o = new ReadOptions();

		o._LiveForms = _LiveForms;
		o._LiveLinks = _LiveLinks;
		o._BookmarkMode = _BookmarkMode;
		o._ContentSelection = _ContentSelection;
		o._DefaultFont = _DefaultFont;
		// PageSettings is cloned, so changing the copy's rectangle leaves this one unchanged.
		o._PageSettings = _PageSettings == null ? null : _PageSettings.Clone();
		o._FrameNumber = _FrameNumber;
		o._EnableMacros = _EnableMacros;
		o._DocOptions = null;

		// Each dictionary is rebuilt with the same keys and values; the values themselves are
		// shared.
		if (_DocOptions != null) {
			o._DocOptions = new ListDictionary();
			foreach (DictionaryEntry de in _DocOptions)
				o._DocOptions.Add(de.Key, de.Value);
		}

		o._ErrorHandling = _ErrorHandling;
		o._Repair = _Repair;
		o._ExtOrPath = _ExtOrPath;
		o._ImportLog = _ImportLog;
		o._DistinctFormValues = _DistinctFormValues;

		o._OpenOfficeParams = null;
		if (_OpenOfficeParams != null) {
			o._OpenOfficeParams = new ListDictionary();
			foreach (DictionaryEntry de in _OpenOfficeParams)
				o._OpenOfficeParams.Add(de.Key, de.Value);
		}

		o._OfficeParams = null;
		if (_OfficeParams != null) {
			o._OfficeParams = new Dictionary<string, string>();
			foreach (KeyValuePair<string, string> de in _OfficeParams)
				o._OfficeParams.Add(de.Key, de.Value);
		}

		o._Password = _Password;
		o._PreserveTransparency = _PreserveTransparency;
		o._Module = _Module;
		o._SkipRevisions = _SkipRevisions;
		o._Timeout = _Timeout;

		return o;
	}
	#endregion

	/// <summary>
	/// Gives PageLoader access to a Document3 through ReportSink methods, each forwarding to the
	/// document member it calls.
	/// </summary>
	internal sealed class DocumentAdapter : ReportSink
	{
		private Document3 _doc;

		public DocumentAdapter(Document3 doc)
		{
			_doc = doc;
		}

		public int GetPageIndex() { return _doc.Page; }

		public void SetPageIndex(int value) { _doc.Page = value; }

		public int GetSourceKind() { return _doc.Root; }

		public int GetStatus() { return _doc.PageNumber; }

		public void SetStatus(int value) { _doc.PageNumber = value; }

		public int GetDocumentId() { return _doc.PageCount; }

		public NativeOptions.BoxData GetMediaBox() { return new NativeOptions.BoxData(_doc.MediaBox.Data); }

		public void ProcessPage(int id)
		{
			_doc.ProcessPage(id);
		}

		public string OpenFile(string path, string password, bool flag, IBrowserSession session)
		{
			// The session's OpenScope result is cast to ReadOptions; OptionsAdapter returns its
			// options object there.
			return _doc.ReadPdf(path, password, flag, (ReadOptions)session.OpenScope());
		}

		public void ReadFile(string path, IBrowserSession session)
		{
			// The session argument is not used.
			_doc.ReadFile(path, false);
		}

		public string GetInfo(int id, string key)
		{
			return _doc.GetInfo(id, key);
		}

		public int ReadInt(int id, string key)
		{
			return _doc.ReadInt(id, key);
		}

		public double ReadDouble(int id, string key)
		{
			return _doc.ReadDouble(id, key);
		}

		public void WriteValue(int id, string key, string value)
		{
			_doc.WriteValue(id, key, value);
		}

		public void WriteValue(int id, string key, int value)
		{
			_doc.WriteValue(id, key, value);
		}

		public void WriteValue(int id, string key, double value)
		{
			_doc.WriteValue(id, key, value);
		}

		public void WriteValue(int id, string key, DateTime value)
		{
			_doc.WriteValue(id, key, value);
		}

		public int GetCodePageIndex(string name)
		{
			return _doc.GetCodePageIndex(name);
		}

		public int AddFont(string name, CharsetKind charset, bool vertical, bool embed)
		{
			return _doc.AddFont(name, charset, vertical, embed);
		}

		public int GetNameIndex(string name)
		{
			return _doc.GetNameIndex(name);
		}

		public int CountItems()
		{
			// Visits the document outline with a ChildNode and returns the count it gathered.
			ChildNode node = ChildNode.Create();
			_doc.Outline.Visit(node);
			return node.Count;
		}
	}

	/// <summary>
	/// Exposes a ReadOptions through IBrowserSession; each method returns the options property it
	/// names in its body.
	/// </summary>
	private sealed class OptionsAdapter : IBrowserSession
	{
		private ReadOptions _options;

		public OptionsAdapter(ReadOptions options)
		{
			_options = options;
		}

		/// <summary>
		/// Returns the options object itself, which DocumentAdapter.OpenFile casts back to
		/// ReadOptions.
		/// </summary>
		public IDisposable OpenScope() { return _options; }

		public BookmarkMode GetHeaders() { return _options.BookmarkMode; }

		public ContentSelection GetCookies() { return _options.ContentSelection; }

		public string GetUserAgent() { return _options.Password; }

		public int GetTimeout() { return _options.Timeout; }

		public bool IsSecure() { return _options.EnableMacros; }

		public bool IsRedirected() { return _options.DistinctFormValues; }

		public long GetContentLength() { return _options.Frame; }

		public bool IsCached() { return _options.LiveFormFields; }

		public Dictionary<string, string> GetFormFields() { return _options.OfficeParams; }

		public bool HasCredentials() { return _options.RichConversion; }
	}
}
