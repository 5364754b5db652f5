/*
 * Converts one PDF path into device-space geometry, a bounding rectangle and WPF brushes for
 * export. The constructor fixes the style, page transforms, id and hash. AddPath then builds the
 * working matrix, the bounds and the geometry offset to the box's left-bottom corner, plus the
 * fill and stroke brushes, which the read-only properties expose. Pattern fills and strokes go
 * through AddPatternBitmap, which shares embedded images through the ImageCache by pixel-data
 * hash. Dispose releases the rectangle, matrix and stroke info that AddPath sets.
 */
using System;

using System.Windows.Media;
using System.Windows.Controls;

using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Internal.Render;

namespace WebAlvetor.ABCpdf8.Internal.Exporters
{
	sealed class PathObject : HashableObject, IDisposable
	{
		private Style mStyle;
		private XTransform mPageTransform;
		private XTransform mPageExternalTransform;
		private bool mEvenOdd;
		private RenderUtils.GeometryProxy mGeometry;
		private XRect mRect;
		private XTransform mMatrix;
		private SolidColorBrush mFill;
		private IEmbeddedImage mFillPattern;
		private SolidColorBrush mStroke;
		private IEmbeddedImage mStrokePattern;
		private PdfStrokeInfo mStrokeInfo;
		private double mOpacity;
		private uint mId;
		private ImageCache mImageCache;

		public PathObject(Style inStyle, XTransform inPageTransform, 
			XTransform inPageExternalTransform, uint inId, ImageCache inImageCache)
		{
			mStyle = inStyle;
			mPageTransform = inPageTransform;
			mPageExternalTransform = inPageExternalTransform;
			mId = inId;
			// The hash is the id as text, so it must be set after mId; two objects with the same
			// id get the same hash.
			Hash = ToString();
			mImageCache = inImageCache;
		}

		public void Dispose()
		{
			if (mRect != null)
			{
				mRect.Dispose();
				mRect = null;
			}

			if (mMatrix != null)
			{
				mMatrix.Dispose();
				mMatrix = null;
			}

			if (mStrokeInfo != null)
			{
				mStrokeInfo.Dispose();
			}
		}

		#region Interrogative members

		public double LineWidth
		{
			get
			{
				return mStrokeInfo.LineWidth;
			}
		}

		public string Size
		{
			get
			{
				return String.Format("{0},{1}", TextUtils.MakeString(mRect.Width),
					TextUtils.MakeString(mRect.Height));
			}
		}

		public string CoordOrigin
		{
			get
			{
				return "0,0";
			}
		}

		public bool Stroked
		{
			get
			{
				return mStroke != null || mStrokePattern != null;
			}
		}

		public bool Filled
		{
			get
			{
				return mFill != null || mFillPattern != null;
			}
		}

		#endregion

		#region Public methods
		
		public string AddPath(PdfPath inPath, ImageCache.CreateMethod inPatternImageCB)
		{
			return AddPath(inPath, null, inPatternImageCB);
		}

		/// <summary>
		/// Returns null on every path. When the clip misses the path entirely it returns before
		/// geometry and brushes are set, so Geometry, Fill and Stroke stay null.
		/// </summary>
		public string AddPath(PdfPath inPath, XTransform inMatrix, ImageCache.CreateMethod inPatternImageCB)
		{
			// Work transform that includes the page transform, the image transform and path scaling.

			mMatrix = new XTransform();
			if (inMatrix != null)
			{
				mMatrix.SetTransform(inMatrix);	// probably from the graphics device
			}
			if (!mPageTransform.Matrix.IsIdentity)
			{
				mMatrix.PreCombine(mPageTransform);
			}
			if (inPath.StrokeInfo != null && !inPath.StrokeInfo.LineMatrix.IsIdentitiy)
			{
				mMatrix.PreCombine(inPath.StrokeInfo.LineMatrix.Transform);
			}

			mEvenOdd = inPath.EvenOdd;

			// Calculate device bounds.
			mRect = new XRect();
			mMatrix.Map(inPath.Bounds, mRect);
			// The width is read from the path here because mStrokeInfo is assigned only at the end
			// of this method.
			if (inPath.Stroke != null)
			{
				// expand for the line width
				double lineW = inPath.StrokeInfo.LineWidth;
				// Grows the box by the line width on every side: a 10 by 5 box with width 2 moves
				// by -2,-2 and becomes 14 by 9.
				mRect.Move(-lineW, -lineW);
				mRect.Resize(mRect.Width + 2 * lineW, mRect.Height + 2 * lineW);
			}

			if (mStyle.Clip != null)
			{
				// WPF can optimize reasonably well if there are two separate
				// geometry instead of one big one, also reduces export size.
				// Intersect geometry with clip.

				PathGeometry geoClip;

				// The clip is mapped with the page transform and inMatrix but not the line matrix;
				// the three branches differ only in skipping a transform that is absent or
				// identity.
				if (inMatrix == null)
				{
					geoClip = mStyle.Clip.TransformedGeometry(mPageTransform);
				}
				else if(mPageTransform.Matrix.IsIdentity)
				{
					geoClip = mStyle.Clip.TransformedGeometry(inMatrix);
				}
				else
				{
					using (XTransform matrix = new XTransform())
					{
						matrix.SetTransform(inMatrix);
						matrix.PreCombine(mPageTransform);

						geoClip = mStyle.Clip.TransformedGeometry(matrix);
					}
				}

				RenderUtils.GeometryProxy geometry = new RenderUtils.GeometryProxy(inPath, mMatrix);
				{
					// Perform intersection at higher level so path data remains optimized

					IntersectionDetail details = geoClip.FillContainsWithDetail(geometry.Geometry);

					// Empty means no part of the path lies in the clip, FullyContains means the
					// clip holds all of it, and anything else is a partial overlap that needs the
					// costlier intersection.
					if (details == IntersectionDetail.Empty)
					{
						return null;	// path not visible
					}
					else if (details == IntersectionDetail.FullyContains)
					{
						// Translating by -Left, -Bottom makes coordinates relative to the bounding
						// box, the same offset NewPoint applies on the unclipped branch.
						mGeometry = new RenderUtils.GeometryProxy(geometry.Geometry, new XTransform(1, 0, 0, 1, -mRect.Left, -mRect.Bottom));
					}
					else
					{
						geometry.Intersect(geoClip);
						mGeometry = new RenderUtils.GeometryProxy(geometry.Geometry, new XTransform(1, 0, 0, 1, -mRect.Left, -mRect.Bottom));
					}
				}
			}
			else
			{
				// convert PdfPath to Geometry
				mGeometry = new RenderUtils.GeometryProxy(inPath, mMatrix, new RenderUtils.GeometryProxy.PointCallback(NewPoint));
			}
			
			if (inPath.Fill != null)
			{
				if (inPath.Fill.BrushType == PdfBrushType.Pattern)
				{
					// Pattern Fill
					mFillPattern = AddPatternBitmap(inPath.Fill.Pattern, inPatternImageCB);
				}
				else
				{
					// Solid Fill
					mFill = new SolidColorBrush(mStyle.Fill);
				}
				// The solid fill colour comes from the style, not the path's brush. Opacity is the
				// path alpha for both fill and stroke, so the stroke branch rewrites the same
				// value.
				mOpacity = inPath.Alpha;
			}

			if (inPath.Stroke != null)
			{
				if (inPath.Stroke.BrushType == PdfBrushType.Pattern)
				{
					// Pattern Stroke
					mStrokePattern = AddPatternBitmap(inPath.Stroke.Pattern, inPatternImageCB);
				}
				else
				{
					// Solid Stroke
					mStroke = new SolidColorBrush(mStyle.Stroke);
				}
				mOpacity = inPath.Alpha;
				// The stroke info is taken from the path only after the bounds above have used its
				// line width; Dispose later disposes it.
				mStrokeInfo = inPath.ReleaseStrokeInfo();
			}

			return null;
		}

