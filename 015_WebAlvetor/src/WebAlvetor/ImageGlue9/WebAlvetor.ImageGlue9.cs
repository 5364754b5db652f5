/*
 * Wraps a Document3 page as a raster image. Constructors either size a blank page from pixels and
 * a resolution, draw another image into a new page, or convert a file or stream; a conversion that
 * yields a decoded image goes through InitImage, otherwise the converted document is adopted
 * through Init. Pixel access follows LockBits, then BitmapData, then UnlockBits: LockBits
 * rasterizes the page to a PixMap (a separate one when the format differs) and converts color
 * space, depth and channel order, and UnlockBits undoes these and copies back for writable copies.
 * Resize and SetResolution rewrite the media box in points and, when layers exist, add a transform
 * layer to place existing content.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.IG.Atoms;

namespace WebAlvetor.ImageGlue9
{
public sealed class Bitmap : Image
{
	/// <include file='DocDef.xml' path='NETCOM/bm_file_ctor5'/>
	public Bitmap(Size size)
		: this(size.Width, size.Height)
	{
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_file_ctor1'/>
	public Bitmap(int width, int height)
	{
		// Passing null resolutions makes InitBitmap use 96 dpi in both directions.
		InitBitmap(width, height, null, null);
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_file_ctor4'/>
	public Bitmap(int width, int height, PixelFormat format)
	{
		InitBitmap(width, height, null, null);
		// Assigning PixelFormat after creation goes through SetPixelFormat, which rasterizes and
		// converts the page when the format is not equivalent to the current one.
		PixelFormat = format;
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_file_ctor20'/>
	public Bitmap(Image image)
		: this(image, new Size(image.Width, image.Height))
	{
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_file_ctor22'/>
	public Bitmap(Image image, int width, int height) :
		this(image, new Size(width, height))
	{
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_file_ctor24'/>
	public Bitmap(Image image, Size size)
	{
		InitBitmap(size.Width, size.Height, null, null);
		using (Graphics graphics = Graphics.FromImage(this)) {
			// The source is drawn into the full bounds of the new bitmap, whose pixel size is the
			// requested size rather than the source's.
			graphics.DrawImage(image, Bounds);
		}
	}

	/// <summary>
	/// Takes a fractional pixel size with explicit resolutions, whereas the public constructors
	/// always start at 96 dpi.
	/// </summary>
	internal Bitmap(SizeF size, SizeF resolution)
	{
		InitBitmap(size.Width, size.Height, resolution.Width, resolution.Height);
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_file_ctor7'/>
	public Bitmap(string filename)
	{
		DateTime start = DateTime.Now;
		// Checking existence first gives a FileNotFoundException carrying the file name before any
		// document is created.
		if (!File.Exists(filename)) { throw new FileNotFoundException(StringTable.Get(1990423918), filename); }
		Document3 doc = new Document3();
		try
		{
			using (ReadOptions task = new ReadOptions())
			{
				task.SetSuppressed(true);
				task.SetCounter(8);
				using (ConversionContext result = new ConversionContext(96.0, 96.0))
				{
					task.Convert(doc, filename, result);
					if (result.GetImage() != null)
					{
						// The context produced a standalone image, so this bitmap takes it over
						// and the unused document is disposed in the finally block.
						InitImage(result);
					}
					else
					{
						// Unlike the stream constructor, this path uses the resolution the
						// conversion reported.
						Init(doc, result.GetHorizontalResolution(), result.GetVerticalResolution());
						// Clearing the local hands ownership of the document to this bitmap, so
						// the finally block does not dispose it.
						doc = null;
					}
				}
			}
		}
		finally
		{
			// Also runs when Convert or Init throws, so a document that was never adopted is
			// released.
			if (doc != null) { doc.Dispose(); }
		}
		ActivityTracer.Trace(ActivityTracer.ActivityKind.Default, _log.Id, StringTable.Get(1990423938), start, _log.Count++);
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_file_ctor8'/>
	public Bitmap(Stream stream)
	{
		DateTime start = DateTime.Now;
		Document3 doc = new Document3();
		try
		{
			using (ReadOptions task = new ReadOptions())
			{
				task.SetSuppressed(true);
				task.SetCounter(8);
				using (ConversionContext result = new ConversionContext(96.0, 96.0))
				{
					// A seekable stream is rewound so it is read from its start; a non-seekable
					// one is read from its current position.
					if (stream.CanSeek) { stream.Position = 0; }
					task.Convert(doc, stream, result);
					if (result.GetImage() != null)
					{
						InitImage(result);
					}
					else
					{
						// Always 96 dpi here, whatever resolution the conversion found.
						Init(doc, 96.0, 96.0);
						doc = null;
					}
				}
			}
		}
		finally
		{
			if (doc != null) { doc.Dispose(); }
		}
		ActivityTracer.Trace(ActivityTracer.ActivityKind.Default, _log.Id, StringTable.Get(1990423970), start, _log.Count++);
	}

	private void InitBitmap(double width, double height, double? hres, double? vres)
	{
		DateTime start = DateTime.Now;
		CheckSize(width, height);
		Document3 doc = new Document3();
		try
		{
			double res_h = hres ?? 96.0;
			double res_v = vres ?? 96.0;
			// The media box is in points, 72 per inch: 960 by 480 pixels at 96 dpi gives 720 by
			// 360 points, while 960 pixels at 300 dpi gives 230.4 points.
			doc.MediaBox.SetRect(0.0, 0.0, width * (72.0 / res_h), height * (72.0 / res_v));
			doc.Page = doc.AddPage();
			Init(doc, res_h, res_v);
			doc = null;
		}
		catch
		{
			// An exception here is rethrown after disposal, so the constructor never returns
			// without a valid document.
			doc.Dispose();
			throw;
		}
		ActivityTracer.Trace(ActivityTracer.ActivityKind.Default, _log.Id, StringTable.Get(1990424012), start, _log.Count++);
	}

	private void InitImage(ConversionContext result)
	{
		Init(result.GetImage());
		// The extension is captured first because the next line clears the context's reference to
		// the image.
		string extension = result.GetImage().Extension;
		result.SetImage(null);
		// The image's own extension is prefixed before lookup; the context's extension is used as
		// given, and MemoryBmp is the fallback when neither matches.
		ImageFormat format = extension == null ? null : ImageFormat.FromExtension(StringTable.Get(1990523426) + extension);
		if (format == null && result.GetExtension() != null)
		{
			format = ImageFormat.FromExtension(result.GetExtension());
		}
		RawFormat = format ?? ImageFormat.MemoryBmp;
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_312'/>
	public static Bitmap FromSystemDrawingBitmap(System.Drawing.Bitmap bitmap)
	{
		DateTime start = DateTime.Now;
		if (bitmap == null) { throw new NullReferenceException(StringTable.Get(1990424032)); }
		Bitmap result = null;
		using (MemoryStream stream = new MemoryStream())
		{
			// The BMP round trip leaves the stream positioned at its end, which the stream
			// constructor handles by rewinding because a MemoryStream can seek.
			bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
			result = new Bitmap(stream);
		}
		ActivityTracer.Trace(ActivityTracer.ActivityKind.CanvasLog, result._log.Id, StringTable.Get(1990424053), start, result._log.Count++);
		return result;
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_311'/>
	public static System.Drawing.Bitmap ToSystemDrawingBitmap(Bitmap bitmap)
	{
		DateTime start = DateTime.Now;
		if (bitmap == null) { throw new NullReferenceException(StringTable.Get(1990424032)); }
		MemoryStream stream = new MemoryStream();
		bitmap.Save(stream, ImageFormat.Bmp);
		// Save leaves the position at the end, so without rewinding the System.Drawing.Bitmap
		// constructor would read nothing; the stream is left open because such a bitmap needs its
		// stream for its lifetime.
		stream.Position = 0;
		System.Drawing.Bitmap result = new System.Drawing.Bitmap(stream);
		ActivityTracer.Trace(ActivityTracer.ActivityKind.CanvasLog, bitmap._log.Id, StringTable.Get(1990423563), start, bitmap._log.Count++);
		return result;
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_313'/>
	public override Image Clone()
	{
		return Clone(Bounds, PixelFormat);
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_314'/>
	public Bitmap Clone(RectangleF rect, PixelFormat format)
	{
		// The copy starts at 96 dpi and then takes this bitmap's resolution, which rescales its
		// media box while keeping the pixel size of rect.
		Bitmap bitmap = new Bitmap((Size)rect.Size);
		bitmap.SetResolution(Resolution);
		using (Graphics g = Graphics.FromImage(bitmap))
		{
			if (rect == Bounds)
			{
				g.DrawImage(this, rect);
			}
			else
			{
				g.SetClip(bitmap.Bounds);
				// Offsetting the source by the region's origin puts that region at the copy's
				// origin: for rect (10, 20, 50, 50) the source is drawn at (-10, -20), and
				// clipping keeps source pixels 10 to 59 across and 20 to 69 down.
				g.DrawImage(this, Bounds - rect.Location);
			}
		}
		// The format is applied after drawing, so conversion works on the copied content.
		bitmap.PixelFormat = new PixelFormat(format);
		return bitmap;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Document3 Doc => _doc;

	/// <include file='DocDef.xml' path='NETCOM/bm_318'/>
	public void Resize(Size size)
	{
		Resize(size.Width, size.Height);
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_319'/>
	public void Resize(int width, int height)
	{
		DateTime start = DateTime.Now;
		Image.FrameData frame = GetFrame();
		// The new size becomes pixel bounds at the origin; a null matrix lets the internal
		// overload compute its own vertical shift.
		Resize(new RectangleF(0.0, 0.0, width, height), null);
		ActivityTracer.Trace(ActivityTracer.ActivityKind.CanvasLog, _log.Id, StringTable.Get(1990423599), start, _log.Count++);
	}

	internal void Resize(RectangleF rect, Matrix matrix)
	{
		Image.FrameData frame = RealizeFrame();
		Rectangle oldPixelBounds = (Rectangle)rect;
		// Returns early when the integer pixel bounds are unchanged and no transform is given, so
		// no layer is added.
		if (frame.PixelBounds == oldPixelBounds && matrix == null) { return; }
		// The old media box height is kept to compute how far existing content must move.
		double srcH = _doc.MediaBox.Height;
		frame.PixelBounds = oldPixelBounds;
		frame.PointBounds = frame.PixelBounds;
		// Point bounds are pixel bounds times 72 over the resolution, so 300 pixels at 150 dpi
		// become 144 points.
		frame.PointBounds.Scale(72.0 / frame.HorizontalResolution, 72.0 / frame.VerticalResolution);
		_doc.MediaBox.SetRect(frame.PointBounds.ToXRect());
		// The media box string is also stored as page info so the page carries the new box.
		_doc.SetInfo(_doc.Page, StringTable.Get(1990456920), _doc.MediaBox.String);
		Canvas3 canvas = ToCanvas();
		canvas.Update();
		double dstH = _doc.MediaBox.Height;
		if (_doc.LayerCount > 0)
		{
			if ((srcH != dstH || matrix != null))
			{
				// A new layer after the existing ones receives the transform, then layer 1
				// receives a second value.
				_doc.Layer = _doc.LayerCount + 1;
				if (matrix == null)
				{
					matrix = new Matrix();
					// The default shift is the height change: growing from 100 to 150 points moves
					// content by 50, keeping its offset from the box's upper edge the same.
					matrix._matrix.Translate(0, dstH - srcH);
				}
				_doc.SetInfo(_doc.GetLayerId(), StringTable.Get(1990645844), StringTable.Get(1990498825) + MatrixFormatter.Format(matrix._matrix) + StringTable.Get(1990498834));
				_doc.Layer = 1;
				_doc.SetInfo(_doc.GetLayerId(), StringTable.Get(1990645844), StringTable.Get(1990337197));
			}
		}
		// The canvas resolution is reapplied after the box changes so its pixel mapping matches
		// the frame.
		canvas.SetResolution(frame.HorizontalResolution, frame.VerticalResolution);
		if (canvas.View != null) { canvas.View.Invalidate(); }
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_320'/>
	public void SetResolution(SizeF res)
	{
		SetResolution(res.Width, res.Height);
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_321'/>
	public void SetResolution(double hres, double vres)
	{
		DateTime start = DateTime.Now;
		Image.FrameData frame = GetFrame();
		// Unchanged resolutions return early, so no transform layer is added.
		if (hres == frame.HorizontalResolution && vres == frame.VerticalResolution) { return; }
		// Factors are old over new resolution: going from 96 to 192 dpi gives 0.5, halving the
		// point size while the pixel count stays.
		double scale_x = frame.HorizontalResolution / hres;
		double scale_y = frame.VerticalResolution / vres;
		frame.HorizontalResolution = hres;
		frame.VerticalResolution = vres;
		double old_bottom = frame.PointBounds.Bottom;
		frame.PointBounds.Scale(scale_x, scale_y);
		_doc.MediaBox.SetRect(frame.PointBounds.ToXRect());
		_doc.SetInfo(_doc.Page, StringTable.Get(1990456920), _doc.MediaBox.String);
		// GetCanvas can return null here, so the canvas updates are skipped when there is no
		// canvas.
		Canvas3 canvas = GetCanvas();
		if (canvas != null)
		{
			canvas.Update();
		}
		if (_doc.LayerCount > 0)
		{
			AffineMatrix2 matrix = AffineMatrix2.Identity;
			matrix.Translate(0, -old_bottom);
			matrix.Scale(scale_x, scale_y);
			// Moving the old bottom to zero, scaling, then moving to the scaled bottom maps the
			// old bottom edge onto the new one: with bottom 720 and scale 0.5, 720 maps to 360.
			matrix.Translate(0, old_bottom * scale_y);
			_doc.Layer = _doc.LayerCount + 1;
			_doc.SetInfo(_doc.GetLayerId(), StringTable.Get(1990645844), StringTable.Get(1990498825) + MatrixFormatter.Format(matrix) + StringTable.Get(1990498834));
			_doc.Layer = 1;
			_doc.SetInfo(_doc.GetLayerId(), StringTable.Get(1990645844), StringTable.Get(1990337197));
		}
		if (canvas != null)
		{
			canvas.SetResolution(frame.HorizontalResolution, frame.VerticalResolution);
			if (canvas.View != null) { canvas.View.Invalidate(); }
		}
		ActivityTracer.Trace(ActivityTracer.ActivityKind.Default, _log.Id, StringTable.Get(1990423612), start, _log.Count++);
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_322'/>
	public override void Commit()
	{
		base.Commit();
		PixMap pix = Rasterize();
		// A snapshot whose size no longer matches the bitmap is discarded and the page is rendered
		// afresh.
		if (pix.Width != Width || pix.Height != Height) { Rasterize(true); }
	}

	internal PixMap Rasterize()
	{
		return Rasterize(false);
	}

	internal PixMap Rasterize(bool force)
	{
		// Unless forced, an existing page snapshot is reused and the page is not re-rendered.
		PixMap pix = force ? null : TryGetPageAsPixMap();
		if (pix != null) { return pix; }
		pix = PageToPixMap();
		Canvas3 canvas = ToCanvas();
		canvas.Update();
		// Flattening first means the raster added below replaces the page's layered content.
		canvas.Flatten();
		Document3 newDoc = canvas.Doc;
		string oldContent = newDoc.Transform.String;
		string oldStyle = newDoc.Rect.String;
		// The transform and rect are reset so the added raster covers the whole media box, and
		// both are restored after the image is added.
		newDoc.Transform.Reset();
		newDoc.Rect.String = newDoc.MediaBox.String;
		newDoc.AddImage(pix);
		// The frame's pixel cache is cleared because the page content has just been replaced.
		GetFrame().PixelCache = null;
		canvas.Modified = false;
		newDoc.Transform.String = oldContent;
		newDoc.Rect.String = oldStyle;
		return pix;
	}

	internal PixMap TryGetPageAsPixMap()
	{
		return GetCurrentPage().CreateSnapshot(false);
	}

	internal Page2 GetCurrentPage()
	{
		Canvas3 canvas = ToCanvas();
		canvas.Update();
		return canvas.GetPage();
	}

	internal PixMap PageToPixMap()
	{
		ConversionResult ximg = PageToRasterXImage();
		Canvas3 canvas = ToCanvas();
		int index = canvas.Doc.AddImageObject(ximg, true, true, true);
		// The cast gives null when the added object is not a PixMap.
		return canvas.Doc.Objects[index] as PixMap;
	}

	internal ConversionResult PageToRasterXImage()
	{
		DateTime start = DateTime.Now;
		MemoryStream ms = new MemoryStream();
		EncoderParameters param = new EncoderParameters() { UseAlpha = true };
		// Saving as TIFF with alpha keeps transparency in the raster that PageToPixMap adds.
		Save(ms, ImageFormat.Tiff, param);
		ConversionResult result = ConversionResult.FromStream(ms, null);
		ActivityTracer.Trace(ActivityTracer.ActivityKind.CanvasLog, _log.Id, StringTable.Get(1990422706), start, _log.Count++);
		return result;
	}

	public Color GetPixel(int x, int y)
	{
		DateTime start = DateTime.Now;
		BitmapData data = null;
		try
		{
			// Each call locks and converts the whole image, so reading many pixels costs less
			// through one LockBits.
			data = LockBits(ImageLockMode.ReadOnly, Bounds, PixelFormat.ImageGlueRgb8);
			return data.GetPixel(x, y);
		}
		finally
		{
			UnlockBits(data);
			ActivityTracer.Trace(ActivityTracer.ActivityKind.CanvasLog, _log.Id, StringTable.Get(1990423624), start, _log.Count++);
		}
	}

	public void SetPixel(int x, int y, Color color)
	{
		DateTime start = DateTime.Now;
		if (color.ColorSpace != ColorSpace.RGB)
		{
			throw new ArgumentOutOfRangeException(StringTable.Get(1990417320), StringTable.Get(1990423650));
		}
		BitmapData data = null;
		try
		{
			// A writable lock, so UnlockBits writes the changed pixel back into the bitmap.
			data = LockBits(ImageLockMode.ReadWrite, Bounds, new PixelFormat(ColorSpace.RGB, 8, ColorChannel.Alpha, false));
			data.SetPixel(x, y, color);
		}
		finally
		{
			UnlockBits(data);
			ActivityTracer.Trace(ActivityTracer.ActivityKind.CanvasLog, _log.Id, StringTable.Get(1990423689), start, _log.Count++);
		}
	}

	public void MakeTransparent(Color color)
	{
		// An alpha channel is added first so that setting A to zero has somewhere to be stored.
		PixelFormat = new PixelFormat(PixelFormat, ColorChannel.Alpha, false);
		Effects.AdjustColors<Color>(this, color, delegate(Color pixel, Color key)
		{
			// Only R, G and B are compared, so a key of opaque red also matches half-transparent
			// red.
			if (pixel.R == key.R && pixel.G == key.G && pixel.B == key.B)
			{
				pixel.A = 0;
			}
			return pixel;
		});
	}

	private protected override void SetPixelFormat(PixelFormat format)
	{
		DateTime start = DateTime.Now;
		if (format == null) { throw new NullReferenceException(StringTable.Get(1990423704)); }
		if (format.Palette != null) { throw new Exception(StringTable.Get(1990423725)); }
		Image.FrameData frame = GetFrame();
		// An equivalent format only replaces the descriptor; the pixels are left untouched.
		if (frame.PixelFormat.IsEquivalentTo(format))
		{
			frame.PixelFormat = format;
			return;
		}
		// Otherwise the page is rasterized and its color space, then its bit depth, are converted
		// in place.
		PixMap pix = Rasterize();
		pix.Realize();
		if (format.ColorSpace != ColorSpaceMapper.GetColorSpace(pix))
		{
			pix.SetColorSpace(new ColorSpace4(_doc.Objects, (ColorSpaceKind)format.ColorSpace));
		}
		if (format.BitsPerComponent != pix.BitsPerComponent)
		{
			pix.SetBitsPerComponent(format.BitsPerComponent);
		}
		frame.PixelFormat = format;
		ActivityTracer.Trace(ActivityTracer.ActivityKind.CanvasLog, _log.Id, StringTable.Get(1990423774), start, _log.Count++);
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_44'/>
	public BitmapData LockBits(ImageLockMode flags, Rectangle rect, PixelFormat format)
	{
		DateTime start = DateTime.Now;
		if (format == null) { throw new NullReferenceException(StringTable.Get(1990423704)); }
		if (rect.Right > Width || rect.Bottom > Height)
		{
			throw new ArgumentOutOfRangeException(StringTable.Get(1990417331), rect, StringTable.Get(1990276219));
		}
		// A differing format makes a separate PixMap from a fresh render, leaving the page's own
		// raster as it is until unlock.
		bool copy = !format.IsEquivalentTo(PixelFormat);
		bool write = flags != ImageLockMode.ReadOnly;
		PixMap pix = copy ? PageToPixMap() : Rasterize();
		if (!pix.TryLoad())
		{
			throw new Exception(StringTable.Get(1990276304));
		}
		int rowBytes = pix.RowBytes;
		pix.Realize();
		if (format.ColorSpace != ColorSpaceMapper.GetColorSpace(pix))
		{
			pix.SetColorSpace(new ColorSpace4(_doc.Objects, (ColorSpaceKind)format.ColorSpace));
		}
		if (format.BitsPerComponent != pix.BitsPerComponent)
		{
			pix.SetBitsPerComponent(format.BitsPerComponent);
		}
		int[] pixTypes = Array.ConvertAll(new PixelFormat(ColorSpaceMapper.GetColorSpace(pix),
			pix.BitsPerComponent).Channels, delegate(ColorChannel channel) { return (int)channel; });
		int[] newTypes = Array.ConvertAll(format.Channels, delegate(ColorChannel channel)
		{ return (int)channel; });
		// Channels are reordered from the PixMap's native order for its current space and depth
		// into the order the requested format lists.
		pix.ReorderChannels(pixTypes, newTypes);
		BitmapData result = new BitmapData(pix, format);
		// These flags tell UnlockBits whether to write back and whether to release the PixMap.
		result.IsCopy = copy;
		result.IsWriteable = write;
		result.Crop(rect);
		ActivityTracer.Trace(ActivityTracer.ActivityKind.Default, _log.Id, StringTable.Get(1990423807), start, _log.Count++);
		return result;
	}

	/// <include file='DocDef.xml' path='NETCOM/bm_45'/>
	public void UnlockBits(BitmapData data)
	{
		DateTime start = DateTime.Now;
		if (data == null) { throw new NullReferenceException(StringTable.Get(1990468703)); }
		if (data.PixMap != null)
		{
			// Write-back is skipped only for read-only copies; in-place locks are always converted
			// back because their pixels belong to the bitmap.
			if (!data.IsCopy || data.IsWriteable)
			{
				PixMap pix = data.PixMap;
				// For a copy the target is the bitmap's own raster, which must load before data is
				// copied into it.
				PixMap inplace = data.IsCopy ? Rasterize() : pix;
				if (pix != inplace && !inplace.TryLoad())
				{
					throw new Exception(StringTable.Get(1990276304));
				}
				PixelFormat newFormat = new PixelFormat(ColorSpaceMapper.GetColorSpace(data.PixMap),
					data.PixMap.BitsPerComponent);
				int[] dataTypes = Array.ConvertAll(data.PixelFormat.Channels, delegate(ColorChannel channel)
				{ return (int)channel; });
				int[] pixTypes = Array.ConvertAll(newFormat.Channels, delegate(ColorChannel channel) { return (int)channel; });
				// Channels go back from the locked format's order to the native order of the
				// PixMap's space and depth.
				pix.ReorderChannels(dataTypes, pixTypes);
				// Color space and depth are returned to the bitmap's format, undoing what LockBits
				// applied.
				if (data.PixelFormat.ColorSpace != PixelFormat.ColorSpace)
				{
					pix.SetColorSpace(new ColorSpace4(_doc.Objects, (ColorSpaceKind)PixelFormat.ColorSpace));
				}
				if (data.PixelFormat.BitsPerComponent != PixelFormat.BitsPerComponent)
				{
					pix.SetBitsPerComponent(PixelFormat.BitsPerComponent);
				}
				if (pix != inplace)
				{
					ColorSpace space = ColorSpaceMapper.GetColorSpace(inplace);
					BitmapData reformat = new BitmapData(inplace,
						new PixelFormat(space, inplace.BitsPerComponent));
					// The copy target must match the lock's original size, or the data could not
					// be copied into it.
					if (data.OriginalSize.Width != reformat.Width || data.OriginalSize.Height != reformat.Height)
					{
						throw new Exception(StringTable.Get(1990421262));
					}
					BitmapData.CopyData(data, reformat);
					// The tag moves from the temporary copy to the bitmap's raster.
					if (pix.Tag != null) { inplace.Tag = pix.Tag; pix.Tag = null; }
				}
				// Both PixMaps are kept reachable until the copy is complete.
				GC.KeepAlive(pix);
				GC.KeepAlive(inplace);
			}
			if (data.IsCopy)
			{
				Atom atom = data.PixMap.Atom;
				// A copy's PixMap has two atom items zeroed and is released; an in-place PixMap
				// stays with the bitmap.
				Atom.SetItem(atom, StringTable.Get(1990504587), new AtomValue(0));
				Atom.SetItem(atom, StringTable.Get(1990504607), new AtomValue(0));
				data.PixMap.Release();
			}
		}
		// The data object is disposed in every case, so it must not be used after unlocking.
		data.Dispose();
		ActivityTracer.Trace(ActivityTracer.ActivityKind.Default, _log.Id, StringTable.Get(1990421304), start, _log.Count++);
	}
}

} // ns
