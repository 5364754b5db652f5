/*
 * A RegionPiece is a list of alternative paths with a combined bounding rect: a point lies in the
 * piece when any path holds it, and ContainsRect likewise succeeds when any path rect meets the
 * rect. ClipRegion edits pieces through these methods, passing an UpdateScope so a shared piece
 * list is cloned before the first change and the local piece reference is swapped for its clone.
 * Insert and Add skip a rect already covered by a straight path, while AddPieces and
 * AddTransformed merge another piece's paths and then drop new outlines a straight path covers. A
 * piece also serves as its own IPathCopier.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial struct ClipRegion
{
	internal sealed class RegionPiece : IPathCopier<AffineMatrix2>, IPathCopier<AffineTransform2>
	{
		private RectangleD _bounds;
		private List<RegionPath> _paths;

		private RegionPiece()
		{
		}

		public RegionPiece([In] ref RegionPath start)
		{
			_bounds = start.GetRect();
			_paths = new List<RegionPath>();
			_paths.Add(start);
		}

		public RegionPiece(in RectangleD start)
		{
			_bounds = start;
			_paths = new List<RegionPath>();
			_paths.Add(new RegionPath(in start));
		}

		/// <summary>
		/// Gives the copy its own path list, so adding or removing paths leaves origin alone; the
		/// RegionPath values still share their verb and point lists.
		/// </summary>
		public RegionPiece(RegionPiece origin)
		{
			_bounds = origin._bounds;
			_paths = new List<RegionPath>(origin._paths.Count);
			for (int i = 0; i < origin._paths.Count; i++)
			{
				_paths.Add(origin._paths[i]);
			}
		}

		/// <summary>
		/// Maps every path through e; bounds start from the first mapped rect and each further rect
		/// is combined in with ClipTo.
		/// </summary>
		public static RegionPiece Transformed<MatrixT>(RegionPiece a, [In] ref MatrixT b, IPathCopier<MatrixT> e) where MatrixT : struct, IGeometry
		{
			RegionPiece subList = new RegionPiece();
			subList._paths = new List<RegionPath>(a._paths.Count);
			for (int i = 0; i < a._paths.Count; i++)
			{
				RegionPath path = a._paths[i];
				path = e.Copy(ref path, ref b);
				if (i <= 0)
				{
					subList._bounds = path.GetRect();
				}
				else
				{
					RectangleD copy = path.GetRect();
					subList._bounds.ClipTo(in copy);
				}
				subList._paths.Add(path);
			}
			return subList;
		}

		public IList<RegionPath> GetPaths()
		{
			return _paths;
		}

		public RectangleD GetBounds()
		{
			return _bounds;
		}

		/// <summary>
		/// Reads _paths[0] unguarded, so the piece must hold at least one path.
		/// </summary>
		public RectangleD ComputeBounds([In] ref AffineMatrix2 a, bool b)
		{
			if (!b)
			{
				return _bounds;
			}
			RectangleD bounds = _paths[0].GetRectWith(ref a, b);

			for (int i = 1; i < _paths.Count; i++)
			{
				RectangleD copy = _paths[i].GetRectWith(ref a, b);
				bounds.ClipTo(in copy);
			}

			return bounds;
		}

		public bool SameShape(RegionPiece a)
		{
			if (this == a)
			{
				return true;
			}
			if (!_bounds.HasSameBounds(in a._bounds) || _paths.Count != a._paths.Count)
			{
				return false;
			}
			for (int i = _paths.Count; i > 0;)
			{
				i--;
				RegionPath left = _paths[i];
				RegionPath right = a._paths[i];
				if (!left.SameAs(ref right))
				{
					return false;
				}
			}
			return true;
		}

		public bool ContainsPoint(Point2D a)
		{
			if (!_bounds.ContainsPoint(a))
			{
				return false;
			}
			for (int i = _paths.Count; i > 0;)
			{
				i--;
				if (_paths[i].ContainsPoint(a))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only bounding rects are tested, so a path whose rect meets a counts even when its
		/// outline misses a.
		/// </summary>
		public bool ContainsRect(in RectangleD a)
		{
			if (!_bounds.Intersects(in a))
			{
				return false;
			}
			for (int i = _paths.Count; i > 0;)
			{
				i--;
				if (_paths[i].GetRect().Intersects(in a))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Keeps slot 0 and removes the rest, so the piece must already hold a path.
		/// </summary>
		public void ReplacePath([In] ref RegionPath a)
		{
			_bounds = a.GetRect();
			_paths.RemoveRange(1, _paths.Count - 1);
			_paths[0] = a;
		}

		public void ReplaceRect(in RectangleD a)
		{
			RegionPath item = new RegionPath(in a);
			ReplacePath(ref item);
		}

		public void AppendPath([In] ref RegionPath a)
		{
			_paths.Add(a);
			RectangleD copy = a.GetRect();
			_bounds.ClipTo(in copy);
		}

		public void AppendRect(in RectangleD a)
		{
			RegionPath item = new RegionPath(in a);
			AppendPath(ref item);
		}

		/// <summary>
		/// Returns true when the piece could be narrowed to a by rectangle work alone, its bounds
		/// then being intersected with a. With b false or several paths, paths whose rect misses a
		/// are dropped first and any remaining outline clears b. If b is still set, each straight
		/// path meeting a is cut to the intersection or removed when that is empty, while an
		/// outline there clears b. Since b only ever goes from true to false, a call with b false
		/// always returns false.
		/// </summary>
		public bool Subtract(in RectangleD a, bool b, ref UpdateScope e, ref ClipRegion g)
		{
			// i starts as this, but DetachAt may swap it for the clone in g._pieces, so every edit
			// goes through i.
			RegionPiece i = this;
			int k;
			if (!b || i._paths.Count > 1)
			{
				int m = i._paths.Count;
				while (m > 0)
				{
					m--;
					RegionPath n = i._paths[m];
					if (!n.GetRect().Intersects(in a))
					{
						e.DetachAt(ref g, ref i);
						i._paths.RemoveAt(m);
					}
					else if (!n.IsStraight())
					{
						b = false;
					}
				}
			}
			if (b)
			{
				k = i._paths.Count;
				while (k > 0)
				{
					k--;
					RegionPath path = i._paths[k];
					RectangleD copy = path.GetRect();
					if (copy.IntersectWith(in a))
					{
						if (path.IsStraight())
						{
							e.DetachAt(ref g, ref i);
							if (copy.IsEmpty())
							{
								i._paths.RemoveAt(k);
							}
							else
							{
								i._paths[k] = new RegionPath(in copy);
							}
						}
						else
						{
							b = false;
						}
					}
				}
				if (b)
				{
					i._bounds.IntersectWith(in a);
				}
			}
			return b;
		}

		/// <summary>
		/// Adds a as a new straight path unless a straight path already contains it, and returns b
		/// shifted down for each removed path before it, so the caller's index keeps naming the
		/// same path. Scanning from the end, tn is cut by each path rect: a CutBy result of 0
		/// removes that path, a result of 1 from a straight path sends the scan back to just below
		/// limit, and an outline restores tn so only straight paths trim it.
		/// </summary>
		public int Insert(in RectangleD a, int b)
		{
			RectangleD tn = a;
			int limit = _paths.Count;
			int i = _paths.Count;
			while (i > 0)
			{
				i--;
				RegionPath path = _paths[i];
				RectangleD copy = path.GetRect();
				if (path.IsStraight() && copy.ContainsOrIsEmpty(in a))
				{
					return b;
				}
				if (limit == i + 1)
				{
					limit = i;
				}
				RectangleD t = tn;
				int num = tn.CutBy(in copy);
				if (num == 0)
				{
					_paths.RemoveAt(i);
					limit--;
					if (i < b)
					{
						b--;
					}
				}
				else if (num == 1 && path.IsStraight())
				{
					i = limit;
				}
				else if (limit <= i)
				{
					limit = i + 1;
				}
				if (!path.IsStraight())
				{
					tn = t;
				}
			}
			_paths.Add(new RegionPath(in a));
			_bounds.ClipTo(in a);
			return b;
		}

		private bool HasStraightPathContaining(in RectangleD a)
		{
			int i = _paths.Count;
			while (i > 0)
			{
				i--;
				RegionPath path = _paths[i];
				if (path.IsStraight())
				{
					if (path.GetRect().ContainsOrIsEmpty(in a))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns before DetachAt when a straight path already covers a's rect, so a shared list
		/// is not cloned for a call that changes nothing.
		/// </summary>
		public void Add([In] ref RegionPath a, ref UpdateScope isCheckOnlyTrueRect, ref ClipRegion b)
		{
			RectangleD copy = a.GetRect();
			if (HasStraightPathContaining(in copy))
			{
				return;
			}
			RegionPiece piece = this;
			isCheckOnlyTrueRect.DetachAt(ref b, ref piece);
			piece._paths.Add(a);
			piece._bounds.ClipTo(in copy);
		}

		/// <summary>
		/// start marks where appended paths begin, and Insert hands it back shifted when earlier
		/// paths are removed. Of a's outlines only the first is compared with the current last
		/// path, skipping an exact repeat; later ones are appended unconditionally. Reads
		/// _paths[Count - 1], so this piece must not be empty.
		/// </summary>
		public void AddPieces(RegionPiece a)
		{
			bool added = false;
			bool hasCurve = false;
			int start = _paths.Count;
			RegionPath path;
			RectangleD rect;
			for (int i = 0; i < a._paths.Count; i++)
			{
				path = a._paths[i];
				if (path.IsStraight())
				{
					rect = path.GetRect();
					start = Insert(in rect, start);
				}
				else
				{
					if (hasCurve || !_paths[_paths.Count - 1].SameAs(ref path))
					{
						_paths.Add(path);
						RectangleD copy = path.GetRect();
						_bounds.ClipTo(in copy);
						added = true;
					}
					hasCurve = true;
				}
			}
			// Outlines appended past start that some straight path now covers are removed again.
			if (added)
			{
				int k = _paths.Count;
				while (k > start)
				{
					k--;
					RegionPath item = _paths[k];
					if (!item.IsStraight())
					{
						rect = item.GetRect();
						if (HasStraightPathContaining(in rect))
						{
							_paths.RemoveAt(k);
						}
					}
				}
			}
		}

		/// <summary>
		/// Works like AddPieces with each path mapped by b first: when b.IsClosed() is true a
		/// straight path becomes a mapped rect via Multiply and goes through Insert, and every
		/// other path is copied through e.
		/// </summary>
		public void AddTransformed<MatrixT>(RegionPiece a, [In] ref MatrixT b, IPathCopier<MatrixT> e) where MatrixT : struct, IGeometry
		{
			bool added = false;
			bool hasCurve = false;
			int start = _paths.Count;
			RegionPath path;
			RectangleD rect;
			for (int i = 0; i < a._paths.Count; i++)
			{
				path = a._paths[i];
				if (b.IsClosed() && path.IsStraight())
				{
					rect = b.Multiply(path.GetRect());
					start = Insert(in rect, start);
				}
				else
				{
					path = e.Copy(ref path, ref b);
					if (hasCurve || !_paths[_paths.Count - 1].SameAs(ref path))
					{
						_paths.Add(path);
						RectangleD copy = path.GetRect();
						_bounds.ClipTo(in copy);
						added = true;
					}
					hasCurve = true;
				}
			}
			if (added)
			{
				int k = _paths.Count;
				while (k > start)
				{
					k--;
					RegionPath item = _paths[k];
					if (!item.IsStraight())
					{
						rect = item.GetRect();
						if (HasStraightPathContaining(in rect))
						{
							_paths.RemoveAt(k);
						}
					}
				}
			}
		}

		/// <summary>
		/// Lets a piece act as the copier passed to Transformed and AddTransformed.
		/// </summary>
		RegionPath IPathCopier<AffineMatrix2>.Copy([In] ref RegionPath p0, [In] ref AffineMatrix2 p1)
		{
			return RegionPath.TransformCopy(ref p0, ref p1);
		}

		RegionPath IPathCopier<AffineTransform2>.Copy([In] ref RegionPath p0, [In] ref AffineTransform2 p1)
		{
			return RegionPath.TransformCopy(ref p0, ref p1);
		}
	}
}
