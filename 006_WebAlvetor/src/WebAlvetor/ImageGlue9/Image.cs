/*
 * Wraps a raster image or a paged document behind one image API in which every frame is a page of
 * an internal document. Init fills a list of per-frame slots, and GetFrame fills each slot the
 * first time that frame is read, taking its size and resolution from the source image or from the
 * page. RealizeFrame draws the source image onto its page, and ToCanvas opens a renderer for that
 * page, kept per frame number in a map. Save makes the pages ready, flushes their renderers, and
 * then either writes the document directly or renders the frames through the document's output
 * options.
 */
using WebAlvetor.IG.Atoms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.IO;
using WebAlvetor.ImageGlue9;
using Image = WebAlvetor.ImageGlue9.Image;

namespace WebAlvetor.ImageGlue9 {
	public abstract class Image : IDisposable {
		[DebuggerBrowsable (DebuggerBrowsableState.Never)] internal const double DefaultDpi = 96;
		/// <summary>
		/// Counter shared by all instances; each constructor takes the next value atomically
		/// through Interlocked.Increment into _id.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)] static int _count;
		/// <summary>
		/// Combined with _id and the content byte count in GetUniqueID, so changing it gives a new
		/// key even when the content length stays the same.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)] internal int Generation;
		[DebuggerBrowsable (DebuggerBrowsableState.Never)] int _id = Interlocked.Increment (ref _count);
		/// <summary>
		/// Source image whose frames become pages; Dispose releases it and sets it to null.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)] internal ManagedImage? _image;
		[DebuggerBrowsable (DebuggerBrowsableState.Never)] internal Document2? _doc;
		[DebuggerBrowsable (DebuggerBrowsableState.Never)] internal ImageLog _log = new ();
		/// <summary>
		/// Resolution used only for frames that have no source image, which are sized from the page
		/// in points.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)] PointF _dpi = new (DefaultDpi, DefaultDpi);
		[DebuggerBrowsable (DebuggerBrowsableState.Never)] ObjectIndexMap? _resources;
		/// <summary>
		/// One slot per page, in page order; a slot stays null until GetFrame first reads that
		/// frame.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)] List<FrameState?> _frames = new ();
		/// <summary>
		/// One-based number of the active frame, while SelectActiveFrame takes a zero-based index.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)] int _frame;
		/// <summary>
		/// Renderers keyed by one-based frame number; created lazily on the first SetCanvas.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)] SortedDictionary<int, PageRenderer2>? _canvasMap;

		internal Image () {
		}

		/// <summary>
		/// Cached geometry and format of one frame; Source stays set until RealizeFrame has drawn
		/// it onto the page.
		/// </summary>
		internal sealed class FrameState {
			public int Index;
			public double HorizontalResolution, VerticalResolution;
			public Rectangle Bounds;
			public RectangleF PhysicalBounds;
			public PixelFormat PixelFormat;
			public ManagedImage? Source;
			public string? FormatName;
			public Size info => Bounds.Size;
			/// <summary>
			/// Read from Source on each access, so it becomes null once RealizeFrame has cleared
			/// Source.
			/// </summary>
			public string? clippingPathString => Source?.GetClippingPath();
		}

		/// <summary>
		/// Creates a new <see cref="Image"/> that contains a deep copy of the current <see cref="Image"/>.
		/// </summary>
		/// <returns>A clone of this <see cref="Image"/>.</returns>
		public abstract Image Clone ();

		/// <summary>
		/// Adds one empty page and one empty frame slot per source frame, and makes frame 1 active;
		/// with zero source frames the lists stay empty.
		/// </summary>
		internal void Init (ManagedImage image)
		{
			_image = image;
			_doc = new ();
			_frame = 1;
			for (int frame = 0; frame < image.FrameCount; frame ++) {
				_doc.AddPage ();
				_frames.Add (null);
			}
		}

		/// <summary>
		/// Takes an existing document whose pages become the frames, using the given resolutions
		/// for all of them; a document without pages is rejected.
		/// </summary>
		internal void Init (Document2 doc, double hres, double vres)
		{
			_doc = doc;
			_dpi = new PointF (hres, vres);
			_frame = 1;
			int frameCount = _doc.PageCount;
			if (frameCount == 0) throw new Exception (StringDecoder.ResolveString (-42337112));
			for (int frame = 0; frame < frameCount; frame ++)
				_frames.Add (null);
		}

