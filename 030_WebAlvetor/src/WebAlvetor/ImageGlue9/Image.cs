using System;
using System.Collections.Generic;
using Y = WebAlvetor.ImageGlue9;
using Atoms = WebAlvetor.IG.Atoms;
using Diag = System.Diagnostics;
using IO = System.IO;
using Objs = WebAlvetor.IG.Objects;
using Thr = System.Threading;

/*
 ImageGlue9 : Image.cs
*/
namespace WebAlvetor.ImageGlue9
{
	/// <summary>
	/// An abstract image class that is the parent of both the <see cref="Bitmap"/> (raster) and <see cref="Metafile"/> (vector) types.
	/// See also the <see cref="ImageGlue9"/> introduction.
	/// </summary>
	///
	public abstract class Image : IDisposable
	{
		[Diag::DebuggerBrowsable(Diag::DebuggerBrowsableState.Never)]
		internal const Double DefaultDpi = 96.0;
		[Diag::DebuggerBrowsable(Diag::DebuggerBrowsableState.Never)]
		static Int32 _count = 0;
		[Diag::DebuggerBrowsable(Diag::DebuggerBrowsableState.Never)]
		int _id = Thr::Interlocked.Increment(ref _count);

		[Diag::DebuggerBrowsable(Diag::DebuggerBrowsableState.Never)]
		internal int Generation = 0;

		[Diag::DebuggerBrowsable(Diag::DebuggerBrowsableState.Never)]
		internal ActivityLog _log = new ActivityLog();

		[Diag::DebuggerBrowsable(Diag::DebuggerBrowsableState.Never)]
		internal ImageHandle2 _image = null;
		[Diag::DebuggerBrowsable(Diag::DebuggerBrowsableState.Never)]
		internal PdfDocument _doc = null; // document is pdf content

		[Diag::DebuggerBrowsable(Diag::DebuggerBrowsableState.Never)]
		ResourceCache _resources = null;
		[Diag::DebuggerBrowsable(Diag::DebuggerBrowsableState.Never)]
		PointF _dpi = new PointF(DefaultDpi, DefaultDpi);

		/// <summary>
		/// Index 1 is the first frame. Any value outside 1 to _frames.Count makes GetFrame throw
		/// when it indexes _frames.
		/// </summary>
		[Diag::DebuggerBrowsable(Diag::DebuggerBrowsableState.Never)]
		Int32 _frame = 0; // zero = no frame selected
		[Diag::DebuggerBrowsable(Diag::DebuggerBrowsableState.Never)]
		List<FrameState> _frames = new List<FrameState>();
		[Diag::DebuggerBrowsable(Diag::DebuggerBrowsableState.Never)]
		SortedDictionary<Int32, Canvas2> _canvasMap = null;

		/// <summary>
		/// A dispatch override for ImageGlue Image cloneability function <see cref="ImageGlue9.Bitmap.Clone"/>.
		/// </summary>
		/// <returns>Returns a an independent copy of the existing image.</returns>
		public abstract Image Clone();

		internal Image() { }
		/// <summary>
		/// Adds one page and one empty state slot per decoded frame, and selects the first frame.
		/// </summary>
		internal void Init(ImageHandle2 image)
		{
			_image = image;
			_doc = new PdfDocument();
			_frame = 1;
			for (Int32 i = 0; i < image.FrameCount; i++)
			{
				_doc.AddPage();
				_frames.Add(null);
			}
		}
		/// <summary>
		/// A document with no pages is rejected, because GetFrame needs at least one slot.
		/// </summary>
		internal void Init(PdfDocument doc, Double hres, Double vres)
		{
			_doc = doc;
			_dpi = new PointF(hres, vres);
			_frame = 1;
			Int32 pages = _doc.PageCount;
			if (pages == 0)
			{
				throw new Exception(StringTable.Get(1402490003));
			}
			for (Int32 i = 0; i < pages; i++)
			{
				_frames.Add(null);
			}
		}

		/// <inheritdoc/>
		/// <remarks>See also <see cref="System.IDisposable.Dispose"/>.</remarks>
		///
		public void Dispose()
		{
			// Canvases are disposed before the document they were created over. Every field is
			// nulled, so a second call does nothing.
			if ((_canvasMap != null) && (_canvasMap.Count > 0))
			{
				foreach (var frame in _canvasMap)
				{
					frame.Value.Dispose();
				}
				_canvasMap.Clear();
				_canvasMap = null;
			}
			if (_image != null)
			{
				_image.Dispose();
				_image = null;
			}
			if (_doc != null)
			{
				_doc.Dispose();
				_doc = null;
			}
		}

