using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue9 {

	/// <summary>
	/// Specifies a portion of the display surface.
	/// </summary>
	public sealed class Region : IDisposable, LockScope.ILockHandle {

		/// <summary>
		/// Internal use only.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal HandleState _region;

		/// <summary>
		/// Initializes a new instance of the <see cref="Region"/> class.
		/// </summary>
		public Region() {
			// HandleState is a value type, since aitb is called on the field without assigning it
			// first.
			_region.aitb();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Region"/> class.
		/// </summary>
		/// <param name="v">A <see cref="Region"/> to copy.</param>
		private Region(Region v) {
			// Only reached through Clone. The new handle state is built from the source's state,
			// passed by reference.
			_region.aitb(ref v._region);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Region"/> class
		/// from the specified rectangle.
		/// </summary>
		/// <param name="rect">The rectangle that specifies the boundaries of the region.</param>
		public Region(RectangleF rect) {
			_region.aitb(rect.ToRectV());
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Region"/> class
		/// from the specified rectangles.
		/// </summary>
		/// <param name="rects">An enumerable containing the rectangles
		/// that make up the new region.</param>
		public Region(IEnumerable<RectangleF> rects) {
			// The region is emptied first and then grows only by union, so an empty sequence gives
			// an empty region. A null sequence throws at the foreach.
			_region.aitb();
			MakeEmpty();
			foreach (RectangleF r in rects) {
				Union(r);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Region"/> class
		/// from the specified path.
		/// </summary>
		/// <param name="path">The <see cref="GraphicsPath"/> that defines the new region.</param>
		public Region(GraphicsPath path) {
			_region.aitb(ref path._path);
		}

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		public void Dispose() {
			// Dispose runs the same aitc step that comes before every set operation below.
			_region.aitc();
		}

		/// <summary>
		/// Creates a copy of this <see cref="Region"/>.
		/// </summary>
		/// <returns>A copy of this Region.</returns>
		public Region Clone() {
			return new Region(this);
		}

		/// <summary>
		/// V and Cache return by reference, so the calls below act on the stored handle state
		/// rather than on a copy of the struct.
		/// </summary>
		private ref LockScope V => ref _region.aisy.lon;

		private ref LockScope.LockSlot Cache => ref _region.aisz;

		/// <summary>
		/// Gets a <see cref="RectangleF"/> structure that represents a rectangle
		/// that bounds this region.
		/// </summary>
		public RectangleF GetBounds() {
			// Bounds are read through Cache, the same slot that the hit tests and transforms pass
			// along.
			return new RectangleF(V.oik(ref Cache));
		}

		/// <summary>
		/// Determines whether this region is empty.
		/// </summary>
		/// <returns><c>true</c> if this <see cref="Region"/> is empty; otherwise, <c>false</c>.</returns>
		public bool IsEmpty() {
			// The public forms pass a null Graphics to the internal overloads.
			return IsEmpty(null);
		}

		/// <summary>
		/// Determines whether this region is infinite.
		/// </summary>
		/// <returns><c>true</c> if this <see cref="Region"/> is infinite; otherwise, <c>false</c>.</returns>
		public bool IsInfinite() {
			return IsInfinite(null);
		}

		internal bool IsEmpty(Graphics g) {
			return V.oid();
		}

		internal bool IsInfinite(Graphics g) {
			return V.oie();
		}

		/// <summary>
		/// Handed to every mutating call. It is this region when loq() is true and null otherwise,
		/// so only then can a mutation call back into this region through ILockHandle.
		/// </summary>
		LockScope.ILockHandle CopiesOnChange => _region.aisy.loq() ? this : null;

		/// <summary>
		/// Callback from LockScope, forwarded to the handle state's lot().
		/// </summary>
		void LockScope.ILockHandle.__nba1d8e797cd9380922187649() {
			_region.aisy.lot();
		}

		/// <summary>
		/// Initializes this region to the empty interior.
		/// </summary>
		public void MakeEmpty() {
			// aitc always runs before the change, here and in Intersect and Union. Keep that order
			// in any new mutating method.
			_region.aitc();
			V.oif(CopiesOnChange);
		}

		/// <summary>
		/// Initializes this region to the infinite interior of the drawing surface.
		/// </summary>
		public void MakeInfinite() {
			_region.aitc();
			V.oig(CopiesOnChange);
		}

		/// <summary>
		/// Transforms this region by the specified amount in the x and y dimensions.
		/// </summary>
		/// <param name="dx">The horizontal distance to transform.</param>
		/// <param name="dy">The vertical distance to transform.</param>
		public void Translate(double dx, double dy) {
			V.oiq(ref Cache, dx, dy);
		}

		/// <summary>
		/// Applies the transform represented by the specified <see cref="Matrix"/>
		/// to this region.
		/// </summary>
		/// <param name="matrix">The <see cref="Matrix"/> by which to transform this region.</param>
		public void Transform(Matrix matrix) {
			V.oir(ref Cache, ref matrix._matrix);
		}

		/// <summary>
		/// Determines whether the specified <see cref="PointF"/> is contained within this region.
		/// </summary>
		/// <param name="pt">The point to test.</param>
		/// <returns><c>true</c> if the specified point is contained within this region; otherwise, <c>false</c>.</returns>
		public bool IsVisible(PointF pt) {
			return V.oip(ref Cache, pt.ToPointV());
		}

		/// <summary>
		/// Determines whether the specified point, represented by x and y coordinates, is contained within this region.
		/// </summary>
		/// <param name="x">The x-axis coordinate of the point to test.</param>
		/// <param name="y">The y-axis coordinate of the point to test.</param>
		/// <returns><c>true</c> if the specified point is contained within this region; otherwise, <c>false</c>.</returns>
		public bool IsVisible(double x, double y) {
			return V.oip(ref Cache, new PointD2(x, y));
		}

		internal bool IsVisible(PointF pt, Graphics g) {
			return V.oip(ref Cache, pt.ToPointV());
		}

		internal bool IsVisible(double x, double y, Graphics g) {
			return V.oip(ref Cache, new PointD2(x, y));
		}

		/// <summary>
		/// Determines whether the specified rectangle intersects with this region.
		/// </summary>
		/// <param name="rect">The rectangle to test.</param>
		/// <returns><c>true</c> if the specified rectangle intersects with this region; otherwise, <c>false</c>.</returns>
		public bool IsVisible(RectangleF rect) {
			return V.oip(ref Cache, rect.ToRectV());
		}

		/// <summary>
		/// Determines whether the rectangle specified by x and y coordinates, ,
		/// width, and height intersects with this region.
		/// </summary>
		/// <param name="x">The x-coordinate of the upper-left corner of the rectangle to test.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the rectangle to test.</param>
		/// <param name="width">The width of the rectangle to test.</param>
		/// <param name="height">The height of the rectangle to test.</param>
		/// <returns><c>true</c> if the specified rectangle intersects with this region; otherwise, <c>false</c>.</returns>
		public bool IsVisible(double x, double y, double width, double height) {
			// Width and height go straight into BoundingRect, with no check here for zero or
			// negative values.
			return V.oip(ref Cache, new BoundingRect(x, y, width, height));
		}

		internal bool IsVisible(RectangleF rect, Graphics g) {
			return V.oip(ref Cache, rect.ToRectV());
		}

		internal bool IsVisible(double x, double y, double width, double height, Graphics g) {
			return V.oip(ref Cache, new BoundingRect(x, y, width, height));
		}

		/// <summary>
		/// Updates this region to the intersection of itself and the specified rectangle.
		/// </summary>
		/// <param name="rect">The rectangle to intersect with the current region.</param>
		public void Intersect(RectangleF rect) {
			_region.aitc();
			V.oit(ref Cache, rect.ToRectV(), CopiesOnChange);
		}

		/// <summary>
		/// Updates this region to the intersection of itself and the specified graphics path.
		/// </summary>
		/// <param name="path">The GraphicsPath to intersect with the current region.</param>
		public void Intersect(GraphicsPath path) {
			_region.aitc();
			V.oit(ref Cache, ref path._path, CopiesOnChange);
		}

		/// <summary>
		/// Updates this region to the intersection of itself
		/// with the specified <see cref="Region"/>.
		/// </summary>
		/// <param name="region">The <see cref="Region"/> to intersect with the current region.</param>
		public void Intersect(Region region) {
			// The argument is prepared with oih before this region's state is touched. Its handle
			// state is passed to aitd only when oit reports true.
			region.V.oih(ref region.Cache);
			_region.aitc();
			if (V.oit(ref Cache, ref region.V, CopiesOnChange)) {
				_region.aitd(ref region._region);
			}
		}

		/// <summary>
		/// Updates this region to the union of itself and the specified rectangle.
		/// </summary>
		/// <param name="rect">The rectangle to unite with the current region.</param>
		public void Union(RectangleF rect) {
			_region.aitc();
			V.oiw(ref Cache, rect.ToRectV(), CopiesOnChange);
		}

		/// <summary>
		/// Updates this region to the union of itself and the specified graphics path.
		/// </summary>
		/// <param name="path">The GraphicsPath to unite with the current region.</param>
		public void Union(GraphicsPath path) {
			_region.aitc();
			V.oiw(ref Cache, ref path._path, CopiesOnChange);
		}

		/// <summary>
		/// Updates this region to the union of itself and the specified <see cref="Region"/>.
		/// </summary>
		/// <param name="region">The <see cref="Region"/> to unite with the current region.</param>
		public void Union(Region region) {
			// This is the same sequence as Intersect(Region): prepare the argument, run aitc, then
			// call aitd only when oiw returns true.
			region.V.oih(ref region.Cache);
			_region.aitc();
			if (V.oiw(ref Cache, ref region.V, CopiesOnChange)) {
				_region.aitd(ref region._region);
			}
		}
	}
}
