using System;
using System.IO;

namespace WebAlvetor.ImageGlue8 {
	/// <summary>
	/// Encapsulates a raster image consisting of pixels and an associated resolution.
	/// </summary>
	public sealed class Bitmap : Image {

		#region constructors

		/// <overloads>
		/// Creates a Bitmap.
		/// </overloads>
		/// <summary>
		/// Initializes a Bitmap.
		/// </summary>
		/// <param name="size">
		/// The size.
		/// </param>
		public Bitmap(Size size) : this(size.Width,size.Height) { }

		/// <summary>
		/// Initializes a Bitmap.
		/// </summary>
		/// <param name="width">
		/// The width, in pixels.
		/// </param>
		/// <param name="height">
		/// The height in pixels.
		/// </param>
		public Bitmap(int width, int height) {
			InitBitmap(width,height,null,null);
		}

		/// <summary>
		/// Initializes a Bitmap.
		/// </summary>
		/// <param name="width">
		/// The width, in pixels.
		/// </param>
		/// <param name="height">
		/// The height in pixels.
		/// </param>
		/// <param name="format">
		/// The format of the pixels.
		/// </param>
		public Bitmap(int width, int height, PixelFormat format) {
			InitBitmap(width,height,null,null);
			PixelFormat=format;
		}

		/// <summary>
		/// Initializes a Bitmap.
		/// </summary>
		/// <param name="image">
		/// The image used.
		/// </param>
		public Bitmap(Image image) : this(image,new Size(image.Width, image.Height)) { }

		/// <summary>
		/// Initializes a Bitmap.
		/// </summary>
		/// <param name="image">
		/// The image used.
		/// </param>
		/// <param name="width">
		/// The width, in pixels.
		/// </param>
		/// <param name="height">
		/// The height, in pixels.
		/// </param>
		public Bitmap(Image image, int width, int height) : this(image,new Size(width, height)) { }

		/// <summary>
		/// Initializes a Bitmap.
		/// </summary>
		/// <param name="image">
		/// The image used.
		/// </param>
		/// <param name="size">
		/// The size.
		/// </param>
		public Bitmap(Image image, Size size) {
			InitBitmap(size.Width, size.Height, null, null);
			using (Graphics g=Graphics.FromImage(this))
				g.DrawImage(image,Bounds);
		}

		internal Bitmap(SizeF size, SizeF resolution) {
			InitBitmap(size.Width, size.Height, resolution.Width, resolution.Height);
		}

		/// <summary>
		/// Initializes a Bitmap based on the contents of a file.
		/// </summary>
		/// <param name="filename">
		/// The file to be used.
		/// </param>
		public Bitmap(string filename) {
			DateTime timestamp=System.DateTime.Now;
			if (!System.IO.File.Exists(filename))
				throw new FileNotFoundException(StringTable.Get(1990423918),filename);
			Document3 doc=new Document3();
			try {
				using (var options=new ReadOptions()) {
					options.SetSuppressed(true);
					options.SetCounter(8);
					using (var context=new ConversionContext(96,96)) {
						options.Convert(doc,filename,context);
						if (context.GetDocument()!=null) InitImage(context);
						else {
							Init(doc,context.GetHorizontalResolution(),context.GetVerticalResolution());
							// Init now owns doc; setting it to null stops the finally block from
							// disposing it.
							doc=null;
						}
					}
				}
			}
			finally { if (doc!=null) doc.Dispose(); }
			ActivityTracer.Trace(ActivityKind.CanvasLog,_log.Id,StringTable.Get(1990423938),timestamp,_log.Count++);
		}

		/// <summary>
		/// Initializes a Bitmap based on the contents of a stream.
		/// </summary>
		/// <param name="stream">
		/// The stream to be used.
		/// </param>
		public Bitmap(System.IO.Stream stream) {
			DateTime timestamp=System.DateTime.Now;
			Document3 doc=new Document3();
			try {
				using (var options=new ReadOptions()) {
					options.SetSuppressed(true);
					options.SetCounter(8);
					using (var context=new ConversionContext(96,96)) {
						// The stream is rewound so that a stream already read by the caller is
						// still parsed from the start. A non-seekable stream is read from its
						// current position.
						if (stream.CanSeek)
							stream.Position=0;
						options.Convert(doc,stream,context);
						if (context.GetDocument()!=null) InitImage(context);
						else {
							Init(doc,96,96);
							doc=null;
						}
					}
				}
			}
			finally { if (doc!=null) doc.Dispose(); }
			ActivityTracer.Trace(ActivityKind.CanvasLog,_log.Id,StringTable.Get(1990423970),timestamp,_log.Count++);
		}

		#endregion

		#region initialize