		internal ImageIdentity GetUniqueID()
		{
			// The canvas is flushed first so pending drawing counts in the content length. Calling
			// this creates and realizes the canvas if none exists.
			ToCanvas().Flush();

			StreamObject[] contents = (_doc.Objects[_doc.PageId] as NativeContext).GetContents();
			Int32 length = 0;
			for (Int32 i = 0; i < contents.Length; i++)
			{
				length += contents[i].EncodedLength;
			}
			// Identity is the per-instance id, Generation and the total encoded length of the page
			// contents.
			return new ImageIdentity(_id, Generation, length);
		}
		//
		internal FrameState GetFrame()
		{
			// Every frame-dependent property passes through here, so even reading Width moves the
			// document to the active page. PageId and Rect then refer to the current frame.
			_doc.PageNumber = _frame;
			ImageHandle2 image = _image;
			if (image != null)
			{
				// Frames beyond the decoded image's frame count, such as those made by AddFrame,
				// have no source. They take their geometry and format from the document page
				// instead.
				if ((_frame < 1) || (_frame > image.FrameCount))
				{
					image = null;
				}
			}
			if (image != null)
			{
				image.CurrentFrame = _frame;
			}
			// _frame is one-based, so the slot is _frame - 1. State is built once per frame and
			// cached; a null slot means not yet built.
			FrameState info = _frames[_frame - 1];
			if (info == null)
			{
				info = new FrameState();
				info.Index = _frame;
				info.Hres = (image != null) ? NormalizeRes(image.HorizontalResolution) : _dpi.X;
				info.Vres = (image != null) ? NormalizeRes(image.VerticalResolution) : _dpi.Y;
				// For frames without a decoded image, pixel size comes from the page size in
				// points scaled by dpi/72. For example, 612 pt at 96 dpi gives 612 * 96 / 72 = 816
				// px.
				info.Rect.Width = (image != null) ? image.Width : (Int32)Math.Round(_doc.Rect.Width * (info.Hres / 72.0));
				info.Rect.Height = (image != null) ? image.Height : (Int32)Math.Round(_doc.Rect.Height * (info.Vres / 72.0));
				info.Rect.X = (image != null) ? 0 : (Int32)Math.Round(_doc.Rect.X0 * (info.Hres / 72.0));
				info.Rect.Y = (image != null) ? 0 : (Int32)Math.Round(_doc.Rect.Y0 * (info.Vres / 72.0));
				// Dims holds the same rectangle in points (1/72 in): pixels scaled by 72/dpi, so
				// 816 px at 96 dpi gives back 612 pt.
				info.Dims = (RectangleF)info.Rect;
				info.Dims.Scale(72.0 / info.Hres, 72.0 / info.Vres);
				info.Format = (image != null) ? GetPixelFormatImage(image) : GetPixelFormatDoc();
				info.Source = image;
				info.Sum = (image != null) ? image.Checksum() : null;
				_frames[_frame - 1] = info;

				// The page rectangle is set to the frame's size in points, so later drawing and
				// saving use the image's own extent.
				_doc.Rect.SetRect(info.Dims.ToXRect());
				_doc.SetInfo(_doc.PageId, StringTable.Get(1402519568), _doc.Rect.String);
			}
			return info;
		}
		private static Double NormalizeRes(Double v)
		{
			// Positive finite values are kept and negative finite values are flipped. Zero, NaN
			// and either infinity fall through to 96 dpi.
			if (v > 0.0)
			{
				v = (v <= Double.MaxValue) ? v : DefaultDpi;
			}
			else if ((v < 0.0) && (v >= Double.MinValue))
			{
				v = -v;
			}
			else
			{
				v = DefaultDpi;
			}
			// Math.Round rounds halves to even, so 299.6 becomes 300 and 72.5 becomes 72.
			return Math.Round(v);
		}
		private PixelFormat GetPixelFormatImage(ImageHandle2 image)
		{
			var colorSpace = ColorSpace.RGB;
			var channels = 3;
			switch (image.GetColorSpaceType())
			{
				case Objs::ColorSpaceType.DeviceRGB:
				case Objs::ColorSpaceType.CalRGB:
					{
						colorSpace = ColorSpace.RGB;
						channels = 3;
						break;
					}
				case Objs::ColorSpaceType.DeviceGray:
				case Objs::ColorSpaceType.CalGray:
					{
						colorSpace = ColorSpace.Gray;
						channels = 1;
						break;
					}
				case Objs::ColorSpaceType.DeviceCMYK:
					{
						colorSpace = ColorSpace.CMYK;
						channels = 4;
						break;
					}
				default:
					{
						break;
					}
			}
			var i = image.GetBitsPerPixel();
			// Bits per channel is bits per pixel divided by channels, by integer division, except
			// that 32-bit RGB counts as 8 per channel. For example, 48 bpp RGB gives 16 and 1 bpp
			// gray gives 1.
			var b = (channels == 3) && (i == 32) ? 8 : (i / channels);

			if (RawFormat == ImageFormat.Jpeg)
			{
				b = 8; // jpeg images can't exhibit pixel formats other than 8bits/channel ...
				// For JPEG the colour space is taken from the pixel size alone: 8 bpp is Gray, 24
				// is RGB and 32 is CMYK. Any other size keeps the space found above.
				switch (i) // ... but there's no rule about matching the original bpc count.
				{
					case 8: { colorSpace = ColorSpace.Gray; break; }
					case 24: { colorSpace = ColorSpace.RGB; break; }
					case 32: { colorSpace = ColorSpace.CMYK; break; }
					default: { break; }
				}
			}
			if ((RawFormat == ImageFormat.Gif) || (RawFormat == ImageFormat.Png))
			{
				b = 8; // gif and png images can't exhibit pixel formats other than 8bits/channel.
			}
			return new PixelFormat(colorSpace, b);
		}
		private PixelFormat GetPixelFormatDoc()
		{
			GrayConversion space = null;
			var page = _doc.Objects[_doc.PageId] as NativeContext;
			var depth = 8;
			ColorSpace? named = null;

			// Colour space is found in priority order: a named space in the resources entry, then
			// the largest image on the page, then the first matching resource. A name always wins
			// in the result, but the image search still runs and can set the depth.
			var resources = page.Resolve(Atoms::Atom.GetItem(page.Data, StringTable.Get(1402984672)));
			if (Atoms::Atom.GetName(page.Resolve(Atoms::Atom.GetItem(resources, StringTable.Get(1402984562)))) == StringTable.Get(1402960827))
			{
				var csa = page.Resolve(Atoms::Atom.GetItem(resources, StringTable.Get(1402984700)));
				var csname = Atoms::Atom.GetName(csa);
				if (csname != null)
				{
					if (csname == StringTable.Get(1402969346))
					{
						named = ColorSpace.RGB;
					}
					else if (csname == StringTable.Get(1402984693))
					{
						named = ColorSpace.Gray;
					}
					else if (csname == StringTable.Get(1402971691))
					{
						named = ColorSpace.CMYK;
					}
					else
					{
						// Any name other than the three recognised ones is treated as CMYK.
						named = ColorSpace.CMYK;
					}
				}
				else if (csa != null)
				{
					// This object is added to the document's object table and stays there after
					// the call.
					var def = new ImageContext();
					def.Data = csa.Clone();
					_doc.Objects.Add(def);
					space = def.GetSpace() as GrayConversion;
				}
			}
			if (space == null)
			{
				var bestlength = 0;
				var imageids = page.GetResourceRefs(StringTable.Get(1402962878), false, true, false, true, null);
				foreach (var imageid in imageids)
				{
					var image = page.ResolveObject(imageid) as ImageObject;
					if (image != null)
					{
						// The image with the largest pixel area supplies both space and depth. On
						// equal areas the first one found is kept.
						var length = image.Width * image.Height;
						if (length > bestlength)
						{
							space = image.ColorSpace;
							depth = image.BitsPerComponent;
							bestlength = length;
						}
					}
				}
			}
			if (space == null)
			{
				var testids = page.GetResourceRefs(StringTable.Get(1402969362), false, true, false, true, null);
				foreach (var testid in testids)
				{
					space = page.ResolveObject(testid) as GrayConversion;
					if (space != null)
					{
						break;
					}
				}
			}
			// An image reporting zero bits per component is treated as 8.
			if (depth == 0)
			{
				depth = 8;
			}
			if ((space == null) || named.HasValue)
			{
				// With nothing found and no name, the result is RGB at the depth found, 8 by
				// default.
				return new PixelFormat(named.GetValueOrDefault(ColorSpace.RGB), depth);
			}
			return new PixelFormat(ColorSpaceMap.ToColorSpace(space, space.Family), depth);
		}

