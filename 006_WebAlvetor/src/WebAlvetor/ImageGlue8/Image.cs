using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using WebAlvetor.IG.Atoms;

namespace WebAlvetor.ImageGlue8 {
	/// <summary>
	/// Provides functionality for GIF, PNG, and BMP image file types.
	/// </summary>
	public abstract class Image : IDisposable {

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		private static int _count;

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		private int _id = Interlocked.Increment (ref _count);

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		internal int Generation;

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		internal ManagedImage _image;

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		internal Document2 _doc;

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		internal SessionInfo _log = new SessionInfo ();

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		private ObjectIndexMap _resources;

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		private int _frame;

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		private PointF _dpi = new PointF (DefaultDpi, DefaultDpi);

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		private SortedDictionary<int, PageRenderer2> _canvasMap;

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		private List<FrameState> _frames = new List<FrameState> ();

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		internal const double DefaultDpi = 96;

		internal Image () { }

		/// <summary>
		/// Creates a copy of this Image.
		/// </summary>
		/// <returns>The copy.</returns>
		public abstract Image Clone ();

		internal void Init (ManagedImage image) {
			_image = image;
			_doc = new Document2 ();
			_frame = 1;

			for (int i = 0; i < image.FrameCount; i++) {
				_doc.AddPage ();
				_frames.Add (null);
			}
		}

		internal void Init (Document2 doc, double hres, double vres) {
			_doc = doc;
			_dpi = new PointF (hres, vres);
			_frame = 1;
			int nativeFrames = _doc.PageCount;
			if (nativeFrames == 0) throw new Exception (ManifestStrings.ResolveString (-42337112));
			for (int i = 0; i < nativeFrames; i++) _frames.Add (null);
		}

		#region IDisposable Members

		/// <summary>
		/// Releases all resources used by this Image.
		/// </summary>
		public void Dispose () {
			if (_canvasMap != null && _canvasMap.Count > 0) {
				foreach (KeyValuePair<int, PageRenderer2> kp in _canvasMap) kp.Value.Dispose ();
				_canvasMap.Clear ();
				_canvasMap = null;
			}
			if (_image != null) {
				_image.Dispose ();
				_image = null;
			}
			if (_doc != null) {
				_doc.Dispose ();
				_doc = null;
			}
		}

		#endregion

		#region Internal implementation details

		internal LookupKey GetUniqueID () {
			// Pending drawing is closed first so the content-stream lengths include every
			// operation done so far.
			ToCanvas ().TryClose ();

			StreamObject [] content = (_doc.IndirectObjectStore [_doc.CurrentPage] as PageRef).GetContentStreams ();
			int length = 0;
			for (int i = 0; i < content.Length; i++) length += content [i].EncodedLength;

			// The key combines the instance id, the generation and the total encoded content
			// length, so it changes when new drawing is added to the current page.
			return new LookupKey (_id, Generation, length);
		}

		internal sealed class FrameState {
			public int Index;
			public double HorizontalResolution;
			public double VerticalResolution;
			public Rectangle Bounds;
			public RectangleF PhysicalBounds;
			public PixelFormat PixelFormat;
			public ManagedImage Source;
			public string FormatName;
			public Size Size => Bounds.Size;
			public string Clip => Source?.GetClippingPath();
		}

		internal FrameState GetFrame () {
			_doc.PageNumber = _frame;
			ManagedImage image = _image;
			// Document pages can outnumber the source image's frames (for example after AddFrame),
			// so pages past FrameCount are treated as document-only and sized from the page
			// rectangle instead.
			if (image != null && (_frame < 1 || _frame > image.FrameCount)) image = null;
			if (image != null) image.CurrentFrame = _frame;
			// Frames are cached lazily per 1-based frame number; a null slot means the state has
			// not been built yet, so the page size and info below are written only once per frame.
			FrameState output = _frames [_frame - 1];
			if (output == null) {
				output = new FrameState ();
				output.Index = _frame;
				output.HorizontalResolution = image != null ? NormalizeRes (image.HorizontalResolution) : _dpi.X;
				output.VerticalResolution = image != null ? NormalizeRes (image.VerticalResolution) : _dpi.Y;
				// Document pages are measured in points, 72 per inch, so pixels = points * dpi /
				// 72. A 612 x 792 point page at 96 dpi becomes 816 x 1056 pixels.
				output.Bounds.Width = image != null ? image.FrameWidth : (int) Math.Round (_doc.PageSize.Width * (output.HorizontalResolution / 72.0));
				output.Bounds.Height = image != null ? image.FrameHeight : (int) Math.Round (_doc.PageSize.Height * (output.VerticalResolution / 72.0));
				output.Bounds.X = image != null ? 0 : (int) Math.Round (_doc.PageSize.Left * (output.HorizontalResolution / 72.0));
				output.Bounds.Y = image != null ? 0 : (int) Math.Round (_doc.PageSize.Bottom * (output.VerticalResolution / 72.0));
				output.PhysicalBounds = (RectangleF) output.Bounds;
				// PhysicalBounds converts the pixel bounds back to points, so an 816-pixel width
				// at 96 dpi scales by 72/96 to 612 points.
				output.PhysicalBounds.Scale (72.0 / output.HorizontalResolution, 72.0 / output.VerticalResolution);
				output.PixelFormat = image != null ? GetPixelFormatImage (image) : GetPixelFormatDoc ();
				output.Source = image;
				output.FormatName = image != null ? image.GetFormatName () : null;
				_frames [_frame - 1] = output;
				// The page rectangle is rewritten from the rounded pixel bounds, so later drawing
				// and saving see a page that maps onto a whole number of pixels.
				_doc.PageSize.SetRect (output.PhysicalBounds.ToXRect ());
				_doc.SetInfo (_doc.CurrentPage, ManifestStrings.ResolveString (-42375306), _doc.PageSize.Text);
			}
			return output;
		}