		/// <summary>
		/// Disposes every renderer, then the source image, then the document; each field is set to
		/// null afterwards, so a second call does nothing.
		/// </summary>
		public void Dispose ()
		{
			if (_canvasMap != null && _canvasMap.Count > 0) {
				foreach (KeyValuePair<int, PageRenderer2> pair in _canvasMap)
					pair.Value.Dispose ();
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

		/// <summary>
		/// Closes the active frame's renderer, creating it first if needed, so that the page's
		/// content streams hold everything drawn before their lengths are added up. The key joins
		/// the instance id, Generation and that total, so any drawing that changes the encoded
		/// length yields a different key.
		/// </summary>
		internal LookupKey GetUniqueID ()
		{
			ToCanvas().TryClose();
			StreamObject[] content = (_doc!.IndirectObjectStore[_doc.CurrentPage] as PageRef)!.GetContentStreams ();
			int bytes = 0;
			for (int c = 0; c < content.Length; c ++)
				bytes += content[c].EncodedLength;
			return new LookupKey (_id, Generation, bytes);
		}

		/// <summary>
		/// Selects the page for _frame on every call, so even property reads move the document's
		/// current page. The source image is ignored when _frame is beyond its frame count, for
		/// example on pages added with AddFrame.
		/// </summary>
		internal FrameState GetFrame ()
		{
			_doc!.PageNumber = _frame;
			ManagedImage? image = _image;
			if (image != null) {
				if (_frame < 1 || _frame > image.FrameCount)
					image = null;
			}
			if (image != null) image.CurrentFrame = _frame;
			FrameState? frame = _frames[_frame - 1];
			// Built only once per frame; later calls return the cached state, and what happens to
			// the page afterwards does not change it.
			if (frame == null) {
				frame = new FrameState ();
				frame.Index = _frame;
				frame.HorizontalResolution = image != null ? NormalizeRes (image.HorizontalResolution) : _dpi.X;
				frame.VerticalResolution = image != null ? NormalizeRes (image.VerticalResolution) : _dpi.Y;
				// Without a source image, pixels come from points: a 612-point page at 96 dpi
				// gives Math.Round(612 * 96 / 72) = 816 pixels.
				frame.Bounds.Width = image != null ? image.FrameWidth : (int)Math.Round (_doc.PageSize.Width * (frame.HorizontalResolution / 72));
				frame.Bounds.Height = image != null ? image.FrameHeight : (int)Math.Round (_doc.PageSize.Height * (frame.VerticalResolution / 72));
				frame.Bounds.X = image != null ? 0 : (int)Math.Round (_doc.PageSize.Left * (frame.HorizontalResolution / 72));
				frame.Bounds.Y = image != null ? 0 : (int)Math.Round (_doc.PageSize.Bottom * (frame.VerticalResolution / 72));
				// Physical bounds convert pixels back to points, so 816 pixels at 96 dpi become
				// 612 points; the page size is then set to these bounds.
				frame.PhysicalBounds = (RectangleF) frame.Bounds;
				frame.PhysicalBounds.Scale (72 / frame.HorizontalResolution, 72 / frame.VerticalResolution);
				frame.PixelFormat = image != null ? GetPixelFormatImage (image) : GetPixelFormatDoc ();
				frame.Source = image;
				frame.FormatName = image?.GetFormatName ();
				_frames[_frame - 1] = frame;
				_doc.PageSize.SetRect (frame.PhysicalBounds.ToXRect ());
				_doc.SetInfo (_doc.CurrentPage, StringDecoder.ResolveString (-42375306), _doc.PageSize.Text);
			}
			return frame;
		}

		/// <summary>
		/// Infinity, zero, NaN and negative infinity become DefaultDpi, negative finite values are
		/// negated, and the result is rounded, so -72.4 becomes 72.
		/// </summary>
		static double NormalizeRes (double v)
		{
			if (v > 0)
				v = v <= double.MaxValue ? v : DefaultDpi;
			else v = v < 0 && v >= double.MinValue ? -v : DefaultDpi;
			return Math.Round (v);
		}

		/// <summary>
		/// Color spaces that are not matched below stay RGB with three components. Bits per
		/// component is the depth divided by the component count: 24-bit RGB gives 8, 16-bit gray
		/// gives 16, and 32-bit RGB is taken as 8 bits plus alpha.
		/// </summary>
		PixelFormat GetPixelFormatImage (ManagedImage image)
		{
			ColorSpace colorSpace = ColorSpace.RGB;
			int colorAxis = 3;
			switch (image.GetColorSpace()) {
			case ColorSpaceKind.DeviceRGB:
			case ColorSpaceKind.CalRGB:
				colorSpace = ColorSpace.RGB;
				colorAxis = 3;
				break;
			case ColorSpaceKind.DeviceGray:
			case ColorSpaceKind.CalGray:
				colorSpace = ColorSpace.Gray;
				colorAxis = 1;
				break;
			case ColorSpaceKind.DeviceCMYK:
				colorSpace = ColorSpace.CMYK;
				colorAxis = 4;
				break;
			}
			int bpp = image.GetDepth ();
			int bitsPerComponent = colorAxis == 3 && bpp == 32 ? 8 : bpp / colorAxis;
			// For JPEG the depth alone picks the color space (8 gray, 24 RGB, 32 CMYK) and
			// components are always 8 bits.
			if (RawFormat == ImageFormat.Jpeg) {
				bitsPerComponent = 8;
				switch (bpp) {
				case 8:
					colorSpace = ColorSpace.Gray;
					break;
				case 24:
					colorSpace = ColorSpace.RGB;
					break;
				case 32:
					colorSpace = ColorSpace.CMYK;
					break;
				}
			}
			if (RawFormat == ImageFormat.Gif || RawFormat == ImageFormat.Png)
				bitsPerComponent = 8;
			return new PixelFormat (colorSpace, bitsPerComponent);
		}

		/// <summary>
		/// Tries three sources in order and keeps the first that yields a color space: a color
		/// space named or embedded in the page's own dictionary entries, then the largest pixel map
		/// among the page's collected atoms, then the first color-space object among them.
		/// </summary>
		PixelFormat GetPixelFormatDoc ()
		{
			PageRef doc = (_doc!.IndirectObjectStore[_doc.CurrentPage] as PageRef)!;
			var colorSpace = default (ColorSpace?);
			ColorSpaceConverter? image = default;
			int bitsPerComponent = 8;

			Atom dictionary = doc.ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(doc.Content, StringDecoder.ResolveString(-42045574)));
			if (WebAlvetor.IG.Atoms.Atom.GetNameText (doc.ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(dictionary, StringDecoder.ResolveString(-42045496)))) == StringDecoder.ResolveString (-42021087)) {
				Atom colorSpaceAtom = doc.ResolveAtom (WebAlvetor.IG.Atoms.Atom.GetChild (dictionary, StringDecoder.ResolveString (-42045578)));
				string? colorSpaceName = WebAlvetor.IG.Atoms.Atom.GetNameText (colorSpaceAtom);
				// Named color spaces that match none of the three compared names are treated as
				// CMYK.
				if (colorSpaceName != null) {
					if (colorSpaceName == StringDecoder.ResolveString (-42065539)) colorSpace = ColorSpace.RGB;
					else if (colorSpaceName == StringDecoder.ResolveString (-42045617)) colorSpace = ColorSpace.Gray;
					else if (colorSpaceName == StringDecoder.ResolveString (-42067375)) colorSpace = ColorSpace.CMYK;
					else colorSpace = ColorSpace.CMYK;
				} else if (colorSpaceAtom != null) {
					// This is an indirect color space
					IndirectObject holder = new ();
					// A color space that is not a plain name is copied into a new indirect object
					// in the store, so that it can be read back as a converter.
					holder.Content = colorSpaceAtom.Duplicate ();
					_doc.IndirectObjectStore.AddObject (holder);
					image = holder.Copy () as ColorSpaceConverter;
				}
			}

			if (image == null) {
				// Second prize, a live image anywhere in the document 
				int maxArea = 0;
				foreach (Atom key in doc.CollectAtoms (StringDecoder.ResolveString (-42064151), false, true, false, true, null)) {
					if (doc.ResolveObject (key) is PixMap livestream) {
						// Area decides between several pixel maps: a 100x50 map (5000) wins over
						// an 80x60 map (4800), and its bits per component are kept too.
						int area = livestream.Width * livestream.Height;
						if (area > maxArea) {
							image = livestream.ColorSpace;
							bitsPerComponent = livestream.BitsPerComponent;
							maxArea = area;
						}
					}
				}
			}
			if (image == null) {
				// Third prize, a _live_ image anywhere in the document 
				foreach (Atom key in doc.CollectAtoms (StringDecoder.ResolveString (-42065587), false, true, false, true, null)) {
					if (doc.ResolveObject (key) is ColorSpaceConverter pdfimage) {
						image = pdfimage;
						break;
					}
				}
			}

			// A reported depth of 0 falls back to 8 bits.
			if (bitsPerComponent == 0) bitsPerComponent = 8;
			// A color space read from a name wins over any converter; with neither found, the
			// result is RGB.
			if (image == null || colorSpace != null)
				return new PixelFormat (colorSpace ?? ColorSpace.RGB, bitsPerComponent);
			return new PixelFormat (ColorSpaceMapper.ResolveColorSpace (image, image.ColorSpaceType), bitsPerComponent);
		}

