/*
 * Wraps either a decoded raster handle or a PdfDocument and treats each page as a frame, chosen by
 * a 1-based current-frame index. GetFrame computes per-frame data (pixel and point bounds, DPI,
 * pixel format) on first use and caches it in a list with one slot per page. RealizeFrame draws a
 * frame's pending raster into the document, and ToCanvas then creates one drawing canvas per
 * frame, kept in a sorted map. Save realizes and flushes the current frame, or every frame for
 * PDF, then writes the document directly or renders frames with settings from
 * SetEncoderParameters. Members rely on an Init overload having set the document, frame slots and
 * starting frame.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Resources;
using System.Collections.Generic;

using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Objects;

using DefaultValueAttribute=System.ComponentModel.DefaultValueAttribute;

namespace WebAlvetor.ImageGlue8 {
	/// <include file='Documents/ImageGlue.xml' path='doc/class[@name="image"]/*'/>
	public abstract class Image : IDisposable {
		/// <summary>
		/// Fallback resolution used when a raster reports no usable DPI, and the initial value of
		/// _dpi.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal const double DefaultDpi = 96.0;

		#region Class Data

		/// <summary>
		/// Shared by all instances; Interlocked.Increment gives each concurrently constructed image
		/// a distinct _id.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static int _count = 0;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _id = System.Threading.Interlocked.Increment(ref _count);

		/// <summary>
		/// Only read here, as part of the identity built in GetUniqueID.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal int Generation = 0;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal ActivityLog _log = new ActivityLog();

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal ImageHandle2 _image;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal PdfDocument _doc;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ResourceCache _resources;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PointF _dpi = new PointF(DefaultDpi, DefaultDpi);

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<FrameData> _frames = new List<FrameData> ();

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _frame;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private SortedDictionary<int, Canvas2> _canvasMap;

		#endregion

		#region Class Construction

		internal Image () { 
		}

		/// <summary>
		/// Adds one document page and one empty frame slot per image.asgx, so GetFrameCount matches
		/// the raster's count, and starts at frame 1.
		/// </summary>
		internal void Init (ImageHandle2 image) {
			_image = image;
			_doc = new PdfDocument ();
			_frame = 1;
			for(int i = 0; i < image.asgx; i ++){
				_doc.tue ();
				_frames.Add (null);
			}
		}

		/// <summary>
		/// A document with zero pages is rejected, so _frames always has a slot for _frame - 1
		/// after this returns.
		/// </summary>
		internal void Init (PdfDocument doc, double hres, double vres) {
			_doc = doc;
			_dpi = new PointF (hres, vres);
			_frame = 1;
			int n = _doc.arto;
			if(n == 0){ throw new Exception (StringTable.anny(1402490003)); }
			for(int i = 0; i < n; i ++){
				_frames.Add (null);
			}
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/iface[@name="idisposable"]/dispose/*'/>
		public void Dispose (){
			// Canvases are disposed before the document they were created on, and each field is
			// nulled so a second Dispose call does nothing.
			if(_canvasMap != null && _canvasMap.Count > 0){
				foreach(KeyValuePair<int, Canvas2> pair in _canvasMap){
					pair.Value.Dispose ();
				}
				_canvasMap.Clear ();
				_canvasMap = null;
			}
			if(_image != null){
				_image.Dispose ();
				_image = null;
			}
			if(_doc != null){
				_doc.Dispose ();
				_doc = null;
			}
		}

		public abstract Image Clone ();

		#endregion

		#region Internals

		/// <summary>
		/// Identity is this instance's id, Generation, and the summed EncodedLength of the stream
		/// objects returned for page _doc.arsv; lengths 120 and 80 give 200. Because it goes
		/// through ToCanvas, this realizes the frame and creates a canvas if none exists yet.
		/// </summary>
		internal ImageIdentity GetUniqueID (){
			ToCanvas().ahgg(); // flush drawing commands to make sure the unique id reflects current state
			StreamObject[] res = (_doc.artu[_doc.arsv] as NativeContext).uea ();
			int accum = 0;
			for(int i = 0; i < res.Length; i ++){
				accum += res[i].EncodedLength;
			}
			return new ImageIdentity (_id, Generation, accum);
		}

		/// <summary>
		/// Returns the cached data for _frame, computing it on first access: raster frames take
		/// size and DPI from the handle at origin 0,0, while document frames convert _doc.arte from
		/// points via DPI / 72. A 612-point-wide page at 150 DPI gives 612 * 150 / 72 = 1275
		/// pixels, and PointBounds scales that back by 72 / 150 to 612.
		/// </summary>
		internal FrameData GetFrame () {
			_doc.artn = _frame;
			ImageHandle2 image = _image;
			if(image != null){
				// A frame number outside 1..image.asgx ignores the raster and falls back to
				// document values.
				if(_frame < 1 || _frame > image.asgx){ image = null; }
			}
			// Set before any of the raster's properties are read below.
			if(image != null){ image.asgz = _frame; }
			// Requires 1 <= _frame <= _frames.Count.
			FrameData rval = _frames[_frame - 1];
			if(rval == null){
				rval = new FrameData ();
				rval.Number = _frame;
				// Only raster DPI is normalized; _dpi is used as stored.
				rval.HorizontalDpi = image != null ? NormalizeRes(image.ashd) : _dpi.X;
				rval.VerticalDpi = image != null ? NormalizeRes(image.ashe) : _dpi.Y;
				rval.PixelBounds.Width = image != null ? image.asha : (int)Math.Round(_doc.arte.asfl * (rval.HorizontalDpi / 72.0));
				rval.PixelBounds.Height = image != null ? image.ashb : (int)Math.Round(_doc.arte.asfm * (rval.VerticalDpi / 72.0));
				rval.PixelBounds.X = image != null ? 0 : (int)Math.Round(_doc.arte.asfi * (rval.HorizontalDpi / 72.0));
				rval.PixelBounds.Y = image != null ? 0 : (int)Math.Round(_doc.arte.asfj * (rval.VerticalDpi / 72.0));
				// PointBounds starts as a copy of the pixel rectangle and is then scaled per axis.
				rval.PointBounds = rval.PixelBounds;
				rval.PointBounds.Scale(72.0 / rval.HorizontalDpi, 72.0 / rval.VerticalDpi);
				rval.Format = image != null ? GetPixelFormatImage (image) : GetPixelFormatDoc ();
				rval.SourceImage = image;
				rval.Info = image != null ? image.aheo() : null;
				// Cached before the document calls below, so later calls for this frame skip this
				// block.
				_frames[_frame - 1] = rval;
				_doc.arte.afnf (rval.PointBounds.ToXRect());
				_doc.ocq (_doc.arsv, StringTable.anny(1402519568), _doc.arte.asfg);
			}
			return rval;
		}


		/// <summary>
		/// A finite positive value is kept, a finite negative one is negated, and zero, NaN and
		/// either infinity become 96; the result is rounded, so 299.7 gives 300 and -72 gives 72.
		/// </summary>
		static double NormalizeRes(double v){
			if(v > 0.0){ v = v <= double.MaxValue ? v : Image.DefaultDpi; }
			else{ v = v < 0.0 && v >= double.MinValue ? -v : Image.DefaultDpi; }
			return Math.Round (v);
		}

		/// <summary>
		/// Unlisted colour space types keep the RGB default with 3 components. Bits per component
		/// is ahdk divided by the component count, except 3 components with 32 gives 8: RGB 24
		/// gives 8, RGB 48 gives 16, CMYK 32 gives 8.
		/// </summary>
		PixelFormat GetPixelFormatImage (ImageHandle2 image) {
			ColorSpace cs = ColorSpace.RGB;
			int ncomp = 3;
			switch(image.ahej()){
				case ColorSpaceType.DeviceRGB:
				case ColorSpaceType.CalRGB:
					cs = ColorSpace.RGB;
					ncomp = 3;
					break;
				case ColorSpaceType.DeviceGray:
				case ColorSpaceType.CalGray:
					cs = ColorSpace.Gray;
					ncomp = 1;
					break;
				case ColorSpaceType.DeviceCMYK:
					cs = ColorSpace.CMYK;
					ncomp = 4;
					break;
			}
			int bpc = image.ahdk();
			int bitc = ncomp == 3 && bpc == 32 ? 8 : bpc / ncomp;
			// JPEG always reports 8 bits and picks the space from ahdk (8 gray, 24 RGB, 32 CMYK),
			// keeping the earlier space for other values; GIF and PNG also force 8 bits.
			if(RawFormat == ImageFormat.Jpeg){
				bitc = 8;
				switch(bpc){
					case 8: cs = ColorSpace.Gray; break;
					case 24: cs = ColorSpace.RGB; break;
					case 32: cs = ColorSpace.CMYK; break;
				}
			}else if(RawFormat == ImageFormat.Gif || RawFormat == ImageFormat.Png){
				bitc = 8;
			}
			return new PixelFormat (cs, bitc);
		}

		/// <summary>
		/// Guesses the page format in priority order: a named colour space looked up from doc.argf,
		/// then the colour space of the largest image on the page, then the first shading that is a
		/// GrayConversion.
		/// </summary>
		PixelFormat GetPixelFormatDoc () {
			NativeContext doc = (_doc.artu[_doc.arsv] as NativeContext);
			ColorSpace? ctype = null;
			int bitc = 8;
			GrayConversion image = null;

			Atom resources = doc.hbe (Atom.aqkl(doc.argf, StringTable.anny(1402984672)));
			// The colour space entry is read only when the looked-up atom's name matches this
			// string table entry.
			if(Atom.aqkf(doc.hbe (Atom.aqkl(resources, StringTable.anny(1402984562)))) == StringTable.anny(1402960827)){
				Atom csatom = doc.hbe (Atom.aqkl(resources, StringTable.anny(1402984700)));
				string csname = Atom.aqkf(csatom);
				if(csname != null){
					// Any name other than the three compared falls through to CMYK.
					if(csname == StringTable.anny(1402969346)){ ctype = ColorSpace.RGB; }
					else if(csname == StringTable.anny(1402984693)){ ctype = ColorSpace.Gray; }
					else if(csname == StringTable.anny(1402971691)){ ctype = ColorSpace.CMYK; }
					else{ ctype = ColorSpace.CMYK; }
				}else if(csatom != null){
					// A colour space atom that is not a name is resolved by registering a new
					// ImageContext and converting it with hap.
					ImageContext cs = new ImageContext ();
					cs.argf = csatom.aqkq();
					_doc.artu.xju (cs);
					image = cs.hap () as GrayConversion;
				}
			}

			if(image == null){
				// Only reached when no colour space object was found above, including when a name
				// was found.
				ICollection<Atom> images = doc.uep (StringTable.anny(1402962878), false, true, false, true, null);
				int size = 0;
				foreach(Atom atom in images){
					ImageObject img = (doc.hbg (atom) as ImageObject);
					if(img != null){
						int c = img.Width * img.Height;
						// The strict comparison keeps the first of equally sized images and never
						// picks one with zero area.
						if(c > size){
							image = img.ColorSpace;
							bitc = img.BitsPerComponent;
							size = c;
						}
					}
				}
			}

			if(image == null){
				ICollection<Atom> shadings = doc.uep (StringTable.anny(1402969362), false, true, false, true, null);
				foreach(Atom atom in shadings){
					image = doc.hbg (atom) as GrayConversion;
					if(image != null){ break; }
				}
			}

			// An image reporting 0 bits per component falls back to 8.
			if(bitc == 0){ bitc = 8; }
			// A colour space taken from a name wins even if the image scan found an object; with
			// neither, the result is RGB.
			if(image == null || ctype != null){
				return new PixelFormat (ctype ?? ColorSpace.RGB, bitc);
			}
			return new PixelFormat (ColorSpaceMapper.ysx(image, image.askv), bitc);
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/function[@name="frame.realize"]/*'/>
		private protected FrameData RealizeFrame(){
			// A frame still holding its raster is checked against the configured maximum size,
			// then drawn into the document with tuv; clearing SourceImage makes this happen once
			// per frame.
			FrameData frame = GetFrame ();
			ImageHandle2 image = frame.SourceImage;
			if(image != null){
				CheckSize (frame.PixelBounds.Width, frame.PixelBounds.Height);
				_doc.artd.afnf (_doc.arte);
				_doc.tuv (image, true);
				frame.SourceImage = null;
			}
			return frame;
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/function[@name="frame.realize-all"]/*'/>
		private protected void RealizeAll(){
			// Iterates by assigning _frame because GetFrame reads it, then restores the caller's
			// frame.
			int current = _frame;
			for(_frame = 1; _frame <= _frames.Count; _frame ++){ RealizeFrame (); }
			_frame = current;
		}

		#endregion

		#region Property: Width, Height, Size, Bounds, Resolution, HorizontalResolution, VerticalResolution, PhysicalDimension, Dimension

		/// <include file='Documents/ImageGlue.xml' path='doc/property[@name="image.width"]/*'/>
		public int Width {
			get{
				// Each size and resolution property goes through GetFrame, so reading one fills
				// the current frame's cache entry.
				return GetFrame().PixelBounds.Width;
			}
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/property[@name="image.height"]/*'/>
		public int Height {
			get{
				return GetFrame().PixelBounds.Height;
			}
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/property[@name="image.size"]/*'/>
		public Size Size {
			get{
				return GetFrame().PixelBounds.Size;
			}
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/property[@name="image.bounds"]/*'/>
		public Rectangle Bounds {
			get{
				return GetFrame().PixelBounds;
			}
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/property[@name="image.resolution"]/*'/>
		public SizeF Resolution {
			get{ 
				FrameData frame = GetFrame ();
				return new SizeF (frame.HorizontalDpi, frame.VerticalDpi);
			}
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/property[@name="image.horizontal-resolution"]/*'/>
		public double HorizontalResolution {
			get{
				return GetFrame().HorizontalDpi;
			}
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/property[@name="image.vertical-resolution"]/*'/>
		public double VerticalResolution {
			get{
				return GetFrame().VerticalDpi;
			}
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/property[@name="image.physical-dimension"]/*'/>
		public SizeF PhysicalDimension {
			get{
				// Point bounds, in 1/72 inch units, not pixels.
				return GetFrame().PointBounds.Size;
			}
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/property[@name="image.backdrop"]/*'/>
		public Color Backdrop {
			get{
				// Both getter and setter go through ToCanvas, so even reading this realizes the
				// frame and creates a canvas.
				return new Color (ToCanvas().oyf());
			}
			set{
				ToCanvas().oyg (value._color);
			}
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/property[@name="image.pixel-format"]/*'/>
		public PixelFormat PixelFormat {
			get{
				return GetFrame().Format;
			}
			set{ 
				// The base SetPixelFormat is empty, so setting this has no effect unless a
				// subclass overrides it.
				SetPixelFormat (value);
			}
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/function[@name="image.set-pixel-format"]/*'/>
		private protected virtual void SetPixelFormat (PixelFormat format){
		}

		#endregion

		#region Property: Tag

		/// <include file='Documents/ImageGlue.xml' path='doc/property[@name="image.tag"]/*'/>
		public object Tag {
			get;
			set;
		}

		#endregion

		#region Property: FrameCount, FrameDimenions

		/// <include file='Documents/ImageGlue.xml' path='doc/property[@name="image.frame-dimensions-list"]/*'/>
		public FrameDimension[] FrameDimensionsList {
			get{
				return new FrameDimension[]{FrameDimension.Page};
			}
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/function[@name="image.get-frame-count"]/*'/>
		public int GetFrameCount (FrameDimension dimension) {
			// Frames exist only along the page dimension.
			if(dimension != FrameDimension.Page){ throw new ArgumentOutOfRangeException (StringTable.anny(1402489982), StringTable.anny(1402489929)); }
			return _frames.Count;
		}

		#endregion

		#region Function: SelectedActiveFrame

		/// <include file='Documents/ImageGlue.xml' path='doc/function[@name="image.select-active-frame"]/*'/>
		public void SelectActiveFrame (FrameDimension dimension, int index) {
			if(dimension != FrameDimension.Page){ throw new ArgumentOutOfRangeException (StringTable.anny(1402489891), StringTable.anny(1402489929)); }
			if(index < 0 || index >= _frames.Count){ throw new ArgumentOutOfRangeException (StringTable.anny(1402489918), StringTable.anny(1402489865)); }
			// Index 0 selects frame 1.
			_frame = index + 1;
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/function[@name="image.commit"]/*'/>
		public virtual void Commit () {}

		#endregion

		#region Function: GetCanvas, SetCanvas, ToCanvas

		internal Canvas2 GetCanvas () {
			Canvas2 rval = null;
			// Null when no canvas has been made for the current frame.
			if(_canvasMap != null){ _canvasMap.TryGetValue (_frame, out rval); }
			return rval;
		}

		internal void SetCanvas (Canvas2 canvas) {
			if(_canvasMap == null){ _canvasMap = new SortedDictionary<int, Canvas2> (); }
			// Add throws if the frame already has a canvas, so callers must check GetCanvas first,
			// as ToCanvas does.
			_canvasMap.Add (_frame, canvas);
		}

		internal Canvas2 ToCanvas () {
			Canvas2 canvas = GetCanvas ();
			if(canvas == null){
				// The frame is realized before the canvas is created so a pending raster is
				// already in the document.
				RealizeFrame ();
				if(_resources == null){ _resources = new ResourceCache (_doc); }
				FrameData frame = GetFrame ();
				canvas = Canvas2.ahgd (_doc, _resources, _doc.arsv, frame.HorizontalDpi, frame.VerticalDpi);
				SetCanvas (canvas);
			}
			return canvas;
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/function[@name="canvas.flush-graphics"]/*'/>
		private protected bool FlushCanvasGraphics () {
			// Flushes only the current frame's canvas and reports whether one existed.
			Canvas2 canvas = GetCanvas ();
			if(canvas != null){
				canvas.ahgg();
			}
			return canvas != null;
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/function[@name="canvas.flush-all-graphics"]/*'/>
		private protected void FlushAllCanvasGraphics () {
			if(_canvasMap == null){ return; }
			// Unlike FlushCanvasGraphics, this covers every frame and calls aniz with
			// FlushIntention.Save on ahga where it is set, not ahgg.
			foreach(KeyValuePair<int, Canvas2> canvas in _canvasMap){
				if(canvas.Value.ahga != null){ canvas.Value.ahga.aniz(FlushIntention.Save, null); }
			}
		}

		#endregion

		#region Function: FromFile, FromStream

		/// <include file='Documents/ImageGlue.xml' path='doc/function[@name="image.from-file"]/*'/>
		public static Image FromFile (string filename){
			DateTime ts = DateTime.Now;
			// Both factories build a Bitmap and log the load with the timestamp taken before
			// construction.
			Bitmap image = new Bitmap (filename);
			ActivityLog2.anwx (ActivityLog2.ActivityCategory.CanvasLog, image._log.rka, StringTable.anny(1402490351), ts, image._log.rkc ++);
			return image;
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/function[@name="image.from-stream"]/*'/>
		public static Image FromStream (Stream stream){
			DateTime ts = DateTime.Now;
			Bitmap image = new Bitmap (stream);
			ActivityLog2.anwx (ActivityLog2.ActivityCategory.CanvasLog, image._log.rka, StringTable.anny(1402490366), ts, image._log.rkc ++);
			return image;
		}

		#endregion

		#region Function: GetThumbnailImage, RotateFlip

		/// <include file='Documents/ImageGlue.xml' path='doc/property[@name="image.get-thumbnail-image"]/*'/>
		public Image GetThumbnailImage (int width, int height){
			DateTime ts = DateTime.Now;
			// The new bitmap takes this image's resolution, and this image is drawn into its full
			// bounds at the requested size.
			Bitmap newbmp = new Bitmap (width, height);
			newbmp.SetResolution (HorizontalResolution, VerticalResolution);
			using(Graphics g = Graphics.FromImage (newbmp)){
				g.DrawImage (this, newbmp.Bounds);
			}
			ActivityLog2.anwx (ActivityLog2.ActivityCategory.CanvasLog, _log.rka, StringTable.anny(1402490319), ts, _log.rkc ++);
			return newbmp;
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/property[@name="image.rotate-flip"]/*'/>
		public virtual void RotateFlip (RotateFlipType type) {
			DateTime ts = DateTime.Now;
			// The matrix works in points: every rotation or mirror is followed by a translation by
			// the unrotated physical width or height. The 90 and 270 cases swap the output axes,
			// so an 800 x 600 pixel image gets 600 x 800 bounds.
			Matrix matrix = new Matrix ();
			bool swap = false;
			switch(type){
				case RotateFlipType.Rotate90FlipNone:
					matrix.Rotate (-90.0, MatrixOrder.Append);
					matrix.Translate (0.0, PhysicalDimension.Width, MatrixOrder.Append);
					swap = true;
					break;
				case RotateFlipType.Rotate180FlipNone:
					matrix.Rotate (-180.0, MatrixOrder.Append);
					matrix.Translate (PhysicalDimension.Width, PhysicalDimension.Height, MatrixOrder.Append);
					break;
				case RotateFlipType.Rotate270FlipNone:
					matrix.Rotate (-270.0, MatrixOrder.Append);
					matrix.Translate (PhysicalDimension.Height, 0.0, MatrixOrder.Append);
					swap = true;
					break;
				case RotateFlipType.RotateNoneFlipX:
					matrix.Scale (-1.0, 1.0, MatrixOrder.Append);
					matrix.Translate (PhysicalDimension.Width, 0.0, MatrixOrder.Append);
					break;
				case RotateFlipType.Rotate90FlipX:
					matrix.Rotate (-90.0, MatrixOrder.Append);
					matrix.Translate (0.0, PhysicalDimension.Width, MatrixOrder.Append);
					matrix.Scale (-1.0, 1.0, MatrixOrder.Append);
					matrix.Translate (PhysicalDimension.Height, 0.0, MatrixOrder.Append);
					swap = true;
					break;
				case RotateFlipType.Rotate180FlipX:
					matrix.Rotate (-180.0, MatrixOrder.Append);
					matrix.Translate (PhysicalDimension.Width, PhysicalDimension.Height, MatrixOrder.Append);
					matrix.Scale (-1.0, 1.0, MatrixOrder.Append);
					matrix.Translate (PhysicalDimension.Width, 0.0, MatrixOrder.Append);
					break;
				case RotateFlipType.Rotate270FlipX:
					matrix.Rotate (-270.0, MatrixOrder.Append);
					matrix.Translate (PhysicalDimension.Height, 0.0, MatrixOrder.Append);
					matrix.Scale (-1.0, 1.0, MatrixOrder.Append);
					matrix.Translate (PhysicalDimension.Height, 0.0, MatrixOrder.Append);
					swap = true;
					break;
				case RotateFlipType.RotateNoneFlipNone:
					break;
			}
			RectangleF bounds = new RectangleF (0.0, 0.0, swap ? Height : Width, swap ? Width : Height);
			((Bitmap)this).Resize (bounds, matrix);
			ActivityLog2.anwx (ActivityLog2.ActivityCategory.ImageLog, _log.rka, StringTable.anny(1402490327), ts, _log.rkc ++);
		}

		#endregion

		#region Property: RawFormat

		/// <include file='Documents/ImageGlue.xml' path='doc/property[@name="image.rawformat"]/*'/>
		public ImageFormat RawFormat {
			// Set by subclasses; GetPixelFormatImage reads it to override bit depth for JPEG, GIF
			// and PNG.
			get;
			protected set;
		}

		#endregion

		#region Function: AddFrame

		/// <include file='Documents/ImageGlue.xml' path='doc/function[@name="image.add-frame"]/*'/>
		public virtual int AddFrame (FrameDimension dimension) {
			if(dimension != FrameDimension.Page){
				throw new ArgumentOutOfRangeException(StringTable.anny(1402490296), StringTable.anny(1402489929));
			}
			// The new page becomes _doc.arsv and gets an empty slot; GetFrame then computes its
			// data, and its 1-based number is returned.
			_doc.arsv = _doc.tue ();
			_frames.Add (null);
			_frame = _doc.artn;
			GetFrame ();
			return _frame;
		}

		#endregion

		#region Functions: Save

		/// <include file='Documents/ImageGlue.xml' path='doc/function[@name="image.save.path"]/*'/>
		public void Save (string path){
			string ext = Path.GetExtension (path);
			ImageFormat format = ImageFormat.FromExtension (ext);
			// An extension with no known format is rejected before anything is written.
			if(format == null){ throw new ArgumentException (StringTable.anny(1402490291), ext); }
			Save (path, format);
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/function[@name="image.save.path-format"]/*'/>
		public void Save (String path, ImageFormat format){
			Save (path, format, new EncoderParameters ());
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/function[@name="image.save.stream-format"]/*'/>
		public void Save (Stream stream, ImageFormat format){
			Save (stream, format, new EncoderParameters ());
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/function[@name="image.save.path-format-parameters"]/*'/>
		public void Save (string path, ImageFormat format, EncoderParameters parameters){
			DateTime ts = DateTime.Now;
			string ext = ImageFormat.ToExension (format);
			if(ext == null){ throw new ArgumentException (StringTable.anny(1402490291), format.Name); }
			// PDF output needs every frame realized and flushed; other formats write only the
			// current frame unless multipage TIFF is requested.
			if(format.Equals (ImageFormat.Pdf)){
				RealizeAll ();
				FlushAllCanvasGraphics ();
			}else{
				RealizeFrame ();
				FlushCanvasGraphics ();
			}
			// Formats the document can save go straight out with the format's extension;
			// renderable formats go through the render loop; anything else throws.
			if(format.CanSave){
				_doc.artw.arxs = ext;
				_doc.tvi (path);
			}else if(format.CanRender){
				bool any = false;
				ext = Path.GetExtension (path);
				foreach(string test in format.Extensions){
					// The matching check is case-insensitive; without a match, rendering writes
					// through a FileStream using the format's first extension.
					any = ext.Equals (test, StringComparison.InvariantCultureIgnoreCase);
					if(any){ break; }
				}
				bool multi = format == ImageFormat.Tiff && parameters.MultipageTiff;
				// Multipage TIFF renders frames 1 through the frame count, otherwise only the
				// current frame; afterwards the last rendered frame stays selected.
				int s = multi ? 1 : _frame, e = multi ? _frames.Count : _frame;
				for(int i = s; i <= e; i ++){
					// arzj is false only for the first frame written.
					_doc.artx.arzj = i != s;
					SelectActiveFrame (FrameDimension.Page, i - 1);
					SetEncoderParameters (parameters, format);
					if(any){
						_doc.artx.tvi (path);
					}else{
						// The first frame truncates or creates the file; later frames reopen it
						// with OpenOrCreate.
						using(FileStream stream = new FileStream (path, i == s ? FileMode.Create : FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read)){
							_doc.artx.tvi (format.Extensions[0], stream);
						}
					}
				}
			}else{
				throw new InvalidOperationException (StringTable.anny(1402490260));
			}
			ActivityLog2.anwx (ActivityLog2.ActivityCategory.ImageLog, _log.rka, StringTable.anny(1402490186), ts, _log.rkc ++);
			// The path overload logs a second FileLog entry carrying the path.
			ActivityLog2.anwx (ActivityLog2.ActivityCategory.FileLog, _log.rka, StringTable.anny(1402490186), ts, _log.rkc ++, path);
		}

		/// <include file='Documents/ImageGlue.xml' path='doc/function[@name="image.save.stream-format-parameters"]/*'/>
		public void Save (Stream stream, ImageFormat format, EncoderParameters parameters){
			DateTime ts = DateTime.Now;
			string ext = ImageFormat.ToExension (format);
			if(ext == null){ throw new ArgumentException (StringTable.anny(1402490291), format.Name); }
			if(format.Equals (ImageFormat.Pdf)){
				RealizeAll ();
				FlushAllCanvasGraphics ();
			}else{
				RealizeFrame ();
				FlushCanvasGraphics ();
			}
			if(format.CanSave){
				_doc.artw.arxs = ext;
				_doc.tvi (stream);
			}else if(format.CanRender){
				// Same flow as the path overload, but every frame is rendered to the stream with
				// the format's own extension.
				bool multi = format == ImageFormat.Tiff && parameters.MultipageTiff;
				int s = multi ? 1 : _frame, e = multi ? _frames.Count : _frame;
				for(int i = s; i <= e; i ++){
					_doc.artx.arzj = i != s;
					SelectActiveFrame (FrameDimension.Page, i - 1);
					SetEncoderParameters (parameters, format);
					_doc.artx.tvi (ext, stream);
				}
			}else{
				throw new InvalidOperationException (StringTable.anny(1402490260));
			}
			ActivityLog2.anwx (ActivityLog2.ActivityCategory.ImageLog, _log.rka, StringTable.anny(1402490186), ts, _log.rkc ++);
		}

		/// <summary>
		/// Copies the request and the current frame's state into _doc.artx. Output DPI is the
		/// requested value or the image's, optionally rounded. Alpha defaults on only for PNG and
		/// is forced on by a transparent colour. The colour space comes from the parameters or the
		/// image's pixel format, and bit depth starts at 8.
		/// </summary>
		void SetEncoderParameters (EncoderParameters parameters, ImageFormat format) {
			bool any = false;
			FrameData frame = GetFrame ();

			_doc.ocq (0, StringTable.anny(1402492840), StringTable.anny(1402984333));
			_doc.artd.asfg = _doc.arte.asfg;
			_doc.artx.aryr = HorizontalResolution;
			_doc.artx.arys = VerticalResolution;
			_doc.artx.zoz (parameters.HorizontalResolution ?? HorizontalResolution);
			_doc.artx.zpb (parameters.VerticalResolution ?? VerticalResolution);
			if(parameters.RoundResolution){
				_doc.artx.aryr = Math.Round (_doc.artx.aryr);
				_doc.artx.arys = Math.Round (_doc.artx.arys);
				_doc.artx.zoz (Math.Round (_doc.artx.zoy ()));
				_doc.artx.zpb (Math.Round (_doc.artx.zpa ()));
			}
			_doc.artx.arzf = parameters.Quality;
			_doc.artx.zot (parameters.TransparentColorString (frame.HorizontalDpi, frame.VerticalDpi));
			bool alpha = parameters.UseAlpha != null ? (bool)parameters.UseAlpha : format == ImageFormat.Png;
			_doc.artx.arzd = alpha || parameters.TransparentColor != null;
			_doc.artx.arzl = EncoderParameters.ResolveColorProfile (parameters.IccRgb);
			_doc.artx.arzm = EncoderParameters.ResolveColorProfile (parameters.IccCmyk);
			_doc.artx.arzk = EncoderParameters.ResolveColorProfile (parameters.IccGray);
			_doc.artx.arzn = EncoderParameters.ResolveColorProfile (parameters.EmbedColorProfile);
			_doc.artx.aryu = 8;
			ColorSpace space = parameters.ColorSpace ?? PixelFormat.ColorSpace;
			switch(space){
				case ColorSpace.Gray:
					_doc.artx.aryt = PdfColorSpace.ColorSpaceType.Gray;
					break;
				case ColorSpace.CMYK:
					_doc.artx.aryt = PdfColorSpace.ColorSpaceType.Cmyk;
					break;
				default:
					_doc.artx.aryt = PdfColorSpace.ColorSpaceType.Rgb;
					break;
			}
			if(parameters.Palette != null){
				// A grayscale or black-and-white palette forces gray output whatever the colour
				// space above.
				if(parameters.Palette.Definition == ColorPaletteFamily.Grayscale || parameters.Palette.Definition == ColorPaletteFamily.BlackAndWhite){
					_doc.artx.aryt = PdfColorSpace.ColorSpaceType.Gray;
				}
			}
			if(format == ImageFormat.Tiff){
				// TIFF switches to 1-bit gray when the image is 1-bit or any CCITT compression is
				// requested; otherwise it keeps 16 bits only for a 16-bit image.
				any = PixelFormat.BitsPerComponent == 1;
				HashSet<CompressionType> val = new HashSet<CompressionType> (new CompressionType[]{ CompressionType.CcittRle, CompressionType.CcittFax3, CompressionType.CcittFax4, CompressionType.CcittT4, CompressionType.CcittT6 });
				any = any || val.Contains (parameters.Compression);
				if(any){
					_doc.artx.aryu = 1;
					_doc.artx.aryt = PdfColorSpace.ColorSpaceType.Gray;
					_doc.ocq (0, StringTable.anny(1402492840), StringTable.anny(1402974916));
				}else{
					_doc.artx.aryu = PixelFormat.BitsPerComponent == 16 ? 16 : 8;
				}
			}else if(format == ImageFormat.Psd || format == ImageFormat.Jp2){
				_doc.artx.aryu = PixelFormat.BitsPerComponent == 16 ? 16 : 8;
			}else if(format != ImageFormat.Jpeg){
				if(format == ImageFormat.Bmp){
					_doc.artx.aryt = PdfColorSpace.ColorSpaceType.Cmyk == _doc.artx.aryt ? PdfColorSpace.ColorSpaceType.Rgb : _doc.artx.aryt;
					_doc.artx.aryu = 8;
				}else if(format == ImageFormat.Png){
					// PNG writes 16 bits only for a 16-bit gray image.
					_doc.artx.aryu = PixelFormat.BitsPerComponent == 16 && PixelFormat.ColorSpace == ColorSpace.Gray ? 16 : 8;
					_doc.artx.aryt = PdfColorSpace.ColorSpaceType.Cmyk == _doc.artx.aryt ? PdfColorSpace.ColorSpaceType.Rgb : _doc.artx.aryt;
				}else{
					// Any other format is always rendered as RGB.
					_doc.artx.aryt = PdfColorSpace.ColorSpaceType.Rgb;
				}
			}
			Halftone halftone = parameters.DefaultHalftone ?? new Halftone ();
			_doc.artx.arzr = halftone.ToString ();
			_doc.artx.zoj (parameters.Author);
			_doc.artx.zol (parameters.Title);
			_doc.artx.zon (parameters.Comment);
			_doc.artx.zop (parameters.Interlace);
			_doc.artx.zor (parameters.Dither);
			_doc.artx.arzu = parameters.NumTiffStrips;
			_doc.artx.zov (parameters.Compression.ToString());
			_doc.artx.arzz = parameters.Progressive;
			_doc.artx.arza = parameters.AntiAlias;
			_doc.artx.zod (parameters.Palette == null ? string.Empty : parameters.Palette.Encode ());
			_doc.artx.arzo = parameters.Overprint;
			_doc.artx.asab = parameters.AllowIntentChanges;
			_doc.artx.asaa = (RenderingIntent)parameters.RenderingIntent;
			// Reading Backdrop goes through ToCanvas, so the frame has a canvas after this call.
			_doc.artx.asaf = Backdrop.ToXColor ();
		}

		#endregion

		#region Function: GetXImage

		/// <summary>
		/// An unrealized frame returns its source raster untouched. Otherwise the canvas is
		/// flushed, and the original raster is returned only when canvas.ahgb is false and a raster
		/// exists. In the other case the canvas's document is rendered through ResolutionMath with
		/// abcu(8).
		/// </summary>
		internal ImageHandle2 GetXImage () {
			FrameData frame = GetFrame ();
			if(frame.SourceImage != null){ return frame.SourceImage; }
			Canvas2 canvas = ToCanvas ();
			canvas.ahgg ();
			ImageHandle2 image = _image;
			if(canvas.ahgb || image == null){
				ResolutionMath ximage = new ResolutionMath ();
				ximage.asbu = ReaderModule.Pdf;
				ximage.abcu (8);
				canvas.ahfm.artd.asfg = canvas.ahfm.arte.asfg;
				image = ximage.abeb (canvas.ahfm);
			}
			return image;
		}

		#endregion

		#region CheckSize

		/// <summary>
		/// Either dimension above XSettings.Config.MaxSize throws; with a maximum of 10000, 10000
		/// passes and 10001 fails.
		/// </summary>
		private protected void CheckSize (double width, double height) {
			int maxsize = XSettings.Config.MaxSize;
			if(width > maxsize || height > maxsize){
				throw new Exception (string.Format (StringTable.anny(1402490181), width, height, maxsize, maxsize));
			}
		}

		#endregion

		#region FrameData

		/// <summary>
		/// Cached per-frame state from GetFrame: Number is 1-based, PointBounds is PixelBounds in
		/// 1/72 inch units, SourceImage stays set until RealizeFrame draws it, and Info is null for
		/// document frames.
		/// </summary>
		internal sealed class FrameData {
			public int Number;
			public double HorizontalDpi;
			public double VerticalDpi;
			public Rectangle PixelBounds;
			public RectangleF PointBounds;
			public PixelFormat Format;
			public ImageHandle2 SourceImage;
			public string Info;
		}

		#endregion
	}
}