		private static double NormalizeRes (double v) {
			// Positive finite values are kept, negative finite values are mirrored to positive,
			// and zero, NaN or an infinity falls back to 96 dpi. The result is rounded, so 71.9
			// becomes 72.
			if (v > 0) v = v <= double.MaxValue ? v : DefaultDpi;
			else if (v < 0 && v >= double.MinValue) v = -v;
			else v = DefaultDpi;
			return Math.Round (v);
		}

		private PixelFormat GetPixelFormatImage (ManagedImage image) {
			ColorSpace cs = ColorSpace.RGB;
			int colorComponentCount = 3;
			switch (image.GetColorSpace ()) {
				case ColorSpaceKind.DeviceRGB:
				case ColorSpaceKind.CalRGB:
					cs = ColorSpace.RGB;
					colorComponentCount = 3;
					break;
				case ColorSpaceKind.DeviceGray:
				case ColorSpaceKind.CalGray:
					cs = ColorSpace.Gray;
					colorComponentCount = 1;
					break;
				case ColorSpaceKind.DeviceCMYK:
					cs = ColorSpace.CMYK;
					colorComponentCount = 4;
					break;
			}
			int totalBPP = image.GetDepth ();
			// Three components at 32 bits means RGB plus an alpha channel, so the depth is 8 per
			// component rather than 32/3, which would truncate to 10.
			int bpc = colorComponentCount == 3 && totalBPP == 32 ? 8 : totalBPP / colorComponentCount;
			// For JPEG the total bit depth decides the colour space (24 is RGB, 8 is gray, 32 is
			// CMYK), overriding what the image reported, and the depth is always 8 bits per
			// component.
			if (this.RawFormat == ImageFormat.Jpeg) {
				bpc = 8;
				switch (totalBPP) {
					case 24:
						cs = ColorSpace.RGB;
						break;
					case 8:
						cs = ColorSpace.Gray;
						break;
					case 32:
						cs = ColorSpace.CMYK;
						break;
				}
			}
			// GIF and PNG sources are reported as 8 bits per component whatever depth was computed
			// above.
			if (this.RawFormat == ImageFormat.Gif || this.RawFormat == ImageFormat.Png) bpc = 8;
			return new PixelFormat (cs, bpc);
		}

