using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
namespace WebAlvetor.ImageGlue9
{
    /// <summary>
    /// A set of functions for performing filtering operations on bitmaps.
    /// </summary>
    public static class Effects
    {
        /// <summary>
        /// Inverts the color information of a bitmap (negative).
        /// </summary>
        /// <param name="bitmap">The bitmap to be operated on.</param>
        /// <remarks>
        /// Applies <c>Effects.InvertColor</c> to every pixel of the bitmap.
        /// </remarks>
        public static void Invert(Bitmap bitmap)
        {
            DateTime start = DateTime.Now;
            try
            {
                // Both the explicit delegate and the function are passed as null except the first,
                // so the private overload takes the ProcessColor path and the context is unused.
                AdjustColors<object>(bitmap, InvertColor, null, null);
            }
            finally
            {
                // Runs in finally so the operation is logged even when the work throws; the
                // sequence number is advanced on every call, failed or not.
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "Invert", start, bitmap._log.seq++);
            }
        }
        
        /// <summary>
        /// Maps each component c in [0..1] to 1 - c, so 0.25 becomes 0.75; it always returns true,
        /// so every pixel is written back.
        /// </summary>
        private static bool InvertColor(ref Color color)
        {
            // Covers every component of the colour space, so an alpha component, if the colour
            // carries one, is inverted too.
            for(int n = 0; n < color.Components; n++)
            {
                color[n] = 1.0 - color[n];
            }
            return true;
        }