		private void InitBitmap(double width, double height, double? hres, double? vres) {
			DateTime timestamp=System.DateTime.Now;
			Bitmap.CheckSize(width,height);
			Document3 doc=new Document3();
			try {
				double hres2=hres??96;
				double vres2=vres??96;
				// The art box is in points, so pixel sizes are converted at the given resolution,
				// defaulting to 96 dpi. For example, 96 pixels at 96 dpi gives 72 points.
				doc.artBox.Set(0,0,(width*(72.0/hres2)),(height*(72.0/vres2)));
				doc.pageDict=doc.CreatePageDict();
				Init(doc,hres2,vres2);
				// Ownership of doc passes to the Bitmap, so doc is set to null to keep the catch
				// from disposing it.
				doc=null;
			}
			catch { doc.Dispose(); throw; }
			ActivityTracer.Trace(ActivityKind.CanvasLog,_log.Id,StringTable.Get(1990424012),timestamp,_log.Count++);
		}

		private void InitImage(ConversionContext result) {
			Init(result.GetDocument());
			string mime=result.GetDocument().pageMime;
			result.SetDocument(null);
			// The MIME subtype is turned into an extension to look up the format. The extension
			// from the conversion is the fallback, and MemoryBmp is used when neither is found.
			var format=((mime!=null)?ImageFormat.FromExtension(StringTable.Get(1990523426)+mime):null);
			if ((format==null) && (result.GetExtension()!=null)) {
				format=ImageFormat.FromExtension(result.GetExtension());
			}
			this.RawFormat=((format!=null)?format:ImageFormat.MemoryBmp);
		}

		#endregion

		#region conversion

		/// <summary>
		/// Creates an ImageGlue bitmap from a System.Drawing bitmap.
		/// </summary>
		/// <param name="bitmap">
		/// The System.Drawing bitmap used.
		/// </param>
		/// <remarks>
		/// This method does not modify <em>bitmap</em>. To release resources held by <em>bitmap</em>, the caller should dispose of it.
		/// </remarks>
		/// <returns>
		/// A Bitmap that represents <em>bitmap</em>.
		/// </returns>
		public static Bitmap FromSystemDrawingBitmap(System.Drawing.Bitmap bitmap) {
			DateTime timestamp=System.DateTime.Now;
			if (bitmap==null) throw new NullReferenceException(StringTable.Get(1990424032));
			Bitmap result=null;
			using (var source_stream=new System.IO.MemoryStream()) {
				// The System.Drawing bitmap is round-tripped through BMP bytes, so the result
				// shares no memory with the source.
				bitmap.Save(source_stream,System.Drawing.Imaging.ImageFormat.Bmp);
				result=new Bitmap(source_stream);
			}
			ActivityTracer.Trace(ActivityKind.CanvasLog,result._log.Id,StringTable.Get(1990424053),timestamp,result._log.Count++);
			return result;
		}

		/// <summary>
		/// Creates a System.Drawing bitmap from an ImageGlue bitmap.
		/// </summary>
		/// <param name="bitmap">
		/// The ImageGlue bitmap used.
		/// </param>
		/// <remarks>
		/// This method does not modify <em>bitmap</em>.
		/// </remarks>
		/// <returns>
		/// A System.Drawing bitmap that represents <em>bitmap</em>.
		/// </returns>
		public static System.Drawing.Bitmap ToSystemDrawingBitmap(Bitmap bitmap) {
			DateTime timestamp=System.DateTime.Now;
			if (bitmap==null) throw new NullReferenceException(StringTable.Get(1990424032));
			var sd_stream=new System.IO.MemoryStream();
			bitmap.Save(sd_stream,ImageFormat.Bmp);
			sd_stream.Position=0;
			var result=new System.Drawing.Bitmap(sd_stream);
			ActivityTracer.Trace(ActivityKind.CanvasLog,bitmap._log.Id,StringTable.Get(1990423563),timestamp,bitmap._log.Count++);
			return result;
		}
		
		#endregion

		#region clone etc
		
		/// <summary>
		/// Returns a copy of this Image.
		/// </summary>
		/// <returns>
		/// A copy of the bitmap.
		/// </returns>
		public override Image Clone() {
			return Clone(Bounds,PixelFormat);
		}

		/// <summary>
		/// Returns a portion of this Bitmap.
		/// </summary>
		/// <param name="rect">
		/// The region to return.
		/// </param>
		/// <param name="format">
		/// The format of the pixels in the new bitmap.
		/// </param>
		/// <returns>
		/// A new bitmap.
		/// </returns>
		public Bitmap Clone(RectangleF rect, PixelFormat format) {
			Bitmap result=new Bitmap((Size)rect.Size);
			result.SetResolution(Resolution);
			using (Graphics g=Graphics.FromImage(result)) {
				if (rect==Bounds)
					g.DrawImage(this,rect);
				else {
					g.SetClip(result.Bounds);
					// Drawing the whole image offset by minus the region origin, clipped to the
					// result's bounds, leaves only the requested region visible.
					g.DrawImage(this,(RectangleF)Bounds-rect.Location);
				}
			}
			result.PixelFormat=new PixelFormat(format);
			return result;
		}
		
		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Document3 Doc {
			get { return _doc; }
		}

