/*
 * Provides the path-level parts of a clip region. A RegionPath is either a bare rectangle with no
 * verb list, or a decomposed outline with verbs, points, a fill rule and a cached bounding rect;
 * it can be built from a geometry path, a rectangle, or a rectangle mapped into a closed polygon,
 * and copied under either matrix type. UpdateScope carries the listener of a piece list that may
 * be shared, so the list is cloned and the listener notified once before the first edit.
 * RegionSnapshot holds per-caller matrix caches that ClipRegion checks before reusing an inverse
 * or cached bounds.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial struct ClipRegion
{
	/// <summary>
	/// A null _kinds means a plain rectangle held only in _rect; IsStraight tests exactly that, and
	/// SameAs, ContainsPoint and GetRectWith take the rectangle shortcut for it.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct RegionPath
	{
		public FillRule2 FillRule;
		private RectangleD _rect;
		private List<GeometryPath.PathVerb> _kinds;
		private List<Point2D> _points;

		/// <summary>
		/// A false result from Decompose marks the path empty with a default rect. Curved output
		/// gets bounds accumulated from the decomposed points; otherwise the source path's own
		/// bounds are used.
		/// </summary>
		public RegionPath([In] ref GeometryPath a, [In] ref AffineMatrix2 b, out bool empty)
		{
			FillRule = a.Rule;
			bool isCrv;
			if (!a.Decompose(ref b, out _kinds, out _points, out isCrv))
			{
				_rect = default(RectangleD);
				empty = true;
				return;
			}
			if (isCrv)
			{
				_rect = default(RectangleD);
				AffineMatrix2 localMatrix = default(AffineMatrix2);
				GeometryPath.AccumulateBounds(_kinds, _points, ref _rect, 0, ref localMatrix, false);
			}
			else
			{
				_rect = a.GetBounds();
			}
			empty = false;
		}

		/// <summary>
		/// Null verb and point lists make this a straight path, so IsStraight is true.
		/// </summary>
		public RegionPath(in RectangleD a)
		{
			FillRule = FillRule2.EvenOdd;
			_rect = a;
			_kinds = null;
			_points = null;
		}

		/// <summary>
		/// Maps the four corners of a through b into a closed MoveTo/LineTo polygon with the
		/// Nonzero rule, so a rotated or skewed rectangle keeps its exact outline. For a =
		/// (0,0,10,5) under a pure 2x scale the points are (0,0), (20,0), (20,10), (0,10); _rect
		/// starts at the first one and is extended by the others.
		/// </summary>
		public RegionPath(in RectangleD a, [In] ref AffineMatrix2 b)
		{
			FillRule = FillRule2.Nonzero;
			_rect = default(RectangleD);
			b.TransformPointDouble(a.X, a.Y, out _rect.X, out _rect.Y);
			_kinds = new List<GeometryPath.PathVerb>(4);
			_kinds.Add(GeometryPath.PathVerb.MoveTo);
			_kinds.Add(GeometryPath.PathVerb.LineTo);
			_kinds.Add(GeometryPath.PathVerb.LineTo);
			_kinds.Add(GeometryPath.PathVerb.LineTo | GeometryPath.PathVerb.Close);
			_points = new List<Point2D>(4);
			_points.Add(new Point2D(_rect.X, _rect.Y));
			Point2D corner = default(Point2D);
			b.TransformPointDouble(a.X + a.Width, a.Y, out corner.X, out corner.Y);
			_rect.Extend(corner);
			_points.Add(corner);
			b.TransformPointDouble(a.X + a.Width, a.Y + a.Height, out corner.X, out corner.Y);
			_rect.Extend(corner);
			_points.Add(corner);
			b.TransformPointDouble(a.X, a.Y + a.Height, out corner.X, out corner.Y);
			_rect.Extend(corner);
			_points.Add(corner);
		}

		/// <summary>
		/// A straight source becomes a mapped polygon. Otherwise the verb list is shared with a,
		/// not copied; when b.IsFlipped() is true the point list and rect are reused unmapped, else
		/// each point is mapped and the rect is rebuilt from the first point and extended by the
		/// rest.
		/// </summary>
		public static RegionPath TransformCopy([In] ref RegionPath a, [In] ref AffineMatrix2 b)
		{
			if (a._kinds == null)
			{
				return new RegionPath(in a._rect, ref b);
			}
			bool flipped = b.IsFlipped();
			RectangleD rect;
			if (!flipped)
			{
				rect = default(RectangleD);
			}
			else
			{
				rect = a._rect;
			}
			RegionPath result = new RegionPath(in rect);
			result.FillRule = a.FillRule;
			result._kinds = a._kinds;
			if (a._points != null)
			{
				if (flipped)
				{
					result._points = a._points;
				}
				else
				{
					result._points = new List<Point2D>(a._points.Count);
					for (int i = 0; i < a._points.Count; i++)
					{
						Point2D p = a._points[i];
						b.TransformPointF(p, out p);
						if (i <= 0)
						{
							result._rect.Reset(p);
						}
						else
						{
							result._rect.Extend(p);
						}
						result._points.Add(p);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Unlike the matrix overload, a straight source stays straight with only its rect mapped
		/// by TransformBounds. Verb and point lists are copied with GetRange, so the result does
		/// not share them with a.
		/// </summary>
		public static RegionPath TransformCopy([In] ref RegionPath a, [In] ref AffineTransform2 b)
		{
			RectangleD rect = b.TransformBounds(a._rect);
			RegionPath result = new RegionPath(in rect);
			result.FillRule = a.FillRule;
			if (a._kinds != null)
			{
				result._kinds = a._kinds.GetRange(0, a._kinds.Count);
			}
			if (a._points != null)
			{
				if (b.IsFlipped())
				{
					result._points = a._points.GetRange(0, a._points.Count);
				}
				else
				{
					result._points = new List<Point2D>(a._points.Count);
					for (int i = 0; i < a._points.Count; i++)
					{
						Point2D p = a._points[i];
						b.TransformPoint(p, out p);
						result._points.Add(p);
					}
				}
			}
			return result;
		}

		public bool IsStraight()
		{
			return _kinds == null;
		}

		public IList<GeometryPath.PathVerb> GetSegmentKinds()
		{
			return _kinds;
		}

		public IList<Point2D> GetPoints()
		{
			return _points;
		}

		public RectangleD GetRect()
		{
			return _rect;
		}

		/// <summary>
		/// With b false the stored rect is returned; with b true bounds are taken through a, by
		/// mapping the rect for a straight path or by accumulating every outline point.
		/// </summary>
		public RectangleD GetRectWith([In] ref AffineMatrix2 a, bool b)
		{
			if (!b)
			{
				return _rect;
			}
			if (_kinds == null)
			{
				return a.Multiply(_rect);
			}
			RectangleD bounds = default(RectangleD);
			GeometryPath.AccumulateBounds(_kinds, _points, ref bounds, 0, ref a, b);
			return bounds;
		}

		/// <summary>
		/// Equal only when rects, fill rule and outline agree; two straight paths with the same
		/// rect compare equal. Points and verbs are compared pairwise from the last index down.
		/// </summary>
		public bool SameAs([In] ref RegionPath a)
		{
			if (!_rect.HasSameBounds(in a._rect) || ((_kinds == null || a._kinds == null) ? _kinds != null || a._kinds != null : _kinds.Count != a._kinds.Count) || FillRule != a.FillRule)
			{
				return false;
			}
			if (_kinds != null)
			{
				int i = _points.Count;
				while (i > 0)
				{
					i--;
					Point2D left = _points[i];
					Point2D right = a._points[i];
					if (left.X != right.X || left.Y != right.Y)
					{
						return false;
					}
					if (_kinds[i] != a._kinds[i])
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// The rect test rejects first; only outlines go on to the fill-rule hit test.
		/// </summary>
		public bool ContainsPoint(Point2D a)
		{
			return _rect.ContainsPoint(a) && (_kinds == null || GeometryPath.ContainsPointByRule(a, FillRule, _kinds, _points, 0));
		}
	}

	/// <summary>
	/// Copy-on-write guard for ClipRegion._pieces: a non-null Callback means the list may be shared
	/// and must be cloned before an edit. Index is the position of the piece being edited, used to
	/// find its clone.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct UpdateScope
	{
		public IChangeListener Callback;
		public int Index;

		/// <summary>
		/// Clearing Callback after the clone makes later calls in the same edit do nothing.
		/// </summary>
		public void Detach(ref ClipRegion a)
		{
			if (Callback != null)
			{
				a._pieces = a.ClonePieces(0);
				Callback.NotifyChanged();
				Callback = null;
			}
		}

		/// <summary>
		/// Also points b at the cloned piece at Index, so the caller goes on editing the private
		/// copy rather than the shared one.
		/// </summary>
		public void DetachAt(ref ClipRegion a, ref RegionPiece b)
		{
			if (Callback != null)
			{
				a._pieces = a.ClonePieces(0);
				Callback.NotifyChanged();
				Callback = null;
				b = a._pieces[Index];
			}
		}
	}

	/// <summary>
	/// ScratchMatrix holds the inverse of CachedMatrix and is rebuilt only when ClipRegion's matrix
	/// differs from CachedMatrix. CurrentMatrix is the matrix for which ClipRegion's outer bounds
	/// were last computed from its pieces.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct RegionSnapshot
	{
		public AffineMatrix2 CachedMatrix;
		public AffineMatrix2 ScratchMatrix;
		public AffineMatrix2 CurrentMatrix;

		public void ResetAll()
		{
			CachedMatrix.ResetScale();
			ScratchMatrix.ResetScale();
			CurrentMatrix.ResetScale();
		}

		/// <summary>
		/// Only a bounded, non-empty region records its matrix.
		/// </summary>
		public void CaptureMatrix(ref ClipRegion a)
		{
			if (a._isBounded && !a._bounds.IsEmpty())
			{
				CurrentMatrix = a._matrix;
			}
		}
	}
}