		private PixelFormat GetPixelFormatDoc () {
			PageRef page = _doc.IndirectObjectStore [_doc.CurrentPage] as PageRef;
			int bpc = 8;
			PixMap foundImage;
			// Here we will walk the document nodes looking for the ideal representative image for the guessed PixelFormat.
			ColorSpace? namedSpace = null;
			ColorSpaceConverter ics = null;
			Atom group = page.ResolveAtom (Atom.GetChild (page.Content, ManifestStrings.ResolveString (-42045574)));
			// An explicit group colour space, when present, takes priority over any colour space
			// inferred from the content images.
			if (Atom.GetNameText (page.ResolveAtom (Atom.GetChild (group, ManifestStrings.ResolveString (-42045496)))) == ManifestStrings.ResolveString (-42021087)) {
				Atom csAtom = page.ResolveAtom (Atom.GetChild (group, ManifestStrings.ResolveString (-42045578)));
				string csName = Atom.GetNameText (csAtom);
				if (csName != null) {
					if (csName == ManifestStrings.ResolveString (-42065539)) {
						namedSpace = ColorSpace.RGB;
					} else if (csName == ManifestStrings.ResolveString (-42045617)) {
						namedSpace = ColorSpace.Gray;
					} else if (csName == ManifestStrings.ResolveString (-42067375)) {
						namedSpace = ColorSpace.CMYK;
					} else {
						// Any other named colour space is treated as CMYK.
						namedSpace = ColorSpace.CMYK;
					}
				} else if (csAtom != null) {
					// An unnamed colour space object is duplicated into a new indirect object so
					// it can be read as a converter without touching the group entry itself.
					IndirectObject ics_ref = new IndirectObject ();
					ics_ref.Content = csAtom.Duplicate ();
					_doc.IndirectObjectStore.AddObject (ics_ref);
					ics = ics_ref.Copy () as ColorSpaceConverter;
				}
			}
			if (ics == null) {
				ISet<Atom> imgKeys = page.CollectAtoms (ManifestStrings.ResolveString (-42064151), false, true, false, true, null);
				int lastArea = 0;
				// The largest image by pixel area is the one that decides the inferred colour
				// space and bit depth. An empty page leaves ics null and bpc at 8.
				foreach (Atom ik in imgKeys) {
					foundImage = page.ResolveObject (ik) as PixMap;
					if (foundImage != null) {
						int curArea = foundImage.Width * foundImage.Height;
						if (curArea > lastArea) {
							ics = foundImage.ColorSpace;
							bpc = foundImage.BitsPerComponent;
							lastArea = curArea;
						}
					}
				}
			}

			// As a fallback, if no image has an embedded color space try to use the color space of something containing vectors.
			if (ics == null) {
				foreach (Atom ck in page.CollectAtoms (ManifestStrings.ResolveString (-42065587), false, true, false, true, null)) {
					ics = page.ResolveObject (ck) as ColorSpaceConverter;
					if (ics != null) break;
				}
			}
			// Some images report 0 bits per component, so this falls back to 8 rather than
			// building a zero-depth format.
			if (bpc == 0) bpc = 8;
			// A named space wins even when a converter was found. With neither, the page is
			// reported as RGB.
			if (ics == null || namedSpace.HasValue) return new PixelFormat (namedSpace.GetValueOrDefault (ColorSpace.RGB), bpc);
			return new PixelFormat (ColorSpaceResolver.ResolveColorSpace (ics, ics.ColorSpaceType), bpc);
		}

		private protected FrameState RealizeFrame () {
			FrameState f = GetFrame ();
			if (f.Source != null) {
				// The size limit is checked before the source is copied into the document, so an
				// oversized frame throws before any pixel data is added.
				CheckSize (f.Bounds.Width, f.Bounds.Height);
				_doc.DrawRectangle.SetRect (_doc.PageSize);
				int outCount = _doc.AddImageObject (f.Source, true);
				// Clearing Source marks the frame as realized. Later calls skip the copy, and
				// GetXImage then renders from the document instead.
				f.Source = null;
				var outItem = _doc.IndirectObjectStore [outCount] as PixMap;
				if (outItem != null && ColorSpaceResolver.ResolveColorSpace (outItem) == f.PixelFormat.ColorSpace) {
					int outBpc = outItem.BitsPerComponent;
					int targetBpc = f.PixelFormat.BitsPerComponent;
				}
			}
			return f;
		}

		private protected void RealizeAll () {
			// The caller's active frame is saved and restored, because RealizeFrame works on
			// whatever _frame currently holds.
			int c = _frame;
			_frame = 1;
			while (_frame <= _frames.Count) {
				RealizeFrame ();
				_frame++;
			}
			_frame = c;
		}

		private protected virtual void SetPixelFormat (PixelFormat format) { }

		#endregion

		#region Basic properties

		/// <summary>
		/// Gets the width of this image.
		/// </summary>
		public int Width { get { return GetFrame ().Bounds.Width; } }

		/// <summary>
		/// Gets the height of this image.
		/// </summary>
		public int Height { get { return GetFrame ().Bounds.Height; } }

		/// <summary>
		/// Gets the width and height of this image.
		/// </summary>
		public Size Size { get { return GetFrame ().Bounds.Size; } }

		/// <summary>
		/// Gets the bounding rectangle of this image.
		/// </summary>
		public Rectangle Bounds { get { return GetFrame ().Bounds; } }

		/// <summary>
		/// Gets the horizontal and vertical resolutions of this image.
		/// </summary>
		public SizeF Resolution { get { var frame = GetFrame (); return new SizeF (frame.HorizontalResolution, frame.VerticalResolution); } }

		/// <summary>
		/// Gets the horizontal resolution of this image.
		/// </summary>
		public double HorizontalResolution { get { return GetFrame ().HorizontalResolution; } }

		/// <summary>
		/// Gets the vertical resolution of this image.
		/// </summary>
		public double VerticalResolution { get { return GetFrame ().VerticalResolution; } }

		/// <summary>
		/// Gets the width and height of this image.
		/// </summary>
		public SizeF PhysicalDimension { get { return GetFrame ().PhysicalBounds.Size; } }

		/// <summary>
		/// The background color and transparent color of this image.
		/// </summary>
		public Color Backdrop { get { return new Color (ToCanvas ().GetBackgroundColor ()); } set { ToCanvas ().SetBackgroundColor (value._color); } }

