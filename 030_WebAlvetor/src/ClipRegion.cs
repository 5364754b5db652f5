using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Represents a two-dimensional clip region.
/// </summary>
/// <remarks>
/// A region is either unbounded or bounded. A bounded region has a bounding rectangle and, optionally, a list of
/// pieces whose segments describe the region more exactly.
/// </remarks>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct ClipRegion
{
	/// <summary>
	/// When ahtz holds for pieces, bounds are kept before transform and are mapped through it on
	/// read. Otherwise bounds cover the pieces after mapping, and they are current only while ovy
	/// reports transform equal to state.ResultTransform. A point is inside the clip only if every
	/// piece holds it, and a piece holds it if any one of its segments does.
	/// </summary>
	private Matrix transform;
	private bool bounded;
	private RectF bounds;
	/// <summary>
	/// CopyFrom and CopyStateFrom share this list by reference, so two clips can hold it. When a
	/// listener is given, the list is replaced rather than edited and the listener is told once.
	/// When none is given, the list is edited in place.
	/// </summary>
	private List<RegionNode> pieces;


	/// <summary>
	/// Creates and returns a new unbounded rectangle centered on the origin.
	/// </summary>
	public static RectF UnboundedRect() { return new RectF(-4194304.0, -4194304.0, 8388608.0, 8388608.0); }


	/// <summary>
	/// Resets the transformation state and the transformation of this clip.
	/// </summary>
	/// <param name="state">The transformation state to reset.</param>
	public void ClearClip
		(
			ref TransformState state
		)
	{
		// The cached matrices in state were derived from the old transform, so they are reset
		// together with it.
		state.InvalidateAll();
		transform.ovl();
	}


	/// <summary>
	/// Sets the clip to a bounded region consisting of a single rectangle.
	/// </summary>
	/// <param name="state">The transformation state to reset.</param>
	/// <param name="rect">The rectangle.</param>
	public void SetClipRect
		(
			ref TransformState state,
			[ImageRef, In]
			ref RectF rect
		)
	{
		state.InvalidateAll();
		transform.ovl();
		bounded = true;
		RectF copy = rect;
		if (!copy.IsEmpty())
		{
			bounds = rect;
		}
	}


	/// <summary>
	/// Sets the clip to a bounded region defined by a geometry.
	/// </summary>
	/// <param name="state">The transformation state to reset.</param>
	/// <param name="geometry">The geometry.</param>
	public void SetClipGeometry
		(
			ref TransformState state,
			[In]
			ref Geometry geometry
		)
	{
		state.InvalidateAll();
		transform.ovl();
		bounded = true;

		bool invalid;
		// bounds come from the segment even when invalid is set, but pieces are created only for a
		// valid segment.
		var segment = new PathSegment2(ref geometry, ref transform, out invalid);

		bounds = segment.GetRect();

		if (!invalid)
		{
			pieces = new List<RegionNode>();
			pieces.Add(new RegionNode(ref segment));
		}
	}


	/// <summary>
	/// Copies another clip and its transformation state into this one.
	/// </summary>
	/// <param name="state">The transformation state to copy the data to.</param>
	/// <param name="other">The clip to copy the data from.</param>
	/// <param name="otherState">The transformation state to copy the data from.</param>
	public void CopyFrom
		(
			ref TransformState state,
			[In]
			ref ClipRegion other,
			[In]
			ref TransformState otherState
		)
	{
		state = otherState;
		transform = other.transform;
		bounded = other.bounded;
		bounds = other.bounds;
		// The list is shared rather than copied, so an in-place edit made on either clip without a
		// listener shows up in both.
		pieces = other.pieces;
	}


	/// <summary>
	/// Sets the clip to a bounded region consisting of a single rectangle under a given transformation.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	/// <param name="rect">The rectangle.</param>
	/// <param name="matrix">The transformation to use.</param>
	/// <param name="listener">The listener to notify when the pieces are released, or null.</param>
	public void AssignRect
		(
			ref TransformState state,
			[ImageRef, In]
			ref RectF rect,
			[In]
			ref Matrix matrix,
			IChangeListener listener
		)
	{
		bounded = true;
		RectF copy = rect;
		// An empty rectangle gives an empty clip through owf, and matrix is then ignored.
		if (copy.IsEmpty())
		{
			transform.owf();
			bounds = default(RectF);
		}
		else
		{
			transform = matrix;
			bounds = rect;
		}

		state.ResultTransform = transform;

		// Releasing the list instead of clearing it when a listener is given leaves a list shared
		// with another clip intact.
		if (pieces != null)
		{
			if (listener != null)
			{
				pieces = null;
				listener.OnChanged();
			}
			else
			{
				pieces.Clear();
			}
		}
	}


	/// <summary>
	/// Sets the clip to a bounded region defined by a geometry under a given transformation.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	/// <param name="geometry">The geometry.</param>
	/// <param name="matrix">The transformation to use.</param>
	/// <param name="listener">The listener to notify when the pieces are released, or null.</param>
	public void AssignPath
		(
			ref TransformState state,
			[In]
			ref Geometry geometry,
			[In]
			ref Matrix matrix,
			IChangeListener listener
		)
	{
		var baseMatrix = Matrix.ovk;

		bool invalid;
		// The segment is built through Matrix.ovk. matrix only shapes the bounds, and even that is
		// skipped when IsClosed holds for it. An invalid geometry empties the clip.
		var segment = new PathSegment2(ref geometry, ref baseMatrix, out invalid);
		if (invalid)
		{
			ClearToEmpty(listener);
			return;
		}

		transform = matrix;
		bounded = true;

		bounds = segment.GetRectTransformed(ref transform, !transform.IsClosed());
		state.ResultTransform = transform;

		// A new list is needed when none exists, or when a listener signals that the current one
		// may be shared.
		if (pieces == null || listener != null)
		{
			pieces = new List<RegionNode>();
			if (listener != null) listener.OnChanged();
		}
		else
		{
			pieces.Clear();
		}

		pieces.Add(new RegionNode(ref segment));
	}


	/// <summary>
	/// Copies the state of another clip into this one.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	/// <param name="other">The clip to copy the data from.</param>
	/// <param name="listener">The listener to notify when the pieces are replaced, or null.</param>
	/// <returns>True if the pieces of this clip were replaced by a list; false otherwise.</returns>
	public bool CopyStateFrom
		(
			ref TransformState state,
			[In]
			ref ClipRegion other,
			IChangeListener listener
		)
	{
		transform = other.transform;
		bounded = other.bounded;
		bounds = other.bounds;
		state.ResultTransform = transform;

		// The same list reference means nothing to release or notify. true is returned only when
		// the reference changed to a non-null list, though the listener also hears of a change to
		// null.
		if (pieces == other.pieces) return false;
		pieces = other.pieces;
		if (listener != null) listener.OnChanged();
		return pieces != null;
	}


	/// <summary>
	/// Checks whether or not this clip has a list of pieces.
	/// </summary>
	public bool HasPieces() { return pieces != null; }


	/// <summary>
	/// Obtains the pieces that define the clip, which may be null.
	/// </summary>
	public IList<RegionNode> GetPieces() { return pieces; }


	/// <summary>
	/// Checks whether or not this region is completely empty.
	/// </summary>
	public bool IsEmptyClip() { return bounded && bounds.IsEmpty(); }


	/// <summary>
	/// Checks whether or not this region is unbounded.
	/// </summary>
	public bool IsUnbounded() { return !bounded; }


	/// <summary>
	/// Sets the clip to an empty region.
	/// </summary>
	/// <param name="listener">The listener to notify when the pieces are released, or null.</param>
	public void ClearToEmpty
		(
			IChangeListener listener
		)
	{
		transform.owf();

		bounded = true;
		bounds = default(RectF);
		if (pieces != null)
		{
			if (listener != null)
			{
				pieces = null;
				listener.OnChanged();
			}
			else
			{
				pieces.Clear();
			}
		}
	}


	/// <summary>
	/// Sets the clip to an unbounded region.
	/// </summary>
	/// <param name="listener">The listener to notify when the pieces are released, or null.</param>
	public void ResetToUnbounded
		(
			IChangeListener listener
		)
	{
		// Bounds and transform are left as they are. With bounded false, GetBounds and
		// GetRawBounds report UnboundedRect instead.
		bounded = false;

		if (pieces != null)
		{
			if (listener != null)
			{
				pieces = null;
				listener.OnChanged();
			}
			else
			{
				pieces.Clear();
			}
		}
	}


	/// <summary>
	/// Recomputes the bounds from the pieces if the transformation differs from the last one used.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	public void RefreshBounds
		(
			ref TransformState state
		)
	{
		// Without pieces, bounds are kept before transform and never need refreshing. An unbounded
		// or empty clip has nothing to recompute, and a transform that still matches
		// ResultTransform means bounds are current.
		if (ListUtil.ahtz(pieces)) return;

		if (!bounded || bounds.IsEmpty()) return;
		if (transform.ovy(ref state.ResultTransform)) return;

		bounds = ComputePiecesBounds(ref transform, !transform.IsClosed());
		state.ResultTransform = transform;
	}


	/// <summary>
	/// Obtains the bounding rectangle of the clip.
	/// </summary>
	public RectF GetBounds()
	{
		if (!bounded) return UnboundedRect();
		if (bounds.IsEmpty()) return bounds;
		// Without pieces the stored bounds come before transform, so they are mapped. With pieces
		// they are returned as stored, even if out of date.
		if (!bounds.IsEmpty() && ListUtil.ahtz(pieces)) return transform.ApplyTransform(bounds);
		return bounds;
	}


	/// <summary>
	/// Obtains the stored bounding rectangle of the clip without transforming it.
	/// </summary>
	public RectF GetRawBounds()
	{
		// Unlike GetBounds, no mapping is applied, so without pieces the result is in the space
		// before transform.
		if (bounded) return bounds;
		return UnboundedRect();
	}


	/// <summary>
	/// Obtains the bounding rectangle of this clip, recomputing it from the pieces when needed.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	public RectF ComputeBounds(ref TransformState state)
	{
		if (!bounded) return UnboundedRect();
		if (bounds.IsEmpty()) return bounds;
		if (ListUtil.ahtz(pieces)) return transform.ApplyTransform(bounds);

		// Recomputes only when ovy says transform differs from ResultTransform, then records
		// transform so that the next call skips the work.
		if (!transform.ovy(ref state.ResultTransform))
		{
			bounds = ComputePiecesBounds(ref transform, !transform.IsClosed());
			state.ResultTransform = transform;
		}
		return bounds;
	}


	/// <summary>
	/// Obtains the bounding rectangle of this clip in relation to a transformation matrix.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	/// <param name="matrix">The matrix to use while determining the bounding rectangle.</param>
	public RectF ComputeBoundsWithTransform
		(
			ref TransformState state,
			[In]
			ref Matrix matrix
		)
	{
		if (!bounded) return UnboundedRect();

		if (bounds.IsEmpty()) return bounds;

		// When IsClosed holds for matrix, this matches ComputeBounds, including its caching in
		// state.
		if (matrix.IsClosed()) return ComputeBounds(ref state);

		if (transform.IsClosed())
		{
			if (ListUtil.ahtz(pieces))
			{
				return matrix.ApplyTransform(bounds);
			}

			return ComputePiecesBounds(ref matrix, true);
		}

		// Otherwise the pieces go through matrix combined with transform by owt.
		Matrix combined = matrix;
		combined.owt(ref transform);

		if (ListUtil.ahtz(pieces)) return combined.ApplyTransform(bounds);
		return ComputePiecesBounds(ref combined, !combined.IsClosed());
	}


	/// <summary>
	/// Combines the bounding rectangles of the pieces that define this clip.
	/// </summary>
	/// <param name="matrix">The transformation matrix.</param>
	/// <param name="transformed">True if the pieces are to be transformed by the matrix.</param>
	private RectF ComputePiecesBounds
		(
			[In]
			ref Matrix matrix,
			bool transformed
		)
	{
		// The region is the intersection of its pieces, so their bounds are intersected. Example:
		// (0,0,10,10) and (5,0,10,10) give (5,0,5,10). This indexes pieces[0], so it is reached
		// only once the ahtz check has failed.
		RectF result = pieces[0].GetBoundsTransformed(ref matrix, transformed);

		for (int i=1; i<pieces.Count; i++)
		{
			RectF pieceBounds = pieces[i].GetBoundsTransformed(ref matrix, transformed);
			result.Intersect(ref pieceBounds);
		}

		return result;
	}


	/// <summary>
	/// Retrieves the matrix that this clip is using.
	/// </summary>
	/// <param name="matrix">The received matrix.</param>
	public void GetTransform
		(
			out Matrix matrix
		)
	{
		matrix = transform;
	}


	/// <summary>
	/// Checks whether or not this instance uses the same matrix as another clip.
	/// </summary>
	/// <param name="other">The other clip.</param>
	public bool HasSameTransform
		(
			[In]
			ref ClipRegion other
		)
	{
		return transform.ovy(ref other.transform);
	}


	/// <summary>
	/// Checks whether or not this instance uses a given matrix.
	/// </summary>
	/// <param name="matrix">The other matrix.</param>
	public bool HasSameTransform
		(
			[In]
			ref Matrix matrix
		)
	{
		return transform.ovy(ref matrix);
	}


	/// <summary>
	/// Compares this clip with another one and finds the pieces of this clip that the other one lacks.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	/// <param name="other">The other clip.</param>
	/// <param name="difference">The received difference, if any.</param>
	/// <returns>0 if no relation could be established, 1 if they are the same, 2 if the other one is larger, or
	/// 3 if the result is the difference between the two.</returns>
	public int CompareClip
		(
			ref TransformState state,
			[In]
			ref ClipRegion other,
			out ClipRegion difference
		)
	{
		difference = default(ClipRegion);

		if (!other.bounded)
		{
			if (!bounded) return 1;
			return 2;
		}

		// A relation is sought only under matching transforms; otherwise the result is 0.
		if (!bounded || !transform.ovy(ref other.transform)) return 0;

		RectF otherBounds = other.GetBounds();
		RectF ownBounds = ComputeBounds(ref state);
		// This clip must lie inside the other clip's bounds for any relation to hold.
		if (!otherBounds.ContainsRectOrEmpty(ref ownBounds)) return 0;

		// The other clip is a plain rectangle. It is the same only if this clip also lacks pieces
		// and has equal bounds; otherwise it is larger.
		if (ListUtil.ahtz(other.pieces))
		{
			if (!ListUtil.ahtz(pieces) || !bounds.EqualsRect(ref other.bounds))
			{
				return 2;
			}
			return 1;
		}

		List<RegionNode> extra = null;

		if (pieces != other.pieces)
		{
			if (pieces == null || pieces.Count < other.pieces.Count)
			{
				return 0;
			}

			// The other clip's pieces must appear among this clip's pieces in the same order.
			// Every piece found between or after them is collected as extra.
			int matched = 0;
			for (int i=0; i<pieces.Count; i++)
			{
				RegionNode node = pieces[i];

				// Every piece of the other clip has to be a piece of this one
				if (matched < other.pieces.Count && other.pieces[matched].IsSameAs(node))
				{
					matched++;
					continue;
				}

				// If fewer pieces remain after i than the other clip still has unmatched, the
				// order can't be met. Example: with 5 pieces here and 3 there, a mismatch at i = 2
				// with none matched leaves 2 < 3, so the result is 0.
				if (pieces.Count - (i+1) < other.pieces.Count - matched)
				{
					return 0;
				}
				// Once every match is found, the extras number exactly the difference in counts.
				if (extra == null) extra = new List<RegionNode>(pieces.Count - other.pieces.Count);
				extra.Add(node);
			}
		}

		// An identical list, or a full match with nothing left over, counts as the same clip.
		if (extra == null) return 1;

		// The difference keeps this clip's transform and bounds but holds only the extra pieces.
		// Those nodes are the same objects as in this clip's list, not copies.
		TransformState scratch = default(TransformState);
		difference.ClearClip(ref scratch);
		difference.transform = transform;
		difference.bounded = bounded;
		difference.bounds = bounds;
		difference.pieces = extra;
		return 3;
	}


	/// <summary>
	/// Checks whether or not this clip contains a given point.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	/// <param name="point">The point to check.</param>
	/// <returns>True if this clip contains <em>point</em>; false otherwise.</returns>
	public bool ContainsPoint
		(
			ref TransformState state,
			Point point
		)
	{
		if (!bounded) return true;
		if (bounds.IsEmpty()) return false;

		if (ListUtil.ahtz(pieces))
		{
			// WorkTransform is derived from transform through owg and cached. SourceTransform
			// records its source, so the derivation is repeated only when transform changes.
			if (!transform.ovy(ref state.SourceTransform))
			{
				state.WorkTransform = transform;
				state.WorkTransform.owg();
				state.SourceTransform = transform;
			}
			// The point is mapped into the space of bounds, which without pieces comes before
			// transform.
			state.WorkTransform.owa(point, out point);

			return bounds.ContainsPoint(point);
		}

		// The mapped bounds give a quick reject before the pieces are tested.
		if (!ComputeBounds(ref state).ContainsPoint(point)) return false;

		if (!transform.ovy(ref state.SourceTransform))
		{
			state.WorkTransform = transform;
			state.WorkTransform.owg();
			state.SourceTransform = transform;
		}
		state.WorkTransform.owa(point, out point);

		// Every piece must hold the point; the first that doesn't ends the test.
		for (int i = pieces.Count; i > 0; /*nop*/)
		{
			i--;
			if (!pieces[i].ContainsPoint(point)) return false;
		}

		return true;
	}


	/// <summary>
	/// Checks whether or not this clip touches a given rectangle.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	/// <param name="rect">The rectangle to check.</param>
	public bool ContainsRect
		(
			ref TransformState state,
			RectF rect
		)
	{
		// This is an overlap test: it returns true when rect touches the bounds and every piece.
		if (!bounded) return true;
		if (bounds.IsEmpty()) return false;

		if (ListUtil.ahtz(pieces))
		{
			if (!transform.ovy(ref state.SourceTransform))
			{
				state.WorkTransform = transform;
				state.WorkTransform.owg();
				state.SourceTransform = transform;
			}
			rect = state.WorkTransform.ApplyTransform(rect);

			return bounds.IntersectsWith(ref rect);
		}

		if (!ComputeBounds(ref state).IntersectsWith(ref rect)) return false;

		if (!transform.ovy(ref state.SourceTransform))
		{
			state.WorkTransform = transform;
			state.WorkTransform.owg();
			state.SourceTransform = transform;
		}
		rect = state.WorkTransform.ApplyTransform(rect);

		for (int i = pieces.Count; i > 0; /*nop*/)
		{
			i--;
			// A piece counts as touched when any segment's bounding rectangle overlaps rect, so
			// polygon segments are judged by their bounds only.
			if (!pieces[i].ContainsRect(ref rect)) return false;
		}

		return true;
	}


	/// <summary>
	/// Offsets the clip region.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	/// <param name="dx">The horizontal offset.</param>
	/// <param name="dy">The vertical offset.</param>
	public void Offset
		(
			ref TransformState state,
			double dx,
			double dy
		)
	{
		if (!bounded || bounds.IsEmpty() || MathUtil.yab(dx) && MathUtil.yab(dy)) return;

		// With pieces and current bounds, bounds come after the transform and shift with it.
		// Otherwise only the transform moves: bounds without pieces are mapped on read, and bounds
		// out of step with ResultTransform are recomputed by ComputeBounds.
		if (!ListUtil.ahtz(pieces) && transform.ovy(ref state.ResultTransform))
		{
			bounds.X += dx;
			bounds.Y += dy;

			transform.owi(dx, dy);
			state.ResultTransform = transform;
		}
		else
		{
			transform.owi(dx, dy);
		}
	}


	/// <summary>
	/// Appends a transformation matrix to this clip.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	/// <param name="matrix">The transformation matrix.</param>
	/// <exception cref="ArgumentException">The resulting transformation is not valid.</exception>
	public void AppendTransform
		(
			ref TransformState state,
			[In]
			ref Matrix matrix
		)
	{
		if (matrix.IsClosed()) return;

		if (!bounded || bounds.IsEmpty())
		{
			// An unbounded or empty clip keeps its transform but still rejects a matrix for which
			// IsHidden fails.
			if (!matrix.IsHidden()) throw new ArgumentException();
			return;
		}

		Matrix combined = transform;
		combined.owu(ref matrix);

		// The check runs before anything changes, so a throw leaves the clip as it was.
		if (!combined.IsHidden()) throw new ArgumentException();

		// With pieces and current bounds, the bounds are carried over only when matrix has a
		// rectilinear form. Otherwise ResultTransform stays old, and the next ComputeBounds
		// recomputes them.
		if (!ListUtil.ahtz(pieces) && transform.ovy(ref state.ResultTransform))
		{
			Transform rectilinear;
			rectilinear = default(Transform);
			if (rectilinear.ajfb(ref matrix))
			{
				bounds = rectilinear.ajfe(bounds);
				state.ResultTransform = combined;
			}
		}

		transform = combined;
	}


	/// <summary>
	/// Returns per-node copies with room for extraCapacity more. The segment structs are copied,
	/// but their edge and point lists stay shared.
	/// </summary>
	private List<RegionNode> ClonePieces
		(
			int extraCapacity
		)
	{
		var copy = new List<RegionNode>(pieces.Count + extraCapacity);
		for (int i=0; i<pieces.Count; i++)
		{
			// Must be a copy since the memory might be shared
			copy.Add(new RegionNode(pieces[i]));
		}

		return copy;
	}


	/// <summary>
	/// Combines a rectangle into this clip.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	/// <param name="rect">The rectangle.</param>
	/// <param name="listener">The listener to notify when the pieces are replaced, or null.</param>
	public void IntersectRect
		(
			ref TransformState state,
			[ImageRef, In]
			ref RectF rect,
			IChangeListener listener
		)
	{
		// An unbounded clip becomes the rectangle itself, with owf applied to the transform.
		// Existing pieces are not touched.
		if (!bounded)
		{
			bounded = true;
			transform.owf();
			bounds = rect;
			return;
		}

		// An empty clip stays empty, and an empty rectangle empties the clip.
		if (bounds.IsEmpty()) return;
		RectF copy = rect;
		if (copy.IsEmpty())
		{
			ClearToEmpty(listener);
			return;
		}

		IntersectRectCore(ref state, rect, ref listener, false);
	}


	private void IntersectRectCore
		(
			ref TransformState state,
			RectF rect,
			ref IChangeListener listener,
			bool sameTransform
		)
	{
		// sameTransform means rect already lies in this clip's space before transform; otherwise
		// rect is in the mapped space.
		if (ListUtil.ahtz(pieces))
		{
			if (sameTransform || transform.IsClosed())
			{
				bounds.Intersect(ref rect);
				return;
			}

			// A rectilinear form of transform lets ajff bring rect back before transform while it
			// stays a plain rectangle.
			Transform rectilinear = default(Transform);
			if (rectilinear.ajfb(ref transform))
			{
				rect = rectilinear.ajff(rect);
				bounds.Intersect(ref rect);
				return;
			}

			// Otherwise the old rectangle becomes the first piece and bounds switch to the mapped
			// space. The new rectangle follows as a later piece.
			RectF previous = bounds;
			bounds = transform.ApplyTransform(bounds);
			bounds.Intersect(ref rect);

			if (bounds.IsEmpty())
			{
				transform.owf();
				return;
			}

			if (pieces == null || listener != null)
			{
				pieces = new List<RegionNode>();
				if (listener != null)
				{
					listener.OnChanged();
					listener = null;
				}
			}
			pieces.Add(new RegionNode(ref previous));
			state.ResultTransform = transform;
		}
		else
		{
			// After ComputeBounds, bounds are mapped, so a rect given in the same space is mapped
			// before it narrows them.
			RectF absolute = sameTransform ? transform.ApplyTransform(rect) : rect;
			ComputeBounds(ref state);
			bounds.Intersect(ref absolute);

			if (bounds.IsEmpty())
			{
				transform.owf();
				if (listener != null)
				{
					pieces = null;
					listener.OnChanged();
					listener = null;
				}
				else
				{
					pieces.Clear();
				}
				return;
			}

			if (!sameTransform)
			{
				Transform rectilinear = default(Transform);
				if (rectilinear.ajfb(ref transform))
				{
					rect = rectilinear.ajff(rect);
					sameTransform = true;
				}
			}

			// A rectangle in the pieces' space can be folded into the last piece by MergeRect
			// instead of being added as a polygon.
			if (sameTransform)
			{
				MergeRect(ref rect, true, ref listener);
				return;
			}
		}

		if (!transform.ovy(ref state.SourceTransform))
		{
			state.WorkTransform = transform;
			state.WorkTransform.owg();
			state.SourceTransform = transform;
		}

		// Otherwise the rectangle goes through WorkTransform as a four-corner polygon, which
		// IsRectangle does not report as a rectangle.
		PathSegment2 segment = new PathSegment2(ref rect, ref state.WorkTransform);

		var lastSegments = pieces[pieces.Count-1].GetSegments();
		// This is skipped when the last piece already ends with the same polygon, so applying one
		// clip twice doesn't grow the list.
		if (!lastSegments[lastSegments.Count-1].IsSameAs(ref segment))
		{
			if (listener != null)
			{
				pieces = ClonePieces(0);
				listener.OnChanged();
				listener = null;
			}

			// With first false, MergeRect only trims segments that miss the mapped rect and folds
			// rectangle pieces together.
			rect = state.WorkTransform.ApplyTransform(rect);
			MergeRect(ref rect, false, ref listener);

			pieces.Add(new RegionNode(ref segment));
		}
	}


	/// <summary>
	/// Combines a geometry into this clip.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	/// <param name="geometry">The geometry.</param>
	/// <param name="listener">The listener to notify when the pieces are replaced, or null.</param>
	public void IntersectPath
		(
			ref TransformState state,
			[In]
			ref Geometry geometry,
			IChangeListener listener
		)
	{
		// owf on an unbounded clip happens before WorkTransform is checked, so WorkTransform is
		// derived from the new transform.
		if (!bounded) transform.owf();
		else if (bounds.IsEmpty()) return;

		if (!transform.ovy(ref state.SourceTransform))
		{
			state.WorkTransform = transform;
			state.WorkTransform.owg();
			state.SourceTransform = transform;
		}

		bool invalid;
		// The path is built into the pieces' space through WorkTransform, and its bounds serve as
		// rect.
		var segment = new PathSegment2(ref geometry, ref state.WorkTransform, out invalid);
		if (invalid)
		{
			ClearToEmpty(listener);
			return;
		}

		RectF rect = segment.GetRect();

		if (!bounded)
		{
			bounded = true;
			bounds = rect;
			if (pieces == null || listener != null)
			{
				pieces = new List<RegionNode>();
				if (listener != null)
				{
					listener.OnChanged();
					listener = null;
				}
			}

			state.ResultTransform = transform;
		}
		else
		{
			// As for a rectangle: the old bounds become the first piece, and bounds switch to the
			// mapped space.
			RectF previous = bounds;
			if (ListUtil.ahtz(pieces))
			{
				bounds = transform.ApplyTransform(bounds);
			}
			else
			{
				ComputeBounds(ref state);
			}

			bounds.Intersect(ref rect);

			if (bounds.IsEmpty())
			{
				transform.owf();
				if (listener != null)
				{
					pieces = null;
					listener.OnChanged();
					listener = null;
				}
				else if (pieces != null)
				{
					pieces.Clear();
				}
				return;
			}

			if (ListUtil.ahtz(pieces))
			{
				if (pieces == null || listener != null)
				{
					pieces = new List<RegionNode>();
					if (listener != null)
					{
						listener.OnChanged();
						listener = null;
					}
				}
				pieces.Add(new RegionNode(ref previous));
			}

			state.ResultTransform = transform;
		}

		// An empty list takes the segment directly, with nothing to compare or merge.
		if (pieces.Count == 0)
		{
			pieces.Add(new RegionNode(ref segment));
			return;
		}

		var lastSegments = pieces[pieces.Count-1].GetSegments();
		if (!lastSegments[lastSegments.Count-1].IsSameAs(ref segment))
		{
			if (listener != null)
			{
				pieces = ClonePieces(0);
				listener.OnChanged();
				listener = null;
			}

			MergeRect(ref rect, false, ref listener);
			pieces.Add(new RegionNode(ref segment));
		}
	}


	/// <summary>
	/// Combines another clip into this one.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	/// <param name="other">The other clip.</param>
	/// <param name="listener">The listener to notify when the pieces are replaced, or null.</param>
	/// <returns>True if the pieces of this clip were replaced by those of <em>other</em>; false otherwise.</returns>
	public bool IntersectClip
		(
			ref TransformState state,
			[In]
			ref ClipRegion other,
			IChangeListener listener
		)
	{
		// An unbounded other changes nothing. An unbounded clip takes the other clip's state and
		// shares its pieces.
		if (!other.bounded) return false;
		if (!bounded) return CopyStateFrom(ref state, ref other, listener);
		if (bounds.IsEmpty()) return false;
		if (other.bounds.IsEmpty())
		{
			ClearToEmpty(listener);
			return false;
		}

		// The other clip is one rectangle under its own transform. A matching or rectilinear
		// relation lets IntersectRectCore treat it as a rectangle in this clip's space.
		if (ListUtil.ahtz(other.pieces))
		{
			if (transform.ovy(ref other.transform))
			{
				IntersectRectCore(ref state, other.bounds, ref listener, true);
				return false;
			}

			Matrix relative;
			Transform rectilinear = default(Transform);
			if (transform.IsClosed())
			{
				if (rectilinear.ajfb(ref other.transform))
				{
					IntersectRectCore(ref state, rectilinear.ajfe(other.bounds), ref listener, true);
					return false;
				}
				relative = other.transform;
			}
			else if (other.transform.IsClosed())
			{
				if (rectilinear.ajfb(ref transform))
				{
					IntersectRectCore(ref state, rectilinear.ajff(other.bounds), ref listener, true);
					return false;
				}

				if (!transform.ovy(ref state.SourceTransform))
				{
					state.WorkTransform = transform;
					state.WorkTransform.owg();
					state.SourceTransform = transform;
				}
				relative = state.WorkTransform;
			}
			else
			{
				if (!transform.ovy(ref state.SourceTransform))
				{
					state.WorkTransform = transform;
					state.WorkTransform.owg();
					state.SourceTransform = transform;
				}
				relative = state.WorkTransform;
				relative.owt(ref other.transform);
				if (rectilinear.ajfb(ref relative))
				{
					IntersectRectCore(ref state, rectilinear.ajfe(other.bounds), ref listener, true);
					return false;
				}
			}

			// relative maps the other clip's rectangle into this clip's piece space, as the
			// segment built from it below shows.
			RectF otherRect = relative.ApplyTransform(other.bounds);

			if (ListUtil.ahtz(pieces))
			{
				RectF previous = bounds;
				bounds = transform.ApplyTransform(bounds);
				bounds.Intersect(ref otherRect);

				if (bounds.IsEmpty())
				{
					transform.owf();
					return false;
				}
				if (pieces == null || listener != null)
				{
					pieces = new List<RegionNode>();
					if (listener != null)
					{
						listener.OnChanged();
						listener = null;
					}
				}
				pieces.Add(new RegionNode(ref previous));
				state.ResultTransform = transform;
			}
			else
			{
				ComputeBounds(ref state);
				if (!bounds.Intersect(ref otherRect)) return false;

				if (bounds.IsEmpty())
				{
					transform.owf();
					if (listener != null)
					{
						pieces = null;
						listener.OnChanged();
					}
					else
					{
						pieces.Clear();
					}
					return false;
				}

				if (listener != null)
				{
					pieces = ClonePieces(0);
					listener.OnChanged();
					listener = null;
				}
			}

			// The other clip's rectangle becomes a polygon piece; MergeRect first trims segments
			// that miss its bounds.
			var otherSegment = new PathSegment2(ref other.bounds, ref relative);
			MergeRect(ref otherRect, false, ref listener);
			pieces.Add(new RegionNode(ref otherSegment));

			return false;
		}

		// The other clip has pieces. Copies of its nodes are appended after this clip's nodes, so
		// the region becomes the intersection of both lists.
		if (ListUtil.ahtz(pieces))
		{
			RectF previous = bounds;
			bounds = transform.ApplyTransform(bounds);
			bounds.Intersect(ref other.bounds);

			if (bounds.IsEmpty())
			{
				transform.owf();
				return false;
			}

			if (pieces == null || listener != null)
			{
				// Room for the old-bounds piece plus a copy of each of the other clip's nodes.
				pieces = new List<RegionNode>(1+other.pieces.Count);
				if (listener != null)
				{
					listener.OnChanged();
					listener = null;
				}
			}
			else if (pieces.Capacity < pieces.Count + other.pieces.Count)
			{
				pieces.Capacity = pieces.Count + other.pieces.Count;
			}

			pieces.Add(new RegionNode(ref previous));
			state.ResultTransform = transform;
		}
		else
		{
			ComputeBounds(ref state);
			bounds.Intersect(ref other.bounds);

			if (bounds.IsEmpty())
			{
				transform.owf();
				if (listener != null)
				{
					pieces = null;
					listener.OnChanged();
					listener = null;
				}
				else
				{
					pieces.Clear();
				}
				return false;
			}

			// Intersecting a clip with its own list under the same transform changes nothing.
			if (pieces == other.pieces && transform.ovy(ref other.transform)) return false;

			if (listener != null)
			{
				pieces = ClonePieces(other.pieces.Count);
				listener.OnChanged();
				listener = null;
			}
			else if (pieces.Capacity < pieces.Count + other.pieces.Count)
			{
				pieces.Capacity = pieces.Count + other.pieces.Count;
			}
		}

		// Nodes are copied, never shared, so later edits here don't reach the other clip's nodes.
		if (transform.ovy(ref other.transform))
		{
			for (int i=0; i<other.pieces.Count; i++)
				pieces.Add(new RegionNode(other.pieces[i]));
		}
		else
		{
			var rectilinearFound = false;

			Transform rectilinear = default(Transform);
			Matrix relative;
			if (transform.IsClosed())
			{
				relative = other.transform;
				rectilinearFound = rectilinear.ajfb(ref other.transform);
			}
			else if (other.transform.IsClosed())
			{
				rectilinearFound = rectilinear.ajfb(ref transform);
				if (rectilinearFound)
				{
					relative = transform;
					rectilinear.ajfi();
				}
				else
				{
					if (!transform.ovy(ref state.SourceTransform))
					{
						state.WorkTransform = transform;
						state.WorkTransform.owg();
						state.SourceTransform = transform;
					}
					relative = state.WorkTransform;
				}
			}
			else
			{
				if (!transform.ovy(ref state.SourceTransform))
				{
					state.WorkTransform = transform;
					state.WorkTransform.owg();
					state.SourceTransform = transform;
				}
				relative = state.WorkTransform;
				relative.owt(ref other.transform);
				rectilinearFound = rectilinear.ajfb(ref relative);
			}

			if (rectilinearFound)
			{
				for (int i=0; i<other.pieces.Count; i++)
				{
					var node = other.pieces[i];
					// Each node serves as its own copier. Its IPathCopier implementation forwards
					// to the PathSegment2.CopyWithTransform overload for that matrix type.
					pieces.Add(RegionNode.CloneWithMatrix<Transform>(node, ref rectilinear, node));
				}
			}
			else
			{
				for (int i=0; i<other.pieces.Count; i++)
				{
					var node = other.pieces[i];
					pieces.Add(RegionNode.CloneWithMatrix<Matrix>(node, ref relative, node));
				}
			}
		}

		if (!transform.ovy(ref state.SourceTransform))
		{
			state.WorkTransform = transform;
			state.WorkTransform.owg();
			state.SourceTransform = transform;
		}

		// The other clip's bounds are mapped into the pieces' space so that MergeRect can trim
		// segments that miss them.
		RectF absolute = state.WorkTransform.ApplyTransform(other.bounds);
		MergeRect(ref absolute, false, ref listener);
		return false;
	}


	/// <summary>
	/// Offers rect to the last piece for combining, then walks all pieces backwards. Pieces whose
	/// segments miss it are trimmed, and neighbouring single-rectangle pieces are folded together.
	/// </summary>
	private void MergeRect
		(
			[ImageRef, In]
			ref RectF rect,
			bool first,
			ref IChangeListener listener
		)
	{
		bool previousIsRect = false;
		RegionNode node;

		RectF merged;
		merged = default(RectF);

		NotifyScope scope;
		scope = default(NotifyScope);
		scope.Listener = listener;

		// Working backwards through the pieces
		bool trimmed = false;
		int i = pieces.Count;
		while (i > 0)
		{
			// SegmentIndex lets NotifyScope find this node again in the cloned list.
			scope.SegmentIndex = i = i-1;

			node = pieces[i];
			// Only the last piece may combine with rect. If it can't, rect is appended as a new
			// piece, after a detach so that a shared list stays unchanged.
			if (node.TrimSegments(ref rect, first, ref scope, ref this))
			{
				trimmed = true;
			}
			else if (first)
			{
				scope.NotifyAndDetach(ref this);
				pieces.Add(new RegionNode(ref rect));
			}
			first = false;

			// Retrieve the node again in case the list got replaced
			if (listener != null && scope.Listener == null) node = pieces[i];

			var segments = node.GetSegments();
			bool isRect = false;
			// Consecutive single-rectangle pieces become one. merged holds their running
			// intersection, the earlier node takes it, and the later node is removed. Example:
			// (0,0,10,10) before (5,5,10,10) leaves one piece (5,5,5,5).
			if (segments.Count == 1)
			{
				PathSegment2 segment = segments[0];
				if (segment.IsRectangle())
				{
					if (previousIsRect)
					{
						RectF segmentRect = segment.GetRect();
						merged.Intersect(ref segmentRect);

						// Remove the one just added and combine
						scope.NotifyAndDetachAt(ref this, ref node);
						node.ReplaceWith(ref merged);
						pieces.RemoveAt(i+1);
					}
					else
					{
						merged = segment.GetRect();
					}
					isRect = true;
				}
			}

			previousIsRect = isRect;

			// The cleared listener is handed back so that the caller doesn't notify a second time.
			listener = scope.Listener;
		}

		// A lone rectangle piece is turned back into plain bounds and the list is released. This
		// matches the no-pieces form, where bounds are kept before transform.
		if (trimmed && pieces.Count==1 && previousIsRect)
		{
			bounds = merged;
			if (listener != null)
			{
				pieces = null;
				listener.OnChanged();
				listener = null;
			}
			else pieces.Clear();
		}
	}


	/// <summary>
	/// Subtracts a rectangle from this clip.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	/// <param name="rect">The rectangle.</param>
	/// <param name="listener">The listener to notify when the pieces are replaced, or null.</param>
	public void SubtractRect
		(
			ref TransformState state,
			[ImageRef, In]
			ref RectF rect,
			IChangeListener listener
		)
	{
		// An unbounded clip or an empty rectangle leaves the clip as it is. An empty clip takes
		// the rectangle as its bounds.
		if (bounded)
		{
			RectF copy = rect;
			if (copy.IsEmpty()) return;
		}
		else return;

		if (bounds.IsEmpty())
		{
			transform.owf();
			bounds = rect;
			return;
		}

		SubtractRectCore(ref state, ref rect, ref listener, false);
	}


	private void SubtractRectCore
		(
			ref TransformState state,
			[ImageRef, In]
			ref RectF rect,
			ref IChangeListener listener,
			bool sameTransform
		)
	{
		RectF working;

		if (ListUtil.ahtz(pieces))
		{
			if (sameTransform || transform.IsClosed())
			{
				if (bounds.Subtract(ref rect) < 2) return;

				working = bounds;
				bounds.Union(ref rect);
				bounds = transform.ApplyTransform(bounds);
			}
			else
			{
				Transform rectilinear = default(Transform);
				if (rectilinear.ajfb(ref transform))
				{
					working = rectilinear.ajff(rect);

					if (bounds.Subtract(ref working) < 2) return;
				}
				else
				{
					if (!transform.ovy(ref state.SourceTransform))
					{
						state.WorkTransform = transform;
						state.WorkTransform.owg();
						state.SourceTransform = transform;
					}
					working = state.WorkTransform.ApplyTransform(rect);

					if (bounds.ContainsRectOrEmpty(ref working)) return;
				}

				// The old rectangle becomes the first piece, and bounds widen in the mapped space
				// to take in rect.
				working = bounds;
				bounds = transform.ApplyTransform(bounds);
				bounds.Union(ref rect);
				// Widened bounds equal to rect mean rect covers the clip, which is left as rect
				// alone.
				if (bounds.EqualsRect(ref rect))
				{
					transform.owf();
					return;
				}
			}

			if (pieces == null || listener != null)
			{
				pieces = new List<RegionNode>();
				if (listener != null)
				{
					listener.OnChanged();
					listener = null;
				}
			}

			pieces.Add(new RegionNode(ref working));
			state.ResultTransform = transform;
		}
		else
		{
			// Avoid matrix operations, if possible, by using the incoming rectangle without transforming it
			working = rect;

			bool mapped = sameTransform;
			if (!mapped)
			{
				Transform rectilinear = default(Transform);
				if (rectilinear.ajfb(ref transform))
				{
					working = rectilinear.ajff(rect);
					mapped = true;
				}
			}

			ComputeBounds(ref state);
			if (mapped)
			{
				RectF local;
				if (transform.IsClosed())
				{
					local = bounds;
				}
				else
				{
					if (!transform.ovy(ref state.SourceTransform))
					{
						state.WorkTransform = transform;
						state.WorkTransform.owg();
						state.SourceTransform = transform;
					}
					local = state.WorkTransform.ApplyTransform(bounds);
				}

				// When the rectangle holds the whole clip, the result is that rectangle and the
				// pieces are released.
				if (working.ContainsRectOrEmpty(ref local))
				{
					bounds = working;
					if (listener != null)
					{
						pieces = null;
						listener.OnChanged();
						listener = null;
					}
					else
					{
						pieces.Clear();
					}

					return;
				}

				// bounds are in the mapped space here, so a rect given in the same space is mapped
				// before the union.
				if (sameTransform)
				{
					working = transform.ApplyTransform(rect);
					bounds.Union(ref working);
				}
				else
				{
					bounds.Union(ref rect);
				}

				if (listener != null)
				{
					pieces = ClonePieces(0);
					listener.OnChanged();
					listener = null;
				}

				var previousIsRect = false;
				RectF merged;
				merged = default(RectF);

				int i = pieces.Count;
				while (i > 0)
				{
					i--;
					RegionNode node = pieces[i];

					// Each node takes rect as one more rectangle segment, unless a rectangle
					// segment already holds it.
					node.SubtractBounds(ref rect, 0);

					var segments = node.GetSegments();
					if (segments.Count == 1)
					{
						PathSegment2 segment = segments[0];
						if (segment.IsRectangle())
						{
							if (previousIsRect)
							{
								working = segment.GetRect();
								merged.Intersect(ref working);

								// Remove the one just added and combine
								node.ReplaceWith(ref merged);
								pieces.RemoveAt(i+1);
							}
							else
							{
								merged = segment.GetRect();
							}
							previousIsRect = true;

							continue;
						}
					}
					previousIsRect = false;
				}

				// A lone rectangle node collapses back into plain bounds.
				if (pieces.Count==1 && previousIsRect)
				{
					bounds = merged;
					if (listener != null)
					{
						pieces = null;
						listener.OnChanged();
						listener = null;
					}
					else pieces.Clear();
				}
				return;
			}

			bounds.Union(ref rect);
		}

		if (!transform.ovy(ref state.SourceTransform))
		{
			state.WorkTransform = transform;
			state.WorkTransform.owg();
			state.SourceTransform = transform;
		}

		PathSegment2 subtracted = new PathSegment2(ref rect, ref state.WorkTransform);

		NotifyScope scope = default(NotifyScope);
		scope.Listener = listener;

		int k = pieces.Count;
		while (k > 0)
		{
			k--;
			RegionNode current = pieces[k];
			var currentSegments = current.GetSegments();
			PathSegment2 last = currentSegments[currentSegments.Count-1];
			// A node whose last segment is already this polygon is left alone, so repeats don't
			// pile up.
			if (!last.IsSameAs(ref subtracted))
				current.SubtractSegment(ref subtracted, ref scope, ref this);
		}

		listener = scope.Listener;
	}


	/// <summary>
	/// Subtracts a geometry from this clip.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	/// <param name="geometry">The geometry.</param>
	/// <param name="listener">The listener to notify when the pieces are replaced, or null.</param>
	public void SubtractPath
		(
			ref TransformState state,
			[In]
			ref Geometry geometry,
			IChangeListener listener
		)
	{
		if (!bounded) return;

		if (!transform.ovy(ref state.SourceTransform))
		{
			state.WorkTransform = transform;
			state.WorkTransform.owg();
			state.SourceTransform = transform;
		}

		bool invalid;
		var segment = new PathSegment2(ref geometry, ref state.WorkTransform, out invalid);
		if (invalid) return;

		RectF rect = segment.GetRect();

		// Without pieces, a path inside the bounds changes nothing. Otherwise one node holds the
		// old rectangle and the path as two segments, and bounds become their union.
		if (ListUtil.ahtz(pieces))
		{
			if (bounds.ContainsRectOrEmpty(ref rect)) return;

			var node = new RegionNode(ref bounds);
			node.AppendSegment(ref segment);
			bounds = node.GetBounds();

			if (pieces == null || listener != null)
			{
				pieces = new List<RegionNode>();
				if (listener != null) listener.OnChanged();
			}
			pieces.Add(node);
		}
		else
		{
			ComputeBounds(ref state);
			bounds.Union(ref rect);

			var scope = default(NotifyScope);
			scope.Listener = listener;

			// Backwards search so that replaced lists keep their indices
			int k = pieces.Count;
			while (k > 0)
			{
				k--;
				var current = pieces[k];
				var segments = current.GetSegments();
				var last = segments[segments.Count-1];
				if (!last.IsSameAs(ref segment))
					current.SubtractSegment(ref segment, ref scope, ref this);
			}
		}
	}


	/// <summary>
	/// Subtracts another clip from this one.
	/// </summary>
	/// <param name="state">The transformation state.</param>
	/// <param name="other">The other clip.</param>
	/// <param name="listener">The listener to notify when the pieces are replaced, or null.</param>
	/// <returns>True if the pieces of this clip were replaced by those of <em>other</em>; false otherwise.</returns>
	public bool SubtractClip
		(
			ref TransformState state,
			[In]
			ref ClipRegion other,
			IChangeListener listener
		)
	{
		// An unbounded clip stays unbounded, and an unbounded other makes this clip unbounded. An
		// empty other changes nothing, and an empty clip takes the other clip's state.
		if (!bounded) return false;

		if (!other.bounded)
		{
			ResetToUnbounded(listener);
			return false;
		}

		if (other.bounds.IsEmpty()) return false;
		if (bounds.IsEmpty()) return CopyStateFrom(ref state, ref other, listener);

		if (ListUtil.ahtz(other.pieces))
		{
			if (transform.ovy(ref other.transform))
			{
				SubtractRectCore(ref state, ref other.bounds, ref listener, true);
				return false;
			}

			Matrix relative;
			Transform rectilinear = default(Transform);
			RectF mapped;
			if (transform.IsClosed())
			{
				if (rectilinear.ajfb(ref other.transform))
				{
					mapped = rectilinear.ajfe(other.bounds);
					SubtractRectCore(ref state, ref mapped, ref listener, true);
					return false;
				}
				relative = other.transform;
			}
			else if (other.transform.IsClosed())
			{
				if (rectilinear.ajfb(ref transform))
				{
					mapped = rectilinear.ajff(other.bounds);
					SubtractRectCore(ref state, ref mapped, ref listener, true);
					return false;
				}

				if (!transform.ovy(ref state.SourceTransform))
				{
					state.WorkTransform = transform;
					state.WorkTransform.owg();
					state.SourceTransform = transform;
				}
				relative = state.WorkTransform;
			}
			else
			{
				if (!transform.ovy(ref state.SourceTransform))
				{
					state.WorkTransform = transform;
					state.WorkTransform.owg();
					state.SourceTransform = transform;
				}
				relative = state.WorkTransform;
				relative.owt(ref other.transform);
				if (rectilinear.ajfb(ref relative))
				{
					mapped = rectilinear.ajfe(other.bounds);
					SubtractRectCore(ref state, ref mapped, ref listener, true);
					return false;
				}
			}

			RectF otherRect;
			if (ListUtil.ahtz(pieces))
			{
				otherRect = relative.ApplyInverseTransform(bounds);
				// When this clip lies within the other clip's rectangle, the result is the other
				// clip itself.
				if (other.bounds.ContainsRectOrEmpty(ref otherRect)) return CopyStateFrom(ref state, ref other, listener);

				otherRect = relative.ApplyTransform(other.bounds);

				RectF previous = bounds;
				bounds = transform.ApplyTransform(bounds);
				if (pieces == null || listener != null)
				{
					pieces = new List<RegionNode>();
					if (listener != null)
					{
						listener.OnChanged();
						listener = null;
					}
				}
				pieces.Add(new RegionNode(ref previous));
				state.ResultTransform = transform;
			}
			else
			{
				ComputeBounds(ref state);

				otherRect = other.transform.ApplyInverseTransform(bounds);
				if (other.bounds.ContainsRectOrEmpty(ref otherRect)) return CopyStateFrom(ref state, ref other, listener);

				otherRect = relative.ApplyTransform(other.bounds);
			}

			bounds.Union(ref otherRect);

			var otherSegment = new PathSegment2(ref other.bounds, ref relative);

			var scope = default(NotifyScope);
			scope.Listener = listener;

			// Backwards search so that replaced lists keep their indices
			int k = pieces.Count;
			while (k > 0)
			{
				k--;
				var current = pieces[k];
				var segments = current.GetSegments();
				var last = segments[segments.Count-1];
				if (!last.IsSameAs(ref otherSegment))
					current.SubtractSegment(ref otherSegment, ref scope, ref this);
			}
			return false;
		}

		RegionNode[] originals;
		if (ListUtil.ahtz(pieces))
		{
			if (!transform.ovy(ref state.SourceTransform))
			{
				state.WorkTransform = transform;
				state.WorkTransform.owg();
				state.SourceTransform = transform;
			}
			RectF absolute = state.WorkTransform.ApplyTransform(other.bounds);
			if (bounds.ContainsRectOrEmpty(ref absolute)) return false;

			if (pieces == null || listener != null)
			{
				pieces = new List<RegionNode>(other.pieces.Count);
				if (listener != null)
				{
					listener.OnChanged();
					listener = null;
				}
			}
			else if (pieces.Capacity < other.pieces.Count)
			{
				pieces.Capacity = other.pieces.Count;
			}

			// The plain rectangle becomes the only original node.
			originals = new RegionNode[] { new RegionNode(ref bounds) };
			bounds = transform.ApplyTransform(bounds);
			state.ResultTransform = transform;
		}
		else
		{
			if (pieces == other.pieces && transform.ovy(ref other.transform)) return false;

			// originals is a snapshot, because pieces is cleared or replaced below and then
			// rebuilt.
			originals = pieces.ToArray();

			var capacity = originals.Length<=1 ? other.pieces.Count : originals.Length + other.pieces.Count;
			if (listener != null)
			{
				pieces = new List<RegionNode>(capacity);
				listener.OnChanged();
				listener = null;
			}
			else
			{
				pieces.Clear();
				if (pieces.Capacity < capacity)
				{
					pieces.Capacity = capacity;
				}
			}
		}

		bounds.Union(ref other.bounds);

		int mode;	// 0 means same transformation, 1 means rectilinear mapping, 2 means general matrix
		Transform rectilinearMap = default(Transform);
		Matrix relativeMap;
		if (transform.ovy(ref other.transform))
		{
			relativeMap = default(Matrix);
			mode = 0;
		}
		else
		{
			if (!transform.ovy(ref state.SourceTransform))
			{
				state.WorkTransform = transform;
				state.WorkTransform.owg();
				state.SourceTransform = transform;
			}
			relativeMap = state.WorkTransform;
			relativeMap.owt(ref other.transform);
			mode = rectilinearMap.ajfb(ref relativeMap) ? 1 : 2;
		}

		RegionNode lastRectNode = null;
		RectF merged = default(RectF);

		// Every original node is merged with every piece of the other clip. So n originals and m
		// pieces give up to n × m nodes, for example 2 × 3 = 6.
		for (int k=0; k<other.pieces.Count; k++)
		{
			RegionNode subtrahend = other.pieces[k];

			for (int j=0; j<originals.Length; j++)
			{
				RegionNode node = originals[j];

				// Keep an untouched copy for the next piece of the other clip
				if (k + 1 < other.pieces.Count)
					originals[j] = new RegionNode(node);

				switch (mode)
				{
					case 0:
						node.MergeNode(subtrahend);
						break;
					case 1:
						node.MergeNodeWith<Transform>(subtrahend, ref rectilinearMap, subtrahend);
						break;
					default:
						node.MergeNodeWith<Matrix>(subtrahend, ref relativeMap, subtrahend);
						break;
				}

				var segments = node.GetSegments();
				if (segments.Count == 1)
				{
					PathSegment2 segment = segments[0];
					if (segment.IsRectangle())
					{
						// A single-rectangle result right after another one is folded into the
						// earlier node by intersection instead of being added.
						if (lastRectNode != null)
						{
							RectF segmentRect = segment.GetRect();
							merged.Intersect(ref segmentRect);

							lastRectNode.ReplaceWith(ref merged);
						}
						else
						{
							pieces.Add(node);
							merged = segment.GetRect();
							lastRectNode = node;
						}

						continue;
					}
				}

				pieces.Add(node);
				lastRectNode = null;
			}
		}

		// A lone rectangle node collapses back into plain bounds.
		if (pieces.Count==1 && lastRectNode != null)
		{
			bounds = merged;
			if (listener != null)
			{
				pieces = null;
				listener.OnChanged();
			}
			else pieces.Clear();
		}

		return false;
	}


	/// <summary>
	/// Holds a Kind, bounds and, for polygons, lists of edge flags and points. Null edge flags mark
	/// a plain rectangle given by bounds alone.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct PathSegment2
	{
		public PieceKind Kind;
		private RectF bounds;
		private List<Geometry.SegmentFlag> edgeTypes;
		private List<Point> points;

		/// <summary>
		/// Creates a segment from a geometry.
		/// </summary>
		/// <param name="geometry">The geometry.</param>
		/// <param name="matrix">The matrix to use.</param>
		/// <param name="invalid">Set to true if the geometry doesn't describe a valid segment.</param>
		public PathSegment2
			(
				[In]
				ref Geometry geometry,
				[In]
				ref Matrix matrix,
				out bool invalid
			)
		{
			Kind = geometry.akfz;
			bool polygonal;
			// A failed akgu gives default bounds and sets invalid; callers check invalid before
			// using the segment.
			if (!geometry.akgu(ref matrix, out edgeTypes, out points, out polygonal))
			{
				this.bounds = default(RectF);
				invalid = true;
				return;
			}

			if (polygonal)
			{
				this.bounds = default(RectF);
				var empty = default(Matrix);
				Geometry.akgp(edgeTypes, points, ref this.bounds, 0, ref empty, false);
			}
			else
			{
				this.bounds = geometry.akgp();
			}

			invalid = false;
		}


		/// <summary>
		/// Creates a rectangular segment.
		/// </summary>
		/// <param name="rect">The rectangle.</param>
		public PathSegment2
			(
				[ImageRef, In]
				ref RectF rect
			)
		{
			Kind = PieceKind.vmc;
			bounds = rect;
			edgeTypes = null;
			points = null;
		}


		/// <summary>
		/// Creates a segment from a rectangle by transforming its corners.
		/// </summary>
		/// <param name="rect">The rectangle.</param>
		/// <param name="matrix">The transformation.</param>
		public PathSegment2
			(
				[ImageRef, In]
				ref RectF rect,
				[In]
				ref Matrix matrix
			)
		{
			// Edge flags are set, so IsRectangle is false even though the shape came from a
			// rectangle. Corners go (X,Y), (X+W,Y), (X+W,Y+H), (X,Y+H), and bounds start at the
			// first corner and grow.
			Kind = PieceKind.vmd;
			bounds = default(RectF);
			matrix.owa(rect.X, rect.Y, out bounds.X, out bounds.Y);

			edgeTypes = new List<Geometry.SegmentFlag>(4);
			edgeTypes.Add(Geometry.SegmentFlag.vlp);
			edgeTypes.Add(Geometry.SegmentFlag.vlq);
			edgeTypes.Add(Geometry.SegmentFlag.vlq);
			edgeTypes.Add(Geometry.SegmentFlag.vlq | Geometry.SegmentFlag.vlt);

			points = new List<Point>(4);
			points.Add(new Point(bounds.X, bounds.Y));

			Point corner = default(Point);
			matrix.owa(rect.X + rect.Width, rect.Y, out corner.aewz, out corner.aexa);
			bounds.IncludePoint(corner);
			points.Add(corner);

			matrix.owa(rect.X + rect.Width, rect.Y + rect.Height, out corner.aewz, out corner.aexa);
			bounds.IncludePoint(corner);
			points.Add(corner);

			matrix.owa(rect.X, rect.Y + rect.Height, out corner.aewz, out corner.aexa);
			bounds.IncludePoint(corner);
			points.Add(corner);
		}


		/// <summary>
		/// Copies a segment, transforming it by a matrix.
		/// </summary>
		/// <param name="segment">The segment to copy.</param>
		/// <param name="matrix">The transformation matrix.</param>
		public static PathSegment2 CopyWithTransform
			(
				[In]
				ref PathSegment2 segment,
				[In]
				ref Matrix matrix
			)
		{
			// A plain rectangle becomes a four-corner polygon under the matrix.
			if (segment.edgeTypes == null)
			{
				return new PathSegment2(ref segment.bounds, ref matrix);
			}

			// When IsClosed holds, bounds and points are taken over unchanged. The point list is
			// then shared with the source, as the edge flags always are.
			bool done = matrix.IsClosed();

			RectF start = done ? segment.bounds : default(RectF);
			var copy = new PathSegment2(ref start);
			copy.Kind = segment.Kind;

			copy.edgeTypes = segment.edgeTypes;

			if (segment.points != null)
			{
				if (done)
				{
					copy.points = segment.points;
				}
				else
				{
					copy.points = new List<Point>(segment.points.Count);
					for (int i=0; i<segment.points.Count; i++)
					{
						Point point = segment.points[i];
						matrix.owa(point, out point);
						// The first point sets the bounds rather than widening the default
						// rectangle.
						if (i > 0) copy.bounds.IncludePoint(point);
						else copy.bounds.SetFromPoint(point);

						copy.points.Add(point);
					}
				}
			}
			return copy;
		}


		/// <summary>
		/// Copies a segment, transforming it by a rectilinear transformation.
		/// </summary>
		/// <param name="segment">The segment to copy.</param>
		/// <param name="mapping">The rectilinear transformation.</param>
		public static PathSegment2 CopyWithTransform
			(
				[In]
				ref PathSegment2 segment,
				[In]
				ref Transform mapping
			)
		{
			PathSegment2 copy;
			// A rectilinear mapping carries bounds over directly. The lists are copied with
			// GetRange, so they are not shared.
			RectF mappedBounds = mapping.ajfe(segment.bounds);
			copy = new PathSegment2(ref mappedBounds);
			copy.Kind = segment.Kind;

			if (segment.edgeTypes != null)
			{
				copy.edgeTypes = segment.edgeTypes.GetRange(0, segment.edgeTypes.Count);
			}

			if (segment.points != null)
			{
				if (mapping.IsClosed())
				{
					copy.points = segment.points.GetRange(0, segment.points.Count);
				}
				else
				{
					copy.points = new List<Point>(segment.points.Count);
					for (int i=0; i<segment.points.Count; i++)
					{
						Point point = segment.points[i];
						mapping.duz(point, out point);
						copy.points.Add(point);
					}
				}
			}
			return copy;
		}


		public bool IsRectangle()
		{
			return edgeTypes == null;
		}


		public IList<Geometry.SegmentFlag> GetEdgeTypes()
		{
			return edgeTypes;
		}


		public IList<Point> GetPoints()
		{
			return points;
		}


		public RectF GetRect()
		{
			return bounds;
		}


		/// <summary>
		/// Obtains the bounding rectangle of the segment under a transformation.
		/// </summary>
		/// <param name="matrix">The transformation matrix.</param>
		/// <param name="transformed">True if the segment is to be transformed by the matrix.</param>
		public RectF GetRectTransformed
			(
				[In]
				ref Matrix matrix,
				bool transformed
			)
		{
			if (!transformed) return bounds;

			if (edgeTypes == null) return matrix.ApplyTransform(bounds);

			RectF result = default(RectF);
			Geometry.akgp(edgeTypes, points, ref result, 0, ref matrix, transformed);
			return result;
		}


		/// <summary>
		/// Checks whether two segments have the same bounds, kind, edges and points.
		/// </summary>
		public bool IsSameAs
			(
				[In]
				ref PathSegment2 other
			)
		{
			// Both edge lists must be null, or both non-null with equal counts, alongside equal
			// bounds and Kind. Points are then compared exactly, with no tolerance.
			if (!(bounds.EqualsRect(ref other.bounds) &&
					((edgeTypes == null || other.edgeTypes == null ? edgeTypes==null && other.edgeTypes==null : edgeTypes.Count == other.edgeTypes.Count) &&
					Kind == other.Kind)))
				return false;

			if (edgeTypes != null)
			{
				int i = points.Count;
				while (i > 0)
				{
					i--;
					Point point = points[i];
					Point otherPoint = other.points[i];
					if (point.aewz != otherPoint.aewz ||
							point.aexa != otherPoint.aexa)
					{
						return false;
					}
					if (edgeTypes[i] != other.edgeTypes[i]) return false;
				}
			}

			return true;
		}


		public bool ContainsPoint
			(
				Point point
			)
		{
			// The bounds reject first; a polygon is then tested by akhx with its Kind.
			return bounds.ContainsPoint(point) && (edgeTypes == null ||
					Geometry.akhx(point, Kind, edgeTypes, points, 0));
		}
	}


	/// <summary>
	/// One piece of a clip: a union of segments, with bounds covering them all. It implements
	/// IPathCopier for both matrix types so that a node can pass itself as the copier.
	/// </summary>
	internal sealed class RegionNode :
		IPathCopier<Matrix>,
		IPathCopier<Transform>
	{
		private RectF bounds;
		private List<PathSegment2> segments;

		private RegionNode(){}

		public RegionNode
			(
				[In]
				ref PathSegment2 segment
			)
		{
			bounds = segment.GetRect();
			segments = new List<PathSegment2>();
			segments.Add(segment);
		}


		public RegionNode
			(
				[ImageRef, In]
				ref RectF rect
			)
		{
			bounds = rect;
			segments = new List<PathSegment2>();
			segments.Add(new PathSegment2(ref rect));
		}


		/// <summary>
		/// The segment list is new, but each segment's edge and point lists stay shared with other.
		/// </summary>
		public RegionNode
			(
				RegionNode other
			)
		{
			bounds = other.bounds;

			segments = new List<PathSegment2>(other.segments.Count);
			for (int i=0; i<other.segments.Count; i++)
				segments.Add(other.segments[i]);
		}


		public static RegionNode CloneWithMatrix<MatrixT>
				(RegionNode other, [In] ref MatrixT matrix, IPathCopier<MatrixT> copier)
					where MatrixT : struct, IPageGeometry
		{
			var clone = new RegionNode();

			// Apply the transformation to each segment
			clone.segments = new List<PathSegment2>(other.segments.Count);
			for (int i=0; i<other.segments.Count; i++)
			{
				PathSegment2 segment = other.segments[i];
				segment = copier.Copy(ref segment, ref matrix);
				if (i > 0)
				{
					RectF segmentRect = segment.GetRect();
					clone.bounds.Union(ref segmentRect);
				}
				else clone.bounds = segment.GetRect();

				clone.segments.Add(segment);
			}

			return clone;
		}


		/// <summary>
		/// Obtains the node's segment list.
		/// </summary>
		public IList<PathSegment2> GetSegments()
		{
			return segments;
		}


		public RectF GetBounds()
		{
			return bounds;
		}


		public RectF GetBoundsTransformed
			(
				[In]
				ref Matrix matrix,
				bool transformed
			)
		{
			if (!transformed) return bounds;

			// A node is the union of its segments, so their bounds are united.
			RectF result = segments[0].GetRectTransformed(ref matrix, transformed);
			for (int i=1; i<segments.Count; i++)
			{
				RectF segmentRect = segments[i].GetRectTransformed(ref matrix, transformed);
				result.Union(ref segmentRect);
			}

			return result;
		}


		public bool IsSameAs
			(
				RegionNode other
			)
		{
			if ((object)this == (object)other) return true;

			if (!bounds.EqualsRect(ref other.bounds) ||
					segments.Count != other.segments.Count) return false;

			int i = segments.Count;
			while (i > 0)
			{
				i--;
				PathSegment2 segment = segments[i];
				PathSegment2 otherSegment = other.segments[i];
				if (!segment.IsSameAs(ref otherSegment))
					return false;
			}

			return true;
		}


		public bool ContainsPoint
			(
				Point point
			)
		{
			if (!bounds.ContainsPoint(point)) return false;

			int i = segments.Count;
			while (i > 0)
			{
				i--;
				if (segments[i].ContainsPoint(point)) return true;
			}

			return false;
		}


		/// <summary>
		/// Checks whether or not any segment of this node touches a rectangle.
		/// </summary>
		public bool ContainsRect
			(
				[ImageRef, In]
				ref RectF rect
			)
		{
			if (!bounds.IntersectsWith(ref rect)) return false;

			int i = segments.Count;
			while (i > 0)
			{
				i--;
				if (segments[i].GetRect().IntersectsWith(ref rect)) return true;
			}

			return false;
		}


		public void ReplaceWith
			(
				[In]
				ref PathSegment2 segment
			)
		{
			bounds = segment.GetRect();

			// Needs at least one segment. Only slot 0 survives, holding the new segment.
			segments.RemoveRange(1, segments.Count-1);
			segments[0] = segment;
		}


		public void ReplaceWith
			(
				[ImageRef, In]
				ref RectF rect
			)
		{
			var segment = new PathSegment2(ref rect);

			ReplaceWith(ref segment);
		}


		public void AppendSegment
			(
				[In]
				ref PathSegment2 segment
			)
		{
			segments.Add(segment);
			RectF segmentRect = segment.GetRect();
			bounds.Union(ref segmentRect);
		}


		public void AppendSegment
			(
				[ImageRef, In]
				ref RectF rect
			)
		{
			var segment = new PathSegment2(ref rect);

			AppendSegment(ref segment);
		}


		/// <summary>
		/// Attempts to combine a rectangle with the segments of this node.
		/// </summary>
		/// <param name="rect">The rectangle.</param>
		/// <param name="tryCombine">True if the rectangle may be combined with the segments.</param>
		/// <param name="scope">The notification scope used before the shared pieces are changed.</param>
		/// <param name="owner">The clip that owns this node.</param>
		/// <returns>True if the rectangle was combined with the segments; false otherwise.</returns>
		public bool TrimSegments
			(
				[ImageRef, In]
				ref RectF rect,
				bool tryCombine,
				ref NotifyScope scope,
				ref ClipRegion owner
			)
		{
			// NotifyAndDetachAt may swap node for the clone, so all edits go through node rather
			// than this.
			RegionNode node = this;
			// First pass: segments that miss rect are dropped. Any non-rectangle segment that
			// meets rect rules out combining.
			if (!tryCombine || node.segments.Count > 1)
			{
				int i = node.segments.Count;
				while (i > 0)
				{
					i--;
					PathSegment2 segment = node.segments[i];
					RectF segmentRect = segment.GetRect();
					if (!segmentRect.IntersectsWith(ref rect))
					{
						// Detach the shared pieces before removing a segment
						scope.NotifyAndDetachAt(ref owner, ref node);
						node.segments.RemoveAt(i);
					}
					else if (!segment.IsRectangle())
						tryCombine = false;
				}
			}

			// Second pass: rectangle segments are cut down to rect and removed when nothing
			// remains. A non-rectangle overlap cancels the combine.
			if (tryCombine)
			{
				int i = node.segments.Count;
				while (i > 0)
				{
					i--;
					PathSegment2 segment = node.segments[i];
					RectF segmentRect = segment.GetRect();
					if (segmentRect.Intersect(ref rect))
					{
						if (segment.IsRectangle())
						{
							// Detach the shared pieces before changing a segment
							scope.NotifyAndDetachAt(ref owner, ref node);

							if (segmentRect.IsEmpty())
							{
								node.segments.RemoveAt(i);
							}
							else
							{
								node.segments[i] = new PathSegment2(ref segmentRect);
							}
						}
						else
							tryCombine = false;
					}
				}

				if (tryCombine)
				{
					node.bounds.Intersect(ref rect);
				}
			}

			return tryCombine;
		}


		/// <summary>
		/// Adds rect as a rectangle segment unless a rectangle segment already holds it. index is a
		/// position in segments; it is shifted when earlier segments are removed so that it keeps
		/// pointing at the same segment, and it is returned.
		/// </summary>
		public int SubtractBounds
			(
				[ImageRef, In]
				ref RectF rect,
				int index
			)
		{
			RectF remaining = rect;

			int limit = segments.Count;
			int i = segments.Count;
			while (i > 0)
			{
				i--;

				PathSegment2 segment = segments[i];
				RectF segmentRect = segment.GetRect();

				// The rectangle doesn't have to be added if a rectangular segment already holds it
				if (segment.IsRectangle() && segmentRect.ContainsRectOrEmpty(ref rect))
				{
					return index;
				}

				if (limit == i+1)
				{
					limit = i;
				}

				RectF saved = remaining;
				bool skipLimit = false;
				switch (remaining.Subtract(ref segmentRect))
				{
					case 0:
						// Removing segment i moves every later segment down, so limit and index
						// follow.
						segments.RemoveAt(i);
						limit--;
						if (i < index) index--;
						skipLimit = true;
						break;
					case 1:
						if (segment.IsRectangle())
						{
							i = limit;
							skipLimit = true;
						}
						break;
				}

				if (!skipLimit && limit <= i)
					limit = i+1;

				if (!segment.IsRectangle())
				{
					remaining = saved;
				}
			}

			segments.Add(new PathSegment2(ref rect));
			bounds.Union(ref rect);
			return index;
		}


		/// <summary>
		/// Only rectangle segments count as holding rect.
		/// </summary>
		private bool IsInsideRectangle
			(
				[ImageRef, In]
				ref RectF rect
			)
		{
			int i = segments.Count;
			while (i > 0)
			{
				i--;

				PathSegment2 segment = segments[i];
				if (segment.IsRectangle())
				{
					if (segment.GetRect().ContainsRectOrEmpty(ref rect))
						return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Adds a segment to this node unless a rectangular segment already holds it, maintaining the bounds.
		/// </summary>
		public void SubtractSegment
			(
				[In]
				ref PathSegment2 segment,
				ref NotifyScope scope,
				ref ClipRegion owner
			)
		{
			RectF rect = segment.GetRect();

			if (!IsInsideRectangle(ref rect))
			{
				RegionNode node = this;

				// Detach happens before adding, so a shared list never sees the new segment.
				scope.NotifyAndDetachAt(ref owner, ref node);
				node.segments.Add(segment);

				node.bounds.Union(ref rect);
			}
		}


		/// <summary>
		/// limit marks where this node's earlier segments end. After the merge, only segments past
		/// it are checked for removal.
		/// </summary>
		public void MergeNode
			(
				RegionNode other
			)
		{
			int i;
			int limit;

			bool added = false;
			bool appended = false;

			limit = segments.Count;

			for (i=0; i<other.segments.Count; i++)
			{
				var segment = other.segments[i];
				if (segment.IsRectangle())
				{
					RectF rect = segment.GetRect();
					limit = SubtractBounds(ref rect, limit);
				}
				else
				{
					// Only the first non-rectangle segment of other is compared with this node's
					// last segment, to skip a duplicate. Once one has been appended, the rest are
					// added without checks.
					if (appended || !segments[segments.Count-1].IsSameAs(ref segment))
					{
						segments.Add(segment);

						RectF rect = segment.GetRect();
						bounds.Union(ref rect);

						added = true;
					}
					appended = true;
				}
			}

			// Drop new segments that a rectangular segment already holds
			if (added)
			{
				i = segments.Count;
				while (i > limit)
				{
					i--;
					var segment = segments[i];
					if (!segment.IsRectangle())
					{
						RectF rect = segment.GetRect();
						if (IsInsideRectangle(ref rect))
						{
							segments.RemoveAt(i);
						}
					}
				}
			}
		}


		public void MergeNodeWith<MatrixT> (RegionNode other, [In] ref MatrixT matrix, IPathCopier<MatrixT> copier)
				where MatrixT : struct, IPageGeometry
		{
			int i;
			int limit = segments.Count;

			bool added = false;
			bool appended = false;

			for (i=0; i<other.segments.Count; i++)
			{
				var segment = other.segments[i];
				// When IsEmpty holds for matrix, a rectangle segment is mapped as a rectangle and
				// folded in through SubtractBounds. Otherwise the segment is copied through copier
				// and appended.
				if (matrix.IsEmpty() && segment.IsRectangle())
				{
					RectF rect = matrix.ApplyTransform(segment.GetRect());
					limit = SubtractBounds(ref rect, limit);
				}
				else
				{
					segment = copier.Copy(ref segment, ref matrix);

					if (appended || !segments[segments.Count-1].IsSameAs(ref segment))
					{
						segments.Add(segment);

						RectF rect = segment.GetRect();
						bounds.Union(ref rect);

						added = true;
					}
					appended = true;
				}
			}

			// Drop new segments that a rectangular segment already holds
			if (added)
			{
				i = segments.Count;
				while (i > limit)
				{
					i--;
					var segment = segments[i];
					if (!segment.IsRectangle())
					{
						RectF rect = segment.GetRect();
						if (IsInsideRectangle(ref rect))
						{
							segments.RemoveAt(i);
						}
					}
				}
			}
		}


		PathSegment2 IPathCopier<Matrix>.Copy([In] ref PathSegment2 segment, [In] ref Matrix matrix)
		{
			return PathSegment2.CopyWithTransform(ref segment, ref matrix);
		}


		PathSegment2 IPathCopier<Transform>.Copy([In] ref PathSegment2 segment, [In] ref Transform matrix)
		{
			return PathSegment2.CopyWithTransform(ref segment, ref matrix);
		}
	}


	/// <summary>
	/// Carries a listener until the first change. At that point the owner's pieces are cloned, the
	/// listener is told once and then cleared, so later changes in the same pass edit the new list
	/// without further notices.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct NotifyScope
	{
		public IChangeListener Listener;
		public int SegmentIndex;

		public void NotifyAndDetach
			(
				ref ClipRegion owner
			)
		{
			if (Listener != null)
			{
				owner.pieces = owner.ClonePieces(0);
				Listener.OnChanged();
				Listener = null;
			}
		}

		public void NotifyAndDetachAt
			(
				ref ClipRegion owner,
				ref RegionNode node
			)
		{
			if (Listener != null)
			{
				owner.pieces = owner.ClonePieces(0);
				Listener.OnChanged();
				Listener = null;

				// node is swapped for its copy at SegmentIndex, so the caller keeps editing the
				// list this clip now owns.
				node = owner.pieces[SegmentIndex];
			}
		}
	}


	/// <summary>
	/// SourceTransform records the clip transform that WorkTransform was derived from by owg.
	/// ResultTransform records the transform the clip's bounds were last computed under.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct TransformState
	{
		public Matrix SourceTransform;
		public Matrix WorkTransform;
		public Matrix ResultTransform;

		/// <summary>
		/// Resets all matrices of the state.
		/// </summary>
		public void InvalidateAll()
		{
			SourceTransform.ovl();
			WorkTransform.ovl();

			ResultTransform.ovl();
		}


		/// <summary>
		/// Sets the result matrix to that of a clip region if it is bounded and not empty.
		/// </summary>
		/// <param name="region">The clip region.</param>
		public void UpdateResult
			(
				ref ClipRegion region
			)
		{
			// An unbounded or empty region leaves ResultTransform unchanged.
			if (region.bounded && !region.bounds.IsEmpty())
			{
				ResultTransform = region.transform;
			}
		}
	}


	/// <summary>
	/// Receives notification when the pieces of a clip region are released or replaced.
	/// </summary>
	internal interface IChangeListener
	{
		/// <summary>
		/// Called when the pieces of a clip region are released or replaced.
		/// </summary>
		void OnChanged();
	}


	/// <summary>
	/// Describes a convert-on-copy interface for a path segment.
	/// </summary>
	internal interface IPathCopier<TMatrix>
			where TMatrix : struct, IPageGeometry
	{
		ClipRegion.PathSegment2 Copy(
				[In]
				ref ClipRegion.PathSegment2 segment,
				[In]
				ref TMatrix matrix);
	}
}