		private protected FrameState RealizeFrame()
		{
			FrameState info = GetFrame();
			if (info.Source != null)
			{
				// The size limit is checked only when a decoded source is drawn in, not for frames
				// built from the page.
				CheckSize(info.Rect.Width, info.Rect.Height);
				_doc.FrameRect.SetRect(_doc.Rect);
				_doc.AddImage(info.Source, true);
				info.Source = null;
			}
			return info;
		}
		private protected void RealizeAll()
		{
			// RealizeFrame and GetFrame work on _frame, so the loop walks the selection through
			// every frame and then restores it.
			var frameidx = _frame;
			_frame = 1;
			while (_frame <= _frames.Count)
			{
				RealizeFrame();
				_frame++;
			}
			_frame = frameidx;
		}

		/// <summary>
		/// For an image with multiple frames (e.g. a multipage .tiff), defines the width of the active (currently-selected) frame, as per <see cref="Size"/>.
		/// </summary>
		public Int32 Width => GetFrame().Rect.Width;
		/// <summary>
		/// For an image with multiple frames (e.g. a multipage .tiff), defines the height of the active (currently-selected) frame, as per <see cref="Size"/>.
		/// </summary>
		public Int32 Height => GetFrame().Rect.Height;
		/// <summary>
		/// For an image with multiple frames (e.g. a multipage .tiff), defines the size of the active (currently-selected) frame in absolute dimensions in pixels.
		/// </summary>
		/// <seealso cref="PhysicalDimension"/>.
		public Size Size => GetFrame().Rect.Size;
		/// <summary>
		/// For an image with multiple frames (e.g. a multipage .tiff), defines the bounds of the currently-selected frame.
		/// </summary>
		public Rectangle Bounds => GetFrame().Rect;

		/// <summary>
		/// For an image with multiple frames (e.g. a multipage .tiff), defines the resolution of the currently-selected frame.
		/// </summary>
		/// <seealso cref="PhysicalDimension"/>.
		public SizeF Resolution
		{
			get
			{
				var frame = GetFrame();
				return new SizeF
				(
					frame.Hres,
					frame.Vres
				);
			}
		}
		/// <summary>
		/// For an image with multiple frames (e.g. a multipage .tiff), defines the horizontal resolution of the active (currently-selected) frame, as per <see cref="Resolution"/>.
		/// </summary>
		public Double HorizontalResolution => GetFrame().Hres;
		/// <summary>
		/// For an image with multiple frames (e.g. a multipage .tiff), defines the vertical resolution of the active (currently-selected) frame, as per <see cref="Resolution"/>.
		/// </summary>
		public Double VerticalResolution => GetFrame().Vres;

		/// <summary>
		/// For an image with multiple frames (e.g. a multipage .tiff), defines the size of the active (currently-selected) frame in terms of absolute physical dimensions (1/72 in).
		/// </summary>
		/// <seealso cref="Resolution"/>.
		public SizeF PhysicalDimension => GetFrame().Dims.Size;

		/// <summary>
		/// A dispatch to fetch and set the canvas <see href="https://en.wikipedia.org/wiki/Color_translucency">translucency backdrop</see> color.
		/// </summary>
		public Color Backdrop { get => new Color(ToCanvas().GetBackdrop()); set { ToCanvas().SetBackdrop(value._color); } }

		/// <summary>
		/// A dispatch to fetch and tweak the underlying behaviour of <see href="https://en.wikipedia.org/wiki/Bit_depth">bit level</see> <see href="https://en.wikipedia.org/wiki/Color_space">color space</see> calculations.
		/// </summary>
		public PixelFormat PixelFormat
		{
			get => GetFrame().Format;
			set => SetPixelFormat(value);
		}
		private protected virtual void SetPixelFormat(PixelFormat format) { }