		/// <summary>
		/// Gets the pixel format of this image.
		/// </summary>
		public PixelFormat PixelFormat { get { return GetFrame ().PixelFormat; } set { SetPixelFormat (value); } }

		/// <summary>
		/// Gets or sets an object that stores user-defined data associated with this Image.
		/// </summary>
		public object Tag { get; set; }

		#endregion

		#region Frame support

		/// <summary>
		/// Gets the number of frames and pages in an image
		/// </summary>
		/// <param name="dimension">The type of image</param>
		/// <returns>The number of frames in the \p dimension set</returns>
		public int GetFrameCount (FrameDimension dimension) {
			// Only the page dimension is supported. Time and resolution dimensions are rejected.
			if (dimension != FrameDimension.Page) throw new ArgumentOutOfRangeException (ManifestStrings.ResolveString (-42337097), ManifestStrings.ResolveString (-42337150));
			return _frames.Count;
		}

		/// <summary>
		/// Gets an array of FrameDimension objects that represent the dimensions of
		/// this Image object
		/// </summary>
		public FrameDimension[] FrameDimensionsList {
			get { return new FrameDimension[] { FrameDimension.Page } ; }
		}

		/// <summary>
		/// Selects the active frame of the image
		/// </summary>
		/// <param name="dimension">Dimension to select on</param>
		/// <param name="index">Frame # to select</param>
		public void SelectActiveFrame (FrameDimension dimension, int index) {
			if (dimension != FrameDimension.Page) throw new ArgumentOutOfRangeException (ManifestStrings.ResolveString (-42337032), ManifestStrings.ResolveString (-42337150));
			// The public index is zero-based, while _frame and the document pages are one-based.
			if (index < 0 || index >= _frames.Count) throw new ArgumentOutOfRangeException (ManifestStrings.ResolveString (-42337033), ManifestStrings.ResolveString (-42337086));
			_frame = index + 1;
		}

		#endregion

		/// <summary>
		/// Needs to be called after all varying operations on an Image.
		/// </summary>
		public virtual void Commit () { }

		internal PageRenderer2 GetCanvas () {
			PageRenderer2 outItem = null;
			if (_canvasMap != null) _canvasMap.TryGetValue (_frame, out outItem);
			return outItem;
		}

		internal void SetCanvas (PageRenderer2 canvas) {
			if (_canvasMap == null) _canvasMap = new SortedDictionary<int, PageRenderer2> ();
			// Dictionary.Add throws if the frame already has a canvas, so callers must check
			// GetCanvas first, as ToCanvas does.
			_canvasMap.Add (_frame, canvas);
		}

		internal PageRenderer2 ToCanvas () {
			PageRenderer2 outCanvas = GetCanvas ();
			if (outCanvas == null) {
				// The frame has to be realized before the canvas is created, so the renderer sees
				// the image content already placed on the page.
				RealizeFrame ();
				if (_resources == null) _resources = new ObjectIndexMap (_doc);
				FrameState frame = GetFrame ();
				outCanvas = PageRenderer2.Create (_doc, _resources, _doc.CurrentPage, frame.HorizontalResolution, frame.VerticalResolution);
				SetCanvas (outCanvas);
			}
			return outCanvas;
		}

		private protected bool FlushCanvasGraphics () {
			PageRenderer2 c = GetCanvas ();
			if (c != null) c.TryClose ();
			return c != null;
		}

		private protected void FlushAllCanvasGraphics () {
			if (_canvasMap == null) return;
			foreach (KeyValuePair<int, PageRenderer2> kp in _canvasMap) {
				if (kp.Value.widget != null) {
					kp.Value.widget.FlushFrames (FlushKind.InPlace, null);
				}
			}
		}

		#region Creation methods

		/// <summary>
		/// Creates an image from the given filename using the bounds and resolution set in the located file.
		/// </summary>
		/// <param name="filename">The path to an image file to load.</param>
		/// <returns>Returns an instance of a subclass of the System.Drawing.Image abstract class that best represents the image file given.</returns>
		public static Image FromFile (string filename) {
			DateTime t = DateTime.Now;
			Bitmap outImage = new Bitmap (filename);
			LogWriter.Write (LogWriter.LogKind.CanvasLog, outImage._log.Identifier, ManifestStrings.ResolveString (-42336988), t, outImage._log.Revision++);
			return outImage;
		}

		/// <summary>
		/// Creates an image from the given stream using the bounds and resolution set in the located file.
		/// </summary>
		/// <param name="stream">The stream of an image file to load.</param>
		/// <returns>Returns an instance of a subclass of the System.Drawing.Image abstract class that best represents the image file given.</returns>
		public static Image FromStream (Stream stream) {
			DateTime t = DateTime.Now;
			Bitmap outImage = new Bitmap (stream);
			LogWriter.Write (LogWriter.LogKind.CanvasLog, outImage._log.Identifier, ManifestStrings.ResolveString (-42336969), t, outImage._log.Revision++);
			return outImage;
		}
		#endregion

