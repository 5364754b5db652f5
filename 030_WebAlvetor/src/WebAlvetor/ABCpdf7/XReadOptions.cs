/*
 * Holds the settings for reading documents and images, and sends each read to the importer for the
 * chosen ReadModule. When ReadModule is Default, GetReadModule picks the importer from leading
 * bytes, the file extension, an image probe and a wider byte scan. The internal Read methods clear
 * the Doc, pass a path, byte array or stream to a private overload for that source, and turn any
 * exception into a PDFException. The NewImageFrom methods build an XImage that remembers its
 * source and these options. AddImageObject then places that image into a Doc using the same
 * module. Log is cleared at the start of each read and filled again after AddImageObject.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf7.Objects;
using WebAlvetor.ABCpdf7.Operations;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.FlashEngine;
using Stream = System.IO.Stream;
using Uri = System.Uri;

namespace WebAlvetor.ABCpdf7
{
	[Category("Settings")]
	[Description("Settings for read operations.")]
	internal sealed class XReadOptions : IDisposable
	{
		#region Object

		[Category("Settings")]
		[Description("XReadOptions constructor.")]
		public XReadOptions()
		{
			// Default makes each read choose its module through GetReadModule. The timeout is in
			// milliseconds, as GetSwfImportOperation shows when it converts it, and Frame starts
			// at the first frame.
			_readModule = ReadModuleType.Default;
			_timeout = 60000;
			_elapsedFrameCount = 1;
			_openOfficeParams = OfficeConversionParameters.NewDefaultParameters();
			_defaultRect = new XRect("Letter");
			_defaultFont = "Helvetica";
			_errorOption = ErrorHandlingType.OutputUntilError;
		}

		#endregion

		#region IDisposable

		[Category("Settings")]
		[Description("Dispose of the XReadOptions.")]
		public void Dispose()
		{
			// Disposes an Operation even when the caller assigned it through the property. The
			// import helpers never dispose a caller's Operation, so this is the only place it is
			// released.
			if (_operation != null)
			{
				_operation.Dispose();
				_operation = null;
			}
		}

		#endregion

		#region Properties

		[Category("Settings")]
		[Description("The module to use.")]
		public ReadModuleType ReadModule
		{
			get { return _readModule; }
			set { _readModule = value; }
		}
		private ReadModuleType _readModule;

		[Category("Settings")]
		[Description("The error-handling option.")]	
		public ErrorHandlingType ErrorHandling
		{
			get { return _errorOption; }
			set { _errorOption = value; }
		}
		private ErrorHandlingType _errorOption;

		[Category("Settings")]
		[Description("The password needed to read the source.")]
		public string Password
		{
			get { return _password; }
			set { _password = value; }
		}
		private string _password;

		/// <summary>
		/// Used only when the source has no path. It names the temporary files, lets GetReadModule
		/// pick a module, and builds the URI passed to SWF stream imports. XpsAny needs it to be
		/// non-null. OpenOffice reads need it to be neither empty nor a lone dot, and SVG falls
		/// back to ".svg".
		/// </summary>
		[Category("Settings")]
		[Description("The file extension when the source is specified not with a path or a file name.")]
		public string FileExtension
		{
			get { return _fileExtension; }
			set { _fileExtension = value; }
		}
		private string _fileExtension;

		/// <summary>
		/// Set to null by each private Read overload. AddImageObject later sets it to the Doc's
		/// "readlog" info for the added object, and an empty value is stored as null.
		/// </summary>
		[Category("Settings")]
		[Description("The import warning and information log.")]
		public string Log
		{
			get { return _log; }
			internal set { _log = value; }
		}
		private string _log;

		[Category("Settings")]
		[Description("Indicates whether the transparency of raster images should be preserved.")]
		public bool PreserveTransparency
		{
			get { return _preserveTransparency; }
			set { _preserveTransparency = value; }
		}
		private bool _preserveTransparency;

		/// <summary>
		/// Milliseconds. NewImageFromXpsAny and NewImageFromOpenOffice throw if it is zero or
		/// negative, and GetSwfImportOperation converts it to a TimeSpan.
		/// </summary>
		[Category("Settings")]
		[Description("The timeout for external components.")]
		public int Timeout
		{
			get { return _timeout; }
			set { _timeout = value; }
		}
		private int _timeout;

		[Category("Settings")]
		[Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros
		{
			get { return _enableMSOfficeMacros; }
			set { _enableMSOfficeMacros = value; }
		}
		private bool _enableMSOfficeMacros;

		/// <summary>
		/// When set, it must match the module: SwfImportOperation for SwfVector and
		/// XpsImportOperation for Xps and XpsAny, or those paths throw. A caller's operation is
		/// reused as it is, so this class does not add the frame-selection, page-selection or
		/// compression handlers to it.
		/// </summary>
		[Category("Settings")]
		[Description("The Operation to use.")]
		public Operation Operation
		{
			get { return _operation; }
			set { _operation = value; }
		}
		private Operation _operation;

		[Category("Settings")]
		[Description("The frame to be read from a multiple frame image such as a movie.")]
		public long Frame
		{
			get { return _elapsedFrameCount; }
			set { _elapsedFrameCount = value; }
		}
		/// <summary>
		/// Read into GetSwfImportOperation as the frame to import, raised to at least 1, so 0 or a
		/// negative value both select frame 1.
		/// </summary>
		private long _elapsedFrameCount;

		[Category("Settings")]
		[Description("OpenOffice.org PDF conversion control parameters.")]
		public ListDictionary OpenOfficeParameters
		{
			get { return _openOfficeParams; }
			set { _openOfficeParams = value; }
		}
		private ListDictionary _openOfficeParams;

		/// <summary>
		/// Passed to SVG import. During SWF reads it also replaces the page and image boxes before
		/// they are fitted to the movie's aspect ratio.
		/// </summary>
		[Category("Settings")]
		[Description("The default document size for documents that do not specify a size.")]
		public XRect DefaultRect
		{
			get { return _defaultRect; }
			set { _defaultRect = value; }
		}
		private XRect _defaultRect;

		[Category("Settings")]
		[Description("The font to use for text that does not specify a font.")]
		public string DefaultFont
		{
			get { return _defaultFont; }
			set { _defaultFont = value; }
		}
		private string _defaultFont;

		[Category("Settings")]
		[Description("Perform extra checks when reading, for importing non-compliant PDF documents.")]
		public bool ExtraChecks
		{
			get { return _extraChecks; }
			set { _extraChecks = value; }
		}
		private bool _extraChecks;
		#endregion

		#region Implementation

		/// <summary>
		/// The Doc is cleared before the module is resolved, so a failed read still leaves it
		/// empty. Any failure is turned into a PDFException.
		/// </summary>
		internal void Read(Doc doc, string path)
		{
			try
			{
				doc.Clear();
				Read(doc, path, _readModule);
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e);
			}
		}

		internal void Read(Doc doc, byte[] data)
		{
			try
			{
				doc.Clear();
				Read(doc, data, _readModule);
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e);
			}
		}

		internal void Read(Doc doc, Stream stream)
		{
			try
			{
				doc.Clear();
				Read(doc, stream, _readModule);
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e);
			}
		}
		
		/// <summary>
		/// Does the work for a file path. The ref ReadModuleInfo lets an image opened while probing
		/// be reused by the BasicImage branch instead of being opened again.
		/// </summary>
		private void Read(Doc doc, string path, ReadModuleType module)
		{
			_log = null;
			if (path == null) throw new ArgumentNullException("path", "path was null.");

			// When auto-detecting, the first 16 bytes are read for signature checks. Otherwise one
			// byte is read, and this method does not use it further.
			byte[] headerData = FileUtils.ReadPartialDataFromFile(path, module == ReadModuleType.Default ? 16 : 1);
			ReadModuleInfo info = new ReadModuleInfo();
			try
			{
				if (module == ReadModuleType.Default)
				{
					// The path is complete but the header bytes are only partial, so any image
					// probe opens the file from the path.
					module = GetReadModule(path, headerData, false, true, ref info);
				}
				switch (module)
				{
					case ReadModuleType.SwfVector:
					{
						// The operation's own Doc is swapped for the target Doc only during the
						// import and put back in finally. A caller-supplied operation therefore
						// keeps its Doc, and a new one is disposed.
						bool disposeImportOp;
						SwfImportOperation op = GetSwfImportOperation(null, true, out disposeImportOp);
						Doc opDoc = op.Doc;
						try
						{
							doc.Clear();
							op.Doc = doc;
							op.Import(path);
						}
						finally
						{
							op.Doc = opDoc;
							if (disposeImportOp) op.Dispose();
						}
						// Resets the drawing rectangle to the imported page's MediaBox.
						UpdatePageBounds(doc);
						break;
					}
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
					{
						// ReadPDFDoc reports failure by returning an error string, with null
						// meaning success.
						string error = doc.ReadPDFDoc(path, _password, false, this);
						if (error != null) throw PDFException.Create(error);
						break;
					}
					case ReadModuleType.Eps:
						doc.ReadEPSDoc(path, null, this);
						break;
					case ReadModuleType.BasicImage:
						ImportBasicImage(doc, path, null, null, ref info);
						break;
					default:
						throw PDFException.Create("Unknown ReadModuleType.");
				}
			}
			finally
			{
				// Releases any probe image, whether or not it was used.
				info.Dispose();
			}
		}

		/// <summary>
		/// The same dispatch for an in-memory buffer. Importers that need a path receive a
		/// temporary file that exists only for the using block.
		/// </summary>
		private void Read(Doc doc, byte[] data, ReadModuleType module)
		{
			_log = null;
			if (data == null) throw new ArgumentNullException("data", "data was null.");

			ReadModuleInfo info = new ReadModuleInfo();
			try
			{
				if (module == ReadModuleType.Default)
				{
					// Here the data is complete and there is no path, so the image probe uses the
					// bytes.
					module = GetReadModule(null, data, true, false, ref info);
				}
				switch (module)
				{
					case ReadModuleType.SwfVector:
						// Wrapped in a read-only MemoryStream and passed to the stream overload
						// with the module given explicitly, so detection does not run again.
						using (Stream stream = new MemoryStream(data, false))
						{
							Read(doc, stream, ReadModuleType.SwfVector);
						}
						break;
					case ReadModuleType.Xps:
						using (TempFile fileSwaddle = TempFile.FromData(".xps", data))
						{
							ImportXps(doc, fileSwaddle.Path, true);
						}
						break;
					case ReadModuleType.XpsAny:
						// XpsAny uses the extension to name the temporary file, so a missing
						// extension is rejected before anything is written.
						if (_fileExtension == null) throw PDFException.Create("FileExtension was invalid for ReadModuleType.XpsAny.");
						using (TempFile fileSwaddle = TempFile.FromData(_fileExtension, data))
						{
							ImportXpsAny(doc, fileSwaddle.Path, true);
						}
						break;
					case ReadModuleType.OpenOffice:
						if (string.IsNullOrEmpty(_fileExtension) || _fileExtension == ".") throw PDFException.Create("FileExtension was invalid for ReadModuleType.OpenOffice.");
						using (TempFile fileSwaddle = TempFile.FromData(_fileExtension, data))
						{
							ImportOpenOffice(doc, fileSwaddle.Path);
						}
						break;
					case ReadModuleType.Svg:
						using (TempFile fileSwaddle = TempFile.FromData(_fileExtension ?? ".svg", data))
						{
							ImportSVG(doc, fileSwaddle.Path);
						}
						break;
					case ReadModuleType.Pdf:
					{
						string error = doc.ReadPDFDoc(data, _password, this);
						if (error != null) throw PDFException.Create(error);
						break;
					}
					case ReadModuleType.Eps:
						doc.ReadEPSDoc(null, data, this);
						break;
					case ReadModuleType.BasicImage:
						ImportBasicImage(doc, null, data, null, ref info);
						break;
					default:
						throw PDFException.Create("Unknown ReadModuleType.");
				}
			}
			finally
			{
				info.Dispose();
			}
		}
		
		/// <summary>
		/// The same dispatch for a stream. Default, Pdf and Eps are first buffered and then handled
		/// by the byte-array path.
		/// </summary>
		private void Read(Doc doc, Stream stream, ReadModuleType module)
		{
			_log = null;
			if (stream == null) throw new ArgumentNullException("stream", "stream was null.");

			switch (module)
			{
				case ReadModuleType.Default:
				case ReadModuleType.Pdf:
				case ReadModuleType.Eps:
				{
					byte[] data;
					try
					{
						// Only the part from the current position onward is buffered. For example,
						// a 1000-byte stream at position 200 gives an 800-byte array.
						long size = stream.Length - stream.Position;
						data = new byte[size];
						stream.ReadAtLeast(data, data.Length, false);
					}
					catch (Exception e)
					{
						throw PDFException.Transcode(e);
					}
					// This calls the public byte overload, which clears the Doc again and detects
					// using the ReadModule property, not the module argument.
					Read(doc, data);
					break;
				}
				case ReadModuleType.SwfVector:
				{
					bool disposeImportOp;
					SwfImportOperation op = GetSwfImportOperation(null, true, out disposeImportOp);
					Doc opDoc = op.Doc;
					try
					{
						doc.Clear();
						op.Doc = doc;
						// With an extension, the import receives the absolute URI of a file named
						// "dummy" plus that extension, resolved by XPath.GetFullPath. Both ".swf"
						// and "swf" become "dummy.swf". Without an extension it receives null.
						op.Import(stream, string.IsNullOrEmpty(_fileExtension) ? null : new Uri(XPath.GetFullPath(((_fileExtension[0] == '.') ? "dummy" : "dummy.") + _fileExtension)).AbsoluteUri);
					}
					finally
					{
						op.Doc = opDoc;
						if (disposeImportOp) op.Dispose();
					}
					UpdatePageBounds(doc);
					break;
				}
				case ReadModuleType.Xps:
					using (TempFile fileSwaddle = TempFile.FromStream(".xps", stream))
					{
						ImportXps(doc, fileSwaddle.Path, true);
					}
					break;
				case ReadModuleType.XpsAny:
					if (_fileExtension == null) throw PDFException.Create("FileExtension was invalid for ReadModuleType.XpsAny.");
					using (TempFile fileSwaddle = TempFile.FromStream(_fileExtension, stream))
					{
						ImportXpsAny(doc, fileSwaddle.Path, true);
					}
					break;
				case ReadModuleType.OpenOffice:
					if (string.IsNullOrEmpty(_fileExtension) || _fileExtension == ".") throw PDFException.Create("FileExtension was invalid for ReadModuleType.OpenOffice.");
					using (TempFile fileSwaddle = TempFile.FromStream(_fileExtension, stream))
					{
						ImportOpenOffice(doc, fileSwaddle.Path);
					}
					break;
				case ReadModuleType.Svg:
					using (TempFile fileSwaddle = TempFile.FromStream(_fileExtension ?? ".svg", stream))
					{
						ImportSVG(doc, fileSwaddle.Path);
					}
					break;
				case ReadModuleType.BasicImage:
				{
					// There is no probe on this path, so a fresh ReadModuleInfo holds the image
					// and is disposed afterwards.
					ReadModuleInfo info = new ReadModuleInfo();
					try
					{
						ImportBasicImage(doc, null, null, stream, ref info);
					}
					finally
					{
						info.Dispose();
					}
					break;
				}
				default:
					throw PDFException.Create("Unknown ReadModuleType.");
			}
		}
		
		/// <summary>
		/// Creates an XImage that describes the source without adding it to a Doc. Only the Default
		/// module lets a null path through, and that path goes to XImage.SetFile.
		/// </summary>
		internal XImage NewImageFromFile(string path)
		{
			if (_readModule != ReadModuleType.Default && path == null) throw new ArgumentNullException("path", "path was null.");

			switch (_readModule)
			{
				case ReadModuleType.SwfVector:
					if (_operation != null && !(_operation is SwfImportOperation)) throw PDFException.Create("Operation was not SwfImportOperation for ReadModuleType.SwfVector.");
					// The file stream is used only to read the header and is closed on return. The
					// image keeps the path, so AddImageObject imports the movie again from it.
					using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
					{
						XImage image = NewImageFromSwfStream(stream);
						image.mReadPath = path;
						return image;
					}
				case ReadModuleType.Xps:
					if (_operation != null && !(_operation is XpsImportOperation)) throw PDFException.Create("Operation was not XpsImportOperation for ReadModuleType.Xps.");
					return NewImageFromXpsFile(path);
				case ReadModuleType.XpsAny:
					if (_operation != null && !(_operation is XpsImportOperation)) throw PDFException.Create("Operation was not XpsImportOperation for ReadModuleType.XpsAny.");
					return NewImageFromXpsAny(path);
				case ReadModuleType.OpenOffice:
					return NewImageFromOpenOffice(path);
				case ReadModuleType.Svg:
					return NewImageFromSVG(path);
				case ReadModuleType.Pdf:
					return NewImageFromPdf(path, false);
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				{
					// For these modules the XImage reads the file itself and keeps these options
					// for later decoding.
					XImage image = new XImage();
					image.SetFile(path, this);
					image.mReadOptions = this;
					return image;
				}
				default:
					throw PDFException.Create("Unknown ReadModuleType.");
			}
		}

		/// <summary>
		/// Like NewImageFromFile, but for a buffer. Any temporary file that must outlive this call
		/// is detached and owned by the image.
		/// </summary>
		internal XImage NewImageFromData(byte[] data)
		{
			if (_readModule != ReadModuleType.Default && data == null) throw new ArgumentNullException("data", "data was null.");

			switch (_readModule)
			{
				case ReadModuleType.SwfVector:
					if (_operation != null && !(_operation is SwfImportOperation)) throw PDFException.Create("Operation was not SwfImportOperation for ReadModuleType.SwfVector.");
					// This stream is kept as the image's read stream for a later AddImageObject.
					// It is disposed here only if reading the header fails.
					MemoryStream stream = new MemoryStream(data, false);
					XImage image;
					try
					{
						image = NewImageFromSwfStream(stream);
					}
					catch
					{
						stream.Dispose();
						throw;
					}
					image.mReadStream = stream;
					return image;
				case ReadModuleType.Xps:
					if (_operation != null && !(_operation is XpsImportOperation)) throw PDFException.Create("Operation was not XpsImportOperation for ReadModuleType.Xps.");
					using (TempFile fileSwaddle = TempFile.FromData(".xps", data))
					{
						XImage image1 = NewImageFromXpsFile(fileSwaddle.Path);
						// Detach keeps the temporary file when the using block ends. mOwnPath
						// marks that the image is responsible for it.
						image1.mReadPath = fileSwaddle.Detach();
						image1.mOwnPath = true;
						return image1;
					}
				case ReadModuleType.XpsAny:
					if (_operation != null && !(_operation is XpsImportOperation)) throw PDFException.Create("Operation was not XpsImportOperation for ReadModuleType.XpsAny.");
					if (_fileExtension == null) throw PDFException.Create("FileExtension was invalid for ReadModuleType.XpsAny.");
					using (TempFile fileSwaddle = TempFile.FromData(_fileExtension, data))
					{
						XImage image1 = NewImageFromXpsAny(fileSwaddle.Path);
						// NewImageFromXpsAny converts a non-.xps source into its own owned
						// temporary file. In that case the image does not point at this one, which
						// is then released at the end of the using block.
						if (image1.mReadPath == fileSwaddle.Path)
						{
							image1.mReadPath = fileSwaddle.Detach();
							image1.mOwnPath = true;
						}
						return image1;
					}
				case ReadModuleType.OpenOffice:
					if (_fileExtension == null) throw PDFException.Create("FileExtension was invalid for ReadModuleType.OpenOffice.");
					using (TempFile fileSwaddle = TempFile.FromData(_fileExtension, data))
					{
						// The converted Doc is kept by the image, so the temporary source file is
						// no longer needed after this call.
						return NewImageFromOpenOffice(fileSwaddle.Path);
					}
				case ReadModuleType.Svg:
					using (TempFile fileSwaddle = TempFile.FromData(_fileExtension ?? ".svg", data))
					{
						return NewImageFromSVG(fileSwaddle.Path);
					}
				case ReadModuleType.Pdf:
					using (TempFile fileSwaddle = TempFile.FromData(".pdf", data))
					{
						// Ownership passes to NewImageFromPdf. It deletes the file if reading
						// fails, and otherwise gives it to the Doc through SetTempFile.
						return NewImageFromPdf(fileSwaddle.Detach(), true);
					}
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				{
					image = new XImage();
					image.SetData(data, this);
					image.mReadOptions = this;
					return image;
				}
				default:
					throw PDFException.Create("Unknown ReadModuleType.");
			}
		}

		/// <summary>
		/// The stream version of NewImageFromData. For SWF the caller's stream is stored on the
		/// image and is not disposed here.
		/// </summary>
		internal XImage NewImageFromStream(Stream stream)
		{
			if (_readModule != ReadModuleType.Default && stream == null) throw new ArgumentNullException("stream", "stream was null.");

			switch (_readModule)
			{
				case ReadModuleType.SwfVector:
					if (_operation != null && !(_operation is SwfImportOperation)) throw PDFException.Create("Operation was not SwfImportOperation for ReadModuleType.SwfVector.");
					XImage image = NewImageFromSwfStream(stream);
					image.mReadStream = stream;
					return image;
				case ReadModuleType.Xps:
					if (_operation != null && !(_operation is XpsImportOperation)) throw PDFException.Create("Operation was not XpsImportOperation for ReadModuleType.Xps.");
					using (TempFile fileSwaddle = TempFile.FromStream(".xps", stream))
					{
						XImage image1 = NewImageFromXpsFile(fileSwaddle.Path);
						image1.mReadPath = fileSwaddle.Detach();
						image1.mOwnPath = true;
						return image1;
					}
				case ReadModuleType.XpsAny:
					if (_operation != null && !(_operation is XpsImportOperation)) throw PDFException.Create("Operation was not XpsImportOperation for ReadModuleType.XpsAny.");
					if (_fileExtension == null) throw PDFException.Create("FileExtension was invalid for ReadModuleType.XpsAny.");
					using (TempFile fileSwaddle = TempFile.FromStream(_fileExtension, stream))
					{
						XImage image1 = NewImageFromXpsAny(fileSwaddle.Path);
						if (image1.mReadPath == fileSwaddle.Path)
						{
							image1.mReadPath = fileSwaddle.Detach();
							image1.mOwnPath = true;
						}
						return image1;
					}
				case ReadModuleType.OpenOffice:
					if (string.IsNullOrEmpty(_fileExtension) || _fileExtension == ".") throw PDFException.Create("FileExtension was invalid for ReadModuleType.OpenOffice.");
					using (TempFile fileSwaddle = TempFile.FromStream(_fileExtension, stream))
					{
						return NewImageFromOpenOffice(fileSwaddle.Path);
					}
				case ReadModuleType.Svg:
					using (TempFile fileSwaddle = TempFile.FromStream(_fileExtension ?? ".svg", stream))
					{
						return NewImageFromSVG(fileSwaddle.Path);
					}
				case ReadModuleType.Pdf:
					using (TempFile fileSwaddle = TempFile.FromStream(".pdf", stream))
					{
						return NewImageFromPdf(fileSwaddle.Detach(), true);
					}
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				{
					image = new XImage();
					image.SetStream(stream, this);
					image.mReadOptions = this;
					return image;
				}
				default:
					throw PDFException.Create("Unknown ReadModuleType.");
			}
		}

		internal bool IsUnmanaged
		{
			get
			{
				// True exactly for the modules whose images are built through SetFile, SetData or
				// SetStream and are added with Doc.AddImageObj.
				return _readModule == ReadModuleType.Eps || _readModule == ReadModuleType.Default || _readModule == ReadModuleType.BasicImage;
			}
		}

		internal int AddImageObject(Doc doc, XImage image)
		{
			return AddImageObject(doc, image, _preserveTransparency);
		}
		
		/// <summary>
		/// Returns the ID of the added object. For Xps and XpsAny the ID stays 0, because those
		/// pages are imported directly. For SWF it also stays 0 when a caller-supplied operation is
		/// used, since no ProcessedObject handler fills idReturn.
		/// </summary>
		internal int AddImageObject(Doc doc, XImage image, bool transparent)
		{
			int id = 0;
			switch (_readModule)
			{
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
					id = doc.AddImageObj(image, transparent);
					break;
				case ReadModuleType.SwfVector:
				{
					int[] idReturn = new int[1];
					bool disposeImportOp;
					// resizeBox is false, so the page and image boxes of the target Doc are not
					// changed while adding.
					SwfImportOperation op = GetSwfImportOperation(idReturn, false, out disposeImportOp);
					Doc opDoc = op.Doc;
					try
					{
						op.Doc = doc;
						if (image.mReadPath != null)
						{
							op.Import(image.mReadPath);
						}
						else
						{
							op.Import(image.mReadStream, string.IsNullOrEmpty(_fileExtension) ? null : new Uri(XPath.GetFullPath(((_fileExtension[0] == '.') ? "dummy" : "dummy.") + _fileExtension)).AbsoluteUri);
						}
					}
					finally
					{
						op.Doc = opDoc;
						if (disposeImportOp) op.Dispose();
					}
					id = idReturn[0];
					break;
				}
				case ReadModuleType.Xps:
					// image.Frame becomes the page number that GetXpsImportOperation's handler
					// requests.
					ImportXps(doc, image.mReadPath, false, image.Frame);
					break;
				case ReadModuleType.XpsAny:
					ImportXpsAny(doc, image.mReadPath, false, image.Frame);
					break;
				case ReadModuleType.OpenOffice:
				case ReadModuleType.Pdf:
				case ReadModuleType.Svg:
					// Only images from NewImageFromOpenOffice, NewImageFromPdf or NewImageFromSVG
					// carry a converted Doc. An image made any other way fails here.
					if (image.mReadDoc == null) throw PDFException.Create("Invalid operation for ReadModuleType.");
					id = doc.AddImageDoc(image.mReadDoc, image.Frame, null);
					break;
				default:
					throw PDFException.Create("Unknown ReadModuleType.");
			}
			// The log belongs to the object just added, and an empty string is stored as null.
			_log = doc.GetInfo(id, "readlog");
			if (_log == "") _log = null;
			return id;
		}
		
		private XImage NewImageFromSwfStream(Stream stream)
		{
			// Rewinds so that the header is always read from the start of the movie, whatever
			// position the caller left.
			if (stream.Position != 0) stream.Seek(0, SeekOrigin.Begin);
			SwfHeader header = new SwfHeader();
			using (SwfReader reader = new SwfReader(stream, true))
			{
				int bytesRead;
				// Only the header is parsed, for frame count, frame rate and frame bounds. No
				// frame content is imported here.
				string error = reader.ReadFullHeader(ref header, out bytesRead);
				if (error != null) throw PDFException.Create(error);
			}
			return new XImage
			{
				mReadOptions = this,
				mFrameCount = header.FrameCount,
				mFrameRate = header.FrameRate.Float,
				mWidth = header.FrameBounds.Width,
				mHeight = header.FrameBounds.Height,
				mHRes = 1920d,
				mVRes = 1920d,
			};
		}
		
		/// <summary>
		/// Measures an XPS file by running a real import into a throwaway Doc. The handler records
		/// the document and page counts and the first page's size. It then cancels at the first
		/// page content, so no content is imported.
		/// </summary>
		private XImage NewImageFromXpsFile(string path)
		{
			XImage image = null;
			Doc doc = null;
			XpsImportOperation op = null;
			try
			{
				op = new XpsImportOperation();
				op.ProcessingObject += delegate(object sender, ProcessingObjectEventArgs e)
				{
					switch (e.Info.SourceType)
					{
						case ProcessingSourceType.Document:
							image.mDocCount = e.Info.DocCount.GetValueOrDefault();
							// Clears the number for any document after the first, leaving only
							// document 1 numbered.
							if (e.Info.DocNumber != null && e.Info.DocNumber.Value > 1)
							{
								e.Info.DocNumber = null;
							}
							break;
						case ProcessingSourceType.Page:
							image.mPageCount = e.Info.PageCount.GetValueOrDefault();
							if (e.Info.PageNumber != null && e.Info.PageNumber.Value > 1)
							{
								e.Info.PageNumber = null;
							}
							break;
						case ProcessingSourceType.PageContent:
							image.mWidth = e.Info.Width.GetValueOrDefault();
							image.mHeight = e.Info.Height.GetValueOrDefault();
							image.mHRes = 96.0;
							image.mVRes = 96.0;
							e.Cancel = true;
							break;
					}
				};
				doc = new Doc();
				image = new XImage();
				op.Import(doc, path);
			}
			catch
			{
				// On failure the partly filled image is disposed. The probe Doc and operation are
				// disposed in either case by finally.
				if (image != null) image.Dispose();
				throw;
			}
			finally
			{
				if (op != null) op.Dispose();
				if (doc != null) doc.Dispose();
			}
			image.mReadOptions = this;
			image.mReadPath = path;
			return image;
		}
		
		private XImage NewImageFromXpsAny(string path)
		{
			// Files ending in .xps, in any letter case, are measured directly. Any other file is
			// first printed to a temporary XPS file.
			if (path.EndsWith(".xps", StringComparison.OrdinalIgnoreCase)) return NewImageFromXpsFile(path);
			if (_timeout <= 0) throw PDFException.Create("Timeout was not positive.");
			Doc doc = null;
			TempFile fileSwaddle = new TempFile(".xps");
			try
			{
				doc = new Doc();
				// Only the native handle doc.mDoc is passed here. GC.KeepAlive keeps the managed
				// Doc from being collected and finalised while this call is still using that
				// handle.
				XUtils.PrintToXps(doc.mDoc, _timeout, path, fileSwaddle.Path, "Microsoft XPS Document Writer", _password, _enableMSOfficeMacros);
				GC.KeepAlive(doc);
				XImage image = NewImageFromXpsFile(fileSwaddle.Path);
				// On success the temporary XPS file is detached before finally disposes the
				// wrapper, and the image takes ownership of it.
				image.mReadPath = fileSwaddle.Detach();
				image.mOwnPath = true;
				return image;
			}
			finally
			{
				fileSwaddle.Dispose();
				if (doc != null) doc.Dispose();
			}
		}
		
		private XImage NewImageFromOpenOffice(string path)
		{
			if (_timeout <= 0) throw PDFException.Create("Timeout was not positive.");
			// The whole document is converted at once, so its page count becomes the image's frame
			// count. The Doc's MediaBox gives the size at 72 units per inch.
			Doc doc = new Doc();
			ImportOpenOffice(doc, path);
			XImage image = new XImage();
			image.mFrameCount = doc.PageCount;
			DirectRect box = doc.MediaBox.DirectRect;
			image.mWidth = box.Width;
			image.mHeight = box.Height;
			image.mHRes = 72.0;
			image.mVRes = 72.0;
			image.mReadDoc = doc;
			image.mReadOptions = this;
			return image;
		}
		
		private XImage NewImageFromSVG(string path)
		{
			Doc doc = new Doc();
			ImportSVG(doc, path);
			XImage image = new XImage();
			image.mFrameCount = doc.PageCount;
			DirectRect box = doc.MediaBox.DirectRect;
			image.mWidth = box.Width;
			image.mHeight = box.Height;
			image.mHRes = 72.0;
			image.mVRes = 72.0;
			image.mReadDoc = doc;
			image.mReadOptions = this;
			return image;
		}

		/// <summary>
		/// The PDF is read with a new XReadOptions, so only the password carries over and the
		/// module is forced to Pdf. When takeOwnership is true, the file is deleted on failure or
		/// handed to the Doc through SetTempFile on success.
		/// </summary>
		private XImage NewImageFromPdf(string path, bool takeOwnership)
		{
			Doc doc = null;
			try
			{
				doc = new Doc();
				using (XReadOptions readOptions = new XReadOptions())
				{
					readOptions.ReadModule = ReadModuleType.Pdf;
					readOptions.Password = _password;
					doc.Read(path, readOptions);
				}
			}
			catch
			{
				if (takeOwnership && File.Exists(path)) File.Delete(path);
				if (doc != null) doc.Dispose();
				throw;
			}
			if (takeOwnership) doc.SetTempFile(path);

			return NewImageFromPdf(doc);
		}
		/// <summary>
		/// Builds an image that wraps an already-read Doc. The frame count is its page count, and
		/// the size comes from its MediaBox.
		/// </summary>
		private XImage NewImageFromPdf(Doc inDoc)
		{
			XImage image = new XImage();
			image.mFrameCount = inDoc.PageCount;
			DirectRect box = inDoc.MediaBox.DirectRect;
			image.mWidth = box.Width;
			image.mHeight = box.Height;
			image.mHRes = 72.0;
			image.mVRes = 72.0;
			image.mReadDoc = inDoc;
			image.mReadOptions = this;
			return image;
		}

		private static void UpdatePageBounds(Doc doc)
		{
			// A Doc with no current page is left alone. Otherwise the drawing rectangle is reset
			// to the full MediaBox.
			if (doc.Page == 0) return;
			doc.Rect.SetRect(doc.MediaBox);
		}
		
		/// <summary>
		/// Returns the caller's SwfImportOperation unchanged if one is set, with outDispose false.
		/// Otherwise it builds a new operation that the caller must dispose, shown by outDispose
		/// being true.
		/// </summary>
		private SwfImportOperation GetSwfImportOperation(int[] idRef, bool resizeBox, out bool outDispose)
		{
			SwfImportOperation op;
			if (_operation != null)
			{
				op = _operation as SwfImportOperation;
				if (op == null) throw PDFException.Create("Operation was not SwfImportOperation for ReadModuleType.SwfVector.");
				outDispose = false;
				return op;
			}
			// Frame is read once here, so changing Frame later does not affect this operation.
			long frameNum = Math.Max(1L, _elapsedFrameCount);
			op = new SwfImportOperation();
			// Converts milliseconds to ticks in long arithmetic. For example, 60000 ms × 10000
			// gives 600,000,000 ticks, which is 60 seconds.
			op.Timeout = TimeSpan.FromTicks(_timeout * TimeSpan.TicksPerMillisecond);
			
			op.ProcessingObject += delegate(object sender, ProcessingObjectEventArgs e)
			{
				if (e.Info.SourceType == ProcessingSourceType.MultiFrameImage)
				{
					if (e.Info.FrameNumber != null)
					{
						e.Info.FrameNumber = frameNum;
						// The tag lets the ProcessedObject handler recognise the object made for
						// this frame.
						e.Tag = ProcessingSourceType.MultiFrameImage;
						if (resizeBox)
						{
							SwfImportOperation o = sender as SwfImportOperation;
							DirectRect imgBox = o.Doc.Rect.DirectRect;
							DirectRect pageBox = o.Doc.MediaBox.DirectRect;
							// With a DefaultRect set, both the page box and the image box start
							// from it before fitting.
							if (_defaultRect != null)
							{
								DirectRect rect = _defaultRect.DirectRect;
								string newBox = rect.String;
								imgBox.String = newBox;
								pageBox.String = newBox;
							}
							// Fits the page box to the frame's aspect ratio by comparing cross
							// products. For a 612 by 792 box and a 400 by 200 frame, ratioImg is
							// 612×200 = 122400 and ratioPage is 792×400 = 316800. The height
							// therefore becomes 122400/400 = 306, giving 612 by 306, which is 2:1.
							double w = e.Info.Width.Value;
							double h = e.Info.Height.Value;
							double ratioImg = pageBox.Width * h;
							double ratioPage = pageBox.Height * w;
							if (ratioPage > ratioImg)
							{
								double newHeight = ratioImg / w;
								pageBox.Height = newHeight;
								if (imgBox.Height > newHeight) imgBox.Height = newHeight;
							}
							else if (ratioPage < ratioImg)
							{
								double newWidth = ratioPage / h;
								pageBox.Width = newWidth;
								if (imgBox.Width > newWidth) imgBox.Width = newWidth;
							}
						}
					}
				}
			};
			op.ProcessedObject += delegate(object sender, ProcessedObjectEventArgs e)
			{
				// Records the ID of the object created for the tagged frame, but only when idRef
				// was supplied.
				if (e.Successful && e.Tag is ProcessingSourceType && (ProcessingSourceType)e.Tag == ProcessingSourceType.MultiFrameImage && e.Object != null && idRef != null && idRef.Length > 0)
				{
					idRef[0] = e.Object.ID;
				}
			};
			outDispose = true;
			return op;
		}
		
		/// <summary>
		/// Reuses a caller's XpsImportOperation as it is. Otherwise it builds one whose handlers
		/// select pages and compress page streams, and sets outDispose to true.
		/// </summary>
		private XpsImportOperation GetXpsImportOperation(int pageNum, out bool outDispose)
		{
			XpsImportOperation op;
			if (_operation != null)
			{
				op = _operation as XpsImportOperation;
				if (op == null) throw PDFException.Create("Operation was not XpsImportOperation for ReadModuleType.Xps.");
				outDispose = false;
				return op;
			}
			op = new XpsImportOperation();
			op.ProcessingObject += delegate(object sender, ProcessingObjectEventArgs e)
			{
				// A pageNum below 1, such as the -1 from the shorter overloads, leaves page
				// numbering untouched. Otherwise the event with page number 1 gets pageNum, and
				// every other page's number is set to null.
				if (pageNum >= 1 && e.Info.SourceType == ProcessingSourceType.Page)
				{
					if (e.Info.PageNumber.GetValueOrDefault() == 1)
					{
						e.Info.PageNumber = pageNum;
					}
					else
					{
						e.Info.PageNumber = null;
					}
				}
		   		// Every event is tagged with its source type, so ProcessedObject can tell which
		   		// created objects are pages.
		   		e.Tag = e.Info.SourceType;
			};
			op.ProcessedObject += delegate(object sender, ProcessedObjectEventArgs e)
			{
		   		if (e.Tag is ProcessingSourceType)
		   		{
			   		switch ((ProcessingSourceType)e.Tag)
			   		{
				   		case ProcessingSourceType.Page:
					   		StreamObject o = e.Object as StreamObject;
					   		// Page stream objects longer than 64 bytes are compressed after they
					   		// are created.
					   		if (o != null && o.Length > 64) o.Compress();
					   		break;
			   		}
		   		}
			};
			outDispose = true;
			return op;
		}
		
		private void ImportXps(Doc doc, string path, bool clear)
		{
			ImportXps(doc, path, clear, -1);
		}
		
		private void ImportXps(Doc doc, string path, bool clear, int pageNum)
		{
			if (path == null) throw new ArgumentNullException("path", "path was null.");

			bool disposeImportOp;
			XpsImportOperation op = GetXpsImportOperation(pageNum, out disposeImportOp);
		
			try
			{
				if (clear) doc.Clear();
				op.Import(doc, path);
			}
			finally
			{
				if (disposeImportOp) op.Dispose();
			}
			// As with SWF, the drawing rectangle is reset to the imported page's MediaBox.
			UpdatePageBounds(doc);
		}
		
		private void ImportXpsAny(Doc doc, string path, bool clear)
		{
			ImportXpsAny(doc, path, clear, -1);
		}
		
		private void ImportXpsAny(Doc doc, string path, bool clear, int pageNum)
		{
			if (path == null) throw new ArgumentNullException("path", "path was null.");

			bool disposeImportOp;
			XpsImportOperation op = GetXpsImportOperation(pageNum, out disposeImportOp);
			// The operation's password is saved and restored in finally. Options' Password is used
			// only when the operation has no password of its own, so a caller's operation is left
			// as it was found.
			string savePass = op.Password;
			
			try
			{
				if (clear) doc.Clear();
				if (string.IsNullOrEmpty(op.Password)) op.Password = _password;
				op.ImportAny(doc, path, _timeout);
			}
			finally
			{
				op.Password = savePass;
				if (disposeImportOp) op.Dispose();
			}
			UpdatePageBounds(doc);
		}
		
		private void ImportOpenOffice(Doc doc, string path)
		{
			if (path == null) throw new ArgumentNullException("path", "path was null.");
			doc.ReadOfficeDoc(path, false, this);
		}
		
		private void ImportSVG(Doc doc, string path)
		{
			if (path == null) throw new ArgumentNullException("path", "path was null.");
			// DefaultRect and DefaultFont apply to SVG content that does not give its own size or
			// font.
			doc.ReadSVGDoc(path, false, _defaultRect, _defaultFont);
		}
		
		/// <summary>
		/// Makes a usable resolution from a raw value. Finite positive values are returned as they
		/// are. Finite negative values are made positive, so -150 becomes 150. Zero, NaN and either
		/// infinity become 96.
		/// </summary>
		private static double NormalizeResolution(double v)
		{
			if (v > 0d)
			{
				if (v <= double.MaxValue) return v;
				return 96d;
			}
			if (double.MinValue <= v && v < 0d)
			{
				return -v;
			}
			return 96d;
		}
		
		/// <summary>
		/// Serves both as a probe and as an import. With a null Doc it only opens the image into
		/// info and returns false instead of throwing when the source is not an image. With a Doc,
		/// errors are rethrown and every frame goes onto its own page. An image already held in
		/// info, such as one opened by the probe, is reused.
		/// </summary>
		private bool ImportBasicImage(Doc doc, string path, byte[] data, Stream stream, ref ReadModuleInfo info)
		{
			if (info.Image == null)
			{
				try
				{
					info.Image = new XImage();
					if (path != null)
					{
						info.Image.SetFile(path);
					}
					else if (stream != null)
					{
						info.Image.SetStream(stream);
					}
					else
					{
						info.Image.SetData(data);
					}
					if (info.Image.FrameCount <= 0)
					{
						// Opening a source that holds no frames counts as a failure, which becomes
						// false when probing.
						throw new PDFException("No images found.");
					}
				}
				catch
				{
					if (info.Image != null)
					{
						info.Image.Dispose();
						info.Image = null;
					}
					// A probe swallows the failure, so GetReadModule can go on to its other
					// checks.
					if (doc != null) throw;
				}
			}
			if (doc != null && info.Image != null)
			{
				doc.Clear();
				DirectRect box = doc.MediaBox.DirectRect;
				// Sets the page size in points from pixels and resolution. For example, 1200
				// pixels at 300 per inch gives 1200×72/300 = 288.
				box.Width = ((info.Image.Width * 72) / NormalizeResolution(info.Image.HRes));
				box.Height = ((info.Image.Height * 72) / NormalizeResolution(info.Image.VRes));
				doc.Rect.String = doc.MediaBox.String;
				for (int i = 1, ic = info.Image.FrameCount; i <= ic; ++i)
				{
					info.Image.Frame = i;
					doc.Page = doc.AddPage();
					doc.AddImageObject(info.Image, _preserveTransparency);
				}
				// After adding one page per frame, the Doc is left on its first page.
				doc.PageNumber = 1;
			}
			return info.Image != null;
		}
		
		/// <summary>
		/// Picks a module in a fixed order. First come PDF and EPS signatures, checked only when
		/// more than 4 bytes are held. Next comes the file extension, then an image probe, then
		/// errors about a missing Office suite, and last a scan for PDF or EPS markers anywhere in
		/// the data.
		/// </summary>
		private ReadModuleType GetReadModule(string path, byte[] data, bool pathIsIncomplete, bool dataIsIncomplete, ref ReadModuleInfo info)
		{
			if (data != null && data.Length > 4)
			{
				if (XUtils.StartsWithPdf(data)) return ReadModuleType.Pdf;
				if (XUtils.StartsWithEps(data)) return ReadModuleType.Eps;
			}
			bool isOpenOfficeFile = false;
			bool isOfficeFile = false;
			// The extension comes from the path when there is one, or else from FileExtension. A
			// leading dot is removed and the result is lower-cased, so ".DOCX" becomes "docx". An
			// empty or null FileExtension skips the extension checks.
			string fileExt = path != null ? Utilities.FindFileExtension(path).ToLowerInvariant() : string.IsNullOrEmpty(_fileExtension) ? _fileExtension : ((_fileExtension[0] == '.') ? _fileExtension.Substring(1) : _fileExtension).ToLowerInvariant();
			if (!string.IsNullOrEmpty(fileExt))
			{
				if (fileExt == "pdf" || fileExt == "ai" || fileExt == "fdf")
				{
					return ReadModuleType.Pdf;
				}
				if (fileExt == "svg" || fileExt == "svgz")
				{
					return ReadModuleType.Svg;
				}
				if (fileExt == "xps")
				{
					return ReadModuleType.Xps;
				}
				if (fileExt == "swf")
				{
					return ReadModuleType.SwfVector;
				}
				if (fileExt == "eps" || fileExt == "epsf" || fileExt == "ps")
				{
					return ReadModuleType.Eps;
				}
				if (OpenOfficeUtils.IsOpenOfficeExtension(fileExt))
				{
					isOpenOfficeFile = true;
					// An Office extension picks OpenOffice when it is installed, or else XpsAny
					// when Microsoft Office is installed. If neither is installed, the flags are
					// remembered so a more specific error can be raised after the image probe.
					if (OpenOfficeUtils.OpenOfficeInstalled) return ReadModuleType.OpenOffice;
				}
				if (MSOfficeUtils.IsMSOfficeExtension(fileExt))
				{
					isOfficeFile = true;
					if (MSOfficeUtils.MSOfficeInstalled) return ReadModuleType.XpsAny;
				}
			}
			if (!pathIsIncomplete || !dataIsIncomplete)
			{
				// Read(path) passes a complete path and Read(data) passes complete data, so each
				// of them runs this probe on its complete source. A successful probe leaves the
				// opened image in info for the BasicImage branch.
				if (ImportBasicImage(null, pathIsIncomplete ? null : path, dataIsIncomplete ? null : data, null, ref info))
				{
					return ReadModuleType.BasicImage;
				}
			}
			if (isOpenOfficeFile)
			{
				if (isOfficeFile) throw PDFException.Create("Neither OpenOffice.org nor Microsoft Office is installed.");
			}
			if (isOpenOfficeFile) throw PDFException.Create("OpenOffice.org is not installed.");
			if (isOfficeFile) throw PDFException.Create("Microsoft Office is not installed.");
			try
			{
				if (path != null)
				{
					// For a path, up to 100000 bytes are read for the wider scan. A failure to
					// read is ignored, and the scan then falls back to whatever data was already
					// held.
					data = FileUtils.ReadPartialDataFromFile(path, 100000);
				}
			}
			catch {}
			if (data != null && data.Length > 4)
			{
				if (XUtils.ContainsPdf(data)) return ReadModuleType.Pdf;
				if (XUtils.ContainsEps(data)) return ReadModuleType.Eps;
			}
			throw PDFException.Create("Unrecognized document type.");
		}

		/// <summary>
		/// Holds at most one probe image. Assigning a different image disposes the old one. Because
		/// this is a struct, it is passed by ref so that an image set in GetReadModule or
		/// ImportBasicImage reaches the caller's copy, which disposes it.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		private struct ReadModuleInfo : IDisposable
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
					if (_image == value) return;
					if (_image != null) _image.Dispose();
					_image = value;
				}
			}

			public void Dispose()
			{
				if (Image != null)
				{
					Image.Dispose();
					Image = null;
				}
			}
		}
		
		#endregion
	}
}