		/// <summary>
		/// Draws the frame's source image onto its page once, after the size check and with the
		/// draw rectangle set to the page size; clearing Source keeps later calls from drawing it
		/// again.
		/// </summary>
		private protected FrameState RealizeFrame ()
		{
			FrameState frame = GetFrame ();
			if (frame.Source != null) {
				CheckSize (frame.Bounds.Width, frame.Bounds.Height);
				_doc!.DrawRectangle.SetRect (_doc.PageSize);
				_doc.AddImageObject (frame.Source, true);
				frame.Source = null;
			}
			return frame;
		}

		/// <summary>
		/// Visits every frame from 1 to the frame count and then restores the frame that was active
		/// before.
		/// </summary>
		private protected void RealizeAll ()
		{
			int atPage = _frame;
			_frame = 1;
			while (_frame <= _frames.Count) {
				_ = RealizeFrame ();
				_frame ++;
			}
			_frame = atPage;
		}

		/// <summary>
		/// Every property below goes through GetFrame, so reading any of them also makes the active
		/// frame's page current in the document.
		/// </summary>
		public int Width => GetFrame().Bounds.Width;
		public int Height => GetFrame().Bounds.Height;
		public Size Size => GetFrame().Bounds.Size;
		public Rectangle Bounds => GetFrame().Bounds;
		public SizeF Resolution => new SizeF (GetFrame().HorizontalResolution, GetFrame().VerticalResolution);
		public double HorizontalResolution => GetFrame().HorizontalResolution;
		public double VerticalResolution => GetFrame().VerticalResolution;
		public SizeF PhysicalDimension => GetFrame().PhysicalBounds.Size;
		/// <summary>
		/// Both get and set go through ToCanvas, so touching the backdrop realizes the frame and
		/// opens its renderer.
		/// </summary>
		public Color Backdrop {
			get => new Color (ToCanvas().GetBackgroundColor ());
			set => ToCanvas().SetBackgroundColor (value._color);
		}