		#region Format property
		/// <summary>
		/// Gets the ImageFormat of this Image object.
		/// </summary>
		public ImageFormat RawFormat { get; protected set; }
		#endregion

		#region Generic I/O

		/// <summary>
		/// Returns the thumbnail for this image.
		/// </summary>
		/// <param name="width">The requested thumbnail width.</param>
		/// <param name="height">The requested thumbnail height.</param>
		/// <returns>A thumbnail Image.</returns>
		public Image GetThumbnailImage (int width, int height) {
			DateTime t = DateTime.Now;
			Bitmap output = new Bitmap (width, height);
			output.SetResolution (HorizontalResolution, VerticalResolution);
			using (Graphics g = Graphics.FromImage (output)) {
				g.DrawImage (this, (RectangleF) output.Bounds);
			}
			LogWriter.Write (LogWriter.LogKind.CanvasLog, _log.Identifier, ManifestStrings.ResolveString (-42337020), t, _log.Revision++);
			return output;
		}
		/// <summary>
		/// Rotates, flips, or rotates and flips the Image.
		/// </summary>
		/// <param name="type">Specifies the type of rotation and flip to apply to the image.</param>
		public virtual void RotateFlip (RotateFlipType type) {
			DateTime t = DateTime.Now;
			Matrix xform = new Matrix ();
			bool noSwap = false;
			switch (type) {
				case RotateFlipType.Rotate90FlipNone:
					xform.Rotate (-90, MatrixOrder.Append);
					// Each rotation is followed by a translation that moves the rotated content
					// back into positive coordinates, using the point dimensions of the unrotated
					// frame.
					xform.Translate (0, PhysicalDimension.Width, MatrixOrder.Append);
					noSwap = true;
					break;
				case RotateFlipType.Rotate180FlipNone:
					xform.Rotate (-180, MatrixOrder.Append);
					xform.Translate (PhysicalDimension.Width, PhysicalDimension.Height, MatrixOrder.Append);
					break;
				case RotateFlipType.Rotate270FlipNone:
					xform.Rotate (-270, MatrixOrder.Append);
					xform.Translate (PhysicalDimension.Height, 0, MatrixOrder.Append);
					noSwap = true;
					break;
				case RotateFlipType.RotateNoneFlipX:
					xform.Scale (-1, 1, MatrixOrder.Append);
					xform.Translate (PhysicalDimension.Width, 0, MatrixOrder.Append);
					break;
				case RotateFlipType.Rotate90FlipX:
					xform.Rotate (-90, MatrixOrder.Append);
					xform.Translate (0, PhysicalDimension.Width, MatrixOrder.Append);
					xform.Scale (-1, 1, MatrixOrder.Append);
					xform.Translate (PhysicalDimension.Height, 0, MatrixOrder.Append);
					noSwap = true;
					break;
				case RotateFlipType.Rotate180FlipX:
					xform.Rotate (-180, MatrixOrder.Append);
					xform.Translate (PhysicalDimension.Width, PhysicalDimension.Height, MatrixOrder.Append);
					xform.Scale (-1, 1, MatrixOrder.Append);
					xform.Translate (PhysicalDimension.Width, 0, MatrixOrder.Append);
					break;
				case RotateFlipType.Rotate270FlipX:
					xform.Rotate (-270, MatrixOrder.Append);
					xform.Translate (PhysicalDimension.Height, 0, MatrixOrder.Append);
					xform.Scale (-1, 1, MatrixOrder.Append);
					xform.Translate (PhysicalDimension.Height, 0, MatrixOrder.Append);
					noSwap = true;
					break;
				default:
					break;
			}
			// For 90 and 270 degree turns the output width and height are swapped.
			RectangleF b = new RectangleF (0, 0, noSwap ? Height : Width, noSwap ? Width : Height);
			((Bitmap) this).Resize (b, xform);
			LogWriter.Write (LogWriter.LogKind.Default, _log.Identifier, ManifestStrings.ResolveString (-42336916), t, _log.Revision++);
		}

		/// <summary>
		/// Adds an additional frame to this image.  The new frame is blank and the resolution is inherited from the first existing frame.
		/// </summary>
		/// <param name="dimension">The dimension to add the frame.</param>
		/// <returns>The index of the new frame.</returns>
		public virtual int AddFrame(FrameDimension dimension) {
			if (dimension != FrameDimension.Page) throw new ArgumentOutOfRangeException (ManifestStrings.ResolveString (-42336899), ManifestStrings.ResolveString (-42337150));
			// The new page becomes current, and its number becomes the active frame. GetFrame then
			// builds its state from the document page, inheriting the resolution passed to Init.
			_doc.CurrentPage = _doc.AddPage ();
			_frames.Add (null);
			_frame = _doc.PageNumber;
			var frame = GetFrame ();
			return _frame;
		}