        /// <summary>
        /// Applies an alpha channel to a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to be operated on.</param>
        /// <param name="alphaBitmap">The alpha channel to be applied to the bitmap.</param>
        /// <remarks>
        /// <para>
        /// The alpha data is applied to the bitmap as a soft mask. This means that any alpha
        /// information already present on the bitmap is removed.
        /// </para>
        /// </remarks>
        public static void SetAlpha(Bitmap bitmap, Bitmap alphaBitmap)
        {
            DateTime start = DateTime.Now;
            try
            {
                // Rasterizing first gives the target pixel data that the soft mask is attached to.
                PixMap bitmapData = bitmap.Rasterize();
                PixMap xi = null;
                using(ConversionResult alphaBitmapData = alphaBitmap.PageToRasterXImage())
                {
                    // The alpha bitmap is added to the target's document cache, and the cached
                    // object is looked up by the returned index; the conversion result can then be
                    // disposed while the cached PixMap stays alive.
                    int n = bitmap._doc.CacheGet(alphaBitmapData, false, true, true);
                    xi = bitmap._doc.Objects[n] as PixMap;
                }
                // Forces the mask into device data before it is attached, so the mask no longer
                // depends on the disposed conversion result.
                xi.ForceDeviceData();
                // Any existing alpha image is cleared so that only the new soft mask governs
                // transparency, as the summary promises.
                bitmapData.AlphaXImage = null;
                bitmapData.SMaskXImage = xi;
                // The cached resolution is cleared because the frame contents have changed.
                bitmap.GetFrame().CalculatedResolution = null;
                // Marking the canvas invalid and bumping Generation tells dependent views and
                // caches that the pixels have changed.
                bitmap.ToCanvas()._invalidated = true;
                bitmap.Generation++;
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "SetAlpha", start, bitmap._log.seq++);
            }
        }

        /// <summary>
        /// Sets (or clears) the alpha value associated with the specified bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to be operated on.</param>
        /// <param name="alphaValue">Alpha value as a double in the range [0..255] or null.</param>
        /// <remarks>
        /// <para>
        /// If an alpha value is given, it is constrained into the closed range [0..255]
        /// and applied to the bitmap.
        /// </para>
        /// <para>
        /// If the alpha value is null, the alpha data associated with the bitmap is cleared.
        /// </para>
        /// </remarks>
        public static void SetAlpha(Bitmap bitmap, double? alphaValue)
        {
            DateTime start = DateTime.Now;
            try
            {
                PixMap bitmapData = bitmap.Rasterize();
                if(alphaValue != null)
                {
                    // Clamps to the closed range [0..255]; for example, 300 becomes 255 and -5
                    // becomes 0.
                    double value = Math.Max(Math.Min(alphaValue.Value, 255.0), 0.0);
                    bitmapData.SetAlphaValue(value);
                }
                else
                {
                    bitmapData.AlphaXImage = null;
                    bitmapData.SMaskXImage = null;
                    bitmapData.soft_mask_image = null;
                }
                bitmap.ToCanvas()._invalidated = true;
                bitmap.Generation++;
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "SetAlpha", start, bitmap._log.seq++);
            }
        }

        /// <summary>
        /// Reduces the total colors in a bitmap to those of the given color palette.
        /// </summary>
        /// <param name="bitmap">The bitmap to be operated on.</param>
        /// <param name="palette">The color palette to use for the resulting image.</param>
        /// <param name="dither">True if dithering should be applied to the output, false otherwise.</param>
        /// <remarks>
        /// The bitmap is converted to 8 bits per component RGB before the colors are reduced.
        /// </remarks>
        public static void ReduceColors(Bitmap bitmap, ColorPaletteType palette, bool dither)
        {
            DateTime start = DateTime.Now;
            try
            {
                // Checked before rasterizing, so a null palette leaves the bitmap unchanged.
                if(palette == null)
                {
                    throw new ArgumentNullException("palette", "The specified argument can not be null");
                }
                PixMap bitmapData = bitmap.Rasterize();
                // Colour reduction runs on 8-bit RGB data, so the depth is normalised first and
                // then the colour space is converted.
                if(bitmapData.BitsPerComponent != 8)
                {
                    bitmapData.SetBitsPerComponent(8);
                }
                if(ColorSpace.RGB != ColorSpaceMapper.GetColorSpace(bitmapData))
                {
                    // Keeps the current components-per-pixel count and only relabels the space as
                    // DeviceRGB.
                    bitmapData.SetColorSpace(new ColorSpace4(bitmapData.ComponentsPerPixel, ColorSpaceKind.DeviceRGB));
                }
                bitmapData.BitReduceColors(palette.Encode(), palette.MaxSize, dither);
                bitmap.ToCanvas()._invalidated = true;
                bitmap.Generation++;
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "ReduceColors", start, bitmap._log.seq++);
            }
        }

        /// <summary>
        /// Applies an <c>ImageGlue.Effects.ProcessColor</c> delegate to a bitmap's color data.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <param name="action">The <c>ImageGlue.Effects.ProcessColor</c> function to operate on the bitmap's color data.</param>
        public static void AdjustColors(Bitmap bitmap, ProcessColor action)
        {
            DateTime start = DateTime.Now;
            try
            {
                // Public entry point for a ProcessColor delegate; the private overload does the
                // locking and the pixel loop.
                AdjustColors<object>(bitmap, action, null, null);
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "AdjustColors", start, bitmap._log.seq++);
            }
        }
        
        /// <summary>
        /// Applies a function with a context to a bitmap's color data.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <param name="context">The context to pass into the function.</param>
        /// <param name="func">The function that returns the new value of each color.</param>
        public static void AdjustColors<T>(Bitmap bitmap, T context, Func<Color, T, Color> func)
        {
            DateTime start = DateTime.Now;
            try
            {
                // Takes the Func path, where every pixel is written back whatever the function
                // returns.
                AdjustColors<T>(bitmap, null, func, context);
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "AdjustColors", start, bitmap._log.seq++);
            }
        }

        /// <summary>
        /// Applies an <c>ImageGlue.Effects.ProcessColor</c> delegate or a function to a bitmap's color data.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <param name="action1">The <c>ImageGlue.Effects.ProcessColor</c> function to operate on the bitmap's color data.</param>
        /// <param name="action2">The function to apply with the context to each color.</param>
        /// <param name="context">An optional context to pass into <paramref name="action2"/>.</param>
        private static void AdjustColors<T>(Bitmap bitmap, ProcessColor action1, Func<Color, T, Color> action2, T context)
        {
            //
            // Perform a given action on every pixel in the bitmap
            //

            if(bitmap == null)
            {
                // Rejects a null bitmap before LockBits, so the finally block has no bitmap data
                // to unlock.
                throw new NullReferenceException(Strings.EDC_NULLBITMAP);
            }
            // At least one callback is required; if action1 is set, it takes precedence and
            // action2 is ignored.
            if(action1 == null && action2 == null)
            {
                throw new NullReferenceException(Strings.EN_NOACTION);
            }

            // Kept outside the try so the finally block can unlock only if the lock succeeded.
            BitmapData bitmapData = null;
            try
            {
                PixelFormat pixelFormat;
                int x,y,p,n;
                uint udata;
                bool isChanged = false;

                // begin bitmap editing
                bitmapData = bitmap.LockBits(ImageLockMode.ReadWrite, bitmap.Bounds, bitmap.PixelFormat);

                // determine foundation pixel format
                pixelFormat = bitmapData.PixelFormat;

                // loop over every scanline and column in the bitmap
                int count = pixelFormat.Channels.Length;
                // For example, 8 bits per component gives a maximum of 255, and each channel is
                // scaled to [0..1] by dividing by it.
                int bitescomponents = pixelFormat.BitsPerComponent;
                double maxBitescomponents = (1 << bitescomponents)-1;
                // A single Color instance is reused for every pixel, and each channel is
                // overwritten before use.
                Color color = new Color(bitmapData.PixelFormat.ColorSpace);
                for(y = 0; y < bitmapData.Height; y++)
                {
                    // xPos is the offset of the scanline
                    int xPos = y * bitmapData.Stride;
                    // Read and write positions advance together; the values are copied per pixel
                    // so the write pass can restart at the pixel start.
                    int writer_xPos = 0;

                    for(x = 0; x < bitmapData.Width; x++)
                    {
                        // Saves the positions at the start of the pixel, because reading the
                        // channels advanced xPos and writer_xPos past it.
                        int writer_xPosBackup = xPos;
                        int writer_xPosBackupBackup = writer_xPos;

                        for(n = 0; n < count; n++)
                        {
                            // read the color channel
                            udata = BitmapData.ReadBits(
                                bitmapData.Scan0, bitescomponents, ref xPos, ref writer_xPos);
                                
                            // store the channel value in the color
                            color.SetChannel(pixelFormat.Channels[n], (double)udata / maxBitescomponents);
                        }
                        

                        // perform action(s) on the color
                        if(action1 != null)
                        {
                            // A false return skips the write, and the pixel keeps its original
                            // bits.
                            if(!action1(ref color))
                            {
                                // xPos has already moved past this pixel, so skipping keeps the
                                // scanline position correct.
                                continue;
                            }
                        }
                        else
                        {
                            // On this path the pixel is always written back, even if the returned
                            // colour is unchanged.
                            color = action2(color, context);
                        }

                        // the bitmap is about to be changed
                        isChanged = true;
                        
                        // The channels are written in the same order they were read, so the layout
                        // is preserved.
                        for(p = 0; p < count; p++)
                        {
                            // write the color
                            udata = (uint)Math.Round((color.GetChannel(pixelFormat.Channels[p]) ?? 0.0) * maxBitescomponents);
                            BitmapData.WriteBits(bitmapData.Scan0, bitescomponents, ref writer_xPosBackup, ref writer_xPosBackupBackup, udata);
                        }
                    }
                }
                // The invalidation and Generation bump happen only if at least one pixel was
                // written.
                if(isChanged)
                {
                    bitmap.ToCanvas()._invalidated = true;
                    bitmap.Generation++;
                }
            }
            finally
            {
                // Unlocking in finally releases the bits even if a callback throws partway
                // through.
                if(bitmapData != null)
                {
                    bitmap.UnlockBits(bitmapData);
                }
            }
        }

        /// <summary>
        /// Automatically adjusts a bitmap's levels.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <param name="clip">
        /// The clip value passed to the filter, or null for the default of 0.5.
        /// </param>
        public static void AutoLevels(Bitmap bitmap, double? clip)
        {
            DateTime start = DateTime.Now;
            try
            {
                PixMap bitmapData = bitmap.Rasterize();
                using (ImageEffect filter = new ImageEffect("AutoLevels"))
                {
                    // A null clip uses 0.5.
                    filter.GetParameters()["Clip"].SetPrimaryValue(clip ?? 0.5);
                    filter.Apply(bitmapData);
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "AutoLevels", start, bitmap._log.seq++);
            }
        }

        /// <summary>
        /// Adjusts the brightness of a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <param name="amount">A amount to adjust the brightness in the range [-100..100].</param>
        /// <exception cref="ArgumentException">If the specified amount is not within the valid range.</exception>
        public static void Brightness(Bitmap bitmap, double amount)
        {
            DateTime start = DateTime.Now;
            try
            {
                // When NotVariance holds for the amount, the method returns before rasterizing and
                // leaves the bitmap untouched.
                if(AngleConverter.NotVariance(amount))
                {
                    return;
                }
                PixMap bitmapData = bitmap.Rasterize();
                using (ImageEffect filter = new ImageEffect("Brightness"))
                {
                    filter.GetParameters()["Amount"].SetPrimaryValue(amount);
                    filter.Apply(bitmapData);
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "Brightness", start, bitmap._log.seq++);
            }
        }

        /// <summary>
        /// Adjusts the contrast of a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <param name="amount">the quantity to adjust the contrast in the range [-100..100].</param>
        /// <exception cref="ArgumentException">If the specified amount is not valid.</exception>
        public static void Contrast(Bitmap bitmap, double amount)
        {
            DateTime start = DateTime.Now;
            try
            {
                if(AngleConverter.NotVariance(amount))
                {
                    return;
                }
                PixMap bitmapData = bitmap.Rasterize();
                using (ImageEffect filter = new ImageEffect("Contrast"))
                {
                    filter.GetParameters()["Amount"].SetPrimaryValue(amount);
                    filter.Apply(bitmapData);
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "Contrast", start, bitmap._log.seq++);
            }
        }

        /// <summary>
        /// A matrix-based image filter.
        /// </summary>
        [DebuggerDisplay("{ToString()}")]
        public class Kernel
        {
            private Kernel()
            {
            }

            /// <summary>
            /// Initializes a new kernel of the specified size and sets the 
            /// anchor to the default position.
            /// </summary>
            /// <param name="size">The size of the new matrix.</param>
            /// <exception cref="ArgumentOutOfRangeException">If the size of the visible matrix is invalid.</exception>
            public Kernel(Size size)
            {
                // Zero or negative dimensions are rejected, so Values always has at least one
                // element.
                if(size.Width <= 0 || size.Height <= 0)
                {
                    throw new ArgumentOutOfRangeException(Strings.ARG_VISIMATRIXSIZE);
                }
                Size = size;
                // The default anchor is the centre found by integer division; a 3x3 kernel is
                // anchored at (1,1) and a 4x4 kernel at (2,2).
                Anchor = new Point(size.Width / 2, size.Height / 2);
                // Values are stored row-major, with width times height entries.
                Values = new double[Size.Width * Size.Height];
            }

            /// <summary>
            /// The underlying representation of the visible matrix as double precision values.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal double[] Values
            {
                get; private set;
            }

            /// <summary>
            /// The size of the matrix.
            /// </summary>
            public Size Size { get; private set; }

            /// <summary>
            /// The anchor point for the kernel.
            /// </summary>
            public Point Anchor { get; private set; }

            /// <summary>
            /// Gets or sets the value of the matrix at a given point.
            /// </summary>
            public double this[int x, int y]
            {
                get
                {
                    // The index x + Width*y does not check x against Width, so an x out of range
                    // reads from a neighbouring row.
                    return Values[x + Size.Width * y];
                }
                set
                {
                    Values[x + Size.Width * y] = value;
                }
            }

            /// <summary>
            /// Formats the matrix row by row, with each row enclosed in square brackets.
            /// </summary>
            public override string ToString()
            {
                StringBuilder strBuf = new StringBuilder();
                for(int y = 0; y < Size.Height; y++)
                {
                    // Each row is wrapped in square brackets, and each value is printed with three
                    // decimals.
                    strBuf.Append("[");
                    for(int x = 0; x < Size.Width; x++)
                    {
                        strBuf.Append($"{this[x, y]:0.000}]");
                    }
                    strBuf.Append("]");
                }
                return strBuf.ToString();
            }
        }

        /// <summary>
        /// Blurs a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <param name="radius">The radius (approximately) over which to blur.</param>
        /// <exception cref="ArgumentException">If the specified radius is not valid.</exception>
        public static void GaussianBlur(Bitmap bitmap, double radius)
        {
            DateTime start = DateTime.Now;
            try
            {
                if(AngleConverter.NotVariance(radius))
                {
                    return;
                }
                PixMap bitmapData = bitmap.Rasterize();
                using(ImageEffect filter = new ImageEffect("GaussianBlur"))
                {
                    filter.GetParameters()["Radius"].SetPrimaryValue(radius);
                    filter.Apply(bitmapData);
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "GaussianBlur", start, bitmap._log.seq++);
            }
        }
        
        /// <summary>
        /// Calculates the histogram of a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <returns>
        /// A dictionary mapping ColorChannels to their histograms as a double precision array.
        /// </returns>
        public static Dictionary<ColorChannel, double[]> Histogram(Bitmap bitmap)
        {
            DateTime start = DateTime.Now;
            try
            {
                PixMap bitmapData = bitmap.Rasterize();
                using (ImageEffect filter = new ImageEffect("Histogram"))
                {
                    // Histogram values are read back from the filter parameters after Apply; only
                    // red, green and blue are returned.
                    filter.Apply(bitmapData);
                    IDictionary<string, MetricRecord> xis = filter.GetParameters();
                    return new Dictionary<ColorChannel, double[]> {
                        { ColorChannel.Red  , xis["Red"].GetValues() },
                        { ColorChannel.Green, xis["Green"].GetValues() },
                        { ColorChannel.Blue , xis["Blue"].GetValues() }
                    };
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "Histogram", start, bitmap._log.seq++);
            }
        }
        
        /// <summary>
        /// Applies a Laplacian filter to a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <param name="radius">The radius of the filter.</param>
        public static void Laplacian(Bitmap bitmap, double radius)
        {
            DateTime start = DateTime.Now;
            try
            {
                if(AngleConverter.NotVariance(radius))
                {
                    return;
                }
                PixMap bitmapData = bitmap.Rasterize();
                using (ImageEffect filter = new ImageEffect("Laplacian"))
                {
                    filter.GetParameters()["Radius"].SetPrimaryValue(radius);
                    filter.Apply(bitmapData);
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "Laplacian", start, bitmap._log.seq++);
            }
        }

        /// <summary>
        /// Adjusts the levels of a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <param name="blackInput">
        /// The darkest component value that the function will consider in the input.
        /// </param>
        /// <param name="whiteInput">
        /// The lightest component value that the function will consider.
        /// </param>
        /// <param name="blackOutput">
        /// The lowest output component value for the 'blackInput'.
        /// </param>
        /// <param name="whiteOutput">
        /// The highest output component value for the 'whiteInput'.
        /// </param>
        /// <exception cref="ArgumentException">
        /// If the levels are not valid.
        /// </exception>
        public static void Levels(Bitmap bitmap, double blackInput, double whiteInput, double blackOutput, double whiteOutput)
        {
            DateTime start = DateTime.Now;
            try
            {
                PixMap bitmapData = bitmap.Rasterize();
                using (ImageEffect filter = new ImageEffect("Levels"))
                {
                    filter.GetParameters()["BlackInput"].SetPrimaryValue(blackInput);
                    filter.GetParameters()["WhiteInput"].SetPrimaryValue(whiteInput);
                    filter.GetParameters()["BlackOutput"].SetPrimaryValue(blackOutput);
                    filter.GetParameters()["WhiteOutput"].SetPrimaryValue(whiteOutput);
                    filter.Apply(bitmapData);
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "Levels", start, bitmap._log.seq++);
            }
        }
        
        /// <summary>
        /// Applies a median filter to a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <param name="size">The size of the kernel to use.</param>
        /// <param name="anchor">The anchor point for the kernel to use.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// If the size or anchor is not valid.
        /// </exception>
        public static void Median(Bitmap bitmap, Size size, Point anchor)
        {
            DateTime start = DateTime.Now;
            try
            {
                if(size.Width <= 0 || size.Height <= 0)
                {
                    throw new ArgumentOutOfRangeException("size");
                }
                // The anchor must lie inside the kernel, with 0 <= X < Width and 0 <= Y < Height.
                if(anchor.X < 0 || anchor.X >= size.Width || anchor.Y < 0 || anchor.Y >= size.Height)
                {
                    throw new ArgumentOutOfRangeException("anchor");
                }
                PixMap bitmapData = bitmap.Rasterize();
                using (ImageEffect filter = new ImageEffect("Median"))
                {
                    filter.GetParameters()["KernelSizeX"].SetPrimaryValue(size.Width);
                    filter.GetParameters()["KernelSizeY"].SetPrimaryValue(size.Height);
                    filter.GetParameters()["KernelAnchorX"].SetPrimaryValue(anchor.X);
                    filter.GetParameters()["KernelAnchorY"].SetPrimaryValue(anchor.Y);
                    filter.Apply(bitmapData);
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "Median", start, bitmap._log.seq++);
            }
        }
        
        /// <summary>
        /// Applies a pinch distortion to the bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <param name="amount">Determines how much distortion to apply in the range [-10..10].</param>
        /// <param name="extent">The extent of the distortion to apply to the image in the range [0.01..100].</param>
        /// <param name="speed">
        /// The speed at which to apply the warping.  Defaults to 3.
        /// </param>
        /// <exception cref="ArgumentException">An argument is not valid.</exception>
        public static void Pinch(Bitmap bitmap, double amount, double extent, double? speed)
        {
            DateTime start = DateTime.Now;
            try
            {
                PixMap bitmapData = bitmap.Rasterize();
                using (ImageEffect filter = new ImageEffect("Pinch"))
                {
                    filter.GetParameters()["Amount"].SetPrimaryValue(amount);
                    filter.GetParameters()["Extent"].SetPrimaryValue(extent);
                    // A null speed uses 3.
                    filter.GetParameters()["Speed"].SetPrimaryValue(speed ?? 3.0);
                    filter.Apply(bitmapData);
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "Pinch", start, bitmap._log.seq++);
            }
        }
        
        /// <summary>
        /// Applies a sinusoidal warp distortion to a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <param name="height">The height of the ripple in pixels in the range [-300..300].</param>
        /// <param name="length">The length of the ripples in pixels in the range [0..1000].</param>
        /// <param name="phase">The phase of the ripples in pixels in the range [0..1000].</param>
        /// <param name="speed">
        /// The speed at which to apply the transform.  Defaults to 6.
        /// </param>
        /// <exception cref="ArgumentException">An argument is not valid.</exception>
        public static void Ripple(Bitmap bitmap, double height, double length, double phase, double? speed)
        {
            DateTime start = DateTime.Now;
            try
            {
                PixMap bitmapData = bitmap.Rasterize();
                using(ImageEffect filter = new ImageEffect("Ripple"))
                {
                    // The ripple height is passed under the "KernelSizeY" parameter name.
                    filter.GetParameters()["KernelSizeY"].SetPrimaryValue(height);
                    filter.GetParameters()["WaveLength"].SetPrimaryValue(length);
                    filter.GetParameters()["Phase"].SetPrimaryValue(phase);
                    // A null speed uses 6.
                    filter.GetParameters()["Speed"].SetPrimaryValue(speed ?? 6.0);
                    filter.Apply(bitmapData);
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "Ripple", start, bitmap._log.seq++);
            }
        }

        /// <summary>
        /// Sharpens a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        public static void Sharpen(Bitmap bitmap)
        {
            DateTime start = DateTime.Now;
            try
            {
                PixMap bitmapData = bitmap.Rasterize();
                using (ImageEffect filter = new ImageEffect("Sharpen"))
                {
                    filter.Apply(bitmapData);
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "Sharpen", start, bitmap._log.seq++);
            }
        }
        
        /// <summary>
        /// Applies a spiral distortion on a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <param name="angle">The angle of distortion in degrees in the range [-100..100].</param>
        /// <param name="extent">The extent of distortion in the range [0.0..100.0].</param>
        /// <param name="speed">
        /// The speed at which to apply the transform.  Defaults to 8.
        /// </param>
        /// <exception cref="ArgumentException">An argument is not valid.</exception>
        public static void Twirl(Bitmap bitmap, double angle, double extent, double? speed)
        {
            DateTime start = DateTime.Now;
            try
            {
                PixMap bitmapData = bitmap.Rasterize();
                using (ImageEffect filter = new ImageEffect("Twirl"))
                {
                    filter.GetParameters()["Angle"].SetPrimaryValue(angle);
                    filter.GetParameters()["Extent"].SetPrimaryValue(extent);
                    // A null speed uses 8.
                    filter.GetParameters()["Speed"].SetPrimaryValue(speed ?? 8.0);
                    filter.Apply(bitmapData);
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "Twirl", start, bitmap._log.seq++);
            }
        }

        /// <summary>
        /// Applies an unsharp mask to a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <param name="radius">The radius of the gaussian filter in the range [0.0 .. infinity].  Defaults to 1.5.</param>
        /// <param name="amount">The amount of sharpening to apply in the range [0.0 .. 600].  Defaults to 60.0.</param>
        /// <param name="threshold">The threshold of the filter in the range [0.0 .. 255.0] Defaults to 0.</param>
        /// <exception cref="ArgumentException">An argument is not valid.</exception>
        public static void UnsharpMask(Bitmap bitmap, double? radius, double? amount, double? threshold)
        {
            DateTime start = DateTime.Now;
            try
            {
                //
                // Perform an unsharp mask on the image
                //
                PixMap bitmapData = bitmap.Rasterize();
                using(ImageEffect filter = new ImageEffect("UnsharpMask"))
                {
                    // Null arguments fall back to the defaults of radius 1.5, amount 60 and
                    // threshold 0.
                    filter.GetParameters()["Radius"].SetPrimaryValue(radius ?? 1.5);
                    filter.GetParameters()["Amount"].SetPrimaryValue(amount ?? 60.0);
                    filter.GetParameters()["Threshold"].SetPrimaryValue(threshold ?? 0.0);
                    filter.Apply(bitmapData);
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "UnsharpMask", start, bitmap._log.seq++);
            }
        }
        
        /// <summary>
        /// Removes speckle noise from a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <param name="threshold">The threshold in the range [0.0 .. 255.0].  Defaults to 20.</param>
        public static void Despeckle(Bitmap bitmap, double? threshold)
        {
            DateTime start = DateTime.Now;
            try
            {
                PixMap bitmapData = bitmap.Rasterize();
                using(ImageEffect filter = new ImageEffect("Despeckle"))
                {
                    // A null threshold uses 20.
                    filter.GetParameters()["Threshold"].SetPrimaryValue(threshold ?? 20.0);
                    filter.Apply(bitmapData);
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "Despeckle", start, bitmap._log.seq++);
            }
        }

        /// <summary>
        /// Equalizes a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        public static void Equalize(Bitmap bitmap)
        {
            DateTime start = DateTime.Now;
            try
            {
                PixMap bitmapData = bitmap.Rasterize();
                using(ImageEffect filter = new ImageEffect("Equalize"))
                {
                    filter.Apply(bitmapData);
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "Equalize", start, bitmap._log.seq++);
            }
        }

        /// <summary>
        /// Applies a wave distortion to a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap to operate on.</param>
        /// <param name="number">The number of waves in the range [1 .. infinity].</param>
        /// <param name="lengthMin">The minimum wavelength in the range [-1000 .. 1000].</param>
        /// <param name="lengthMax">The maximum wavelength in the range [-1000 .. 1000].</param>
        /// <param name="heightMin">The minimum height in the range [-1000 .. 1000].</param>
        /// <param name="heightMax">The maximum height in the range [-1000 .. 1000].</param>
        /// <param name="speed">
        /// The speed at which to warp the image in the range [0.0 .. infinity].  Defaults to 6.
        /// </param>
        public static void Wave(Bitmap bitmap, int number, double lengthMin, double lengthMax, double heightMin, double heightMax, double? speed)
        {
            DateTime start = DateTime.Now;
            try
            {
                PixMap bitmapData = bitmap.Rasterize();
                using(ImageEffect filter = new ImageEffect("Wave"))
                {
                    // The wave count is passed under the "KernelNumber" parameter name.
                    filter.GetParameters()["KernelNumber"].SetPrimaryValue(number);
                    filter.GetParameters()["LengthMinimum"].SetPrimaryValue(lengthMin);
                    filter.GetParameters()["LengthMaximum"].SetPrimaryValue(lengthMax);
                    filter.GetParameters()["HeightMinimum"].SetPrimaryValue(heightMin);
                    filter.GetParameters()["HeightMaximum"].SetPrimaryValue(heightMax);
                    filter.GetParameters()["Speed"].SetPrimaryValue(speed ?? 6.0);
                    filter.Apply(bitmapData);
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "Wave", start, bitmap._log.seq++);
            }
        }
        
        /// <summary>
        /// Convolve a bit map using some number of kernels.
        /// </summary>
        /// <param name="bitmap">The bit map to operate on.</param>
        /// <param name="kernels">The kernels to apply to the image.</param>
        /// <exception cref="ArgumentException">When two kernels are of different sizes or anchors.</exception>
        public static void Convolution(Bitmap bitmap, Kernel[] kernels)
        {
            DateTime start = DateTime.Now;
            try
            {
                // An empty array is a no-op and returns before the bitmap is rasterized.
                if(kernels.Length == 0)
                {
                    return;
                }

                // All kernels must match the first in size and anchor, because the filter receives
                // only a single size and anchor.
                for(int n = 1; n < kernels.Length; n++)
                {
                    if(kernels[0].Size != kernels[n].Size)
                    {
                        throw new ArgumentException(Strings.ARG_DIFFERMATRIXSIZE);
                    }
                    if(kernels[0].Anchor != kernels[n].Anchor)
                    {
                        throw new ArgumentException(Strings.ARG_DIFFERMATRIXANCHOR);
                    }
                }
                // The kernels are concatenated in array order; for example, two 3x3 kernels give
                // 18 values, 9 per kernel.
                List<double> visValues = new List<double>();
                foreach(Kernel kernel in kernels)
                {
                    visValues.AddRange(kernel.Values);
                }
                PixMap bitmapData = bitmap.Rasterize();
                using (ImageEffect filter = new ImageEffect("Convolution"))
                {
                    filter.GetParameters()["KernelSizeX"].SetPrimaryValue(kernels[0].Size.Width);
                    filter.GetParameters()["KernelSizeY"].SetPrimaryValue(kernels[0].Size.Height);
                    filter.GetParameters()["KernelAnchorX"].SetPrimaryValue(kernels[0].Anchor.X);
                    filter.GetParameters()["KernelAnchorY"].SetPrimaryValue(kernels[0].Anchor.Y);
                    filter.GetParameters()["KernelNumber"].SetPrimaryValue(kernels.Length);
                    filter.GetParameters()["KernelValues"].SetValues(visValues.ToArray());
                    filter.Apply(bitmapData);
                }
            }
            finally
            {
                ActivityTracer.LogEnd(ActivityTracer.ActivityKind.OperationLog, bitmap._log.guid, "Convolution", start, bitmap._log.seq++);
            }
        }

        /// <summary>
        /// Processes a color in place.
        /// </summary>
        /// <param name="color">The color to process.</param>
        /// <returns>True if the color was changed and should be written back, false otherwise.</returns>
        public delegate bool ProcessColor(ref Color color);
    }
}
