/*
 * Turns PDF bitmaps and filled or stroked paths into cached embedded images, plus placement info
 * for each use. ImageObject hashes the pixel data together with the linear part of its matrix and
 * looks that hash up in the shared ImageCache. It calls the supplied CreateMethod only when the
 * hash is missing, so a repeated picture is stored once. CreateHash must run before AddBitmap.
 * TranformedImage writes a bitmap to a stream, either raw or re-rasterised through its matrix.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WebAlvetor.ABCpdf8.Internal.Render;
using WebAlvetor.ABCpdf8.Internal.Exporters.Office;
using System.IO;
using System.Windows;
using Style = WebAlvetor.ABCpdf8.Internal.Render.Style;

namespace WebAlvetor.ABCpdf8.Internal.Exporters {
	/// <summary>
	/// Writes one bitmap to a stream as PNG or JPEG. It re-renders the bitmap unless the matrix is
	/// a plain axis-aligned placement with no clip to apply.
	/// </summary>
	internal sealed class TranformedImage : IDisposable {

		#region Constructor

		public TranformedImage(Style inStyle, BitmapSource inBitmap, XTransform inMatrix, XTransform inPageMatrix, bool isMask, bool flipHeight) {
			mStyle = inStyle;
			mMatrix = new XTransform();
			mMatrix.SetTransform(inMatrix);
			mPageMatrix = inPageMatrix;
			mBitmap = inBitmap;

			mIsMask = isMask;
			mFlipHeight = flipHeight;
		}

		#endregion

		#region Properties

		public double Width {
			get {
				return mBitmap.PixelWidth;
			}
		}

		public double Height {
			get {
				return mBitmap.PixelHeight;
			}
		}

		public bool IsIdentity {
			get {
				return mMatrix.Matrix.IsIdentity;
			}
		}

		/// <summary>
		/// Masks and any non-identity matrix get PNG. Only untransformed non-mask images get JPEG
		/// at quality 50.
		/// </summary>
		public bool UsePngEncoder {
			get {
				return (mIsMask || (!IsIdentity));
			}
		}

		#endregion

		#region Methods

		public BitmapEncoder CreateEncoder() {
			if (UsePngEncoder) {
				return new PngBitmapEncoder();
			} else {
				return new JpegBitmapEncoder() { QualityLevel = 50 };
			}
		}

		public void Write(IEmbeddedImage inImage, Stream inStream) {
			// Double-precision machine epsilon. Its square is the threshold for the squared row
			// lengths below.
			const double kEpsilon = 2.220446049250313e-16;
			const double kEpsilonSquared = kEpsilon * kEpsilon;

			BitmapEncoder encoder = CreateEncoder();

			// transform bitmap if necessary to draw as intended
			double[] e = mMatrix.Elements;
			MatrixTransform t = new MatrixTransform(e[0], e[1], e[2], e[3], e[4], e[5]);
			// Axis-aligned box of the transformed pixel rectangle. For example, a 100 by 50 bitmap
			// under a scale of 2 gives 0,0 to 200,100.
			Rect bounds = t.TransformBounds(new Rect(0, 0, mBitmap.PixelWidth, mBitmap.PixelHeight));
			// apply clipping
			PathGeometry pageClip = null;
			if (mStyle.Clip != null) {
				pageClip = mStyle.Clip.TransformedGeometry(mPageMatrix);
				pageClip.FillRule = FillRule.Nonzero;
				// The clip is kept only if it cuts into the image. It is dropped when it fully
				// contains the bounds or when containment could not be computed.
				IntersectionDetail det = pageClip.FillContainsWithDetail(new RectangleGeometry(bounds));
				if (det == IntersectionDetail.NotCalculated || det == IntersectionDetail.FullyContains) {
					pageClip = null; // not required
				}
			}
			// procedure is to:
			// transform bitmap so edges are aligned with output edges
			// rasterize at output resolution
			// can skip stages for unclipped horizontal/vertical device space images at the same resolution
			if (pageClip == null && t.Value.M12 == 0 && t.Value.M21 == 0 && (inImage.UsesTransformedResolution ? (t.Value.M11 == 1 && t.Value.M22 == (mFlipHeight ? -1 : 1)) : (t.Value.M11 > 0 && (mFlipHeight ? t.Value.M22 < 0 : t.Value.M22 > 0)))) {
				// just copy the raw image if we don't need to transform it
				encoder.Frames.Add(BitmapFrame.Create(mBitmap));
				// This branch runs with no clip and no rotation or shear. With
				// UsesTransformedResolution the scales must be exactly 1 and 1, or 1 and -1 when
				// mFlipHeight is set; otherwise only their signs must match.
				mRenderedBitmap = mBitmap;
			} else {
				// we need to render
				if (bounds.Left != 0.0 || bounds.Top != 0.0) {
					// Moves the image so its bounds start at the origin, because the render target
					// covers only 0,0 to width,height. The clip gets the same shift, plus a
					// vertical flip about the bounds height when mFlipHeight is set.
					Matrix p = t.Matrix;
					p.Translate(-bounds.Left, -bounds.Top);
					t.Matrix = p;
					if (pageClip != null) {
						using (XTransform clipT = new XTransform(1, 0, 0, 1, -bounds.Left, -bounds.Top)) {
							if (mFlipHeight) {
								clipT.Multiply(1, 0, 0, -1, 0, bounds.Height);
							}
							pageClip = (PathGeometry)RenderUtils.GeometryProxy.TransformedGeometry(pageClip, clipT);
						}
					}
					bounds.Offset(-bounds.Left, -bounds.Top);
				}

				if (mFlipHeight) {
					Matrix p = t.Matrix;
					p.Scale(1, -1);
					p.Translate(0, bounds.Height);
					t.Matrix = p;
				}

				double width = bounds.Width;
				double height = bounds.Height;
				double calcW;
				double calcH;
				double scaleWidth;
				double scaleHeight;
				int newWidth;
				int newHeight;
				if (!inImage.UsesTransformedResolution) {
					// work out the new bitmap size so it is no bigger than it needs to be
					// when the original bitmap is at a higher resolution it is rendered
					// at a smaller size using an information preserving scaling method
					Matrix p31 = t.Matrix;
					double m00 = p31.M11, m01 = p31.M12, m10 = p31.M21, m11 = p31.M22;
					calcW = (m00 * m00 + m01 * m01);
					calcH = (m10 * m10 + m11 * m11);
					if (calcW > kEpsilonSquared || calcH > kEpsilonSquared) {
						// Only the width is corrected here, and only for reductions. A 200-pixel
						// row placed at 0.5 gives a bounds width of 100, which is restored to 200.
						if (calcH <= kEpsilonSquared) {
							// don't scale horizontal only rects
							scaleWidth = Math.Sqrt(calcW);
							if (scaleWidth < 1.0) {
								width /= scaleWidth;
							}
						} else if (calcW <= kEpsilonSquared) {
							// don't scale vertical only rects
							scaleHeight = Math.Sqrt(calcH);
							if (scaleHeight < 1.0) {
								height /= scaleHeight;
							}
						} else {
							// scale both ways and average per pixel
							scaleWidth = Math.Sqrt(calcW);
							scaleHeight = Math.Sqrt(calcH);
							if (Math.Abs(m00) > kEpsilon || Math.Abs(m01) > kEpsilon) {
								width *= (Math.Abs(m00) / scaleWidth + Math.Abs(m01) / scaleHeight) / (Math.Abs(m00) + Math.Abs(m01));
							}
							if (Math.Abs(m10) > kEpsilon || Math.Abs(m11) > kEpsilon) {
								height *= (Math.Abs(m10) / scaleWidth + Math.Abs(m11) / scaleHeight) / (Math.Abs(m10) + Math.Abs(m11));
							}
						}
					}
				}

				// Sizes below 1.5 become 1, huge sizes clamp to int.MaxValue, and the rest round
				// to even, so 2.5 gives 2.
				newWidth = width < 1.5 ? 1 : width >= int.MaxValue ? int.MaxValue : (int)Math.Round(width);
				newHeight = height < 1.5 ? 1 : height >= int.MaxValue ? int.MaxValue : (int)Math.Round(height);
				// Stretches the drawing to fill the integral size. For example, bounds 50 wide and
				// a newWidth of 100 scale x by 2, and the clip is scaled to match.
				if (newWidth != bounds.Width || newHeight != bounds.Height) {
					// scale bitmap to integral size
					scaleWidth = (newWidth / bounds.Width);
					scaleHeight = (newHeight / bounds.Height);
					Matrix q = t.Matrix;
					q.Scale(scaleWidth, scaleHeight);
					t.Matrix = q;
					if (pageClip != null) {
						using (XTransform clipT = new XTransform(scaleWidth, 0, 0, scaleHeight, 0, 0)) {
							pageClip = (PathGeometry)RenderUtils.GeometryProxy.TransformedGeometry(pageClip, clipT);
						}
					}
				}
				DrawingVisual v = new DrawingVisual();
				DrawingContext dc = v.RenderOpen();
				// The transparent rectangle keeps uncovered pixels clear. The clip is pushed
				// before the transform so that it applies in output pixels, and Pop removes only
				// the transform.
				dc.DrawRectangle(new SolidColorBrush(Colors.Transparent),
					null,
					bounds);
				if (pageClip != null) {
					dc.PushClip(pageClip);
				}
				dc.PushTransform(t);
				dc.DrawImage(mBitmap, new Rect(0, 0, mBitmap.PixelWidth, mBitmap.PixelHeight));
				dc.Pop();
				dc.Close();
				RenderTargetBitmap rtb = new RenderTargetBitmap(newWidth, newHeight, 96, 96, PixelFormats.Default);
				rtb.Render(v);
				encoder.Frames.Add(BitmapFrame.Create(rtb));
				mRenderedBitmap = rtb;
			}
			
			encoder.Save(inStream);
		}
		#endregion

		#region Dispose

		public void Dispose() {
			if (mMatrix != null) {
				mMatrix.Dispose();
				mMatrix = null;
			}
		}

		#endregion

		#region Data

		XTransform mMatrix;
		XTransform mPageMatrix;
		Style mStyle;
		BitmapSource mBitmap;
		BitmapSource mRenderedBitmap;
		bool mIsMask;
		bool mFlipHeight;

		#endregion
	}

	/// <summary>
	/// One drawn occurrence of an image: its hash, the shared embedded image from the cache, and
	/// its own matrix, alpha and blend mode.
	/// </summary>
	internal sealed class ImageObject : HashableObject, IDisposable {

		#region Constructor

		public ImageObject(Style inStyle, XTransform inPageTransform, uint inId, ImageCache inCache) {
			mPageTransform = inPageTransform;
			mStyle = inStyle;
			mId = inId;
			mCache = inCache;
		}

		#endregion

		#region Dispose

		public void Dispose() {
			if (mRect != null) {
				mRect.Dispose();
				mRect = null;
			}

			if (mMatrix != null) {
				mMatrix.Dispose();
				mMatrix = null;
			}
		}

		#endregion 

		#region Bitmaps

		/// <summary>
		/// The hash uses the bitmap's own transform, not the page-combined one.
		/// </summary>
		public void CreateHash(PdfBitmap inBitmap) {
			mBitmapProxy = new RenderUtils.BitmapProxy(inBitmap);
			Hash = MakeHash(inBitmap.Scan().Buff, inBitmap.Transform.Transform);
		}

		public void CreateHash(PdfRenderedBitmap inBitmap) {
			mBitmapProxy = new RenderUtils.BitmapProxy(inBitmap);
			Hash = MakeHash(inBitmap.ScanInfo.Buff, inBitmap.Transform.Transform);
		}

		/// <summary>
		/// Only elements 0 to 3 enter the hash and the translation is left out. The same pixels at
		/// the same size and rotation therefore share one cache entry wherever they sit.
		/// </summary>
		string MakeHash(byte[] inBuff, XTransform inMatrix) {
			string pixHash = MakeHash(inBuff);
			double[] e = inMatrix.Elements;
			return MakeHash(string.Format("Image: {0}, Matrix: {1}, {2}, {3}, {4}", pixHash, TextUtils.MakeString(e[0]), TextUtils.MakeString(e[1]), TextUtils.MakeString(e[2]), TextUtils.MakeString(e[3])));
		}

		/// <summary>
		/// A repeat call only refreshes the matrix, alpha and blend mode. Otherwise the cached
		/// image is reused; on a miss, the callback builds one from the page-combined matrix with
		/// IsMask as its transparency flag.
		/// </summary>
		public string AddBitmap(PdfBitmap inBitmap, ImageCache.CreateMethod inCreateImageCB) {
			if (mImage != null) {
				return CreateInfo(inBitmap);
			}

			mName = inBitmap.Name;
			mIsMask = inBitmap.IsMask;
			CreateMatrix(inBitmap.Transform.Transform);

			mImage = mCache.Get(Hash);
			if (mImage == null) {
				mImage = inCreateImageCB(mBitmapProxy.Bitmap, Hash, mStyle, Matrix, IsMask);
				mCache.Add(Hash, mImage);
			}

			mAlpha = inBitmap.Alpha;
			mBlendMode = mStyle.Transparency.BlendMode; // better to keep the blend mode a document feature
														// transparency as an operation between page and document object

			return CreateInfo();
		}
		public string CreateInfo(PdfBitmap inBitmap) {
			CreateMatrix(inBitmap.Transform.Transform);
			mAlpha = inBitmap.Alpha;
			mBlendMode = mStyle.Transparency.BlendMode; // better to keep the blend mode a document feature
														// transparency as an operation between page and document object

			return CreateInfo();
		}

		/// <summary>
		/// Unlike the PdfBitmap overload, this one leaves mIsMask unchanged and takes alpha from
		/// the style's transparency rather than from the bitmap.
		/// </summary>
		public string AddBitmap(PdfRenderedBitmap inBitmap, ImageCache.CreateMethod inCreateImageCB) {
			if (mImage != null) {
				return CreateInfo(inBitmap);
			}

			mName = inBitmap.Name;
			CreateMatrix(inBitmap.Transform.Transform);

			mImage = mCache.Get(Hash);
			if (mImage == null) {
				mImage = inCreateImageCB(mBitmapProxy.Bitmap, Hash, mStyle, Matrix, IsMask);
				mCache.Add(Hash, mImage);
			}

			mAlpha = mStyle.Transparency.Alpha;
			mBlendMode = mStyle.Transparency.BlendMode; // better to keep the blend mode a document feature
														// transparency as an operation between page and document object
			return CreateInfo();
		}
		public string CreateInfo(PdfRenderedBitmap inBitmap) {
			CreateMatrix(inBitmap.Transform.Transform);
			mAlpha = mStyle.Transparency.Alpha; 
			mBlendMode = mStyle.Transparency.BlendMode; // better to keep the blend mode a document feature
														// transparency as an operation between page and document object
			return CreateInfo();
		}

		#endregion

		#region Path

		/// <summary>
		/// Rasterises the path with its fill and stroke into a bitmap and caches it like an image.
		/// A second call returns null and changes nothing.
		/// </summary>
		public string AddPath(PdfPath inPath, ImageCache.CreateMethod inCreateImageCB) {
			if (mImage != null) {
				return null;
			}
			mName = string.Format("__rendered_path__{0}", mId);
			RenderUtils.GeometryProxy proxy = new RenderUtils.GeometryProxy(inPath);
			proxy.SetFillRule(inPath.EvenOdd ?
				FillRule.EvenOdd : FillRule.Nonzero);

			// process the bitmap to include the fill, stroke and inPath alpha

			Style s = mStyle;

			Brush brushFill = null;
			Pen brushStroke = null;

			RenderUtils.BitmapProxy proxyFill = null;
			RenderUtils.BitmapProxy proxyStroke = null;

			if (inPath.Fill != null) {
				if (inPath.Fill.BrushType == PdfBrushType.Pattern) {
					proxyFill = new RenderUtils.BitmapProxy(inPath.Fill.Pattern);
					brushFill = new ImageBrush(proxyFill.Bitmap);
				} else {
					brushFill = new SolidColorBrush(s.Fill);
				}
				// The path alpha is baked into the brush and pen opacity, which is why AddPath
				// never sets mAlpha and it stays 1.
				brushFill.Opacity = inPath.Alpha;
			}

			if (inPath.Stroke != null) {
				Brush brushPenStroke = null;
				if (inPath.Stroke.BrushType == PdfBrushType.Pattern) {
					proxyStroke = new RenderUtils.BitmapProxy(inPath.Stroke.Pattern);
					brushPenStroke = new ImageBrush(proxyStroke.Bitmap);
				} else {
					brushPenStroke = new SolidColorBrush(s.Stroke);
				}
				brushPenStroke.Opacity = inPath.Alpha;
				brushStroke = RenderUtils.BrushProxy.CreatePen(brushPenStroke, inPath.StrokeInfo);
			}

			// Widening by the pen makes the bounds include the stroke thickness, so the stroke is
			// not cut off at the bitmap edge.
			PathGeometry g = brushStroke == null ?
				proxy.Geometry : proxy.Geometry.GetWidenedPathGeometry(brushStroke);

			// Bounds are rounded up with a floor of 3 pixels per side, so a path 0.4 wide still
			// gives a 3-pixel bitmap.
			int w = Math.Max(3, (int)Math.Ceiling(g.Bounds.Width));
			int h = Math.Max(3, (int)Math.Ceiling(g.Bounds.Height));
			double x = g.Bounds.Left;
			double y = g.Bounds.Top;
			DrawingVisual dv = new DrawingVisual();
			DrawingContext dc = dv.RenderOpen();
			dc.DrawRectangle(new SolidColorBrush(Colors.Transparent),
						  null,
						new Rect(0, 0, w, h));
			// Shifts the geometry's top-left corner to the bitmap origin. The matrix built below
			// translates it back to x,y.
			dc.PushTransform(new TranslateTransform(-x, -y));
			dc.DrawGeometry(brushFill, brushStroke, proxy.Geometry);
			dc.Close();
			RenderTargetBitmap rtb = new RenderTargetBitmap(w, h, 96, 96, PixelFormats.Default);
			rtb.Render(dv);

			mIsMask = true;

			using (XTransform t = new XTransform(1, 0, 0, 1, x, y)) {
				if (inPath.StrokeInfo != null) {
					if (!inPath.StrokeInfo.LineMatrix.IsIdentitiy) {
						t.Multiply(inPath.StrokeInfo.LineMatrix.Transform);
					}
				}

				CreateMatrix(t);

				PixelFormat f = rtb.Format;
				// Stride is whole bytes per pixel times width. At 32 bits per pixel, a 10-pixel
				// row is 40 bytes.
				int stride = (f.BitsPerPixel / 8) * rtb.PixelWidth;
				byte[] buff = new byte[stride * rtb.PixelHeight];
				rtb.CopyPixels(buff, stride, 0);
				Hash = MakeHash(buff, Matrix);
			}

			mImage = mCache.Get(Hash);
			if (mImage == null) {
				mImage = inCreateImageCB(rtb, Hash, mStyle, Matrix, IsMask);
				mCache.Add(Hash, mImage);
			}
			mBlendMode = mStyle.Transparency.BlendMode;

			return CreateInfo();
		}

		#endregion

		#region Matrix

		/// <summary>
		/// Replaces mMatrix with inMatrix, multiplied by the page transform unless that transform
		/// is the identity.
		/// </summary>
		void CreateMatrix(XTransform inMatrix) {
			mMatrix = new XTransform();
			mMatrix.SetTransform(inMatrix);
			if (!mPageTransform.Matrix.IsIdentity) {
				mMatrix.Multiply(mPageTransform);
			}
		}

		#endregion

		#region Encode/Decode

		/// <summary>
		/// Spaces in the matrix text become underscores, and DecodeInfo swaps them back. None of
		/// the three parts may contain '|', because DecodeInfo splits on it.
		/// </summary>
		public string CreateInfo() {
			string matrixStr = mMatrix.ToString().Replace(' ', '_');    // this string parse encoding is stupidly fragile

			return string.Format("{0}|{1}|{2}",
				matrixStr,
				TextUtils.MakeString(mAlpha),
				mBlendMode);
		}

		/// <summary>
		/// Needs exactly three '|' parts or throws ArgumentException. mImage must already be set,
		/// because mRect is the image's 0,0,width,height box mapped through the decoded matrix.
		/// </summary>
		public void DecodeInfo(string inInfo) {
			string[] items = inInfo.Split('|');
			if (items.Length != 3) {
				throw new ArgumentException("inInfo");
			}
			mMatrix = new XTransform();
			mMatrix.String = items[0].Replace('_', ' ');
			mRect = new XRect();
			using (XRect r = new XRect()) {
				r.SetSides(0, 0, mImage.Width, mImage.Height);
				mMatrix.Map(r, mRect);
			}
			mAlpha = double.Parse(items[1]);
			mBlendMode = (EBlendMode)Enum.Parse(typeof(EBlendMode), items[2]);
		}

		#endregion

		#region Properties

		public XRect Rect {
			get {
				return mRect;
			}
		}

		public XTransform Matrix {
			get {
				return mMatrix;
			}
		}

		public Style Style {
			get {
				return mStyle;
			}
		}

		public uint Id {
			get {
				return mId;
			}
		}

		public IEmbeddedImage Image {
			get {
				return mImage;
			}
		}

		public string Name {
			get {
				return mName;
			}
		}

		public double Alpha {
			get {
				return mAlpha;
			}
		}

		public bool IsMask {
			get {
				return mIsMask;
			}
		}

		#endregion

		#region Data

		uint mId;

		bool mIsMask;

		string mName;

		EBlendMode mBlendMode;

		IEmbeddedImage mImage;

		XTransform mPageTransform;

		XTransform mMatrix;

		XRect mRect;

		Style mStyle;

		double mAlpha = 1;

		ImageCache mCache;

		RenderUtils.BitmapProxy mBitmapProxy;

		#endregion
	}
}
