/*
 * Converts PDF-side rendering data into WPF objects and text path formats for exporters.
 * BitmapProxy turns PDF, rendered and pattern bitmaps into a 96-DPI BitmapSource. It first forces
 * unsupported color spaces to DeviceRGB and copies any palette into a BitmapPalette, whose size
 * picks an indexed pixel format. GeometryProxy owns a PathGeometry, built either from a PDF region
 * through an XPS path string parsed by WPF or from an existing geometry, and writes it back out as
 * XPS or VML path text, optionally transformed and flattened. ColorProxy turns a PDF color into an
 * 8-bit WPF Color, and BrushProxy builds a Pen whose dash lengths are rescaled to the line width.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf8.Internal.Exporters
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;

    using WebAlvetor.ABCpdf8.Internal.Render;
    using WebAlvetor.ABCpdf8.Objects;

    /// <summary>
    /// Groups the proxy classes and holds no state of its own.
    /// </summary>
    static class RenderUtils
    {
        /// <summary>
        /// Wraps one BitmapSource that is built once in the constructor and exposed read-only
        /// through Bitmap. The proxy keeps no reference to the source PDF bitmap.
        /// </summary>
        public sealed class BitmapProxy
        {
            BitmapSource mBitmap;

            /// <summary>
            /// Used for both horizontal and vertical resolution, so one pixel maps to one WPF
            /// device-independent unit.
            /// </summary>
            public const Int32 DPI = 96;

            /// <summary>
            /// Only this constructor runs ConvertIfNeeded, so a PdfBitmap reaches CreatePixelFormat
            /// as either Indexed without alpha or DeviceRGB. The palette and scan data are read
            /// after any conversion.
            /// </summary>
            public BitmapProxy(PdfBitmap inBitmap)
            {
                ColorSpaceType cs = ConvertIfNeeded(inBitmap.ColorSpace, inBitmap.HasEmbeddedAlpha);
                // The PdfPalette is disposed when this block ends. The BitmapSource is created
                // inside the block, and the WPF palette holds copied Color values rather than the
                // PdfPalette itself.
                using (PdfPalette palette = inBitmap.NewPalette())
                {
                    BitmapPalette wpfPalette = CreatePaletteIfNeeded(palette);
                    mBitmap = CreateBitmapSource(cs, inBitmap.Scan(), wpfPalette,
                        inBitmap.PixelsWidth, inBitmap.PixelsHeight);
                }
            }

            /// <summary>
            /// Rendered bitmaps have no palette and skip color-space conversion, so their color
            /// space goes straight to CreatePixelFormat, where DeviceCMYK and DeviceGray are also
            /// accepted.
            /// </summary>
            public BitmapProxy(PdfRenderedBitmap inBitmap)
            {
                mBitmap = CreateBitmapSource(inBitmap.ColorSpace, inBitmap.ScanInfo, null,
                    inBitmap.Width, inBitmap.Height);
            }

            /// <summary>
            /// Pattern bitmaps also skip conversion. A non-null palette decides the pixel format by
            /// its size, whatever the color space is.
            /// </summary>
            public BitmapProxy(PdfPatternBitmap inBitmap)
            {
                BitmapPalette wpfPalette = CreatePaletteIfNeeded(inBitmap.Palette);
                mBitmap = CreateBitmapSource(inBitmap.ColorSpace, inBitmap.ScanInfo, wpfPalette,
                    inBitmap.Width, inBitmap.Height);
            }

            /// <summary>
            /// Width, height, pixel format, buffer and stride must agree, because WPF reads
            /// inHeight rows of Stride bytes each from Buff.
            /// </summary>
            BitmapSource CreateBitmapSource(ColorSpaceType inColorSpace, ScanInfo inScanInfo,
                BitmapPalette inPalette, Int32 inWidth, Int32 inHeight)
            {
                BitmapSource result = BitmapSource.Create(inWidth, inHeight, DPI, DPI,
                    CreatePixelFormat(inColorSpace, inPalette, inScanInfo.HasAlpha), 
                    inPalette, inScanInfo.Buff, inScanInfo.Stride);
                return result;
            }

            /// <summary>
            /// Returns null when there is no palette, which sends CreatePixelFormat to its
            /// color-space branches. Otherwise each entry's A, R, G and B are copied in order, so
            /// index i in the pixel data selects colors[i]. A palette whose size is not 2, 4, 16 or
            /// 256 is rejected later by CreatePixelFormat.
            /// </summary>
            BitmapPalette CreatePaletteIfNeeded(PdfPalette inPalette)
            {
                if (inPalette == null)
                {
                    return null;
                }
                Color[] colors = new Color[inPalette.Count];
                for (Int32 i = 0; i < inPalette.Count; ++i)
                {
                    Color c = new Color();
                    PdfPalette.Color index = inPalette[i];
                    c.A = index.A;
                    c.R = index.R;
                    c.G = index.G;
                    c.B = index.B;
                    colors[i] = c;
                }
                BitmapPalette result = new BitmapPalette(colors);
                return result;
            }

            ColorSpaceType ConvertIfNeeded(PdfColorSpace colorSpace, Boolean hasAlpha)
            {
                ColorSpaceType cs = colorSpace.ColorSpaceType;
                // Keeps DeviceRGB with or without alpha, and Indexed without alpha; everything
                // else is converted. For example, DeviceGray fails the first test and is
                // converted. Indexed with embedded alpha passes the first test but fails the
                // second, so it is converted too. DeviceRGB with alpha is kept.
                if ((cs != ColorSpaceType.Indexed && cs != ColorSpaceType.DeviceRGB)
                    || (cs != ColorSpaceType.DeviceRGB && hasAlpha))
                {
                    colorSpace.ColorSpaceType = ColorSpaceType.DeviceRGB;
                    cs = colorSpace.ColorSpaceType;
                    // Re-reads the property after the assignment and throws if the color space did
                    // not actually become DeviceRGB.
                    if (cs != ColorSpaceType.DeviceRGB)
                    {
                        throw new InvalidOperationException("Failed to convert color space to DeviceRGB");
                    }
                }
                return cs;
            }

            /// <summary>
            /// A palette takes precedence: its entry count alone picks the indexed format, and the
            /// color space and alpha flag are ignored.
            /// </summary>
            PixelFormat CreatePixelFormat(ColorSpaceType cs,
                BitmapPalette palette, Boolean hasAlpha)
            {
                PixelFormat result;
                if (palette != null)
                {
                    // Counts map to bits per index: 2 gives 1 bit, 4 gives 2, 16 gives 4 and 256
                    // gives 8. Any other count, such as 3 or 0, throws.
                    if (palette.Colors.Count == 2)
                    {
                        result = PixelFormats.Indexed1;
                    }
                    else if (palette.Colors.Count == 4)
                    {
                        result = PixelFormats.Indexed2;
                    }
                    else if (palette.Colors.Count == 16)
                    {
                        result = PixelFormats.Indexed4;
                    }
                    else if (palette.Colors.Count == 256)
                    {
                        result = PixelFormats.Indexed8;
                    }
                    else
                    {
                        throw new InvalidOperationException("Invalid palette count: " + palette.Colors.Count);
                    }
                }
                else if (cs == ColorSpaceType.DeviceCMYK)
                {
                    result = PixelFormats.Cmyk32;
                }
                else if (cs == ColorSpaceType.DeviceRGB)
                {
                    // The alpha flag selects 32-bit BGRA over 24-bit BGR, so the scan buffer must
                    // hold bytes in blue, green, red order, followed by alpha when present.
                    result = hasAlpha ? PixelFormats.Bgra32 : PixelFormats.Bgr24;
                }
                else if (cs == ColorSpaceType.DeviceGray)
                {
                    result =  PixelFormats.Gray8;
                }
                else
                {
                    // Any other color space ends here, including an Indexed space that arrives
                    // without a palette.
                    throw new InvalidOperationException("Unsupported color space in CreatePixelFormat: " + cs);
                }
                return result;
            }

            public BitmapSource Bitmap
            {
                get { return mBitmap; }
            }
        }
        
        /// <summary>
        /// Owns a PathGeometry. Every constructor gives the proxy a fresh instance (a clone, a
        /// transformed copy or a newly parsed geometry), so Intersect and SetFillRule never change
        /// a geometry the caller passed in.
        /// </summary>
        public sealed class GeometryProxy
        {
            /// <summary>
            /// Formats one point as path text and applies the transform when one is given. NewPoint
            /// is the formatter used by the region constructors that take no callback.
            /// </summary>
            public delegate String PointCallback(Double inX, Double inY, XTransform inMatrix);

            PathGeometry mGeometry;

            public GeometryProxy(GeometryProxy inProxy)
            {
                mGeometry = inProxy.Geometry.Clone();
            }
            
            public GeometryProxy(PathGeometry inGeometry)
            {
                mGeometry = inGeometry.Clone();
            }

            /// <summary>
            /// Through TransformedGeometry, a non-identity matrix leaves the stored geometry
            /// flattened into line segments.
            /// </summary>
            public GeometryProxy(PathGeometry inGeometry, XTransform inMatrix)
            {
                mGeometry = TransformedGeometry(inGeometry, inMatrix);
            }

            /// <summary>
            /// Writes the region's points and flags as XPS path-markup text and lets WPF parse it.
            /// The fill rule is then taken from the region's EvenOdd flag and set on the outer
            /// PathGeometry.
            /// </summary>
            public GeometryProxy(PdfRegion inRegion)
            {
                String path = CreateXPSPath(inRegion, null, new PointCallback(NewPoint));
                mGeometry = new PathGeometry();
                mGeometry.FillRule = inRegion.EvenOdd ? FillRule.EvenOdd : FillRule.Nonzero;
                mGeometry.AddGeometry(System.Windows.Media.Geometry.Parse(path));
            }

            public GeometryProxy(PdfRegion inRegion, XTransform inMatrix)
            {
                String path = CreateXPSPath(inRegion, inMatrix, new PointCallback(NewPoint));
                mGeometry = new PathGeometry();
                mGeometry.FillRule = inRegion.EvenOdd ? FillRule.EvenOdd : FillRule.Nonzero;
                mGeometry.AddGeometry(System.Windows.Media.Geometry.Parse(path));
            }

            /// <summary>
            /// Same as the other region constructors, but a caller-supplied formatter decides how
            /// each point is transformed and written.
            /// </summary>
            public GeometryProxy(PdfRegion inRegion, XTransform inMatrix, PointCallback inCallback)
            {
                String path = CreateXPSPath(inRegion, inMatrix, inCallback);
                mGeometry = new PathGeometry();
                mGeometry.FillRule = inRegion.EvenOdd ? FillRule.EvenOdd : FillRule.Nonzero;
                mGeometry.AddGeometry(System.Windows.Media.Geometry.Parse(path));
            }

            public String XPSPath
            {
                get { return CreateXPSPath(mGeometry); }
            }

            /// <summary>
            /// Coordinates are rounded to whole numbers, so this output is coarser than XPSPath.
            /// </summary>
            public String VMLPath
            {
                get { return CreateVMLPath(mGeometry); }
            }

            /// <summary>
            /// Walks the region's points alongside their System.Drawing PathPointType flags. The
            /// CloseSubpath bit is masked off to get the point type and is checked separately after
            /// the point is written. Start writes M, Line writes L, and Bezier combines this point
            /// and the next two into one C command. For flags Start, Line, Line|CloseSubpath on
            /// points p0, p1 and p2, the text is "M p0 L p1 L p2 z ", with each point formatted by
            /// the callback. Every Bezier point must be followed by two more points.
            /// </summary>
            public static String CreateXPSPath(PdfRegion inRegion,
                XTransform inMatrix, PointCallback inPointCallback)
            {
                StringBuilder sb = new StringBuilder();
                if (inRegion.EvenOdd)
                {
                    sb.Append("F 1 ");
                }
                for (Int32 i = 0; i < inRegion.Points.Length; ++i)
                {
                    System.Drawing.Drawing2D.PathPointType type = (System.Drawing.Drawing2D.PathPointType)(inRegion.Flags[i] & ~(Byte)System.Drawing.Drawing2D.PathPointType.CloseSubpath);
                    String current = inPointCallback(inRegion.Points[i].X, inRegion.Points[i].Y, inMatrix);
                    if (type == System.Drawing.Drawing2D.PathPointType.Start)
                    {
                        sb.AppendFormat("M {0}", current);
                    }
                    else if (type == System.Drawing.Drawing2D.PathPointType.Line)
                    {
                        sb.AppendFormat(" L {0}", current);
                    }
                    else if (type == System.Drawing.Drawing2D.PathPointType.Bezier)
                    {
                        // Moves onto the two following points, so the close flag is read from the
                        // last of them and the loop's own ++i skips past them.
                        ++i;
                        String point1 = inPointCallback(inRegion.Points[i].X, inRegion.Points[i].Y, inMatrix);
                        ++i;
                        String point2 = inPointCallback(inRegion.Points[i].X, inRegion.Points[i].Y, inMatrix);
                        sb.AppendFormat(" C {0} {1} {2}", current, point1, point2);
                    }
                    if ((inRegion.Flags[i] & (Byte)System.Drawing.Drawing2D.PathPointType.CloseSubpath) == (Byte)System.Drawing.Drawing2D.PathPointType.CloseSubpath)
                    {
                        sb.Append(" z ");
                    }
                }
                return sb.ToString();
            }

            /// <summary>
            /// Null and identity matrices use the geometry as it is. Otherwise the text comes from
            /// a transformed, flattened copy, so curves come out only as L commands.
            /// </summary>
            public static String CreateXPSPath(PathGeometry inGeometry, XTransform inMatrix)
            {
                if (inMatrix == null || inMatrix.Matrix.IsIdentity)
                {
                    return CreateXPSPath(inGeometry);
                }
                else
                {
                    PathGeometry xps = TransformedGeometry(inGeometry, inMatrix);
                    return CreateXPSPath(xps);
                }
            }

            /// <summary>
            /// Writes each figure as M at its start point, then one command per segment, then z
            /// when the figure is closed. Only line, Bezier, polyline and poly-Bezier segments are
            /// handled; any other segment type, such as an arc, throws. Points are formatted
            /// through TextUtils.MakeString without a transform.
            /// </summary>
            public static String CreateXPSPath(PathGeometry inGeometry)
            {
                StringBuilder sb = new StringBuilder();
                if (inGeometry.FillRule == FillRule.EvenOdd)
                {
                    sb.Append("F 1 ");
                }
                foreach (PathFigure pf in inGeometry.Figures)
                {
                    sb.AppendFormat("M {0}", TextUtils.MakeString(pf.StartPoint));
                    foreach (PathSegment ps in pf.Segments)
                    {
                        if (ps is LineSegment)
                        {
                            LineSegment pa = ps as LineSegment;
                            sb.AppendFormat(" L {0}", TextUtils.MakeString(pa.Point));
                        }
                        else if (ps is BezierSegment)
                        {
                            BezierSegment pa = ps as BezierSegment;
                            sb.AppendFormat(" C {0} {1} {2}",
                                TextUtils.MakeString(pa.Point1), TextUtils.MakeString(pa.Point2),
                                TextUtils.MakeString(pa.Point3));
                        }
                        else if (ps is PolyLineSegment)
                        {
                            PolyLineSegment pa = ps as PolyLineSegment;
                            foreach (Point point in pa.Points)
                            {
                                sb.AppendFormat(" L {0}", TextUtils.MakeString(point));
                            }
                        }
                        else if (ps is PolyBezierSegment)
                        {
                            PolyBezierSegment pa = ps as PolyBezierSegment;
                            // Poly-Bezier points are taken three at a time (two control points and
                            // an end point) for each C command, so the point count must be a
                            // multiple of three.
                            for (Int32 i = 0; i < pa.Points.Count; i += 3)
                            {
                                sb.AppendFormat(" C {0} {1} {2}",
                                    TextUtils.MakeString(pa.Points[i]),
                                    TextUtils.MakeString(pa.Points[i + 1]),
                                    TextUtils.MakeString(pa.Points[i + 2]));
                            }
                        }
                        else
                        {
                            throw new InvalidOperationException("Unexpected segment type");
                        }
                    }
                    if (pf.IsClosed)
                    {
                        sb.Append(" z ");
                    }
                }

                return sb.ToString();
            }

            /// <summary>
            /// Mirrors the XPS writer using VML commands: m, l and c for move, line and curve, x to
            /// close a figure, and a single e after all figures. NewVmlPoint rounds the
            /// coordinates, and no transform or fill rule is written.
            /// </summary>
            public static String CreateVMLPath(PathGeometry inGeometry)
            {
                StringBuilder sb = new StringBuilder();
                foreach (PathFigure pf in inGeometry.Figures)
                {
                    sb.AppendFormat("m {0}", NewVmlPoint(pf.StartPoint));
                    foreach (PathSegment ps in pf.Segments)
                    {
                        if (ps is LineSegment)
                        {
                            LineSegment pa = ps as LineSegment;
                            sb.AppendFormat(" l {0}", NewVmlPoint(pa.Point));
                        }
                        else if (ps is BezierSegment)
                        {
                            BezierSegment pa = ps as BezierSegment;
                            sb.AppendFormat(" c {0} {1} {2}",
                                NewVmlPoint(pa.Point1), NewVmlPoint(pa.Point2),
                                NewVmlPoint(pa.Point3));
                        }
                        else if (ps is PolyLineSegment)
                        {
                            PolyLineSegment pa = ps as PolyLineSegment;
                            foreach (Point point in pa.Points)
                            {
                                sb.AppendFormat(" l {0}", NewVmlPoint(point));
                            }
                        }
                        else if (ps is PolyBezierSegment)
                        {
                            PolyBezierSegment pa = ps as PolyBezierSegment;
                            for (Int32 i = 0; i < pa.Points.Count; i += 3)
                            {
                                sb.AppendFormat(" c {0} {1} {2}",
                                    NewVmlPoint(pa.Points[i]),
                                    NewVmlPoint(pa.Points[i + 1]),
                                    NewVmlPoint(pa.Points[i + 2]));
                            }
                        }
                        else
                        {
                            throw new InvalidOperationException("Unexpected segment type");
                        }
                    }
                    if (pf.IsClosed)
                    {
                        sb.Append(" x ");
                    }
                }
                // The path ends with e even when there are no figures, so an empty geometry gives
                // just "e".
                sb.Append("e");
                return sb.ToString();
            }

            /// <summary>
            /// Returns a new geometry and leaves this proxy's own geometry unchanged.
            /// </summary>
            public PathGeometry TransformedGeometry(XTransform inMatrix)
            {
                return TransformedGeometry(this.Geometry, inMatrix);
            }

            /// <summary>
            /// A null or identity matrix returns a clone, so callers always get an independent
            /// geometry. Otherwise the input is wrapped in a new PathGeometry carrying a
            /// MatrixTransform, whose six elements are read in M11, M12, M21, M22, OffsetX, OffsetY
            /// order. The flattened copy is returned, which turns curves into line approximations.
            /// </summary>
            public static PathGeometry TransformedGeometry(PathGeometry inGeometry, XTransform inMatrix)
            {
                if (inMatrix == null || inMatrix.Matrix.IsIdentity)
                {
                    return inGeometry.Clone();
                }

                Double[] elements = inMatrix.Elements;
                PathGeometry result = new PathGeometry();
                result.AddGeometry(inGeometry);
                result.Transform = new MatrixTransform(
                    elements[0], elements[1], elements[2], elements[3],
                    elements[4], elements[5]);
                return result.GetFlattenedPathGeometry();
            }

            /// <summary>
            /// Maps the point through the transform when one is given and passes invariant number
            /// formatting to TextUtils.MakeString, so the current culture's settings do not reach
            /// this call.
            /// </summary>
            public static String NewPoint(Double inX, Double inY, XTransform inMatrix)
            {
                if (inMatrix != null)
                {
                    Double x;
                    Double y;
                    inMatrix.Map(inX, inY, out x, out y);
                    return TextUtils.MakeString(new Point(x, y), System.Globalization.NumberFormatInfo.InvariantInfo);
                }
                else
                {
                    return TextUtils.MakeString(new Point(inX, inY), System.Globalization.NumberFormatInfo.InvariantInfo);
                }
            }

            /// <summary>
            /// Rounds each coordinate to the nearest integer using Math.Round's default
            /// round-half-to-even rule before formatting: (10.5, 2.6) becomes 10 and 3, joined by a
            /// comma.
            /// </summary>
            public static String NewVmlPoint(Point inPoint)
            {
                return TextUtils.MakeString((Int32)Math.Round(inPoint.X, 0)) + ","
                    + TextUtils.MakeString((Int32)Math.Round(inPoint.Y, 0));
            }

            public void Intersect(GeometryProxy inGeometry)
            {
                Intersect(inGeometry.mGeometry);
            }

            /// <summary>
            /// Geometry.Combine builds a new geometry, which replaces the stored one, and the
            /// argument is left as it was.
            /// </summary>
            public void Intersect(Geometry inGeometry)
            {
                mGeometry = System.Windows.Media.Geometry.Combine(mGeometry, inGeometry, GeometryCombineMode.Intersect, null);
            }

            /// <summary>
            /// Changes the stored geometry in place. Geometry returns that same instance, so anyone
            /// already holding it sees the new rule.
            /// </summary>
            public void SetFillRule(FillRule inRule)
            {
                mGeometry.FillRule = inRule;
            }

            /// <summary>
            /// Produces the same text as XPSPath.
            /// </summary>
            public override String ToString()
            {
                return CreateXPSPath(this.Geometry);
            }

            public PathGeometry Geometry
            {
                get { return mGeometry; }
            }
        }


        /// <summary>
        /// Holds an 8-bit WPF color together with the PDF transparency info it was made with.
        /// </summary>
        public sealed class ColorProxy
        {
            Color mColor;
            PdfTransparencyInfo mTransparencyInfo;

            public ColorProxy(Color inColor, PdfTransparencyInfo inTransparencyInfo)
            {
                mColor = CopyColor(inColor);
                mTransparencyInfo = inTransparencyInfo;
            }

            public ColorProxy(ColorProxy inColor)
            {
                mColor = CopyColor(inColor.Color);
                mTransparencyInfo = inColor.TransparencyInfo;
            }

            public ColorProxy(PdfColor inColor)
            {
                mColor = ConvertColor(inColor);
                mTransparencyInfo = inColor.TransparencyInfo;
            }

            public static Color CopyColor(Color inColor)
            {
                Color result = new Color();
                result.R = inColor.R;
                result.G = inColor.G;
                result.B = inColor.B;
                result.A = inColor.A;
                return result;
            }

            /// <summary>
            /// Sets DeviceRGB on the PDF color's color space before reading Channels 0 to 2. Each
            /// channel is multiplied by 255 and truncated by the cast, so 0.5 gives 127 and 1.0
            /// gives 255. Alpha is derived from the transparency info in the same way.
            /// </summary>
            public static Color ConvertColor(PdfColor inColor)
            {
                Color result = new Color();
                inColor.ColorSpace.ColorSpaceType = ColorSpaceType.DeviceRGB;
                result.R = (Byte)(inColor.Channels[0] * 255.0);
                result.G = (Byte)(inColor.Channels[1] * 255.0);
                result.B = (Byte)(inColor.Channels[2] * 255.0);
                result.A = (Byte)(inColor.TransparencyInfo.Alpha * 255.0);
                return result;
            }

            /// <summary>
            /// Writes the channels as hex in R, G, B, A order, with alpha last.
            /// </summary>
            public override String ToString()
            {
                return String.Format("{0}{1}{2}{3}", TextUtils.MakeStringHex(mColor.R),
                    TextUtils.MakeStringHex(mColor.G), TextUtils.MakeStringHex(mColor.B),
                    TextUtils.MakeStringHex(mColor.A));
            }

            public Color Color
            {
                get { return mColor; }
            }

            public PdfTransparencyInfo TransparencyInfo
            {
                get { return mTransparencyInfo; }
            }
        }

        /// <summary>
        /// Holds no state; CreatePen maps PDF stroke settings onto a WPF Pen.
        /// </summary>
        public sealed class BrushProxy
        {
            /// <summary>
            /// Butt caps map to Flat, Round to Round, and any other cap to Square; the result
            /// applies to both line ends and to every dash. Joins map Bevel and Miter directly, and
            /// anything else becomes Round.
            /// </summary>
            public static Pen CreatePen(Brush inBrush, PdfStrokeInfo inStrokeInfo)
            {
                Pen result = new Pen(inBrush, inStrokeInfo.LineWidth);
                result.MiterLimit = inStrokeInfo.MiterLimit;
                result.StartLineCap = result.EndLineCap = result.DashCap = 
                    inStrokeInfo.LineCap == PdfLineCap.Butt ? PenLineCap.Flat :
                    inStrokeInfo.LineCap == PdfLineCap.Round ? PenLineCap.Round : PenLineCap.Square;
                result.LineJoin = inStrokeInfo.LineJoin == PdfLineJoin.Bevel ? PenLineJoin.Bevel :
                    inStrokeInfo.LineJoin == PdfLineJoin.Miter ? PenLineJoin.Miter : PenLineJoin.Round;
                // WPF dash lengths and offsets are multiples of the pen thickness, while PDF gives
                // them as absolute lengths, so each value is divided by the line width. A zero
                // width keeps the raw values instead of dividing by zero. An odd-length array is
                // padded to even length with its first element: dash [3] at width 2 becomes [1.5,
                // 1.5].
                if (inStrokeInfo.DashArray.Length > 0)
                {
                    Int32 count = inStrokeInfo.DashArray.Length;
                    Double[] dashes = new Double[count + (count % 2)];
                    Int32 i;
                    for (i = 0; i < count; ++i)
                    {
                        Double val = inStrokeInfo.DashArray[i];
                        dashes[i] = result.Thickness == 0 ? val : val / result.Thickness;
                    }
                    if (count < dashes.Length)
                    {
                        dashes[count] = dashes[0];
                    }
                    Double dashOffset = result.Thickness == 0 ? inStrokeInfo.DashPhase : inStrokeInfo.DashPhase / result.Thickness;
                    result.DashStyle = new DashStyle(dashes, dashOffset);
                }
                else
                {
                    // An empty dash array gives a solid line.
                    result.DashStyle = DashStyles.Solid;
                }

                return result;
            }
        }
    }
}