		public PixelFormat PixelFormat {
			get => GetFrame ().PixelFormat;
			set => SetPixelFormat (value);
		}

		private protected virtual void SetPixelFormat (PixelFormat format)
		{
		}

		public object? Tag { get; set; }

		public FrameDimension[] FrameDimensionsList => new FrameDimension[1];

		/// <summary>
		/// Only the page dimension is accepted, and the count is the number of frame slots, which
		/// equals the page count.
		/// </summary>
		public int GetFrameCount (FrameDimension dimension)
		{
			if (dimension != FrameDimension.Page)
				throw new ArgumentOutOfRangeException (StringDecoder.ResolveString (-42349747), StringDecoder.ResolveString (-42337150));
			return _frames.Count;
		}

		/// <summary>
		/// The index is zero-based and checked against the slot count, then stored as the one-based
		/// _frame.
		/// </summary>
		public void SelectActiveFrame (FrameDimension dimension, int index)
		{
			if (dimension != FrameDimension.Page)
				throw new ArgumentOutOfRangeException (StringDecoder.ResolveString (-42349736), StringDecoder.ResolveString (-42337150));
			if (index < 0 || index >= _frames.Count)
				throw new ArgumentOutOfRangeException (StringDecoder.ResolveString (-42349737), StringDecoder.ResolveString (-42337086));
			_frame = index + 1;
		}

		public virtual void Commit ()
		{
		}

		/// <summary>
		/// Returns null when no renderer exists yet for the active frame, including when the map
		/// was never created.
		/// </summary>
		internal PageRenderer2? GetCanvas ()
		{
			PageRenderer2? canvas =null;
			_canvasMap?.TryGetValue (_frame, out canvas);
			return canvas;
		}

		/// <summary>
		/// The map's Add throws if the frame already has a renderer, so callers first check with
		/// GetCanvas, as ToCanvas does.
		/// </summary>
		internal void SetCanvas (PageRenderer2 canvas)
		{
			(_canvasMap ??= new ()).Add (_frame, canvas);
		}

		/// <summary>
		/// The frame is realized before the renderer is created, so a source image is already on
		/// the page underneath anything drawn later. The resource map is created once and shared by
		/// the renderers of all frames.
		/// </summary>
		internal PageRenderer2 ToCanvas ()
		{
			PageRenderer2? canvas = GetCanvas ();
			if (canvas == null) {
				_ = RealizeFrame ();
				_resources ??= new (_doc!);
				FrameState frame = GetFrame();
				SetCanvas (canvas = PageRenderer2.Create (_doc!, _resources, _doc!.CurrentPage, frame.HorizontalResolution, frame.VerticalResolution));
			}
			return canvas;
		}

		/// <summary>
		/// Closes only the active frame's renderer; the result says whether one existed.
		/// </summary>
		private protected bool FlushCanvasGraphics ()
		{
			PageRenderer2? canvas = GetCanvas ();
			canvas?.TryClose();
			return canvas != null;
		}

