/*
 * Wraps a native rectangle handle in a managed rectangle. Edge, size and position setters write
 * through to nativeRect, then call ApplyLayout, which passes the rect to its ElementLocator when
 * one was supplied, and finish with GC.KeepAlive so the object stays reachable during the native
 * call. Static factories build rects from edges, spans, point arrays and four-number PDF arrays,
 * while the overlap, containment and segment-crossing tests are computed in managed code from the
 * edge getters. RectOptions holds a fixed mode and path context, and PixelBuffer copies a native
 * pixel block into a cached array whose rows are padded to a four-byte stride and can be flipped
 * top to bottom.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using WebAlvetor.ImageGlue.Internal;


// A simple rect class.
[Category("Component")]
internal sealed partial class XRect2 : IDisposable, IEquatable<XRect2>, IComparable<XRect2>
{
	// Constructor, Destructor, Dispose.
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal NativeRect nativeRect;
	/// <summary>
	/// When non-null, Dispose skips committing the native rect; the constructors taking an owner
	/// are the only ones that set it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object owner;
	/// <summary>
	/// A null parent passed to the first constructor makes the rect its own parent, and the height
	/// constructor creates a fresh XRect2 carrying that height; DrawingRect only checks whether
	/// this is null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private XRect2 parent;
	/// <summary>
	/// Set only by the ElementLocator constructor; while non-null, ApplyLayout and Previous forward
	/// to it, and otherwise both return null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ElementLocator locator;
	/// <summary> Constructor.</summary>
	internal XRect2(NativeRect rect, XRect2 parent, object owner) { this.nativeRect=rect;this.owner=owner;this.parent=(parent==null) ? this : parent;this.locator=null;}
	/// <summary> Constructor.</summary>
	internal XRect2(NativeRect rect, int height, object owner) { this.nativeRect=rect;this.owner=owner;this.parent=new XRect2();this.parent.Height=height;this.locator=null;}
	/// <summary>
	/// Like the public constructors, this throws if the newly created native rect reports
	/// IsSatisfied; it has no owner or parent.
	/// </summary>
	internal XRect2(ElementLocator locator) { this.nativeRect=NativeRect.Create();if (this.nativeRect.IsSatisfied()) {throw IGException.Create("");}this.owner=null;this.parent=null;this.locator=locator;}
	/// <summary> Constructor.</summary>
	[Description("XRect constructor.")]
	[Category("Settings")]
	public XRect2() { this.nativeRect=NativeRect.Create();if (this.nativeRect.IsSatisfied()) {throw IGException.Create("");}this.owner=null;this.parent=null;this.locator=null;}
	/// <summary> Constructor.</summary>
	[Description("XRect constructor.")]
	[Category("Settings")]
	public XRect2(string text) { this.nativeRect=NativeRect.Create();if (this.nativeRect.IsSatisfied()) {throw IGException.Create("");}this.owner=null;this.parent=null;this.nativeRect.SetText(text);this.locator=null;GC.KeepAlive(this);}
	// Statics.

	private static void CheckFinite(double value,string name) { if (double.IsInfinity(value) || double.IsNaN(value)) {throw IGException.Create(value.ToString()+""+name+"",new NotFiniteNumberException(value));}}
	/// <summary> Static constructor, accepts a bounding rectangle.</summary>
	[Category("Settings")]
	public static XRect2 FromEdges(double left,double bottom,double right,double top) { XRect2 rect=new XRect2();rect.SetEdges(left,bottom,right,top);return rect; }
	/// <summary> Static constructor, accepts size rectangle.</summary>
	[Category("Settings")]
	public static XRect2 FromSpan(double x,double y,double width,double height) { XRect2 rect=new XRect2();rect.SetBounds(x,y,width,height);return rect; }

	/// <summary> Static constructor, accepts size rectangle.</summary>
	[Category("Settings")]
	public static XRect2 FromCornerSpan(double x,double y,double width,double height) { XRect2 rect=new XRect2();rect.PinnedCorner= XRect2.RectCorner.TopLeft;rect.SetBounds(x,y,width,height);return rect; }

	/// <summary> Static constructor, accepts an array of XPoints.</summary>
	[Category("Settings")]
	public static XRect2 FromPoints(PointD2[] points)
	{
		// A null or empty array yields null rather than an empty rect.
		if (points==null || points.Length==0) { return null; }
		int index;
		// Minimums start at MaxValue and maximums at MinValue so the first point sets all four;
		// for points (3,5) and (1,8) the result is SetEdges(1,5,3,8).
		double minX=double.MaxValue,minY=double.MaxValue,maxX=double.MinValue,maxY=double.MinValue;
		for (index=0;index<points.Length;index++) { minX=System.Math.Min(points[index].X,minX);maxX=System.Math.Max(points[index].X,maxX);minY=System.Math.Min(points[index].Y,minY);maxY=System.Math.Max(points[index].Y,maxY); }
		XRect2 rect=new XRect2();rect.SetEdges(minX,minY,maxX,maxY);return rect;
	}

	/// <summary> Static constructor, accepts a PDF string consisting of 4 numbers.</summary>
	[Category("Settings")]
	public static XRect2 FromProperties(IndirectObject document, ArrayAtom array)
	{
		// The array is read in left, bottom, right, top order, and each entry is passed through
		// document.ResolveAtom before the NumberAtom test.
		NumberAtom left;
		NumberAtom bottom;
		NumberAtom right;
		NumberAtom top;
		// A missing array, a count other than four, or any entry that is not a NumberAtom makes
		// the result null instead of throwing.
		if (array==null) { return null; }
		if (array.Count!=4) { return null; }
		left=document.ResolveAtom(array[0]) as NumberAtom;
		if (left==null) { return null; }
		bottom=document.ResolveAtom(array[1]) as NumberAtom;
		if (bottom==null) { return null; }
		right=document.ResolveAtom(array[2]) as NumberAtom;
		if (right==null) { return null; }
		top=document.ResolveAtom(array[3]) as NumberAtom;
		if (top==null) { return null; }
		// No reordering happens here, so an array with left greater than right keeps that order;
		// MinX and MaxX normalise it later.
		return FromEdges(left.RealValue,bottom.RealValue,right.RealValue,top.RealValue);
	}

	/// <summary>
	/// Needs exactly four values in left, bottom, right, top order, and returns null otherwise.
	/// </summary>
	[Category("Settings")]
	public static XRect2 FromValues(IList<double> values) { if (values==null) {return null;}if (values.Count!=4) {return null;}return FromEdges(values[0],values[1],values[2],values[3]); }
	/// <summary>
	/// Same four-value rule as the list overload, applied to a plain array.
	/// </summary>
	[Category("Settings")]
	public static XRect2 FromValues(double[] values) { if (values==null) {return null;}if (values.Length!=4) {return null;}return FromEdges(values[0],values[1],values[2],values[3]); }

	// Destructor, Dispose
	/// <summary> Destructor.</summary>
	[Description("XRect destructor.")]
	[Category("Settings")]
	~ XRect2() { this.Dispose(false); }
	/// <summary> Dispose.</summary>
	[Description("Dispose of the XRect.")]
	[Category("Settings")]
	public void Dispose() { this.Dispose(true);GC.SuppressFinalize(this); }
	/// <summary>
	/// The disposing flag is not read, so the finalizer and explicit Dispose follow the same path.
	/// </summary>
	[Category("Settings")]
	protected void Dispose(bool disposing)
	{
		// This is the same IsSatisfied test the constructors use to reject a new native rect, so
		// the body runs only for a native rect that passed that check.
		if (!this.nativeRect.IsSatisfied())
		{
			if (this.owner==null)
			{
				// Only an unowned rect commits its native handle; an owned rect just drops its
				// reference.
				this.nativeRect.Commit();
			}
			// Resetting to the default value together with nulling the owner leaves the object
			// without its native state.
			this.nativeRect=default(NativeRect);
		}
		this.owner=null;
	
		// Keeps this alive until the native calls above have returned, so the finalizer cannot run
		// during them.
		GC.KeepAlive(this);
	}
	/// <summary>
	/// Passes the unit as its name string, plus the native handles of the reference rect and the
	/// document's draw position, or IntPtr.Zero when either is absent; document itself must be
	/// non-null.
	/// </summary>
	internal void Apply(UnitType unit, bool firstFlag, XRect2 reference, bool secondFlag, Document2 document) { this.nativeRect.SetContext(unit.ToString(),firstFlag,(reference!=null)?reference.nativeRect.GetHandle():IntPtr.Zero,secondFlag,(document.DrawPosition!=null)?document.DrawPosition.nativePoint.GetHandle():IntPtr.Zero);GC.KeepAlive(reference);GC.KeepAlive(this); }

	/// <summary> A string representation of the rectangle.</summary>
	[Description("A string representation of the rectangle.")]
	[Category("Settings")]
	public override string ToString()
	{
		// The text comes from the native rect through the Text getter.
		return this.Text;
	}

	/// <summary>
	/// A new PathCursor is built on every call, wrapping this rect and its native handle; Merge and
	/// ApplyTransform work through it.
	/// </summary>
	internal PathCursor ToBuilder()
	{
		return new PathCursor(this, nativeRect);
	}
	/// <summary> A string representation of the rectangle.</summary>
	[Description("A string representation of the rectangle.")]
	[Category("Settings")]
	public string Text { get { return nativeRect.GetText(); } set { nativeRect.SetText(value);ApplyLayout();GC.KeepAlive(this); } }
	/// <summary> The offset of the top edge from the bottom left.</summary>
	[Description("The offset of the top edge from the bottom left.")]
	[Category("Settings")]
	public double Top { get { return nativeRect.GetTop(); } set { CheckFinite(value,"");nativeRect.SetTop(value);ApplyLayout();GC.KeepAlive(this); } }
	/// <summary> The offset of the left edge from the bottom left.</summary>
	[Description("The offset of the left edge from the bottom left.")]
	[Category("Settings")]
	public double Left { get { return nativeRect.GetLeft(); } set { CheckFinite(value,"");nativeRect.SetLeft(value);ApplyLayout();GC.KeepAlive(this); } }
	/// <summary> The offset of the bottom edge from the bottom left.</summary>
	[Description("The offset of the bottom edge from the bottom left.")]
	[Category("Settings")]
	public double Bottom { get { return nativeRect.GetBottom(); } set { CheckFinite(value,"");nativeRect.SetBottom(value);ApplyLayout();GC.KeepAlive(this); } }
	/// <summary> The offset of the right edge from the bottom left.</summary>
	[Description("The offset of the right edge from the bottom left.")]
	[Category("Settings")]
	public double Right { get { return nativeRect.GetRight(); } set { CheckFinite(value,"");nativeRect.SetRight(value);ApplyLayout();GC.KeepAlive(this); } }
	/// <summary>
	/// These four helpers normalise the edges so the tests below work even when Left &gt; Right or
	/// Bottom &gt; Top; for example, Left 10 and Right 2 give MinX 2 and MaxX 10.
	/// </summary>
	internal double MinX() { return System.Math.Min(this.Left,this.Right);}
	internal double MaxX() { return System.Math.Max(this.Left,this.Right);}
	internal double MinY() { return System.Math.Min(this.Top,this.Bottom);}
	internal double MaxY() { return System.Math.Max(this.Top,this.Bottom);}
	/// <summary> The width of the rectangle.  This will only change the side which is
	/// depending on the pinned corner of the rectangle.</summary>
	[Description("The width of the rectangle.")]
	[Category("Settings")]
	public double Width { get { return nativeRect.GetWidth(); } set { nativeRect.SetWidth(value);ApplyLayout();GC.KeepAlive(this); } }
	/// <summary> The height of the rectangle.  This will only change the side which is
	/// depending on the pinned corner of the rectangle.</summary>
	[Description("The height of the rectangle.")]
	[Category("Settings")]
	public double Height { get { return nativeRect.GetHeight(); } set { nativeRect.SetHeight(value);ApplyLayout();GC.KeepAlive(this); } }
	/// <summary> Standard rect translation.</summary>
	[Category("Settings")]
	public void SetBottomLeft(double x,double y) { nativeRect.Move(x,y);ApplyLayout();GC.KeepAlive(this); }
	/// <summary> Standard rect scale.</summary>
	[Category("Settings")]
	public void Magnify(double x,double y) { nativeRect.Magnify(x,y);ApplyLayout();GC.KeepAlive(this); }
	/// <summary> Standard rect positioning.</summary>
	[Category("Settings")]
	public void SetTopRight(double x,double y) { nativeRect.Position(x,y);ApplyLayout();GC.KeepAlive(this); }


	/// <summary>
	/// The pinned corner is swapped in only for the Position call and then restored, and it is
	/// touched only when it differs from the current pin.
	/// </summary>
	[Category("Settings")]
	public void SetTopRight(double x,double y, XRect2.RectCorner corner) { XRect2.RectCorner previous=PinnedCorner; if (corner!=previous) {PinnedCorner=corner;}nativeRect.Position(x,y); if (corner!=previous) {PinnedCorner=previous;}ApplyLayout();GC.KeepAlive(this); }
	

	/// <summary> Standard rect inset.</summary>
	[Category("Settings")]
	public void SetBottomRight(double x,double y) { nativeRect.Inset(x,y);ApplyLayout();GC.KeepAlive(this); }
	/// <summary> Returns the four corners.</summary>
	[Category("Settings")]
	public PointD2[] GetCorners()
	{
		// Each edge is read once, and the corners run bottom-left, top-left, top-right,
		// bottom-right, so consecutive entries, with the last wrapping to the first, form the four
		// sides that IsBorderClear relies on.
		double left=this.Left,bottom=this.Bottom,right=this.Right,top=this.Top;
		return new []
		{
			new PointD2(left,bottom),
			new PointD2(left,top),
			new PointD2(right,top),
			new PointD2(right,bottom)
		};
	}

	/// <summary> The rectangle as a System.Drawing Rectangle.</summary>
	[Description("The rectangle as a System.Drawing Rectangle.")]
	[Category("Settings")]
	public Rectangle DrawingRect { get { RectContext context=this.nativeRect.GetContext();int height,pageHeight,x,y,width;bool flip;x=Convert.ToInt32(this.Left);y=Convert.ToInt32(this.Top);width=Convert.ToInt32(this.Width);height=Convert.ToInt32(this.Height);Convert.ToInt32(context.Right);flip=true;pageHeight=(this.parent!=null)?Convert.ToInt32(context.Top):height;return new Rectangle(x,flip?pageHeight-y:y,width,height); }
		// Converts top-down drawing coordinates into this rect's space, using context.Top as the
		// page height. keepX and invertY are fixed true, so x passes through unchanged while y
		// becomes context.Top minus the value; with context.Top 800, value.Top 100 and
		// value.Bottom 150, the result is top 700 and bottom 650.
		set { RectContext context=this.nativeRect.GetContext();bool invertY,keepX;double left,bottom,right,top;keepX=true;invertY=true;left=keepX?value.Left:context.Right-value.Left;bottom=invertY?context.Top-value.Bottom:value.Bottom;right=keepX?value.Right:context.Right-value.Right;top=invertY?context.Top-value.Top:value.Top;SetEdges(left,bottom,right,top);ApplyLayout(); }
	}
	/// <summary> Converts a System.Drawing Rectangle.</summary>
	public static implicit operator XRect2(Rectangle rectangle) { return new XRect2(){DrawingRect=rectangle};}
	/// <summary> The corner we remain pinned to when resizing.</summary>
	[Description("The corner of the rectangle to pin.")]
	[Category("Settings")]
	public XRect2.RectCorner PinnedCorner
	{
		// The pin is stored in the native rect as an int and cast back to RectCorner, whose values
		// run from 0 to 3.
		get { return (XRect2.RectCorner)this.nativeRect.GetPin(); }
		set
		{
			// Unlike the edge and size setters, this setter does not call ApplyLayout.
			this.nativeRect.SetPin((int)value);
			GC.KeepAlive(this);
		}
	}
	/// <summary> Standard rect move.</summary>
	[Category("Settings")]
	public void SetPosition(double x,double y) { nativeRect.Resize(x,y);ApplyLayout();GC.KeepAlive(this); }
	/// <summary> Standard rect move with pin.</summary>
	[Category("Settings")]
	public void SetPosition(double x,double y,XRect2.RectCorner corner) { XRect2.RectCorner previous=PinnedCorner;if (corner!=previous) {PinnedCorner=corner;}nativeRect.Resize(x,y);if (corner!=previous) {PinnedCorner=previous;}ApplyLayout();GC.KeepAlive(this); }
	/// <summary> Standard rect size.</summary>
	[Category("Settings")]
	public void SetBounds(double x,double y,double width,double height) { this.nativeRect.ResizeAndPosition(x,y,width,height);this.ApplyLayout();GC.KeepAlive(this); }
	/// <summary> Merge with the given rect.</summary>
	[Category("Settings")]
	public void Merge(XRect2 rect) { this.ToBuilder().AddRectangle(rect.ToBuilder());this.ApplyLayout(); }
	/// <summary>
	/// Adds an existing path cursor into this rect's builder, then reapplies layout.
	/// </summary>
	internal void Merge(PathCursor cursor) { this.ToBuilder().AddRectangle(cursor);this.ApplyLayout(); }
	/// <summary> Standard rect size absolute.</summary>
	[Category("Settings")]
	public void SetEdges(double left,double bottom,double right,double top) { nativeRect.SetSides(left,bottom,right,top);ApplyLayout();GC.KeepAlive(this); }
	/// <summary> Standard rect size from existing rect.</summary>
	[Category("Settings")]
	public void CopyFrom(XRect2 rect) { if (rect==null) {return;}NativeRect.Intersect(nativeRect,rect.nativeRect);ApplyLayout();GC.KeepAlive(this);GC.KeepAlive(rect); }
	/// <summary> Does the rect overlap the given rect.</summary>
	[Category("Settings")]
	public bool SameBounds(XRect2 rect) { if (rect==null) {return false;}return !(this.MinX()>rect.MaxX() || this.MaxX()<rect.MinX() || this.MaxY()<rect.MinY() || this.MinY()>rect.MaxY()); }
	/// <summary>
	/// The tolerance shrinks the overlap, so the rects must overlap by more than tolerance on each
	/// axis. With x ranges 0..10 and 9..20 and tolerance 2, MaxX 10 &lt; 9+2 holds, so the result
	/// is false even though the plain overload, which counts touching edges, returns true.
	/// </summary>
	internal bool SameBounds(XRect2 rect, double tolerance) { if (rect==null) {return false;}return !(this.MinX()+tolerance>rect.MaxX() || this.MaxX()<rect.MinX()+tolerance || this.MaxY()<rect.MinY()+tolerance || this.MinY()+tolerance>rect.MaxY()); }
	/// <summary>
	/// The default tolerance comes from RuntimeSettings.GetScale().
	/// </summary>
	internal bool IntersectsEdge(PointD2 start, PointD2 end) { return this.IntersectsEdge(start,end,RuntimeSettings.GetScale()); }
	/// <summary>
	/// The sides are tested top, right, bottom, left, stopping at the first hit; the crossing point
	/// is discarded, and a null endpoint gives false.
	/// </summary>
	internal bool IntersectsEdge(PointD2 start, PointD2 end, double tolerance)
	{
		if (start==null || end==null) {return false;}
		double left=Left,top=Top,bottom=Bottom,right=Right;
		double x,y;
		if (SegmentIntersection(left,top,right,top, start.X,start.Y,end.X,end.Y,tolerance, out x,out y) || SegmentIntersection(right,top,right,bottom, start.X,start.Y,end.X,end.Y,tolerance, out x,out y) || SegmentIntersection(right,bottom,left,bottom, start.X,start.Y,end.X,end.Y,tolerance, out x,out y) || SegmentIntersection(left,bottom,left,top, start.X,start.Y,end.X,end.Y,tolerance, out x,out y)) { return true;}
		return false;
	}
	/// <summary> Union with rects.</summary>
	[Category("Settings")]
	public void Enclose(XRect2 rect) { this.Enclose(rect,true); }
	/// <summary>
	/// True when either rect contains the other within tolerance. Otherwise the rects must overlap,
	/// and then both horizontal extents or both vertical extents must match within tolerance. For
	/// example, with first 0..10 by 0..10, second 0..10 by 5..30 and tolerance 1, neither contains
	/// the other, but they overlap and share left and right, so the result is true.
	/// </summary>
	internal static bool AlmostEquals(XRect2 first, XRect2 second, double tolerance) { if (first.Contains(second,tolerance) || second.Contains(first,tolerance)) {return true;}if (!first.SameBounds(second,tolerance)) {return false;}bool sameLeft=(System.Math.Abs(first.MinX()-second.MinX())<tolerance),sameRight=(System.Math.Abs(first.MaxX()-second.MaxX())<tolerance),sameTop=(System.Math.Abs(first.MaxY()-second.MaxY())<tolerance),sameBottom=(System.Math.Abs(first.MinY()-second.MinY())<tolerance); return (sameLeft&sameRight) || (sameTop&sameBottom); }
	/// <summary> Union with rects.</summary>
	[Category("Settings")]
	public void Enclose(XRect2 rect, bool ignoreEmpty)
	{
		// A null rect changes nothing.
		if (rect!=null)
		{
			// With ignoreEmpty false, a zero-area rect still widens the union, so a degenerate
			// point rect pulls the bounds out to include it.
			if (ignoreEmpty)
			{
				// An empty rect is ignored; an empty current rect takes the other's bounds.
				if (!rect.HasArea) { return; }
				if  (!this.HasArea)
				{
					// The other rect's normalised edges are copied, so reversed edges on it come
					// out ordered.
					this.SetEdges(rect.MinX(),rect.MinY(),rect.MaxX(),rect.MaxY());
					return;
				}
			}

			// The union is built from normalised extents, so the result always has left ≤ right
			// and bottom ≤ top even when either input is reversed.
			double top=System.Math.Max(this.MaxY(),rect.MaxY());
			double bottom=System.Math.Min(this.MinY(),rect.MinY());
			double left=System.Math.Min(this.MinX(),rect.MinX());
			double right=System.Math.Max(this.MaxX(),rect.MaxX());
			this.SetEdges(left,bottom,right,top);
			this.ApplyLayout();
		}
		GC.KeepAlive(this);
		GC.KeepAlive(rect);
	}
	/// <summary> Determine if the rectangle encloses any area.</summary>
	[Description("Determine if the rectangle encloses any area.")]
	[Category("Settings")]
	public bool HasArea { get { return System.Math.Abs(this.Width) > System.Single.Epsilon && System.Math.Abs(this.Height) > System.Single.Epsilon; } }
	/// <summary> Test if the rect contains the given point.</summary>
	[Category("Settings")]
	public bool Contains(PointD2 point) { if (point==null) {return false;}return this.Contains(point.X,point.Y); }
	/// <summary> Test if the rect contains the given point.</summary>
	[Category("Settings")]
	public bool Contains(PointF point) { return this.Contains(point.X,point.Y); }
	/// <summary> Test if the rect contains the given point.</summary>
	[Category("Settings")]
	public bool Contains(Point point) { return this.Contains(point.X, (double) point.Y); }
	/// <summary> Test if the rect contains the given point.</summary>
	[Category("Settings")]
	public bool Contains(float x, float y) { return this.Contains((double) x,(double) y); }
	/// <summary> Test if the rect contains the given point.</summary>
	[Category("Settings")]
	public bool Contains(double x, double y) { return x>=this.Left && x<=this.Right && y>=this.Bottom && y<=this.Top; }
	/// <summary> Test if the rect contains the given rect.</summary>
	[Category("Settings")]
	public bool Contains(XRect2 rect) { if (rect==null) {return false;}return rect.MinX()>=this.MinX() && rect.MaxX()<=this.MaxX() && rect.MinY()>=this.MinY() && rect.MaxY()<=this.MaxY(); }
	/// <summary>
	/// The tolerance lets the inner rect stick out by up to tolerance on each side; with this
	/// 0..10, rect -0.5..10.5 and tolerance 1, the result is true.
	/// </summary>
	internal bool Contains(XRect2 rect, double tolerance) { if (rect==null) {return false;}return rect.MinX()+tolerance>=this.MinX() && rect.MaxX()<=this.MaxX()+tolerance && rect.MinY()+tolerance>=this.MinY() && rect.MaxY()<=this.MaxY()+tolerance; }
	/// <summary> Test whether the two rects are the same.</summary>
	[Description("Test whether the two rects are the same.")]
	[Category("Settings")]
	public bool Equals(XRect2 other) { bool result=(other!=null && this.nativeRect.SameAs(other.nativeRect));GC.KeepAlive(this);GC.KeepAlive(other);return result; }
	/// <summary> Test whether the two rects are the same.</summary>
	[Description("Test whether the two rects are the same.")]
	[Category("Settings")]
	public override bool Equals(object obj) { return this.Equals(obj as XRect2); }
	/// <summary> Is the given rect "close" to this one.  It just checks the corners.</summary>
	[Category("Settings")]
	public bool IsNear(XRect2 rect, double tolerance) { if (rect==null) {throw new ArgumentNullException("");}return System.Math.Abs(this.MinX()-rect.MinX())<=tolerance && System.Math.Abs(this.MaxX()-rect.MaxX())<=tolerance && System.Math.Abs(this.MinY()-rect.MinY())<=tolerance && System.Math.Abs(this.MaxY()-rect.MaxY())<=tolerance; }
	/// <summary> Compare the two rects.</summary>
	public int CompareTo(XRect2 other) { int result=(other==null)?1:this.nativeRect.CompareTo(other.nativeRect);GC.KeepAlive(this);GC.KeepAlive(other);return result; }
	/// <summary>
	/// Delegates to the locator's Resolve, or returns null when there is no locator.
	/// </summary>
	internal XRect2 Previous() { if (this.locator==null) {return null;}return this.locator.Resolve(this); }
	/// <summary>
	/// Called after each mutating setter; the locator's return value is ignored by every caller in
	/// this class.
	/// </summary>
	private XRect2 ApplyLayout() { if (this.locator==null) {return null;}return this.locator.Apply(this); }
	/// <summary>
	/// Adds the given rect into this rect's path, then hands that rect, not this one, to the
	/// locator.
	/// </summary>
	internal XRect2 ApplyLayout(XRect2 rect) {if (rect!=null) {this.ToBuilder().AddRectangle(rect.ToBuilder());}if (this.locator==null) {return null;}return this.locator.Apply(rect); }
	/// <summary>
	/// Arranges this rect inside box through their path cursors using the given flags and mode; box
	/// must be non-null.
	/// </summary>
	[Category("Settings")]
	public void ApplyTransform(XRect2 box, ConvertFlags flags, ConvertMode mode) {this.ToBuilder().ArrangeInBox(box.ToBuilder(),flags,mode);this.ApplyLayout(); }
	/// <summary>
	/// Returns false if any point lies inside the rect after SetBottomRight applies the tolerance
	/// inset, or if any polygon edge crosses a rect side away from every segment endpoint. The rect
	/// passed in is changed by this call.
	/// </summary>
	internal static bool IsBorderClear(XRect2 rect, PointD2[] points, double tolerance)
	{
		int index;
		// The corners are captured before the inset, so the crossing tests use the original sides.
		PointD2[] corners=rect.GetCorners();
		rect.SetBottomRight(tolerance,tolerance);
		// The points form a closed polygon, and any vertex inside the inset rect fails the test at
		// once.
		for (int p=0;p<points.Length;p++) { if (rect.Contains(points[p])) {return false;} }
		for (index=0;index<points.Length;index++)
		{
			// Index 0 pairs the last point with the first, which closes the polygon.
			PointD2 start=(index==0)?points[points.Length-1]:points[index-1];
			PointD2 end=points[index];
			int corner;
			for (corner=0;corner<corners.Length;corner++)
			{
				// The same wrap turns the four corners into four closed sides.
				PointD2 edgeStart=(corner==0)?corners[corners.Length-1]:corners[corner-1];
				PointD2 edgeEnd=corners[corner];
				PointD2 crossing=SegmentIntersection(start,end,edgeStart,edgeEnd,tolerance);
				// Crossings within tolerance of any endpoint are ignored, so a polygon that only
				// touches the rect at vertices or corners still passes.
				if (crossing!=null && !crossing.Near(start,tolerance) && !crossing.Near(end,tolerance) && !crossing.Near(edgeStart,tolerance) && !crossing.Near(edgeEnd,tolerance)) { return false; }
			}
		}
		return true;
	}
	/// <summary>
	/// Wraps the scalar overload, returning the crossing point or null.
	/// </summary>
	internal static PointD2 SegmentIntersection(PointD2 start1, PointD2 end1, PointD2 start2, PointD2 end2, double tolerance)
	{
		double x,y;
		if (!SegmentIntersection(start1.X,start1.Y,end1.X,end1.Y,start2.X,start2.Y,end2.X,end2.Y,tolerance, out x,out y))
		{
			return null;
		}
		return new PointD2(x,y);
	}
	/// <summary>
	/// Each segment becomes a line a·x + b·y = c with a = dy and b = dx, and Cramer's rule solves
	/// the pair. For (0,0)-(2,2) against (0,2)-(2,0): c1 = 0, c2 = -4 and det = -8, giving x = 1
	/// and y = 1.
	/// </summary>
	internal static bool SegmentIntersection(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double tolerance, out double x, out double y)
	{
		// The outputs are zeroed first so every false return still assigns them.
		x=y=0;
		double dx1=x1-x2;
		double dy1=y2-y1;
		
		double c1=dy1*x1+dx1*y1, dx2=x3-x4, dy2=y4-y3, c2=dy2*x3+dx2*y3, det=dy1*dx2-dy2*dx1;
		// A near-zero determinant means the lines are parallel or a segment is degenerate; the
		// same tolerance serves both as this threshold and as the positional slack below.
		if (System.Math.Abs(det) < tolerance) { return false; }
		x=(dx2*c1-dx1*c2)/det;

		// The point must fall inside the overlap of both segments' bounding boxes, widened by
		// tolerance, which confines an infinite-line hit to the segments themselves.
		double lowX=System.Math.Max(System.Math.Min(x1,x2),System.Math.Min(x3,x4)),highX=System.Math.Min(System.Math.Max(x1,x2),System.Math.Max(x3,x4)),lowY=System.Math.Max(System.Math.Min(y1,y2),System.Math.Min(y3,y4)),highY=System.Math.Min(System.Math.Max(y1,y2),System.Math.Max(y3,y4));
		if (x+tolerance<lowX) {return false;}
		if (x-tolerance>highX) {return false;}
		// y is computed only after x passes its bounds.
		y=(dy1*c2-dy2*c1)/det;
		if (y+tolerance<lowY) {return false;}
		if (y-tolerance>highY) {return false;}

		return true;
	}
	/// <summary> Enumeration indicating the corner which is staying fixed when
	/// resizing a rect.</summary>
	internal enum RectCorner
	{
		/// <summary>
		/// These values match the int stored through SetPin.
		/// </summary>
		BottomLeft=0x0, TopLeft=0x1, TopRight=0x2, BottomRight=0x3
	};
}

internal sealed partial class RectOptions
{
	/// <summary>
	/// Both fields are set only through the constructor's private setters, so the options stay
	/// fixed after construction; the defaults are the enum's default value and a null context.
	/// </summary>
	private RectOptions.RectMode mode;
	private PathSegment2 context;
	internal RectOptions(RectOptions.RectMode mode = default(RectOptions.RectMode), PathSegment2 context = null)
	{
		this.SetMode(mode);
		this.SetContext(context);
	}
	public RectOptions.RectMode GetMode()
	{
		return this.mode;
	}
	private void SetMode(RectOptions.RectMode value)
	{
		this.mode = value;
	}
	public PathSegment2 GetContext()
	{
		return this.context;
	}
	private void SetContext(PathSegment2 value)
	{
		this.context = value;
	}
}

internal sealed partial class PixelBuffer
{
	public bool Reordered;
	public readonly bool Packed;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int length;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IntPtr handle;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte[] pixels;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte[] reordered;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int rowWidth;
	internal PixelBuffer()
	{
	}
	/// <summary>
	/// Only stores the values; nothing is read from the handle until ReadPixels.
	/// </summary>
	internal PixelBuffer(int rowWidth, bool packed, int length, IntPtr handle)
	{
		this.rowWidth = rowWidth;
		this.Packed = packed;
		this.length = length;
		this.handle = handle;
	}
	/// <summary>
	/// The result is cached after the first call. When the stride equals rowWidth, the whole block
	/// is read in a loop, because Stream.Read may return fewer bytes than asked. Otherwise each
	/// packed row is copied into a stride-spaced slot, leaving the padding bytes zero: rowWidth 6
	/// with length 12 gives stride 8, 2 rows and a 16-byte array with rows at offsets 0 and 8.
	/// </summary>
	public byte[] ReadPixels()
	{
		Stream stream;
		int read;
		if (this.pixels == null)
		{
			using (stream = NativeInterop.OpenReadStream(this.handle,this.length))
			{
				int stride = this.GetStride();
	
				if (stride==this.rowWidth)
				{
					this.pixels=new byte[this.length];
					stream.Position=0;
					read=stream.Read(this.pixels,0,this.length);
					int total=read;
					while (total<this.length && read>0)
					{
						read=stream.Read(this.pixels,total,this.length-total);
						total+=read;
					}
				}
				else
				{
					// Integer division drops any trailing partial row.
					int rows=this.length/this.rowWidth;
					this.pixels=new byte[stride*rows];
					stream.Position=0;
					int offset=0;
					for (int row=0;row<rows;row++)
					{
						read=stream.Read(this.pixels,offset,this.rowWidth);
						int done=read;
						while (done<this.rowWidth && read>0)
						{
							read=stream.Read(this.pixels,offset+done,this.rowWidth-done);
							done+=read;
						}
						// A non-positive read means the stream ended mid-row, so the partly filled
						// array is returned.
						if (read<=0)
						{
							// The short array stays cached in pixels, so later calls return it
							// without reading again.
							return this.pixels;
						}
						offset+=stride;
					}
				}
			}
			return this.pixels;
		}
		return this.pixels;
	}
	/// <summary>
	/// The last stride-sized row of the source is copied to the first slot and so on, copying only
	/// rowWidth bytes per row. With 2 rows and stride 8, offset 8 goes to target 0, then offset 0
	/// goes to target 8.
	/// </summary>
	public byte[] ReadReordered()
	{
		if (reordered==null)
		{
			byte[] source=this.ReadPixels();
			int stride=this.GetStride();
			// Rows are flipped into bitmap order.
			reordered=new byte[source.Length];
			// The row count is derived from the padded source length divided by the stride.
			int rows=source.Length/stride;
			int target=0;
			int offset=source.Length-stride;
			for (int row=0;row<rows;row++)
			{
				Array.Copy(source,offset,reordered,target,this.rowWidth);
				target+=stride;
				offset-=stride;
			}
		}
		return this.reordered;
	}
	public int GetStride()
	{
		// Rounds rowWidth up to a multiple of 4: 6 gives 9 - 9%4 = 8, and 8 gives 11 - 3 = 8.
		return this.rowWidth+3-(this.rowWidth+3)%4;
	}
}