		/// <summary>
		/// A <see href="https://en.wikipedia.org/wiki/Polymorphism_(computer_science)">polymorphic</see> <see cref="Object"/> that can store arbitrary user states, helpful in <see href="https://en.wikipedia.org/wiki/Continuation">continuations</see>.
		/// </summary>
		public Object Tag { get; set; }
		/// <summary>
		/// A dispatch to fetch the storage inside a multiple page image container.
		/// </summary>
		/// <remarks>Currently only page frame storage is supported.</remarks>
		public FrameDimension[] FrameDimensionsList => new FrameDimension[1] { FrameDimension.Page };
		/// <summary>
		/// A dispatch to fetch the number of frames inside a multiple page image container.
		/// </summary>
		/// <param name="dimension">The frame dimension for which the number of frames inside is queried.</param>
		/// <returns>An <see cref="System.Int32">Int32</see> containing the count.</returns>
		public Int32 GetFrameCount(FrameDimension dimension)
		{
			if (dimension != FrameDimension.Page)
			{
				throw new ArgumentOutOfRangeException(StringTable.Get(1402501905), StringTable.Get(1402489929));
			}
			return _frames.Count;
		}
		/// <summary>
		/// A dispatch to configure the active (currently-selected) frame inside a multiple page image container.
		/// </summary>
		/// <param name="dimension">The frame dimension for which the active frame index is being configured.</param>
		/// <param name="index">A zero-based <see cref="System.Int32">integer</see> denoting the new active frame index.</param>
		public void SelectActiveFrame(FrameDimension dimension, Int32 index)
		{
			if (dimension != FrameDimension.Page)
			{
				throw new ArgumentOutOfRangeException(StringTable.Get(1402501356), StringTable.Get(1402489929));
			}
			if ((index < 0) || (index >= _frames.Count))
			{
				throw new ArgumentOutOfRangeException(StringTable.Get(1402501351), StringTable.Get(1402489865));
			}
			// The public index is zero-based; _frame stores it as one-based.
			_frame = index + 1;
		}

		/// <summary>
		/// Commits all the pending operations associated with the current bitmap image, effectively "flattening" the transformation cursor stack.
		/// </summary>
		public virtual void Commit() { }

		internal Canvas2 GetCanvas() { Canvas2 canvas = null; if (_canvasMap != null) _canvasMap.TryGetValue(_frame, out canvas); return canvas; }
		/// <summary>
		/// Add throws on a duplicate frame number, so this is only called when GetCanvas returned
		/// null.
		/// </summary>
		internal void SetCanvas(Canvas2 canvas) { if (_canvasMap == null) _canvasMap = new SortedDictionary<Int32, Canvas2>(); _canvasMap.Add(_frame, canvas); }
		//
		internal Canvas2 ToCanvas()
		{
			// Only one canvas exists per frame number. The frame is realized first so that the
			// decoded pixels sit on the page beneath anything drawn, and the resource cache is
			// shared by all frames.
			Canvas2 canvas = GetCanvas();
			if (canvas == null)
			{
				RealizeFrame();
				if (_resources == null)
				{
					_resources = new ResourceCache(_doc);
				}
				var info = GetFrame();
				canvas = Canvas2.Create(_doc, _resources, _doc.PageId, info.Hres, info.Vres);
				SetCanvas(canvas);
			}
			return canvas;
		}
		private protected Boolean FlushCanvasGraphics()
		{
			var canvas = GetCanvas();
			if (canvas != null)
			{
				canvas.Flush();
			}
			// Returns whether a canvas existed; frames never drawn on have nothing to flush.
			return (canvas != null);
		}
		private protected void FlushAllCanvasGraphics()
		{
			if (_canvasMap == null)
			{
				return;
			}
			foreach (var frame in _canvasMap)
			{
				// Canvases without an XObject are skipped.
				if (frame.Value.XObject != null)
				{
					frame.Value.XObject.Commit(FlushIntention.High, null);
				}
			}
		}
		//
		/// <summary>
		/// A static <see href="https://en.wikipedia.org/wiki/Factory_method_pattern">factory method</see> that returns an ImageGlue <see cref="ImageGlue9.Image"/> from a file object.
		/// </summary>
		/// <param name="filename">A <see cref="System.String">String</see> containing the path to the file to be loaded.</param>
		/// <returns>Returns a <see cref="Bitmap"/> instance.</returns>
		//
		public static Image FromFile(String filename)
		{
			DateTime begin = DateTime.Now;
			Bitmap bitmap = new Bitmap(filename);
			ActivityLog2.Write(ActivityLog2.ActivityCategory.CanvasLog, bitmap._log.Project, StringTable.Get(1402490351), begin, bitmap._log.Sequence++);
			return bitmap;
		}
		/// <summary>
		/// A static <see href="https://en.wikipedia.org/wiki/Factory_method_pattern">factory method</see> that returns an ImageGlue <see cref="ImageGlue9.Image"/> from a stream object.
		/// </summary>
		/// <param name="stream">An <see cref="IO::Stream">IO.Stream</see> containing the stream to be loaded.</param>
		/// <returns>Returns a <see cref="Bitmap"/> instance.</returns>
		//
		public static Image FromStream(IO::Stream stream)
		{
			DateTime begin = DateTime.Now;
			Bitmap bitmap = new Bitmap(stream);
			ActivityLog2.Write(ActivityLog2.ActivityCategory.CanvasLog, bitmap._log.Project, StringTable.Get(1402490366), begin, bitmap._log.Sequence++);
			return bitmap;
		}

