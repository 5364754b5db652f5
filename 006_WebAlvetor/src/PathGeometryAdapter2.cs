/*
 * Adapts WPF PathGeometry and bitmap types to the PdfImageSupport codec interface. Loading,
 * transforming, formatting and merging geometry are forwarded to generic helpers instantiated with
 * the WPF figure, segment and point-collection types. BuildResult turns fill and stroke settings
 * into a Brush and a Pen and sizes a PathRenderResult from the geometry's bounds. Open,
 * DecodeImage and Create turn PNG, JPEG or raw pixel data into a DecodedBitmapInput and then into
 * a PathRenderResult. PathRenderResult.CreateProxy rasterizes either kind through a DrawingVisual
 * into a BitmapSourceResult, which picks an encoder and writes the bytes.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows;

internal partial struct PathGeometryAdapter2 : PdfImageSupport.ICodec<PathGeometryAdapter2, System.Windows.Media.PathGeometry>
{
	/// <summary>
	/// The type arguments bind the generic content transformer to the WPF geometry classes. Load,
	/// WriteTo, Format, Transform and Assign repeat the same argument list, so any change to it
	/// must be made in all of them.
	/// </summary>
	public System.Windows.Media.PathGeometry Load(RuleSet a, AffineMatrix3 b, PdfImageSupport.PointTransformBase.PointTransform e) => PdfImageSupport.ValueWrapper<PathGeometryAdapter2, System.Windows.Media.PathGeometry>.ContentTransformer<PathGeometryAdapter, System.Windows.Media.PathFigure, System.Windows.Media.PathSegment, System.Windows.Media.LineSegment, System.Windows.Media.PolyLineSegment, System.Windows.Media.BezierSegment, System.Windows.Media.PolyBezierSegment, System.Windows.Media.QuadraticBezierSegment, System.Windows.Media.PolyQuadraticBezierSegment, System.Windows.Media.ArcSegment, System.Windows.Media.PathFigureCollection, System.Windows.Media.PathSegmentCollection, ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter>>.Load(a, b, e);
	public System.Windows.Media.PathGeometry Load(PendingFontData a, AffineMatrix3 b, PdfImageSupport.PointTransformBase.PointTransform e) => PdfImageSupport.ValueWrapper<PathGeometryAdapter2, System.Windows.Media.PathGeometry>.ContentTransformer<PathGeometryAdapter, System.Windows.Media.PathFigure, System.Windows.Media.PathSegment, System.Windows.Media.LineSegment, System.Windows.Media.PolyLineSegment, System.Windows.Media.BezierSegment, System.Windows.Media.PolyBezierSegment, System.Windows.Media.QuadraticBezierSegment, System.Windows.Media.PolyQuadraticBezierSegment, System.Windows.Media.ArcSegment, System.Windows.Media.PathFigureCollection, System.Windows.Media.PathSegmentCollection, ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter>>.Load(a, b, e);
	public void WriteTo(IndentedTableWriter<PathGeometryAdapter2, System.Windows.Media.PathGeometry> a, System.IO.TextWriter b, ShapeLayout<PathGeometryAdapter2, System.Windows.Media.PathGeometry> e, bool g, bool i) => a.WriteGeometry<PathGeometryAdapter, System.Windows.Media.PathFigure, System.Windows.Media.PathSegment, System.Windows.Media.LineSegment, System.Windows.Media.PolyLineSegment, System.Windows.Media.BezierSegment, System.Windows.Media.PolyBezierSegment, System.Windows.Media.QuadraticBezierSegment, System.Windows.Media.PolyQuadraticBezierSegment, System.Windows.Media.ArcSegment, System.Windows.Media.PathFigureCollection, System.Windows.Media.PathSegmentCollection, ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter>>(this, b, e, g, i);
	public string Format(System.Windows.Media.PathGeometry a, AffineMatrix3 b) => PathXmlElement<PathGeometryAdapter2, System.Windows.Media.PathGeometry>.FormatPath<PathGeometryAdapter, System.Windows.Media.PathFigure, System.Windows.Media.PathSegment, System.Windows.Media.LineSegment, System.Windows.Media.PolyLineSegment, System.Windows.Media.BezierSegment, System.Windows.Media.PolyBezierSegment, System.Windows.Media.QuadraticBezierSegment, System.Windows.Media.PolyQuadraticBezierSegment, System.Windows.Media.ArcSegment, System.Windows.Media.PathFigureCollection, System.Windows.Media.PathSegmentCollection, ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter>>(a, b);
	public bool IsEmpty(System.Windows.Media.PathGeometry a) => a is object;
	/// <summary>
	/// The fill rule is stored in a ColorBuffer. GetBuffer and SetBuffer convert it in each
	/// direction through PathGeometryAdapter.
	/// </summary>
	public ColorBuffer GetBuffer(System.Windows.Media.PathGeometry a) => PathGeometryAdapter.ToStoredFillRule(a.FillRule);
	public void SetBuffer(System.Windows.Media.PathGeometry a, ColorBuffer b) => a.FillRule = PathGeometryAdapter.ToFillRule(b);
	/// <summary>
	/// Bounds is copied to a local so that it can be passed by in reference.
	/// </summary>
	public Bounds3 GetBounds(System.Windows.Media.PathGeometry a) { var bounds = a.Bounds; return PathGeometryAdapter.ToStoredRect(in bounds); }
	public string AppendTo(System.Windows.Media.PathGeometry a, System.Text.StringBuilder b, string e) { PathGeometryAdapter adapter = default; return adapter.AppendTo22(a, b, e); }
	public System.Windows.Media.PathGeometry Transform(System.Windows.Media.PathGeometry a, AffineMatrix3 b) => PdfImageSupport.ValueWrapper<PathGeometryAdapter2, System.Windows.Media.PathGeometry>.ContentTransformer<PathGeometryAdapter, System.Windows.Media.PathFigure, System.Windows.Media.PathSegment, System.Windows.Media.LineSegment, System.Windows.Media.PolyLineSegment, System.Windows.Media.BezierSegment, System.Windows.Media.PolyBezierSegment, System.Windows.Media.QuadraticBezierSegment, System.Windows.Media.PolyQuadraticBezierSegment, System.Windows.Media.ArcSegment, System.Windows.Media.PathFigureCollection, System.Windows.Media.PathSegmentCollection, ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter>>.TransformContent(a, b);
	public void Assign(PdfImageSupport.ValueWrapper<PathGeometryAdapter2, System.Windows.Media.PathGeometry> a, System.Windows.Media.PathGeometry b) => PdfImageSupport.ValueWrapper<PathGeometryAdapter2, System.Windows.Media.PathGeometry>.ContentTransformer<PathGeometryAdapter, System.Windows.Media.PathFigure, System.Windows.Media.PathSegment, System.Windows.Media.LineSegment, System.Windows.Media.PolyLineSegment, System.Windows.Media.BezierSegment, System.Windows.Media.PolyBezierSegment, System.Windows.Media.QuadraticBezierSegment, System.Windows.Media.PolyQuadraticBezierSegment, System.Windows.Media.ArcSegment, System.Windows.Media.PathFigureCollection, System.Windows.Media.PathSegmentCollection, ConvertingList2<PointD, System.Windows.Point, System.Windows.Media.PointCollection, PathGeometryAdapter>>.MergeValue(a, b);
	/// <summary>
	/// Casts IntersectionDetail straight to ColorComparison, so this relies on the two enums
	/// sharing their numeric values.
	/// </summary>
	public ColorComparison Compare(System.Windows.Media.PathGeometry a, System.Windows.Media.PathGeometry b) => ToComparison(a.FillContainsWithDetail(b));
	public ColorComparison Compare(System.Windows.Media.PathGeometry a, Bounds3 b) => ToComparison(a.FillContainsWithDetail(new System.Windows.Media.RectangleGeometry(PathGeometryAdapter.ToRect(in b))));
	static ColorComparison ToComparison(System.Windows.Media.IntersectionDetail a) => (ColorComparison)a;
	/// <summary>
	/// The returned context does nothing on Finish or Dispose and only strips some flags in
	/// Process.
	/// </summary>
	public static PdfImageSupport.DisposableResource CreateRenderContext() => new EmptyRenderContext();
	/// <summary>
	/// A null b means no fill and a null g means no stroke, and opacity a applies to both brushes.
	/// The size is the ceiling of the geometry's bounds, widened by the pen when there is one, with
	/// a minimum of 3 on each side; bounds of 1.2 by 10.4 give 3 by 11. The negated bounds origin
	/// is stored as the drawing offset, so the shape starts at the bitmap's top-left corner.
	/// </summary>
	public ValueHolder<System.Windows.Media.PathGeometry> BuildResult(double a, RectOptions b, Color32 e, RectOptions g, Color32 i, ShadingData m, System.Windows.Media.PathGeometry p)
	{
		System.Windows.Media.Brush h = null;
		if (b is object)
		{
			if (b.GetMode() == RectOptions.RectMode.Image)
			{
				// In image mode the brush paints a bitmap built from the option's context, and the
				// color e is not used.
				var parameters = PdfImageSupport.ImageEncoderFactory.CreateParameters(b.GetContext());
				h = new System.Windows.Media.ImageBrush(CreateBitmapSource(in parameters));
			}
			else
			{
				h = new System.Windows.Media.SolidColorBrush(ToColor(e));
			}

			h.Opacity = a;
		}

		System.Windows.Media.Pen j = null;
		if (g is object)
		{
			System.Windows.Media.Brush k;
			if (g.GetMode() == RectOptions.RectMode.Image)
			{
				var parameters = PdfImageSupport.ImageEncoderFactory.CreateParameters(g.GetContext());
				k = new System.Windows.Media.ImageBrush(CreateBitmapSource(in parameters));
			}
			else
			{
				k = new System.Windows.Media.SolidColorBrush(ToColor(i));
			}

			k.Opacity = a;
			// Thickness comes from GetStartX and the miter limit from GetStartY. The same cap is
			// set on both line ends and on the dashes.
			j = new System.Windows.Media.Pen(k, m.GetStartX());
			j.MiterLimit = m.GetStartY();
			j.StartLineCap = j.EndLineCap = j.DashCap = m.GetExtendFlags() switch
			{
				NativeTextRun.ExtendMode.Butt => PenLineCap.Flat,
				NativeTextRun.ExtendMode.Round => PenLineCap.Round,
				_ => PenLineCap.Square
			};
			j.LineJoin = m.GetGradientType() switch
			{
				NativeTextRun.CapStyle.Bevel => PenLineJoin.Bevel,
				NativeTextRun.CapStyle.Miter => PenLineJoin.Miter,
				_ => PenLineJoin.Round
			};
			// WPF dash lengths are in units of pen thickness, so each length and the offset are
			// divided by the thickness unless it is zero. An odd count gets one extra entry copied
			// from the first, so the array length is even. For example, lengths 6, 3, 2 with
			// thickness 2 become 3, 1.5, 1, 3.
			if (m.GetCoefficients().Length > 0)
			{
				var o = m.GetCoefficients().Length;
				var n = new double[o + o % 2];
				for (var q = 0; q < o; ++q)
				{
					var r = m.GetCoefficients()[q];
					n[q] = j.Thickness != 0 ? r / j.Thickness : r;
				}

				if (o < n.Length)
				{
					n[o] = n[0];
				}
				var len = j.Thickness != 0 ? m.GetDomainStart() / j.Thickness : m.GetDomainStart();
				j.DashStyle = new System.Windows.Media.DashStyle(n, len);
			}
			else
			{
				j.DashStyle = System.Windows.Media.DashStyles.Solid;
			}
		}

		// Widening by the pen makes the size include the stroke's outer half as well as the fill.
		Rect bounds = j is null ? p.Bounds : p.GetWidenedPathGeometry(j).Bounds;
		var w = System.Math.Max(3, (int)System.Math.Ceiling(bounds.Width));
		var x = System.Math.Max(3, (int)System.Math.Ceiling(bounds.Height));
		return new PathRenderResult(new Bounds3(0L, 0L, w, x), w, x, -bounds.X, -bounds.Y, h, j, p);
	}
	static System.Windows.Media.Color ToColor(Color32 a) => System.Windows.Media.Color.FromArgb(a.R, a.G, a.B, a.A);
	/// <summary>
	/// The interface's image input is the same DecodedBitmapInput that DecodeImage builds.
	/// </summary>
	DisposableBase PdfImageSupport.ICodec<PathGeometryAdapter2, System.Windows.Media.PathGeometry>.NewImageInput(in PdfImageSupport.ImageParameters a) => DecodeImage(in a);
	/// <summary>
	/// Any format other than Png is decoded as JPEG, and only PNG input is marked Lossless. Only
	/// the first frame is kept, and a decoder with no frames throws CacheException.
	/// </summary>
	public DisposableBase Open(ImageFormat2 a, byte[] b)
	{
		var stream = new System.IO.MemoryStream(b);
		System.Windows.Media.Imaging.BitmapDecoder decoder;
		CodecOptions flags;
		if (a is ImageFormat2.Png)
		{
			decoder = new System.Windows.Media.Imaging.PngBitmapDecoder(stream, System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.Default);
			flags = CodecOptions.Lossless;
		}
		else
		{
			decoder = new System.Windows.Media.Imaging.JpegBitmapDecoder(stream, System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.Default);
			flags = CodecOptions.None;
		}

		if (decoder.Frames.Count < 1)
		{
			throw new CacheException(ManifestStrings.ResolveString(-42421354));
		}

		return new DecodedBitmapInput(decoder.Frames[0], flags);
	}
	/// <summary>
	/// The Uri constructor throws UriFormatException when b is not an absolute URI.
	/// </summary>
	public DisposableBase Open(ImageFormat2 a, string b)
	{
		var f = a is ImageFormat2.Png ? CodecOptions.Lossless : CodecOptions.None;
		return new DecodedBitmapInput(System.Windows.Media.Imaging.BitmapFrame.Create(new System.Uri(b, System.UriKind.Absolute)), f);
	}
	/// <summary>
	/// With a palette resource, the color count picks an indexed format of 1, 2, 4 or 8 bits per
	/// pixel and every entry becomes a palette color; any other count throws. Without a palette,
	/// the color space picks CMYK, RGB (with an alpha channel only for masks) or gray, and any
	/// other space throws.
	/// </summary>
	public static System.Windows.Media.Imaging.BitmapSource CreateBitmapSource(in PdfImageSupport.ImageParameters a)
	{
		System.Windows.Media.PixelFormat pixelFormat;
		System.Windows.Media.Imaging.BitmapPalette palette = null;
		if (a.Resource is object)
		{
			switch (a.Resource.GetCount())
			{
				case 2:
					pixelFormat = System.Windows.Media.PixelFormats.Indexed1;
					break;
				case 4:
					pixelFormat = System.Windows.Media.PixelFormats.Indexed2;
					break;
				case 16:
					pixelFormat = System.Windows.Media.PixelFormats.Indexed4;
					break;
				case 256:
					pixelFormat = System.Windows.Media.PixelFormats.Indexed8;
					break;
				default:
					throw new System.InvalidOperationException(ManifestStrings.ResolveString(-42422226) + a.Resource.GetCount().ToString() + ManifestStrings.ResolveString(-42046708));
			}

			var colors = new System.Windows.Media.Color[a.Resource.GetCount()];
			for (var i = 0; i < a.Resource.GetCount(); ++i)
			{
				colors[i] = ToColor(a.Resource.GetPixel(i));
			}

			palette = new System.Windows.Media.Imaging.BitmapPalette(colors);
		}
		else
		{
			switch (a.ColorSpace)
			{
				case ColorSpaceKind.DeviceCMYK:
					pixelFormat = System.Windows.Media.PixelFormats.Cmyk32;
					break;
				case ColorSpaceKind.DeviceRGB:
					pixelFormat = a.IsMask ? System.Windows.Media.PixelFormats.Bgra32 : System.Windows.Media.PixelFormats.Bgr24;
					break;
				case ColorSpaceKind.DeviceGray:
					pixelFormat = System.Windows.Media.PixelFormats.Gray8;
					break;
				default:
					throw new System.InvalidOperationException(ManifestStrings.ResolveString(-42422264) + a.ColorSpace.ToString() + ManifestStrings.ResolveString(-42046708));
			}
		}

		return System.Windows.Media.Imaging.BitmapSource.Create(a.Width, a.Height, a.Resolution, a.Resolution, pixelFormat, palette, a.Data, a.BitsPerComponent);
	}
	/// <summary>
	/// Keeps the options from the parameters alongside the decoded bitmap.
	/// </summary>
	public DisposableBase DecodeImage(in PdfImageSupport.ImageParameters a) => new DecodedBitmapInput(CreateBitmapSource(in a), a.GetOptions());
	/// <summary>
	/// Expects a DecodedBitmapInput; any other DisposableBase throws InvalidCastException at the
	/// cast.
	/// </summary>
	public ValueHolder<PathGeometry> Create(DisposableBase a, Bounds3 b)
	{
		var bitmap = (DecodedBitmapInput)a;
		return new PathRenderResult(b, bitmap.bitmap, bitmap.options);
	}
	private sealed partial class PathRenderResult : ValueHolder<PathGeometry>
	{
		/// <summary>
		/// The geometry constructor sets offset, brush, pen and geometry, and the bitmap
		/// constructor sets only image, so CreateProxy tells the two kinds apart by whether image
		/// is null.
		/// </summary>
		double offsetX;
		double offsetY;
		Brush brush;
		System.Windows.Media.Pen pen;
		PathGeometry geometry;
		BitmapSource image;
		public PathRenderResult(Bounds3 a, int b, int e, double g, double i, Brush m, System.Windows.Media.Pen p, PathGeometry r) : base(a, b, e)
		{
			this.offsetX = g;
			this.offsetY = i;
			this.brush = m;
			this.pen = p;
			this.geometry = r;
		}

		public PathRenderResult(Bounds3 a, BitmapSource b, CodecOptions e) : base(a, b.PixelWidth, b.PixelHeight)
		{
			this.image = b;
			base.Flags = e;
		}

		/// <summary>
		/// Reports the drawing offset as a point; it stays zero for bitmap results.
		/// </summary>
		public override PointD CreateResult() => new PointD(this.offsetX, this.offsetY);
		public override void Dispose()
		{
		}

		/// <summary>
		/// For a bitmap, ResolveTransform may adjust the size and clip, and a null transform
		/// returns the bitmap as it is without redrawing. Otherwise it draws a transparent
		/// background, then pushes the clip, the parent transform and the offset in that order, so
		/// the offset applies innermost. It then draws the image or geometry and renders it at
		/// resolution g.
		/// </summary>
		protected override CollectionSource<PathGeometry> CreateProxy(PdfImageSupport.DisposableResource a, int b, int e, double g, bool i)
		{
			var h = this.ClipPath;
			var j = this.Width;
			var k = this.Height;
			AffineMatrix3 l;
			if (this.image is object)
			{

				l = this.ResolveTransform<PathGeometryAdapter2, PathGeometry>(i, ref j, ref k, ref h);
				if (l is null)
				{
					return new BitmapSourceResult(this.image, this.Flags);
				}
			}
			else
			{
				l = this.ParentTransform;
			}


			// Both values must be nonzero to override the size; a single zero keeps the computed
			// width and height.
			if (b != 0 && e != 0)
			{
				j = b;
				k = e;
			}

			var o = new System.Windows.Media.DrawingVisual();
			var x = o.RenderOpen();
			x.DrawRectangle(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent), null, new Rect(0, 0, j, j));
			if (h is object)
			{
				x.PushClip(h);
			}

			if (l is object)
			{
				// The parent matrix is copied element by element into a WPF MatrixTransform.
				x.PushTransform(new System.Windows.Media.MatrixTransform(l.M11, l.M12, l.M21, l.M22, l.OffsetX, l.OffsetY));
			}

			if (this.offsetX != 0 || this.offsetY != 0)
			{
				x.PushTransform(new System.Windows.Media.TranslateTransform(this.offsetX, this.offsetY));
			}

			if (this.image is object)
			{
				x.DrawImage(this.image, new Rect(0, 0, this.image.PixelWidth, this.image.PixelHeight));
			}
			else if (this.geometry is object)
			{
				x.DrawGeometry(this.brush, this.pen, this.geometry);
			}

			// The visual's content is committed only when the drawing context closes, so Close
			// must come before Render.
			x.Close();
			// PixelFormats.Default lets WPF choose the format; j and k set the pixel size and g
			// sets both dpi values.
			var p = new System.Windows.Media.Imaging.RenderTargetBitmap(j, k, g, g, System.Windows.Media.PixelFormats.Default);
			p.Render(o);
			var t = this.ParentTransform;
			// Adds Lossless to the other flags when the result is not lossless already and there
			// is a clip, a geometry, or a parent transform with a nonzero off-diagonal term and a
			// nonzero diagonal term. In every other case the flags pass through unchanged.
			var f = (base.Flags & CodecOptions.Lossless) == 0 && (h is object || this.geometry is object || (t is object && (!NumericHelper.IsNearZeroSubnormal(t.M12) || !NumericHelper.IsNearZeroSubnormal(t.M21)) && (!NumericHelper.IsNearZeroSubnormal(t.M11) || !NumericHelper.IsNearZeroSubnormal(t.M22)))) ? CodecOptions.Lossless | base.Flags & ~CodecOptions.Lossless : base.Flags;
			return new BitmapSourceResult(p, f);
		}
	}

	private sealed class EmptyRenderContext : PdfImageSupport.DisposableResource
	{
		public EmptyRenderContext()
		{
		}

		public override void Dispose()
		{
		}

		public override void Finish()
		{
		}

		public override PdfImageSupport.ImageFlags Process(PdfImageSupport.ImageFlags a)
		{
			// Clears only the overprint, blend mode and soft mask flags and returns all others
			// unchanged.
			return a & ~(PdfImageSupport.ImageFlags.UseOverprint | PdfImageSupport.ImageFlags.UseBlendModes | PdfImageSupport.ImageFlags.UseSoftMasks);
		}
	}

	private sealed class BitmapSourceResult : CollectionSource<System.Windows.Media.PathGeometry>
	{
		BitmapSource source;
		public BitmapSourceResult(BitmapSource a, CodecOptions b) : base(b)
		{
			this.source = a;
		}

		public override void Dispose()
		{
		}

		public override int GetWidth() => this.source.PixelWidth;
		public override int GetHeight() => this.source.PixelHeight;
		/// <summary>
		/// An explicit format wins. After that, Lossless gives PNG, a kept palette gives TIFF, kept
		/// CMYK gives HD Photo, max quality or a quality of 100 or more gives PNG, and anything
		/// else gives JPEG. Because of this order, a lossless CMYK image gets PNG even when
		/// KeepCmyk is set.
		/// </summary>
		public override EncodedFormat GetFormat(in ImageOutput.ExportOptions a)
		{
			if (a.format.HasValue)
			{
				return a.format.Value;
			}
			else if ((base.codec & CodecOptions.Lossless) != 0)
			{
				return EncodedFormat.Png;
			}
			else if ((a.mode & RenderFlag2.KeepPalette) != 0 && this.source.Palette is object)
			{
				return EncodedFormat.Tiff;
			}
			else if ((a.mode & RenderFlag2.KeepCmyk) != 0 && this.source.Format == System.Windows.Media.PixelFormats.Cmyk32)
			{
				return EncodedFormat.HdPhoto;
			}
			else if ((base.codec & CodecOptions.MaxQuality) != 0 || a.quality >= 100)
			{
				return EncodedFormat.Png;
			}
			else
			{
				return EncodedFormat.Jpeg;
			}
		}

		public override byte[] ToBytes()
		{
			// Rows are packed with no padding. Each row is rounded up to a whole number of
			// bytes, so formats under 8 bits per pixel still get a usable stride.
			var f = (this.source.Format.BitsPerPixel * this.source.PixelWidth + 7) / 8;
			var bytes = new byte[f * this.source.PixelHeight];
			this.source.CopyPixels(bytes, f, 0);
			return bytes;
		}

		/// <summary>
		/// Rewraps the bitmap with its codec flags so it can be processed again. The bounds use
		/// Width and Height, which WPF measures in device-independent units, so they equal the
		/// pixel size only at 96 dpi.
		/// </summary>
		public override ValueHolder<PathGeometry> CreateWriter() => new PathRenderResult(new Bounds3(0L, 0L, this.source.Width, this.source.Height), this.source, base.codec);
		/// <summary>
		/// Any format value without its own case falls back to PNG. The bitmap is added as a single
		/// frame and saved to the stream.
		/// </summary>
		public override void WriteTo(System.IO.Stream a, in ImageOutput.ExportOptions b)
		{
			System.Windows.Media.Imaging.BitmapEncoder encoder;
			switch (this.GetFormat(in b))
			{
				default:
					encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
					break;
				case EncodedFormat.Jpeg:
					encoder = new System.Windows.Media.Imaging.JpegBitmapEncoder
					{
						QualityLevel = b.quality
					};
					break;
				case EncodedFormat.Tiff:
					encoder = new System.Windows.Media.Imaging.TiffBitmapEncoder();
					break;
				case EncodedFormat.HdPhoto:
					var wpsEncoder = new System.Windows.Media.Imaging.WmpBitmapEncoder();
					if ((base.codec & CodecOptions.MaxQuality) != 0 || b.quality >= 100)
					{
						wpsEncoder.Lossless = true;
					}
					else
					{
						// Maps quality onto the HD Photo scale, where lower means better: quality
						// 0 gives 255, 50 gives 255 - 12749/100 = 128, and 99 gives 255 - 251 = 4.
						wpsEncoder.QualityLevel = (byte)(255 - (b.quality * 254 + 49) / 100);
					}

					encoder = wpsEncoder;
					break;
			}

			encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(this.source));
			encoder.Save(a);
		}
	}

	/// <summary>
	/// Pairs a decoded bitmap with the codec options chosen when it was opened, and Create reads
	/// both fields directly. Dispose holds nothing to release.
	/// </summary>
	private sealed class DecodedBitmapInput : DisposableBase
	{
		public readonly System.Windows.Media.Imaging.BitmapSource bitmap;
		public readonly CodecOptions options;
		public DecodedBitmapInput(System.Windows.Media.Imaging.BitmapSource a, CodecOptions b)
		{
			this.bitmap = a;
			this.options = b;
		}

		public override void Dispose()
		{
		}

		/// <summary>
		/// GetWidth returns the pixel width.
		/// </summary>
		public override int GetWidth() => this.bitmap.PixelWidth;
		public override int GetHeight() => this.bitmap.PixelHeight;
	}
}
