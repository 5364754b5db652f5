/*
 * Adapts the library's geometry and image pipeline to WPF. Path data becomes a PathGeometry
 * through the generic ConverterBase, PathWriter and PathDataFormatter helpers, closed over the WPF
 * figure, segment and collection types. Fill and stroke paints become WPF brushes and a Pen, and
 * raw pixel data becomes a BitmapSource. Stroked geometry and decoded bitmaps both go into the
 * nested GeometryRasterizer, whose Render draws into a DrawingVisual, rasterizes it with
 * RenderTargetBitmap and wraps the pixels in BitmapSourceImage, which chooses an encoder and
 * writes the frame. DecodedFrame carries a decoded BitmapSource and its codec flags from
 * DecodeImage to CreatePathImage.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
/// <summary>
/// The struct has no fields, so any instance, including a default one, behaves the same; all of its
/// state lives in the objects it creates or receives.
/// </summary>
internal struct PathGeometryConverter : IImageConverter<PathGeometryConverter, PathGeometry>
{
    /// <summary>
    /// An enum cast keeps the underlying number, so each IntersectionDetail value maps to whichever
    /// IntersectionResult member has the same numeric value.
    /// </summary>
    private static IntersectionResult ToIntersectionResult(IntersectionDetail detail)
    {
        return (IntersectionResult)detail;
    }
    public PathGeometry BuildGeometry(PathInput input, AffineMatrix matrix, ConversionContext context)
    {
        // Path walking is done by the shared generic builder; the long type argument list tells it
        // which WPF figure, segment, collection and point types to create.
        return ConverterBase<PathGeometryConverter, System.Windows.Media.PathGeometry>.asa<PathGeometryHelper, System.Windows.Media.PathFigure, System.Windows.Media.PathSegment, System.Windows.Media.LineSegment, System.Windows.Media.PolyLineSegment, System.Windows.Media.BezierSegment, System.Windows.Media.PolyBezierSegment, System.Windows.Media.QuadraticBezierSegment, System.Windows.Media.PolyQuadraticBezierSegment, System.Windows.Media.ArcSegment, System.Windows.Media.PathFigureCollection, System.Windows.Media.PathSegmentCollection, PathPointBuilder<OffsetPoint, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryHelper>>.rvo(input, matrix, context);
    }
    public PathGeometry BuildGeometry(PathSource source, AffineMatrix matrix, ConversionContext context)
    {
        return ConverterBase<PathGeometryConverter, System.Windows.Media.PathGeometry>.asa<PathGeometryHelper, System.Windows.Media.PathFigure, System.Windows.Media.PathSegment, System.Windows.Media.LineSegment, System.Windows.Media.PolyLineSegment, System.Windows.Media.BezierSegment, System.Windows.Media.PolyBezierSegment, System.Windows.Media.QuadraticBezierSegment, System.Windows.Media.PolyQuadraticBezierSegment, System.Windows.Media.ArcSegment, System.Windows.Media.PathFigureCollection, System.Windows.Media.PathSegmentCollection, PathPointBuilder<OffsetPoint, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryHelper>>.rvo(source, matrix, context);
    }
    public void WriteGeometry(PathWriter<PathGeometryConverter, System.Windows.Media.PathGeometry> writer, System.IO.TextWriter output, WriteOptions<PathGeometryConverter, System.Windows.Media.PathGeometry> options, bool first, bool last)
    {
        // Passes this converter to the writer, so the writer can call back into the members below
        // while writing the geometry to output.
        writer.vuh<PathGeometryHelper, PathFigure, PathSegment, LineSegment, PolyLineSegment, BezierSegment, PolyBezierSegment, QuadraticBezierSegment, PolyQuadraticBezierSegment, ArcSegment, PathFigureCollection, PathSegmentCollection, PathPointBuilder<OffsetPoint, Point, PointCollection, PathGeometryHelper>>(this, output, options, first, last);
    }
    public string SerializeGeometry(System.Windows.Media.PathGeometry geometry, AffineMatrix matrix)
    {
        return PathDataFormatter<PathGeometryConverter, System.Windows.Media.PathGeometry>.fpo<PathGeometryHelper, System.Windows.Media.PathFigure, System.Windows.Media.PathSegment, System.Windows.Media.LineSegment, System.Windows.Media.PolyLineSegment, System.Windows.Media.BezierSegment, System.Windows.Media.PolyBezierSegment, System.Windows.Media.QuadraticBezierSegment, System.Windows.Media.PolyQuadraticBezierSegment, System.Windows.Media.ArcSegment, System.Windows.Media.PathFigureCollection, System.Windows.Media.PathSegmentCollection, PathPointBuilder<OffsetPoint, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryHelper>>(geometry, matrix);
    }
    public bool HasGeometry(System.Windows.Media.PathGeometry geometry)
    {
        // Only null counts as missing; a PathGeometry with no figures still reports true.
        return geometry != null;
    }
    public FillRuleKind GetFillRule(System.Windows.Media.PathGeometry geometry)
    {
        return PathGeometryHelper.akbr(geometry.FillRule);
    }
    public void SetFillRule(System.Windows.Media.PathGeometry geometry, FillRuleKind rule)
    {
        geometry.FillRule = PathGeometryHelper.akbq(rule);
    }
    public RectValue GetBounds(System.Windows.Media.PathGeometry geometry)
    {
        // Bounds is a property, so its value is copied into a local first because the helper takes
        // the Rect by ref.
        Rect bounds = geometry.Bounds;
        return PathGeometryHelper.akbp(ref bounds);
    }
    public string FormatPathData(System.Windows.Media.PathGeometry geometry, StringBuilder builder, string separator)
    {
        // The helper is a struct, so a default instance needs no setup before use.
        PathGeometryHelper helper = default(PathGeometryHelper);
        return helper.jhf(geometry, builder, separator);
    }
    public PathGeometry ApplyTransform(System.Windows.Media.PathGeometry geometry, AffineMatrix matrix)
    {
        return ConverterBase<PathGeometryConverter, System.Windows.Media.PathGeometry>.asa<PathGeometryHelper, System.Windows.Media.PathFigure, System.Windows.Media.PathSegment, System.Windows.Media.LineSegment, System.Windows.Media.PolyLineSegment, System.Windows.Media.BezierSegment, System.Windows.Media.PolyBezierSegment, System.Windows.Media.QuadraticBezierSegment, System.Windows.Media.PolyQuadraticBezierSegment, System.Windows.Media.ArcSegment, System.Windows.Media.PathFigureCollection, System.Windows.Media.PathSegmentCollection, PathPointBuilder<OffsetPoint, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryHelper>>.rvq(geometry, matrix);
    }
    public void CopyGeometry(ConverterBase<PathGeometryConverter, System.Windows.Media.PathGeometry> target, PathGeometry geometry)
    {
        ConverterBase<PathGeometryConverter, System.Windows.Media.PathGeometry>.asa<PathGeometryHelper, System.Windows.Media.PathFigure, System.Windows.Media.PathSegment, System.Windows.Media.LineSegment, System.Windows.Media.PolyLineSegment, System.Windows.Media.BezierSegment, System.Windows.Media.PolyBezierSegment, System.Windows.Media.QuadraticBezierSegment, System.Windows.Media.PolyQuadraticBezierSegment, System.Windows.Media.ArcSegment, System.Windows.Media.PathFigureCollection, System.Windows.Media.PathSegmentCollection, PathPointBuilder<OffsetPoint, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryHelper>>.rvr(target, geometry);
    }
    public IntersectionResult FillContains(System.Windows.Media.PathGeometry geometry, System.Windows.Media.PathGeometry other)
    {
        // FillContainsWithDetail compares the filled areas of the two geometries, and the WPF
        // result is then converted to this library's enum.
        return ToIntersectionResult(geometry.FillContainsWithDetail((Geometry)other));
    }
    public IntersectionResult FillContains(System.Windows.Media.PathGeometry geometry, RectValue rect)
    {
        // FillContainsWithDetail needs a Geometry, so the rectangle is converted to a WPF Rect and
        // wrapped in a RectangleGeometry.
        Rect area = PathGeometryHelper.akbo(ref rect);
        return ToIntersectionResult(geometry.FillContainsWithDetail((Geometry)new RectangleGeometry(area)));
    }
    public static ContextBase CreateContext()
    {
        // Each call returns a new FlagMaskState; none is shared between callers.
        return new PathGeometryConverter.FlagMaskState();
    }
    public ImageBase<System.Windows.Media.PathGeometry> CreateStrokedImage(double opacity, PaintSource fillPaint, ArgbColor fillColor, PaintSource strokePaint, ArgbColor strokeColor, StrokeStyle stroke, PathGeometry geometry)
    {
        // Fill stays null when there is no fill paint, and DrawGeometry then paints only the
        // stroke.
        Brush fill = null;
        if (fillPaint != null)
        {
            // Only image paints load pixel data; any other paint kind falls back to the flat
            // fillColor.
            if (fillPaint.nos() == PaintKind.Image)
            {
                ImageData fillImage = ImageLoader.ruv(fillPaint.nov());
                fill = new ImageBrush(ToBitmapSource(ref fillImage));
            }
            else
            {
                fill = new SolidColorBrush(ToColor(fillColor));
            }
            // Opacity is set on each brush, so fill and stroke are faded by the same amount.
            fill.Opacity = opacity;
        }
        Pen pen = null;
        if (strokePaint != null)
        {
            Brush strokeBrush;
            if (strokePaint.nos() == PaintKind.Image)
            {
                ImageData strokeImage = ImageLoader.ruv(strokePaint.nov());
                strokeBrush = new ImageBrush(ToBitmapSource(ref strokeImage));
            }
            else
            {
                strokeBrush = new SolidColorBrush(ToColor(strokeColor));
            }
            strokeBrush.Opacity = opacity;
            pen = new Pen(strokeBrush, stroke.fob());
            pen.MiterLimit = stroke.fod();
            // Butt maps to Flat and Round to Round; any other cap style becomes Square. The same
            // cap is used for dash ends and both line ends.
            PenLineCap cap = ((stroke.fof() == CapStyle.Butt) ? PenLineCap.Flat : ((stroke.fof() != CapStyle.Round) ? PenLineCap.Square : PenLineCap.Round));
            pen.DashCap = cap;
            pen.EndLineCap = cap;
            pen.StartLineCap = cap;
            // Bevel and Miter keep their meaning; any other join style becomes Round.
            pen.LineJoin = ((stroke.foh() == JoinStyle.Bevel) ? PenLineJoin.Bevel : ((stroke.foh() == JoinStyle.Miter) ? PenLineJoin.Miter : PenLineJoin.Round));
            if (stroke.foj().Length > 0)
            {
                int count = stroke.foj().Length;
                // WPF dash lengths are in multiples of the pen thickness, and the array is padded
                // to an even length. Example: dashes [3] with thickness 2 give count 1, an array
                // of 2 and values [1.5, 1.5].
                double[] dashes = new double[count + (count % 2)];
                for (int index = 0; index < count; index++)
                {
                    double dash = stroke.foj()[index];
                    // A zero thickness leaves the lengths unscaled so the division by zero is
                    // avoided.
                    dashes[index] = ((pen.Thickness != 0.0) ? (dash / pen.Thickness) : dash);
                }
                // With an odd count, the extra slot gets a copy of the first scaled entry, e.g.
                // [4, 2, 1] becomes [4, 2, 1, 4].
                if (count < dashes.Length)
                {
                    dashes[count] = dashes[0];
                }
                // The dash offset is also given in thickness units, matching the scaled lengths.
                double offset = stroke.fol() / pen.Thickness;
                pen.DashStyle = new DashStyle(dashes, offset);
            }
            else
            {
                pen.DashStyle = DashStyles.Solid;
            }
        }
        // The widened path includes stroke width, caps and joins, so the bounds cover everything
        // the pen draws; with no pen the bare geometry bounds are used.
        Rect bounds = ((pen == null) ? geometry : geometry.GetWidenedPathGeometry(pen)).Bounds;
        // Sizes are rounded up to whole pixels and kept at least 3. Example: bounds 10.2 by 0 give
        // a 11 by 3 pixel image.
        int width = Math.Max(3, (int)Math.Ceiling(bounds.Width));
        int height = Math.Max(3, (int)Math.Ceiling(bounds.Height));
        // The offsets are the negated bounds origin, so the drawing's top-left lands at pixel
        // (0,0); bounds starting at (5, -2) give a translation of (-5, 2).
        return new PathGeometryConverter.GeometryRasterizer(new RectValue(0, 0, width, height), width, height, -bounds.X, -bounds.Y, fill, pen, geometry);
    }
    private static Color ToColor(ArgbColor color)
    {
        // The four components are passed by position in the order Color.FromArgb takes them:
        // alpha, red, green, blue.
        return Color.FromArgb(color.ecq, color.ecr, color.ecs, color.ect);
    }
    public ImageInput DecodeImage(CodecKind kind, byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        BitmapDecoder decoder;
        CodecOptions options;
        // Only Png gets the PNG decoder and the Transparent flag; every other kind is decoded as
        // JPEG with no flags.
        switch (kind)
        {
            case CodecKind.Png:
            {
                decoder = new PngBitmapDecoder((System.IO.Stream)stream, BitmapCreateOptions.None, BitmapCacheOption.Default);
                options = CodecOptions.Transparent;
                break;
            }
            default:
            {
                decoder = new JpegBitmapDecoder((System.IO.Stream)stream, BitmapCreateOptions.None, BitmapCacheOption.Default);
                options = CodecOptions.None;
                break;
            }
        }
        // An image with no frames is rejected; otherwise only the first frame is used.
        if (decoder.Frames.Count < 1)
        {
            throw new DecoderException(StringTable.anny(1402539495));
        }
        return new PathGeometryConverter.DecodedFrame(decoder.Frames[0], options);
    }
    public ImageInput DecodeImage(CodecKind kind, string path)
    {
        // The path must be an absolute URI, or the Uri constructor throws before any decoding
        // starts.
        CodecOptions options = ((kind != CodecKind.Png) ? CodecOptions.None : CodecOptions.Transparent);
        return new PathGeometryConverter.DecodedFrame(BitmapFrame.Create(new Uri(path, UriKind.Absolute)), options);
    }
    public static BitmapSource ToBitmapSource([In, ImageRef] ref ImageData data)
    {
        PixelFormat format;
        BitmapPalette palette = null;
        // A palette sets an indexed format by its size: 2 gives Indexed1, 4 Indexed2, 16 Indexed4
        // and 256 Indexed8. Any other size throws.
        if (data.rvh != null)
        {
            switch (data.rvh.agaq())
            {
                case 2:
                {
                    format = PixelFormats.Indexed1;
                    break;
                }
                case 4:
                {
                    format = PixelFormats.Indexed2;
                    break;
                }
                case 16:
                {
                    format = PixelFormats.Indexed4;
                    break;
                }
                case 256:
                {
                    format = PixelFormats.Indexed8;
                    break;
                }
                default:
                {
                    throw new InvalidOperationException(StringTable.anny(1402539455) + data.rvh.agaq().ToString() + StringTable.anny(1402984224));
                }
            }
            // Each palette entry is converted in order, so pixel index i refers to colors[i].
            Color[] colors = new Color[data.rvh.agaq()];
            for (int index = 0; index < data.rvh.agaq(); index++)
            {
                colors[index] = ToColor(data.rvh.agan(index));
            }
            palette = new BitmapPalette(colors);
        }
        else
        {
            // Without a palette the color space sets the format. RGB uses Bgra32 when rvf is set
            // and Bgr24 otherwise; any space other than CMYK, RGB or gray throws.
            switch (data.rve)
            {
                case WebAlvetor.IG.Objects.ColorSpaceType.DeviceCMYK:
                {
                    format = PixelFormats.Cmyk32;
                    break;
                }
                case WebAlvetor.IG.Objects.ColorSpaceType.DeviceRGB:
                {
                    format = (data.rvf ? PixelFormats.Bgra32 : PixelFormats.Bgr24);
                    break;
                }
                case WebAlvetor.IG.Objects.ColorSpaceType.DeviceGray:
                {
                    format = PixelFormats.Gray8;
                    break;
                }
                default:
                {
                    WebAlvetor.IG.Objects.ColorSpaceType colorSpace = data.rve;
                    throw new InvalidOperationException(StringTable.anny(1402539421) + colorSpace.ToString() + StringTable.anny(1402984224));
                }
            }
        }
        // By the BitmapSource.Create signature, rvb and rvc are the pixel width and height, rvd is
        // passed as both horizontal and vertical DPI, and rvi and rvj are the pixel buffer and
        // stride.
        return BitmapSource.Create(data.rvb, data.rvc, data.rvd, data.rvd, format, palette, data.rvi, data.rvj);
    }
    public ImageInput DecodeImage([In, ImageRef] ref ImageData data)
    {
        BitmapSource source = ToBitmapSource(ref data);
        // rvk is called on a local copy, so the call cannot change the caller's struct.
        ImageData copy = data;
        return new PathGeometryConverter.DecodedFrame(source, copy.rvk());
    }
    public ImageBase<System.Windows.Media.PathGeometry> CreatePathImage(ImageInput input, RectValue rect)
    {
        // The input must be a DecodedFrame made by this converter; any other ImageInput fails the
        // cast with InvalidCastException.
        PathGeometryConverter.DecodedFrame frame = (PathGeometryConverter.DecodedFrame)input;
        return new PathGeometryConverter.GeometryRasterizer(rect, frame.Source, frame.Options);
    }
    ImageInput IImageConverter<PathGeometryConverter, System.Windows.Media.PathGeometry>.NewImageInput([In, ImageRef] ref ImageData data)
    {
        // Explicit interface member that routes straight to the public DecodeImage overload.
        return DecodeImage(ref data);
    }
    /// <summary>
    /// Holds a finished bitmap and turns it into raw pixels, a re-renderable image, or an encoded
    /// stream.
    /// </summary>
    private sealed class BitmapSourceImage : EncoderBase<System.Windows.Media.PathGeometry>
    {
        private BitmapSource source;
        public BitmapSourceImage(BitmapSource bitmap, CodecOptions options)
            : base(options)
        {
            source = bitmap;
        }

        public override void Dispose()
        {
        }

        public override int GetPixelWidth()
        {
            return source.PixelWidth;
        }

        public override int GetPixelHeight()
        {
            return source.PixelHeight;
        }

        public override EncoderKind SelectEncoderKind([In, ImageRef] ref EncodeSettings settings)
        {
            // Rules are checked in a fixed order, and the first match wins: an explicit kind;
            // Transparent flag gives PNG; indexed request with a palette gives TIFF; CMYK request
            // with Cmyk32 pixels gives WMP; lossy allowed with quality below 100 gives JPEG;
            // otherwise PNG. Example: opaque RGB at quality 85 gives JPEG.
            if (settings.ahya.HasValue)
            {
                return settings.ahya.Value;
            }
            if ((ahxv & CodecOptions.Transparent) != 0)
            {
                return EncoderKind.Png;
            }
            if ((settings.ahyc & ColorFlags.Indexed) != 0 && source.Palette != null)
            {
                return EncoderKind.Tiff;
            }
            if ((settings.ahyc & ColorFlags.Cmyk) != 0 && source.Format == PixelFormats.Cmyk32)
            {
                return EncoderKind.Wmp;
            }
            if ((ahxv & CodecOptions.Lossless) == 0 && settings.ahyb < 100)
            {
                return EncoderKind.Jpeg;
            }
            return EncoderKind.Png;
        }

        public override byte[] GetPixelBytes()
        {
            // Rows are packed to whole bytes with no extra padding. Example: Bgr24 at width 10 is
            // (240 + 7) / 8 = 30 bytes; Indexed1 at width 10 is (10 + 7) / 8 = 2 bytes.
            int stride = (source.Format.BitsPerPixel * source.PixelWidth + 7) / 8;
            byte[] pixels = new byte[stride * source.PixelHeight];
            source.CopyPixels(pixels, stride, 0);
            return pixels;
        }

        public override ImageBase<System.Windows.Media.PathGeometry> CreateRenderedImage()
        {
            // Width and Height are in device-independent units, so the rectangle matches the pixel
            // size only at 96 DPI.
            return new PathGeometryConverter.GeometryRasterizer(new RectValue(0, 0, source.Width, source.Height), source, ahxv);
        }

        public override void WriteImage(System.IO.Stream stream, [In, ImageRef] ref EncodeSettings settings)
        {
            BitmapEncoder encoder;
            // Uses the same choice as SelectEncoderKind, so an explicit kind in the settings
            // always wins.
            EncoderKind kind = SelectEncoderKind(ref settings);
            switch (kind)
            {
                case EncoderKind.Jpeg:
                {
                    encoder = new JpegBitmapEncoder
                    {
                        QualityLevel = settings.ahyb,
                    };
                    break;
                }
                case EncoderKind.Tiff:
                {
                    encoder = new TiffBitmapEncoder();
                    break;
                }
                case EncoderKind.Wmp:
                {
                    WmpBitmapEncoder wmpEncoder = new WmpBitmapEncoder();
                    // WMP is lossless when the Lossless flag is set or quality is 100 or more;
                    // otherwise higher quality gives a lower QualityLevel. Examples: quality 0
                    // gives 255, 50 gives 255 - 127 = 128, 99 gives 255 - 251 = 4.
                    if ((ahxv & CodecOptions.Lossless) != 0 || (settings.ahyb >= 100))
                    {
                        wmpEncoder.Lossless = true;
                    }
                    else
                    {
                        wmpEncoder.QualityLevel = (byte)(255 - ((settings.ahyb * 254) + 49) / 100);
                    }
                    encoder = wmpEncoder;
                    break;
                }
                case EncoderKind.Png:
                default:
                {
                    encoder = new PngBitmapEncoder();
                    break;
                }
            }
            // The encoder is given one frame only, so a single image is written to the stream.
            encoder.Frames.Add(BitmapFrame.Create(source));
            encoder.Save(stream);
        }
    }

    /// <summary>
    /// Pairs a decoded BitmapSource with the codec flags chosen when it was decoded;
    /// CreatePathImage reads both back.
    /// </summary>
    private sealed class DecodedFrame : ImageInput
    {
        public readonly BitmapSource Source;
        public readonly CodecOptions Options;

        public DecodedFrame(BitmapSource source, CodecOptions options)
        {
            Source = source;
            Options = options;
        }

        public override void Dispose()
        {
        }

        public override int GetPixelWidth()
        {
            return Source.PixelWidth;
        }

        public override int GetPixelHeight()
        {
            return Source.PixelHeight;
        }
    }

    /// <summary>
    /// Holds no state, so Reset and Dispose have nothing to do.
    /// </summary>
    private sealed class FlagMaskState : ContextBase
    {
        public FlagMaskState()
            : base()
        {
        }

        public override void Dispose()
        {
        }

        public override void Reset()
        {
        }

        public override ContextFlags MaskFlags(ContextFlags flags)
        {
            // Clears overprint, soft mask and blend mode and passes every other flag through
            // unchanged.
            return flags & ~(ContextFlags.Overprint | ContextFlags.SoftMask | ContextFlags.BlendMode);
        }
    }

    /// <summary>
    /// Works in one of two modes: vector mode, with fill, pen and geometry set and image null; or
    /// bitmap mode, with only image and the codec flags set.
    /// </summary>
    private sealed class GeometryRasterizer : ImageBase<System.Windows.Media.PathGeometry>
    {
        private double offsetX;
        private double offsetY;
        private Brush fill;
        private Pen pen;
        private PathGeometry geometry;
        private BitmapSource image;
        public GeometryRasterizer(RectValue rect, int width, int height, double x, double y, System.Windows.Media.Brush fillBrush, System.Windows.Media.Pen strokePen, PathGeometry path)
            : base(rect, width, height)
        {
            // These offsets are the negated bounds origin computed in CreateStrokedImage.
            offsetX = x;
            offsetY = y;
            fill = fillBrush;
            pen = strokePen;
            geometry = path;
        }

        public GeometryRasterizer(RectValue rect, BitmapSource bitmap, CodecOptions options)
            : base(rect, bitmap.PixelWidth, bitmap.PixelHeight)
        {
            image = bitmap;
            // In bitmap mode the offsets are never assigned, so GetOffset reports (0,0).
            fii = options;
        }

        public override void Dispose()
        {
        }

        public override OffsetPoint GetOffset()
        {
            return new OffsetPoint(offsetX, offsetY);
        }

        protected override EncoderBase<PathGeometry> Render(ContextBase context, int width, int height, double dpi, bool flag)
        {
            AffineMatrix transform;
            // Starts from the inherited clip and size; in bitmap mode fiz gets them by ref and may
            // change them.
            PathGeometry clip = xnq;
            int pixelWidth = fie;
            int pixelHeight = fif;
            if (image != null)
            {
                transform = this.fiz<PathGeometryConverter, System.Windows.Media.PathGeometry>(flag, ref pixelWidth, ref pixelHeight, ref clip);
                // A null transform in bitmap mode means no redraw is needed, so the bitmap is
                // returned as is.
                if (transform == null)
                {
                    return new PathGeometryConverter.BitmapSourceImage(image, fii);
                }
            }
            else
            {
                transform = fih;
            }
            // An explicit size replaces the computed one only when both width and height are
            // nonzero.
            if (width != 0 && height != 0)
            {
                pixelWidth = width;
                pixelHeight = height;
            }
            DrawingVisual visual = new DrawingVisual();
            DrawingContext drawing = visual.RenderOpen();
            drawing.DrawRectangle(new SolidColorBrush(Colors.Transparent), null, new Rect(0.0, 0.0, (double)pixelWidth, (double)pixelWidth));
            if (clip != null)
            {
                drawing.PushClip(clip);
            }
            // The six matrix values go to MatrixTransform in its constructor order: M11, M12, M21,
            // M22, OffsetX, OffsetY.
            if (transform != null)
            {
                drawing.PushTransform(new MatrixTransform(transform.aovk, transform.aovl, transform.aovm, transform.aovn, transform.aovo, transform.aovp));
            }
            // Pushed after the matrix, so the bounds shift applies to the geometry first, in its
            // own coordinates, and the matrix then maps the shifted result.
            if (offsetX != 0.0 || offsetY != 0.0)
            {
                drawing.PushTransform(new TranslateTransform(offsetX, offsetY));
            }
            if (image != null)
            {
                // The bitmap is drawn at one unit per pixel, so its size in the visual equals its
                // pixel size.
                drawing.DrawImage(image, new Rect(0.0, 0.0, (double)image.PixelWidth, (double)image.PixelHeight));
            }
            else if (geometry != null)
            {
                drawing.DrawGeometry(fill, pen, geometry);
            }
            // The drawing context must be closed before rendering, or the visual has no content
            // committed.
            drawing.Close();
            // PixelFormats.Default for a RenderTargetBitmap gives premultiplied BGRA pixels, and
            // the same DPI is used on both axes.
            RenderTargetBitmap bitmap = new RenderTargetBitmap(pixelWidth, pixelHeight, dpi, dpi, PixelFormats.Default);
            bitmap.Render(visual);
            // The Transparent flag is added when it is not already set and there is a clip, vector
            // geometry, or a transform where NumberUtil.aiyb rejects M12 or M21 and also M11 or
            // M22. Otherwise the flags pass through unchanged.
            CodecOptions options = (((fii & CodecOptions.Transparent) == 0 && (clip != null || geometry != null || fih != null && ((!NumberUtil.aiyb(fih.aovl) || !NumberUtil.aiyb(fih.aovm)) && (!NumberUtil.aiyb(fih.aovk) || !NumberUtil.aiyb(fih.aovn))))) ? (CodecOptions.Transparent | fii & ~CodecOptions.Transparent) : fii);
            return new PathGeometryConverter.BitmapSourceImage(bitmap, options);
        }
    }
}