		public void Resize(Size size) {
			Resize(size.Width,size.Height);
		}

		public void Resize(int width, int height) {
			var timestamp=System.DateTime.Now;
			GetFrame();
			Resize(new RectangleF(0,0,width,height),null);
			ActivityTracer.Trace(ActivityKind.CanvasLog,_log.Id,StringTable.Get(1990423599),timestamp,_log.Count++);
		}
		
		/// <exclude/>
		internal void Resize(RectangleF rect, Matrix matrix) {
			var frame=RealizeFrame();
			Rectangle _rect=(Rectangle)rect;
			// Nothing to do when the size is unchanged and no transform is requested.
			if ((frame.size==_rect) && (matrix==null)) return;
			// The art box height is captured before it changes, so the vertical offset appended
			// below can be computed as new height minus old height.
			double previousVRes=_doc.artBox.height;
			frame.size=_rect;
			frame.resized=frame.size;
			// Converts the pixel size to points. For example, 200 pixels at 96 dpi gives 200*72/96
			// = 150 points.
			frame.resized.Scale((72.0/frame.hres),(72.0/frame.vres));
			_doc.artBox.FromXRect(frame.resized.ToXRect());
			_doc.DictPut(_doc.pageDict,StringTable.Get(1990456920),_doc.artBox.boxString);
			var canvas=ToCanvas();
			canvas.UpdatePageDimensionsFromPageDict();
			double newVRes=_doc.artBox.height;
			if (_doc.airLevel>0) {
				if ((previousVRes!=newVRes) || (matrix!=null)) {
					_doc.airProtect=_doc.airLevel+1;
					if (matrix==null) {
						matrix=new Matrix();
						matrix._m.Append(0,(newVRes-previousVRes));
					}
					_doc.DictPut(_doc.CurrentPageDict(),StringTable.Get(1990645844),StringTable.Get(1990498825)+MatrixFormatter.Format(matrix._m)+StringTable.Get(1990498834));
					_doc.airProtect=1;
					_doc.DictPut(_doc.CurrentPageDict(),StringTable.Get(1990645844),StringTable.Get(1990337197));
				}
			}
			canvas.SetSizeExplicitWithoutChangingGlobalTransform(frame.hres,frame.vres);
			if (canvas.canvasEvent!=null)
				canvas.canvasEvent.CanvasResize();
		}
		
		/// <summary>
		/// Sets the horizontal and vertical resolutions.
		/// </summary>
		/// <param name="res">
		/// The horizontal and vertical resolutions.
		/// </param>
		public void SetResolution(SizeF res) {
			SetResolution(res.Width,res.Height);
		}
		
		/// <summary>
		/// Sets the horizontal and vertical resolutions.
		/// </summary>
		/// <param name="hres">
		/// The horizontal resolution.
		/// </param>
		/// <param name="vres">
		/// The vertical resolution.
		/// </param>
		public void SetResolution(double hres, double vres) {
			DateTime timestamp=System.DateTime.Now;
			var frame=GetFrame();
			if ((hres==frame.hres) && (vres==frame.vres)) return;
			// Scale factors are old over new resolution. Going from 96 to 192 dpi gives 0.5, so
			// the size in points halves while the pixel count stays the same.
			double hscale=(frame.hres/hres),vscale=(frame.vres/vres);
			frame.hres=hres;
			frame.vres=vres;
			double y2=frame.resized.Bottom;
			frame.resized.Scale(hscale,vscale);
			_doc.artBox.FromXRect(frame.resized.ToXRect());
			_doc.DictPut(_doc.pageDict,StringTable.Get(1990456920),_doc.artBox.boxString);
			var canvas=GetCanvas();
			if (canvas!=null) canvas.UpdatePageDimensionsFromPageDict();
			if (_doc.airLevel>0) {
				AffineMatrix2 m=AffineMatrix2.Identity;
				// Scales about the bottom edge y2: translate by -y2, scale, then translate back by
				// y2*vscale.
				m.Append(0,-y2);
				m.Scale(hscale,vscale);
				m.Append(0,(y2*vscale));
				_doc.airProtect=_doc.airLevel+1;
				_doc.DictPut(_doc.CurrentPageDict(),StringTable.Get(1990645844),StringTable.Get(1990498825)+MatrixFormatter.Format(m)+StringTable.Get(1990498834));
				_doc.airProtect=1;
				_doc.DictPut(_doc.CurrentPageDict(),StringTable.Get(1990645844),StringTable.Get(1990337197));
			}
			if (canvas!=null) {
				canvas.SetSizeExplicitWithoutChangingGlobalTransform(frame.hres,frame.vres);
				if (canvas.canvasEvent!=null) canvas.canvasEvent.CanvasResize();
			}
			ActivityTracer.Trace(ActivityKind.CanvasLog,_log.Id,StringTable.Get(1990423612),timestamp,_log.Count++);
		}

