/*
 * Models a clip area as a matrix, a bounded flag, a bounding rect and an optional list of pieces,
 * each piece a list of alternative paths. With no pieces it is a rectangle whose _bounds lie in
 * local space and are mapped out by _matrix. With pieces, a point is inside only when every piece
 * holds it, and _bounds caches outer bounds that GetBoundsFor recomputes once _matrix differs from
 * the snapshot's CurrentMatrix. Copies share one piece list, so each edit takes a listener: when
 * non-null the list is replaced or cloned instead of changed in place, and the listener is
 * notified once and then cleared.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal partial struct ClipRegion
{
	/// <summary>
	/// Maps local coordinates, where rect-form _bounds and every piece path live, to outer
	/// coordinates.
	/// </summary>
	private AffineMatrix2 _matrix;
	/// <summary>
	/// False means unbounded, where every point is inside and bounds report UnboundedRect; true
	/// with an empty _bounds means an empty region.
	/// </summary>
	private bool _isBounded;
	private RectangleD _bounds;
	/// <summary>
	/// Null or empty means rect form. The list may be shared with other ClipRegion copies, so edits
	/// go through a listener or UpdateScope first.
	/// </summary>
	private List<RegionPiece> _pieces;

	/// <summary>
	/// Fixed square from -4194304 to 4194304 on each axis, reported as the bounds of an unbounded
	/// region.
	/// </summary>
	public static RectangleD UnboundedRect()
	{
		return new RectangleD(-4194304D, -4194304D, 8388608D, 8388608D);
	}

	/// <summary>
	/// Resets only the snapshot and the matrix scale; bounds and pieces are kept.
	/// </summary>
	public void Reset(ref RegionSnapshot state)
	{
		state.ResetAll();
		_matrix.ResetScale();
	}

	public void ResetToRect(ref RegionSnapshot state, in RectangleD r)
	{
		state.ResetAll();
		_matrix.ResetScale();
		_isBounded = true;
		RectangleD rect = r;
		if (!rect.IsEmpty())
		{
			_bounds = r;
		}
	}

	/// <summary>
	/// The path is decomposed with the freshly reset matrix; _bounds takes its rect either way, but
	/// pieces are created only for a non-empty path.
	/// </summary>
	public void ResetToPath(ref RegionSnapshot state, [In] ref GeometryPath path)
	{
		state.ResetAll();
		_matrix.ResetScale();
		_isBounded = true;
		bool empty;
		RegionPath part = new RegionPath(ref path, ref _matrix, out empty);
		_bounds = part.GetRect();
		if (!empty)
		{
			_pieces = new List<RegionPiece>();
			_pieces.Add(new RegionPiece(ref part));
		}
	}

	/// <summary>
	/// Takes from's piece list by reference, so afterwards neither region may edit it in place
	/// without cloning.
	/// </summary>
	public void CopyFrom(ref RegionSnapshot state, [In] ref ClipRegion from, [In] ref RegionSnapshot fromState)
	{
		state = fromState;
		_matrix = from._matrix;
		_isBounded = from._isBounded;
		_bounds = from._bounds;
		_pieces = from._pieces;
	}

	/// <summary>
	/// An empty r makes the region empty with an identity matrix. With a listener the possibly
	/// shared list is dropped rather than cleared, so other holders keep their pieces; without one
	/// it is cleared in place.
	/// </summary>
	public void SetRect(ref RegionSnapshot state, in RectangleD r, [In] ref AffineMatrix2 matrix, IChangeListener listener)
	{
		_isBounded = true;
		RectangleD rect = r;
		if (rect.IsEmpty())
		{
			_matrix.SetIdentity();
			_bounds = default(RectangleD);
		}
		else
		{
			_matrix = matrix;
			_bounds = r;
		}
		state.CurrentMatrix = _matrix;
		if (_pieces != null)
		{
			if (listener != null)
			{
				_pieces = null;
				listener.NotifyChanged();
				return;
			}
			_pieces.Clear();
		}
	}

	/// <summary>
	/// The path is decomposed untransformed so it lives in local space, and _bounds is its rect
	/// taken through matrix unless matrix.IsFlipped() is true. Setting CurrentMatrix marks those
	/// outer bounds as current.
	/// </summary>
	public void SetPath(ref RegionSnapshot state, [In] ref GeometryPath path, [In] ref AffineMatrix2 matrix, IChangeListener listener)
	{
		AffineMatrix2 identity = AffineMatrix2.Identity;
		bool empty;
		RegionPath part = new RegionPath(ref path, ref identity, out empty);
		if (empty)
		{
			SetEmpty(listener);
			return;
		}
		_matrix = matrix;
		_isBounded = true;
		_bounds = part.GetRectWith(ref _matrix, !_matrix.IsFlipped());
		state.CurrentMatrix = _matrix;
		if (_pieces == null || listener != null)
		{
			_pieces = new List<RegionPiece>();
			if (listener != null)
			{
				listener.NotifyChanged();
			}
		}
		else
		{
			_pieces.Clear();
		}
		_pieces.Add(new RegionPiece(ref part));
	}

	/// <summary>
	/// Returns false without notifying when the piece list is already the same reference; otherwise
	/// takes from's list, notifies the listener and reports whether the region now has pieces.
	/// </summary>
	public bool TryCopyFrom(ref RegionSnapshot state, [In] ref ClipRegion from, IChangeListener listener)
	{
		_matrix = from._matrix;
		_isBounded = from._isBounded;
		_bounds = from._bounds;
		state.CurrentMatrix = _matrix;
		if (_pieces == from._pieces)
		{
			return false;
		}
		_pieces = from._pieces;
		if (listener != null)
		{
			listener.NotifyChanged();
		}
		return _pieces != null;
	}

	public bool HasPieces()
	{
		return _pieces != null;
	}

	public IList<RegionPiece> GetPieces()
	{
		return _pieces;
	}

	public bool IsEmpty()
	{
		return _isBounded && _bounds.IsEmpty();
	}

	public bool IsUnbounded()
	{
		return !_isBounded;
	}

	public void SetEmpty(IChangeListener listener)
	{
		_matrix.SetIdentity();
		_isBounded = true;
		_bounds = default(RectangleD);
		if (_pieces != null)
		{
			if (listener != null)
			{
				_pieces = null;
				listener.NotifyChanged();
				return;
			}
			_pieces.Clear();
		}
	}

	public void Invalidate(IChangeListener listener)
	{
		_isBounded = false;
		if (_pieces != null)
		{
			if (listener != null)
			{
				_pieces = null;
				listener.NotifyChanged();
				return;
			}
			_pieces.Clear();
		}
	}

	/// <summary>
	/// Recomputes the cached outer bounds from the pieces when _matrix has changed since they were
	/// last computed; rect form needs nothing because its _bounds is local.
	/// </summary>
	public void Refresh(ref RegionSnapshot state)
	{
		if (!CollectionHelpers.IsNullOrEmpty(_pieces) && _isBounded && !_bounds.IsEmpty() && !_matrix.HasSameTransform(ref state.CurrentMatrix))
		{
			_bounds = ComputePieceBounds(ref _matrix, !_matrix.IsFlipped());
			state.CurrentMatrix = _matrix;
		}
	}

	/// <summary>
	/// Rect form maps local _bounds through _matrix; piece form returns the cached bounds
	/// unrefreshed, so they may lag _matrix until GetBoundsFor or Refresh runs.
	/// </summary>
	public RectangleD GetBounds()
	{
		if (!_isBounded)
		{
			return UnboundedRect();
		}
		if (_bounds.IsEmpty())
		{
			return _bounds;
		}
		if (!_bounds.IsEmpty() && CollectionHelpers.IsNullOrEmpty(_pieces))
		{
			return _matrix.Multiply(_bounds);
		}
		return _bounds;
	}

	public RectangleD GetRawBounds()
	{
		if (_isBounded)
		{
			return _bounds;
		}
		return UnboundedRect();
	}

	/// <summary>
	/// Unlike GetBounds, refreshes stale piece-form bounds first, writing both _bounds and
	/// state.CurrentMatrix.
	/// </summary>
	public RectangleD GetBoundsFor(ref RegionSnapshot state)
	{
		if (!_isBounded)
		{
			return UnboundedRect();
		}
		if (_bounds.IsEmpty())
		{
			return _bounds;
		}
		if (CollectionHelpers.IsNullOrEmpty(_pieces))
		{
			return _matrix.Multiply(_bounds);
		}
		if (!_matrix.HasSameTransform(ref state.CurrentMatrix))
		{
			_bounds = ComputePieceBounds(ref _matrix, !_matrix.IsFlipped());
			state.CurrentMatrix = _matrix;
		}
		return _bounds;
	}

	/// <summary>
	/// Computes bounds under localTransform combined with _matrix without touching the cache. When
	/// localTransform.IsFlipped() is true it defers to GetBoundsFor; when _matrix.IsFlipped() is
	/// true localTransform is used alone.
	/// </summary>
	public RectangleD GetBoundsWith(ref RegionSnapshot state, [In] ref AffineMatrix2 localTransform)
	{
		if (!_isBounded)
		{
			return UnboundedRect();
		}
		if (_bounds.IsEmpty())
		{
			return _bounds;
		}
		if (localTransform.IsFlipped())
		{
			return GetBoundsFor(ref state);
		}
		if (_matrix.IsFlipped())
		{
			if (CollectionHelpers.IsNullOrEmpty(_pieces))
			{
				return localTransform.Multiply(_bounds);
			}
			return ComputePieceBounds(ref localTransform, true);
		}
		AffineMatrix2 copy = localTransform;
		copy.AppendMatrix(ref _matrix);
		if (CollectionHelpers.IsNullOrEmpty(_pieces))
		{
			return copy.Multiply(_bounds);
		}
		return ComputePieceBounds(ref copy, !copy.IsFlipped());
	}

	/// <summary>
	/// Piece bounds are combined with IntersectWith, matching the rule that a point must lie in
	/// every piece; reads _pieces[0], so at least one piece is needed.
	/// </summary>
	private RectangleD ComputePieceBounds([In] ref AffineMatrix2 localToGlobal, bool addLocal)
	{
		RectangleD rect = _pieces[0].ComputeBounds(ref localToGlobal, addLocal);
		for (int i = 1; i < _pieces.Count; i++)
		{
			RectangleD a = _pieces[i].ComputeBounds(ref localToGlobal, addLocal);
			rect.IntersectWith(in a);
		}
		return rect;
	}

	public void GetMatrix(out AffineMatrix2 start)
	{
		start = _matrix;
	}

	public bool HasSameTransform([In] ref ClipRegion a)
	{
		return _matrix.HasSameTransform(ref a._matrix);
	}

	public bool HasSameTransform([In] ref AffineMatrix2 a)
	{
		return _matrix.HasSameTransform(ref a);
	}

	/// <summary>
	/// Result codes: 0 when no relation is found (this unbounded with a bounded other, different
	/// matrices, other's bounds not containing these, or unmatched pieces); 1 when both are
	/// unbounded or both hold the same pieces; 2 when this is bounded and other unbounded, or other
	/// is rect form while this has pieces or other bounds; 3 when this holds all of other's pieces
	/// in order plus extras, returned in substraction.
	/// </summary>
	public int Compare(ref RegionSnapshot state, [In] ref ClipRegion other, out ClipRegion substraction)
	{
		substraction = default(ClipRegion);

		if (!other._isBounded)
		{
			if (!_isBounded)
			{
				return 1;
			}
			return 2;
		}

		if (!(_isBounded && _matrix.HasSameTransform(ref other._matrix)))
		{
			return 0;
		}
		RectangleD otherBounds = other.GetBounds();
		RectangleD bounds = GetBoundsFor(ref state);
		if (!otherBounds.ContainsOrIsEmpty(in bounds))
		{
			return 0;
		}

		if (CollectionHelpers.IsNullOrEmpty(other._pieces))
		{
			if (!CollectionHelpers.IsNullOrEmpty(_pieces) || !_bounds.HasSameBounds(in other._bounds))
			{
				return 2;
			}
			return 1;
		}

		List<RegionPiece> subList = null;

		// Walks this region's pieces, matching other's in order with SameShape and collecting the
		// rest. Example: this [A,B,C], other [A,C]: A matches; at B one piece of this remains for
		// the one unmatched piece of other, so B is collected; C matches, giving 3 with
		// substraction [B].
		if (_pieces != other._pieces)
		{
			if (_pieces == null || _pieces.Count < other._pieces.Count)
			{
				return 0;
			}

			int j = 0;
			for (int i = 0; i < _pieces.Count; i++)
			{
				RegionPiece piece = _pieces[i];
				if (j < other._pieces.Count && other._pieces[j].SameShape(piece))
				{
					j++;
				}
				else
				{
					// Gives up once too few pieces of this remain to match the rest of other.
					if (_pieces.Count - (i + 1) < other._pieces.Count - j)
					{
						return 0;
					}
					if (subList == null)
					{
						subList = new List<RegionPiece>(_pieces.Count - other._pieces.Count);
					}
					subList.Add(piece);
				}
			}
		}

		if (subList == null)
		{
			return 1;
		}

		// substraction keeps this region's matrix and cached bounds but only the extra pieces.
		RegionSnapshot localState = default(RegionSnapshot);
		substraction.Reset(ref localState);
		substraction._matrix = _matrix;
		substraction._isBounded = _isBounded;
		substraction._bounds = _bounds;
		substraction._pieces = subList;
		return 3;
	}

	/// <summary>
	/// Rect form maps p into local space with the cached inverse and tests _bounds. Piece form
	/// first rejects by refreshed outer bounds, then the local point must lie in every piece.
	/// </summary>
	public bool ContainsPoint(ref RegionSnapshot state, Point2D p)
	{
		if (!_isBounded)
		{
			return true;
		}
		if (_bounds.IsEmpty())
		{
			return false;
		}
		if (CollectionHelpers.IsNullOrEmpty(_pieces))
		{
			// ScratchMatrix is rebuilt as the inverse of _matrix only when CachedMatrix differs,
			// so repeated queries reuse it; the same check recurs before every use below.
			if (!_matrix.HasSameTransform(ref state.CachedMatrix))
			{
				state.ScratchMatrix = _matrix;
				state.ScratchMatrix.TryInvert();
				state.CachedMatrix = _matrix;
			}
			state.ScratchMatrix.TransformPointF(p, out p);
			return _bounds.ContainsPoint(p);
		}
		if (!GetBoundsFor(ref state).ContainsPoint(p))
		{
			return false;
		}
		if (!_matrix.HasSameTransform(ref state.CachedMatrix))
		{
			state.ScratchMatrix = _matrix;
			state.ScratchMatrix.TryInvert();
			state.CachedMatrix = _matrix;
		}
		state.ScratchMatrix.TransformPointF(p, out p);
		int i = _pieces.Count;
		while (i > 0)
		{
			i--;
			if (!_pieces[i].ContainsPoint(p))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Mirrors ContainsPoint with a rectangle, but each step only checks overlap of bounding rects,
	/// so true means r meets a path rect in every piece, not that it lies inside.
	/// </summary>
	public bool ContainsRect(ref RegionSnapshot state, RectangleD r)
	{
		if (!_isBounded)
		{
			return true;
		}
		if (_bounds.IsEmpty())
		{
			return false;
		}
		if (CollectionHelpers.IsNullOrEmpty(_pieces))
		{
			if (!_matrix.HasSameTransform(ref state.CachedMatrix))
			{
				state.ScratchMatrix = _matrix;
				state.ScratchMatrix.TryInvert();
				state.CachedMatrix = _matrix;
			}
			r = state.ScratchMatrix.Multiply(r);
			return _bounds.Intersects(in r);
		}
		if (!GetBoundsFor(ref state).Intersects(in r))
		{
			return false;
		}
		if (!_matrix.HasSameTransform(ref state.CachedMatrix))
		{
			state.ScratchMatrix = _matrix;
			state.ScratchMatrix.TryInvert();
			state.CachedMatrix = _matrix;
		}
		r = state.ScratchMatrix.Multiply(r);
		int i = _pieces.Count;
		while (i > 0)
		{
			i--;
			if (!_pieces[i].ContainsRect(in r))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Does nothing for an unbounded or empty region, or when MathUtil.IsNearMinimum holds for both
	/// dx and dy. Current piece-form bounds are shifted with the matrix and stay current; otherwise
	/// only the matrix moves, since rect-form _bounds is local and stale piece bounds are
	/// recomputed later.
	/// </summary>
	public void Offset(ref RegionSnapshot state, double dx, double dy)
	{
		if (!_isBounded || _bounds.IsEmpty() || MathUtil.IsNearMinimum(dx) && MathUtil.IsNearMinimum(dy))
		{
			return;
		}
		if (!CollectionHelpers.IsNullOrEmpty(_pieces) && _matrix.HasSameTransform(ref state.CurrentMatrix))
		{
			_bounds.X += dx;
			_bounds.Y += dy;
			_matrix.Translate(dx, dy);
			state.CurrentMatrix = _matrix;
			return;
		}
		_matrix.Translate(dx, dy);
	}

	/// <summary>
	/// Prepends t to _matrix; a t for which IsFlipped() is true is ignored. A non-invertible t for
	/// an empty or unbounded region, or a non-invertible product otherwise, throws
	/// ArgumentException before _matrix changes.
	/// </summary>
	public void ApplyMatrix(ref RegionSnapshot state, [In] ref AffineMatrix2 t)
	{
		if (t.IsFlipped())
		{
			return;
		}
		if (!_isBounded || _bounds.IsEmpty())
		{
			if (!t.IsInvertible())
			{
				throw new ArgumentException();
			}
			return;
		}
		AffineMatrix2 t0 = _matrix;
		t0.PrependMatrix(ref t);
		if (!t0.IsInvertible())
		{
			throw new ArgumentException();
		}
		// If current piece bounds can be mapped by an AffineTransform2 read from t, they are
		// transformed directly and stay current; otherwise they go stale and the next GetBoundsFor
		// recomputes them.
		if (!CollectionHelpers.IsNullOrEmpty(_pieces) && _matrix.HasSameTransform(ref state.CurrentMatrix))
		{
			AffineTransform2 local = default(AffineTransform2);
			if (local.TryReadMatrix(ref t))
			{
				_bounds = local.TransformBounds(_bounds);
				state.CurrentMatrix = t0;
			}
		}
		_matrix = t0;
	}

	/// <summary>
	/// Copies each piece so edits to the clone's path lists leave the shared originals alone;
	/// additional only reserves capacity.
	/// </summary>
	private List<RegionPiece> ClonePieces(int additional)
	{
		List<RegionPiece> list = new List<RegionPiece>(_pieces.Count + additional);
		for (int i = 0; i < _pieces.Count; i++)
		{
			list.Add(new RegionPiece(_pieces[i]));
		}
		return list;
	}

	/// <summary>
	/// Narrows the region by r, given in outer coordinates. An unbounded region becomes r with an
	/// identity matrix, an empty region stays empty, and an empty r empties the region.
	/// </summary>
	public void UnionRect(ref RegionSnapshot state, in RectangleD r, IChangeListener cache)
	{
		if (!_isBounded)
		{
			_isBounded = true;
			_matrix.SetIdentity();
			_bounds = r;
			return;
		}
		if (_bounds.IsEmpty())
		{
			return;
		}
		RectangleD rect = r;
		if (rect.IsEmpty())
		{
			SetEmpty(cache);
			return;
		}
		UnionRectCore(ref state, r, ref cache, false);
	}

	/// <summary>
	/// isGlobal true means r is already in local space and needs no inverse mapping; false means r
	/// is in outer coordinates. cache is passed by reference, so a notification here also clears
	/// the caller's listener.
	/// </summary>
	private void UnionRectCore(ref RegionSnapshot state, RectangleD r, ref IChangeListener cache, bool isGlobal)
	{
		RectangleD a;
		AffineTransform2 local;
		if (CollectionHelpers.IsNullOrEmpty(_pieces))
		{
			// Rect form stays rect form when no mapping is needed or an AffineTransform2 can be
			// read from _matrix: r is then met against local _bounds directly.
			if (isGlobal || _matrix.IsFlipped())
			{
				_bounds.IntersectWith(in r);
				return;
			}
			local = default(AffineTransform2);
			if (local.TryReadMatrix(ref _matrix))
			{
				r = local.InverseTransformBounds(r);
				_bounds.IntersectWith(in r);
				return;
			}
			// Otherwise the region switches to piece form: _bounds becomes outer bounds narrowed
			// by r, the old local rect becomes the first piece, and r is added further down as a
			// mapped polygon piece.
			a = _bounds;
			_bounds = _matrix.Multiply(_bounds);
			_bounds.IntersectWith(in r);
			// An empty result leaves an empty rect-form region with an identity matrix.
			if (_bounds.IsEmpty())
			{
				_matrix.SetIdentity();
				return;
			}
			// A fresh list is made when none exists or when the current one may be shared; the
			// listener is then notified once and cleared.
			if (_pieces == null || cache != null)
			{
				_pieces = new List<RegionPiece>();
				if (cache != null)
				{
					cache.NotifyChanged();
					cache = null;
				}
			}
			_pieces.Add(new RegionPiece(in a));
			state.CurrentMatrix = _matrix;
		}
		else
		{
			// Piece form: a is r in outer coordinates, met against the refreshed outer bounds; an
			// empty result empties the region.
			a = !isGlobal ? r : _matrix.Multiply(r);
			GetBoundsFor(ref state);
			_bounds.IntersectWith(in a);
			if (_bounds.IsEmpty())
			{
				_matrix.SetIdentity();
				if (cache != null)
				{
					_pieces = null;
					cache.NotifyChanged();
					cache = null;
					return;
				}
				_pieces.Clear();
				return;
			}
			// When an AffineTransform2 can be read from _matrix, r is mapped into local space and
			// merged as a plain rect by MergeRect.
			if (!isGlobal)
			{
				local = default(AffineTransform2);
				if (local.TryReadMatrix(ref _matrix))
				{
					r = local.InverseTransformBounds(r);
					isGlobal = true;
				}
			}
			if (isGlobal)
			{
				MergeRect(in r, true, ref cache);
				return;
			}
		}
		// General matrix: r is mapped into local space as an exact polygon, and nothing is added
		// when the last piece already ends with the same path, so repeating the call changes
		// nothing.
		if (!_matrix.HasSameTransform(ref state.CachedMatrix))
		{
			state.ScratchMatrix = _matrix;
			state.ScratchMatrix.TryInvert();
			state.CachedMatrix = _matrix;
		}
		RegionPath land = new RegionPath(in r, ref state.ScratchMatrix);
		IList<RegionPath> list = _pieces[_pieces.Count - 1].GetPaths();
		if (!list[list.Count - 1].SameAs(ref land))
		{
			if (cache != null)
			{
				_pieces = ClonePieces(0);
				cache.NotifyChanged();
				cache = null;
			}
			// r becomes the polygon's local bounding rect, which MergeRect uses to drop paths that
			// miss it before the polygon piece is appended.
			r = state.ScratchMatrix.Multiply(r);
			MergeRect(in r, false, ref cache);
			_pieces.Add(new RegionPiece(ref land));
		}
	}

	/// <summary>
	/// Narrows the region by a path mapped into local space through the cached inverse. An
	/// unbounded region gets an identity matrix first and becomes bounded by the path; an empty
	/// path empties the region.
	/// </summary>
	public void UnionPath(ref RegionSnapshot state, [In] ref GeometryPath r, IChangeListener cache)
	{
		if (!_isBounded)
		{
			_matrix.SetIdentity();
		}
		else if (_bounds.IsEmpty())
		{
			return;
		}
		if (!_matrix.HasSameTransform(ref state.CachedMatrix))
		{
			state.ScratchMatrix = _matrix;
			state.ScratchMatrix.TryInvert();
			state.CachedMatrix = _matrix;
		}
		bool emptyRect;
		RegionPath land = new RegionPath(ref r, ref state.ScratchMatrix, out emptyRect);
		if (emptyRect)
		{
			SetEmpty(cache);
			return;
		}
		RectangleD rect = land.GetRect();
		if (!_isBounded)
		{
			_isBounded = true;
			_bounds = rect;
			if (_pieces == null || cache != null)
			{
				_pieces = new List<RegionPiece>();
				if (cache != null)
				{
					cache.NotifyChanged();
					cache = null;
				}
			}
			state.CurrentMatrix = _matrix;
		}
		else
		{
			// localBounds keeps the local rectangle so it can become the first piece once the region
			// switches to piece form.
			RectangleD localBounds = _bounds;
			// Rect form computes outer bounds from its local rect; piece form refreshes the cache.
			if (CollectionHelpers.IsNullOrEmpty(_pieces))
			{
				_bounds = _matrix.Multiply(_bounds);
			}
			else
			{
				GetBoundsFor(ref state);
			}
			_bounds.IntersectWith(in rect);
			if (_bounds.IsEmpty())
			{
				_matrix.SetIdentity();
				if (cache != null)
				{
					_pieces = null;
					cache.NotifyChanged();
					cache = null;
					return;
				}
				if (_pieces != null)
				{
					_pieces.Clear();
				}
				return;
			}
			if (CollectionHelpers.IsNullOrEmpty(_pieces))
			{
				if (_pieces == null || cache != null)
				{
					_pieces = new List<RegionPiece>();
					if (cache != null)
					{
						cache.NotifyChanged();
						cache = null;
					}
				}
				_pieces.Add(new RegionPiece(in localBounds));
			}
			state.CurrentMatrix = _matrix;
		}
		// An empty list takes the path as its sole piece; otherwise the path is appended after
		// MergeRect unless the last piece already ends with it.
		if (_pieces.Count == 0)
		{
			_pieces.Add(new RegionPiece(ref land));
			return;
		}
		IList<RegionPath> list = _pieces[_pieces.Count - 1].GetPaths();
		if (!list[list.Count - 1].SameAs(ref land))
		{
			if (cache != null)
			{
				_pieces = ClonePieces(0);
				cache.NotifyChanged();
				cache = null;
			}
			MergeRect(in rect, false, ref cache);
			_pieces.Add(new RegionPiece(ref land));
		}
	}

	/// <summary>
	/// Narrows this region by b. Returns false except through TryCopyFrom, which is used when this
	/// region is unbounded.
	/// </summary>
	public bool UnionRegion(ref RegionSnapshot state, [In] ref ClipRegion b, IChangeListener cache)
	{
		if (!b._isBounded)
		{
			return false;
		}
		if (!_isBounded)
		{
			return TryCopyFrom(ref state, ref b, cache);
		}
		if (_bounds.IsEmpty())
		{
			return false;
		}
		if (b._bounds.IsEmpty())
		{
			SetEmpty(cache);
			return false;
		}
		AffineMatrix2 matrix;
		RectangleD localGlb;
		AffineTransform2 prince;
		// b is in rect form. matrix is built to map b's local space into this one; when an
		// AffineTransform2 suffices, b's rect is mapped and handed to UnionRectCore as a local
		// rect instead.
		if (CollectionHelpers.IsNullOrEmpty(b._pieces))
		{
			if (_matrix.HasSameTransform(ref b._matrix))
			{
				UnionRectCore(ref state, b._bounds, ref cache, true);
				return false;
			}
			prince = default(AffineTransform2);
			if (_matrix.IsFlipped())
			{
				if (prince.TryReadMatrix(ref b._matrix))
				{
					UnionRectCore(ref state, prince.TransformBounds(b._bounds), ref cache, true);
					return false;
				}
				matrix = b._matrix;
			}
			else if (b._matrix.IsFlipped())
			{
				if (prince.TryReadMatrix(ref _matrix))
				{
					UnionRectCore(ref state, prince.InverseTransformBounds(b._bounds), ref cache, true);
					return false;
				}
				if (!_matrix.HasSameTransform(ref state.CachedMatrix))
				{
					state.ScratchMatrix = _matrix;
					state.ScratchMatrix.TryInvert();
					state.CachedMatrix = _matrix;
				}
				matrix = state.ScratchMatrix;
			}
			else
			{
				if (!_matrix.HasSameTransform(ref state.CachedMatrix))
				{
					state.ScratchMatrix = _matrix;
					state.ScratchMatrix.TryInvert();
					state.CachedMatrix = _matrix;
				}
				matrix = state.ScratchMatrix;
				matrix.AppendMatrix(ref b._matrix);
				if (prince.TryReadMatrix(ref matrix))
				{
					UnionRectCore(ref state, prince.TransformBounds(b._bounds), ref cache, true);
					return false;
				}
			}
			// localGlb is b's rect mapped into this region's local space.
			localGlb = matrix.Multiply(b._bounds);
			if (CollectionHelpers.IsNullOrEmpty(_pieces))
			{
				RectangleD localBounds = _bounds;
				_bounds = _matrix.Multiply(_bounds);
				_bounds.IntersectWith(in localGlb);
				if (_bounds.IsEmpty())
				{
					_matrix.SetIdentity();
					return false;
				}
				if (_pieces == null || cache != null)
				{
					_pieces = new List<RegionPiece>();
					if (cache != null)
					{
						cache.NotifyChanged();
						cache = null;
					}
				}
				_pieces.Add(new RegionPiece(in localBounds));
				state.CurrentMatrix = _matrix;
			}
			else
			{
				GetBoundsFor(ref state);
				// A false result from IntersectWith ends the call with no further change.
				if (!_bounds.IntersectWith(in localGlb))
				{
					return false;
				}
				if (_bounds.IsEmpty())
				{
					_matrix.SetIdentity();
					if (cache != null)
					{
						_pieces = null;
						cache.NotifyChanged();
					}
					else
					{
						_pieces.Clear();
					}
					return false;
				}
				if (cache != null)
				{
					_pieces = ClonePieces(0);
					cache.NotifyChanged();
					cache = null;
				}
			}

			// b's rect goes in as an exact polygon piece, after MergeRect drops paths that miss
			// its local bounding rect.
			RegionPath land = new RegionPath(in b._bounds, ref matrix);
			MergeRect(in localGlb, false, ref cache);
			_pieces.Add(new RegionPiece(ref land));
			return false;
		}
		// b is in piece form: this region is brought into piece form or refreshed, then b's pieces
		// are appended, since a point must lie in every piece of both.
		if (CollectionHelpers.IsNullOrEmpty(_pieces))
		{
			RectangleD glb3 = _bounds;
			_bounds = _matrix.Multiply(_bounds);
			_bounds.IntersectWith(in b._bounds);
			if (_bounds.IsEmpty())
			{
				_matrix.SetIdentity();
				return false;
			}
			if (_pieces == null || cache != null)
			{
				_pieces = new List<RegionPiece>(1 + b._pieces.Count);
				if (cache != null)
				{
					cache.NotifyChanged();
					cache = null;
				}
			}
			else if (_pieces.Capacity < _pieces.Count + b._pieces.Count)
			{
				_pieces.Capacity = _pieces.Count + b._pieces.Count;
			}
			_pieces.Add(new RegionPiece(in glb3));
			state.CurrentMatrix = _matrix;
		}
		else
		{
			GetBoundsFor(ref state);
			_bounds.IntersectWith(in b._bounds);
			if (_bounds.IsEmpty())
			{
				_matrix.SetIdentity();
				if (cache != null)
				{
					_pieces = null;
					cache.NotifyChanged();
					cache = null;
				}
				else
				{
					_pieces.Clear();
				}
				return false;
			}

			// The same list under the same matrix would only duplicate every piece, which changes
			// nothing.
			if (_pieces == b._pieces && _matrix.HasSameTransform(ref b._matrix))
			{
				return false;
			}
			if (cache != null)
			{
				_pieces = ClonePieces(b._pieces.Count);
				cache.NotifyChanged();
				cache = null;
			}
			else if (_pieces.Capacity < _pieces.Count + b._pieces.Count)
			{
				_pieces.Capacity = _pieces.Count + b._pieces.Count;
			}
		}
		// With the same matrix b's pieces are copied as they are; otherwise each is mapped into
		// local space, through an AffineTransform2 when one can be read, else through the general
		// matrix.
		if (_matrix.HasSameTransform(ref b._matrix))
		{
			for (int i = 0; i < b._pieces.Count; i++)
			{
				_pieces.Add(new RegionPiece(b._pieces[i]));
			}
		}
		else
		{
			bool applyPrince = false;
			prince = default(AffineTransform2);
			if (_matrix.IsFlipped())
			{
				matrix = b._matrix;
				applyPrince = prince.TryReadMatrix(ref b._matrix);
			}
			else if (b._matrix.IsFlipped())
			{
				// prince is read from _matrix and inverted, so it maps outer coordinates into
				// local space.
				applyPrince = prince.TryReadMatrix(ref _matrix);
				if (applyPrince)
				{
					matrix = _matrix;
					prince.TryInvert();
				}
				else
				{
					if (!_matrix.HasSameTransform(ref state.CachedMatrix))
					{
						state.ScratchMatrix = _matrix;
						state.ScratchMatrix.TryInvert();
						state.CachedMatrix = _matrix;
					}
					matrix = state.ScratchMatrix;
				}
			}
			else
			{
				if (!_matrix.HasSameTransform(ref state.CachedMatrix))
				{
					state.ScratchMatrix = _matrix;
					state.ScratchMatrix.TryInvert();
					state.CachedMatrix = _matrix;
				}
				matrix = state.ScratchMatrix;
				matrix.AppendMatrix(ref b._matrix);
				applyPrince = prince.TryReadMatrix(ref matrix);
			}

			if (applyPrince)
			{
				for (int i = 0; i < b._pieces.Count; i++)
				{
					RegionPiece land = b._pieces[i];
					_pieces.Add(RegionPiece.Transformed<AffineTransform2>(land, ref prince, land));
				}
			}
			else
			{
				for (int i = 0; i < b._pieces.Count; i++)
				{
					RegionPiece localLand = b._pieces[i];
					_pieces.Add(RegionPiece.Transformed<AffineMatrix2>(localLand, ref matrix, localLand));
				}
			}
		}

		// Paths that miss b's bounds, mapped into local space, are then dropped by MergeRect.
		if (!_matrix.HasSameTransform(ref state.CachedMatrix))
		{
			state.ScratchMatrix = _matrix;
			state.ScratchMatrix.TryInvert();
			state.CachedMatrix = _matrix;
		}
		localGlb = state.ScratchMatrix.Multiply(b._bounds);
		MergeRect(in localGlb, false, ref cache);
		return false;
	}

	/// <summary>
	/// Walks pieces from the end, narrowing each with Subtract. applyRect is honoured only for the
	/// last piece: if Subtract cannot cut it to r by rect work, a new rect piece r is appended;
	/// earlier pieces only lose paths that miss r. Runs of adjacent pieces that are each a single
	/// straight rect are folded into one by IntersectWith, and if Subtract succeeded and one such
	/// piece remains, the region returns to rect form with that local rect.
	/// </summary>
	private void MergeRect(in RectangleD r, bool applyRect, ref IChangeListener cache)
	{
		int index;
		bool extracted = false;
		RegionPiece land;
		bool localApply;
		IList<RegionPath> list;
		RectangleD t;
		t = default(RectangleD);
		UpdateScope cont;
		cont = default(UpdateScope);
		cont.Callback = cache;

		localApply = false;
		index = _pieces.Count;
		while (index > 0)
		{
			cont.Index = index = index - 1;
			land = _pieces[index];
			if (land.Subtract(in r, applyRect, ref cont, ref this))
			{
				localApply = true;
			}
			else if (applyRect)
			{
				cont.Detach(ref this);
				_pieces.Add(new RegionPiece(in r));
			}
			applyRect = false;
			// If cont cloned the list during this step, land is re-read so later edits reach the
			// clone.
			if (cache != null && cont.Callback == null)
			{
				land = _pieces[index];
			}
			list = land.GetPaths();
			RegionPath ir;
			if (list.Count == 1 && (ir = list[0]).IsStraight())
			{
				// The piece after this one was already folded into t, so the intersection replaces
				// this piece and that one is removed.
				if (extracted)
				{
					RectangleD origmt = ir.GetRect();
					t.IntersectWith(in origmt);
					cont.DetachAt(ref this, ref land);
					land.ReplaceRect(in t);
					_pieces.RemoveAt(index + 1);
				}
				else
				{
					t = ir.GetRect();
				}
				extracted = true;
			}
			else
			{
				extracted = false;
			}
			// Hands the possibly cleared listener back so a notification is not repeated.
			cache = cont.Callback;
		}
		// localApply can only be set when applyRect started true, because Subtract returns false
		// for any call made with b false.
		if (localApply && _pieces.Count == 1 && extracted)
		{
			_bounds = t;
			if (cache != null)
			{
				_pieces = null;
				cache.NotifyChanged();
				cache = null;
				return;
			}
			_pieces.Clear();
		}
	}

	/// <summary>
	/// Adds r as an alternative path to every piece. An unbounded region and an empty r leave the
	/// region unchanged, and an empty region becomes r with an identity matrix.
	/// </summary>
	public void IntersectRect(ref RegionSnapshot state, in RectangleD r, IChangeListener cache)
	{
		if (!_isBounded)
		{
			return;
		}
		RectangleD rect = r;
		if (rect.IsEmpty())
		{
			return;
		}
		if (_bounds.IsEmpty())
		{
			_matrix.SetIdentity();
			_bounds = r;
			return;
		}
		IntersectRectCore(ref state, in r, ref cache, false);
	}

	private void IntersectRectCore(ref RegionSnapshot state, in RectangleD r, ref IChangeListener cache, bool isGlobal)
	{
		RectangleD clipped;
		AffineTransform2 local;
		if (CollectionHelpers.IsNullOrEmpty(_pieces))
		{
			// Rect form with no mapping needed: a CutBy result below 2 returns early; otherwise
			// the old local rect is kept for the first piece and _bounds becomes outer bounds.
			if (isGlobal || _matrix.IsFlipped())
			{
				if (_bounds.CutBy(in r) < 2)
				{
					return;
				}
				clipped = _bounds;
				_bounds.ClipTo(in r);
				_bounds = _matrix.Multiply(_bounds);
			}
			else
			{
				local = default(AffineTransform2);
				if (local.TryReadMatrix(ref _matrix))
				{
					clipped = local.InverseTransformBounds(r);
					if (_bounds.CutBy(in clipped) < 2)
					{
						return;
					}
				}
				else
				{
					if (!_matrix.HasSameTransform(ref state.CachedMatrix))
					{
						state.ScratchMatrix = _matrix;
						state.ScratchMatrix.TryInvert();
						state.CachedMatrix = _matrix;
					}
					clipped = state.ScratchMatrix.Multiply(r);
					if (_bounds.ContainsOrIsEmpty(in clipped))
					{
						return;
					}
				}
				clipped = _bounds;
				_bounds = _matrix.Multiply(_bounds);
				_bounds.ClipTo(in r);
				// When the combined outer bounds equal r, the region becomes r in rect form under
				// an identity matrix.
				if (_bounds.HasSameBounds(in r))
				{
					_matrix.SetIdentity();
					return;
				}
			}
			if (_pieces == null || cache != null)
			{
				_pieces = new List<RegionPiece>();
				if (cache != null)
				{
					cache.NotifyChanged();
					cache = null;
				}
			}
			// The old local rect becomes the first piece, and r is added to it below as a mapped
			// polygon.
			_pieces.Add(new RegionPiece(in clipped));
			state.CurrentMatrix = _matrix;
		}
		else
		{
			// Piece form: when r can be brought into local space as a rect, plain rect work
			// suffices.
			clipped = r;
			bool globalRect = isGlobal;
			if (!globalRect)
			{
				local = default(AffineTransform2);
				if (local.TryReadMatrix(ref _matrix))
				{
					clipped = local.InverseTransformBounds(r);
					globalRect = true;
				}
			}
			GetBoundsFor(ref state);
			if (globalRect)
			{
				RectangleD current;
				if (_matrix.IsFlipped())
				{
					current = _bounds;
				}
				else
				{
					if (!_matrix.HasSameTransform(ref state.CachedMatrix))
					{
						state.ScratchMatrix = _matrix;
						state.ScratchMatrix.TryInvert();
						state.CachedMatrix = _matrix;
					}
					current = state.ScratchMatrix.Multiply(_bounds);
				}
				// If the local rect covers the region's local bounds, the region becomes that rect
				// in rect form.
				if (clipped.ContainsOrIsEmpty(in current))
				{
					_bounds = clipped;
					if (cache != null)
					{
						_pieces = null;
						cache.NotifyChanged();
						cache = null;
						return;
					}
					_pieces.Clear();
					return;
				}
				RectangleD localRect = clipped;
				if (isGlobal)
				{
					clipped = _matrix.Multiply(r);
					_bounds.ClipTo(in clipped);
				}
				else
				{
					_bounds.ClipTo(in r);
				}
				if (cache != null)
				{
					_pieces = ClonePieces(0);
					cache.NotifyChanged();
					cache = null;
				}
				// Adjacent single-rect pieces are folded together as in MergeRect, and a single
				// survivor returns the region to rect form.
				bool extracted = false;
				RectangleD combined = default(RectangleD);
				int index = _pieces.Count;
				while (index > 0)
				{
					index--;
					RegionPiece land = _pieces[index];
					// Each piece gets the local rectangle as an extra alternative path. Insert
					// drops paths that it covers.
					land.Insert(in localRect, 0);
					IList<RegionPath> list = land.GetPaths();
					RegionPath ir;
					if (list.Count == 1 && (ir = list[0]).IsStraight())
					{
						if (extracted)
						{
							clipped = ir.GetRect();
							combined.IntersectWith(in clipped);
							land.ReplaceRect(in combined);
							_pieces.RemoveAt(index + 1);
						}
						else
						{
							combined = ir.GetRect();
						}
						extracted = true;
						continue;
					}
					extracted = false;
				}
				if (_pieces.Count == 1 && extracted)
				{
					_bounds = combined;
					if (cache != null)
					{
						_pieces = null;
						cache.NotifyChanged();
						cache = null;
						return;
					}
					_pieces.Clear();
				}
				return;
			}
			_bounds.ClipTo(in r);
		}
		// General case: r becomes a local polygon added to every piece whose last path differs,
		// with UpdateScope cloning a shared list before the first edit.
		if (!_matrix.HasSameTransform(ref state.CachedMatrix))
		{
			state.ScratchMatrix = _matrix;
			state.ScratchMatrix.TryInvert();
			state.CachedMatrix = _matrix;
		}
		RegionPath added = new RegionPath(in r, ref state.ScratchMatrix);
		UpdateScope cont = default(UpdateScope);
		cont.Callback = cache;
		int i = _pieces.Count;
		while (i > 0)
		{
			i--;
			RegionPiece item = _pieces[i];
			IList<RegionPath> paths = item.GetPaths();
			RegionPath last = paths[paths.Count - 1];
			if (!last.SameAs(ref added))
			{
				item.Add(ref added, ref cont, ref this);
			}
		}
		// Passes back the listener, cleared if a clone was made.
		cache = cont.Callback;
	}

	/// <summary>
	/// Adds a path, mapped into local space, to every piece as an alternative; an unbounded region
	/// or an empty path leaves the region unchanged.
	/// </summary>
	public void IntersectPath(ref RegionSnapshot state, [In] ref GeometryPath r, IChangeListener cache)
	{
		if (!_isBounded)
		{
			return;
		}
		if (!_matrix.HasSameTransform(ref state.CachedMatrix))
		{
			state.ScratchMatrix = _matrix;
			state.ScratchMatrix.TryInvert();
			state.CachedMatrix = _matrix;
		}
		bool emptyRect;
		RegionPath land = new RegionPath(ref r, ref state.ScratchMatrix, out emptyRect);
		if (emptyRect)
		{
			return;
		}
		RectangleD rect = land.GetRect();
		if (CollectionHelpers.IsNullOrEmpty(_pieces))
		{
			// When the local rect covers the path's rect nothing changes; otherwise a single piece
			// holding the old rect and the path is built.
			if (_bounds.ContainsOrIsEmpty(in rect))
			{
				return;
			}
			RegionPiece piece = new RegionPiece(in _bounds);
			piece.AppendPath(ref land);
			_bounds = piece.GetBounds();
			if (_pieces == null || cache != null)
			{
				_pieces = new List<RegionPiece>();
				if (cache != null)
				{
					cache.NotifyChanged();
				}
			}
			_pieces.Add(piece);
			return;
		}
		GetBoundsFor(ref state);
		_bounds.ClipTo(in rect);
		UpdateScope cont = default(UpdateScope);
		cont.Callback = cache;
		int i = _pieces.Count;
		while (i > 0)
		{
			i--;
			RegionPiece item = _pieces[i];
			IList<RegionPath> paths = item.GetPaths();
			RegionPath last = paths[paths.Count - 1];
			if (!last.SameAs(ref land))
			{
				item.Add(ref land, ref cont, ref this);
			}
		}
	}

	/// <summary>
	/// An unbounded region stays unbounded, an unbounded b makes this unbounded, an empty b changes
	/// nothing, and an empty region takes b's state. Returns false except through TryCopyFrom.
	/// </summary>
	public bool IntersectRegion(ref RegionSnapshot state, [In] ref ClipRegion b, IChangeListener cache)
	{
		if (!_isBounded)
		{
			return false;
		}
		if (!b._isBounded)
		{
			Invalidate(cache);
			return false;
		}
		if (b._bounds.IsEmpty())
		{
			return false;
		}
		if (_bounds.IsEmpty())
		{
			return TryCopyFrom(ref state, ref b, cache);
		}
		AffineMatrix2 matrix;
		AffineTransform2 local;
		RectangleD rect;
		// b is in rect form: cases where an AffineTransform2 can be read go to IntersectRectCore
		// with a local rect; otherwise b's rect is added to each piece as a polygon built with
		// matrix, which maps b's local space into this one.
		if (CollectionHelpers.IsNullOrEmpty(b._pieces))
		{
			if (_matrix.HasSameTransform(ref b._matrix))
			{
				IntersectRectCore(ref state, in b._bounds, ref cache, true);
				return false;
			}
			local = default(AffineTransform2);
			if (_matrix.IsFlipped())
			{
				if (local.TryReadMatrix(ref b._matrix))
				{
					rect = local.TransformBounds(b._bounds);
					IntersectRectCore(ref state, in rect, ref cache, true);
					return false;
				}
				matrix = b._matrix;
			}
			else if (b._matrix.IsFlipped())
			{
				if (local.TryReadMatrix(ref _matrix))
				{
					rect = local.InverseTransformBounds(b._bounds);
					IntersectRectCore(ref state, in rect, ref cache, true);
					return false;
				}
				if (!_matrix.HasSameTransform(ref state.CachedMatrix))
				{
					state.ScratchMatrix = _matrix;
					state.ScratchMatrix.TryInvert();
					state.CachedMatrix = _matrix;
				}
				matrix = state.ScratchMatrix;
			}
			else
			{
				if (!_matrix.HasSameTransform(ref state.CachedMatrix))
				{
					state.ScratchMatrix = _matrix;
					state.ScratchMatrix.TryInvert();
					state.CachedMatrix = _matrix;
				}
				matrix = state.ScratchMatrix;
				matrix.AppendMatrix(ref b._matrix);
				if (local.TryReadMatrix(ref matrix))
				{
					rect = local.TransformBounds(b._bounds);
					IntersectRectCore(ref state, in rect, ref cache, true);
					return false;
				}
			}
			if (CollectionHelpers.IsNullOrEmpty(_pieces))
			{
				// If b's rect covers this region seen in b's space, the result is simply b.
				rect = matrix.Invert(_bounds);
				if (b._bounds.ContainsOrIsEmpty(in rect))
				{
					return TryCopyFrom(ref state, ref b, cache);
				}
				rect = matrix.Multiply(b._bounds);
				RectangleD localBounds = _bounds;
				_bounds = _matrix.Multiply(_bounds);
				if (_pieces == null || cache != null)
				{
					_pieces = new List<RegionPiece>();
					if (cache != null)
					{
						cache.NotifyChanged();
						cache = null;
					}
				}
				_pieces.Add(new RegionPiece(in localBounds));
				state.CurrentMatrix = _matrix;
			}
			else
			{
				GetBoundsFor(ref state);
				rect = b._matrix.Invert(_bounds);
				if (b._bounds.ContainsOrIsEmpty(in rect))
				{
					return TryCopyFrom(ref state, ref b, cache);
				}
				rect = matrix.Multiply(b._bounds);
			}
			_bounds.ClipTo(in rect);
			RegionPath added = new RegionPath(in b._bounds, ref matrix);
			UpdateScope cont = default(UpdateScope);
			cont.Callback = cache;
			int k = _pieces.Count;
			while (k > 0)
			{
				k--;
				RegionPiece item = _pieces[k];
				IList<RegionPath> paths = item.GetPaths();
				RegionPath last = paths[paths.Count - 1];
				if (!last.SameAs(ref added))
				{
					item.Add(ref added, ref cont, ref this);
				}
			}
			return false;
		}
		// b is in piece form: each existing piece is paired with each of b's pieces and the pair's
		// paths merged into one piece. As a piece needs any of its paths and a region all of its
		// pieces, this spreads the alternatives over both lists; 2 existing pieces and 3 in b give
		// 6.
		RegionPiece[] existing;
		if (CollectionHelpers.IsNullOrEmpty(_pieces))
		{
			if (!_matrix.HasSameTransform(ref state.CachedMatrix))
			{
				state.ScratchMatrix = _matrix;
				state.ScratchMatrix.TryInvert();
				state.CachedMatrix = _matrix;
			}
			rect = state.ScratchMatrix.Multiply(b._bounds);
			if (_bounds.ContainsOrIsEmpty(in rect))
			{
				return false;
			}
			if (_pieces == null || cache != null)
			{
				_pieces = new List<RegionPiece>(b._pieces.Count);
				if (cache != null)
				{
					cache.NotifyChanged();
					cache = null;
				}
			}
			else if (_pieces.Capacity < b._pieces.Count)
			{
				_pieces.Capacity = b._pieces.Count;
			}
			existing = new RegionPiece[] { new RegionPiece(in _bounds) };
			_bounds = _matrix.Multiply(_bounds);
			state.CurrentMatrix = _matrix;
		}
		else
		{
			if (_pieces == b._pieces && _matrix.HasSameTransform(ref b._matrix))
			{
				return false;
			}
			// existing holds the old pieces; the list is replaced when shared, else cleared, and
			// then refilled below.
			existing = _pieces.ToArray();
			int capacity = existing.Length <= 1 ? b._pieces.Count : existing.Length + b._pieces.Count;
			if (cache != null)
			{
				_pieces = new List<RegionPiece>(capacity);
				cache.NotifyChanged();
				cache = null;
			}
			else
			{
				_pieces.Clear();
				if (_pieces.Capacity < capacity)
				{
					_pieces.Capacity = capacity;
				}
			}
		}
		_bounds.ClipTo(in b._bounds);
		local = default(AffineTransform2);
		// type 0 merges paths unmapped under the same matrix, 1 maps b's paths with an
		// AffineTransform2, and 2 with the general matrix.
		int type;
		if (_matrix.HasSameTransform(ref b._matrix))
		{
			matrix = default(AffineMatrix2);
			type = 0;
		}
		else
		{
			if (!_matrix.HasSameTransform(ref state.CachedMatrix))
			{
				state.ScratchMatrix = _matrix;
				state.ScratchMatrix.TryInvert();
				state.CachedMatrix = _matrix;
			}
			matrix = state.ScratchMatrix;
			matrix.AppendMatrix(ref b._matrix);
			type = local.TryReadMatrix(ref matrix) ? 1 : 2;
		}
		RegionPiece merged = null;
		RectangleD combined = default(RectangleD);
		for (int i = 0; i < b._pieces.Count; i++)
		{
			RegionPiece otherPiece = b._pieces[i];
			for (int j = 0; j < existing.Length; j++)
			{
				RegionPiece piece = existing[j];
				// While more of b's pieces remain, existing[j] is replaced by a copy, so the next
				// round starts from the unmerged piece while this one is edited and kept.
				if (i + 1 < b._pieces.Count)
				{
					existing[j] = new RegionPiece(piece);
				}
				switch (type)
				{
				case 0:
					piece.AddPieces(otherPiece);
					break;
				case 1:
					piece.AddTransformed<AffineTransform2>(otherPiece, ref local, otherPiece);
					break;
				default:
					piece.AddTransformed<AffineMatrix2>(otherPiece, ref matrix, otherPiece);
					break;
				}
				IList<RegionPath> list = piece.GetPaths();
				RegionPath ir;
				// A single-rect result is folded into the first piece of the current run by
				// IntersectWith instead of being added.
				if (list.Count == 1 && (ir = list[0]).IsStraight())
				{
					if (merged != null)
					{
						rect = ir.GetRect();
						combined.IntersectWith(in rect);
						merged.ReplaceRect(in combined);
					}
					else
					{
						_pieces.Add(piece);
						combined = ir.GetRect();
						merged = piece;
					}
					continue;
				}
				_pieces.Add(piece);
				merged = null;
			}
		}
		// A single remaining rect piece returns the region to rect form.
		if (_pieces.Count == 1 && merged != null)
		{
			_bounds = combined;
			if (cache != null)
			{
				_pieces = null;
				cache.NotifyChanged();
			}
			else
			{
				_pieces.Clear();
			}
		}
		return false;
	}
}