		/// <summary>
		/// For an image loaded from an image container, fetches the raw file extension format.
		/// </summary>
		public ImageFormat RawFormat { get; protected set; }

		/// <summary>
		/// A static factory method that returns an ImageGlue <see cref="ImageGlue9.Image"/> initialized with a thumbnailed image of the specified dimensions.
		/// </summary>
		/// <param name="width">The width of the thumnailed image.</param>
		/// <param name="height">The height of the thumnailed image.</param>
		/// <returns>Returns a <see cref="Bitmap"/> instance.</returns>
		//
		public Image GetThumbnailImage(Int32 width, Int32 height)
		{
			DateTime begin = DateTime.Now;
			Bitmap bitmap = new Bitmap(width, height);
			// The thumbnail copies this image's resolution, and the whole image is drawn into its
			// full bounds.
			bitmap.SetResolution(HorizontalResolution, VerticalResolution);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.DrawImage(this, (RectangleF)bitmap.Bounds);
			}
			ActivityLog2.Write(ActivityLog2.ActivityCategory.CanvasLog, _log.Project, StringTable.Get(1402490319), begin, _log.Sequence++);
			return bitmap;
		}

		/// <summary>
		/// Rotates the active (currently-selected) image or frame according to the <see cref="RotateFlipType"/> information supplied in <paramref name="type"/>.
		/// Please note that the existing image will be re-rendered: this can be a slow operation for large images.
		/// </summary>
		/// <param name="type">The <see cref="RotateFlipType"/> to use.</param>
		//
		public virtual void RotateFlip(RotateFlipType type)
		{
			DateTime begin = DateTime.Now;
			Matrix m = new Matrix();
			var rotated = false;
			switch (type)
			{
				case RotateFlipType.Rotate90FlipNone:
					{
						// The matrix works in points. Rotating by -90 maps (x, y) to (y, -x), and
						// translating by the width brings it back to (y, W - x), so (W, 0) lands
						// on the origin.
						m.Rotate(-90.0, MatrixOrder.Append);
						m.Translate(0d, PhysicalDimension.Width, MatrixOrder.Append);
						rotated = true;
						break;
					}
				case RotateFlipType.Rotate180FlipNone:
					{
						m.Rotate(-180.0, MatrixOrder.Append);
						m.Translate(PhysicalDimension.Width, PhysicalDimension.Height, MatrixOrder.Append);
						break;
					}
				case RotateFlipType.Rotate270FlipNone:
					{
						m.Rotate(-270.0, MatrixOrder.Append);
						m.Translate(PhysicalDimension.Height, 0d, MatrixOrder.Append);
						rotated = true;
						break;
					}
				case RotateFlipType.RotateNoneFlipX:
					{
						m.Scale(-1.0, 1.0, MatrixOrder.Append);
						m.Translate(PhysicalDimension.Width, 0d, MatrixOrder.Append);
						break;
					}
				case RotateFlipType.Rotate90FlipX:
					{
						m.Rotate(-90.0, MatrixOrder.Append);
						m.Translate(0d, PhysicalDimension.Width, MatrixOrder.Append);
						m.Scale(-1.0, 1.0, MatrixOrder.Append);
						m.Translate(PhysicalDimension.Height, 0d, MatrixOrder.Append);
						rotated = true;
						break;
					}
				case RotateFlipType.Rotate180FlipX:
					{
						m.Rotate(-180.0, MatrixOrder.Append);
						m.Translate(PhysicalDimension.Width, PhysicalDimension.Height, MatrixOrder.Append);
						m.Scale(-1.0, 1.0, MatrixOrder.Append);
						m.Translate(PhysicalDimension.Width, 0d, MatrixOrder.Append);
						break;
					}
				case RotateFlipType.Rotate270FlipX:
					{
						m.Rotate(-270.0, MatrixOrder.Append);
						m.Translate(PhysicalDimension.Height, 0d, MatrixOrder.Append);
						m.Scale(-1.0, 1.0, MatrixOrder.Append);
						m.Translate(PhysicalDimension.Height, 0d, MatrixOrder.Append);
						rotated = true;
						break;
					}
				default:
					{
						break;
					}
			}

			// Quarter turns swap width and height in the target rectangle. Unrecognised types keep
			// an identity matrix but still re-render.
			var rect = new RectangleF(0, 0, rotated ? Height : Width, rotated ? Width : Height);
			((Bitmap)this).Resize(rect, m);

			ActivityLog2.Write(ActivityLog2.ActivityCategory.CanvasLog, _log.Project, StringTable.Get(1402490327), begin, _log.Sequence++);
		}

		/// <summary>
		/// A method to add a new frame and make it the active frame.
		/// </summary>
		/// <seealso cref="GetFrameCount"/>.
		/// <seealso cref="SelectActiveFrame"/>.
		/// <param name="dimension">A valid <see cref="FrameDimension">FrameDimension</see> that must be equal to <see cref="FrameDimension.Page"/>.</param>
		/// <returns>The one-based number of the new frame.</returns>
		//
		public virtual Int32 AddFrame(FrameDimension dimension)
		{
			if (dimension != FrameDimension.Page)
			{
				throw new ArgumentOutOfRangeException(StringTable.Get(1402501362), StringTable.Get(1402489929));
			}
			// The new page becomes current, and its number becomes the active frame. Unlike
			// SelectActiveFrame, the value returned is one-based.
			_doc.PageId = _doc.AddPage();
			_frames.Add(null);
			_frame = _doc.PageNumber; // make this current
			// The new frame has no decoded source, so its size and format come from the document
			// page.
			GetFrame(); // realize this

			return _frame; // return its #.
		}