		public override void Commit() {
			base.Commit();
			var pixmap=Rasterize();
			// If the existing snapshot no longer matches the bitmap dimensions, it is rebuilt by
			// forcing a rasterization.
			if ((pixmap.width!=Width) || (pixmap.height!=Height))
				Rasterize(true);
		}

		/// <exclude/>
		internal PixMap Rasterize() {
			return Rasterize(false);
		}

		/// <exclude/>
		internal PixMap Rasterize(bool force) {
			PixMap pixmap=force?null:TryGetPageAsPixMap();
			if (pixmap!=null) return pixmap;
			pixmap=PageToPixMap();
			var canvas=ToCanvas();
			canvas.UpdatePageDimensionsFromPageDict();
			canvas.EnsureCanvasGeometry();
			var doc=canvas.doc;
			// The canvas air page box and the crop box are saved, because committing the pixmap
			// below needs a reset canvas and a crop box equal to the art box; both are restored
			// afterwards.
			var savedCanvasUpdatedAirPageBox=doc.canvas.updatedAirPageBox;
			var savedCropBox=doc.cropBox.boxString;
			doc.canvas.Reset();
			doc.cropBox.boxString=doc.artBox.boxString;
			doc.CommitCanvasToDoc(pixmap);
			GetFrame().pageDict=null;
			canvas.hasChanges=false;
			doc.canvas.updatedAirPageBox=savedCanvasUpdatedAirPageBox;
			doc.cropBox.boxString=savedCropBox;
			return pixmap;
		}

		/// <exclude/>
		internal PixMap TryGetPageAsPixMap() {
			return GetCurrentPage().CreateSnapshot(false);
		}

		/// <exclude/>
		internal Page2 GetCurrentPage() {
			var canvas=ToCanvas();
			canvas.UpdatePageDimensionsFromPageDict();
			return canvas.GetCurrentPage();
		}

		/// <exclude/>
		internal PixMap PageToPixMap() {
			ConversionResult ximage=PageToRasterXImage();
			var canvas=ToCanvas();
			int objNum=canvas.doc.NewXImageObj(ximage,true,true,true);
			var result=canvas.doc.objects[objNum] as PixMap;
			return result;
		}

		/// <exclude/>
		internal ConversionResult PageToRasterXImage() {
			DateTime timestamp=System.DateTime.Now;
			var stream=new System.IO.MemoryStream();
			var parms=new EncoderParameters() { UseAlpha=true };
			Save(stream,ImageFormat.Tiff,parms);
			var result=ConversionResult.ConvertStreamToRasterXImage(stream,null);
			ActivityTracer.Trace(ActivityKind.CanvasLog,_log.Id,StringTable.Get(1990422706),timestamp,_log.Count++);
			return result;
		}
		
		#endregion
	
		#region pixel

		/// <summary>
		/// Returns the color of the pixel at a location.
		/// </summary>
		/// <param name="x">
		/// The column.
		/// </param>
		/// <param name="y">
		/// The row.
		/// </param>
		/// <returns>
		/// The pixel color.
		/// </returns>
		public Color GetPixel(int x, int y) {
			DateTime timestamp=System.DateTime.Now;
			BitmapData data=null;
			try {
				// Locking the whole image in 8-bit RGB means the read always uses that layout,
				// whatever the stored format is.
				data=LockBits(ImageLockMode.ReadOnly,Bounds,PixelFormat.ImageGlueRgb8);
				var result=data.GetPixel(x,y);
				return result;
			}
			finally {
				UnlockBits(data);
				ActivityTracer.Trace(ActivityKind.CanvasLog,_log.Id,StringTable.Get(1990423624),timestamp,_log.Count++);
			}
		}

		public void SetPixel(int x, int y, Color color) {
			DateTime timestamp=System.DateTime.Now;
			// Only RGB colors are accepted, because the pixel is written through an 8-bit RGB plus
			// alpha lock.
			if (color.ColorSpace!=ColorSpace.RGB) throw new ArgumentOutOfRangeException(StringTable.Get(1990423647),StringTable.Get(1990423650));
			BitmapData data=null;
			try {
				data=LockBits(ImageLockMode.ReadWrite,Bounds,new PixelFormat(ColorSpace.RGB,8,ColorChannel.Alpha,false));
				data.SetPixel(x,y,color);
			}
			finally {
				UnlockBits(data);
				ActivityTracer.Trace(ActivityKind.CanvasLog,_log.Id,StringTable.Get(1990423689),timestamp,_log.Count++);
			}
		}
		