		/// <summary>
		/// Flushes, in place, every renderer that has a widget, in frame-number order; renderers
		/// without one are skipped.
		/// </summary>
		private protected void FlushAllCanvasGraphics ()
		{
			if (_canvasMap == null) return;
			foreach (KeyValuePair<int, PageRenderer2> pair in _canvasMap) {
				if (pair.Value.widget != null)
					pair.Value.widget.FlushFrames (FlushKind.InPlace, null);
			}
		}

		/// <summary>
		/// Loading goes through the Bitmap constructor; the log entry records the start time and
		/// takes the next revision number.
		/// </summary>
		public static Image FromFile (string filename)
		{
			var start = DateTime.Now;
			Image image = new Bitmap (filename);
			LogWriter.Write (LogWriter.LogKind.CanvasLog, image._log.Identifier, StringDecoder.ResolveString (-42336988), start, image._log.Revision++);
			return image;
		}

		public static Image FromStream (Stream stream)
		{
			var start = DateTime.Now;
			Image image = new Bitmap (stream);
			LogWriter.Write (LogWriter.LogKind.CanvasLog, image._log.Identifier, StringDecoder.ResolveString (-42336969), start, image._log.Revision++);
			return image;
		}

		public ImageFormat? RawFormat { get; protected set; }

		/// <summary>
		/// Draws the whole active frame scaled into a new bitmap of the requested size, which is
		/// given this image's resolution.
		/// </summary>
		public Image GetThumbnailImage (int width, int height)
		{
			DateTime start = DateTime.Now;
			Bitmap thumb = new (width, height);
			thumb.SetResolution (HorizontalResolution, VerticalResolution);
			using (Graphics g = Graphics.FromImage (thumb))
				g.DrawImage (this, thumb.Bounds);
			LogWriter.Write (LogWriter.LogKind.CanvasLog, _log.Identifier, StringDecoder.ResolveString (-42337020), start, _log.Revision ++);
			return thumb;
		}

		/// <summary>
		/// Builds a transform in physical units in which each appended step is applied after the
		/// previous one; each rotation is followed by a translation that brings the rotated content
		/// back into positive coordinates. Types not listed leave the matrix as identity. The cast
		/// to Bitmap throws for any other subclass.
		/// </summary>
		public virtual void RotateFlip (RotateFlipType type)
		{
			DateTime start = DateTime.Now;

			var matrix = new Matrix ();
			bool swap = false;
			switch (type) {
			case RotateFlipType.Rotate90FlipNone:
				matrix.Rotate (-90, MatrixOrder.Append);
				matrix.Translate (0, PhysicalDimension.Width, MatrixOrder.Append);
				swap = true;
				break;
			case RotateFlipType.Rotate180FlipNone:
				matrix.Rotate (-180, MatrixOrder.Append);
				matrix.Translate (PhysicalDimension.Width, PhysicalDimension.Height, MatrixOrder.Append);
				break;
			case RotateFlipType.Rotate270FlipNone:
				matrix.Rotate (-270, MatrixOrder.Append);
				matrix.Translate (PhysicalDimension.Height, 0, MatrixOrder.Append);
				swap = true;
				break;
			case RotateFlipType.RotateNoneFlipX:
				matrix.Scale (-1, 1, MatrixOrder.Append);
				matrix.Translate (PhysicalDimension.Width, 0, MatrixOrder.Append);
				break;
			case RotateFlipType.Rotate90FlipX:
				matrix.Rotate (-90, MatrixOrder.Append);
				matrix.Translate (0, PhysicalDimension.Width, MatrixOrder.Append);
				matrix.Scale (-1, 1, MatrixOrder.Append);
				matrix.Translate (PhysicalDimension.Height, 0, MatrixOrder.Append);
				swap = true;
				break;
			case RotateFlipType.Rotate180FlipX:
				matrix.Rotate (-180, MatrixOrder.Append);
				matrix.Translate (PhysicalDimension.Width, PhysicalDimension.Height, MatrixOrder.Append);
				matrix.Scale (-1, 1, MatrixOrder.Append);
				matrix.Translate (PhysicalDimension.Width, 0, MatrixOrder.Append);
				break;
			case RotateFlipType.Rotate270FlipX:
				matrix.Rotate (-270, MatrixOrder.Append);
				matrix.Translate (PhysicalDimension.Height, 0, MatrixOrder.Append);
				matrix.Scale (-1, 1, MatrixOrder.Append);
				matrix.Translate (PhysicalDimension.Height, 0, MatrixOrder.Append);
				swap = true;
				break;
			}
			// Quarter turns swap the pixel size, so an 800x600 image rotated by 90 degrees gets
			// bounds of 600x800.
			RectangleF bounds = new RectangleF (0, 0, swap ? Height : Width, swap ? Width : Height);

			((Bitmap)this).Resize (bounds, matrix);

			LogWriter.Write (LogWriter.LogKind.SaveLog, _log.Identifier, StringDecoder.ResolveString (-42336916), start, _log.Revision++);
		}

