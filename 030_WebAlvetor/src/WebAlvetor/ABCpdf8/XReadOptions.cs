/*
 * Holds the settings for reading a source into a Doc and routes each read to a format-specific
 * importer. The internal Read overloads clear the Doc and call a private Read that picks a
 * ReadModuleType, sniffing one through GetReadModule when the module is Default. It then
 * dispatches to a PDF, EPS, SWF, XPS, SVG, Office or raster importer, staging bytes or streams in
 * temporary files where an importer needs a path. The NewImageFrom* methods instead build an
 * XImage whose content AddImageObject later places into a Doc by the same module. A caller-set
 * Operation is reused by each import rather than disposed there, and Dispose releases it.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Operations;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf8
{
	///<summary><para>Specifies details to be used for reading a source.</para></summary>
	[Category("Settings"), Description("Settings for read operations.")]
	internal sealed class XReadOptions : IDisposable
	{
		/// <summary>
		/// Default means the module is chosen per source by GetReadModule; the chosen module is
		/// kept in a local and never written back here.
		/// </summary>
		private ReadModuleType _readModule;
		private BookmarkType _bookmarks;
		private string _password;
		private string _fileExtension;
		private bool _makeFieldNamesUnique = true;
		private bool _preserveTransparency;
		/// <summary>
		/// Milliseconds. It is passed as is to PrintToXps and ImportAny and converted to ticks for
		/// SwfImportOperation; NewImageFromXpsAny and NewImageFromOpenOffice reject zero or
		/// negative values.
		/// </summary>
		private int _timeout;
		private bool _enableMSOfficeMacros;
		/// <summary>
		/// Caller-supplied import operation. When set, it must be of the type the module expects,
		/// it is reused by every import, and only Dispose releases it.
		/// </summary>
		private Operation _operation;
		/// <summary>
		/// Exposed as Frame; GetSwfImportOperation clamps it to at least 1, so 0 or a negative
		/// value selects the first frame.
		/// </summary>
		private long _elapsedFrameCount;
		/// <summary>
		/// Seeded with the default conversion parameters by the constructor.
		/// </summary>
		private ListDictionary _openOfficeParams;
		private bool _addForms;
		private ListDictionary _epsParams;
		/// <summary>
		/// Letter-sized by default; passed to the SVG reader and, when not null, used as the
		/// starting page size for SWF imports before aspect fitting.
		/// </summary>
		private XRect _defaultRect;
		/// <summary>
		/// Helvetica by default; the text reader falls back to Times-New-Roman only when this has
		/// been set to null.
		/// </summary>
		private string _defaultFont;
		private XTextStyle _defaultTextStyle;
		/// <summary>
		/// Bit set of ImageLoadFlagsType values, changed one mask at a time through SetLoadFlags or
		/// replaced whole through LoadFlags.
		/// </summary>
		private ImageLoadFlagsType _loadFlags;
		/// <summary>
		/// Cleared at the start of each private Read and replaced after each AddImageObject by the
		/// doc's readlog info, with an empty log stored as null.
		/// </summary>
		private string _log;
		private bool _extraChecks;
		private ErrorHandlingType _errorOption;

		///<summary><para>Constructor for a XReadOptions.</para></summary>
		[Description("XReadOptions constructor.")]
		[Category("Settings")]
		public XReadOptions()
		{
			_readModule = ReadModuleType.Default;
			// 60000 milliseconds is one minute.
			_timeout = 60000;
			_openOfficeParams = OfficeConversionParameters.NewDefaultParameters();
			_defaultRect = new XRect("Letter");
			_defaultFont = "Helvetica";
			_errorOption = ErrorHandlingType.OutputUntilError;
		}

		///<summary><para>Disposes of a XReadOptions.</para></summary>
		[Description("Dispose of the XReadOptions."), Category("Settings")]
		public void Dispose()
		{
			// Only the Operation is released here, so an Operation assigned by the caller is
			// disposed with these options. Nulling the field makes a second Dispose do nothing.
			if (_operation != null) {
				_operation.Dispose();
				_operation = null;
			}
		}

		/// <summary>
		/// Specifies which reading sub-module to use.
		/// </summary>
		[Category("Settings"), Description("The module to use.")]
		public ReadModuleType ReadModule
		{
			get
			{
				return _readModule;
			}
			set
			{
				_readModule = value;
			}
		}

		/// <summary>
		/// Determines how bookmarks are constructed when reading documents.
		/// </summary>
		[Description("Bookmark creation strategy.")]
		[Category("Settings")]
		public BookmarkType Bookmarks
		{
			get
			{
				return _bookmarks;
			}
			set
			{
				_bookmarks = value;
			}
		}

		/// <summary>
		/// Controls what to do in the event of an error when reading. 
		/// </summary>
		[Category("Settings"), Description("The error-handling option.")]
		public ErrorHandlingType ErrorHandling
		{
			get
			{
				return _errorOption;
			}
			set
			{
				_errorOption = value;
			}
		}

		/// <summary>
		/// Specifies the password to require when reading a PDF file.
		/// </summary>
		[Description("The password needed to read the source."), Category("Settings")]
		public string Password
		{
			get
			{
				return _password;
			}
			set
			{
				_password = value;
			}
		}

		/// <summary>
		/// Specifies the extension to use when naming temporary files.
		/// </summary>
		[Category("Settings"), Description("The file extension when the source is specified not with a path or a file name.")]
		public string FileExtension
		{
			get
			{
				return _fileExtension;
			}
			set
			{
				_fileExtension = value;
			}
		}

		/// <summary>
		/// Used to output a log. Note: this property is only setable in a call to Read. 
		/// </summary>
		[Category("Settings"), Description("The import warning and information log.")]
		public string Log
		{
			get
			{
				return _log;
			}
			// Internal set, so callers can only read the log left by the last read or add.
			internal set
			{
				_log = value;
			}
		}

		/// <summary>
		/// Specifies whether the importer will attempt to preserve the transparency
		/// of a PNG, TIFF or PDF image.
		/// </summary>
		[Category("Settings"), Description("Indicates whether the transparency of raster images should be preserved.")]
		public bool PreserveTransparency
		{
			get
			{
				return _preserveTransparency;
			}
			set
			{
				_preserveTransparency = value;
			}
		}

		/// <summary>
		/// Controls how much time the importer gives for external conversion processes.
		/// </summary>
		[Description("The timeout for external components."), Category("Settings")]
		public int Timeout
		{
			get
			{
				return _timeout;
			}
			set
			{
				_timeout = value;
			}
		}

		/// <summary>
		/// Controls macro execution and macro-security warnings when Microsoft Word and Excel read documents.
		/// </summary>
		[Category("Settings"), Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros
		{
			get
			{
				return _enableMSOfficeMacros;
			}
			set
			{
				_enableMSOfficeMacros = value;
			}
		}

		/// <summary>
		/// Whether field names are made unique as values are filled.
		/// </summary>
		[Description("Whether the values of form elements with the same name are distinct."), Category("Settings")]
		public bool MakeFieldNamesUnique
		{
			get
			{
				return _makeFieldNamesUnique;
			}
			set
			{
				_makeFieldNamesUnique = value;
			}
		}

		/// <summary>
		/// Specifies an <see cref="Operation">Operation</see> to subsume the work done by <see cref="XReadOptions"/>.
		/// </summary>
		[Category("Settings"), Description("The Operation to use.")]
		public Operation Operation
		{
			get
			{
				return _operation;
			}
			set
			{
				_operation = value;
			}
		}

		/// <summary>
		/// Frame number to read from a multi-frame image, such as a movie.
		/// </summary>
		[Description("The frame to be read from a multiple frame image such as a movie."), Category("Settings")]
		public long Frame
		{
			get
			{
				return _elapsedFrameCount;
			}
			set
			{
				_elapsedFrameCount = value;
			}
		}

		/// <summary>
		/// Specifies that all imported form fields should be fully live.
		/// </summary>
		[Category("Settings"), Description("Whether form fields should be live.")]
		public bool AddForms
		{
			get
			{
				return _addForms;
			}
			set
			{
				_addForms = value;
			}
		}

		/// <summary>
		/// OpenOffice.org PDF conversion parameter object.
		/// </summary>
		[Category("Settings"), Description("OpenOffice.org PDF conversion control parameters.")]
		public ListDictionary OpenOfficeParameters
		{
			get
			{
				return _openOfficeParams;
			}
			set
			{
				_openOfficeParams = value;
			}
		}

		/// <summary>
		/// If a source document doesn't specify a size, this property is used to populate the value of <see cref="Doc.Rect">Doc.Rect</see>.
		/// </summary>
		[Description("The default document size for documents that do not specify a size."), Category("Settings")]
		public XRect DefaultRect
		{
			get
			{
				return _defaultRect;
			}
			set
			{
				_defaultRect = value;
			}
		}

		/// <summary>
		/// If a source document doesn't specify a font, this property is used if required.
		/// </summary>
		[Category("Settings"), Description("The font to use for text that does not specify a font.")]
		public string DefaultFont
		{
			get
			{
				return _defaultFont;
			}
			set
			{
				_defaultFont = value;
			}
		}

		/// <summary>
		/// When set, its style string replaces the text doc's style in NewImageFromText; when null
		/// that doc gets justification 1 instead.
		/// </summary>
		internal XTextStyle DefaultTextStyle
		{
			get
			{
				return _defaultTextStyle;
			}
			set
			{
				_defaultTextStyle = value;
			}
		}

		/// <summary>
		/// Sets or clears every bit of inType together and leaves other bits alone; with flags A|B,
		/// SetLoadFlags(B, false) leaves just A.
		/// </summary>
		internal void SetLoadFlags(ImageLoadFlagsType inType, bool set)
		{
			if (set) {
				_loadFlags |= inType;
			} else {
				_loadFlags &= ~inType;
			}
		}

		/// <summary>
		/// True only when every bit of inType is set, so a combined mask with one bit missing gives
		/// false; a zero mask always gives true.
		/// </summary>
		internal bool IsLoadFlagSet(ImageLoadFlagsType inType)
		{
			return ((_loadFlags & inType) == inType);
		}

		internal ImageLoadFlagsType LoadFlags
		{
			get
			{
				return _loadFlags;
			}
			set
			{
				_loadFlags = value;
			}
		}

		/// <summary>
		/// Controls whether extra checks are done to import non-compliant PDF documents.
		/// </summary>
		[Category("Settings"), Description("Perform extra checks when reading, for importing non-compliant PDF documents.")]
		public bool ExtraChecks
		{
			get
			{
				return _extraChecks;
			}
			set
			{
				_extraChecks = value;
			}
		}

		#region NonPublic

		/// <summary>
		/// Clearing first keeps content from an earlier read out of the new one. Transcode turns
		/// any failure, argument errors included, into a PDFException.
		/// </summary>
		internal void Read(Doc doc, string path)
		{
			try {
				doc.Clear();
				Read(doc, path, _readModule);
			} catch (Exception e) {
				throw PDFException.Transcode(e);
			}
		}

		/// <summary>
		/// Byte-array counterpart of the path read, with the same clear-then-transcode wrapping.
		/// </summary>
		internal void Read(Doc doc, byte[] data)
		{
			try {
				doc.Clear();
				Read(doc, data, _readModule);
			} catch (Exception e) {
				throw PDFException.Transcode(e);
			}
		}

		/// <summary>
		/// Stream counterpart; the stream is read from its current position.
		/// </summary>
		internal void Read(Doc doc, Stream stream)
		{
			try {
				doc.Clear();
				Read(doc, stream, _readModule);
			} catch (Exception e) {
				throw PDFException.Transcode(e);
			}
		}

		/// <summary>
		/// Imports a file, sniffing a Default module from the file's leading bytes and its
		/// extension.
		/// </summary>
		private void Read(Doc doc, string path, ReadModuleType module)
		{
			_log = null;
			if (path == null) {
				throw new ArgumentNullException("path", "path was null.");
			}
			// A short prefix is enough for the signature checks. GetReadModule is told this data
			// is incomplete, so its raster probe reads the file by path instead of this buffer.
			byte[] data = FileUtils.ReadPartialDataFromFile(path, module == ReadModuleType.Default ? 16 : 1);
			// GetReadModule may leave an image decoded while probing in info; the finally disposes
			// it whether or not the BasicImage case reuses it.
			ReadModuleInfo info = default(ReadModuleInfo);
			try {
				if (module == ReadModuleType.Default) {
					module = GetReadModule(path, data, false, true, ref info);
				}
				switch (module) {
					case ReadModuleType.SwfVector:
						bool dispose;
						// resizeBox true lets the frame event fit the page box to the movie's
						// aspect ratio.
						SwfImportOperation operation = GetSwfImportOperation(null, true, out dispose);
						// The operation may be the caller's shared Operation, so the target Doc is
						// swapped in only for this import and the old one restored in finally.
						Doc oldDoc = operation.Doc;
						try {
							doc.Clear();
							operation.Doc = doc;
							operation.Import(path);
						} finally {
							operation.Doc = oldDoc;
							if (dispose) {
								operation.Dispose();
							}
						}
						// Aligns doc.Rect with the MediaBox of the current page after the import.
						UpdatePageBounds(doc);
						break;
					case ReadModuleType.MSOffice:
						MSOfficeDetails.Importer.Import(doc, path, this);
						break;
					case ReadModuleType.Xps:
						ImportXps(doc, path, true);
						break;
					case ReadModuleType.XpsAny:
						ImportXpsAny(doc, path, true);
						break;
					case ReadModuleType.OpenOffice:
						ImportOpenOffice(doc, path);
						break;
					case ReadModuleType.Svg:
						ImportSVG(doc, path);
						break;
					case ReadModuleType.Pdf:
						// ReadPDFDoc signals failure by returning an error string rather than
						// throwing.
						string error = doc.ReadPDFDoc(path, _password, false, this);
						if (error != null) {
							throw PDFException.Create(error);
						}
						break;
					case ReadModuleType.Eps:
						doc.ReadEPSDoc(path, null, this);
						break;
					case ReadModuleType.BasicImage:
						// Reuses the image decoded during sniffing, if any, rather than decoding
						// the file a second time.
						ImportBasicImage(doc, path, null, null, ref info);
						break;
					default:
						// Modules without a case here, such as Tiff, Text or Wic, raise a
						// PDFException.
						throw PDFException.Create("Unknown ReadModuleType.");
				}
			} finally {
				info.Dispose();
			}
		}

		/// <summary>
		/// Byte-array import; sniffing is told the path is incomplete and the data complete, so the
		/// raster probe decodes this whole buffer.
		/// </summary>
		private void Read(Doc doc, byte[] data, ReadModuleType module)
		{
			_log = null;
			if (data == null) {
				throw new ArgumentNullException("data", "data was null.");
			}
			ReadModuleInfo info = default(ReadModuleInfo);
			try {
				if (module == ReadModuleType.Default) {
					module = GetReadModule(null, data, true, false, ref info);
				}
				switch (module) {
					case ReadModuleType.SwfVector:
						// The read-only MemoryStream wraps the caller's array without copying it,
						// and the stream overload does the SWF import.
						using (MemoryStream stream = new MemoryStream(data, false)) {
							Read(doc, stream, ReadModuleType.SwfVector);
						}
						break;
					case ReadModuleType.MSOffice:
						// The temp file is named with FileExtension, so a null, empty or bare '.'
						// extension is rejected before any file is written.
						EnsureGoodFileExtension(_fileExtension, "MSOffice");
						using (TempFile tf = TempFile.FromData(_fileExtension, data)) {
							MSOfficeDetails.Importer.Import(doc, tf.Path, this);
						}
						break;
					case ReadModuleType.Xps:
						// XPS data always gets a .xps temp file, whatever FileExtension says.
						using (TempFile tf = TempFile.FromData(".xps", data)) {
							ImportXps(doc, tf.Path, true);
						}
						break;
					case ReadModuleType.XpsAny:
						// XpsAny stages the data under FileExtension, which must not be null; an
						// empty string passes this check.
						if (_fileExtension == null) {
							throw PDFException.Create("FileExtension was invalid for ReadModuleType.XpsAny.");
						}
						using (TempFile tf = TempFile.FromData(_fileExtension, data)) {
							ImportXpsAny(doc, tf.Path, true);
						}
						break;
					case ReadModuleType.OpenOffice:
						EnsureGoodFileExtension(_fileExtension, "OpenOffice");
						using (TempFile tf = TempFile.FromData(_fileExtension, data)) {
							ImportOpenOffice(doc, tf.Path);
						}
						break;
					case ReadModuleType.Svg:
						// Falls back to .svg only when FileExtension is null; an empty string is
						// used as given.
						using (TempFile tf = TempFile.FromData(_fileExtension ?? ".svg", data)) {
							ImportSVG(doc, tf.Path);
						}
						break;
					case ReadModuleType.Pdf:
						// PDF bytes are read directly, with no temp file.
						string error = doc.ReadPDFDoc(data, _password, this);
						if (error != null) {
							throw PDFException.Create(error);
						}
						break;
					case ReadModuleType.Eps:
						doc.ReadEPSDoc(null, data, this);
						break;
					case ReadModuleType.BasicImage:
						ImportBasicImage(doc, null, data, null, ref info);
						break;
					default:
						throw PDFException.Create("Unknown ReadModuleType.");
				}
			} finally {
				info.Dispose();
			}
		}

		/// <summary>
		/// Stream import. The stream is never sniffed here: Default, Pdf and Eps copy the remaining
		/// bytes and go through the byte-array read, which does the sniffing.
		/// </summary>
		private void Read(Doc doc, Stream stream, ReadModuleType module)
		{
			_log = null;
			if (stream == null) {
				throw new ArgumentNullException("stream", "stream was null.");
			}
			switch (module) {
				case ReadModuleType.Default:
				case ReadModuleType.Pdf:
				case ReadModuleType.Eps:
					long available;
					byte[] data;
					try {
						// Copies from the current position to the end, which needs a stream that
						// reports Length and Position; any failure here becomes a PDFException.
						available = (stream.Length - stream.Position);
						data = new byte[available];
						stream.ReadAtLeast(data, data.Length, false);
					} catch (Exception e) {
						throw PDFException.Transcode(e);
					}
					// This two-argument Read clears doc again, transcodes errors, and resolves the
					// module from _readModule, not from this case label.
					Read(doc, data);
					break;
				case ReadModuleType.SwfVector:
					bool dispose;
					SwfImportOperation operation = GetSwfImportOperation(null, true, out dispose);
					Doc oldDoc = operation.Doc;
					try {
						doc.Clear();
						operation.Doc = doc;
						// With a FileExtension, the importer gets the absolute URI of a file named
						// dummy with that extension, made full by XPath.GetFullPath; both "swf"
						// and ".swf" give dummy.swf. With none it gets null.
						operation.Import(stream, string.IsNullOrEmpty(_fileExtension) ? null : new Uri(XPath.GetFullPath((_fileExtension[0] == '.' ? "dummy" : "dummy.") + _fileExtension)).AbsoluteUri);
					} finally {
						operation.Doc = oldDoc;
						if (dispose) {
							operation.Dispose();
						}
					}
					UpdatePageBounds(doc);
					break;
				case ReadModuleType.MSOffice:
					EnsureGoodFileExtension(_fileExtension, "MSOffice");
					// The remaining formats copy the stream into a temp file so that path-based
					// importers can read it.
					using (TempFile tf = TempFile.FromStream(_fileExtension, stream)) {
						MSOfficeDetails.Importer.Import(doc, tf.Path, this);
					}
					break;
				case ReadModuleType.Xps:
					using (TempFile tf = TempFile.FromStream(".xps", stream)) {
						ImportXps(doc, tf.Path, true);
					}
					break;
				case ReadModuleType.XpsAny:
					if (_fileExtension == null) {
						throw PDFException.Create("FileExtension was invalid for ReadModuleType.XpsAny.");
					}
					using (TempFile tf = TempFile.FromStream(_fileExtension, stream)) {
						ImportXpsAny(doc, tf.Path, true);
					}
					break;
				case ReadModuleType.OpenOffice:
					EnsureGoodFileExtension(_fileExtension, "OpenOffice");
					using (TempFile tf = TempFile.FromStream(_fileExtension, stream)) {
						ImportOpenOffice(doc, tf.Path);
					}
					break;
				case ReadModuleType.Svg:
					using (TempFile tf = TempFile.FromStream(_fileExtension ?? ".svg", stream)) {
						ImportSVG(doc, tf.Path);
					}
					break;
				// Raster streams are decoded directly with no sniffing, and the decoded image is
				// disposed once its frames are on pages.
				case ReadModuleType.BasicImage: {
						ReadModuleInfo info = default(ReadModuleInfo);
						try {
							ImportBasicImage(doc, null, null, stream, ref info);
						} finally {
							info.Dispose();
						}
					}
					break;
				default:
					throw PDFException.Create("Unknown ReadModuleType.");
			}
		}

		/// <summary>
		/// Builds an XImage that describes the file, using the stored module with no sniffing; most
		/// formats put content into a Doc only when AddImageObject runs.
		/// </summary>
		internal XImage NewImageFromFile(string path)
		{
			// Only a non-Default module rejects a null path here; Default hands it on to SetFile.
			if (_readModule != ReadModuleType.Default && path == null) {
				throw new ArgumentNullException("path", "path was null.");
			}
			switch (_readModule) {
				case ReadModuleType.SwfVector:
					// A caller Operation of the wrong type is rejected now rather than later in
					// AddImageObject.
					if (_operation != null && !(_operation is SwfImportOperation)) {
						throw PDFException.Create("Operation was not SwfImportOperation for ReadModuleType.SwfVector.");
					}
					// The file is opened only to parse the SWF header; mReadPath is recorded so
					// AddImageObject imports the movie from the path after this stream closes.
					using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read)) {
						XImage image = NewImageFromSwfStream(stream);
						image.mReadPath = path;
						return image;
					}
				case ReadModuleType.Xps:
					if (_operation != null && !(_operation is XpsImportOperation)) {
						throw PDFException.Create("Operation was not XpsImportOperation for ReadModuleType.Xps.");
					}
					return NewImageFromXpsFile(path);
				case ReadModuleType.XpsAny:
					if (_operation != null && !(_operation is XpsImportOperation)) {
						throw PDFException.Create("Operation was not XpsImportOperation for ReadModuleType.XpsAny.");
					}
					return NewImageFromXpsAny(path);
				case ReadModuleType.MSOffice:
					return NewImageFromMSOffice(path);
				case ReadModuleType.OpenOffice:
					return NewImageFromOpenOffice(path);
				case ReadModuleType.Svg:
					return NewImageFromSVG(path);
				case ReadModuleType.Pdf:
					return NewImageFromPdf(path, false);
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.QuickTimeGraphics:
				case ReadModuleType.Gdi:
				case ReadModuleType.Jbig2:
				case ReadModuleType.PhotoShop:
				case ReadModuleType.DigitalNative:
				case ReadModuleType.ImageMagick:
				case ReadModuleType.QuickTimeMovie:
				case ReadModuleType.Wic:
				// These modules leave decoding to XImage.SetFile, and mReadOptions links the image
				// back to these options for later use.
				case ReadModuleType.FlashPix: {
						XImage image = new XImage();
						image.SetFile(path, this);
						image.mReadOptions = this;
						return image;
					}
				case ReadModuleType.Text:
					// Text is read and laid out into a Doc before the file closes.
					using (FileStream stream = System.IO.File.Open(path, FileMode.Open, FileAccess.Read)) {
						return NewImageFromText(stream);
					}
				default:
					throw PDFException.Create("Unknown ReadModuleType.");
			}
		}

		/// <summary>
		/// Same dispatch as NewImageFromFile for an in-memory source, staging temp files where a
		/// path is needed.
		/// </summary>
		internal XImage NewImageFromData(byte[] data)
		{
			if (_readModule != ReadModuleType.Default && data == null) {
				throw new ArgumentNullException("data", "data was null.");
			}
			switch (_readModule) {
				case ReadModuleType.SwfVector:
					if (_operation != null && !(_operation is SwfImportOperation)) {
						throw PDFException.Create("Operation was not SwfImportOperation for ReadModuleType.SwfVector.");
					}
					// On success the MemoryStream is not disposed: it becomes mReadStream so
					// AddImageObject can import from it later. It is disposed only if header
					// parsing fails.
					MemoryStream stream = new MemoryStream(data, false);
					XImage image;
					try {
						image = NewImageFromSwfStream(stream);
					} catch {
						stream.Dispose();
						throw;
					}
					image.mReadStream = stream;
					return image;
				case ReadModuleType.Xps:
					if (_operation != null && !(_operation is XpsImportOperation)) {
						throw PDFException.Create("Operation was not XpsImportOperation for ReadModuleType.Xps.");
					}
					// Detach keeps the temp file past the using block, and mOwnPath marks the
					// image as holding it.
					using (TempFile tf = TempFile.FromData(".xps", data)) {
						image = NewImageFromXpsFile(tf.Path);
						image.mReadPath = tf.Detach();
						image.mOwnPath = true;
						return image;
					}
				case ReadModuleType.XpsAny:
					if (_operation != null && !(_operation is XpsImportOperation)) {
						throw PDFException.Create("Operation was not XpsImportOperation for ReadModuleType.XpsAny.");
					}
					if (_fileExtension == null) {
						throw PDFException.Create("FileExtension was invalid for ReadModuleType.XpsAny.");
					}
					using (TempFile tf = TempFile.FromData(_fileExtension, data)) {
						// An .xps source is read in place, so the image takes over this temp file.
						// Other sources are printed to an XPS temp file that the image already owns.
						image = NewImageFromXpsAny(tf.Path);
						if (image.mReadPath == tf.Path) {
							image.mReadPath = tf.Detach();
							image.mOwnPath = true;
						}
						return image;
					}
				case ReadModuleType.MSOffice:
					EnsureGoodFileExtension(_fileExtension, "MSOffice");
					using (TempFile tf = TempFile.FromData(_fileExtension, data)) {
						// The Office source is converted into a Doc while the temp file exists;
						// the image holds that Doc, so the temp file can go when the block ends.
						return NewImageFromMSOffice(tf.Path);
					}
				case ReadModuleType.OpenOffice:
					EnsureGoodFileExtension(_fileExtension, "OpenOffice");
					using (TempFile tf = TempFile.FromData(_fileExtension, data)) {
						return NewImageFromOpenOffice(tf.Path);
					}
				case ReadModuleType.Svg:
					using (TempFile tf = TempFile.FromData(_fileExtension ?? ".svg", data)) {
						return NewImageFromSVG(tf.Path);
					}
				case ReadModuleType.Pdf:
					using (TempFile tf = TempFile.FromData(".pdf", data)) {
						// The PDF temp file is detached and handed over with takeOwnership, so
						// NewImageFromPdf either deletes it on failure or ties it to the Doc.
						return NewImageFromPdf(tf.Detach(), true);
					}
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.QuickTimeGraphics:
				case ReadModuleType.Gdi:
				case ReadModuleType.Jbig2:
				case ReadModuleType.PhotoShop:
				case ReadModuleType.DigitalNative:
				case ReadModuleType.ImageMagick:
				case ReadModuleType.QuickTimeMovie:
				case ReadModuleType.Wic:
				case ReadModuleType.FlashPix: {
						image = new XImage();
						image.SetData(data, this);
						image.mReadOptions = this;
						return image;
					}
				case ReadModuleType.Text:
					return NewImageFromText(data);
				default:
					throw PDFException.Create("Unknown ReadModuleType.");
			}
		}

		/// <summary>
		/// Same dispatch as NewImageFromData, but for SWF and raster modules the caller's stream is
		/// kept by the image, so it must stay open until AddImageObject.
		/// </summary>
		internal XImage NewImageFromStream(Stream stream)
		{
			if (_readModule != ReadModuleType.Default && stream == null) {
				throw new ArgumentNullException("stream", "stream was null.");
			}
			switch (_readModule) {
				case ReadModuleType.SwfVector:
					if (_operation != null && !(_operation is SwfImportOperation)) {
						throw PDFException.Create("Operation was not SwfImportOperation for ReadModuleType.SwfVector.");
					}
					// The caller's stream is stored, not copied; NewImageFromSwfStream rewinds it
					// to position 0 first.
					XImage image = NewImageFromSwfStream(stream);
					image.mReadStream = stream;
					return image;
				case ReadModuleType.Xps:
					if (_operation != null && !(_operation is XpsImportOperation)) {
						throw PDFException.Create("Operation was not XpsImportOperation for ReadModuleType.Xps.");
					}
					using (TempFile tf = TempFile.FromStream(".xps", stream)) {
						image = NewImageFromXpsFile(tf.Path);
						image.mReadPath = tf.Detach();
						image.mOwnPath = true;
						return image;
					}
				case ReadModuleType.XpsAny:
					if (_operation != null && !(_operation is XpsImportOperation)) {
						throw PDFException.Create("Operation was not XpsImportOperation for ReadModuleType.XpsAny.");
					}
					if (_fileExtension == null) {
						throw PDFException.Create("FileExtension was invalid for ReadModuleType.XpsAny.");
					}
					using (TempFile tf = TempFile.FromStream(_fileExtension, stream)) {
						image = NewImageFromXpsAny(tf.Path);
						if (image.mReadPath == tf.Path) {
							image.mReadPath = tf.Detach();
							image.mOwnPath = true;
						}
						return image;
					}
				case ReadModuleType.MSOffice:
					EnsureGoodFileExtension(_fileExtension, "MSOffice");
					using (TempFile tf = TempFile.FromStream(_fileExtension, stream)) {
						return NewImageFromMSOffice(tf.Path);
					}
				case ReadModuleType.OpenOffice:
					EnsureGoodFileExtension(_fileExtension, "OpenOffice");
					using (TempFile tf = TempFile.FromStream(_fileExtension, stream)) {
						return NewImageFromOpenOffice(tf.Path);
					}
				case ReadModuleType.Svg:
					using (TempFile tf = TempFile.FromStream(_fileExtension ?? ".svg", stream)) {
						return NewImageFromSVG(tf.Path);
					}
				case ReadModuleType.Pdf:
					using (TempFile tf = TempFile.FromStream(".pdf", stream)) {
						return NewImageFromPdf(tf.Detach(), true);
					}
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.QuickTimeGraphics:
				case ReadModuleType.Gdi:
				case ReadModuleType.Jbig2:
				case ReadModuleType.PhotoShop:
				case ReadModuleType.DigitalNative:
				case ReadModuleType.ImageMagick:
				case ReadModuleType.QuickTimeMovie:
				case ReadModuleType.Wic:
				case ReadModuleType.FlashPix:
					// SetStream receives the caller's stream directly.
					image = new XImage();
					image.SetStream(stream, this);
					image.mReadOptions = this;
					return image;
				case ReadModuleType.Text:
					return NewImageFromText(stream);
				default:
					throw PDFException.Create("Unknown ReadModuleType.");
			}
		}

		/// <summary>
		/// True exactly for the modules that NewImageFrom* hand to XImage's own loaders and
		/// AddImageObject adds with AddImageObj; SWF, XPS, Text and the document formats give
		/// false.
		/// </summary>
		internal bool IsUnmanaged
		{
			get
			{
				return _readModule == ReadModuleType.Eps ||
					_readModule == ReadModuleType.Default ||
					_readModule == ReadModuleType.BasicImage ||
					_readModule == ReadModuleType.Tiff ||
					_readModule == ReadModuleType.QuickTimeGraphics ||
					_readModule == ReadModuleType.Gdi ||
					_readModule == ReadModuleType.Jbig2 ||
					_readModule == ReadModuleType.PhotoShop ||
					_readModule == ReadModuleType.DigitalNative ||
					_readModule == ReadModuleType.ImageMagick ||
					_readModule == ReadModuleType.QuickTimeMovie ||
					_readModule == ReadModuleType.Wic ||
					_readModule == ReadModuleType.FlashPix;
			}
		}

		internal int AddImageObject(Doc doc, XImage image)
		{
			// The PreserveTransparency setting is the transparency flag.
			return AddImageObject(doc, image, _preserveTransparency);
		}

		/// <summary>
		/// Adds an image made by a NewImageFrom* method to doc, returns the ID of the added object,
		/// and reloads Log from that object's readlog. It switches on the current module, so the
		/// module should match the one that built the image, whose fields it relies on.
		/// </summary>
		internal int AddImageObject(Doc doc, XImage image, bool transparent)
		{
			int retval = 0;
			switch (_readModule) {
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.QuickTimeGraphics:
				case ReadModuleType.Gdi:
				case ReadModuleType.Jbig2:
				case ReadModuleType.PhotoShop:
				case ReadModuleType.DigitalNative:
				case ReadModuleType.ImageMagick:
				case ReadModuleType.QuickTimeMovie:
				case ReadModuleType.Wic:
				case ReadModuleType.FlashPix:
					retval = doc.AddImageObj(image, transparent);
					break;
				case ReadModuleType.SwfVector: {
						// The ProcessedObject handler writes the ID of the imported frame's object
						// into this one-element array; it stays 0 if no frame object succeeded.
						int[] idRef = new int[1];
						bool dispose;
						// resizeBox false keeps the target doc's page box when placing the movie.
						SwfImportOperation operation = GetSwfImportOperation(idRef, false, out dispose);
						Doc oldDoc = operation.Doc;
						try {
							operation.Doc = doc;
							// Images from NewImageFromFile carry a path; those from data or a
							// stream carry mReadStream instead.
							if (image.mReadPath != null) {
								operation.Import(image.mReadPath);
							} else {
								operation.Import(image.mReadStream, string.IsNullOrEmpty(_fileExtension) ? null : new Uri(XPath.GetFullPath((_fileExtension[0] == '.' ? "dummy" : "dummy.") + _fileExtension)).AbsoluteUri);
							}
						} finally {
							operation.Doc = oldDoc;
							if (dispose) {
								operation.Dispose();
							}
						}
						retval = idRef[0];
					}
					break;
				case ReadModuleType.Xps:
					// Passes image.Frame as the page to import without clearing doc; retval stays
					// 0 for the XPS cases.
					ImportXps(doc, image.mReadPath, false, image.Frame);
					break;
				case ReadModuleType.XpsAny:
					ImportXpsAny(doc, image.mReadPath, false, image.Frame);
					break;
				case ReadModuleType.OpenOffice:
				case ReadModuleType.Pdf:
				case ReadModuleType.Svg:
				case ReadModuleType.MSOffice:
					// These formats were converted into mReadDoc when the image was made.
					if (image.mReadDoc == null) {
						throw PDFException.Create("Invalid operation for ReadModuleType.");
					}
					if (image.mReadDoc != null) {
						// Form fields and the current page's annotations are stamped in the source
						// doc before AddImageDoc copies the page; this changes mReadDoc itself and
						// runs again on every add.
						image.mReadDoc.Form.Stamp();
						Page pobj = image.mReadDoc.ObjectSoup[image.mReadDoc.Page] as Page;
						if (pobj != null) {
							Annotation[] anots = pobj.GetAnnotations();
							for (int i = 0; i < anots.Length; i++) {
								anots[i].Stamp();
							}
						}
					}
					// Only PDF passes the source doc's Rect as the third argument; the other
					// document formats pass null.
					retval = doc.AddImageDoc(image.mReadDoc, image.Frame, _readModule == ReadModuleType.Pdf ? image.mReadDoc.Rect : null) + 0;
					break;
				case ReadModuleType.Text:
					if (image.mReadDoc == null) {
						throw PDFException.Create("Invalid operation for ReadModuleType.");
					}
					// Text passes its Rect, which NewImageFromText left at the first frame's text
					// rect.
					retval = doc.AddImageDoc(image.mReadDoc, image.Frame, image.mReadDoc.Rect) + 0;
					break;
				default:
					throw PDFException.Create("Unknown ReadModuleType.");
			}
			// Log is replaced after every add, and an empty readlog becomes null, so callers need
			// to test only for null.
			_log = doc.GetInfo(retval, "readlog");
			if (_log == "") {
				_log = null;
			}
			return retval;
		}

		/// <summary>
		/// Rewinds the stream and parses only the SWF header to fill the frame count, rate and
		/// size; the movie itself is imported later.
		/// </summary>
		private XImage NewImageFromSwfStream(Stream stream)
		{
			if (stream.Position != 0) {
				stream.Seek(0, SeekOrigin.Begin);
			}
			WebAlvetor.FlashEngine.SwfHeader header = new WebAlvetor.FlashEngine.SwfHeader();
			int totalFrameCount;
			using (WebAlvetor.FlashEngine.SwfReader swfReader = new WebAlvetor.FlashEngine.SwfReader(stream, true)) {
				// ReadFullHeader reports failure as a message string, which becomes a
				// PDFException.
				string fail = swfReader.ReadFullHeader(ref header, out totalFrameCount);
				if (fail != null) {
					throw PDFException.Create(fail);
				}
			}
			XImage image = new XImage() {
				mReadOptions = this,
				mFrameCount = header.FrameCount,
				mFrameRate = header.FrameRate.Float,
				mWidth = header.FrameBounds.Width,
				mHeight = header.FrameBounds.Height,
				mHRes = 1920,
				mVRes = 1920,
			};
			return image;
		}

		/// <summary>
		/// Measures an XPS file without keeping its content. A throwaway import reports events that
		/// record the document and page counts and the page size, then cancels at page content.
		/// </summary>
		private XImage NewImageFromXpsFile(string path)
		{
			XImage image = null;
			ProcessingObjectEventHandler onProcessingObject = delegate(object sender, ProcessingObjectEventArgs e) {
				switch (e.Info.SourceType) {
					case ProcessingSourceType.Document:
						// A missing count is recorded as 0.
						image.mDocCount = e.Info.DocCount ?? 0;
						if (e.Info.DocNumber != null && e.Info.DocNumber > 1) {
							e.Info.DocNumber = null;
						}
						break;
					case ProcessingSourceType.Page:
						image.mPageCount = e.Info.PageCount ?? 0;
						if (e.Info.PageNumber != null && e.Info.PageNumber > 1) {
							e.Info.PageNumber = null;
						}
						break;
					case ProcessingSourceType.PageContent:
						image.mWidth = e.Info.Width ?? 0;
						image.mHeight = e.Info.Height ?? 0;
						image.mHRes = 96;
						image.mVRes = 96;
						// Cancelling here stops the import once a page size is known; the counts
						// stay from the earlier Document and Page events.
						e.Cancel = true;
						break;
				};
			};
			Doc doc = null;
			XpsImportOperation importer = null;
			try {
				importer = new XpsImportOperation();
				importer.ProcessingObject += onProcessingObject;
				doc = new Doc();
				// image is created before Import because the event handler captures it and writes
				// into it.
				image = new XImage();
				importer.Import(doc, path);
			} catch {
				if (image != null) {
					image.Dispose();
				}
				throw;
			} finally {
				if (importer != null) {
					importer.Dispose();
				}
				if (doc != null) {
					doc.Dispose();
				}
			}
			image.mReadOptions = this;
			// The source path is what AddImageObject imports from later.
			image.mReadPath = path;
			return image;
		}

		/// <summary>
		/// .xps paths, matched case-insensitively, are measured in place; any other file is first
		/// printed into a new XPS temp file, which the image then takes over.
		/// </summary>
		private XImage NewImageFromXpsAny(string path)
		{
			if (path.EndsWith(".xps", StringComparison.OrdinalIgnoreCase)) {
				return NewImageFromXpsFile(path);
			}

			if (_timeout <= 0) {
				throw PDFException.Create("Timeout was not positive.");
			}

			Doc doc = null;
			TempFile xpsFile = new TempFile(".xps");
			try {
				doc = new Doc();
				XUtils.PrintToXps(doc.mDoc, _timeout, path, xpsFile.Path, "Microsoft XPS Document Writer", _password, _enableMSOfficeMacros);
				// Keeps the Doc alive until PrintToXps returns, since only its inner mDoc is
				// passed.
				GC.KeepAlive(doc);
				XImage image = NewImageFromXpsFile(xpsFile.Path);
				image.mReadPath = xpsFile.Detach();
				image.mOwnPath = true;
				return image;
			} finally {
				xpsFile.Dispose();
				if (doc != null) {
					doc.Dispose();
				}
			}
		}

		/// <summary>
		/// Converts into a new Doc and wraps it; the Doc is not disposed here because the image
		/// holds it as mReadDoc.
		/// </summary>
		private XImage NewImageFromOpenOffice(string path)
		{
			if (_timeout <= 0) {
				throw PDFException.Create("Timeout was not positive.");
			}

			Doc doc = new Doc();
			ImportOpenOffice(doc, path);
			return NewImageFromPdf(doc);
		}

		private XImage NewImageFromSVG(string path)
		{
			// Same pattern as the OpenOffice path: convert into a Doc the image keeps.
			Doc doc = new Doc();
			ImportSVG(doc, path);
			return NewImageFromPdf(doc);
		}

		private XImage NewImageFromMSOffice(string path)
		{
			Doc doc = new Doc();
			MSOfficeDetails.Importer.Import(doc, path, this);
			return NewImageFromPdf(doc);
		}

		/// <summary>
		/// Reads the PDF with fresh options limited to the Pdf module and this password, so other
		/// settings such as a caller Operation do not apply.
		/// </summary>
		private XImage NewImageFromPdf(string path, bool takeOwnership)
		{
			Doc doc = null;
			try {
				doc = new Doc();
				using (XReadOptions options = new XReadOptions()) {
					options.ReadModule = ReadModuleType.Pdf;
					options.Password = _password;
					doc.Read(path, options);
				}
			} catch {
				// A handed-over file is deleted on failure, since no Doc will hold it.
				if (takeOwnership && System.IO.File.Exists(path)) {
					System.IO.File.Delete(path);
				}
				if (doc != null) {
					doc.Dispose();
				}
				throw;
			}
			if (takeOwnership) {
				// On success the temp file is tied to the Doc through SetTempFile.
				doc.SetTempFile(path);
			}
			return NewImageFromPdf(doc);
		}

		/// <summary>
		/// Frame count is the page count and the size is the current MediaBox at 72 points per
		/// inch; a 612 by 792 box gives a 612 by 792 image at 72 dpi, an 8.5 by 11 inch page.
		/// </summary>
		internal XImage NewImageFromPdf(Doc inDoc)
		{
			XImage outImage = new XImage();
			outImage.mFrameCount = inDoc.PageCount;
			DirectRect rect = inDoc.MediaBox.DirectRect;
			outImage.mWidth = rect.Width;
			outImage.mHeight = rect.Height;
			outImage.mHRes = 72;
			outImage.mVRes = 72;
			outImage.mReadDoc = inDoc;
			outImage.mReadOptions = this;
			return outImage;
		}

		private XImage NewImageFromText(Stream inStream)
		{
			// The buffer is sized by Length, not by the bytes left after Position, so the stream
			// must report a Length.
			byte[] buffer = new byte[inStream.Length];
			inStream.ReadAtLeast(buffer, buffer.Length, false);
			return NewImageFromText(buffer);
		}

		/// <summary>
		/// Lays the decoded text out in a new Doc, adding pages while the text keeps chaining, and
		/// records each page's text rect as a frame; the image size is the largest width and height
		/// seen.
		/// </summary>
		private XImage NewImageFromText(byte[] inData)
		{
			System.Text.Encoding encoding = Utilities.GetEncoding(inData);
			string text = encoding.GetString(inData);
			Doc doc = new Doc();
			if (_defaultTextStyle != null) {
				doc.TextStyle.String = _defaultTextStyle.String;
			} else {
				doc.TextStyle.Justification = 1;
			}
			int fontID = 0;
			string defaultFont = _defaultFont ?? "Times-New-Roman";
			// Text detected as code page 1252 gets a Latin font; any other encoding embeds the
			// font as Unicode.
			if (encoding.CodePage == 1252) { // latin
				fontID = doc.AddFont(defaultFont, LanguageType.Latin);
			} else {
				fontID = doc.EmbedFont(defaultFont, LanguageType.Unicode, false, true);
			}
			// A font ID of 0 or less leaves the doc's current font in place.
			if (fontID > 0) {
				doc.Font = fontID;
			}
			int theTextID = doc.AddText(text);
			if (theTextID <= 0) {
				throw PDFException.Create("Could not add text.");
			}
			XImage outImage = new XImage();
			// doc.Rect takes the text object's Rect, which is saved as frame 1.
			doc.Rect.String = doc.GetInfo(theTextID, "Rect");
			outImage.mFrameRects.Add(doc.Rect.String);
			double width = doc.Rect.Width;
			double height = doc.Rect.Height;
			// Each pass adds a page and continues the text from the previous ID, widening width
			// and height to the largest rect; rects of 500x700 and 520x300 give 520x700.
			while (doc.Chainable(theTextID)) {
				doc.Page = doc.AddPage();
				theTextID = doc.AddHtml(text, theTextID);
				doc.Rect.String = doc.GetInfo(theTextID, "Rect");
				outImage.mFrameRects.Add(doc.Rect.String);
				if (doc.Rect.Width > width) {
					width = doc.Rect.Width;
				}
				if (doc.Rect.Height > height) {
					height = doc.Rect.Height;
				}
			}
			// Returns to page 1 and its rect so the image starts on the first frame.
			doc.PageNumber = 1;
			doc.Rect.String = outImage.mFrameRects[0];
			outImage.mFrameCount = doc.PageCount;
			outImage.mFrame = 1; // force initial size indentification
			outImage.mWidth = width;
			outImage.mHeight = height;
			outImage.mHRes = 72;
			outImage.mVRes = 72;
			outImage.mReadDoc = doc;
			outImage.mReadOptions = this;
			// BoundingBox and Selection both span the largest frame size from the origin.
			outImage.BoundingBox.String = string.Format("0 0 {0} {1}", width, height);
			outImage.Selection.String = outImage.BoundingBox.String;
			return outImage;
		}

		private static void UpdatePageBounds(Doc doc)
		{
			// Page 0 means there is no current page, so the rect is left unchanged.
			if (doc.Page == 0) {
				return;
			}
			doc.Rect.SetRect(doc.MediaBox);
		}

		/// <summary>
		/// Returns the caller's Operation if one is set, with outDispose false. Otherwise it builds
		/// an importer whose handlers pick the frame, optionally fit the page box, and capture the
		/// frame object's ID, with outDispose true.
		/// </summary>
		private SwfImportOperation GetSwfImportOperation(int[] idRef, bool resizeBox, out bool outDispose)
		{
			SwfImportOperation importer;
			if (_operation != null) {
				importer = _operation as SwfImportOperation;
				if (importer == null) {
					throw PDFException.Create("Operation was not SwfImportOperation for ReadModuleType.SwfVector.");
				}
				outDispose = false;
				return importer;
			}
			// frame is captured when the importer is built, so later Frame changes do not reach
			// it; values below 1 become 1.
			long frame = Math.Max(1, _elapsedFrameCount);
			importer = new SwfImportOperation();
			// Milliseconds to ticks: 60000 ms times 10000 ticks per ms is 600,000,000 ticks. The
			// product is computed as a long.
			importer.Timeout = TimeSpan.FromTicks(_timeout * TimeSpan.TicksPerMillisecond);
			importer.ProcessingObject += delegate(object sender, ProcessingObjectEventArgs e) {
				if (e.Info.SourceType == ProcessingSourceType.MultiFrameImage) {
					if (e.Info.FrameNumber != null) {
						e.Info.FrameNumber = frame;
						// The Tag marks this object so the ProcessedObject handler can tell which
						// result is the frame.
						e.Tag = ProcessingSourceType.MultiFrameImage;
						if (resizeBox) {
							SwfImportOperation localImporter = sender as SwfImportOperation;
							DirectRect rect = localImporter.Doc.Rect.DirectRect;
							DirectRect mediaBox = localImporter.Doc.MediaBox.DirectRect;
							// When DefaultRect is set, both rect and MediaBox start from it before
							// fitting.
							if (_defaultRect != null) {
								DirectRect drect = _defaultRect.DirectRect;
								string defaultRectString = drect.String;
								rect.String = defaultRectString;
								mediaBox.String = defaultRectString;
							}
							// Compares aspect ratios by cross-multiplying box and movie sizes. For
							// a 612x792 box and an 800x600 movie, area1 = 612*600 = 367200 and
							// area2 = 792*800 = 633600, so the box height becomes 367200/800 =
							// 459, a 4:3 box.
							double w1 = (double)e.Info.Width;
							double h1 = (double)e.Info.Height;
							double area1 = (mediaBox.Width * h1);
							double area2 = (mediaBox.Height * w1);
							if (area2 > area1) {
								double height = area1 / w1;
								mediaBox.Height = height;
								// rect is only shrunk to fit inside the new box, never grown;
								// equal ratios change nothing.
								if (rect.Height > height) {
									rect.Height = height;
								}
							} else if (area2 < area1) {
								double width = area2 / h1;
								mediaBox.Width = width;
								if (rect.Width > width) {
									rect.Width = width;
								}
							}
						}
					}
				}
			};
			importer.ProcessedObject += delegate(object sender, ProcessedObjectEventArgs e) {
				if (e.Successful) {
					if (e.Tag is ProcessingSourceType && (ProcessingSourceType)e.Tag == ProcessingSourceType.MultiFrameImage) {
						// Read passes a null idRef, so the ID is captured only for AddImageObject.
						if (e.Object != null && idRef != null && idRef.Length > 0) {
							idRef[0] = e.Object.ID;
						}
					}
				}
			};
			outDispose = true;
			return importer;
		}

		/// <summary>
		/// Like GetSwfImportOperation, this reuses a caller Operation or builds one; a built one
		/// can renumber the first page and compresses page streams.
		/// </summary>
		private XpsImportOperation GetXpsImportOperation(int pageNum, out bool outDispose)
		{
			XpsImportOperation importer;
			if (_operation != null) {
				importer = _operation as XpsImportOperation;
				if (importer == null) {
					throw PDFException.Create("Operation was not XpsImportOperation for ReadModuleType.Xps.");
				}
				outDispose = false;
				return importer;
			}
			importer = new XpsImportOperation();
			importer.ProcessingObject += delegate(object sender, ProcessingObjectEventArgs e) {
				// For pageNum 1 or more, the first page event is renumbered to pageNum and other
				// page events get a null number; the -1 from the shorter overloads leaves
				// numbering alone.
				if (pageNum >= 1 && e.Info.SourceType == ProcessingSourceType.Page) {
					if (e.Info.PageNumber.GetValueOrDefault() == 1) { // if we are on first page(our normal case) set page number to what caller wants
						e.Info.PageNumber = pageNum;
					} else {
						e.Info.PageNumber = null;
					}
				}
				// Every event's source type is stored as the Tag for the ProcessedObject handler.
				e.Tag = e.Info.SourceType;
			};
			importer.ProcessedObject += delegate(object sender, ProcessedObjectEventArgs e) {
				if (e.Tag is ProcessingSourceType) {
					ProcessingSourceType sourceType = (ProcessingSourceType)e.Tag;
					if (sourceType == ProcessingSourceType.Page) {
						StreamObject stream = e.Object as StreamObject;
						// Only page objects that are stream objects longer than 64 bytes are
						// compressed.
						if (stream != null && stream.Length > 64) {
							stream.Compress();
						}
					}
				}
			};
			outDispose = true;
			return importer;
		}

		private void ImportXps(Doc doc, string path, bool clear)
		{
			ImportXps(doc, path, clear, -1);
		}

		private void ImportXps(Doc doc, string path, bool clear, int pageNum)
		{
			if (path == null) {
				throw new ArgumentNullException("path", "path was null.");
			}
			bool dispose;
			// A caller Operation is used as is, so these per-page handlers do not apply to it.
			XpsImportOperation operation = GetXpsImportOperation(pageNum, out dispose);
			try {
				// clear is false when AddImageObject adds into an existing doc, so earlier pages
				// stay.
				if (clear) {
					doc.Clear();
				}
				operation.Import(doc, path);
			} finally {
				if (dispose) {
					operation.Dispose();
				}
			}
			UpdatePageBounds(doc);
		}

		private void ImportXpsAny(Doc doc, string path, bool clear)
		{
			ImportXpsAny(doc, path, clear, -1);
		}

		private void ImportXpsAny(Doc doc, string path, bool clear, int pageNum)
		{
			if (path == null) {
				throw new ArgumentNullException("path", "path was null.");
			}
			bool dispose;
			XpsImportOperation operation = GetXpsImportOperation(pageNum, out dispose);
			// The password is filled from Password only when the operation has none, and restored
			// in finally, so a shared caller Operation keeps its own value.
			string oldPassword = operation.Password;
			try {
				if (clear) {
					doc.Clear();
				}
				if (string.IsNullOrEmpty(operation.Password)) {
					operation.Password = _password;
				}
				operation.ImportAny(doc, path, _timeout);
			} finally {
				operation.Password = oldPassword;
				if (dispose) {
					operation.Dispose();
				}
			}
			UpdatePageBounds(doc);
		}

		private void ImportOpenOffice(Doc doc, string path)
		{
			if (path == null) {
				throw new ArgumentNullException("path", "path was null.");
			}
			doc.ReadOfficeDoc(path, false, this);
		}

		private void ImportSVG(Doc doc, string path)
		{
			if (path == null) {
				throw new ArgumentNullException("path", "path was null.");
			}
			// DefaultRect and DefaultFont go to the SVG reader for sources that do not specify a
			// size or font.
			doc.ReadSVGDoc(path, false, _defaultRect, _defaultFont);
		}

		/// <summary>
		/// Makes a resolution usable as a divisor: positive finite values pass through, negative
		/// finite values are negated, and zero, NaN and the infinities give 96. So -300 gives 300
		/// and 0 gives 96.
		/// </summary>
		internal static double NormalizeResolution(double v)
		{
			if (v > 0)
			{
				return (v <= double.MaxValue ? v : 96);
			}
			else if (v < 0 && v >= double.MinValue)
			{
				return -v;
			}
			else
			{
				return 96;
			}
		}

		/// <summary>
		/// Decodes into info.Image only if it is still empty, so a decode done during sniffing is
		/// reused. With no doc it only probes: decode failures are swallowed and reported by
		/// returning false.
		/// </summary>
		private bool ImportBasicImage(Doc doc, string path, byte[] data, Stream stream, ref ReadModuleInfo info)
		{
			if (info.Image == null) {
				try {
					info.Image = new XImage();
					if (path != null) {
						info.Image.SetFile(path);
					} else if (stream != null) {
						info.Image.SetStream(stream);
					} else {
						info.Image.SetData(data);
					}
					// A source that opens but reports no frames is treated as a failure.
					if (info.Image.FrameCount <= 0) {
						throw new PDFException("No images found.");
					}
				} catch {
					if (info.Image != null) {
						info.Image.Dispose();
						info.Image = null;
					}
					// With no doc this is a probe, so the error is swallowed and GetReadModule can
					// try its other checks.
					if (doc != null) throw;
				}
			}
			if (doc != null) {
				if (info.Image != null) {
					doc.Clear();
					DirectRect rect = doc.MediaBox.DirectRect;
					// Page size in points is pixels times 72 over dpi; a 1200-pixel-wide image at
					// 300 dpi gives 288 points, 4 inches.
					rect.Width = ((info.Image.Width * 72) / NormalizeResolution(info.Image.HRes));
					rect.Height = ((info.Image.Height * 72) / NormalizeResolution(info.Image.VRes));
					doc.Rect.String = doc.MediaBox.String;
					// Each frame, counted from 1, becomes its own page at the same size.
					for (int i = 1, n = info.Image.FrameCount; i <= n; i++) {
						info.Image.Frame = i;
						doc.Page = doc.AddPage();
						doc.AddImageObject(info.Image, _preserveTransparency);
					}
					doc.PageNumber = 1;
				}
			}
			return (info.Image != null);
		}

		/// <summary>
		/// Tries a leading content signature first, then the extension, then a raster decode probe,
		/// then errors for missing office applications, then a wider content search, and finally
		/// returns Default.
		/// </summary>
		internal ReadModuleType GetReadModule(string path, byte[] data, bool pathIsIncomplete, bool dataIsIncomplete, ref ReadModuleInfo info)
		{
			// These checks run before the extension, so a positive result wins over any extension.
			if (data != null && data.Length > 4) {
				if (XUtils.StartsWithPdf(data)) {
					return ReadModuleType.Pdf;
				}
				if (XUtils.StartsWithEps(data)) {
					return ReadModuleType.Eps;
				}
			}
			bool openOfficeType = false;
			bool msOfficeType = false;
			// The extension comes from path, or else from FileExtension with a leading dot
			// removed, lowercased; ".PDF" becomes "pdf". A null or empty FileExtension is kept as
			// is.
			string ext = path != null ? Utilities.FindFileExtension(path).ToLowerInvariant() : string.IsNullOrEmpty(_fileExtension) ? _fileExtension : (_fileExtension[0] == '.' ? _fileExtension.Substring(1) : _fileExtension).ToLowerInvariant();
			if (!string.IsNullOrEmpty(ext)) {
				if (ext == "pdf" || ext == "ai" || ext == "fdf") {
					return ReadModuleType.Pdf;
				}
				if (ext == "svg" || ext == "svgz") {
					return ReadModuleType.Svg;
				}
				if (ext == "xps") {
					return ReadModuleType.Xps;
				}
				if (ext == "swf") {
					return ReadModuleType.SwfVector;
				}
				if (ext == "eps" || ext == "epsf" || ext == "ps") {
					return ReadModuleType.Eps;
				}
				if (ext == "txt") {
					return ReadModuleType.Text;
				}
				if (ext == "tif" || ext == "tiff") {
					return ReadModuleType.Tiff;
				}
				if (ext == "psd") {
					return ReadModuleType.PhotoShop;
				}
				if (ext == "jbig2" || ext == "jb2") {
					return ReadModuleType.Jbig2;
				}
				openOfficeType = OpenOfficeUtils.IsOpenOfficeExtension(ext);
				msOfficeType = MSOfficeUtils.IsMSOfficeExtension(ext);
				// An Office extension prefers MSOffice when the add-in is present, then OpenOffice
				// if installed, then XpsAny through the installed Office; otherwise it falls
				// through.
				if (msOfficeType && MSOfficeUtils.MSOfficeInstalled && MSOfficeUtils.HasFixedFormatAddIn) {
					return ReadModuleType.MSOffice;
				}
				if (openOfficeType && OpenOfficeUtils.OpenOfficeInstalled) {
					return ReadModuleType.OpenOffice;
				}
				if (msOfficeType && MSOfficeUtils.MSOfficeInstalled) {
					return ReadModuleType.XpsAny;
				}
			}
			// The raster probe runs unless both inputs are partial and uses only the complete one:
			// a path read probes the file, a data read probes the bytes. A decoded image stays in
			// info for reuse.
			if (!pathIsIncomplete || !dataIsIncomplete) {
				if (ImportBasicImage(null, pathIsIncomplete ? null : path, dataIsIncomplete ? null : data, null, ref info)) {
					return ReadModuleType.BasicImage;
				}
			}
			if (openOfficeType) {
				if (msOfficeType) {
					throw PDFException.Create("Neither OpenOffice.org nor Microsoft Office is installed.");
				}
			}
			// An Office extension whose application is missing is an error rather than a
			// fall-through to Default.
			if (openOfficeType) {
				throw PDFException.Create("OpenOffice.org is not installed.");
			} else if (msOfficeType) {
				throw PDFException.Create("Microsoft Office is not installed.");
			}
			// For paths a longer prefix is reread for the wider search; read errors are ignored
			// and the earlier data kept.
			try {
				if (path != null) {
					data = FileUtils.ReadPartialDataFromFile(path, 100000);
				}
			} catch { }
			if (data != null && data.Length > 4) {
				if (XUtils.ContainsPdf(data)) {
					return ReadModuleType.Pdf;
				}
				if (XUtils.ContainsEps(data)) {
					return ReadModuleType.Eps;
				}
			}
			// Default has no case in the Read switches, so returning it ends there with an
			// unknown-module error.
			return ReadModuleType.Default;
		}

		private static void EnsureGoodFileExtension(string ext, string module)
		{
			// Rejects null, empty and a bare '.', but accepts an extension without a leading dot.
			if (string.IsNullOrEmpty(ext) || ext == ".") {
				throw PDFException.Create("FileExtension '" + ext + "'was invalid for ReadModuleType: " + module + ".");
			}
		}

		/// <summary>
		/// Carries an image decoded during sniffing on to the import step. It is a struct, so it is
		/// passed by ref everywhere to keep the image that is set. The setter disposes any image it
		/// replaces, and Dispose releases the current one.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		internal struct ReadModuleInfo : IDisposable
		{
			private XImage _image;

			public XImage Image
			{
				get
				{
					return _image;
				}
				set
				{
					if (_image != value) {
						if (_image != null) {
							_image.Dispose();
						}
						_image = value;
					}
				}
			}

			public void Dispose()
			{
				if (Image != null) {
					Image.Dispose();
					Image = null;
				}
			}

		}

		#endregion NonPublic

	}

}