		/// <summary>
		/// Makes the pixels that equal a color transparent.
		/// </summary>
		/// <param name="color">
		/// The color to make transparent.
		/// </param>
		public void MakeTransparent(Color color) {
			// An alpha channel is added first, so that the alpha values cleared by the lambda have
			// somewhere to be stored.
			this.PixelFormat=new PixelFormat(this.PixelFormat,ColorChannel.Alpha,false);
			Effects.AdjustColors(this,color,(a,b)=>{ if ((a.R==b.R) && (a.G==b.G) && (a.B==b.B)) { a.A=0; } return a; });
		}

		#endregion

		#region private

		private protected override void SetPixelFormat(PixelFormat format) {
			DateTime timestamp=System.DateTime.Now;
			if (format==null) throw new NullReferenceException(StringTable.Get(1990423704));
			// Palette formats are rejected.
			if (format.Palette!=null) throw new Exception(StringTable.Get(1990423725));
			var frame=GetFrame();
			// If the formats are equivalent, only the descriptor is replaced and no pixel
			// conversion is done.
			if (frame.pixelFormat.IsEquivalentTo(format)) {
				frame.pixelFormat=format;
				return;
			}
			var originalPixMap=Rasterize();
			originalPixMap.RemoveAllDecodingStreamFilters();
			if (format.ColorSpace!=ColorSpaceHelper.GetColorSpace(originalPixMap))
				originalPixMap.SetColorSpaceAndBlank(new ColorSpace4(_doc.objects,(ColorSpaceKind)format.ColorSpace));
			if (format.BitsPerComponent!=originalPixMap.bitsPerComponent)
				originalPixMap.SetBitsPerComponent(format.BitsPerComponent);
			frame.pixelFormat=format;
			ActivityTracer.Trace(ActivityKind.CanvasLog,_log.Id,StringTable.Get(1990423774),timestamp,_log.Count++);
		}
		
		#endregion

		#region safety
		
		/// <summary>
		/// Locks the bitmap.
		/// </summary>
		/// <param name="flags">Specifies whether to allow writing to the Bitmap.
		/// </param>
		/// <param name="rect">The area to lock.
		/// </param>
		/// <param name="format">The pixel format to use.
		/// </param>
		/// <returns>
		/// A BitmapData object.
		/// </returns>
		public BitmapData LockBits(ImageLockMode flags, Rectangle rect, PixelFormat format) {
			DateTime timestamp=System.DateTime.Now;
			if (format==null) throw new NullReferenceException(StringTable.Get(1990423704));
			if ((rect.Right>Width) || (rect.Bottom>Height)) throw new ArgumentOutOfRangeException(StringTable.Get(1990423796),rect,StringTable.Get(1990276219));
			// Locking in a format that differs from the bitmap's own works on a separate pixmap
			// (PageToPixMap). The in-place path uses the live raster, so converting it here would
			// change the bitmap itself.
			bool needsCopy=!format.IsEquivalentTo(PixelFormat);
			bool writable=(flags!=0);
			var pixmap=needsCopy?PageToPixMap():Rasterize();
			if (!pixmap.RefersToPageContent()) throw new Exception(StringTable.Get(1990276304));
			pixmap.RemoveAllDecodingStreamFilters();
			if (format.ColorSpace!=ColorSpaceHelper.GetColorSpace(pixmap))
				pixmap.SetColorSpaceAndBlank(new ColorSpace4(_doc.objects,(ColorSpaceKind)format.ColorSpace));
			if (format.BitsPerComponent!=pixmap.bitsPerComponent)
				pixmap.SetBitsPerComponent(format.BitsPerComponent);
			// Reorders the channels from the pixmap's natural order into the order the caller
			// asked for. UnlockBits applies the reverse shuffle.
			pixmap.ApplyShuffle(
				Array.ConvertAll(new PixelFormat(ColorSpaceHelper.GetColorSpace(pixmap),pixmap.bitsPerComponent).Channels,(a)=>(int)a),
				Array.ConvertAll(format.Channels,(a)=>(int)a));
			var data=new BitmapData(pixmap,format);
			data.IsCopy=needsCopy;
			data.IsWriteable=writable;
			// The crop is applied last, after the conversions, so the offsets use the final Step
			// and Stride.
			data.Crop(rect);
			ActivityTracer.Trace(ActivityKind.CanvasLog,_log.Id,StringTable.Get(1990423807),timestamp,_log.Count++);
			return data;
		}
		
