/*
 * Wraps a clip region kept in a ResourceHandle and edited in place. Constructors start the handle
 * empty, from a rectangle, from a path, by copying another region's handle, or by making it empty
 * and calling Union for each rectangle in a sequence. Queries and edits reach the region through
 * V, the handle's target, and most of them pass Cache, the handle's descriptor, by reference.
 * MakeEmpty, MakeInfinite, Intersect and Union first call Release on the handle and pass
 * CopiesOnChange as the change listener. Dispose releases the handle.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ImageGlue8 {
	public sealed class Region : IDisposable, ClipRegion.IChangeListener {
		/// <summary>
		/// Holds the region and its descriptor, which V and Cache expose by reference so that calls
		/// act on this field's contents.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal ResourceHandle _region;

		public Region() {
			_region.Clear();
		}
		
		/// <summary>
		/// Used only by Clone; CopyFrom takes the source handle by reference.
		/// </summary>
		private Region(Region v) {
			_region.CopyFrom(ref v._region);
		}
		
		public Region(RectangleF rect) {
			_region.ClearWith(rect.ToRectV());
		}
		
		/// <summary>
		/// With an empty sequence the region stays as MakeEmpty left it.
		/// </summary>
		public Region(IEnumerable<RectangleF> rects) {
			_region.Clear();
			MakeEmpty();
			foreach (RectangleF r in rects) {
				Union(r);
			}
		}
		
		public Region(GraphicsPath path) {
			_region.SetFrom(ref path._path);
		}

		public void Dispose() {
			_region.Release();
		}

		public Region Clone() {
			return new Region(this);
		}

        /// <summary>
        /// Returned by ref, so calls such as SetEmpty or Offset act on the handle's own ClipRegion.
        /// </summary>
        private ref ClipRegion V { get { return ref _region.Handle.Target; } }
        private ref ClipRegion.RegionSnapshot Cache { get { return ref _region.Descriptor; } }

		public RectangleF GetBounds() {
			return new RectangleF(V.GetBoundsFor(ref Cache));
		}

		public bool IsEmpty() {
			return IsEmpty(null);
		}

		public bool IsInfinite() {
			return IsInfinite(null);
		}

		internal bool IsEmpty(Graphics g) {
			return V.IsEmpty();
		}

		internal bool IsInfinite(Graphics g) {
			return V.IsUnbounded();
		}

        /// <summary>
        /// Returns this only while the handle is shared, and NotifyChanged then calls Release.
        /// An unshared handle gets no listener and changes in place.
        /// </summary>
        private ClipRegion.IChangeListener CopiesOnChange => _region.Handle.IsShared() ? this : null;
        void ClipRegion.IChangeListener.NotifyChanged() => _region.Handle.Release();

        public void MakeEmpty() {
			_region.Release();
			V.SetEmpty(CopiesOnChange);
		}

		public void MakeInfinite() {
			_region.Release();
			V.Invalidate(CopiesOnChange);
		}

		/// <summary>
		/// Translate and Transform change the region through V without calling Release first and
		/// without passing a listener.
		/// </summary>
		public void Translate(double dx, double dy) {
			V.Offset(ref Cache, dx, dy);
		}

		public void Transform(Matrix matrix) {
			V.ApplyMatrix(ref Cache, ref matrix._data);
		}

		public bool IsVisible(PointF pt) {
			return V.ContainsPoint(ref Cache, pt.ToPointV());
		}

		public bool IsVisible(double x, double y) {
			return V.ContainsPoint(ref Cache, new Point2D(x, y));
		}

		internal bool IsVisible(PointF pt, Graphics g) {
			return V.ContainsPoint(ref Cache, pt.ToPointV());
		}

		internal bool IsVisible(double x, double y, Graphics g) {
			return V.ContainsPoint(ref Cache, new Point2D(x, y));
		}

		public bool IsVisible(RectangleF rect) {
			return V.ContainsRect(ref Cache, rect.ToRectV());
		}

		public bool IsVisible(double x, double y, double width, double height) {
			return V.ContainsRect(ref Cache, new RectangleD(x, y, width, height));
		}

		internal bool IsVisible(RectangleF rect, Graphics g) {
			return V.ContainsRect(ref Cache, rect.ToRectV());
		}

		internal bool IsVisible(double x, double y, double width, double height, Graphics g) {
			return V.ContainsRect(ref Cache, new RectangleD(x, y, width, height));
		}

		public void Intersect(RectangleF rect) {
			_region.Release();
			V.UnionRect(ref Cache, rect.ToRectV(), CopiesOnChange);
		}

        public void Intersect(GraphicsPath path) {
			_region.Release();
			V.UnionPath(ref Cache, ref path._path, CopiesOnChange);
		}

		/// <summary>
		/// Order matters: the argument's cache is refreshed before it is read, this handle is
		/// released, and only when UnionRegion returns true does this region take over the
		/// argument's handle through TransferFrom.
		/// </summary>
		public void Intersect(Region region) {
			region.V.Refresh(ref region.Cache);
			_region.Release();
			if (V.UnionRegion(ref Cache, ref region.V, CopiesOnChange)) {
				_region.TransferFrom(ref region._region);
			}
		}

		public void Union(RectangleF rect) {
			_region.Release();
			V.IntersectRect(ref Cache, rect.ToRectV(), CopiesOnChange);
		}

		public void Union(GraphicsPath path) {
			_region.Release();
			V.IntersectPath(ref Cache, ref path._path, CopiesOnChange);
		}

		/// <summary>
		/// Uses the same refresh, release and conditional transfer order as Intersect(Region).
		/// </summary>
		public void Union(Region region) {
			region.V.Refresh(ref region.Cache);
			_region.Release();
			if (V.IntersectRegion(ref Cache, ref region.V, CopiesOnChange)) {
				_region.TransferFrom(ref region._region);
			}
		}
	}
}