		/// <summary>
		/// Saves the image to a file, inferring the format from the file extension.
		/// </summary>
		/// <seealso cref="Save(String,Y::ImageFormat)"/>.
		/// <seealso cref="Save(String,Y::ImageFormat,Y::EncoderParameters)"/>.
		/// <seealso cref="Save(System.IO.Stream,Y::ImageFormat)"/>.
		/// <seealso cref="Save(System.IO.Stream,Y::ImageFormat,Y::EncoderParameters)"/>.
		/// <param name="path">A <see cref="System.String">String</see> containing the path used to infer the file extension of the destination image.</param>
		//
		public void Save(String path)
		{
			var extn = IO::Path.GetExtension(path);
			// The format is inferred from the extension, and an unknown extension throws.
			var tifformat = ImageFormat.FromExtension(extn);
			if (tifformat == null)
			{
				throw new ArgumentException(StringTable.Get(1402490291), extn);
			}
			Save(path, tifformat);
		}
		/// <summary>
		/// Saves the image to a file in the given format.
		/// </summary>
		/// <seealso cref="Save(String)"/>.
		/// <seealso cref="Save(String,Y::ImageFormat,Y::EncoderParameters)"/>.
		/// <seealso cref="Save(System.IO.Stream,Y::ImageFormat)"/>.
		/// <seealso cref="Save(System.IO.Stream,Y::ImageFormat,Y::EncoderParameters)"/>.
		/// <param name="path">A <see cref="System.String">String</see> containing the path of the destination image.</param>
		/// <param name="format">An <see cref="ImageFormat">ImageFormat</see> object describing the format of the file.</param>
		//
		public void Save(String path, ImageFormat format)
		{
			Save(path, format, new EncoderParameters());
		}
		/// <summary>
		/// Saves the image to a stream in the given format.
		/// </summary>
		/// <seealso cref="Save(String)"/>.
		/// <seealso cref="Save(String,Y::ImageFormat)"/>.
		/// <seealso cref="Save(String,Y::ImageFormat,Y::EncoderParameters)"/>.
		/// <seealso cref="Save(System.IO.Stream,Y::ImageFormat,Y::EncoderParameters)"/>.
		/// <param name="stream">A <see cref="System.IO.Stream">Stream</see> target into which the image will be saved.</param>
		/// <param name="format">An <see cref="ImageFormat">ImageFormat</see> object describing the format of the file.</param>
		//
		public void Save(IO::Stream stream, ImageFormat format)
		{
			Save(stream, format, new EncoderParameters());
		}
		/// <summary>
		/// Saves the image to a file in the given format using the given encoder parameters.
		/// </summary>
		/// <seealso cref="Save(String)"/>.
		/// <seealso cref="Save(String,Y::ImageFormat)"/>.
		/// <seealso cref="Save(System.IO.Stream,Y::ImageFormat)"/>.
		/// <seealso cref="Save(System.IO.Stream,Y::ImageFormat,Y::EncoderParameters)"/>.
		/// <param name="path">A <see cref="System.String">String</see> containing the path of the destination image.</param>
		/// <param name="format">An <see cref="ImageFormat">ImageFormat</see> object describing the format of the file.</param>
		/// <param name="parameters">An <see cref="EncoderParameters">EncoderParameters</see> object describing various image rendering configuration options.</param>
		//
		public void Save(String path, ImageFormat format, EncoderParameters parameters)
		{
			DateTime begin = DateTime.Now;
			String extn = ImageFormat.ToExension(format);
			if (extn == null)
			{
				throw new ArgumentException(StringTable.Get(1402490291), format.Name);
			}
			// PDF output writes every page, so all frames are realized and flushed. Other formats
			// only need the active frame.
			if (format.Equals(ImageFormat.Pdf))
			{
				RealizeAll();
				FlushAllCanvasGraphics();
			}
			else
			{
				RealizeFrame();
				FlushCanvasGraphics();
			}
			if (format.CanSave)
			{
				_doc.SaveSettings.Extension = extn;
				_doc.Save(path); // if we can be, use our native format, which handles formats that only this class can manage
			}
			else if (format.CanRender)
			{
				Boolean withffiext = false;
				String pathextn = IO::Path.GetExtension(path);
				String[] extensions = format.Extensions;
				for (var i = 0; i < extensions.Length; i++)
				{
					var known = extensions[i];
					// When the path already carries one of the format's extensions
					// (case-insensitive), the imager saves by path. Otherwise the file is written
					// through a stream using the format's first extension.
					withffiext = pathextn.Equals(known, StringComparison.InvariantCultureIgnoreCase);
					if (withffiext)
					{
						break;
					}
				}

				// Only TIFF with MultipageTiff writes every frame. Other formats write just the
				// active frame.
				var multipage = (format == ImageFormat.Tiff) && (parameters.MultipageTiff);
				var minsave = multipage ? 1 : _frame;
				var maxsave = multipage ? _frames.Count : _frame;
				for (var i = minsave; i <= maxsave; i++)
				{
					// The first frame starts the output and later frames are appended.
					_doc.Imager.Multipage = i != minsave;
					// Saving moves the active frame, so after a multipage save the last frame
					// stays selected.
					SelectActiveFrame(FrameDimension.Page, i - 1);
					SetEncoderParameters(parameters, format);
					if (withffiext)
					{
						_doc.Imager.Save(path); // use original ext in as-is format mode
					}
					else
					{
						using (var target = new IO::FileStream(path, (i == minsave) ? IO::FileMode.Create : IO::FileMode.OpenOrCreate, IO::FileAccess.ReadWrite, IO::FileShare.Read))
						{
							_doc.Imager.Save(format.Extensions[0], target); // transcode by providing actual render mode extn.
						}
					}
				}
			}
			else
			{
				throw new InvalidOperationException(StringTable.Get(1402490260));
			}
			ActivityLog2.Write(ActivityLog2.ActivityCategory.CanvasLog, _log.Project, StringTable.Get(1402490186), begin, _log.Sequence++);
			ActivityLog2.Write(ActivityLog2.ActivityCategory.FileLog, _log.Project, StringTable.Get(1402490186), begin, _log.Sequence++, path);
		}
		/// <summary>
		/// Saves the image to a stream in the given format using the given encoder parameters.
		/// </summary>
		/// <seealso cref="Save(String)"/>.
		/// <seealso cref="Save(String,Y::ImageFormat)"/>.
		/// <seealso cref="Save(String,Y::ImageFormat,Y::EncoderParameters)"/>.
		/// <seealso cref="Save(System.IO.Stream,Y::ImageFormat)"/>.
		/// <param name="stream">A <see cref="System.IO.Stream">Stream</see> target into which the image will be saved.</param>
		/// <param name="format">An <see cref="ImageFormat">ImageFormat</see> object describing the format of the file.</param>
		/// <param name="parameters">An <see cref="EncoderParameters">EncoderParameters</see> object describing various image rendering configuration options.</param>
		//
		public void Save(IO::Stream stream, ImageFormat format, EncoderParameters parameters)
		{
			DateTime begin = DateTime.Now;
			String extn = ImageFormat.ToExension(format);
			if (extn == null)
			{
				throw new ArgumentException(StringTable.Get(1402490291), format.Name);
			}
			if (format.Equals(ImageFormat.Pdf))
			{
				RealizeAll();
				FlushAllCanvasGraphics();
			}
			else
			{
				RealizeFrame();
				FlushCanvasGraphics();
			}
			if (format.CanSave)
			{
				_doc.SaveSettings.Extension = extn;
				_doc.Save(stream); // if we can be, use our native format, which handles formats that only this class can manage
			}
			else if (format.CanRender)
			{
				var multipage = (format == ImageFormat.Tiff) && (parameters.MultipageTiff);
				var minsave = multipage ? 1 : _frame;
				var maxsave = multipage ? _frames.Count : _frame;
				for (var i = minsave; i <= maxsave; i++)
				{
					// The first frame starts the stream and later frames are appended. The active
					// frame moves as in the file overload.
					_doc.Imager.Multipage = (i != minsave);
					SelectActiveFrame(FrameDimension.Page, i - 1);
					SetEncoderParameters(parameters, format);
					_doc.Imager.Save(extn, stream);
				}
			}
			else
			{
				throw new InvalidOperationException(StringTable.Get(1402490260));
			}
			ActivityLog2.Write(ActivityLog2.ActivityCategory.CanvasLog, _log.Project, StringTable.Get(1402490186), begin, _log.Sequence++);
		}
		//
		private void SetEncoderParameters(EncoderParameters parameters, ImageFormat format)
		{
			var info = GetFrame();

			_doc.SetInfo(0, StringTable.Get(1402492840), StringTable.Get(1402984333));

			_doc.FrameRect.String = _doc.Rect.String;
			_doc.Imager.HorizontalResolution = HorizontalResolution;
			_doc.Imager.VerticalResolution = VerticalResolution;
			// Output resolution defaults to the frame's resolution when the parameters leave it
			// unset.
			_doc.Imager.SetOutputHorizontalResolution(parameters.HorizontalResolution.GetValueOrDefault(HorizontalResolution));
			_doc.Imager.SetOutputVerticalResolution(parameters.VerticalResolution.GetValueOrDefault(VerticalResolution));
			if (parameters.RoundResolution)
			{
				_doc.Imager.HorizontalResolution = Math.Round(_doc.Imager.HorizontalResolution);
				_doc.Imager.VerticalResolution = Math.Round(_doc.Imager.VerticalResolution);
				_doc.Imager.SetOutputHorizontalResolution(Math.Round(_doc.Imager.GetOutputHorizontalResolution()));
				_doc.Imager.SetOutputVerticalResolution(Math.Round(_doc.Imager.GetOutputVerticalResolution()));
			}
			_doc.Imager.Quality = parameters.Quality;
			_doc.Imager.SetTransparentColor(parameters.TransparentColorString(info.Hres, info.Vres));
			// When UseAlpha is unset, alpha is on only for PNG. Setting a transparent colour
			// always turns alpha on.
			bool hasAlpha = parameters.UseAlpha ?? (format == ImageFormat.Png);
			_doc.Imager.Alpha = hasAlpha || parameters.TransparentColor != null;
			_doc.Imager.Profile = EncoderParameters.ResolveColorProfile(parameters.IccRgb);
			_doc.Imager.ProfileCmyk = EncoderParameters.ResolveColorProfile(parameters.IccCmyk);
			_doc.Imager.ProfileGray = EncoderParameters.ResolveColorProfile(parameters.IccGray);
			_doc.Imager.EmbedProfile = EncoderParameters.ResolveColorProfile(parameters.EmbedColorProfile);
			// Output depth is 8 unless a branch below keeps 16 bits: TIFF, PSD and JP2 with 16-bit
			// sources, and PNG only for 16-bit gray.
			_doc.Imager.BitsPerComponent = 8;

			// The target colour space comes from the parameters if set, otherwise from the frame.
			// A grayscale or black-and-white palette then forces Gray, and the format branches
			// below override both.
			var pixelSpace = parameters.ColorSpace ?? this.PixelFormat.ColorSpace;
			switch (pixelSpace)
			{
				case ColorSpace.Gray: { _doc.Imager.Space = PdfColorSpace.ColorSpaceType.Gray; break; }
				case ColorSpace.CMYK: { _doc.Imager.Space = PdfColorSpace.ColorSpaceType.Cmyk; break; }
				default: { _doc.Imager.Space = PdfColorSpace.ColorSpaceType.Rgb; break; }
			}
			if (parameters.Palette != null)
			{
				if ((parameters.Palette.Definition == ColorPaletteFamily.Grayscale) || (parameters.Palette.Definition == ColorPaletteFamily.BlackAndWhite))
				{
					_doc.Imager.Space = PdfColorSpace.ColorSpaceType.Gray;
				}
			}
			if (format == ImageFormat.Tiff)
			{
				var needbilerange = (this.PixelFormat.BitsPerComponent == 1);
				var decoders = new HashSet<CompressionType>(new[]
				{
					CompressionType.CcittRle, CompressionType.CcittFax3, CompressionType.CcittFax4, CompressionType.CcittT4, CompressionType.CcittT6
				});
				// A 1-bit source or any CCITT compression forces 1-bit gray output and replaces
				// the document info value set at the start.
				needbilerange = needbilerange || decoders.Contains(parameters.Compression);
				if (needbilerange)
				{
					_doc.Imager.BitsPerComponent = 1;
					_doc.Imager.Space = PdfColorSpace.ColorSpaceType.Gray;
					_doc.SetInfo(0, StringTable.Get(1402492840), StringTable.Get(1402974916));
				}
				else if (this.PixelFormat.BitsPerComponent == 16)
				{
					_doc.Imager.BitsPerComponent = 16;
				}
			}
			else if ((format == ImageFormat.Psd) || format == ImageFormat.Jp2)
			{
				if (this.PixelFormat.BitsPerComponent == 16)
				{
					_doc.Imager.BitsPerComponent = 16;
				}
			}
			else if (format == ImageFormat.Jpeg)
			{
			}
			else if (format == ImageFormat.Bmp)
			{
				if (_doc.Imager.Space == PdfColorSpace.ColorSpaceType.Cmyk)
				{
					_doc.Imager.Space = PdfColorSpace.ColorSpaceType.Rgb; // bmp can't cmyk
				}
				_doc.Imager.BitsPerComponent = 8;
			}
			else if (format == ImageFormat.Png)
			{
				if ((this.PixelFormat.BitsPerComponent == 16) && (this.PixelFormat.ColorSpace == ColorSpace.Gray))
				{
					_doc.Imager.BitsPerComponent = 16;
				}
				if (_doc.Imager.Space == PdfColorSpace.ColorSpaceType.Cmyk)
				{
					_doc.Imager.Space = PdfColorSpace.ColorSpaceType.Rgb; // png can't cmyk
				}
			}
			else
			{
				// Formats not handled above are always written as RGB.
				_doc.Imager.Space = PdfColorSpace.ColorSpaceType.Rgb;
			}

			var halftone = parameters.DefaultHalftone ?? new Halftone();
			_doc.Imager.Halftone = halftone.ToString();
			_doc.Imager.SetAuthor(parameters.Author);
			_doc.Imager.SetTitle(parameters.Title);
			_doc.Imager.SetSubject(parameters.Comment);
			_doc.Imager.SetInterlace(parameters.Interlace);
			_doc.Imager.SetDither(parameters.Dither);
			_doc.Imager.Strips = parameters.NumTiffStrips;
			_doc.Imager.SetCompression(parameters.Compression.ToString());
			_doc.Imager.Progressive = parameters.Progressive;
			_doc.Imager.AntiAlias = parameters.AntiAlias;
			_doc.Imager.SetPalette((parameters.Palette == null) ? String.Empty : parameters.Palette.Encode());
			_doc.Imager.Overprint = parameters.Overprint;
			_doc.Imager.AllowIntentChanges = parameters.AllowIntentChanges;
			_doc.Imager.RenderingIntent = (global::RenderingIntent)parameters.RenderingIntent;
			// Reading Backdrop creates the canvas for the active frame if none exists.
			_doc.Imager.Background = Backdrop.ToXColor();
		}
		//
		internal ImageHandle2 GetXImage()
		{
			var info = GetFrame();
			// A frame not yet realized returns its decoded source without rendering.
			if (info.Source != null)
			{
				return info.Source;
			}

			var canvas = ToCanvas();
			canvas.Flush();
			ImageHandle2 image = _image;
			// The page is rendered at 8 bits per component only when the canvas changed or there
			// is no decoded image. Otherwise the decoded image handle is returned.
			if (canvas.Changes || (image == null))
			{
				var renderer = new ResolutionMath() { Module = ReaderModule.Pdf };
				renderer.SetDepth(8);
				canvas.Document.FrameRect.String = canvas.Document.Rect.String;
				image = renderer.Render(canvas.Document);
			}
			return image;
		}
		//
		private protected void CheckSize(Double width, Double height)
		{
			var maxdim = XSettings.Config.MaxSize;
			// Either dimension over the configured maximum throws; a dimension exactly at the
			// maximum passes.
			if ((width > maxdim) || (height > maxdim))
			{
				throw new Exception(String.Format(StringTable.Get(1402490181), width, height, maxdim, maxdim));
			}
		}

		/// <summary>
		/// Cached per-frame data. Rect is in pixels and Dims in points, and Source is non-null only
		/// until the frame is realized. Sum is the source checksum, or null for frames built from
		/// the page.
		/// </summary>
		internal sealed class FrameState
		{
			public int Index;
			public double Hres;
			public double Vres;
			public Rectangle Rect;
			public RectangleF Dims;
			public PixelFormat Format;
			public ImageHandle2 Source;
			public String Sum;
		}
	}
}