		/// <summary>
		/// Unlocks the bitmap from memory.
		/// </summary>
		/// <param name="data">
		/// The BitmapData object to unlock.
		/// </param>
		/// <exception cref="NullReferenceException">
		/// <em>data</em> is null.
		/// </exception>
		public void UnlockBits(BitmapData data) {
			DateTime timestamp=System.DateTime.Now;
			if (data==null) throw new NullReferenceException(StringTable.Get(1990468703));
			if (data.PixMap!=null) {
				// A read-only copy never needs to be written back; only live pixmaps or writable
				// copies take this path.
				if ((!data.IsCopy) || data.IsWriteable) {
					var originalPixMap=data.PixMap;
					var newPixMap=data.IsCopy?Rasterize():originalPixMap;
					if ((originalPixMap!=newPixMap) && (!newPixMap.RefersToPageContent()))
						throw new Exception(StringTable.Get(1990276304));
					var sourcePixelFormat=new PixelFormat(ColorSpaceHelper.GetColorSpace(data.PixMap),data.PixMap.bitsPerComponent);
					// Undoes the channel shuffle from LockBits, with the arguments in the opposite
					// order.
					originalPixMap.ApplyShuffle(
						Array.ConvertAll(data.PixelFormat.Channels,(a)=>((int)a)),
						Array.ConvertAll(sourcePixelFormat.Channels,(a)=>((int)a)));
					if (data.PixelFormat.ColorSpace!=this.PixelFormat.ColorSpace)
						originalPixMap.SetColorSpaceAndBlank(new ColorSpace4(_doc.objects,(ColorSpaceKind)this.PixelFormat.ColorSpace));
					if (data.PixelFormat.BitsPerComponent!=this.PixelFormat.BitsPerComponent)
						originalPixMap.SetBitsPerComponent(this.PixelFormat.BitsPerComponent);
					if (originalPixMap!=newPixMap) {
						var pixelFormat=new PixelFormat(ColorSpaceHelper.GetColorSpace(newPixMap),newPixMap.bitsPerComponent);
						var source=new BitmapData(newPixMap,pixelFormat);
						// The copy is written back into the current raster, so its size must still
						// match the size it had when it was locked.
						if ((data.OriginalSize.Width!=source.Width) ||
							(data.OriginalSize.Height!=source.Height))
							throw new Exception(StringTable.Get(1990421262));
						BitmapData.CopyData(data,source);
						if (originalPixMap.metadata!=null) {
							// The metadata moves to the live pixmap and is removed from the copy,
							// so that releasing the copy below does not take it with it.
							newPixMap.metadata=originalPixMap.metadata;
							originalPixMap.metadata=null;
						}
					}
					GC.KeepAlive(originalPixMap);
					GC.KeepAlive(newPixMap);
				}
				// Copies are detached pixmaps. Their width and height properties are set to zero
				// and their data is released, so they do not keep the pixel memory alive.
				if (data.IsCopy) {
					var properties=data.PixMap.properties;
					WebAlvetor.IG.Atoms.Atom.SetDictItem(properties,StringTable.Get(1990504587),new AtomValue(0));
					WebAlvetor.IG.Atoms.Atom.SetDictItem(properties,StringTable.Get(1990504607),new AtomValue(0));
					data.PixMap.ReleaseData();
				}
			}
			data.Dispose();
			ActivityTracer.Trace(ActivityKind.CanvasLog,_log.Id,StringTable.Get(1990421304),timestamp,_log.Count++);
		}

		#endregion
		}
	
	/// <summary>
	/// Stores information about a locked Bitmap.
	/// </summary>
	public partial class BitmapData : IDisposable {

		#region constructors

		internal BitmapData(PixMap pm, PixelFormat format) {
			this.PixMap=pm;
			_stm=GetRawData();
			if (_stm==null) throw new Exception(StringTable.Get(1990276351));
			Width=pm.width;
			Height=pm.height;
			// Step is bits per pixel, and Stride rounds each row up to whole bytes. For example, 3
			// channels at 8 bits over 5 pixels gives Step 24 and Stride 15; 1 channel at 1 bit
			// over 10 pixels gives Stride 2.
			Step=(format.Channels.Length*format.BitsPerComponent);
			Stride=((pm.width*Step+7)/8);
			// The raw buffer must hold exactly Stride*height bytes with no row padding beyond the
			// byte rounding. Otherwise the offsets computed from Stride would not match the data.
			if (Stride*pm.height!=_stm.size) throw new Exception(StringTable.Get(1990273831));
			PixelFormat=format;
			OriginalSize=new Size(Width,Height);
		}

		#endregion
		#region crop

		/// <exclude/>
		internal void Crop(Rectangle rect) {
			int x1=Math.Min(rect.Left,rect.Right);
			int y1=Math.Min(rect.Top,rect.Bottom);
			int x2=Math.Max(rect.Left,rect.Right);
			int y2=Math.Max(rect.Top,rect.Bottom);
			if ((x1<0) || (y1<0) || (x2>Width) || (y2>Height))
				throw new ArgumentOutOfRangeException(StringTable.Get(1990421321),rect,StringTable.Get(1990276219));
			// The crop origin must start on a byte boundary, because _offset is a whole byte
			// count. For example, with a Step of 4, x1 must be even.
			if ((x1*Step)%8!=0)
				throw new ArgumentException(StringTable.Get(1990273894));
			// Width and Height shrink to the crop size, while Stride keeps the full row length of
			// the uncropped buffer.
			_offset=Stride*y1+Step*x1/8;
			Width=x2-x1; Height=y2-y1;
		}