		/// <summary>
		/// Appends a page, makes it current, and builds its frame state at once from the page size
		/// and the default resolution; the returned frame number is one-based.
		/// </summary>
		public virtual int AddFrame (FrameDimension dimension)
		{
			if (dimension != FrameDimension.Page)
				throw new ArgumentOutOfRangeException (StringDecoder.ResolveString (-42349662), StringDecoder.ResolveString (-42337150));
			_doc!.CurrentPage = _doc.AddPage ();
			_frames.Add (null);
			_frame = _doc.PageNumber;
			_ = GetFrame (); // Make sure frame is registered
			return _frame;
		}

		/// <summary>
		/// The format is chosen from the path's extension alone; an unknown extension throws before
		/// anything is written.
		/// </summary>
		public void Save (string path)
		{
			string ext = Path.GetExtension (path);
			ImageFormat? format = ImageFormat.FromExtension (ext);
			if (format == null) throw new ArgumentException (StringDecoder.ResolveString (-42336952), ext);
			Save (path, format);
		}

		public void Save (string path, ImageFormat format) => Save (path, format, new EncoderParameters ());

		public void Save (Stream stream, ImageFormat format) => Save (stream, format, new EncoderParameters ());

		/// <summary>
		/// PDF output needs every page ready and every renderer flushed; other formats prepare only
		/// the active frame at first.
		/// </summary>
		public void Save (string path, ImageFormat format, EncoderParameters parameters)
		{
			var start = DateTime.Now;
			string? ext = ImageFormat.ToExension (format);
			if (ext == null) throw new ArgumentException (StringDecoder.ResolveString (-42336952), format.Name);
			if (format.Equals (ImageFormat.Pdf)) {
				RealizeAll ();
				FlushAllCanvasGraphics ();
			} else {
				_ = RealizeFrame ();
				FlushCanvasGraphics ();
			}
			// Formats the document can write itself skip the rendering loop entirely.
			if (format.CanSave) {
				_doc!.SaveOptionsProperty.DefaultFileExtension = ext; // Needed to help identify proper target format (aka tiff-lzw)
				_doc!.Save (path);
			} else if (format.CanRender) {
				bool mapped = false;
				int currentFrame = _frame;
				string pathExt = Path.GetExtension (path);
				// When the path already ends in one of the format's extensions the renderer writes
				// to the path directly; otherwise a file stream is opened and the primary
				// extension names the format.
				foreach (string alt in format.Extensions /* where first is primary */) {
					if (pathExt.Equals (alt, StringComparison.InvariantCultureIgnoreCase)) {
						mapped = true;
						break;
					}
				}
				// Only a multipage TIFF writes every frame, with AppendFile set on all but the
				// first; any other case writes just the active frame, and after a multipage save
				// the active frame is the last one written.
				bool isMulti = format == ImageFormat.Tiff && parameters.MultipageTiff;
				int firstFrame = isMulti ? 1 : currentFrame;
				int lastFrame = isMulti ? this._frames.Count : this._frame;
				for (int fr = firstFrame; fr <= lastFrame; fr ++) {
					this._doc!.PdfOptionsProperty.AppendFile = fr != firstFrame;
					this.SelectActiveFrame (FrameDimension.Page, fr - 1);
					_ = RealizeFrame ();
					FlushCanvasGraphics ();
					this.SetEncoderParameters (parameters, format);
					if (mapped)
						_doc.PdfOptionsProperty.SaveToFile (path);
					else using (var fs = new FileStream (path, fr == firstFrame ? FileMode.Create : FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read))
						this._doc.PdfOptionsProperty.SaveToFile (format.Extensions[0], fs);
				}
			} else throw new InvalidOperationException (StringDecoder.ResolveString (-42336855));
			// The save log and canvas log get separate revision numbers from the same counter, and
			// only the canvas entry records the path.
			LogWriter.Write (LogWriter.LogKind.SaveLog, _log.Identifier, StringDecoder.ResolveString (-42336893), start, _log.Revision ++);
			LogWriter.Write (LogWriter.LogKind.CanvasLog, _log.Identifier, StringDecoder.ResolveString (-42336893), start, _log.Revision ++, path);
		}