		#endregion

		#region I/O

		/// <summary>
		/// Saves this Image to the specified file.
		/// </summary>
		/// <param name="path">The path to where the image will be saved.</param>
		public void Save (string path) {
			string extension = Path.GetExtension (path);
			ImageFormat format = ImageFormat.FromExtension (extension);
			if (format == null) throw new ArgumentException (ManifestStrings.ResolveString (-42336952), extension);
			Save (path, format);
		}

		/// <summary>
		/// Saves this Image to the specified file in the specified format.
		/// </summary>
		/// <param name="path">The path to where the image will be saved.</param>
		/// <param name="format">The format to use when saving the image.</param>
		public void Save (string path, ImageFormat format) {
			Save (path, format, new EncoderParameters ());
		}

		/// <summary>
		/// Saves this Image to the specified stream in the specified format.
		/// </summary>
		/// <param name="stream">The stream to where the image will be saved.</param>
		/// <param name="format">The format to use when saving the image.</param>
		public void Save (Stream stream, ImageFormat format) {
			Save (stream, format, new EncoderParameters ());
		}
		/// <summary>
		/// Saves this Image to the specified file in the specified format and with the specified encoder parameters.
		/// </summary>
		/// <param name="path">The path to where the image will be saved.</param>
		/// <param name="format">The format to use when saving the image.</param>
		/// <param name="parameters">An EncoderParameters object that specifies parameters for the image encoder.</param>
		public void Save (string path, ImageFormat format, EncoderParameters parameters) {
			DateTime t = DateTime.Now;
			string targetExt = ImageFormat.ToExension (format);
			if (targetExt == null) {
				throw new ArgumentException (ManifestStrings.ResolveString (-42336952), format.Name);
			}
			// PDF output writes every page, so all frames are realized and every canvas is
			// flushed. Other formats write only the active frame unless the loop below covers
			// more.
			if (format.Equals (ImageFormat.Pdf)) {
				RealizeAll ();
				FlushAllCanvasGraphics ();
			} else {
				RealizeFrame ();
				FlushCanvasGraphics ();
			}
			int i;
			if (format.CanSave) {
				_doc.SaveOptionsProperty.DefaultFileExtension = targetExt;
				_doc.Save (path);
			} else if (format.CanRender) {
				bool compatiblePath = false;
				string targetPathEx = Path.GetExtension (path);
				foreach (string ex in format.Extensions) {
					compatiblePath = targetPathEx.Equals (ex, StringComparison.InvariantCultureIgnoreCase);
					if (compatiblePath) break;
				}
				// Only a TIFF with MultipageTiff set writes all frames. Every other render writes
				// just the active frame.
				bool multipage = format == ImageFormat.Tiff && parameters.MultipageTiff;
				int startOffset = multipage ? 1 : _frame;
				int endOffset = multipage ? _frames.Count : _frame;
				for (i = startOffset; i <= endOffset; i++) {
					// The first frame creates the output, and each later frame is appended to it.
					_doc.PdfOptionsProperty.AppendFile = (i != startOffset);
					// Selecting each frame changes the active frame. After a multipage save, the
					// last frame stays active.
					SelectActiveFrame (FrameDimension.Page, i - 1);
					RealizeFrame ();
					FlushCanvasGraphics ();
					SetEncoderParameters (parameters, format);
					// When the path's extension does not match the format, the data is written
					// through a stream using the format's primary extension, so the file's name
					// does not decide its content.
					if (compatiblePath) {
						_doc.PdfOptionsProperty.SaveToFile (path);
					} else {
						// The first frame replaces any existing file, and later frames open it
						// so they can be appended.
						using (FileStream outFileStream = new FileStream (path, i == startOffset ? FileMode.Create : FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read)) {
							_doc.PdfOptionsProperty.SaveToFile (format.Extensions [0], outFileStream);
						}
					}
				}
			} else {
				throw new InvalidOperationException (ManifestStrings.ResolveString (-42336855));
			}
			LogWriter.Write (LogWriter.LogKind.Default, _log.Identifier, ManifestStrings.ResolveString (-42336893), t, _log.Revision++);
			LogWriter.Write (LogWriter.LogKind.CanvasLog, _log.Identifier, ManifestStrings.ResolveString (-42336893), t, _log.Revision++, path);
		}