		#endregion
		#region disposal
		
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private protected virtual void Dispose(bool disposing) {
			if (_disposed) return;
			if (disposing) {
				if (_stm!=null) {
					_stm.Dispose();
					_stm=null;
				}
				this.PixMap=null;
				this.Height=this.Stride=this.Step=this.Width=0;
				this.PixelFormat=null;
			}
			_disposed=true;
			GC.KeepAlive(PixMap);
		}
		
		#endregion
		#region properties

		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal PixMap PixMap { get; set; }
		
		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool IsCopy { get; set;}

		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool IsWriteable { get; set; }

		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Size OriginalSize { get; private set; }

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _disposed;

		/// <exclude/>
		public int Width { get; private set; }

		/// <exclude/>
		public int Height { get; private set; }

		/// <exclude/>
		public int Step { get; private set; }

		/// <exclude/>
		public int Stride { get; private set; }
		
		/// <exclude/>
		internal uint Size { get { return _stm.size-(uint)_offset; } }

		/// <exclude/>
		public PixelFormat PixelFormat { get; private set; }

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _offset;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private NativeHandle _stm;

		#endregion	
		#region methods

		/// <summary>
		/// Gets the color of a pixel.
		/// </summary>
		/// <param name="x">
		/// The column.
		/// </param>
		/// <param name="y">
		/// The row.
		/// </param>
		/// <returns>
		/// The color of the pixel.
		/// </returns>
		public Color GetPixel(int x, int y) {
			if ((x<0) || (x>=Width))
				throw new System.ArgumentOutOfRangeException(StringTable.Get(1990421340));
			if ((y<0) || (y>=Height))
				throw new System.ArgumentOutOfRangeException(StringTable.Get(1990421351));
			// i is the bit offset of the pixel within its row; row and bit then become the byte
			// and bit cursor that ReadBits advances channel by channel.
			int i=Step*x;
			int row=(y*Stride+i/8);
			int bit=(i%8);
			// max is the largest channel value, so each value is normalised to the range 0 to 1.
			// For example, 8 bits gives max 255 and 128 maps to about 0.502.
			int max=(1<<this.PixelFormat.BitsPerComponent)-1;
			var ptr=Scan0;
			var result=new Color() { ColorSpace=this.PixelFormat.ColorSpace };
			for (i=0; i<this.PixelFormat.Channels.Length; i++) {
				uint value=ReadBits(ptr,this.PixelFormat.BitsPerComponent,ref row,ref bit);
				result.SetChannel(this.PixelFormat.Channels[i],((double)value)/max);
			}
			return result;
		}

		/// <summary>
		/// Sets the color of a pixel.
		/// </summary>
		/// <param name="x">
		/// The column.
		/// </param>
		/// <param name="y">
		/// The row.
		/// </param>
		/// <param name="color">
		/// The new color of the pixel.
		/// </param>
		public void SetPixel(int x, int y, Color color) {
			if ((x<0) || (x>=Width))
				throw new System.ArgumentOutOfRangeException(StringTable.Get(1990421354));
			if ((y<0) || (y>=Height))
				throw new System.ArgumentOutOfRangeException(StringTable.Get(1990421373));
			int i;
			int bit_index=Step*x;
			int byte_index=(y*Stride+bit_index/8);
			bit_index%=8;
			int max=(1<<this.PixelFormat.BitsPerComponent)-1;
			var ptr=Scan0;
			for (i=0; i<this.PixelFormat.Channels.Length; i++) {
				double? component=color.GetChannel(this.PixelFormat.Channels[i]);
				// A channel the color does not carry is skipped rather than written, so the
				// existing bits stay as they are. WriteBits later folds the excess bitIndex into
				// byte_index.
				if (component==null) bit_index+=this.PixelFormat.BitsPerComponent;
				else {
					// Rounds to the nearest step and clamps, so components outside 0 to 1 saturate
					// instead of spilling into neighbouring bits.
					int value=AngleConverter.Clamp((int)Math.Round(component.Value*max),0,max);
					WriteBits(ptr,this.PixelFormat.BitsPerComponent,ref byte_index,ref bit_index,(uint)value);
				}
			}			
		}