		/// <summary>
		/// Same steps as the path overload, except that frames always go to the given stream with
		/// the format named by its extension, and only the save log is written.
		/// </summary>
		public void Save(Stream stream, ImageFormat format, EncoderParameters parameters)
		{
			var start = DateTime.Now;
			string? ext = ImageFormat.ToExension (format);
			if (ext == null) throw new ArgumentException (StringDecoder.ResolveString (-42336952), format.Name);
			if (format.Equals (ImageFormat.Pdf)) {
				RealizeAll ();
				FlushAllCanvasGraphics ();
			} else {
				_ = RealizeFrame ();
				FlushCanvasGraphics ();
			}
			if (format.CanSave) {
				_doc!.SaveOptionsProperty.DefaultFileExtension = ext; // Needed to help identify proper target format (aka tiff-lzw)
				_doc!.Save (stream);
			} else if (format.CanRender) {
				bool isMulti = format == ImageFormat.Tiff && parameters.MultipageTiff;
				int firstFrame = isMulti ? 1 : this._frame;
				int lastFrame = isMulti ? this._frames.Count : this._frame;
				for (int fr = firstFrame; fr <= lastFrame; fr ++) {
					this._doc!.PdfOptionsProperty.AppendFile = fr != firstFrame;
					this.SelectActiveFrame (FrameDimension.Page, fr - 1);
					_ = RealizeFrame ();
					FlushCanvasGraphics ();
					this.SetEncoderParameters (parameters, format);
					_doc.PdfOptionsProperty.SaveToFile (ext, stream);
				}
			} else throw new InvalidOperationException (StringDecoder.ResolveString (-42336855));
			LogWriter.Write (LogWriter.LogKind.SaveLog, _log.Identifier, StringDecoder.ResolveString (-42336893), start, _log.Revision ++);
		}

		/// <summary>
		/// Copies the encoder parameters and the active frame's properties into the document's
		/// output options for one rendered frame.
		/// </summary>
		void SetEncoderParameters (EncoderParameters parameters, ImageFormat format)
		{
			FrameState frame = GetFrame ();

			_doc!.SetInfo (0, StringDecoder.ResolveString (-42395704), StringDecoder.ResolveString (-42046743));
			_doc.DrawRectangle.Text = _doc.PageSize.Text;

			_doc.PdfOptionsProperty.DotsPerInchX = HorizontalResolution;
			_doc.PdfOptionsProperty.DotsPerInchY = VerticalResolution;
			// Input resolution always comes from the image; output resolution comes from the
			// parameters when given. With rounding on, 72.4 becomes 72 for both.
			_doc.PdfOptionsProperty.SetOutputResX (parameters.HorizontalResolution ?? HorizontalResolution);
			_doc.PdfOptionsProperty.SetOutputResY (parameters.VerticalResolution ?? VerticalResolution);
			if (parameters.RoundResolution) {
				_doc.PdfOptionsProperty.DotsPerInchX = Math.Round (_doc.PdfOptionsProperty.DotsPerInchX);
				_doc.PdfOptionsProperty.DotsPerInchY = Math.Round (_doc.PdfOptionsProperty.DotsPerInchY);
				_doc.PdfOptionsProperty.SetOutputResX (Math.Round (_doc.PdfOptionsProperty.GetOutputResolutionX ()));
				_doc.PdfOptionsProperty.SetOutputResY (Math.Round (_doc.PdfOptionsProperty.GetOutputResolutionY ()));
			}
			_doc.PdfOptionsProperty.Quality = parameters.Quality;
			_doc.PdfOptionsProperty.SetRenderMode (parameters.TransparentColorString (frame.HorizontalResolution, frame.VerticalResolution));

			// Alpha is on by default only for PNG, and a transparent color turns it on for any
			// format.
			bool useAlpha = parameters.UseAlpha ?? format == ImageFormat.Png;
			_doc.PdfOptionsProperty.SaveAlpha = useAlpha || parameters.TransparentColor != null;
			_doc.PdfOptionsProperty.DefaultRgbProfile = EncoderParameters.ResolveColorProfile (parameters.IccRgb);
			_doc.PdfOptionsProperty.DefaultCmykProfile = EncoderParameters.ResolveColorProfile (parameters.IccCmyk);
			_doc.PdfOptionsProperty.DefaultGrayProfile = EncoderParameters.ResolveColorProfile (parameters.IccGray);
			_doc.PdfOptionsProperty.OutputProfile = EncoderParameters.ResolveColorProfile (parameters.EmbedColorProfile);

			// 20180118 File formats that do not support 16-bit: jpeg
			_doc.PdfOptionsProperty.BitsPerComponent = 8;
			// Color space comes from the parameters when given, otherwise from the frame's pixel
			// format; a grayscale or black-and-white palette then forces gray.
			switch (parameters.ColorSpace ?? PixelFormat.ColorSpace) {
			case ColorSpace.Gray: _doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Gray; break;
			case ColorSpace.CMYK: _doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Cmyk; break;
			default: _doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Rgb; break;
			}
			if (parameters.Palette != null) {
				if (parameters.Palette.Definition == ColorPaletteFamily.Grayscale || parameters.Palette.Definition == ColorPaletteFamily.BlackAndWhite)
					_doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Gray;
			}

			if (format == ImageFormat.Tiff) {
				// 20150519 TIFF With PixelFormat.Format1bppIndexed doesn't encode correct output, tiff gets saved with all black
				// http://stackoverflow.com/questions/10527852/tiff-with-pixelformat-format1bppindexed-wont-encode-in-c-sharp
				bool mono = PixelFormat.BitsPerComponent == 1 || new HashSet<CompressionType> (new CompressionType[] { CompressionType.CcittRle, CompressionType.CcittFax3, CompressionType.CcittFax4, CompressionType.CcittT4, CompressionType.CcittT6 }).Contains (parameters.Compression);
				// Monochrome TIFF, from a 1-bit source or any of the CCITT compressions, is
				// written as 1-bit gray.
				if (mono) {
					this._doc.PdfOptionsProperty.BitsPerComponent = 1;
					this._doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Gray;
					this._doc.SetInfo (0, StringDecoder.ResolveString (-42395704), StringDecoder.ResolveString (-42061333));
				} else if (PixelFormat.BitsPerComponent == 16) {
					this._doc.PdfOptionsProperty.BitsPerComponent = 16;
				}
			} else if (format == ImageFormat.Psd || format == ImageFormat.Jp2) {
				if (PixelFormat.BitsPerComponent == 16) {
					this._doc.PdfOptionsProperty.BitsPerComponent = 16;
				}
			} else if (format == ImageFormat.Jpeg) {
				// 20180118 Handled explicitly above this file format does not support 16-bit: jpeg 
			} else if (format == ImageFormat.Bmp) {
				// 20180118 Handled explicitly above this file format does not support 16-bit: BMP
				// 20180118 Handled explicitly above this file format does not support cmyk: BMP
				if (this._doc.PdfOptionsProperty.ColorSpace == ColorModels.ColorModel.Cmyk)
					this._doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Rgb;
				this._doc.PdfOptionsProperty.BitsPerComponent = 8;
			} else if (format == ImageFormat.Png) {
				// 20180118 Handled explicitly above this file format does not support 16-bit: PNG
				if (this.PixelFormat.BitsPerComponent == 16 && this.PixelFormat.ColorSpace == ColorSpace.Gray)
					this._doc.PdfOptionsProperty.BitsPerComponent = 16;
				// PNG output never stays CMYK and keeps 16 bits only for gray sources.
				if (this._doc.PdfOptionsProperty.ColorSpace == ColorModels.ColorModel.Cmyk)
					this._doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Rgb;
			} else {
				// Formats not handled above are always rendered as RGB.
				_doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Rgb;
			}

			// The remaining parameters are copied to their output options one by one, with a
			// default halftone when none is given.
			var halftone = parameters.DefaultHalftone ?? new Halftone ();
			_doc.PdfOptionsProperty.Halftone = halftone.ToString ();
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
			_doc.PdfOptionsProperty.DefaultRenderingIntent = (RenderingIntent2)parameters.RenderingIntent;
			// Reading Backdrop goes through ToCanvas, so this line can create the active frame's
			// renderer.
			_doc.PdfOptionsProperty.BackgroundColor = this.Backdrop.ToXColor ();
		}

