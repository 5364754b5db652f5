/*
 * Wraps one decoded image (a ConversionResult) together with the ReadOptions that produced it, and
 * exposes its size, resolution, frames, color data and metadata. The path, data, stream and text
 * factories all reach LoadImage. LoadImage asks GetLoadModules for an ordered list of decoder
 * modules and tries each through CreateImageWithModule until one yields a result, collecting the
 * error messages of the modules that fail. After a load or rasterization,
 * SetPostImageLoadProperties recomputes the bounding box and the PDF page rotation, and
 * LoadMetadata reads Exif, IPTC and Photoshop blocks when they were requested. Pixel operations
 * first rasterize vector content in place, swapping in a result decoded from a TIFF or BMP
 * rendering of the image. Draw places the image into a Canvas document, mapping the selection and
 * bounding box into document coordinates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.ImageGlue7 {
	/// <summary>An image to be drawn onto a canvas.</summary>
	[System.ComponentModel.Category("Component"),
	System.ComponentModel.Description("An image to be drawn onto a canvas.")]
	public sealed class XImage : IDisposable {
		// ----- properties --------------------------------------

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ConversionResult mImage;
		/// <summary>
		/// Module that decoded the current result, converted from mReadOptions.Module on a
		/// successful CreateImageWithModule or in SetPostImageLoadProperties(ReadOptions); Time,
		/// HRes, VRes and AdjustFlashSize branch on it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XImageLoadOptions.ModuleType mFormat;
		/// <summary>
		/// Image extent used for drawing, rebuilt by SetDefaultBoundingBox after loads, frame or
		/// time changes and auto-rotate changes; it stays null until an image has been loaded.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XRect mBoundingBox;
		/// <summary>
		/// Messages from module attempts that failed during LoadImage, joined by SetLoadException;
		/// cleared once a module succeeds, otherwise quoted in the exception LoadImage throws.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mLoadException;
		/// <summary>
		/// Filled by LoadMetadata only when ReadIPTC was requested and the block loaded; null
		/// otherwise.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IPTCData mIPTC;
		/// <summary>
		/// Filled by LoadMetadata only when ReadExif was requested and the block loaded; null
		/// otherwise.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ExifData mExif;
		/// <summary>
		/// Created by LoadMetadata whenever ReadPhotoshop was requested, whatever its LoadInfo
		/// reports.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PhotoshopData mIrbData;
		/// <summary>
		/// Identifier passed to every ActivityTracer call so that traced operations of one object
		/// can be grouped; only the public constructor assigns it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Guid mID;
		/// <summary>
		/// Explicit PDF size for ApplySelectionToImage; while null, OriginalPdfSize falls back to
		/// the document media box.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XPoint mOriginalPdfSize;
		/// <summary>
		/// Path of the file last loaded when it existed on disk, otherwise null; Draw uses it in
		/// its size-limit message.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String mFileName;
		/// <summary>
		/// Shared decode settings: Module records the module being tried, Frame the current frame,
		/// FileExtension the type of in-memory data. LoadImage only ever sets the read flags to
		/// true, so a flag requested by an earlier load stays set for later loads into the same
		/// object.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ReadOptions mReadOptions = new ReadOptions();
		/// <summary>
		/// Type name reported by the decoded result, set only when a module succeeds.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mType = string.Empty;
		/// <summary>
		/// Sequence number handed to ActivityTracer; each traced operation passes the current value
		/// and then increments it, starting from 1.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mOperationCounter = 1;

		/// <summary>The natural depth of the image, in bits per pixel.</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The natural depth of the image, in bits per pixel.")]
		public int Depth {
			// Each size and depth getter below reports 0 while no image is loaded.
			get {
				if (mImage != null) {
					return mImage.GetDepth();
				}
				return 0;
			}
		}

		/// <summary>The width of the current image frame, in pixels.</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The width of the current image frame, in pixels.")]
		public int Width {
			get {
				if (mImage != null) {
					return mImage.PixelWidth;
				}
				return 0;
			}
		}

		/// <summary>The height of the current image frame, in pixels.</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The height of the current image frame, in pixels.")]
		public int Height {
			get {
				if (mImage != null) {
					return mImage.PixelHeight;
				}
				return 0;
			}
		}

		/// <summary>The natural image rotation angle, in degrees.</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The natural image rotation angle, in degrees.")]
		public int Rotation {
			// Rotation comes from the decoded result; for PDFs SetImageAutoRotation has copied the
			// page rotation into it.
			get {
				if (mImage == null) {
					return 0;
				}
				return mImage.GetRotation();
			}
		}

		/// <summary>The movie duration in seconds.</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The movie duration in seconds.")]
		public int Duration {
			// Duration is truncated to whole seconds by the int cast, and any value at or below
			// zero is reported as 0.
			get {
				if (mImage != null) {
					int inOptions = (int) mImage.GetDuration();
					if (inOptions <= 0) {
						return 0;
					}
					return inOptions;
				}
				return 0;
			}
		}

		/// <summary>The elapsed time in seconds.</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The elapsed time in seconds.")]
		public double Time {
			// QuickTime movies report time themselves; other formats derive it from the 1-based
			// frame index, so frame 26 at 25 frames per second gives (26 - 1) / 25 = 1 second.
			get {
				if (mImage != null) {
					if (mFormat == XImageLoadOptions.ModuleType.QuickTimeMovie) {
						return mImage.GetTime();
					}
					// A zero frame rate would divide by zero and a frame below 1 has no position,
					// so both report 0.
					if (mImage.FrameRate == 0 || mImage.CurrentFrame < 1) {
						return 0;
					}
					return (mImage.CurrentFrame - 1) / mImage.FrameRate;
				}
				return 0;
			}
			// The setter needs a loaded image and otherwise does nothing.
			set {
				if (mImage != null) {
					if (mFormat == XImageLoadOptions.ModuleType.QuickTimeMovie) {
						mImage.SetTime(value);
					}
					else {
						// Seconds become a 1-based frame: 2.0 s at 12.5 fps rounds to 25, plus 1
						// gives frame 26. The Frame setter also refreshes the bounding box and the
						// PDF rotation.
						Frame = MiscUtil.RoundToLong(value * mImage.FrameRate) + 1;
					}
					// Runs for the QuickTime path too, since the movie size may differ at the new
					// time.
					SetDefaultBoundingBox();
				}
			}
		}

		/// <summary>Whether this image has an embedded ICC color profile.</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Whether this image has an embedded ICC color profile.")]
		public bool HasColorProfile {
			get {
				if (mImage == null) {
					return false;
				}
				return mImage.HasColorProfile();
			}
		}

		/// <summary>The embedded ICC color profile.</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The embedded ICC color profile.")]
		public byte[] ColorProfile {
			get {
				if (mImage == null) {
					return null;
				}
				return mImage.GetColorProfile();
			}
		}

		/// <summary>The image color space.</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The image color space.")]
		public ColorSpaceType ColorSpace {
			// Conversion goes by member name, so ColorSpaceType needs a member with the same name
			// as each ColorSpaceKind value or Enum.Parse throws.
			get {
				if (mImage == null) {
					return ColorSpaceType.None;
				}
				return ConvertColorSpace(mImage.GetColorSpace());
			}
		}

		/// <summary>The number of frames in the image.</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The number of frames in the image.")]
		public int FrameCount {
			get {
				if (mImage != null) {
					return mImage.FrameCount;
				}
				return 0;
			}
		}

		/// <summary>The current image frame.</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The current image frame.")]
		public long Frame {
			// Returns the frame stored in the read options rather than asking the decoded result.
			get {
				return mReadOptions.Frame;
			}
			set {
				// Precondition: an image is loaded. The value is stored in the read options first,
				// so later decodes with these options use the same frame, then narrowed to int for
				// the result.
				mReadOptions.Frame = value;
				mImage.CurrentFrame = (int) mReadOptions.Frame;
				// A new frame may have other dimensions and page rotation, so both are recomputed.
				SetDefaultBoundingBox();
				SetImageAutoRotation();
			}
		}

		/// <summary>The image horizontal resolution in dpi.</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The image horizontal resolution in dpi.")]
		public double HRes {
			// The stored resolution is used only when the decoder reported one, and never for
			// SwfVector, whose display size AdjustFlashSize has already rescaled to DefaultRes;
			// every other case falls back to DefaultRes for the module.
			get {
				if (mImage != null) {
					if (mImage.HasResolution && mFormat != XImageLoadOptions.ModuleType.SwfVector) {
						return mImage.HorizontalResolution;
					}
				}
				return DefaultRes();
			}
		}

		/// <summary>The image vertical resolution in dpi.</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The image vertical resolution in dpi.")]
		public double VRes {
			// Same rule as HRes, applied to the vertical axis.
			get {
				if (mImage != null) {
					if (mImage.HasResolution && mFormat != XImageLoadOptions.ModuleType.SwfVector) {
						return mImage.VerticalResolution;
					}
				}
				return DefaultRes();
			}
		}

		/// <summary>The image bounding box.</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The image bounding box.")]
		public XRect BoundingBox {
			get {
				return mBoundingBox;
			}
		}

		/// <summary>The image load module.</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The image load module.")]
		public XImageLoadOptions.ModuleType Format {
			get {
				return mFormat;
			}
		}

		/// <summary>The type of image.</summary>
		[System.ComponentModel.Category("Settings"), 
		System.ComponentModel.Description("The type of image.")]
		public string Type {
			get {
				return mType;
			}
		}

		/// <summary>
		/// Type hint for decoding in-memory data; SetFileExtension writes it before
		/// ConversionResult.FromData runs.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal string FileExtension {
			get {
				return mReadOptions.FileExtension;
			}
			set {
				mReadOptions.FileExtension = value;
			}
		}

		/// <summary>The IPTC data.</summary>
		[System.ComponentModel.Category("Settings"), 
		System.ComponentModel.Description("The IPTC data.")]
		public IPTCData IPTC {
			get {
				return mIPTC;
			}
		}

		/// <summary>The Exif data.</summary>
		[System.ComponentModel.Category("Settings"), 
		System.ComponentModel.Description("The Exif data.")]
		public ExifData Exif {
			get {
				return mExif;
			}
		}

		/// <summary>The Photoshop Image Resource Block (IRB) metadata.</summary>
		[System.ComponentModel.Category("Settings"), 
		System.ComponentModel.Description("The Photoshop Image Resource Block (IRB) metadata.")]
		public PhotoshopData Photoshop {
			get {
				return mIrbData;
			}
		}

		/// <summary>The PDF box to use when importing PDF documents.</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The PDF box to use when importing PDF documents.")]
		public enum PdfBoxType {
			/// <summary>Use the 'CropBox' as the document size.</summary>
			Cropbox,
			/// <summary>Use the 'ArtBox' as the document size.</summary>
			Artbox,
			/// <summary>Use the 'BleedBox' as the document size.</summary>
			Bleedbox,
			/// <summary>Use the 'TrimBox' as the document size.</summary>
			Trimbox,
			/// <summary>Use the 'MediaBox' as the document size.</summary>
			Mediabox,
		};

		/// <summary>XImage default constructor.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("XImage default constructor.")]
		public XImage() {
			// Only this constructor assigns a fresh identifier, which every traced operation of
			// the object reports.
			mID = Guid.NewGuid();
		}

		/// <summary>
		/// Wraps an existing result without choosing a module; mID keeps its default value and the
		/// bounding box stays null until SetPostImageLoadProperties(ReadOptions) is called.
		/// </summary>
		internal XImage(ConversionResult inImage) {
			if (inImage == null) throw IGException.Create(StringTable.GetString(1990428021));
			mImage = inImage;
		}

		/// <summary>XImage destructor.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("XImage destructor.")]
		~XImage() {
			// With disposing false, only GC.KeepAlive runs; mImage and mReadOptions are left to
			// their own finalization.
			Dispose(false);
		}

		/// <summary>Create an image from file.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Create an image from file.")]
		public static XImage FromFile(string inFile) {
			// Each factory takes its start time before loading, so the traced duration covers the
			// whole load.
			DateTime dateTime = DateTime.Now;
			XImage item = new XImage();
			item.Load(inFile, new XImageLoadOptions());
			// Load has already traced with counter 1, so this trace reports 2 and leaves the
			// counter at 3.
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, item.mID, "XImage.FromFile", dateTime, item.mOperationCounter++);
			return item;
		}

		/// <summary>Create an image from file.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Create an image from file.")]
		public static XImage FromFile(string inFile, XImageLoadOptions inOptions) {
			DateTime dateTime = DateTime.Now;
			XImage item = new XImage();
			item.Load(inFile, inOptions);
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, item.mID, "XImage.FromFile", dateTime, item.mOperationCounter++);
			return item;
		}

		/// <summary>Create an image from a text file.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Create an image from a text file.")]
		public static XImage FromTextFile(string inFile, DrawOptions inOptions) {
			DateTime dateTime = DateTime.Now;
			// Forcing the Text module makes GetLoadModules use exactly that list; the draw options
			// then set font and layout through SetTextProperties.
			if (inFile == null) throw IGException.Create(StringTable.GetString(1990423274));
			XImage item = new XImage();
			XImageLoadOptions inLoadOptions = new XImageLoadOptions();
			inLoadOptions.Modules.Add(XImageLoadOptions.ModuleType.Text);
			item.LoadImage(inFile, null, inLoadOptions, inOptions);
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, item.mID, "XImage.FromTextFile", dateTime, item.mOperationCounter++);
			return item;
		}

		/// <summary>Create an image from stream.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Create an image from stream.")]
		public static XImage FromStream(string inType, Stream inStream) {
			DateTime dateTime = DateTime.Now;
			XImage item = new XImage();
			item.Load(inStream, inType, new XImageLoadOptions());
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, item.mID, "XImage.FromStream", dateTime, item.mOperationCounter++);
			return item;
		}

		/// <summary>Create an image from stream.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Create an image from stream.")]
		public static XImage FromStream(string inType, Stream inStream, XImageLoadOptions inOptions) {
			DateTime dateTime = DateTime.Now;
			XImage item = new XImage();
			item.Load(inStream, inType, inOptions);
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, item.mID, "XImage.FromStream", dateTime, item.mOperationCounter++);
			return item;
		}

		/// <summary>Create an image from a text stream.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Create an image from a text stream.")]
		public static XImage FromTextStream(Stream inStream, DrawOptions inOptions) {
			XImage item = null;
			byte[] data;
			DateTime dateTime = DateTime.Now;
			// Reads everything from the current position to the end of the stream, then loads it
			// with the type "txt".
			if (inStream == null) throw IGException.Create(StringTable.GetString(1990428090));
			// Remaining byte count, e.g. length 1000 at position 200 gives 800; a stream already
			// at its end is rejected.
			long num = inStream.Length - inStream.Position;
			if (num <= 0) {
				throw IGException.Create(String.Format("Stream is empty; length={0}, position={1}.", inStream.Length, inStream.Position));
			}
			// checked makes a stream remainder above int.MaxValue bytes throw OverflowException
			// instead of wrapping to a negative size.
			data = new byte[checked((int) num)];
			ReadFully(inStream, data);
			item = new XImage();
			XImageLoadOptions inLoadOptions = new XImageLoadOptions();
			inLoadOptions.Modules.Add(XImageLoadOptions.ModuleType.Text);
			item.LoadImage("txt", data, inLoadOptions, inOptions);
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, item.mID, "XImage.FromTextStream", dateTime, item.mOperationCounter++);
			return item;
		}

		/// <summary>Create an image from binary data.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Create an image from binary data.")]
		public static XImage FromData(string inType, byte[] inData) {
			DateTime dateTime = DateTime.Now;
			XImage item = new XImage();
			item.Load(inData, inType, new XImageLoadOptions());
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, item.mID, "XImage.FromData", dateTime, item.mOperationCounter++);
			return item;
		}

		/// <summary>Create an image from binary data.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Create an image from binary data.")]
		public static XImage FromData(string inType, byte[] inData, XImageLoadOptions inOptions) {
			DateTime dateTime = DateTime.Now;
			XImage item = new XImage();
			item.Load(inData, inType, inOptions);
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, item.mID, "XImage.FromData", dateTime, item.mOperationCounter++);
			return item;
		}

		/// <summary>Create an image from binary text data.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Create an image from binary text data.")]
		public static XImage FromTextData(byte[] inData, DrawOptions inOptions) {
			DateTime dateTime = DateTime.Now;
			if (inData == null) throw IGException.Create(StringTable.GetString(1990428060));
			XImage item = new XImage();
			XImageLoadOptions inLoadOptions = new XImageLoadOptions();
			inLoadOptions.Modules.Add(XImageLoadOptions.ModuleType.Text);
			item.LoadImage("txt", inData, inLoadOptions, inOptions);
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, item.mID, "XImage.FromTextData", dateTime, item.mOperationCounter++);
			return item;
		}

		/// <summary>Create an image from a System.Drawing bitmap.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Create an image from a System.Drawing bitmap.")]
		public static XImage FromBitmap(System.Drawing.Bitmap inBitmap) {
			DateTime dateTime = DateTime.Now;
			// Zero-size bitmaps are rejected here, before Load runs.
			if (inBitmap == null) throw IGException.Create(StringTable.GetString(1990422989));
			if (inBitmap.Width == 0 || inBitmap.Height == 0) {
				throw IGException.Create("inBitmap width and|or height cannot beblank");
			}
			XImage item = new XImage();
			item.Load(inBitmap);
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, item.mID, "XImage.FromBitmap", dateTime, item.mOperationCounter++);
			return item;
		}

		/// <summary>Create an image from a URL.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Create an image from a URL.")]
		public static XImage FromUrl(string inUrl) {
			DateTime dateTime = DateTime.Now;
			if (inUrl == null) throw IGException.Create(StringTable.GetString(1990422564));
			// Only the QuickTimeMovie module is offered, so no other decoder is tried for a URL.
			XImageLoadOptions inOptions = new XImageLoadOptions(XImageLoadOptions.ModuleType.QuickTimeMovie);
			XImage item = new XImage();
			item.Load(inUrl, inOptions);
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, item.mID, "XImage.FromUrl", dateTime, item.mOperationCounter++);
			return item;
		}

		/// <summary>Returns a list of valid URL and|or image modules.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Return a list of valid image modules.")]
		public static IEnumerable<XImageLoadOptions.ModuleType> ValidLoadModules(string inPath) {
			// Checks licensing and disabled modules, throws nothing for missing files, and leaves
			// a Default entry unexpanded, so the result can contain Default itself.
			return GetLoadModules(inPath, null, new XImageLoadOptions(), inCheckLicense: true, inThrowOnNoPathOrData: false, inConvertDefault: false);
		}

		/// <summary>Returns a list of valid URL and|or image modules.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Return a list of valid image modules.")]
		public static IEnumerable<XImageLoadOptions.ModuleType> ValidLoadModules(string inPath, XImageLoadOptions inOptions) {
			return GetLoadModules(inPath, null, inOptions, inCheckLicense: true, inThrowOnNoPathOrData: false, inConvertDefault: false);
		}

		/// <summary>Returns a list of valid URL and|or image modules.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Return a list of valid image modules.")]
		public static IEnumerable<XImageLoadOptions.ModuleType> ValidLoadModules(byte[] inData, string inType) {
			return GetLoadModules(inType, inData, new XImageLoadOptions(), inCheckLicense: true, inThrowOnNoPathOrData: false, inConvertDefault: false);
		}

		/// <summary>Returns a list of valid URL and|or image modules.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Return a list of valid image modules.")]
		public static IEnumerable<XImageLoadOptions.ModuleType> ValidLoadModules(byte[] inData, string inType, XImageLoadOptions inOptions) {
			return GetLoadModules(inType, inData, inOptions, inCheckLicense: true, inThrowOnNoPathOrData: false, inConvertDefault: false);
		}

		/// <summary>
		/// Returns false for the extensions matched here, including pnm and wbmp; every other
		/// extension, empty included, is treated as able to carry metadata, and GetLoadModules then
		/// offers ImageMagick for it.
		/// </summary>
		private static bool ExtensionSupportsMetadata(string inExtension) {
			if (MiscUtil.EqualsIgnoreCase(inExtension, StringTable.GetString(1990498749)) || OfficeLocator.IsRecognizedName(inExtension) || ImageFileHelper.IsKnownKey(inExtension) ||
				MiscUtil.EqualsIgnoreCase(inExtension, "pnm") || MiscUtil.EqualsIgnoreCase(inExtension, "wbmp") || MiscUtil.EqualsIgnoreCase(inExtension, StringTable.GetString(1990424459))) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds the ordered, duplicate-free list of modules to try. Caller modules are used as
		/// given; otherwise metadata rules and the configured extension map choose them. A Default
		/// entry is optionally replaced by content detection, then Pro-only and disabled modules
		/// are filtered out when asked.
		/// </summary>
		private static IEnumerable<XImageLoadOptions.ModuleType> GetLoadModules(string inPathOrType, byte[] inData, XImageLoadOptions inOptions, bool inCheckLicense, bool inThrowOnNoPathOrData, bool inConvertDefault) {
			if (inPathOrType != null && inPathOrType.Length > 0) {
				// An existing file is made absolute so later File.Exists checks and decoders see a
				// full path.
				if (File.Exists(inPathOrType)) {
					inPathOrType = Path.GetFullPath(inPathOrType);
				}
				else {
					// Without data, a value that is not a file, not extension-like (leading dot)
					// and not a URL prefix is treated as a missing file when the caller asked for
					// that to throw.
					if (inData == null && inThrowOnNoPathOrData && !(inPathOrType.StartsWith("."))
						&& !inPathOrType.StartsWith("http") && !inPathOrType.StartsWith(StringTable.GetString(1990428144))) {
						throw IGException.Create(String.Format(CultureInfo.InvariantCulture, "File not found; {0}.", inPathOrType));
					}
					// A value that is not an existing file gets a fixed StringTable marker
					// prefixed unless it already contains it; the result then feeds
					// Path.GetExtension below.
					if (!(inPathOrType.Contains(StringTable.GetString(1990523426)))) { inPathOrType = StringTable.GetString(1990523426) + inPathOrType; }
				}
			}
			// Metadata requests steer module choice toward decoders listed for metadata below.
			bool readMetadata = inOptions.ReadExif || inOptions.ReadIPTC || inOptions.ReadPhotoshop;
			XImageLoadOptions.ModuleType inModule;
			List<XImageLoadOptions.ModuleType> modules = new List<XImageLoadOptions.ModuleType>();
			// Lower-cased extension, used both for the metadata rules and as the key into the
			// configured extension map.
			string text = Path.GetExtension(inPathOrType).ToLowerInvariant();
			if (inOptions.Modules.Count == 0) {
				if (readMetadata) {
					// Data without an extension is sniffed for PNG, TIFF and PDF signatures so the
					// metadata rules can still pick a module.
					if (text.Length == 0 && inData != null) {
						if (Diagnostics2.IsPng(inData)) {
							text = "png";
						}
						else if (Diagnostics2.IsTiff(inData)) {
							text = "tif";
						}
						else if (Diagnostics2.IsPdf(inData)) {
							text = "pdf";
						}
					}
					// With nothing identified, three general modules go first; clearing
					// readMetadata then appends the configured default modules after them.
					if (text.Length == 0) {
						modules.Add(XImageLoadOptions.ModuleType.Tiff);
						modules.Add(XImageLoadOptions.ModuleType.PhotoShop);
						modules.Add(XImageLoadOptions.ModuleType.ImageMagick);
						readMetadata = false;
					}
					else if (MiscUtil.EqualsIgnoreCase(text, "jpg") || MiscUtil.EqualsIgnoreCase(text, "tif")) {
						modules.Add(XImageLoadOptions.ModuleType.Tiff);
						modules.Add(XImageLoadOptions.ModuleType.ImageMagick);
					}
					else if (MiscUtil.EqualsIgnoreCase(text, "png") || MiscUtil.EqualsIgnoreCase(text, "jfif") || MiscUtil.EqualsIgnoreCase(text, "jpeg")) {
						modules.Add(XImageLoadOptions.ModuleType.BasicImage);
						modules.Add(XImageLoadOptions.ModuleType.ImageMagick);
					}
					else if (MiscUtil.EqualsIgnoreCase(text, "pdf") || MiscUtil.EqualsIgnoreCase(text, "psd")) {
						modules.Add(XImageLoadOptions.ModuleType.PhotoShop);
					}
					else if (ExtensionSupportsMetadata(text)) {
						modules.Add(XImageLoadOptions.ModuleType.ImageMagick);
					}
					else {
						// No metadata-capable module fits, so module choice falls back to the
						// extension map alone.
						readMetadata = false;
					}
				}
				// When a metadata module was chosen above, the extension map is skipped entirely.
				if (!readMetadata) {
					ElementCollection extensionMap = AppPaths.GetInstance().GetSettings().GetExtensionMap();
					// Unknown extensions use the "*" entry; if neither entry exists no modules are
					// added from configuration.
					ConfigItem entry = extensionMap[text] ?? extensionMap["*"];
					CodecList codecs = entry?.Codecs;
					if (codecs != null) {
						foreach (ModuleConfigElement item in codecs) {
							// Configuration stores ReadModule values; the numeric cast in
							// ConvertModule relies on both enums sharing values.
							XImageLoadOptions.ModuleType moduleType = ConvertModule(item.ModuleType);
							if (!modules.Contains(moduleType)) {
								modules.Add(moduleType);
							}
						}
					}
				}
			}
			else {
				// Caller-supplied modules keep their order; duplicates after the first are
				// dropped.
				foreach (XImageLoadOptions.ModuleType module in inOptions.Modules) {
					if (!modules.Contains(module)) {
						modules.Add(module);
					}
				}
			}
			// Default is expanded only when inConvertDefault is set, which LoadImage does and
			// ValidLoadModules does not.
			int num = ((!inConvertDefault) ? (-1) : modules.IndexOf(XImageLoadOptions.ModuleType.Default));
			// When Default is disabled in settings it is left in place and removed later with the
			// other disabled modules.
			if (num >= 0 && !ModuleIsDisabled(XImageLoadOptions.ModuleType.Default)) {
				inModule = XImageLoadOptions.ModuleType.Default;
				using (ReadOptions detector = new ReadOptions()) {
					bool flag = inPathOrType != null && File.Exists(inPathOrType);
					using (ConversionContext context = new ConversionContext(96.0, 96.0)) {
						// Detection reads the given data, or the first 256 bytes of an existing
						// file when no data was given; with neither, the buffer is null.
						byte[] buffer = ((!flag || inData != null) ? inData : FileUtilities.ReadFilePrefix(inPathOrType, 256));
						inModule = ConvertModule(detector.DetectFormat(inPathOrType, buffer, null, !flag, inData == null, context));
					}
				}
				// The detected module takes Default's slot, e.g. [Default, Gdi] detected as Pdf
				// becomes [Pdf, Gdi].
				modules.RemoveAt(num);
				// When detection is inconclusive (Default or BasicImage), a fixed fallback
				// sequence is inserted at the slot, skipping modules already listed: [Default,
				// Gdi] becomes Eps, SwfVector, Wic, Tiff, PhotoShop, DigitalNative, Jbig2,
				// Jpeg2000, FlashPix, ImageMagick, QuickTimeMovie, then Gdi.
				if (inModule == XImageLoadOptions.ModuleType.Default || inModule == XImageLoadOptions.ModuleType.BasicImage) {
					if (!modules.Contains(XImageLoadOptions.ModuleType.Eps)) { modules.Insert(num++, XImageLoadOptions.ModuleType.Eps); }
					if (!modules.Contains(XImageLoadOptions.ModuleType.SwfVector)) { modules.Insert(num++, XImageLoadOptions.ModuleType.SwfVector); }
					if (!modules.Contains(XImageLoadOptions.ModuleType.Gdi)) { modules.Insert(num++, XImageLoadOptions.ModuleType.Gdi); }
					if (!modules.Contains(XImageLoadOptions.ModuleType.Wic)) { modules.Insert(num++, XImageLoadOptions.ModuleType.Wic); }
					if (!modules.Contains(XImageLoadOptions.ModuleType.Tiff)) { modules.Insert(num++, XImageLoadOptions.ModuleType.Tiff); }
					if (!modules.Contains(XImageLoadOptions.ModuleType.PhotoShop)) { modules.Insert(num++, XImageLoadOptions.ModuleType.PhotoShop); }
					if (!modules.Contains(XImageLoadOptions.ModuleType.DigitalNative)) { modules.Insert(num++, XImageLoadOptions.ModuleType.DigitalNative); }
					if (!modules.Contains(XImageLoadOptions.ModuleType.Jbig2)) { modules.Insert(num++, XImageLoadOptions.ModuleType.Jbig2); }
					if (!modules.Contains(XImageLoadOptions.ModuleType.Jpeg2000)) { modules.Insert(num++, XImageLoadOptions.ModuleType.Jpeg2000); }
					if (!modules.Contains(XImageLoadOptions.ModuleType.FlashPix)) { modules.Insert(num++, XImageLoadOptions.ModuleType.FlashPix); }
					if (!modules.Contains(XImageLoadOptions.ModuleType.ImageMagick)) { modules.Insert(num++, XImageLoadOptions.ModuleType.ImageMagick); }
					if (!modules.Contains(XImageLoadOptions.ModuleType.QuickTimeMovie)) { modules.Insert(num++, XImageLoadOptions.ModuleType.QuickTimeMovie); }
				}
				else if (!modules.Contains(inModule)) { modules.Insert(num++, inModule); }
			}
			if (modules.Count > 0) {
				// The Pro filter applies only when inCheckLicense is set; LoadImage passes false
				// and checks the license module by module instead.
				bool requiresProLicense = inCheckLicense && !AppPaths.IsProLicensed();
				ReadModule[] disabledModules = AppPaths.GetInstance().GetSettings().GetDisabledModules()?.ToModuleArray();
				// Module removal runs only when there is something to filter, either an unlicensed
				// Pro check or at least one disabled module.
				if (requiresProLicense || (disabledModules != null && disabledModules.Length != 0)) {
					modules.RemoveAll(module => (requiresProLicense && XImageLoadOptions.ModuleRequiresProLicense(module))
						|| (disabledModules != null && Array.IndexOf(disabledModules, ConvertModule(module)) >= 0));
				}
			}
			return modules;
		}

		/// <summary>
		/// Compares each disabled module from settings with the given module after the numeric enum
		/// conversion.
		/// </summary>
		private static bool ModuleIsDisabled(XImageLoadOptions.ModuleType inModule) {
			foreach (ModuleConfigElement item in AppPaths.GetInstance().GetSettings().GetDisabledModules()) {
				if (ConvertModule(item.ModuleType) == inModule) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Stream.Read may return fewer bytes than asked, so reading repeats until the buffer is
		/// full; at end of stream it stops, leaving the remaining bytes zero.
		/// </summary>
		private static void ReadFully(Stream inStream, byte[] inBuffer) {
			int offset = 0;
			while (offset < inBuffer.Length) {
				int read = inStream.Read(inBuffer, offset, inBuffer.Length - offset);
				if (read <= 0) {
					break;
				}
				offset += read;
			}
		}

		/// <summary>Load an image.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Load an image.")]
		public void Load(string inPath, XImageLoadOptions inOptions) {
			DateTime dateTime = DateTime.Now;
			// A null path is rejected before any module is tried; module selection and decoding
			// happen in LoadImage.
			if (inPath == null) throw IGException.Create(StringTable.GetString(1990434237));
			LoadImage(inPath, null, inOptions);
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, mID, "XImage.Load", dateTime, mOperationCounter++);
		}

		/// <summary>Load an image.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Load an image.")]
		public void Load(byte[] inData, string inType, XImageLoadOptions inOptions) {
			DateTime dateTime = DateTime.Now;
			// The type string may be null here; it reaches GetLoadModules and SetFileExtension as
			// the type hint.
			if (inData == null) throw IGException.Create(StringTable.GetString(1990428060));
			LoadImage(inType, inData, inOptions);
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, mID, "XImage.LoadData", dateTime, mOperationCounter++);
		}

		/// <summary>Load an image.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Load an image.")]
		public void Load(Stream inStream, string inType, XImageLoadOptions inOptions) {
			DateTime dateTime = DateTime.Now;
			if (inStream == null) throw IGException.Create(StringTable.GetString(1990428090));
			// Same remaining-length rule as FromTextStream: bytes from the current position to the
			// end, with an empty remainder rejected.
			long num = inStream.Length - inStream.Position;
			if (num <= 0) {
				throw IGException.Create(String.Format("Stream is empty; length={0}, position={1}.", inStream.Length, inStream.Position));
			}
			byte[] inData = new byte[checked((int) num)];
			ReadFully(inStream, inData);
			LoadImage(inType, inData, inOptions);
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, mID, "XImage.LoadStream", dateTime, mOperationCounter++);
		}

		/// <summary>Load an image.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Load an image.")]
		public void Load(System.Drawing.Bitmap inBitmap) {
			DateTime dateTime = DateTime.Now;
			if (inBitmap == null) throw IGException.Create(StringTable.GetString(1990422989));
			// The bitmap is converted directly, so no module is selected: mFormat and
			// mReadOptions.Module keep their previous values and no metadata is read.
			mImage = ConversionResult.FromBitmap(inBitmap);
			SetPostImageLoadProperties();
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, mID, "XImage.LoadBitmap", dateTime, mOperationCounter++);
		}

		/// <summary>Dispose of the XImage object.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Dispose of the XImage object.")]
		public void Dispose() {
			// Suppressing finalization after an explicit dispose prevents the finalizer from
			// running Dispose(false) later.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>Dispose of the XImage object.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Dispose of the XImage object.")]
		private void Dispose(bool disposing) {
			// Only an explicit dispose releases the result and read options; setting them to null
			// makes a repeated Dispose do nothing more.
			if (disposing) {
				if (mImage != null) {
					mImage.Dispose();
					mImage = null;
				}
				if (mReadOptions != null) {
					mReadOptions.Dispose();
					mReadOptions = null;
				}
			}
			// Keeps this object reachable until the method ends, so the finalizer cannot run while
			// disposal is still in progress.
			GC.KeepAlive(this);
		}

		public void ReleaseCachedMemory() {
		}

		/// <summary>Return a PDF page box.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Return a PDF page box.")]
		public XRect GetPDFBox(PdfBoxType inBox) {
			// Returns null unless the image was decoded by the Pdf module and a document is
			// present.
			if (mReadOptions.Module == ReadModule.Pdf && mImage.PdfDocument != null) {
				Document3 document = mImage.PdfDocument;
				Page2 page = document.Objects[document.PageId] as Page2;
				Rectangle2 inBox2 = null;
				switch (inBox) {
					// Art, bleed and trim boxes fall back to the document crop box when the page
					// does not define them.
					case PdfBoxType.Artbox:
						inBox2 = ((page.ArtBox != null) ? page.ArtBox : document.CropBox);
						break;
					case PdfBoxType.Bleedbox:
						inBox2 = ((page.BleedBox != null) ? page.BleedBox : document.CropBox);
						break;
					case PdfBoxType.Cropbox:
						inBox2 = document.CropBox;
						break;
					case PdfBoxType.Mediabox:
						inBox2 = document.MediaBox;
						break;
					case PdfBoxType.Trimbox:
						inBox2 = ((page.TrimBox != null) ? page.TrimBox : document.CropBox);
						break;
				}
				if (inBox2 != null) {
					// PDF boxes measure y from the bottom, so both edges are flipped against the
					// media height: with height 792, top 700 and bottom 100, the result is
					// "left,92,right,692".
					return new XRect(string.Format(NumberFormatInfo.InvariantInfo, "{0},{1},{2},{3}", inBox2.Left, document.MediaBox.Height - inBox2.Top, inBox2.Right, document.MediaBox.Height - inBox2.Bottom));
				}
			}
			return null;
		}

		/// <summary>The type of image.</summary>
		[System.ComponentModel.Category("Settings"), 
		System.ComponentModel.Description("The type of image.")]
		public bool IsRaster {
			get {
				if (mImage == null) {
					return false;
				}
				return mImage.IsRaster();
			}
		}

		/// <summary>Convert the image to raster.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Convert the image to raster.")]
		public void Rasterize(XExport inExport) {
			// Rasterizes only vector content; already raster images are left unchanged.
			DateTime dateTime = DateTime.Now;
			if (!IsRaster) {
				using (XImage image = ToRaster(inExport)) {
					ConversionResult oldImage;
					// Taking the copy's result and setting its field to null keeps the using block
					// from disposing it; the old result is disposed only after the swap.
					if (image.mImage != null) {
						oldImage = mImage;
						ConversionResult newImage = image.mImage;
						image.mImage = null;
						mImage = newImage;
						oldImage?.Dispose();
					}
				}
				// mFormat and mReadOptions still describe the original module, while the bounding
				// box is rebuilt from the new raster result.
				SetPostImageLoadProperties();
			}
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, mID, "XImage.Rasterize", dateTime, mOperationCounter++);
		}

		/// <summary>Convert the image to raster.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Convert the image to raster.")]
		public void Rasterize() {
			// -1 leaves the PDF rendering resolution as it is, because ToRaster only sets
			// resolutions above zero.
			Rasterize(-1.0);
		}

		/// <summary>Convert the image to raster.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Convert the image to raster.")]
		public void Rasterize(double dotsPerInch) {
			DateTime dateTime = DateTime.Now;
			if (!IsRaster) {
				using (XImage image = ToRaster(dotsPerInch)) {
					ConversionResult oldImage;
					// Same ownership hand-over as the XExport overload: the copy gives up its
					// result before it is disposed.
					if (image.mImage != null) {
						oldImage = mImage;
						ConversionResult newImage = image.mImage;
						image.mImage = null;
						mImage = newImage;
						oldImage?.Dispose();
					}
				}
                SetPostImageLoadProperties();
			}
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, mID, "XImage.Rasterize", dateTime, mOperationCounter++);
		}

		/// <summary>Return a raster copy of this image.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Return a raster copy of this image.")]
		public XImage ToRaster(XExport inExport) {
			// Draws this image onto a fresh canvas, exports it as BMP through the given exporter,
			// and decodes that with the Gdi module into a new XImage that the caller owns.
			DateTime dateTime = DateTime.Now;
			if (inExport == null) throw IGException.Create(StringTable.GetString(1990422722));
			Canvas inCanvas = new Canvas();
			inCanvas.DrawImage(this, new DrawOptions());
			XImageLoadOptions inOptions = new XImageLoadOptions(XImageLoadOptions.ModuleType.Gdi);
			XImage result = FromData("bmp", inExport.GetAs(inCanvas, "bmp"), inOptions);
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, mID, "XImage.ToRaster", dateTime, mOperationCounter++);
			return result;
		}

		/// <summary>Return a raster copy of this image.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Return a raster copy of this image.")]
		public XImage ToRaster() {
			return ToRaster(-1.0);
		}

		/// <summary>Return a raster copy of this image.</summary>
		[System.ComponentModel.Category("Operation"),
		System.ComponentModel.Description("Return a raster copy of this image.")]
		public XImage ToRaster(double dotsPerInch) {
			byte[] data;
			DateTime dateTime = DateTime.Now;
			data = null;
			// PDFs render straight to TIFF through the document renderer; everything else is drawn
			// onto a canvas and exported as zip-compressed TIFF with alpha.
			if (mImage != null && mImage.PdfDocument != null) {
				if (dotsPerInch > 0) {
					// The resolution is set on the document's rendering settings and stays there
					// for later renders.
					mImage.PdfDocument.Rendering.DotsPerInch = dotsPerInch;
				}
				data = mImage.PdfDocument.Rendering.GetData("tif");
			}
			else {
				using (Canvas inCanvas = new Canvas()) {
					inCanvas.DrawImage(this, new DrawOptions());
					data = new XExport {
						Compression = "zip",
						UseAlpha = true
					}.GetAs(inCanvas, "tif");
				}
			}
			XImageLoadOptions inOptions = new XImageLoadOptions(XImageLoadOptions.ModuleType.Gdi);
			// Decoding with the Gdi module gives a raster result, so the copy reports IsRaster for
			// later pixel operations.
			XImage result = FromData("tif", data, inOptions);
			ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, mID, "XImage.ToRaster", dateTime, mOperationCounter++);
			return result;
		}

		/// <summary>Reduces the number of colors in an image.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Reduces the number of colors in an image.")]
		public void ReduceColors(XPalette inPalette, int inColors, bool inDither) {
			// These two checks sit outside the try block, so they throw directly; later failures
			// are rethrown as IGException carrying only the original message.
			if (mImage == null) throw IGException.Create("ReduceColors attempted when image is null");
			if (inPalette == null) throw IGException.Create(StringTable.GetString(1990424356));
			try {
                DateTime dateTime = DateTime.Now;
				// Pixel operations need a raster result, so vector images are rasterized in place
				// first at the PDF's current resolution.
				if (!IsRaster) {
					Rasterize();
				}
				mImage.ReduceColors(inPalette.Encode(), inColors, inDither);
				ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, mID, "XImage.ReduceColors", dateTime, mOperationCounter++);
			}
			catch (Exception ex) {
				throw IGException.Create(ex.Message);
			}
		}

		/// <summary>The image visible rectangle.</summary>
		[System.ComponentModel.Category("Settings"), 
		System.ComponentModel.Description("The image visible rectangle.")]
		public XRect VisibleRect {
			// Returns null while nothing is loaded, for vector images, and when the result reports
			// no visible rectangle.
			get {
				if (mImage == null) {
					return null;
				}
				if (!(IsRaster)) {
					return null;
				}
				Rectangle2 vis = mImage.GetVisibleRect();
				if (vis == null) {
					return null;
				}
				return new XRect(vis.Text);
			}
		}

		/// <summary>The image palette data (.act format).</summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("The image palette data (.act format).")]
		public byte[] Palette {
			// Only raster images have a palette; vector images return null.
			get {
				if (mImage == null) {
					return null;
				}
				if (!(IsRaster)) {
					return null;
				}
				return mImage.GetPalette();
			}
		}

		/// <summary>Returns the color at a particular point on the image.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Returns the color at a particular point on the image.")]
		public XColor GetColor(XPoint inPoint) {
			// Coordinates are rounded to whole pixels, e.g. (10.6, 3.2) reads pixel (11, 3).
			return GetColor(MiscUtil.RoundToInt(inPoint.X), MiscUtil.RoundToInt(inPoint.Y));
		}

		/// <summary>Returns the color at a particular point on the image.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Returns the color at a particular point on the image.")]
		public XColor GetColor(int inX, int inY) {
			try {
                DateTime dateTime = DateTime.Now;
				// Rasterizing here changes this image itself, not a copy.
				if (!IsRaster) {
					Rasterize();
				}
				XColor result = new XColor(mImage.GetColor(inX, inY));
				ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, mID, "XImage.GetColor", dateTime, mOperationCounter++);
				return result;
			}
			catch (Exception ex) {
				throw IGException.Create(ex.Message);
			}
		}

		/// <summary>Create an alpha channel from the image.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Create an alpha channel from the image.")]
		public void Select(SelectOptions inSelectOptions) {
			try {
                DateTime dateTime = DateTime.Now;
				if (!IsRaster) {
					Rasterize();
				}
				// SelectOptions does the actual work on this image after it has been rasterized.
				inSelectOptions.Select(this);
				ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, mID, "XImage.Select", dateTime, mOperationCounter++);
			}
			catch (Exception ex) {
				// Transcode wraps the original exception instead of copying only its message as
				// the Create calls elsewhere do.
				throw IGException.Transcode(ex, false);
			}
		}

		/// <summary>Compares a canvas with another, pixel by pixel.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Compares a canvas with another, pixel by pixel.")]
		public bool Diff(XImage inImage) {
			// Both images are rasterized in place, so the argument is changed too when it held
			// vector content.
			if (inImage == null) throw IGException.Create(StringTable.GetString(1990428021));
			try {
                DateTime dateTime = DateTime.Now;
				if (!IsRaster) {
					Rasterize();
				}
				if (!inImage.IsRaster) {
					inImage.Rasterize();
				}
				bool result = mImage.Diff(inImage.RealImage);
				ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, mID, "XImage.Diff", dateTime, mOperationCounter++);
				return result;
			}
			catch (Exception ex) {
				throw IGException.Transcode(ex, false);
			}
		}

		/// <summary>Inverts the colors on the canvas.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Inverts the colors on the canvas.")]
		public void Invert() {
			try {
                DateTime dateTime = DateTime.Now;
				if (!IsRaster) {
					Rasterize();
				}
				mImage.Invert();
				ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, mID, "XImage.Invert", dateTime, mOperationCounter++);
			}
			catch (Exception ex) {
				throw IGException.Create(ex.Message);
			}
		}

		/// <summary>Sets the color channel using another canvas as an intensity map.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Sets the color channel using another canvas as an intensity map.")]
		public void SetChannel(string inChannel, XImage inImage) {
			// The null check sits inside the try block, so its exception is rewrapped through
			// IGException.Create like any other failure.
			try {
                DateTime dateTime = DateTime.Now;
				if (inImage == null) throw IGException.Create(StringTable.GetString(1990428021));
				int channelIndex;
				// Channel names match case-insensitively and map to indexes in blue, green, red,
				// alpha order: blue 0, green 1, red 2, alpha 3.
				if (MiscUtil.EqualsIgnoreCase(inChannel, "red")) {
					channelIndex = 2;
				}
				else if (MiscUtil.EqualsIgnoreCase(inChannel, "green")) {
					channelIndex = 1;
				}
				else if (MiscUtil.EqualsIgnoreCase(inChannel, "blue")) {
					channelIndex = 0;
				}
				else if (MiscUtil.EqualsIgnoreCase(inChannel, "alpha")) {
					channelIndex = 3;
				}
				else {
					// An unknown name fails before either image is rasterized.
					throw IGException.Create(String.Format("Unknown channel type; '{0}'.", inChannel));
				}
				if (!IsRaster) {
					Rasterize();
				}
				if (!inImage.IsRaster) {
					inImage.Rasterize();
				}
				// A source smaller than this image in either dimension is resized in place to this
				// image's size; a larger source is left as is.
				if (inImage.Width < Width || inImage.Height < Height) {
					inImage.RealImage.Resize(Width, Height);
				}
				mImage.SetChannel(inImage.RealImage, channelIndex);
				ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, mID, "XImage.SetChannel", dateTime, mOperationCounter++);
			}
			catch (Exception ex) {
				throw IGException.Create(ex.Message);
			}
		}

		/// <summary>Applies a color transformation matrix to the RGBA color channels of each pixel.</summary>
		[System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Applies a color transformation matrix to the RGBA color channels of each pixel.")]
		public void TransformColors(XColorMatrix inMatrix) {
			try {
                DateTime dateTime = DateTime.Now;
				if (inMatrix == null) throw IGException.Create(StringTable.GetString(1990424400));
				if (!IsRaster) {
					Rasterize();
				}
				// The matrix array is passed by reference to the result.
				mImage.TransformColors(ref inMatrix._matrix);
				ActivityTracer.Trace(ActivityTracer.ActivityKind.OperationLog, mID, "XImage.TransformColors", dateTime, mOperationCounter++);
			}
			catch (Exception ex) {
				throw IGException.Create(ex.Message);
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool HasTransparentColor {
			// Requires a loaded image, since the result is queried directly.
			get {
				return mImage.HasTransparentColor();
			}
		}

		/// <summary>
		/// Overload for non-text loads: no draw options are needed.
		/// </summary>
		private void LoadImage(string inPathOrType, byte[] inData, XImageLoadOptions inLoadOptions) {
			LoadImage(inPathOrType, inData, inLoadOptions, null);
		}

		/// <summary>
		/// Loads into this object, replacing any earlier image; the previous result is disposed
		/// first, so a failed load leaves no image behind.
		/// </summary>
		private void LoadImage(string inPathOrType, byte[] inData, XImageLoadOptions inLoadOptions, DrawOptions inDrawOptions) {
			if (inLoadOptions == null) throw IGException.Create(StringTable.GetString(1990424480));
			if (mImage != null) {
				mImage.Dispose();
				mImage = null;
			}
			// Metadata requests become read flags, which LoadMetadata checks after decoding.
			if (inLoadOptions.ReadExif) {
				mReadOptions.SetFlag(ConvertFlags.ReadExif, true);
			}
			if (inLoadOptions.ReadIPTC) {
				mReadOptions.SetFlag(ConvertFlags.ReadIPTC, true);
			}
			if (inLoadOptions.ReadPhotoshop) {
				mReadOptions.SetFlag(ConvertFlags.ReadPhotoshop, true);
			}
			// Missing files throw here, Default is expanded by detection, and licensing is left to
			// the loop below.
			IEnumerable<XImageLoadOptions.ModuleType> verifiedModules = GetLoadModules(inPathOrType, inData, inLoadOptions, inCheckLicense: false, inThrowOnNoPathOrData: true, inConvertDefault: true);
			bool? isProLicensed = null;
			foreach (XImageLoadOptions.ModuleType item in verifiedModules) {
				// The license is queried at most once, lazily: isProLicensed stays null until the
				// first Pro-only module. If licensed, later Pro modules pass through
				// GetValueOrDefault; if not, every Pro module adds a message and is skipped.
				if (!isProLicensed.GetValueOrDefault(false) && XImageLoadOptions.ModuleRequiresProLicense(item) && !(isProLicensed ??= AppPaths.IsProLicensed())) {
					SetLoadException($"Image module '{item}' requires {"XImage.ImageGlue Pro"} license");
				}
				else {
					CreateImageWithModule(inPathOrType, inData, ConvertModule(item), inDrawOptions);
				}
				// The first module that produces a result wins and the rest are not tried.
				if (mImage != null) {
					break;
				}
			}
			if (mImage != null) {
				// Messages from modules that failed before the successful one are discarded.
				if (mLoadException != null) {
					mLoadException = null;
				}
				// The text size limit is enforced only after the Text module has decoded the
				// input.
				if (mReadOptions.Module == ReadModule.Text) {
					CheckMaxTextSize(inPathOrType, inData);
				}
				SetPostImageLoadProperties();
				LoadMetadata();
			}
			else {
				// With no result, the accumulated module messages become part of the exception
				// text.
				throw IGException.Create(string.Format("ImageGlue.NET could not read the specified image '{0}'; {1}", (inPathOrType != null && inPathOrType.Length > 0) ? inPathOrType : "Unknown Image URL/file name/type", (mLoadException != null) ? mLoadException : "No module option generated an exception"));
			}
			// Records the path only when it names an existing file; type strings and URLs leave it
			// null.
			mFileName = (File.Exists(inPathOrType) ? inPathOrType : null);
		}

		/// <summary>
		/// Tries a single module. Any exception is recorded through SetLoadException instead of
		/// being thrown, so LoadImage can go on to the next module.
		/// </summary>
		private void CreateImageWithModule(string inPathOrType, byte[] inData, ReadModule inModule, DrawOptions inOptions) {
			try {
				if (inModule == ReadModule.Text) {
					SetTextProperties(inOptions);
				}
				// The module is written into the shared read options before decoding, so the
				// decoder and later queries see the module that was tried.
				mReadOptions.Module = inModule;
				// With no data, the non-empty path is decoded as a file; with data, the type hint
				// is turned into a file extension first, with the StringTable marker added when it
				// is absent.
				if (inData == null && inPathOrType != null && inPathOrType.Length > 0) {
					mImage = ConversionResult.FromFile(inPathOrType, mReadOptions);
				}
				else if (inData != null) {
					SetFileExtension(inPathOrType.Contains(StringTable.GetString(1990523426)) ? inPathOrType : (StringTable.GetString(1990523426) + inPathOrType));
					mImage = ConversionResult.FromData(inData, mReadOptions);
				}
				if (mImage != null) {
					// Format and type are updated only when this module produced a result.
					mFormat = ConvertModule(mReadOptions.Module);
					mType = mImage.TypeName;
				}
			}
			catch (Exception ex) {
				SetLoadException(ex.Message);
			}
		}

		/// <summary>
		/// Messages are joined with "; ", so "A" then "B" gives "A; B".
		/// </summary>
		private void SetLoadException(string inMessage) {
			if (mLoadException == null) {
				mLoadException = inMessage;
			}
			else {
				mLoadException = mLoadException + "; " + inMessage;
			}
		}

		/// <summary>
		/// Draw options supply font, justification, size and style; without them the defaults are
		/// Courier New, justification 1.0 and size 10.
		/// </summary>
		private void SetTextProperties(DrawOptions inOptions) {
			if (inOptions != null) {
				mReadOptions.DefaultFont = inOptions.TextFont;
				mReadOptions.SetLayoutSettings(new TextStyle());
				mReadOptions.GetLayoutSettings().HorizontalJustification = inOptions.Justification;
				DrawOptions.SetTextSize(mReadOptions.GetLayoutSettings(), inOptions.TextSize);
				DrawOptions.SetFontTextStyle(mReadOptions.GetLayoutSettings(), inOptions.TextStyle);
			}
			else {
				mReadOptions.DefaultFont = "Courier New";
				mReadOptions.SetLayoutSettings(new TextStyle());
				mReadOptions.GetLayoutSettings().HorizontalJustification = 1.0;
				DrawOptions.SetTextSize(mReadOptions.GetLayoutSettings(), 10.0);
			}
		}

		/// <summary>
		/// A file is read with File.ReadAllText, raw data is decoded with Encoding.Default, and the
		/// character count is compared with XSettings.Config.MaxTxtFile.
		/// </summary>
		private void CheckMaxTextSize(string inPathOrType, byte[] inData) {
			string text = null;
			bool flag = false;
			if (inPathOrType != null && File.Exists(inPathOrType)) {
				text = File.ReadAllText(inPathOrType);
				flag = true;
			}
			else if (inData != null) {
				text = System.Text.Encoding.Default.GetString(inData);
			}
			if (text != null && text.Length > XSettings.Config.MaxTxtFile) {
				throw IGException.Create(string.Format("Text {0} Length {1} exceeds the maximum txt text size {2}.", flag ? (inPathOrType + StringTable.GetString(1990424083)) : string.Empty, text.Length, XSettings.Config.MaxTxtFile));
			}
		}

		/// <summary>
		/// Each metadata block is reset first, so nothing from a previous load survives. Exif and
		/// IPTC are discarded when LoadInfo returns false, while Photoshop data is kept whatever
		/// LoadInfo does.
		/// </summary>
		private void LoadMetadata() {
			mExif = null;
			if (mReadOptions.HasFlag(ConvertFlags.ReadExif)) {
				mExif = new ExifData();
				if (!mExif.LoadInfo(this)) {
					mExif.Dispose();
					mExif = null;
				}
			}
			mIPTC = null;
			if (mReadOptions.HasFlag(ConvertFlags.ReadIPTC)) {
				mIPTC = new IPTCData();
				if (!mIPTC.LoadInfo(this)) {
					mIPTC.Dispose();
					mIPTC = null;
				}
			}
			mIrbData = null;
			if (mReadOptions.HasFlag(ConvertFlags.ReadPhotoshop)) {
				mIrbData = new PhotoshopData();
				mIrbData.LoadInfo(this);
			}
		}

		/// <summary>
		/// A plain numeric cast, which relies on ModuleType and ReadModule sharing underlying
		/// values.
		/// </summary>
		private static ReadModule ConvertModule(XImageLoadOptions.ModuleType inModule) {
			return (ReadModule)inModule;
		}

		private static XImageLoadOptions.ModuleType ConvertModule(ReadModule inModule) {
			return (XImageLoadOptions.ModuleType)inModule;
		}

		/// <summary>
		/// Maps by name, ignoring case; Enum.Parse throws ArgumentException when the other enum has
		/// no member of that name.
		/// </summary>
		private static ColorSpaceType ConvertColorSpace(ColorSpaceKind inColorSpace) {
			return (ColorSpaceType)Enum.Parse(typeof(ColorSpaceType), inColorSpace.ToString(), ignoreCase: true);
		}

		private ColorSpaceKind ConvertColorSpace(ColorSpaceType inColorSpace) {
			return (ColorSpaceKind)Enum.Parse(typeof(ColorSpaceKind), inColorSpace.ToString(), ignoreCase: true);
		}

		// ----- common attribute update functions ---------------------

		internal bool IsVectorGraphics() {
			// These modules count as vector content, and ScaledBoundingBox applies requested
			// resolutions to them.
			if (mReadOptions.Module == ReadModule.Eps || mReadOptions.Module == ReadModule.Pdf || mReadOptions.Module == ReadModule.Svg ||
				mReadOptions.Module == ReadModule.SwfVector || mReadOptions.Module == ReadModule.Xps || mReadOptions.Module == ReadModule.XpsAny ||
				mReadOptions.Module == ReadModule.OpenOffice || mReadOptions.Module == ReadModule.Text) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// SwfVector, Svg and Pib default to 72 dpi; every other module, including the listed
		/// Windows formats, defaults to 96.
		/// </summary>
		internal double DefaultRes() {
			switch (mReadOptions.Module) {
				case ReadModule.Win32Bmp:
				case ReadModule.Win32Emf:
				case ReadModule.Wmf:
				case ReadModule.Win32WmfExternalMetafile:
					return 96.0;
				case ReadModule.SwfVector:
				case ReadModule.Svg:
				case ReadModule.Pib:
					return 72.0;
				default:
					return 96.0;
			}
		}

		/// <summary>
		/// Applies draw options to the result and returns the selection to draw, in bounding-box
		/// units.
		/// </summary>
		internal BoundingBox3 SetImageOptions(DrawOptions inOptions) {
			// Auto-rotation can swap the image's dimensions, so the bounding box is rebuilt when
			// it changes.
			if (mImage.GetAutoRotate() != inOptions.AutoRotate) {
				mImage.SetAutoRotate(inOptions.AutoRotate);
				SetDefaultBoundingBox();
			}
			mImage.SetTiffAlphaChannel(inOptions.TiffAlphaChannel);
			mImage.SetRenderingIntent(inOptions.RenderingIntent.ToString());

			// The color space is changed only when the requested one differs from the current one.
			if (inOptions.ColorSpace.HasValue) {
				if (inOptions.ColorSpace.Value != ColorSpace) {
					mImage.SetColorSpace(ConvertColorSpace(inOptions.ColorSpace.Value));
				}
			}
			XRect xRect = new XRect(inOptions.Selection);
			// An empty selection means the whole image: the media box for PDFs, otherwise a copy
			// of the bounding box.
			if (xRect.Width == 0 || xRect.Height == 0) {
				xRect = null;
				if (mFormat == XImageLoadOptions.ModuleType.Pdf) {
					xRect = GetPDFBox(PdfBoxType.Mediabox);
				}
				if (xRect == null) {
					xRect = new XRect(BoundingBox);
				}
			}
			return xRect.mRect;
		}

		/// <summary>
		/// Adopts read options produced elsewhere, as used with the internal constructor, and
		/// derives the format from their module.
		/// </summary>
		internal void SetPostImageLoadProperties(ReadOptions inOptions) {
			mReadOptions = inOptions;
			mFormat = ConvertModule(mReadOptions.Module);
			SetPostImageLoadProperties();
		}

		/// <summary>
		/// Rescales SWF display size, rebuilds the bounding box, then copies the PDF page rotation,
		/// in that order.
		/// </summary>
		private void SetPostImageLoadProperties() {
			AdjustFlashSize();
			SetDefaultBoundingBox();
			SetImageAutoRotation();
		}

		/// <summary>
		/// Moves the SWF display size from its native resolution to DefaultRes, e.g. width 800 at
		/// 96 dpi becomes 800 × 72 / 96 = 600.
		/// </summary>
		private void AdjustFlashSize() {
			if (mImage != null && mFormat == XImageLoadOptions.ModuleType.SwfVector) {
				double num = DefaultRes();
				mImage.DisplayWidth = mImage.DisplayWidth * num / mImage.HorizontalResolution;
				mImage.DisplayHeight = mImage.DisplayHeight * num / mImage.VerticalResolution;
			}
		}

		/// <summary>
		/// Copies the /Rotate value of the PDF page into the result; other formats are left alone.
		/// </summary>
		private void SetImageAutoRotation() {
			if (mImage != null && mImage.PdfDocument != null) {
				Document3 document = mImage.PdfDocument;
				Page2 page = document.Objects[document.PageId] as Page2;
				if (page != null) {
					mImage.SetRotation(page.Rotation);
				}
			}
		}

		// ----- drawing helpers ---------------------------------

		internal BoundingBox3 Draw(Canvas inCanvas, DrawOptions inOptions) {
			// Places the image into the canvas document and returns the document rectangle it
			// occupies. The order of steps is fixed: options and selection, scaled size, canvas
			// size and size limit, fitted rectangle, selection mapping, adding the image, optional
			// resampling and clipping, then rendering intent.
			if (inCanvas == null) throw IGException.Create(StringTable.GetString(1990425590));
			if (mImage == null) throw IGException.Create("Draw attempted when image is null");
			if (inOptions == null) {
				inOptions = new DrawOptions();
			}
			// A zero transform draws nothing and returns an empty box.
			if (inOptions.Transform.IsZero) {
				return new BoundingBox3();
			}
			BoundingBox3 selection = SetImageOptions(inOptions);

			double imageWidth = 0.0, imageHeight = 0.0;
			// imageWidth and imageHeight receive the scaled extent, adjusted for unequal
			// horizontal and vertical resolution.
			BoundingBox3 scaledBox = ScaledBoundingBox(inOptions, out imageWidth, out imageHeight);
			BoundingBox3 inSize = inOptions.GetRect(new DoublePoint(imageWidth, imageHeight));
			// The canvas may grow to fit the placed image; the returned size is the canvas size
			// after that.
			DoublePoint canvasSize = GetCanvasSize(inOptions, inCanvas, inSize.Right(), inSize.Bottom(), out var canvasResized);
			int maxSize = XSettings.Config.MaxSize;
			// The limit applies to the canvas size, so resizing the canvas can also trigger this
			// exception.
			if (canvasSize.GetX() > maxSize || canvasSize.GetY() > maxSize) {
				throw IGException.Create(string.Format("Maximum allowable draw size exceeded, canvas draw size is ({0}x{1}), maximum size allowed is ({2}x{3}), please adjust image and placement.", mFileName ?? "canvas", canvasSize.GetX(), canvasSize.GetY(), maxSize, maxSize));
			}
			// Fits the scaled image into the canvas using the requested image fit.
			BoundingBox3 result = inOptions.GetRect(scaledBox, new BoundingBox3(canvasSize.GetX(), canvasSize.GetY()), inOptions.ImageFit);
			if (canvasResized) {
				// After a canvas resize, the fitted rectangle is normalized with Flush.
				result.Flush();
			}
			// The selection is written to the result before the document rectangle is remapped
			// from it.
			ApplySelectionToImage(selection);
			MapSelectionToDocument(selection, ref result);
			inOptions.SetDocRect(inCanvas, result);
			using (EscapeDecoder.ImageRenderer renderer = new EscapeDecoder.ImageRenderer(RealImage, inCanvas.Doc, inSize)) {
				// Without an output intent in the image, the requested rendering intent operator
				// is written to the current layer before the image; after drawing, the intent is
				// set back to RelativeColorimetric.
				if (string.IsNullOrEmpty(mImage.GetOutputIntent())) {
					PageLayer layer = (PageLayer) inCanvas.Doc.Objects[inCanvas.Doc.GetCurrentLayerId()];
					layer.AddContent($"/Intent /{inOptions.RenderingIntent.ToString()} ri\r\n");
				}
				int imageId = inCanvas.Doc.AddImage(RealImage, inOptions.Transparency);
				// An id at or below zero means the image was not added; only Xps, XpsAny and
				// SwfVector are allowed to add nothing.
				if (imageId <= 0) {
					if (Format != XImageLoadOptions.ModuleType.Xps && Format != XImageLoadOptions.ModuleType.XpsAny && Format != XImageLoadOptions.ModuleType.SwfVector) {
						throw IGException.Create(string.Format(StringTable.GetString(1990424202), mImage.SourceName ?? StringTable.GetString(1990511687)));
					}
				}
				else {
					if (inOptions.Interpolation.HasValue) {
						// The pixel map is either wrapped in an image object or stored directly
						// under the id.
						PixMap pixMap = inCanvas.Doc.Objects[imageId] is PdfImageObject imageObject ? imageObject.Pixels : inCanvas.Doc.Objects[imageId] as PixMap;
						if (pixMap != null && pixMap.Mask == null) {
							Rectangle2 docRect = inCanvas.Doc.Rect;
							double[] matrix = inCanvas.Doc.Transform.Elements;
							// Target pixels come from the document rectangle scaled by the
							// transform's axis lengths, e.g. width 100 with matrix elements 2 and
							// 0 gives 200 pixels.
							double scaledWidth = docRect.Width * Math.Sqrt(matrix[0] * matrix[0] + matrix[1] * matrix[1]);
							double scaledHeight = docRect.Height * Math.Sqrt(matrix[2] * matrix[2] + matrix[3] * matrix[3]);
							int pixelWidth = MiscUtil.RoundToInt(scaledWidth);
							int pixelHeight = MiscUtil.RoundToInt(scaledHeight);
							// A plain resize comes first, and resampling with the requested
							// interpolation runs only if the size still differs; masked images are
							// skipped.
							if (pixelWidth != pixMap.Width || pixelHeight != pixMap.Height) {
								pixMap.Resize(pixelWidth, pixelHeight);
							}
							if (pixelWidth != pixMap.Width || pixelHeight != pixMap.Height) {
								pixMap.Resample(pixelWidth, pixelHeight, (InterpolationMode) inOptions.Interpolation.Value, true);
							}
						}
					}
					// A clipping path stored in the image is attached only when requested and only
					// to an image object.
					if (inOptions.UseClippingPath) {
						string text = mImage.GetClippingPath();
						if (!string.IsNullOrWhiteSpace(text)) {
							PdfImageObject clippedImage = inCanvas.Doc.Objects[imageId] as PdfImageObject;
							if (clippedImage != null) {
								clippedImage.ClippingPath = text;
							}
						}
					}
				}
				if (string.IsNullOrEmpty(mImage.GetOutputIntent())) {
					((PageLayer) inCanvas.Doc.Objects[inCanvas.Doc.GetCurrentLayerId()]).AddContent("/Intent /RelativeColorimetric ri\r\n");
				}
			}
			return result;
		}

		/// <summary>
		/// Pushes the selection into the result. For PDFs the y values are flipped against
		/// OriginalPdfSize.Y, e.g. height 792 with top 92 and bottom 692 gives
		/// "left,700,right,100".
		/// </summary>
		private void ApplySelectionToImage(BoundingBox3 selection) {
			if (mFormat == XImageLoadOptions.ModuleType.Pdf && mImage.PdfDocument != null) {
				mImage.PdfDocument.Rect.Text = string.Format(NumberFormatInfo.InvariantInfo, "{0},{1},{2},{3}", 
					selection.Left(), 
					OriginalPdfSize.Y - selection.Top(), 
					selection.Right(), 
					OriginalPdfSize.Y - selection.Bottom());
			}
			// A bounding box not at the origin moves the selection into image-relative
			// coordinates, e.g. box origin (10, 20) turns a selection starting at (15, 25) into
			// one starting at (5, 5).
			if (BoundingBox.Left != 0 || BoundingBox.Top != 0) {
				BoundingBox3 inSelection = new BoundingBox3(selection);
				inSelection.Offset(0 - BoundingBox.Left, 0 - BoundingBox.Top);
				mImage.Selection.Text = inSelection.ToText();
			}
			else {
				mImage.Selection.Text = selection.ToText();
			}
		}

		/// <summary>
		/// When the selection is smaller than the bounding box in either dimension, it is mapped
		/// linearly into the document rectangle. With a box 200 wide and a document rectangle at
		/// left 50 and 400 wide, selection 50–150 becomes 150–350.
		/// </summary>
		private void MapSelectionToDocument(BoundingBox3 selection, ref BoundingBox3 docRect) {
			BoundingBox3 boundingBox = mBoundingBox.mRect;
			if (selection.Width() < boundingBox.Width() || selection.Height() < boundingBox.Height()) {
				BoundingBox3 mapped = new BoundingBox3();
				mapped.SetLeft((selection.Left() - boundingBox.Left()) * docRect.Width() / boundingBox.Width() + docRect.Left());
				mapped.SetRight((selection.Right() - boundingBox.Left()) * docRect.Width() / boundingBox.Width() + docRect.Left());
				mapped.SetTop((selection.Top() - boundingBox.Top()) * docRect.Height() / boundingBox.Height() + docRect.Top());
				mapped.SetBottom((selection.Bottom() - boundingBox.Top()) * docRect.Height() / boundingBox.Height() + docRect.Top());
				docRect = mapped;
			}
		}

		/// <summary>
		/// Clips the image extent by the options' limit, asks the canvas for the size it needs, and
		/// lets the options resize the canvas; canvasResized reports whether they did.
		/// </summary>
		internal DoublePoint GetCanvasSize(DrawOptions inOptions, Canvas inCanvas, double imageWidth, double imageHeight, out bool canvasResized) {
			BoundingBox3 limitRect = new BoundingBox3(0.0, 0.0, imageWidth, imageHeight);
			inOptions.LimitRect(limitRect);
			limitRect.Flush();
			DoublePoint requiredSize = inCanvas.GetSize(limitRect.Width(), limitRect.Height());
			canvasResized = inOptions.ResizeTheCanvas(inCanvas, requiredSize, !inOptions.Transparency);
			return new DoublePoint(inCanvas.Width, inCanvas.Height);
		}

		/// <summary>
		/// Turns a type hint into a file extension: a real extension is kept as returned by
		/// Path.GetExtension, known type names and MIME types map to fixed extensions, and anything
		/// else is stored unchanged.
		/// </summary>
		private void SetFileExtension(string inType) {
			string extension = Path.GetExtension(inType);
			// Path.GetExtension returns null for a null type, so this check also rejects a null
			// hint.
			if (inType == null || extension == null) throw IGException.Create(StringTable.GetString(1990425279));
			if (extension.Length == 0) {
				if (MiscUtil.EqualsIgnoreCase(inType, "image/jpeg") || MiscUtil.EqualsIgnoreCase(inType, "jpeg") || MiscUtil.EqualsIgnoreCase(inType, "jbmp")) {
					extension = "jpg";
				}
				else if (MiscUtil.EqualsIgnoreCase(inType, "web") || MiscUtil.EqualsIgnoreCase(inType, "image/vnd.wap.wbmp")) {
					extension = "wbmp";
				}
				else if (MiscUtil.EqualsIgnoreCase(inType, "xbitmap") || MiscUtil.EqualsIgnoreCase(inType, "hdp/wdp")) {
					extension = "wdp";
				}
				else if (MiscUtil.EqualsIgnoreCase(inType, "x-portable-pixmap") || MiscUtil.EqualsIgnoreCase(inType, "ppm") || MiscUtil.EqualsIgnoreCase(inType, "portable pixmap")) {
					extension = "pnm";
				}
				else if (MiscUtil.EqualsIgnoreCase(inType, "vnd.wap.speech-stana") || MiscUtil.EqualsIgnoreCase(inType, "image/fpx") || MiscUtil.EqualsIgnoreCase(inType, "visual electronics stana")) {
					extension = "stana";
				}
				else if (MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990424904)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990424920)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990336460))) {
					extension = "tif";
				}
				else if (MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990289042)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990424936)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990336470))) {
					extension = "jpg";
				}
				else if (MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990424953)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990424969)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990424985))) {
					extension = "png";
				}
				else if (MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990289025)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990424995)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990326578))) {
					extension = "jfif";
				}
				else if (MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990425020)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990425037)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990425054))) {
					extension = "jpeg";
				}
				else if (MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990289009)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990425057)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990425073))) {
					extension = "bmp";
				}
				else if (MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990425083)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990424587)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990433356))) {
					extension = StringTable.GetString(1990433782);
				}
				else if (MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990424603)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990424619)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990433402))) {
					extension = StringTable.GetString(1990431718);
				}
				else if (MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990424246)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990424262)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990424278))) {
					extension = StringTable.GetString(1990433296);
				}
				else if (MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990424280)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990424296)) || MiscUtil.EqualsIgnoreCase(inType, StringTable.GetString(1990424312))) {
					extension = StringTable.GetString(1990431252);
				}
			}
			// When no mapping matched, the raw type string itself becomes the extension.
			FileExtension = ((extension.Length > 0) ? extension : inType);
		}

		/// <summary>
		/// Writes the image's scaled width and height into the given point, using default draw
		/// options; SetImageOptions may change auto-rotation and color settings of the result as a
		/// side effect.
		/// </summary>
		internal void ScaledSize(DoublePoint inOutPoint) {
			DrawOptions inOptions = new DrawOptions();
			SetImageOptions(inOptions);
			double imageWidth = 0;
			double imageHeight = 0;
			ScaledBoundingBox(inOptions, out imageWidth, out imageHeight);
			inOutPoint.SetX(imageWidth);
			inOutPoint.SetY(imageHeight);
		}

		/// <summary>
		/// For unequal resolutions only the width is corrected, e.g. width 1000 at 300 by 150 dpi
		/// becomes 1000 × 150 / 300 = 500.
		/// </summary>
		private BoundingBox3 ScaledBoundingBox(DrawOptions inOptions, out double imageWidth, out double imageHeight) {
			BoundingBox3 result = ScaledBoundingBox(inOptions);
			imageWidth = result.Right();
			imageHeight = result.Bottom();
			if (HRes != VRes) {
				double vRes = VRes;
				double hRes = HRes;
				imageWidth = imageWidth * vRes / hRes;
				result.SetWidth(result.Width() * vRes / hRes);
			}
			return result;
		}

		/// <summary>
		/// For vector content, each box edge is scaled by the requested resolution over the image's
		/// own, e.g. right edge 612 at 72 dpi with 144 requested becomes 1224;
		/// ImageRenderer.ScaleBox then adjusts the box for the result.
		/// </summary>
		private BoundingBox3 ScaledBoundingBox(DrawOptions inOptions) {
			BoundingBox3 box = new BoundingBox3(mBoundingBox.Left, mBoundingBox.Top, mBoundingBox.Width, mBoundingBox.Height);
			if (IsVectorGraphics()) {
				double hRes;
				if (inOptions.HRes.HasValue) {
					hRes = HRes;
					box.SetLeft(box.Left() * inOptions.HRes.Value / hRes);
					box.SetRight(box.Right() * inOptions.HRes.Value / hRes);
				}
				if (inOptions.VRes.HasValue) {
					hRes = VRes;
					box.SetTop(box.Top() * inOptions.VRes.Value / hRes);
					box.SetBottom(box.Bottom() * inOptions.VRes.Value / hRes);
				}
			}
			return EscapeDecoder.ImageRenderer.ScaleBox(mImage, box);
		}

		/// <summary>
		/// Native bounds are in points and are converted at the image's resolution, e.g. a width of
		/// 612 at 96 dpi gives 816. Otherwise the PDF media box is used, then the pixel size; with
		/// no image the old box is kept.
		/// </summary>
		internal void SetDefaultBoundingBox() {
			if (mImage != null) {
				if (mImage.NativeBounds.Width > 0 && mImage.NativeBounds.Height > 0) {
					double vRes = VRes;
					double hRes = HRes;
					mBoundingBox = new XRect(mImage.NativeBounds.Left * hRes / 72.0, mImage.NativeBounds.Bottom * vRes / 72.0, mImage.NativeBounds.Width * hRes / 72.0, mImage.NativeBounds.Height * vRes / 72.0);
				}
				else if (mFormat == XImageLoadOptions.ModuleType.Pdf && mImage.PdfDocument != null) {
					mBoundingBox = new XRect(0.0, 0.0, mImage.PdfDocument.MediaBox.Width, mImage.PdfDocument.MediaBox.Height);
				}
				else {
					mBoundingBox = new XRect(0.0, 0.0, mImage.PixelWidth, mImage.PixelHeight);
				}
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal ConversionResult RealImage {
			get { return mImage; }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal ReadOptions ReadOptions {
			get { return mReadOptions; }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal XPoint OriginalPdfSize {
			// An explicitly set size wins; non-PDF content or a missing document gives a default
			// XPoint; otherwise the media box size is used.
			get {
				if (mOriginalPdfSize != null) {
					return mOriginalPdfSize;
				}
				if (mFormat != XImageLoadOptions.ModuleType.Pdf || mImage.PdfDocument == null) {
					return new XPoint();
				}
				return new XPoint(mImage.PdfDocument.MediaBox.Width, mImage.PdfDocument.MediaBox.Height);
			}
			set {
				mOriginalPdfSize = value;
			}
		}
	}
}