		/// <exclude/>
		public int ReadBits(int offset, int count) {
			// offset is a bit offset, so the end bit is rounded up to whole bytes before it is
			// compared with Size, which is a byte count.
			if ((offset<0) || ((offset+count+7)/8>Size))
				throw new ArgumentOutOfRangeException(StringTable.Get(1990421376),offset,StringTable.Get(1990421387));
			if ((count<0) || (count>32))
				throw new ArgumentOutOfRangeException(StringTable.Get(1990421439),count,StringTable.Get(1990421442));
			// Splits the bit offset into a byte index and a bit within that byte. For example,
			// offset 19 gives byte 2, bit 3.
			int byte_index=offset/8;
			int bit_index=offset%8;
			uint result=ReadBits(Scan0,count,ref byte_index,ref bit_index);
			return (int)result;
		}

		/// <summary>
		/// Reads bitsToRead bits most-significant-bit first and advances byteIndex/bitIndex past
		/// them, so successive calls walk packed channels in order. A bitIndex of 8 or more is
		/// first folded into byteIndex; for example byteIndex 2, bitIndex 11 becomes byteIndex 3,
		/// bitIndex 3.
		/// </summary>
		internal static unsafe uint ReadBits(IntPtr ptr, int bitsToRead, ref int byteIndex, ref int bitIndex) {
			uint result=0;
			var data=(byte*)ptr;
			// Fast path for a byte-aligned 8-bit read. It must come before the normalisation below
			// because it only triggers when bitIndex is exactly 0.
			if ((bitIndex==0) && (bitsToRead==8)) return data[byteIndex++];
			if (bitIndex>=8) {
				byteIndex+=(bitIndex/8);
				bitIndex%=8;
			}
			result=0;
			byte byte_value=data[byteIndex];
			for (int i=0; i<bitsToRead; i++) {
				result=(result<<1);
				if ((byte_value&(0x80>>bitIndex))!=0) result|=1;
				bitIndex+=1;
				if (bitIndex==8) {
					byteIndex+=1;
					bitIndex=0;
					// Once the last bit of a byte is consumed, the next byte is loaded only when
					// more bits remain, so a read that ends exactly on a byte boundary touches no
					// byte past the requested bits.
					if (i+1<bitsToRead) byte_value=data[byteIndex];
				}
			}
			return result;
		}

		/// <exclude/>
		internal static unsafe void WriteBits(IntPtr ptr, int bitsToWrite, ref int byteIndex, ref int bitIndex, uint value) {
			byte* data=(byte*)ptr;
			if ((bitIndex==0) && (bitsToWrite==8)) { data[byteIndex++]=(byte)value; return; }
			if (bitIndex>=8) {
				byteIndex+=(bitIndex/8);
				bitIndex%=8;
			}
			byte byte_value=data[byteIndex];
			for (int i=0; i<bitsToWrite; i++) {
				byte mask=(byte)(1<<(7-bitIndex));
				if ((value&(1<<((bitsToWrite-1)-i)))!=0) byte_value=(byte)(byte_value|mask);
				else byte_value=(byte)(byte_value&~mask);
				bitIndex+=1;
				if (bitIndex==8) {
					// A completed byte is stored immediately and the next byte is preloaded. Only
					// the trailing partial byte is written back after the loop.
					data[byteIndex++]=byte_value;
					bitIndex=0;
					byte_value=data[byteIndex];
				}
			}
			// Flushes the last byte only when it was partly filled. When bitIndex is 0 it was
			// already stored inside the loop.
			if (bitIndex!=0) data[byteIndex]=byte_value;
		}

		private NativeHandle GetRawData() {
			if (_disposed) return null;
			return PixMap.GetRawDataWithGuarantee(false);
		}

		/// <summary>
		/// Copies one bitmap into another.
		/// </summary>
		/// <param name="src">
		/// The source bitmap.
		/// </param>
		/// <param name="dst">
		/// The target bitmap.
		/// </param>
		/// <returns>
		/// The number of bytes copied.
		/// </returns>
		internal static uint CopyData(BitmapData src, BitmapData dst) {
			uint total=0;
			using (var srcData=src.GetRawData()) {
				using (var dstData=dst.GetRawData()) {
					// Copies only the smaller of the two buffers, so a size mismatch truncates the
					// copy instead of overrunning. The caller checks the dimensions before calling
					// this.
					total=Math.Min(srcData.size,dstData.size);
					NativeFileApi.CopyMemory(dstData.handle,srcData.handle,total);
				}
			}
			GC.KeepAlive(src);
			GC.KeepAlive(dst);
			return total;
		}

		#endregion
		}

	/// <summary>
	/// Abstract base class for system brushes.
	/// </summary>
	public abstract class Brush : IDisposable {

		#region owner data

		/// <exclude/>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal ObjectCloner _root;

		#endregion
		#region public abstract

		/// <returns>
		/// A deep copy of this object.
		/// </returns>
		public abstract Brush Clone();

		#endregion
		#region memory

		private Brush() { }

		internal Brush(ObjectCloner brush) {
			_root=brush;
		}

		/// <exclude/>
		public void Dispose() {
		}

		internal virtual void Push() {
		}

		#endregion
		}
		
	}