		/// <summary>
		/// A frame that has not been realized yet hands back its source image directly. Otherwise
		/// the renderer is closed, and the source image is returned unless the renderer is still
		/// open or there is no source image; in that case the renderer's document is wrapped as a
		/// new image through the PDF import module with a page limit of 8.
		/// </summary>
		internal ManagedImage GetXImage ()
		{
			FrameState frame = GetFrame ();
			if (frame.Source != null) return frame.Source;
			PageRenderer2 canvas = ToCanvas ();
			canvas.TryClose();
			var image = _image;
			if (canvas.isOpen || image == null) {
				ReadOptions target = new () { Module = ImportModuleKind.Pdf };
				target.SetPageLimit (8);
				canvas.document.DrawRectangle.Text = canvas.document.PageSize.Text;
				image = target.WrapDocument (canvas.document);
			}
			return image;
		}

		/// <summary>
		/// Each dimension is compared on its own with the configured maximum, and either one going
		/// over throws with both sizes and the limit in the message.
		/// </summary>
		private protected void CheckSize (double width, double height)
		{
			int max = XSettings.Config.MaxSize;
			if (width > max || height > max) throw new Exception ($"{StringDecoder.ResolveString (-42336866)}{width}{StringDecoder.ResolveString (-42041456)}{height}{StringDecoder.ResolveString (-42336824)}{max}{StringDecoder.ResolveString (-42041456)}{max}");
		}
	}
}
