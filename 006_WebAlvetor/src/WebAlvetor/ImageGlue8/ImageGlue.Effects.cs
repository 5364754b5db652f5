using System;
using System.Collections.Generic;

namespace WebAlvetor.ImageGlue8;

/// <summary>
/// Contains methods for manipulating various pixel proccessing effects as applied to a Bitmap.
/// </summary>
public static class Effects
{
    /// <summary>
    /// Represents the method that is called to manpulate a color.
    /// </summary>
    public delegate bool ProcessColor(ref Color color);

    /// <summary>
    /// Subtracts every channel from 1.0, so the callback works on normalized values in the range 0
    /// to 1. Returning true marks the pixel as changed so that it is written back.
    /// </summary>
    private static bool InvertColor(ref Color color)
    {
        for (int i = 0; i < color.Components; i++)
            color[i] = 1.0 - color[i];
        return true;
    }

    /// <summary>
    /// Inverts (negates) the colors in a bitmap.
    /// </summary>
    /// <param name="bitmap">The bitmap to process.</param>
    public static void Invert(Bitmap bitmap)
    {
        // The start time is taken before the try block so that the finally block can log the
        // duration even when the operation throws.
        DateTime start = DateTime.Now;
        try
        {
            AdjustColors<object>(bitmap, InvertColor, null, null);
        }
        finally
        {
            // The log call runs in finally, so Revision increments on failure as well as on
            // success. The post-increment passes the old revision to the log.
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.Invert", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Sets the alpha transparency values in a bitmap to the values in a second bitmap.
    /// </summary>
    /// <param name="bitmap">Source bitmap. Colors are not changed.</param>
    /// <param name="alphaBitmap">Source of the transparency values. May have any bit resolution or pixel format.</param>
    public static void SetAlpha(Bitmap bitmap, Bitmap alphaBitmap)
    {
        DateTime start = DateTime.Now;
        try
        {
            // The bitmap must be rasterized first because the mask is attached to the raster
            // object returned here.
            var rd = bitmap.Rasterize();
            PixMap mask = null;
            using (var rx = alphaBitmap.PageToRasterXImage())
            {
                // The alpha bitmap is added to the document as an image object and fetched back by
                // its index as a PixMap. The using block disposes only the temporary raster.
                int mdict = bitmap._doc.AddImageObject(rx, false, true, true);
                mask = bitmap._doc.IndirectObjectStore[mdict] as PixMap;
            }
            // The mask is normalized before it is attached so that it can serve as a soft mask
            // whatever the bit depth or format of the alpha bitmap.
            mask.Normalize();
            // The image mask is cleared so that only the new soft mask determines transparency.
            // Leaving both in place could combine an old hard mask with the new alpha.
            rd.ImageMask = null;
            rd.SoftMask = mask;
            // The stub is cleared and the canvas is flagged for flushing so that the cached output
            // is rebuilt from the changed raster. Generation is then bumped so that dependants see
            // the change.
            bitmap.GetFrame().Source = null;
            bitmap.ToCanvas().NeedsFlush = true;
            bitmap.Generation++;
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.SetAlpha", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Sets the opacity of a bitmap for placement on another bitmap.
    /// </summary>
    /// <param name="bitmap">The source bitmap.</param>
    /// <param name="alphaValue">A number from 0-255 where 0 is completely transparent, 255 is completely opaque, and null cancels the alpha transparency.</param>
    public static void SetAlpha(Bitmap bitmap, double? alphaValue)
    {
        DateTime start = DateTime.Now;
        try
        {
            var rd = bitmap.Rasterize();
            if (alphaValue.HasValue)
            {
                // Clamps the value to 0 to 255. For example, 300 becomes 255 and -5 becomes 0.
                double d = Math.Max(Math.Min(alphaValue.Value, 255), 0);
                rd.SetConstantAlpha(d);
            }
            else
            {
                // A null value removes all transparency sources (image mask, soft mask and matte).
                rd.ImageMask = null;
                rd.SoftMask = null;
                rd.Matte = null;
            }
            bitmap.ToCanvas().NeedsFlush = true;
            bitmap.Generation++;
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.SetAlpha", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Reduces the number of colors in a bitmap.
    /// </summary>
    /// <param name="bitmap">The source bitmap.</param>
    /// <param name="palette">A ColorPalette which defines the final color palette.</param>
    /// <param name="dither">True to use dithering.</param>
    public static void ReduceColors(Bitmap bitmap, ColorPaletteType palette, bool dither)
    {
        DateTime start = DateTime.Now;
        try
        {
            // The check runs inside the try block, so the log entry and revision bump still happen
            // when a null palette is rejected.
            if (palette == null)
                throw new ArgumentNullException("palette", "Cannot use a ColorPalette of null -- use a GlobalPalette, WebPalette, Optimized256Palette, etc.");
            var rd = bitmap.Rasterize();
            // The palette reduction needs 8 bits per component and RGB, so both conversions must
            // happen before the palette is applied. This order is required.
            if (rd.BitsPerComponent != 8)
                rd.ConvertBitsPerComponent(8);
            if (ColorSpace.RGB != ColorSpaceResolver.ResolveColorSpace(rd))
            {
                rd.Convert(new ColorSpaceConverter(rd.ObjectSoup, ColorSpaceKind.DeviceRGB));
            }
            rd.ReduceColors(palette.Encode(), palette.MaxSize, dither);
            bitmap.ToCanvas().NeedsFlush = true;
            bitmap.Generation++;
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.ReduceColors", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Applies a callback that edits each pixel in place. Pixels for which the callback returns
    /// false are left untouched.
    /// </summary>
    public static void AdjustColors(Bitmap bitmap, ProcessColor action)
    {
        DateTime start = DateTime.Now;
        try
        {
            AdjustColors<object>(bitmap, action, null, null);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.AdjustColors", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Given a function that takes a color value and produces a new color value, transforms each pixel in the given bitmap according to the function's result.
    /// Note that changing the number of color channels in a pixel, or changing the color space, are not supported; therefore, the number of channels and the pixel format will 
    /// remain exactly the same as they were before the action is applied.
    /// </summary>
    /// <typeparam name="T">Type of the additional information passed to the function.</typeparam>
    /// <param name="bitmap">Bitmap to work on.</param>
    /// <param name="context">An object passed directly to the user function specified.</param>
    /// <param name="func">The function to invoke.</param>
    public static void AdjustColors<T>(Bitmap bitmap, T context, Func<Color, T, Color> func)
    {
        DateTime start = DateTime.Now;
        try
        {
            // The arguments are passed by name position to the private overload (bitmap, null
            // ProcessColor, func, context). Note that the order differs from this public
            // signature.
            AdjustColors(bitmap, null, func, context);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.AdjustColors", start, bitmap._log.Revision++);
        }
    }


    /// <summary>
    /// Exactly one of action1 and action2 is used, and action1 takes precedence. The pixel format
    /// and channel count are unchanged.
    /// </summary>
    private static void AdjustColors<T>(Bitmap bitmap, ProcessColor action1, Func<Color, T, Color> action2, T context)
    {
        if (bitmap == null)
            throw new NullReferenceException("bitmap is null");
        if (action1 == null && action2 == null)
            throw new NullReferenceException("action is null");
        BitmapData bd = null;
        try
        {
            int c, b, i, bits;
            bool changed = false;

            // The whole bitmap is locked in its own pixel format, so the channel count and bit
            // depth below describe the stored data exactly.
            bd = bitmap.LockBits(ImageLockMode.ReadWrite, bitmap.Bounds, bitmap.PixelFormat);
            PixelFormat pf = bd.PixelFormat;
            int nc = pf.Channels.Length;
            bits = pf.BitsPerComponent;
            // This is the largest sample value for the bit depth. For 8 bits it is 255, so a
            // stored value of 128 becomes 128/255, about 0.502.
            double mask = (1 << bits) - 1;
            Color rgb = new Color(bd.PixelFormat.ColorSpace);
            for (c = 0; c < bd.Height; c++)
            {
                // s is the byte offset of the row and x is the bit offset within it. ReadBits
                // advances both, which allows samples narrower than one byte.
                int s = c * bd.Stride;
                int x = 0;
                for (b = 0; b < bd.Width; b++)
                {
                    // The read position is saved so that the write-back loop rewrites exactly the
                    // bits that were just read for this pixel.
                    int sx = s;
                    int xx = x;
                    for (i = 0; i < nc; i++)
                    {
                        uint iPix = BitmapData.ReadBits(bd.Scan0, bits, ref s, ref x);
                        rgb.SetChannel(pf.Channels[i], iPix / mask);
                    }
                    if (action1 != null)
                    {
                        // When the callback returns false, the loop skips the write. The read
                        // cursors have already advanced, so the next pixel is still read
                        // correctly.
                        if (!action1(ref rgb))
                            continue;
                    }
                    else
                        rgb = action2(rgb, context);

                    changed = true;
                    for (i = 0; i < nc; i++)
                    {
                        // The value is rounded back to an integer sample. A channel with no value
                        // becomes 0. A result outside 0 to 1 is clamped before it is cast and
                        // written.
                        uint iPix = (uint)Math.Round(Math.Max(Math.Min(rgb.GetChannel(pf.Channels[i]).GetValueOrDefault(), 1.0), 0.0) * mask);
                        BitmapData.WriteBits(bd.Scan0, bits, ref sx, ref xx, iPix);
                    }
                }
            }
            // The canvas is flagged and Generation is bumped only if at least one pixel was
            // written back.
            if (changed)
            {
                bitmap.ToCanvas().NeedsFlush = true;
                bitmap.Generation++;
            }
        }
        finally
        {
            // The unlock runs in finally so the bitmap is released even if the callback throws. bd
            // stays null if LockBits itself failed.
            if (bd != null)
                bitmap.UnlockBits(bd);
        }
    }

    /// <summary>
    /// Adjusts the tonal range of a bitmap by sampling luminance from a source histogram.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    /// <param name="clip">The percentage of extremes to be uniform across resulting bitmap. Default is 0.5.</param>
    public static void AutoLevels(Bitmap bitmap, double? clip)
    {
        DateTime start = DateTime.Now;
        try
        {
            var xsrc = bitmap.Rasterize();
            using var opAutoLevels = new ImageEffect("Effects.AutoLevels");
            // When clip is null, the value 0.5 is used.
            opAutoLevels.GetParameters()["@clip"].SetFirstKerning(clip.GetValueOrDefault(0.5));
            opAutoLevels.Apply(xsrc);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.AutoLevels", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Adjusts the level of brightness of a bitmap.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    /// <param name="amount">The level of brightness, from -1 to 1.</param>
    public static void Brightness(Bitmap bitmap, double amount)
    {
        DateTime start = DateTime.Now;
        try
        {
            // An amount near the minimum is treated as no change and returns early. The finally
            // block still logs and bumps the revision.
            if (MathUtil.IsNearMinimum(amount))
                return;
            var xsrc = bitmap.Rasterize();
            using var opBri = new ImageEffect("Effects.Brightness");
            opBri.GetParameters()["@amount"].SetFirstKerning(amount);
            opBri.Apply(xsrc);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.Brightness", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Adjusts the level of contrast of a bitmap.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    /// <param name="amount">The level of contrast, from -1 to 1. By default, pivots around the 50% value.</param>
    public static void Contrast(Bitmap bitmap, double amount)
    {
        DateTime start = DateTime.Now;
        try
        {
            if (MathUtil.IsNearMinimum(amount))
                return;
            var xsrc = bitmap.Rasterize();
            using var opConPerImg = new ImageEffect("Effects.Contrast");
            opConPerImg.GetParameters()["@amount"].SetFirstKerning(amount);
            opConPerImg.Apply(xsrc);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.Contrast", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// A structure representing a convolution kernel -- used to store the multipliers associated with pixel positions in a grid of Width x Height values, centered around Anchor.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{ToString()}")]
    public class Kernel
    {
        /// <summary>
        /// An array representing values stored in the kernel.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal double[] Values { get; private set; }
        /// <summary>
        /// Gets a size which represents the dimensions of the kernel.
        /// </summary>
        public Size Size { get; private set; }
        /// <summary>
        /// Gets a point which represents the anchor (center) of the convolution kernel.  An anchor of (0,0) is at the top left of the kernel.
        /// </summary>
        public Point Anchor { get; private set; }
        /// <summary>
        /// Initializes a kernel of a certain size, with the anchor implicitly set to the center, and all parameters initialized to zero.
        /// </summary>
        /// <param name="size">The size of the convolution kernel. Must be greater than 0 in both dimensions.</param>
        public Kernel(Size size)
        {
            if (size.Width <= 0 || size.Height <= 0)
                throw new ArgumentOutOfRangeException("size");
            Size = size;
            // Integer division centres the anchor. For example, a 3x3 kernel anchors at (1,1) and
            // a 4x4 kernel at (2,2).
            Anchor = new Point(size.Width / 2, size.Height / 2);
            Values = new double[size.Width * size.Height];
        }
        private Kernel()
        {
        }
        /// <summary>
        /// Gets or sets the kernel values at a particular position.
        /// </summary>
        /// <param name="x">X coordinate, from 0 to Width-1.</param>
        /// <param name="y">Y coordinate, from 0 to Height-1.</param>
        public double this[int x, int y]
        {
            // The values are stored row by row. For example, (x=2, y=1) in a 3-wide kernel maps to
            // index 5. The indexer does no bounds check against Width beyond the array length.
            get { return Values[x + Size.Width * y]; }
            set { Values[x + Size.Width * y] = value; }
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int y = 0; y < Size.Height; y++)
            {
                sb.Append("[");
                for (int x = 0; x < Size.Width; x++)
                    sb.Append($"{this[x, y]:0.###}]");
                sb.Append(']');
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Performs a convolution on a bitmap.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    /// <param name="kernels">One or more convolution kernels (FYI, up to four output channels are supported).</param>
    public static void Convolution(Bitmap bitmap, Kernel[] kernels)
    {
        DateTime start = DateTime.Now;
        try
        {
            // An empty array returns without doing anything. A null array throws inside the try
            // block, so the call is still logged.
            if (kernels.Length == 0)
                return;
            // All kernels must share the size and anchor of the first one, because only kernels[0]
            // supplies these parameters.
            for (int z = 1; z < kernels.Length; z++)
            {
                if (kernels[0].Size != kernels[z].Size)
                    throw new ArgumentException("All kernels must be of equal size.");
                if (kernels[0].Anchor != kernels[z].Anchor)
                    throw new ArgumentException("All kernels must have the same anchor.");
            }

            // The kernels are concatenated in order, one per output component. For example, two
            // 3x3 kernels give 18 values, and Components is set to 2.
            List<double> MatrixList = new List<double>();
            foreach (Kernel kKernel in kernels)
                MatrixList.AddRange(kKernel.Values);
            var xsrc = bitmap.Rasterize();
            using var opConvolve = new ImageEffect("Effects.Convolution");
            opConvolve.GetParameters()["@Width"].SetFirstKerning(kernels[0].Size.Width);
            opConvolve.GetParameters()["@Height"].SetFirstKerning(kernels[0].Size.Height);
            opConvolve.GetParameters()["@AnchorX"].SetFirstKerning(kernels[0].Anchor.X);
            opConvolve.GetParameters()["@AnchorY"].SetFirstKerning(kernels[0].Anchor.Y);
            opConvolve.GetParameters()["@Components"].SetFirstKerning(kernels.Length);
            opConvolve.GetParameters()["@matrix"].SetKerningValues(MatrixList.ToArray());
            opConvolve.Apply(xsrc);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.Convolution", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Despeckles an image.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    /// <param name="threshold">A pixelation threshold, from 0-100; default is 20.</param>
    public static void Despeckle(Bitmap bitmap, double? threshold)
    {
        DateTime start = DateTime.Now;
        try
        {
            var xsrc = bitmap.Rasterize();
            using var opDespeck = new ImageEffect("Effects.Despeckle");
            opDespeck.GetParameters()["@threshold"].SetFirstKerning(threshold.GetValueOrDefault(20));
            opDespeck.Apply(xsrc);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.Despeckle", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Adjusts the tonal range of a bitmap.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    public static void Equalize(Bitmap bitmap)
    {
        DateTime start = DateTime.Now;
        try
        {
            var xsrc = bitmap.Rasterize();
            using var opTonalRange = new ImageEffect("Effects.Equalize");
            opTonalRange.Apply(xsrc);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.Equalize", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Gets the histogram associated with a bitmap.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    public static Dictionary<ColorChannel, double[]> Histogram(Bitmap bitmap)
    {
        DateTime start = DateTime.Now;
        try
        {
            var xsrc = bitmap.Rasterize();
            using var opHisto = new ImageEffect("Effects.Histogram");
            opHisto.Apply(xsrc);
            var prms = opHisto.GetParameters();
            return new()
            {
                [ColorChannel.Red] = prms["@red"].GetKerningValues(),
                [ColorChannel.Green] = prms["@green"].GetKerningValues(),
                [ColorChannel.Blue] = prms["@blue"].GetKerningValues(),
            };
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.Histogram", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Detects the edges of objects in an image.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    /// <param name="radius">Radius of the laplacian operation, from 0-4; default is 2.</param>
    public static void Laplacian(Bitmap bitmap, double radius)
    {
        DateTime start = DateTime.Now;
        try
        {
            if (MathUtil.IsNearMinimum(radius))
                return;
            var xsrc = bitmap.Rasterize();
            using var opRadFoc = new ImageEffect("Effects.Laplacian");
            opRadFoc.GetParameters()["@radius"].SetFirstKerning(radius);
            opRadFoc.Apply(xsrc);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.Laplacian", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Adjusts the points in a color image based on given black and white point values.
    /// Points less than the black input are moved to the black output, and points greater than the white input are moved to the white output.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    /// <param name="blackInput">Black input level, from 0 to 1.</param>
    /// <param name="whiteInput">White input level, from 0 to 1.</param>
    /// <param name="blackOutput">Black output level, from 0 to 1.</param>
    /// <param name="whiteOutput">White output level, from 0 to 1.</param>
    public static void Levels(Bitmap bitmap, double blackInput, double whiteInput, double blackOutput, double whiteOutput)
    {
        DateTime start = DateTime.Now;
        try
        {
            var xsrc = bitmap.Rasterize();
            using var opColorLevels = new ImageEffect("Effects.Levels");
            opColorLevels.GetParameters()["@blackInputLevel"].SetFirstKerning(blackInput);
            opColorLevels.GetParameters()["@whiteInputLevel"].SetFirstKerning(whiteInput);
            opColorLevels.GetParameters()["@blackOutputLevel"].SetFirstKerning(blackOutput);
            opColorLevels.GetParameters()["@whiteOutputLevel"].SetFirstKerning(whiteOutput);
            opColorLevels.Apply(xsrc);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.Levels", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Replaces the pixels in an image with the median value of the set of surrounding pixels.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    /// <param name="size">The dimensions of the area containing pixels used to determine a median value.</param>
    /// <param name="anchor">The location within the area where pixels are taken from.</param>
    public static void Median(Bitmap bitmap, Size size, Point anchor)
    {
        DateTime start = DateTime.Now;
        try
        {
            if (size.Width <= 0 || size.Height <= 0)
                throw new ArgumentOutOfRangeException("size");
            // The anchor must lie inside the area, from 0 to Width-1 and from 0 to Height-1.
            if (anchor.X < 0 || anchor.X >= size.Width || anchor.Y < 0 || anchor.Y >= size.Height)
                throw new ArgumentOutOfRangeException("anchor");
            var xsrc = bitmap.Rasterize();
            using var opMetianFilter = new ImageEffect("Effects.Median");
            opMetianFilter.GetParameters()["@Width"].SetFirstKerning(size.Width);
            opMetianFilter.GetParameters()["@Height"].SetFirstKerning(size.Height);
            opMetianFilter.GetParameters()["@AnchorX"].SetFirstKerning(anchor.X);
            opMetianFilter.GetParameters()["@AnchorY"].SetFirstKerning(anchor.Y);
            opMetianFilter.Apply(xsrc);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.Median", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Magnifies or minifies an image toward or away from the center of the image.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    /// <param name="amount">The amount to magnify, from -1 to 1.</param>
    /// <param name="extent">The extent of the effect, from 0.01 to 1.</param>
    /// <param name="speed">Speed of the effect; default is 3.</param>
    public static void Pinch(Bitmap bitmap, double amount, double extent, double? speed)
    {
        DateTime start = DateTime.Now;
        try
        {
            var xsrc = bitmap.Rasterize();
            using var opPinch = new ImageEffect("Effects.Pinch");
            opPinch.GetParameters()["@amount"].SetFirstKerning(amount);
            opPinch.GetParameters()["@extent"].SetFirstKerning(extent);
            opPinch.GetParameters()["@speed"].SetFirstKerning(speed.GetValueOrDefault(3));
            opPinch.Apply(xsrc);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.Pinch", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Applies an ocean-ripple effect to an image.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    /// <param name="height">The amplitude of the wave in pixels, from 0-50.</param>
    /// <param name="length">The distance between wave peaks, from 1-100.</param>
    /// <param name="phase">Phase shift of the wave.</param>
    /// <param name="speed">Speed of the effect; default is 6.</param>
    public static void Ripple(Bitmap bitmap, double height, double length, double phase, double? speed)
    {
        DateTime start = DateTime.Now;
        try
        {
            var xsrc = bitmap.Rasterize();
            using var opRipple = new ImageEffect("Effects.Ripple");
            opRipple.GetParameters()["@Height"].SetFirstKerning(height);
            opRipple.GetParameters()["@length"].SetFirstKerning(length);
            opRipple.GetParameters()["@phase"].SetFirstKerning(phase);
            opRipple.GetParameters()["@speed"].SetFirstKerning(speed.GetValueOrDefault(6));
            opRipple.Apply(xsrc);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.Ripple", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Sharpens an entire image.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    public static void Sharpen(Bitmap bitmap)
    {
        DateTime start = DateTime.Now;
        try
        {
            var xsrc = bitmap.Rasterize();
            using var opConPerImg = new ImageEffect("Effects.Sharpen");
            opConPerImg.Apply(xsrc);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.Sharpen", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Twirls an image around the center of the image.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    /// <param name="angle">The angle to twirl, in degrees from -1000 to 1000.</param>
    /// <param name="extent">The extent of the effect, from 0.01-1.</param>
    /// <param name="speed">Speed of the effect; default is 8.</param>
    public static void Twirl(Bitmap bitmap, double angle, double extent, double? speed)
    {
        DateTime start = DateTime.Now;
        try
        {
            var xsrc = bitmap.Rasterize();
            using var opTwirl = new ImageEffect("Effects.Twirl");
            opTwirl.GetParameters()["@angle"].SetFirstKerning(angle);
            opTwirl.GetParameters()["@extent"].SetFirstKerning(extent);
            opTwirl.GetParameters()["@speed"].SetFirstKerning(speed.GetValueOrDefault(8));
            opTwirl.Apply(xsrc);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.Twirl", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Sharpens an image by reducing edge blur.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    /// <param name="radius">Sets the radius, from 0-4; default is 1.5.</param>
    /// <param name="amount">Sets the amount, from 0-100; default is 60.</param>
    /// <param name="threshold">Sets the adaptive threshold, from 0-255; default is 0.</param>
    public static void UnsharpMask(Bitmap bitmap, double? radius, double? amount, double? threshold)
    {
        DateTime start = DateTime.Now;
        try
        {
            var xsrc = bitmap.Rasterize();
            // This effect name uses the ImageGlue prefix, while the log entry uses the Effects
            // prefix.
            using var opUnsharpMask = new ImageEffect("ImageGlue.UnsharpMask");
            opUnsharpMask.GetParameters()["@radius"].SetFirstKerning(radius.GetValueOrDefault(1.5));
            opUnsharpMask.GetParameters()["@amount"].SetFirstKerning(amount.GetValueOrDefault(60));
            opUnsharpMask.GetParameters()["@threshold"].SetFirstKerning(threshold.GetValueOrDefault(0));
            opUnsharpMask.Apply(xsrc);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.UnsharpMask", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Applies a wave filter to an image in the specified direction.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    /// <param name="number">The number of waves, from 1-5.</param>
    /// <param name="lengthMin">The minimum wavelength, from 0-200.</param>
    /// <param name="lengthMax">The maximum wavelength, from 0-200.</param>
    /// <param name="heightMin">The minimum amplitude, from 0-50.</param>
    /// <param name="heightMax">The maximum amplitude, from 0-50.</param>
    /// <param name="speed">Speed of the effect; default is 6.</param>
    public static void Wave(Bitmap bitmap, int number, double lengthMin, double lengthMax, double heightMin, double heightMax, double? speed)
    {
        DateTime start = DateTime.Now;
        try
        {
            var xsrc = bitmap.Rasterize();
            using var opWaveEffect = new ImageEffect("Effects.Wave");
            // The number of waves is passed through the Components parameter.
            opWaveEffect.GetParameters()["@Components"].SetFirstKerning(number);
            opWaveEffect.GetParameters()["@lengthMin"].SetFirstKerning(lengthMin);
            opWaveEffect.GetParameters()["@lengthMax"].SetFirstKerning(lengthMax);
            opWaveEffect.GetParameters()["@heightMin"].SetFirstKerning(heightMin);
            opWaveEffect.GetParameters()["@heightMax"].SetFirstKerning(heightMax);
            opWaveEffect.GetParameters()["@speed"].SetFirstKerning(speed.GetValueOrDefault(6));
            opWaveEffect.Apply(xsrc);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.Wave", start, bitmap._log.Revision++);
        }
    }

    /// <summary>
    /// Applies a Gaussian blur to an image.
    /// </summary>
    /// <param name="bitmap">The bitmap to work on.</param>
    /// <param name="radius">The radius of the blur kernel, from 0-250.</param>
    public static void GaussianBlur(Bitmap bitmap, double radius)
    {
        DateTime start = DateTime.Now;
        try
        {
            if (MathUtil.IsNearMinimum(radius))
                return;
            var xsrc = bitmap.Rasterize();
            using var opGaussBlur = new ImageEffect("ImageGlue.GaussianBlur");
            opGaussBlur.GetParameters()["@radius"].SetFirstKerning(radius);
            opGaussBlur.Apply(xsrc);
        }
        finally
        {
            LogWriter.Write(LogWriter.LogKind.OperationLog, bitmap._log.Identifier, "Effects.GaussianBlur", start, bitmap._log.Revision++);
        }
    }
}