		/// <summary>
		/// Pixel buffers with equal MD5 share one embedded image. On a cache hit, the transform and
		/// view set when that image was first created are not recomputed for this bitmap's
		/// position.
		/// </summary>
		private IEmbeddedImage AddPatternBitmap(PdfPatternBitmap inBitmap, ImageCache.CreateMethod inImageCB)
		{
			string hash = MakeHash(inBitmap.ScanInfo.Buff);
			IEmbeddedImage repeatingImage = mImageCache.Get(hash);

			if (repeatingImage == null)
			{
				RenderUtils.BitmapProxy imageProxy = new RenderUtils.BitmapProxy(inBitmap);

				// The pattern is placed at the bitmap's Left and Top, then multiplied by the
				// page's external transform, not by the working matrix.
				using (XTransform transform = new XTransform(1, 0, 0, 1, inBitmap.Left, inBitmap.Top))
				{
					transform.Multiply(mPageExternalTransform);
					repeatingImage = inImageCB(imageProxy.Bitmap, hash, mStyle, transform, true);
				}

				// View and embedding happen once, before the image enters the cache, so every
				// cached image is already embedded.
				repeatingImage.SetView(inBitmap.ViewX, inBitmap.ViewY, inBitmap.ViewWidth, inBitmap.ViewHeight);
				repeatingImage.Embed();
				mImageCache.Add(hash, repeatingImage);
			}

			return repeatingImage;
		}

		public string NewPoint(double inX, double inY, XTransform inMatrix)
		{
			// Pass each point through the path matrix and generate a string representing a move to.

			double x, y;
			inMatrix.Map(inX, inY, out x, out y);
			// Example: a point mapped to (120, 80) with box left 100 and bottom 50 becomes (20,
			// 30).
			x -= mRect.Left;
			y -= mRect.Bottom;
			return TextUtils.MakeString (new System.Windows.Point(x, y));
		}

		public override string ToString()
		{
			return TextUtils.MakeString(mId);
		}

		#endregion
		#region Attributes

		public Style Style
		{
			get { return mStyle; }
		}
		public bool EvenOdd
		{
			get { return mEvenOdd; }
		}
		/// <summary>
		/// Null until AddPath runs, and still null if the clip hid the path.
		/// </summary>
		public RenderUtils.GeometryProxy Geometry
		{
			get { return mGeometry; }
		}
		public XRect Rect
		{
			get { return mRect; }
		}
		public XTransform Matrix
		{
			get { return mMatrix; }
		}
		public SolidColorBrush Fill
		{
			get { return mFill; }
		}
		public IEmbeddedImage FillPattern
		{
			get { return mFillPattern; }
		}
		public SolidColorBrush Stroke
		{
			get { return mStroke; }
		}
		public IEmbeddedImage StrokePattern
		{
			get { return mStrokePattern; }
		}
		public PdfStrokeInfo StrokeInfo
		{
			get { return mStrokeInfo; }
		}
		public double Opacity
		{
			get { return mOpacity; }
		}
		public uint Id
		{
			get { return mId; }
		}

		#endregion
	}
}