		/// <summary>
		/// Saves this Image to the specified stream in the specified format and with the specified encoder parameters.
		/// </summary>
		/// <param name="stream">The stream to where the image will be saved.</param>
		/// <param name="format">The format to use when saving the image.</param>
		/// <param name="parameters">An EncoderParameters object that specifies parameters for the image encoder.</param>
		public void Save (Stream stream, ImageFormat format, EncoderParameters parameters) {
			DateTime t = DateTime.Now;
			string targetExt = ImageFormat.ToExension (format);
			if (targetExt == null) {
				throw new ArgumentException (ManifestStrings.ResolveString (-42336952), format.Name);
			}
			if (format.Equals (ImageFormat.Pdf)) {
				RealizeAll ();
				FlushAllCanvasGraphics ();
			} else {
				RealizeFrame ();
				FlushCanvasGraphics ();
			}
			int i;
			if (format.CanSave) {
				_doc.SaveOptionsProperty.DefaultFileExtension = targetExt;
				_doc.Save (stream);
			} else if (format.CanRender) {
				bool multipage = format == ImageFormat.Tiff && parameters.MultipageTiff;
				int startOffset = multipage ? 1 : _frame;
				int endOffset = multipage ? _frames.Count : _frame;
				for (i = startOffset; i <= endOffset; i++) {
					_doc.PdfOptionsProperty.AppendFile = (i != startOffset);
					SelectActiveFrame (FrameDimension.Page, i - 1);
					RealizeFrame ();
					FlushCanvasGraphics ();
					SetEncoderParameters (parameters, format);
					_doc.PdfOptionsProperty.SaveToFile (targetExt, stream);
				}
			} else {
				throw new InvalidOperationException (ManifestStrings.ResolveString (-42336855));
			}
			LogWriter.Write (LogWriter.LogKind.Default, _log.Identifier, ManifestStrings.ResolveString (-42336893), t, _log.Revision++);
		}

