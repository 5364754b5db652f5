using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace WebAlvetor.ImageGlue9 {
	/// <summary>
	/// Specifies a portion of a display surface.
	/// <para>Also see <c>System.Drawing.Region</c> in the <a href="http://go.microsoft.com/fwlink/?LinkID=104096">Microsoft .NET Framework SDK</a>.</para>
	/// </summary>
	public sealed class Region : IDisposable, ClipRegion.IChangeListener {
		/// <summary>
		/// Holds the native region state. Every member below reads or changes it, either through
		/// the V and Cache ref accessors or by calling methods on this field.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] internal ResourceHandle _region;

		/// <summary>
		/// Initializes a new Region object.
		/// </summary>
		public Region() { _region.Clear(); }
		/// <summary>
		/// Used only by Clone. The new region copies its handle from v through CopyFrom.
		/// </summary>
		private Region( Region v ) { _region.CopyFrom( ref v._region ); }

		/// <summary>
		/// Initializes a new Region object.
		/// </summary>
		/// <param name="rect">The rectangle for the new Region.</param>
		public Region( RectangleF rect ) { _region.ClearWith( rect.ToRectV() ); }

		/// <summary>
		/// Initializes a new Region object.
		/// </summary>
		/// <param name="rects">The Rectangles defining the region.</param>
		public Region( IEnumerable<RectangleF> rects ) {
			// The handle is cleared and the region made empty before the loop, so the rectangles
			// are combined through Union one by one in sequence order, starting from an empty
			// region. An empty sequence leaves the region empty.
			_region.Clear();
			MakeEmpty();
			foreach ( var r in rects ) Union( r ); 
		}

		/// <summary>
		/// Initializes a new Region object with the specified GraphicsPath.
		/// </summary>
		/// <param name="path">GraphicsPath object that defines the region</param>
		public Region( GraphicsPath path ) { _region.SetFrom( ref path._path ); }

		/// <summary>
		/// Releases all resources used by this UI.Region.
		/// </summary>
		public void Dispose() { _region.Release(); }

		/// <summary>
		/// Creates an exact copy of this Region.
		/// </summary>
		/// <returns>The Region that this method creates.</returns>
		public Region Clone() { return new Region( this ); }

		/// <summary>
		/// V and Cache return by reference, so calls made through them change the value stored in
		/// the handle, not a copy.
		/// </summary>
		private ref ClipRegion V { get { return ref _region.Handle.Target; } }
		private ref ClipRegion.RegionSnapshot Cache { get { return ref _region.Descriptor; } }

		/// <summary>
		/// Gets a RectangleF structure that represents a rectangle that bounds this Region on the drawing surface of a Graphics object.
		/// </summary>
		/// <returns>A Rectangle structure that represents a rectangle that bounds this Region on the drawing surface of this Graphics object.</returns>
		public RectangleF GetBounds() { return new RectangleF( V.GetBoundsFor( ref Cache ) ); }

		/// <summary>
		/// Tests whether this Region has been made empty.
		/// </summary>
		/// <returns>Returns true if this Region has been made empty; otherwise, false.</returns>
		public bool IsEmpty() { return IsEmpty( null ); }

		/// <summary>
		/// Tests whether this Region is infinite.
		/// </summary>
		/// <returns>Returns true if this Region is infinite; otherwise, false.</returns>
		public bool IsInfinite() { return IsInfinite( null ); }

		/// <summary>
		/// The Graphics argument is not used. The public overloads pass null and get the same
		/// result.
		/// </summary>
		internal bool IsEmpty( Graphics g ) { return V.IsEmpty(); }
		internal bool IsInfinite( Graphics g ) { return V.IsUnbounded(); }

		/// <summary>
		/// A listener is handed to the change calls only while the handle is shared, and
		/// NotifyChanged then calls Release. When the handle is not shared, null is passed.
		/// </summary>
		private ClipRegion.IChangeListener CopiesOnChange { get { return _region.Handle.IsShared() ? this : null; } }
		void ClipRegion.IChangeListener.NotifyChanged() { _region.Handle.Release(); }

		/// <summary>
		/// Initializes the Region to an empty interior, which means it contains no points in its interior.
		/// </summary>
		public void MakeEmpty() {
			// Like every mutator in this class, Release runs on the handle before V is changed.
			_region.Release();
			V.SetEmpty( CopiesOnChange );
		}

		/// <summary>
		/// Initializes the Region to an infinite interior, which means it contains all points in the universe. 
		/// </summary>
		public void MakeInfinite() {
			_region.Release();
			V.Invalidate( CopiesOnChange );
		}

		/// <summary>
		/// Updates this Region by performing a translate operation using the specified offsets. 
		/// </summary>
		/// <param name="dx">The amount to offset this region in the horizontal direction.</param>
		/// <param name="dy">The amount to offset this region in the vertical direction.</param>
		public void Translate( double dx, double dy ) { V.Offset( ref Cache, dx, dy ); }

		/// <summary>
		/// Transforms this Region by the specified Matrix.
		/// </summary>
		/// <param name="matrix">The transformation to perform on this region.</param>
		public void Transform( Matrix matrix ) { V.ApplyMatrix( ref Cache, ref matrix._affine ); }

		/// <summary>
		/// Indicates whether the specified PointF structure is contained within this Region.
		/// </summary>
		/// <param name="pt">The point to test.</param>
		/// <returns>Returns true if <c>pt</c> structure is contained within this drawing Region; otherwise, false.</returns>
		public bool IsVisible( PointF pt ) { return V.ContainsPoint( ref Cache, pt.ToPointV() ); }

		/// <summary>
		/// Indicates whether the specified point is contained within this Region.
		/// </summary>
		/// <param name="x">The x-coordinate of the point to test.</param>
		/// <param name="y">The y-coordinate of the point to test.</param>
		/// <returns>Returns true if the point represented by the <c>x</c> and <c>y</c> coordinates is contained within this drawing Region; otherwise, false.</returns>
		public bool IsVisible( double x, double y ) { return V.ContainsPoint( ref Cache, new Point2D( x, y ) ); }

		/// <summary>
		/// Same result as the public overload, because the Graphics argument is ignored.
		/// </summary>
		internal bool IsVisible( PointF pt, Graphics g ) { return V.ContainsPoint( ref Cache, pt.ToPointV() ); }
		internal bool IsVisible( double x, double y, Graphics g ) { return V.ContainsPoint( ref Cache, new Point2D( x, y ) ); }

		/// <summary>
		/// Indicates whether the interior of this Region intersects the specified rectangle.
		/// </summary>
		/// <param name="rect">The rectangle to test.</param>
		/// <returns>Returns true if the rectangle intersects this Region; otherwise, false. if <c>rect</c> intersects the interior of this drawing Region.</returns>
		public bool IsVisible( RectangleF rect ) { return V.ContainsRect( ref Cache, rect.ToRectV() ); }

		/// <summary>
		/// Indicates whether the interior of this Region intersects the rectangle specified by the <c>x</c> and <c>y</c> coordinates of the rectangle's upper-left corner, plus the rectangle's <c>width</c> and <c>height</c>
		/// </summary>
		/// <param name="x">The x-coordinate of the upper-left corner of the rectangle to test.</param>
		/// <param name="y">The y-coordinate of the lower-left corner of the rectangle to test.</param>
		/// <param name="width">The width of the rectangle to test.</param>
		/// <param name="height">The height of the rectangle to test.</param>
		/// <returns>Returns true if the rectangle intersects the interior of this Region; otherwise, false.</returns>
		public bool IsVisible( double x, double y, double width, double height ) { return V.ContainsRect( ref Cache, new RectangleD( x, y, width, height ) ); }

		/// <summary>
		/// Same result as the public overload, because the Graphics argument is ignored.
		/// </summary>
		internal bool IsVisible( RectangleF rect, Graphics g ) { return V.ContainsRect( ref Cache, rect.ToRectV() ); }
		internal bool IsVisible( double x, double y, double width, double height, Graphics g ) { return V.ContainsRect( ref Cache, new RectangleD( x, y, width, height ) ); }

		/// <summary>
		/// Updates this Region to the intersection of itself and the specified rectangle.
		/// </summary>
		/// <param name="rect">The rectangle to intersect.</param>
		public void Intersect( RectangleF rect ) {
			_region.Release();
			V.UnionRect( ref _region.Descriptor, rect.ToRectV(), CopiesOnChange );
		}

		/// <summary>
		/// Updates this Region to the intersection of itself with the specified GraphicsPath.
		/// </summary>
		/// <param name="path">The  GraphicsPath to intersect.</param>
		public void Intersect( GraphicsPath path ) {
			_region.Release();
			V.UnionPath( ref _region.Descriptor, ref path._path, CopiesOnChange );
		}

		/// <summary>
		/// Updates this Region to the intersection of itself with the specified Region.
		/// </summary>
		/// <param name="region">The Region to intersect.</param>
		public void Intersect( Region region ) {
			// The argument's cache is refreshed before this region is released. When the combine
			// call returns true, the argument's handle state is moved into this region through
			// TransferFrom.
			region.V.Refresh( ref region.Cache );
			_region.Release();
			if ( V.UnionRegion( ref _region.Descriptor, ref region.V, CopiesOnChange ) )
				_region.TransferFrom( ref region._region );
		}

		/// <summary>
		/// Updates this Region to the union of itself with the specified rectangle. 
		/// </summary>
		/// <param name="rect">The rectangle to unite with this Region.</param>
		public void Union( RectangleF rect ) {
			_region.Release();
			V.IntersectRect( ref _region.Descriptor, rect.ToRectV(), CopiesOnChange );
		}

		/// <summary>
		/// Updates this Region to the union of itself with the specified GraphicsPath. 
		/// </summary>
		/// <param name="path">The GraphicsPath to unite with this Region object.</param>
		public void Union( GraphicsPath path ) {
			_region.Release();
			V.IntersectPath( ref _region.Descriptor, ref path._path, CopiesOnChange );
		}

		/// <summary>
		/// Updates this Region to the union of itself with the specified Region. 
		/// </summary>
		/// <param name="region">The Region object to unite with this Region.</param>
		public void Union( Region region ) {
			// As in Intersect, the argument's cache is refreshed first. A true result from the
			// combine call moves the argument's handle state into this region.
			region.V.Refresh( ref region.Cache );
			_region.Release();
			if ( V.IntersectRegion( ref _region.Descriptor, ref region.V, CopiesOnChange ) )
				_region.TransferFrom( ref region._region );
		}
	}
}
