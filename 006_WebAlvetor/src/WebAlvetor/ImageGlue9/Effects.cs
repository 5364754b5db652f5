using System;

namespace WebAlvetor.ImageGlue9 {

	/// <summary>
	/// <c>Effects</c> is a static class the contains methods that modify the contents of a <c>Bitmap</c> using effects like Gaussian Blur.
	/// </summary>
	/// <remarks>
	/// See the 'Getting Started' section for more information on development with ImageGlue.NET 9.
	/// </remarks>
	public static class Effects {

		/// <summary>
		/// Each component is stored as a 0..1 fraction here, so 1 - value mirrors it; 0.2 becomes
		/// 0.8. Returning true makes every pixel count as changed.
		/// </summary>
		private static bool InvertColor(ref Color color) {
			for (int i = 0; i < color.Components; i++) {
				color[i] = 1 - color[i];
			}
			return true;
		}

		/// <summary>
		/// Invert the colors of the original bitmap.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		public static void Invert(Bitmap bitmap) {
			// Every public effect follows this pattern: time the call and write one log entry in
			// finally, so the entry is written whether the effect succeeds, returns early or
			// throws, and the log sequence always advances.
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			AdjustColors<object>(bitmap,InvertColor,null,null);
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"Invert",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Modify the original bitmap by setting alpha gradient. Useful when you need to erase a portion of the image.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="alphaBitmap">A bitmap containing a desired alpha gradient.</param>
		public static void SetAlpha(Bitmap bitmap, Bitmap alphaBitmap){
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			// The alpha image is added to the document and then the temporary raster is disposed
			// in finally; the added copy stays owned by the document and becomes the soft mask.
			var _this=bitmap.Rasterize();
			PixMap alphaImage=null;
			var alpha=alphaBitmap.PageToRasterXImage();
			try {
				int index=bitmap._doc.AddImageObject(alpha,false,true,true);
				alphaImage=(bitmap._doc.IndirectObjectStore[index]) as PixMap;
			} finally {
				if (alpha!=null) ((IDisposable)alpha).Dispose();
			}

			alphaImage.Normalize();
			// An image mask and a soft mask are not kept together, so the old image mask is
			// cleared before the new soft mask is set; the frame background is cleared as well.
			_this.ImageMask=null;
			_this.SoftMask=alphaImage;
			bitmap.GetFrame().Source=null;
			bitmap.ToCanvas().NeedsRender=true;
			bitmap.Generation++;
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"SetAlpha",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Modify the original bitmap alpha setting all pixels to a specific alpha value. Specify <c>null</c> to reset alpha.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="alphaValue">Alpha value to set. Must be between 0 and 255. Specify <c>null</c> to reset alpha.</param>
		public static void SetAlpha(Bitmap bitmap,double? alphaValue) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			var _this=bitmap.Rasterize();
			if (alphaValue!=null) {
				// The value is clamped to 0..255, so 300 is treated as 255 and -10 as 0 rather
				// than rejected.
				double alpha=Math.Max(Math.Min(alphaValue.Value,255),0);
				_this.SetConstantAlpha(alpha);
			} else {
				_this.ImageMask=null;
				_this.SoftMask=null;
				_this.Matte=null;
			}
			bitmap.ToCanvas().NeedsRender=true;
			bitmap.Generation++;
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"SetAlpha",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Modify the original bitmap by reducing the number of colors using a <c>ColorPaletteType</c>.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="palette"><c>ColorPaletteType</c> representing color space, data and size.</param>
		/// <param name="dither">Attempt to improve the visual quality of images with low color counts.</param>
		public static void ReduceColors(Bitmap bitmap,ColorPaletteType palette,bool dither) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
				// The null check is inside the try so the failed call is still logged.
				if (palette==null) throw new ArgumentNullException("palette");
				var _this=bitmap.Rasterize();
				// The palette is applied to 8 bits per component in RGB, so depth and colour space
				// are converted first when they differ.
				if (_this.BitsPerComponent!=8) {
					_this.ConvertBitsPerComponent(8);
				}

				if (ColorSpace.RGB!=ColorSpaceMapper.GetColorSpace(_this)) {
					var colorSpace=new ColorSpaceConverter(_this.ObjectSoup,ColorSpaceKind.DeviceRGB);
				_this.Convert(colorSpace);
				}


				_this.ReduceColors(palette.Encode(),palette.MaxSize,dither);
				bitmap.ToCanvas().NeedsRender=true;
				bitmap.Generation++;
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"ReduceColors",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Adjust colors in the original bitmap using a callback.
		/// </summary>
		/// <param name="bitmap">A bitmap is modified by the callback <c>ProcessColor</c>. The callback uses a <c>Color</c> reference.</param>
		/// <param name="action"><c>ProcessColor</c> callback that accepts a <c>Color</c> reference for each color in the bitmap.</param>
		public static void AdjustColors(Bitmap bitmap,ProcessColor action) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			AdjustColors<object>(bitmap,action,null,null);
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"AdjustColors",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Adjust colors in the original bitmap using a callback and a context reference.
		/// </summary>
		/// <typeparam name="T">Context type.</typeparam>
		/// <param name="bitmap">A bitmap is modified by the callback <c>Func</c>. The callback uses a <c>Color</c> reference.</param>
		/// <param name="context">A context that is passed to the callback. It can be used to hold sppporting data.</param>
		/// <param name="func"><c>Func</c> callback that accepts a <c>Color</c> reference and returns a new <c>Color</c> value for each color in the bitmap.</param>
		public static void AdjustColors<T>(Bitmap bitmap,T context,Func<Color,T,Color> func) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			AdjustColors(bitmap,null,func,context);
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"AdjustColors",_start,_log.Sequence++);
			}
		}

		private static void AdjustColors<T>(Bitmap bitmap,ProcessColor action1,Func<Color,T,Color> action2,T context) {
			// Both public overloads route here, so null checks are done once; a missing bitmap or
			// a missing callback of either kind both raise NullReferenceException.
			if (bitmap==null) throw new NullReferenceException();
			if (action1==null && action2==null) throw new NullReferenceException();
			BitmapData bd=null;
			try {
				bool colorSetChange=false;
				bd=bitmap.LockBits(ImageLockMode.ReadWrite,bitmap.Bounds,bitmap.PixelFormat);
				var pf=bd.PixelFormat;
				int channels=pf.Channels.Length;
				int bpc=pf.BitsPerComponent;
				// size is the largest raw channel value for the component depth, so channels are
				// normalised to 0..1 on read and scaled back on write; with bpc 8 it is 255, so a
				// raw 128 reads as about 0.502 and 0.502 writes back as 128.
				double size=(1<<bpc)-1;
				Color color=new Color(bd.PixelFormat.ColorSpace);
				for (int y = 0;y<bd.Height;y++) {
					int j=y*bd.Stride;
					int offset = 0;
					for (int x = 0;x<bd.Width;x++) {
						// jOrig and offsetJ keep the pixel's start position because the read loop
						// advances j and offset; the write loop must start from the same bits to
						// overwrite this pixel in place.
						int jOrig=j;
						int offsetJ = offset;
						for(int k = 0; k < channels; k++) {
							// j and offset are carried across pixels rather than recomputed, so
							// the bit cursor runs through the whole row; only j is reset per row
							// from the stride, so padding at the end of a row is never touched.
							uint _v = BitmapData.ReadBits(bd.Scan0, bpc, ref j, ref offset);
							color.SetChannel(pf.Channels[k], _v / size);
						}

							if (action1!=null) {
								// When the ProcessColor callback returns false the pixel is left
								// unwritten, and it does not count as a change.
								if (!action1(ref color)) continue;
							} else {
								color=action2(color,context);
							}
							colorSetChange=true;
						for(int k = 0; k < channels; k++) {
							// A channel that has no value is written as zero; Math.Round rounds
							// half to even, so 0.5 of a step does not always round up.
							uint _v = (uint)Math.Round(Math.Max(Math.Min(color.GetChannel(pf.Channels[k]).GetValueOrDefault(), 1.0), 0.0) * size);
							BitmapData.WriteBits(bd.Scan0, bpc, ref jOrig, ref offsetJ, _v);
						}
					}
				}
				// The canvas is only marked for rendering and the generation bumped when at least
				// one pixel was written back.
				if (colorSetChange) {
					bitmap.ToCanvas().NeedsRender=true;
					bitmap.Generation++;
				}
			} finally {
				// UnlockBits runs even when a callback throws, so the bits are never left locked;
				// pixels written before the exception stay changed.
				if (bd!=null) bitmap.UnlockBits(bd);
			}
		}

		/// <summary>
		/// Apply a levels adjustment, effectively rescaling the histogram so that the visible range becomes the full range of image values.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="clip">Specify a percent between 0 and 100 to clip the lightest and darkest portions of the histogram.</param>
		public static void AutoLevels(Bitmap bitmap,double? clip) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			var _this=bitmap.Rasterize();
			ImageEffect effect=null;
			try{
				effect=new ImageEffect("AutoLevels");


				// With no clip given, 0.5 percent is clipped at each end of the histogram.
				effect.GetParameters()["Channel"].SetFirstKerning(clip??0.5);
				effect.Apply(_this);
			} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"AutoLevels",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Modify the brightness of a bitmap by adding a value to its color components.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="amount">Brightness amount. Valid range is -255&#x2013;255. Zero represents unmodified images.</param>
		public static void Brightness(Bitmap bitmap,double amount) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
				// An amount that is effectively zero returns before rasterizing, so the bitmap is
				// left untouched; the call is still logged.
				if (MathUtil.IsNearMinimum(amount)) return;
				var _this=bitmap.Rasterize();
				ImageEffect effect=null;
				try{
					effect=new ImageEffect("Brightness");


					effect.GetParameters()["Channel"].SetFirstKerning(amount);
					effect.Apply(_this);
				} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"Brightness",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Modify the contrast of a bitmap by expanding or contracting the histogram.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="amount">Contrast value. Zero represents unmodified images.</param>
		public static void Contrast(Bitmap bitmap,double amount) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
				if (MathUtil.IsNearMinimum(amount)) return;
				var _this=bitmap.Rasterize();
				ImageEffect effect=null;
				try{
					effect=new ImageEffect("Contrast");


					effect.GetParameters()["Channel"].SetFirstKerning(amount);
					effect.Apply(_this);
				} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"Contrast",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Modifies pixels in a bitmap by combining them with their neighbors using one or more weighting <c>Kernel</c>.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="kernels">One ore more <c>Kernel</c> that must all have the same <c>Size</c>.</param>
		public static void Convolution(Bitmap bitmap,Kernel[] kernels){
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			ImageEffect effect=null;
			try{
				// An empty array is a no-op, but a null array throws NullReferenceException.
				if (kernels.Length==0) return;
				// Every kernel is compared to the first, so all must share both size and anchor
				// because only the first one's size and anchor are passed to the effect.
				for (int i=1;i<kernels.Length;i++) {
					if (kernels[0].Size!=kernels[i].Size) throw new ArgumentException("All kernels must be the same size.");
				if (kernels[0].Anchor!=kernels[i].Anchor) throw new ArgumentException("All kernels must have the same anchor.");
				}

				// Kernel values are concatenated in array order into one flat list; with two 3x3
				// kernels the list holds 18 values and KernelCount is 2.
				var values=new System.Collections.Generic.List<double>();
				foreach (var kernel in kernels) {
					values.AddRange(kernel.Values);
				}

				var image=bitmap.Rasterize();
				effect=new ImageEffect("Convolution");


				effect.GetParameters()["Width"].SetFirstKerning(kernels[0].Size.Width);
			effect.GetParameters()["Height"].SetFirstKerning(kernels[0].Size.Height);
			effect.GetParameters()["AnchorX"].SetFirstKerning(kernels[0].Anchor.X);
			effect.GetParameters()["AnchorY"].SetFirstKerning(kernels[0].Anchor.Y);
			effect.GetParameters()["KernelCount"].SetFirstKerning(kernels.Length);
			effect.GetParameters()["Values"].SetKerningValues(values.ToArray());
				effect.Apply(image);
			} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"Convolution",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Despeckle a bitmap.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="threshold">Specify a threshold between 0 and 255. The recommended value is 20. 0 means single pixels will be removed. 255 means no change.</param>
		public static void Despeckle(Bitmap bitmap,double? threshold) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			var _this=bitmap.Rasterize();
			ImageEffect effect=null;
			try{
				effect=new ImageEffect("Despeckle");


				effect.GetParameters()["Threshold"].SetFirstKerning(threshold??20);
				effect.Apply(_this);
			} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"Despeckle",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// By equalizing the histogram of the image, we attempt to balance its color and contrast.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		public static void Equalize(Bitmap bitmap) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			var _this=bitmap.Rasterize();
			ImageEffect effect=null;
			try{
				effect=new ImageEffect("Equalize");


				effect.Apply(_this);
			} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"Equalize",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Gaussian Blur applied to a bitmap to either smooth noise or to make an image look partially out of focus.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="radius">Blur radius. Valid values start at 0.05. Larger brushes produce smoother but slower results.</param>
		public static void GaussianBlur(Bitmap bitmap,double radius) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
				// A radius that is effectively zero returns before rasterizing, leaving the bitmap
				// unchanged.
				if (MathUtil.IsNearMinimum(radius)) return;
				var _this=bitmap.Rasterize();
				ImageEffect effect=null;
				try{
					effect=new ImageEffect("GaussianBlur");


					effect.GetParameters()["Radius"].SetFirstKerning(radius);
					effect.Apply(_this);
				} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"GaussianBlur",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Calculate histograms for <c>Red</c>, <c>Green</c> and <c>Blue</c> color channels using the pixels in a bitmap.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <returns>Returns a <c>Dictionary</c> of double arrays containing histogram data with entries for <c>Red</c>, <c>Green</c> and <c>Blue</c>.</returns>
		public static System.Collections.Generic.Dictionary<ColorChannel,double[]> Histogram(Bitmap bitmap) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			var _this=bitmap.Rasterize();
			ImageEffect effect=null;
			try{
				effect=new ImageEffect("Histogram");


				effect.Apply(_this);
				var parameters=effect.GetParameters();
				// The histogram is read back from the effect's parameters before the effect is
				// disposed in finally.
				return new System.Collections.Generic.Dictionary<ColorChannel,double[]>{[ColorChannel.Red]=parameters["Red"].GetKerningValues(),[ColorChannel.Green]=parameters["Green"].GetKerningValues(),[ColorChannel.Blue]=parameters["Blue"].GetKerningValues()};
			} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"Histogram",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// The <c>Laplacian</c> filter performs a double derivative operation on an image and combines each pixel with the results.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="radius">Radius of processing.</param>
		public static void Laplacian(Bitmap bitmap,double radius) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
				if (MathUtil.IsNearMinimum(radius)) return;
				var _this=bitmap.Rasterize();
				ImageEffect effect=null;
				try{
					effect=new ImageEffect("Laplacian");


					effect.GetParameters()["Radius"].SetFirstKerning(radius);
					effect.Apply(_this);
				} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"Laplacian",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Redefining the black and white points in a bitmap, compressing or rescaling colors as required and optionally applying gamma adjustment.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="blackInput">Black input value. (0-255)</param>
		/// <param name="whiteInput">White input value. (1-255)</param>
		/// <param name="blackOutput">Black output value. (0-255)</param>
		/// <param name="whiteOutput">White output value. (0-255)</param>
		public static void Levels(Bitmap bitmap,double blackInput,double whiteInput,double blackOutput,double whiteOutput) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			var _this=bitmap.Rasterize();
			ImageEffect effect=null;
			try{
				effect=new ImageEffect("Levels");


				effect.GetParameters()["BlackInput"].SetFirstKerning(blackInput);
			effect.GetParameters()["WhiteInput"].SetFirstKerning(whiteInput);
			effect.GetParameters()["BlackOutput"].SetFirstKerning(blackOutput);
			effect.GetParameters()["WhiteOutput"].SetFirstKerning(whiteOutput);
				effect.Apply(_this);
			} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"Levels",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Apply a median filter to the original bitmap. The median filter is a powerful denoising tool.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="size">Size let the method know the footprint larger will denoise more. Typical values are 3,3 or 5,5 to 9,9.</param>
		/// <param name="anchor">Anchor is a point inside the footprint. Typical values are 1,1 for a size of 3,3 or 2,2 for a size of 5,5.</param>
		public static void Median(Bitmap bitmap,Size size,Point anchor) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
				// Size and anchor are checked before rasterizing, so an invalid footprint leaves
				// the bitmap unchanged; the anchor must lie inside the footprint, for example 0..2
				// on each axis for a 3x3 size.
				if (size.Width<=0 || size.Height<=0) throw new ArgumentOutOfRangeException("size");
				if (anchor.X<0 || anchor.X>=size.Width || anchor.Y<0 || anchor.Y>=size.Height) throw new ArgumentOutOfRangeException("anchor");
				var _this=bitmap.Rasterize();
				ImageEffect effect=null;
				try{
					effect=new ImageEffect("Median");


					effect.GetParameters()["Width"].SetFirstKerning(size.Width);
				effect.GetParameters()["Height"].SetFirstKerning(size.Height);
				effect.GetParameters()["AnchorX"].SetFirstKerning(anchor.X);
				effect.GetParameters()["AnchorY"].SetFirstKerning(anchor.Y);
					effect.Apply(_this);
				} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"Median",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Alter a bitmap to create a movement like 3D suggesting the image wobbling inwards toward the center.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="amount">Amount to pinch.</param>
		/// <param name="extent">Area to apply the pinch effect.</param>
		/// <param name="speed">Speed of time offset when used in animation. For animation. Each frame using the same legacy filter needs a slightly larger value.</param>
		public static void Pinch(Bitmap bitmap,double amount,double extent,double? speed) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			var _this=bitmap.Rasterize();
			ImageEffect effect=null;
			try{
				effect=new ImageEffect("Pinch");


				effect.GetParameters()["Channel"].SetFirstKerning(amount);
			effect.GetParameters()["Area"].SetFirstKerning(extent);
			// When no speed is given the effect defaults to 3 here; Ripple and Wave default to 6
			// and Twirl to 8.
			effect.GetParameters()["Option"].SetFirstKerning(speed??3);
				effect.Apply(_this);
			} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"Pinch",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Alter a bitmap to create a movement like 3D suggesting the image is on choppy water.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="height">The surface height value.</param>
		/// <param name="length">The surface 'waveness' that gradually gets larger towards the centre.</param>
		/// <param name="phase">The phase of the wave.</param>
		/// <param name="speed">Speed of time offset when used in animation. For animation. Each frame using the same legacy filter needs a slightly larger value.</param>
		public static void Ripple(Bitmap bitmap,double height,double length,double phase,double? speed) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			var _this=bitmap.Rasterize();
			ImageEffect effect=null;
			try{
				effect=new ImageEffect("Ripple");


				effect.GetParameters()["Height"].SetFirstKerning(height);
			effect.GetParameters()["Length"].SetFirstKerning(length);
			effect.GetParameters()["Phase"].SetFirstKerning(phase);
			effect.GetParameters()["Option"].SetFirstKerning(speed??6);
				effect.Apply(_this);
			} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"Ripple",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Apply a Laplacian-based high-pass filter to a bitmap.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		public static void Sharpen(Bitmap bitmap) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			var _this=bitmap.Rasterize();
			ImageEffect effect=null;
			try{
				effect=new ImageEffect("Sharpen");


				effect.Apply(_this);
			} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"Sharpen",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Alter a bitmap to create a movement like 3D suggesting the image spinning inwards toward the center.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="angle">Angle value.</param>
		/// <param name="extent">Area to apply the twirl effect.</param>
		/// <param name="speed">Speed of time offset when used in animation. For animation. Each frame using the same legacy filter needs a slightly larger value.</param>
		public static void Twirl(Bitmap bitmap,double angle,double extent,double? speed) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			var _this=bitmap.Rasterize();
			ImageEffect effect=null;
			try{
				effect=new ImageEffect("Twirl");


				effect.GetParameters()["Angle"].SetFirstKerning(angle);
			effect.GetParameters()["Area"].SetFirstKerning(extent);
			effect.GetParameters()["Option"].SetFirstKerning(speed??8);
				effect.Apply(_this);
			} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"Twirl",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Apply an unsharp mask to a bitmap to make edges and other high contrast regions appear more visible.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="radius">Radius of processing.</param>
		/// <param name="amount">Strength of the unsharp mask effect.</param>
		/// <param name="threshold">Threshold of the unsharp mask effect.</param>
		public static void UnsharpMask(Bitmap bitmap,double? radius,double? amount,double? threshold) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			var _this=bitmap.Rasterize();
			ImageEffect effect=null;
			try{
				effect=new ImageEffect("UnsharpMask");


				// Defaults when not given: radius 1.5, amount 60 and threshold 0.
				effect.GetParameters()["Radius"].SetFirstKerning(radius??1.5);
			effect.GetParameters()["Amount"].SetFirstKerning(amount??60);
			effect.GetParameters()["Threshold"].SetFirstKerning(threshold??0);
				effect.Apply(_this);
			} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"UnsharpMask",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// Alter a bitmap to create a movement like 3D suggesting the image ripples like disturbed liquid.
		/// </summary>
		/// <param name="bitmap">Frame or canvas to modify.</param>
		/// <param name="number">Number of wave sources to use.</param>
		/// <param name="lengthMin">Minimum wave length.</param>
		/// <param name="lengthMax">Maximum wave length.</param>
		/// <param name="heightMin">Minimum wave height.</param>
		/// <param name="heightMax">Maximum wave height.</param>
		/// <param name="speed">Speed of time offset when used in animation. For animation. Each frame using the same legacy filter needs a slightly larger value.</param>
		public static void Wave(Bitmap bitmap,int number,double lengthMin,double lengthMax,double heightMin,double heightMax,double? speed) {
			var _log=bitmap._log;
			var _start=DateTime.Now;
			try {
			var _this=bitmap.Rasterize();
			ImageEffect effect=null;
			try{
				effect=new ImageEffect("Wave");


				effect.GetParameters()["Disturbances"].SetFirstKerning(number);
			effect.GetParameters()["Shortest"].SetFirstKerning(lengthMin);
			effect.GetParameters()["Longest"].SetFirstKerning(lengthMax);
			effect.GetParameters()["Smallest"].SetFirstKerning(heightMin);
			effect.GetParameters()["Biggest"].SetFirstKerning(heightMax);
			effect.GetParameters()["Option"].SetFirstKerning(speed??6);
				effect.Apply(_this);
			} finally {if (effect!=null) effect.Dispose();}
			} finally {
			LogWriter.Write(LogWriter.LogKind.OperationLog,_log.Id,$"Wave",_start,_log.Sequence++);
			}
		}

		/// <summary>
		/// <c>Kernel</c> is a matrix of weighting values.
		/// </summary>
		[System.Diagnostics.DebuggerDisplay("{ToString()}")]
		public class Kernel {

			private Kernel(){}

			/// <summary>
			/// Create a new <c>Kernel</c>.
			/// </summary>
			/// <param name="size">Size of the new <c>Kernel</c>.</param>
			public Kernel(Size size) {
				if (size.Width<=0 || size.Height<=0) throw new ArgumentOutOfRangeException("size");
				this.Size=size;
				// The anchor defaults to the centre using integer division, so a 3x3 kernel
				// anchors at 1,1 and a 4x4 kernel at 2,2.
				Anchor=new Point(size.Width/2,size.Height/2);
				// Values are stored row by row, width times height long, all starting at zero.
				Values=new double[size.Width*size.Height];
			}

			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			internal double[] Values { get; private set; }

			public Size Size { get; private set; }
			public Point Anchor { get; private set; }

			/// <summary>
			/// Indexer for accessing/mutating a <c>Kernel</c>.
			/// </summary>
			/// <param name="x">x-value.</param>
			/// <param name="y">y-value.</param>
			public double this[int x,int y] {
				// The indexer maps x,y to x + width*y, so in a 3-wide kernel 2,1 is element 5; x
				// is not checked against width, so an out-of-range x reads a neighbouring row.
				get { return Values[x+Size.Width*y]; }
				set { Values[x+Size.Width*y]=value; }
			}

			public override string ToString() {
				var _this=new System.Text.StringBuilder();
				for (int i = 0;i<Size.Height;i++) {
					_this.Append("[");
					for (int j = 0;j<Size.Width;j++) {
						// Each row is printed as a bracketed list with three decimals and a
						// trailing comma per value.
						_this.Append($"{this[j,i]:0.000},");
					}
					_this.Append("]");
				}
				return _this.ToString();
			}
		}

		/// <summary>
		/// Return false to leave the pixel unchanged; the colour is passed by reference and written
		/// back only when true is returned.
		/// </summary>
		public delegate bool ProcessColor(ref Color color);
	}
}