		private void SetEncoderParameters (EncoderParameters parameters, ImageFormat format) {
			FrameState frame = GetFrame ();
			_doc.SetInfo (0, ManifestStrings.ResolveString (-42395704), ManifestStrings.ResolveString (-42046743));
			_doc.DrawRectangle.Text = _doc.PageSize.Text;
			_doc.PdfOptionsProperty.DotsPerInchX = HorizontalResolution;
			_doc.PdfOptionsProperty.DotsPerInchY = VerticalResolution;
			_doc.PdfOptionsProperty.SetOutputResX (parameters.HorizontalResolution.GetValueOrDefault (HorizontalResolution));
			_doc.PdfOptionsProperty.SetOutputResY (parameters.VerticalResolution.GetValueOrDefault (VerticalResolution));
			if (parameters.RoundResolution) {
				_doc.PdfOptionsProperty.DotsPerInchX = Math.Round (_doc.PdfOptionsProperty.DotsPerInchX);
				_doc.PdfOptionsProperty.DotsPerInchY = Math.Round (_doc.PdfOptionsProperty.DotsPerInchY);
				_doc.PdfOptionsProperty.SetOutputResX (Math.Round (_doc.PdfOptionsProperty.GetOutputResolutionX ()));
				_doc.PdfOptionsProperty.SetOutputResY (Math.Round (_doc.PdfOptionsProperty.GetOutputResolutionY ()));
			}
			_doc.PdfOptionsProperty.Quality = parameters.Quality;
			_doc.PdfOptionsProperty.SetRenderMode (parameters.TransparentColorString (frame.HorizontalResolution, frame.VerticalResolution));
			// Alpha is used by default only for PNG, unless UseAlpha states otherwise. Setting a
			// transparent colour also turns on transparency.
			bool useAlpha = parameters.UseAlpha.HasValue ? parameters.UseAlpha.Value : format == ImageFormat.Png;
			_doc.PdfOptionsProperty.SaveAlpha = useAlpha || parameters.TransparentColor.HasValue;
			_doc.PdfOptionsProperty.DefaultRgbProfile = EncoderParameters.ResolveColorProfile (parameters.IccRgb);
			_doc.PdfOptionsProperty.DefaultCmykProfile = EncoderParameters.ResolveColorProfile (parameters.IccCmyk);
			_doc.PdfOptionsProperty.DefaultGrayProfile = EncoderParameters.ResolveColorProfile (parameters.IccGray);
			_doc.PdfOptionsProperty.OutputProfile = EncoderParameters.ResolveColorProfile (parameters.EmbedColorProfile);
			// The default is 8 bits per channel. Some formats below raise it to 16, or lower it to
			// 1 for bilevel TIFF.
			_doc.PdfOptionsProperty.BitsPerComponent = 8;
			ColorSpace cs = parameters.ColorSpace.GetValueOrDefault (PixelFormat.ColorSpace);
			if (cs == ColorSpace.Gray) _doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Gray;
			else if (cs == ColorSpace.CMYK) _doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Cmyk;
			else _doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Rgb;
			if (parameters.Palette != null) {
				if (parameters.Palette.Definition == ColorPaletteFamily.Grayscale ||
				    parameters.Palette.Definition == ColorPaletteFamily.BlackAndWhite) {
					_doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Gray;
				}
			}
			if (format == ImageFormat.Tiff) {
				bool isBilevel = PixelFormat.BitsPerComponent == 1;
				HashSet<CompressionType> bilevelTypes = new HashSet<CompressionType> () {
					CompressionType.CcittRle, CompressionType.CcittFax3,
					CompressionType.CcittFax4, CompressionType.CcittT4, CompressionType.CcittT6
				};
				// A CCITT compression forces bilevel output even for deeper images, because those
				// codecs only encode 1-bit gray.
				isBilevel = isBilevel || bilevelTypes.Contains (parameters.Compression);
				if (isBilevel) {
					_doc.PdfOptionsProperty.BitsPerComponent = 1;
					_doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Gray;
					_doc.SetInfo (0, ManifestStrings.ResolveString (-42395704), ManifestStrings.ResolveString (-42061333));
				} else {
					if (PixelFormat.BitsPerComponent == 16) _doc.PdfOptionsProperty.BitsPerComponent = 16;
				}
			} else if (format == ImageFormat.Psd || format == ImageFormat.Jp2) {
				if (PixelFormat.BitsPerComponent == 16) _doc.PdfOptionsProperty.BitsPerComponent = 16;
			} else if (format == ImageFormat.Jpeg) {
				// JPEG is always 8 BPC
			} else if (format == ImageFormat.Bmp) {
				// BMP and PNG output cannot carry CMYK, so CMYK becomes RGB. Formats not listed
				// here are always written as RGB.
				if (_doc.PdfOptionsProperty.ColorSpace == ColorModels.ColorModel.Cmyk) _doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Rgb;
				_doc.PdfOptionsProperty.BitsPerComponent = 8;
			} else if (format == ImageFormat.Png) {
				if (PixelFormat.BitsPerComponent == 16 && PixelFormat.ColorSpace == ColorSpace.Gray) _doc.PdfOptionsProperty.BitsPerComponent = 16;
				if (_doc.PdfOptionsProperty.ColorSpace == ColorModels.ColorModel.Cmyk) _doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Rgb;
			} else {
				_doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Rgb;
			}
			Halftone h = parameters.DefaultHalftone ?? new Halftone ();
			_doc.PdfOptionsProperty.Halftone = h.ToString ();
			_doc.PdfOptionsProperty.SetBackgroundColorSpace (parameters.Author);
			_doc.PdfOptionsProperty.SetBackgroundValues (parameters.Title);
			_doc.PdfOptionsProperty.SetBackgroundColor (parameters.Comment);
			_doc.PdfOptionsProperty.SetBackgroundOpacity (parameters.Interlace);
			_doc.PdfOptionsProperty.SetReverseOrder (parameters.Dither);
			_doc.PdfOptionsProperty.NumberOfOutputStrips = parameters.NumTiffStrips;
			_doc.PdfOptionsProperty.SetPaletteName (parameters.Compression.ToString ());
			_doc.PdfOptionsProperty.JpegProgressive = parameters.Progressive;
			_doc.PdfOptionsProperty.AntiAliasEntireScene = parameters.AntiAlias;
			_doc.PdfOptionsProperty.SetPalette (parameters.Palette == null ? string.Empty : parameters.Palette.Encode ());
			_doc.PdfOptionsProperty.ApplyOverprint = parameters.Overprint;
			_doc.PdfOptionsProperty.AllowPdfToSpecifyRenderingIntent = parameters.AllowIntentChanges;
			_doc.PdfOptionsProperty.DefaultRenderingIntent = (RenderingIntent2) parameters.RenderingIntent;
			_doc.PdfOptionsProperty.BackgroundColor = Backdrop.ToXColor ();
		}

		#endregion

		internal ManagedImage GetXImage () {
			var f = GetFrame ();
			if (f.Source != null) return f.Source;
			var c = ToCanvas ();
			c.TryClose ();
			ManagedImage i = _image;
			// When the canvas is still open after TryClose, or there is no source image, the
			// rendered document page is wrapped as an image instead.
			if (c.isOpen || i == null) {
				ReadOptions provider = new ReadOptions { Module = ImportModuleKind.Pdf };
				provider.SetPageLimit (8);
				c.document.DrawRectangle.Text = c.document.PageSize.Text;
				i = provider.WrapDocument (c.document);
			}
			return i;
		}

		private protected void CheckSize (double width, double height) {
			int maxSize = XSettings.Config.MaxSize;
			// Either dimension alone above the configured maximum rejects the frame. The message
			// reports both the actual size and the limit.
			if (width > maxSize || height > maxSize) {
				throw new Exception ($"{ManifestStrings.ResolveString (-42336866)}{width}{ManifestStrings.ResolveString (-42041456)}{height}{ManifestStrings.ResolveString (-42336824)}{maxSize}{ManifestStrings.ResolveString (-42041456)}{maxSize}");
			}
		}
	}
}
