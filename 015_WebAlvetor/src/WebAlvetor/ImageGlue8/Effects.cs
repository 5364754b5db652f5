using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace WebAlvetor.ImageGlue8
{
    /// <summary>
    /// Exposes a set of image manipulation algorithms that can be called from ImageGlue.
    /// </summary>
    public static class Effects {
		/// <summary>A method delegate used by image manipulations to operate on colors.</summary>
		/// <seealso cref="AdjustColors(Bitmap, ProcessColor)"/>
        public delegate bool ProcessColor(ref Color color);
		/// <summary>
		/// Operates on normalized channel values in the range 0 to 1, so each channel maps to its
		/// complement, for example 0.25 becomes 0.75. Returning true tells the pixel loop to write
		/// the changed color back.
		/// </summary>
		private static bool InvertColor(ref Color color) {
            for(int i=0;i<color.Components;i++)
                color[i] = 1.0 - color[i];
		    return true;
		}
        /// <summary>Inverts all of the colors in a <see cref="Bitmap"/>.</summary>
        /// <param name="bitmap"><see cref="Bitmap"/> to invert.</param>
		public static void Invert(Bitmap bitmap) {
            // The start time is taken before the work so the finally block can report elapsed time
            // even when the operation throws.
            DateTime startTime = DateTime.Now;
            try {
                // Passes a ProcessColor delegate and no Func, so the private overload takes the
                // action branch and the context argument is unused.
                AdjustColors<object>(bitmap, InvertColor, null, null);
            } finally {
                // Log.Count is incremented after its value is passed, so each logged operation on
                // a bitmap receives the next sequence number.
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog, bitmap._log.OperationID, Messages.kLogEffectInvert, startTime, bitmap._log.Count++);
            }
		}


        /// <summary>Sets the alpha channel of a <see cref="Bitmap"/> using a second <see cref="Bitmap"/> as the mask.</summary>
        /// <param name="bitmap"><see cref="Bitmap"/> whose alpha you want to set.</param>
        /// <param name="alphaBitmap"><see cref="Bitmap"/> to use a the mask.</param>
        public static void SetAlpha(Bitmap bitmap, Bitmap alphaBitmap) {

            DateTime startTime = DateTime.Now;
            try {
                // The target must be rasterized first so there is a raster object whose mask
                // properties can be replaced.
                var raster = bitmap.Rasterize();
                PixMap alphaRaster = null;

                //place the alpha image as a dynamic image
                using(var alphaObj = alphaBitmap.PageToRasterXImage()) {

                    // The mask image is placed into the same document as the target, so the soft
                    // mask refers to an object owned by that document.
                    int alphaId = bitmap._doc.PlaceNewImage(alphaObj, false, true, true);
                    // The cast yields null if the placed object is not a PixMap, and the Invert
                    // call below would then throw.
                    alphaRaster = bitmap._doc.Objects[alphaId] as PixMap;

                } //end using
                
                //invert it
                alphaRaster.Invert();

                //connect it to our current image
                raster.Mask = null;
                // Any hard mask is cleared before the soft mask is assigned, so only the new soft
                // mask governs transparency.
                raster.SoftMask = alphaRaster;

                // The cached mask on the frame is dropped so it is rebuilt from the new soft mask
                // instead of the old one.
                bitmap.GetFrame().CachedMask = null;

                //make sure we force a call to auto rasterize, since
                //modifying the parameters of an object does not alter
                //its generation
                bitmap.ToCanvas().InlineImage = true;
                // Changing the raster's parameters does not change its generation, so the counter
                // is bumped by hand to force a fresh rasterize.
                bitmap.Generation++;
            }
            finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog,
                    bitmap._log.OperationID, Messages.kLogEffectSetAlphaFromBitmap,
                    startTime, bitmap._log.Count++);
            }

        }



        /// <summary>Sets the overall transparency of a <see cref="Bitmap"/>.</summary>
        /// <param name="bitmap"><see cref="Bitmap"/> whose alpha you want to set.</param>
        /// <param name="alphaValue">A value between 0 and 255, or a value of null to remove the alpha channel.</param>
        public static void SetAlpha(Bitmap bitmap, double? alphaValue) {

            DateTime startTime = DateTime.Now;
            try {
                // Rasterizing first gives a raster whose opacity or alpha data can be changed
                // directly.
                var raster = bitmap.Rasterize();

                //set the alpha if a value was given
                if(alphaValue.HasValue) {

                    //make sure the alpha values are valid
                    double alpha = Math.Max(Math.Min(alphaValue.Value, 255.0), 0.0);

                    //set the overall alpha of the image
                    raster.SetOpacity(alpha);

                }

                //remove the alpha if null was passed
                else {

                    //clear the image alpha
                    raster.Mask = null;
                    // All three alpha sources are cleared together, since leaving any one of them
                    // set would keep some transparency.
                    raster.SoftMask = null;
                    raster.AlphaData = null;

                    bitmap.GetFrame().CachedMask = null;

                }

                //make sure we force a call to auto rasterize, since
                //modifying the parameters of an object does not alter
                //its generation; this follows both setting and removing the alpha
                bitmap.ToCanvas().InlineImage = true;
                bitmap.Generation++;

            }
            finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog,
                    bitmap._log.OperationID, Messages.kLogEffectSetAlphaFromOpacity,
                    startTime, bitmap._log.Count++);
            }

        }


        /// <summary>Reduces the number of colors in a <see cref="Bitmap"/>.</summary>
        /// <param name="bitmap"><see cref="Bitmap"/> whose colors you want to reduce.</param>
        /// <param name="palette">Contains a list of colors you want to match.</param>
        /// <param name="dither">
        /// Indicates whether to dither the indexing operation, producing a smoother looking
        /// image at the cost of noise.
        /// </param>
        public static void ReduceColors(Bitmap bitmap, ColorPaletteType palette, bool dither) {

            DateTime startTime = DateTime.Now;
            try {

                // The palette is checked before rasterizing, so a null palette throws without
                // changing the bitmap.
                if(palette == null)
                    throw new ArgumentNullException(Messages.kCustomErrorInvalidColorPalette, Messages.kCustomErrorMustProvideColorPalette);

                // The raster is converted to 8 bits per component and to DeviceRGB before
                // indexing, and each conversion runs only when needed.
                var raster = bitmap.Rasterize();

                //make sure the bitmap is in 8bit format
                if(raster.BitsPerComponent != 8)
                    raster.AsBitDepth(8);

                //make sure the image is in the right color space
                if(ColorSpace.RGB != ColorSpaceHelper.GetColorSpace(raster))
                    raster.ChangeDeviceColorSpace(new ColorSpace4(raster.Context, ColorSpaceKind.DeviceRGB));

                //apply the palette
                raster.RenderToIndexed(palette.Encode(), palette.MaxSize, dither);

                //make sure we force a call to auto rasterize, since
                //modifying the parameters of an object does not alter
                //its generation
                bitmap.ToCanvas().InlineImage = true;
                // Indexing changes the raster's data, so the generation is bumped to make the
                // bitmap re-render.
                bitmap.Generation++;

            }
            finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog, 
                    bitmap._log.OperationID, Messages.kLogEffectReduceColorsWithOptions,
                    startTime, bitmap._log.Count++);
            }
            
        }






        /// <summary>Apply a custom algorithm to every color in an <see cref="Bitmap"/>.</summary>
        /// <param name="bitmap"><see cref="Bitmap"/> to process.</param>
        /// <param name="action">A delegate that is called for each <see cref="Color"/> in the provided <see cref="Bitmap"/>.</param>
        public static void AdjustColors(Bitmap bitmap, ProcessColor action) {

            DateTime startTime = DateTime.Now;
            try {
                // Passes the delegate with a null Func, so the private overload uses the action
                // path, where returning false skips writing that pixel.
                AdjustColors<object>(bitmap, action, null, null);
            } finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog, bitmap._log.OperationID, Messages.kLogEffectAdjustColors, startTime, bitmap._log.Count++);
            }

        }



        /// <summary>Apply a custom algorithm to every color in an <see cref="Bitmap"/>.</summary>
        /// <typeparam name="T">A context parameter that is passed to <paramref name="func"/>.</typeparam>
        /// <param name="bitmap"><see cref="Bitmap"/> to process.</param>
        /// <param name="context">A context parameter passed to <paramref name="func"/>.</param>
        /// <param name="func">Generates modified colors.</param>
	    public static void AdjustColors<T>(Bitmap bitmap, T context, Func<Color, T, Color> func)
        {

            DateTime startTime = DateTime.Now;
            try {
                // The argument order differs from the public overload; here the action is null and
                // the context is passed last.
                AdjustColors<T>(bitmap, null, func, context);
            } finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog, bitmap._log.OperationID, Messages.kLogEffectAdjustColors, startTime, bitmap._log.Count++);
            }
        }



        /// <summary>
        /// Exactly one of action and func is expected. When both are given, action wins and func is
        /// ignored.
        /// </summary>
        private static void AdjustColors<T>(Bitmap bitmap, ProcessColor action, Func<Color, T, Color> func, T context) {

            // Both checks throw NullReferenceException instead of ArgumentNullException, so
            // callers catching argument exceptions will not see them.
            if(bitmap == null)
                throw new NullReferenceException(Messages.kCustomErrorBitmapIsNull);
            if(action == null && func == null)
                throw new NullReferenceException(Messages.kCustomErrorNoColorAdjustment);

            // Data stays null until LockBits succeeds, so the finally block unlocks only a lock
            // that was really taken.
            BitmapData data = null;
            try {
                bool changed = false;
                data = bitmap.LockBits(ImageLockMode.ReadWrite, bitmap.Bounds, bitmap.PixelFormat);
                PixelFormat format = data.PixelFormat;
                int channels = format.Channels.Length;
                int bits = format.BitsPerComponent;
                // The largest raw channel value is used to normalize, for example 8 bits gives
                // 255, so a raw value of 128 reads as about 0.502.
                double maxValue = (1 << bits) - 1;
                // A single Color instance is reused for every pixel, and each channel is
                // overwritten before use.
                Color color = new Color(data.PixelFormat.ColorSpace);

                for(int y=0;y<data.Height;y++) {
                    // Each row starts at y times Stride, because rows can be padded past Width
                    // times the pixel size.
                    int readByte = y * data.Stride;
                    int readBit = 0;
                    for(int x=0;x<data.Width;x++) {
                        // The write cursor is saved before reading, so the modified pixel is
                        // written over the same bits that were just read.
                        int writeByte = readByte;
                        int writeBit = readBit;

                        //read the pixel
                        for(int c=0;c<channels;c++) {
                            // ReadBits advances the byte and bit cursors, which allows packed
                            // formats below 8 bits per component.
                            uint value = BitmapData.ReadBits(data.Scan0, bits, ref readByte, ref readBit);
                            color.SetChannel(format.Channels[c], value / maxValue);
                        }

                        //adjust the color
                        if(action != null) {
                            // When the action returns false the write-back is skipped. The read
                            // cursor has already moved past this pixel, so the next pixel is still
                            // aligned.
                            if(!action(ref color))
                                continue;
                        }
                        else
                            color = func(color, context);
                        // Changed is set as soon as any pixel is written back, even if its value
                        // did not differ.
                        changed = true;

                        //write the pixel back
                        for(int c=0;c<channels;c++) {
                            // A channel missing from the color writes 0. The value is rounded, not
                            // clamped, so it is expected to stay within 0 to 1.
                            uint value = (uint)Math.Round(color.GetChannel(format.Channels[c]).GetValueOrDefault() * maxValue);
                            BitmapData.WriteBits(data.Scan0, bits, ref writeByte, ref writeBit, value);
                        }
                    }
                }

                // Generation is bumped only when some pixel was written back, so a pass that skips
                // every pixel leaves the bitmap's generation as it was.
                if(changed) {
                    bitmap.ToCanvas().InlineImage = true;
                    bitmap.Generation++;
                }
            }
            finally {
                // UnlockBits runs even when the callback throws, so the bitmap is never left
                // locked.
                if(data != null)
                    bitmap.UnlockBits(data);
            }
        }



        /// <summary>Changes the brightness of a <see cref="Bitmap"/>.</summary>
        /// <param name="bitmap"><see cref="Bitmap"/> whose brightness you want to change.</param>
        /// <param name="amount">
        /// A positive or negative value between 0 and 1.
        /// Extreme values will produce white (1.0) or black (0) images.
        /// </param>
        /// <seealso cref="Contrast(Bitmap, double)"/>
        /// <seealso cref="Equalize(Bitmap)"/>
        public static void Brightness(Bitmap bitmap, double amount) {

            DateTime startTime = DateTime.Now;
            try {
                // An amount near zero returns early without rasterizing, and the finally block
                // still logs the call.
                if(AngleConverter.IsNearZero(amount)) return;

                PixMap img = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect("_BrightenGuide")) {

                    // The amount is passed to the effect unchanged; this method does not clamp it.
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideAmount].SetPrimaryValue(amount);
                    guide.Apply(img);

                } //end using
                
            }
            finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog,
                    bitmap._log.OperationID, "_BrightenGuide", startTime,
                    bitmap._log.Count++);
            }

		}
        /// <summary>Changes the contrast of a <see cref="Bitmap"/>.</summary>
        /// <param name="bitmap"><see cref="Bitmap"/> whose brightness you want to change.</param>
        /// <param name="amount">
        /// A positive or negative value between 0 and 1.
        /// Extreme values will produce white (1.0) or black (0) images.
        /// </param>
        /// <seealso cref="Brightness(Bitmap, double)"/>
        /// <seealso cref="Equalize(Bitmap)"/>
        public static void Contrast(Bitmap bitmap, double amount) {

            DateTime startTime = DateTime.Now;
            try {
                // An amount near zero returns before any rasterization.
                if(AngleConverter.IsNearZero(amount)) return;

                PixMap img = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect("_ContrastGuide")) {

                    guide.GetParameters()[Messages.kCustomPublicEffectGuideAmount].SetPrimaryValue(amount);
                    guide.Apply(img);

                } //end using
                                                
            }
            finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog, 
                    bitmap._log.OperationID, "_ContrastGuide", startTime,
                    bitmap._log.Count++);
            }
            
		}







        /// <summary>
        /// Applies a custom convolution kernel to an <see cref="Bitmap"/>.
        /// </summary>
        /// <param name="bitmap"><see cref="Bitmap"/> to convolve.</param>
        /// <param name="kernels">
        /// An array of custom <see cref="Kernel"/>s.
        /// Each <see cref="Kernel"/> must have identical height, width and Anchor point.
        /// </param>
        /// <seealso cref="Kernel"/>
        public static void Convolution(Bitmap bitmap, Kernel[] kernels) {

            DateTime startTime = DateTime.Now;
            try {

                // An empty array does nothing. A null array throws inside the try, and the finally
                // block then throws again because it reads bitmap._log.
                if(kernels.Length == 0)
                    return;

                // Every kernel is checked against the first for size and anchor, because only the
                // first kernel's dimensions are sent to the effect.
                for(int i=1;i<kernels.Length;i++) {
                    if(kernels[0].Size != kernels[i].Size)
                        throw new ArgumentException(Messages.kCustomErrorMultipleKernelsMustHaveEqualDimensions);
                    if(kernels[0].Anchor != kernels[i].Anchor)
                        throw new ArgumentException(Messages.kCustomErrorMultipleKernelsMustHaveEqualAnchors);
                }

                List<double> values = new List<double>();
                // The values of all kernels are joined end to end, for example two 3x3 kernels
                // give 18 values, with the kernel count telling the effect how to split them.
                foreach(Kernel k in kernels) values.AddRange(k.Values);

                var raster = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect(Messages.kCustomPublicEffectGuideConvolution)) {

                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgWidth].SetPrimaryValue(kernels[0].Size.Width);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgHeight].SetPrimaryValue(kernels[0].Size.Height);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgAnchorX].SetPrimaryValue(kernels[0].Anchor.X);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgAnchorY].SetPrimaryValue(kernels[0].Anchor.Y);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgKernels].SetPrimaryValue(kernels.Length);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgValues].SetValues(values.ToArray());
                    guide.Apply(raster);

                } //end using

            } finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog,
                    bitmap._log.OperationID, Messages.kCustomPublicEffectGuideConvolution,
                    startTime, bitmap._log.Count++);
            }
        }

        /// <summary>
        /// Adjusts an <see cref="Bitmap"/> by removing small garbage detail.
        /// </summary>
        /// <param name="bitmap"><see cref="Bitmap"/> to adjust.</param>
        /// <param name="threshold">Determines how much detail to remove.</param>
        /// <seealso cref="UnsharpMask(Bitmap, double?, double?, double?)"/>
        /// <seealso cref="Sharpen(Bitmap)"/>
        public static void Despeckle(Bitmap bitmap, double? threshold) {

            DateTime startTime = DateTime.Now;
            try {

                var raster = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect(Messages.kCustomEffectGuideDespeckle)) {
                    // A null threshold uses 20.
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgThreshold].SetPrimaryValue(threshold ?? 20.0);
                    guide.Apply(raster);

                } //end using


            } finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog,
                    bitmap._log.OperationID, Messages.kCustomEffectGuideDespeckle, startTime,
                    bitmap._log.Count++);
            }
        }




        /// <summary>
        /// Equalizes the colors of a <see cref="Bitmap"/>.
        /// </summary>
        public static void Equalize(Bitmap bitmap) {

            DateTime startTime = DateTime.Now;
            try {

                var raster = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect(Messages.kCustomEffectGuideEqualize)) {

                    guide.Apply(raster);

                } //end using

            } finally {
                ActivityTracer.ReportTime(
                    ActivityTracer.ActivityKind.OperationLog,
                    bitmap._log.OperationID, Messages.kCustomEffectGuideEqualize, startTime,
                    bitmap._log.Count++
                );
            }

        }




        /// <summary>Applies a Gaussian blur (lowpass) to a <see cref="Bitmap"/>.</summary>
        /// <param name="bitmap"><see cref="Bitmap"/> to blur.</param>
        /// <param name="radius">Sets the radius of the blur.</param>
		public static void GaussianBlur(Bitmap bitmap, double radius) {

            DateTime startTime = DateTime.Now;
            try {
                // A radius near zero is a no-op.
                if(AngleConverter.IsNearZero(radius)) return;

                var raster = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect(Messages.kCustomEffectGuideBlur)) {

                    guide.GetParameters()[Messages.kCustomPublicEffectGuideWeight].SetPrimaryValue(radius);
                    guide.Apply(raster);

                } //end using

            }
            finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog, 
                    bitmap._log.OperationID, Messages.kLogEffectGaussianBlur, startTime,
                    bitmap._log.Count++);
            }

        }






        /// <summary>
        /// Returns the histogram of an RGB <see cref="Bitmap"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// The calculated histogram values must be scaled by the total
        /// pixel count to get bin percentages.
        /// </remarks>
        /// <param name="bitmap"><see cref="Bitmap"/> to examine.</param>
        /// <returns>Returns the histogram values of the red, green and blue channels.</returns>
        public static System.Collections.Generic.Dictionary<ColorChannel, double[]> Histogram(Bitmap bitmap) {

            DateTime startTime = DateTime.Now;
            try {

                var raster = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect("_Histogram")) {

                    guide.Apply(raster);
                    var ret = guide.GetParameters();

                    return new Dictionary<ColorChannel, double[]>() {
                        [ColorChannel.Red]   = ret[Messages.kCustomEffectGuideHistogramVar_r].GetValues(),
                        [ColorChannel.Green] = ret[Messages.kCustomEffectGuideHistogramVar_g].GetValues(),
                        [ColorChannel.Blue]  = ret[Messages.kCustomEffectGuideHistogramVar_b].GetValues()
                    };

                } //end using



            } finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog,
                    bitmap._log.OperationID, "_Histogram", startTime,
                    bitmap._log.Count++);
            }
        }







        /// <summary>Performs an edge detect effect.</summary>
        /// <param name="bitmap"><see cref="Bitmap"/> to Laplacian.</param>
		public static void Laplacian(Bitmap bitmap, double radius) {

            DateTime startTime = DateTime.Now;
            try {
                // A radius near zero is a no-op.
                if(AngleConverter.IsNearZero(radius)) return;

                var raster = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect(Messages.kCustomEffectGuideEdge)) {
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideWeight].SetPrimaryValue(radius);
                    guide.Apply(raster);

                } //end using

            }
            finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog, 
                    bitmap._log.OperationID, Messages.kCustomEffectGuideEdge, startTime,
                    bitmap._log.Count++);

			}
            
		}


        /// <summary>Changes the levels of an <see cref="Bitmap"/>.</summary>
        /// <param name="bitmap"><see cref="Bitmap"/> whose levels you want to change.</param>
        /// <param name="blackInput">
        /// Any colors darker than this will be set to black.
        /// Use this argument to adjust an image's shadows.
        /// <remarks>Must be between 0.0 and 1.0</remarks></param>
        /// <param name="whiteInput">
        /// Any colors lighter than this will be set to white.
        /// Use this argument to adjust an image's highlights.
        /// <remarks>Must be between 0.0 and 1.0</remarks></param>
        /// <param name="blackOutput">
        /// Use this to adjust the color corresponding to black.
        /// <remarks>Must be between 0.0 and 1.0</remarks></param>
        /// <param name="whiteOutput">
        /// Use this to adjust the color corresponding to white.
        /// <remarks>Must be between 0.0 and 1.0</remarks></param>
        /// <seealso cref="AutoLevels(Bitmap, double?)"/>
        public static void Levels(Bitmap bitmap, double blackInput, double whiteInput, double blackOutput, double whiteOutput) {

            DateTime startTime = DateTime.Now;
            try {

                // Levels values are passed through unvalidated; the 0 to 1 range is documented but
                // not enforced here.
                var raster = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect(Messages.kCustomEffectGuideLevels)) {

                    guide.GetParameters()[Messages.kCustomPublicEffectGuideBlackInput].SetPrimaryValue(blackInput);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideWhiteInput].SetPrimaryValue(whiteInput);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideBlackOutput].SetPrimaryValue(blackOutput);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideWhiteOutput].SetPrimaryValue(whiteOutput);
                    guide.Apply(raster);

                } //end using

            }
            finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog, 
                    bitmap._log.OperationID, Messages.kCustomEffectGuideLevels, startTime,
                    bitmap._log.Count++);
            }
        }
        /// <summary>
        /// Applies a dynamic contrast enhancement to a <see cref="Bitmap"/>.
        /// </summary>
        /// <param name="bitmap"><see cref="Bitmap"/> to adjust.</param>
        /// <param name="clip">Sets the critical percent of the algorithm.</param>
        /// <seealso cref="Equalize(Bitmap)"/>
        /// <seealso cref="Brightness(Bitmap, double)"/>
        /// <seealso cref="Contrast(Bitmap, double)"/>
        public static void AutoLevels(Bitmap bitmap, double? clip) {

            DateTime startTime = DateTime.Now;
            try {
                var raster = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect(Messages.kCustomEffectGuideAutoLvl)) {
                    // A null clip uses 0.5.
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideAutolevelsClip].SetPrimaryValue(clip ?? 0.5);
                    guide.Apply(raster);

                } //end using
            }
            finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog,
                    bitmap._log.OperationID, Messages.kCustomEffectGuideAutoLvl, startTime,
                    bitmap._log.Count++);
            }

        }
        /// <summary>
        /// Perfoms a statistical noise reduction effect on a <see cref="Bitmap"/>.
        /// </summary>
        /// <param name="bitmap"><see cref="Bitmap"/> to median.</param>
        /// <param name="size">Kernel size to use when performing the median operation.</param>
        /// <param name="anchor">Anchor of the kernel, indicating the center of the effect.</param>
		public static void Median(Bitmap bitmap, Size size, Point anchor) {

            DateTime startTime = DateTime.Now;
            try {

                // The size and the anchor are validated before rasterizing. The anchor must lie
                // inside the kernel, from 0 to the size minus 1 on each axis.
                if(size.Width<=0 || size.Height<=0)
                    throw new ArgumentOutOfRangeException(Messages.kCustomErrorKernelSizeMustBeGreaterThanZro);
                if(anchor.X<0 || anchor.X>=size.Width || anchor.Y<0 || anchor.Y>=size.Height)
                    throw new ArgumentOutOfRangeException(Messages.kCustomErrorAnchorMustBeWithInKernelDimensions);

                var raster = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect(Messages.kCustomPublicEffectGuideMedian)) {

                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgWidth].SetPrimaryValue(size.Width);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgHeight].SetPrimaryValue(size.Height);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgAnchorX].SetPrimaryValue(anchor.X);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgAnchorY].SetPrimaryValue(anchor.Y);
                    guide.Apply(raster);

                } //end using

            }
            finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog,
                    bitmap._log.OperationID, Messages.kCustomPublicEffectGuideMedian, startTime,
                    bitmap._log.Count++);
            }

        }





        /// <summary>Pinches an <see cref="Bitmap"/> to a new shape.</summary>
        /// <param name="bitmap"><see cref="Bitmap"/> to pinch.</param>
        /// <param name="amount">The intensity of the effect.</param>
        /// <param name="speed">
        /// How fast to change from one algorithmic spot to the next.
        /// Larger values will appear smoother, but can take further to compute.</param>
		public static void Pinch(Bitmap bitmap, double amount, double extent, double? speed) {

            DateTime startTime = DateTime.Now;
            try {

                var raster = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect(Messages.kCustomEffectGuidePinch)) {

                    guide.GetParameters()[Messages.kCustomPublicEffectGuideAmount].SetPrimaryValue(amount);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideExtent].SetPrimaryValue(extent);
                    // A null speed uses 3 for pinch, while ripple and wave use 6 and twirl uses 8.
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgSpeed].SetPrimaryValue( speed ?? 3.0);

                    guide.Apply(raster);
                }

            } finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog, 
                    bitmap._log.OperationID, Messages.kCustomEffectGuidePinch, startTime,
                    bitmap._log.Count++);
            }

		}
        /// <summary>Applies a radial ripple effect to a <see cref="Bitmap"/>.</summary>
        /// <param name="bitmap"><see cref="Bitmap"/> to ripple.</param>
        /// <param name="speed">
        /// How fast to change from one algorithmic spot to the next.
        /// Larger values will appear smoother, but can take further to compute.</param>
        public static void Ripple(Bitmap bitmap, double height, double length, double phase, double? speed) {

            DateTime startTime = DateTime.Now;
            try {

                var raster = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect(Messages.kCustomEffectGuideRipple)) {

                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgHeight].SetPrimaryValue(height);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgLength].SetPrimaryValue(length);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgPhase].SetPrimaryValue(phase);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgSpeed].SetPrimaryValue( speed ?? 6.0);

                    guide.Apply(raster);
                }

            }
            finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog, 
                    bitmap._log.OperationID, Messages.kCustomEffectGuideRipple, startTime,
                    bitmap._log.Count++);
            }

		}
        /// <summary>
        /// Performs a sharpen operation on a <see cref="Bitmap"/>.
        /// </summary>
        /// <param name="bitmap"><see cref="Bitmap"/> to sharpen.</param>
        /// <seealso cref="UnsharpMask(Bitmap, double?, double?, double?)"/>
        /// <seealso cref="Despeckle(Bitmap, double?)"/>
        public static void Sharpen(Bitmap bitmap) {

            DateTime startTime = DateTime.Now;
            try {

                var raster = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect(Messages.kCustomEffectGuideSharpen)) {

                    guide.Apply(raster);

                } //end using
                
            }
            finally {

                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog,
                    bitmap._log.OperationID, Messages.kCustomEffectGuideSharpen, startTime,
                    bitmap._log.Count++);

            }
		}
        /// <summary>Applies a radial twirl effect to a new shape.</summary>
        /// <param name="bitmap"><see cref="Bitmap"/> to twirl.</param>
        /// <param name="angle">The algorithm will spin the <see cref="Bitmap"/> this many degrees.</param>
        /// <param name="speed">
        /// How fast to change from one algorithmic spot to the next.
        /// Larger values will appear smoother, but can take further to compute.</param>
		public static void Twirl(Bitmap bitmap, double angle, double extent, double? speed) {

            DateTime startTime = DateTime.Now;
            try {

                var raster = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect(Messages.kCustomEffectGuideTwirl)) {

                    guide.GetParameters()[Messages.kCustomPublicEffectGuideTwirlAngle].SetPrimaryValue(angle);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideExtent].SetPrimaryValue(extent);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgSpeed].SetPrimaryValue( speed ?? 8.0);

                    guide.Apply(raster);
                }


            }
            finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog, 
                    bitmap._log.OperationID, Messages.kCustomEffectGuideTwirl, startTime,
                    bitmap._log.Count++);
            }
		}
        /// <summary>Performs an adaptive-sharpen on an <see cref="Bitmap"/>.</summary>
        /// <param name="bitmap"><see cref="Bitmap"/> to sharpen.</param>
        /// <param name="radius">Sets the radius of the sharpen.</param>
        /// <param name="amount">Sets the amount of the sharpen.</param>
        /// <param name="threshold">Sets the threshold of the sharpen.</param>
        /// <seealso cref="Sharpen(Bitmap)"/>
        public static void UnsharpMask(Bitmap bitmap, double? radius, double? amount, double? threshold) {

            DateTime startTime = DateTime.Now;
            try {

                var raster = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect(Messages.kCustomEffectGuideUnsharp)) {

                    // The defaults are a radius of 1.5, an amount of 60 and a threshold of 0.
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideWeight].SetPrimaryValue(radius ?? 1.5);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideAmount].SetPrimaryValue( amount ?? 60.0);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgThreshold].SetPrimaryValue( threshold ?? 0.0);

                    guide.Apply(raster);
                } //end using

            }
            finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog, 
                    bitmap._log.OperationID, Messages.kLogEffectUnsharpMask, startTime,
                    bitmap._log.Count++);
            }

		}
        /// <summary>Applies a radial wave effect to a <see cref="Bitmap"/> in a random fashion.</summary>
        /// <param name="bitmap"><see cref="Bitmap"/> to wave.</param>
        /// <param name="number">Sets the number of waves to apply.</param>
        /// <param name="lengthMin">Sets the minimum length of each wave.</param>
        /// <param name="lengthMax">Sets the maximum length of each wave.</param>
        /// <param name="heightMin">Sets the minimum height of each wave.</param>
        /// <param name="heightMax">Sets the maximum height of each wave.</param>
        /// <param name="speed">
        /// How fast to change from one algorithmic spot to the next.
        /// Larger values will appear smoother, but can take further to compute.</param>
		public static void Wave(Bitmap bitmap, int number, double lengthMin, double lengthMax, double heightMin, double heightMax, double? speed) {

            DateTime startTime = DateTime.Now;
            try {

                var raster = bitmap.Rasterize();

                using(ImageEffect guide = new ImageEffect(Messages.kCustomEffectGuideWave)) {
                    // The number of waves is passed through the same parameter key that the
                    // convolution uses for its kernel count.
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgKernels].SetPrimaryValue(number);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideWaveLengthMin].SetPrimaryValue(lengthMin);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideWaveLengthMax].SetPrimaryValue(lengthMax);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideWaveHeightMin].SetPrimaryValue(heightMin);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideWaveHeightMax].SetPrimaryValue(heightMax);
                    guide.GetParameters()[Messages.kCustomPublicEffectGuideArgSpeed].SetPrimaryValue( speed ?? 6.0);

                    guide.Apply(raster);
                }

            }
            finally {
                ActivityTracer.ReportTime(ActivityTracer.ActivityKind.OperationLog, 
                    bitmap._log.OperationID, Messages.kCustomEffectGuideWave, startTime,
                    bitmap._log.Count++);
            }
		}

        /// <summary>
        /// Represents a <see cref="Bitmap"/> convolution kernel.
        /// </summary>
        /// <seealso cref="Effects.Convolution(Bitmap, Kernel[])"/>
	    [DebuggerDisplay("{ToString()}")]
        public class Kernel {
		    private Kernel() {}
            /// <summary>Creates a new Kernel of the given size with all values set to zero.</summary>
            /// <param name="size">Indicates the width and height of the kernel in pixels.</param>
		    public Kernel(Size size) {
			    if(size.Width<=0 || size.Height<=0)
				    throw new ArgumentOutOfRangeException(Messages.kCustomErrorSetKernelSize);
			    Size = size;
                // The anchor defaults to the centre with integer division, for example a 4x3
                // kernel gets the anchor (2,1).
                Anchor = new Point(size.Width / 2, size.Height / 2);
			    Values = new double[size.Width * size.Height];
            }
            /// <summary>The values of this Kernel, organized into a single-dimensional array.</summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal double[] Values { get; private set; }
		    /// <summary>Size of this Kernel.</summary>
		    public Size Size { get; private set; }
            /// <summary>The anchor of this Kernel.</summary>
            public Point Anchor { get; private set; }
            /// <summary>Allows access to the values of this Kernel.</summary>
            /// <param name="x">The Kernel x coordinate, zero based.</param>
            /// <param name="y">The Kernel y coordinate, zero based.</param>
            /// <returns>A value in the Kernel.</returns>
            public double this[int x, int y] {
		        // Values are stored row by row, so (x,y) maps to index x + Width*y. Coordinates
		        // are not range-checked, so an x past the row width reads into the next row.
		        get { return Values[x + this.Size.Width * y]; }
		        set { Values[x + this.Size.Width * y] = value; } }
            /// <summary>Returns values for this Kernel as a string.</summary>
            /// <returns>A string containing a pretty print of the values of this Kernel.</returns>
            public override string ToString() {
                StringBuilder sb = new StringBuilder();
                for(int y=0;y<this.Size.Height;y++) {
                    sb.Append(Messages.kCustomArrayStart);
                    for(int x=0;x<this.Size.Width;x++) {
                        // Every value, including the last in a row, is followed by a comma and a
                        // space.
                        sb.Append($"{this[x, y].ToString(Messages.kRGB2)}, ");
                    }
                    sb.Append(']');
                }
                return sb.ToString();
            }
	    }
	}
}
