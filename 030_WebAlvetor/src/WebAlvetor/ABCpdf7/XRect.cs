/*
 * Wraps a native rectangle handle whose coordinates use a bottom-left origin, forwarding edge,
 * size and geometry operations to it and calling GC.KeepAlive after each, so the finalizer cannot
 * release the handle mid-call. A rectangle built by the public constructors owns its native handle
 * and deletes it on disposal; one built with an owner only drops it. The container rectangle
 * supplies the height used when converting to and from the top-left System.Drawing Rectangle.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8;

namespace WebAlvetor.ABCpdf7 {
[Category("Component"), Description("XRect class.")]
internal class XRect : IDisposable {
	/// <summary>
	/// Internal so that Intersect can pass another XRect's native handle directly.
	/// </summary>
	internal NRect mRect = WebAlvetor.ABCpdf8.Internal.NRect.Null;
	private Object mOwner;
	/// <summary>
	/// Rect whose Height flips Y in Rectangle; when this is null, the getter uses this rect's own
	/// Height and the setter uses the incoming Rectangle's Height.
	/// </summary>
	private XRect mContainer;

//	constructors

	internal XRect(NRect rect, XRect inContainer, Object inOwner) {
		mRect = rect;
		mOwner = inOwner;
		// A missing container falls back to this rectangle itself, so flips use its current
		// Height.
		mContainer = (inContainer == null ? this : inContainer);
	}

	internal XRect(NRect rect, int inContainerHeight, Object inOwner) {
		mRect = rect;
		mOwner = inOwner;
		// Only the height is needed, so a separate owning XRect stores just that value.
		mContainer = new XRect();
		mContainer.Height = inContainerHeight;
	}

	[Category("Settings"), Description("XRect constructor.")]
	public XRect() {
		mRect = WebAlvetor.ABCpdf8.Internal.NRect.New();
		// A native allocation failure is reported as a PDFException rather than leaving a null
		// handle.
		if(mRect.IsNull)
			throw PDFException.Create("Unable to create XRect object.");

		mOwner = null;
		mContainer = null;
	}

	[Category("Settings"), Description("XRect constructor.")]
	public XRect(String value) {
		mRect = WebAlvetor.ABCpdf8.Internal.NRect.New();
		if(mRect.IsNull)
			throw PDFException.Create("Unable to create XRect object.");

		mOwner = null;
		mContainer = null;

		// The string is handed to the native rectangle to parse; no parsing happens in managed
		// code.
		mRect.String = value;
		GC.KeepAlive(this);
	}

//	destructors

	[Category("Settings"), Description("XRect destructor.")]
	~XRect() {
		Dispose(false);
	}

	[Category("Settings"), Description("Dispose of the XPoint.")]
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	[Category("Settings"), Description("Dispose of the XPoint.")]
	protected virtual void Dispose(bool disposing) {
		if(!mRect.IsNull) {
			// Only a rectangle created without an owner deletes its native handle; an owned handle
			// is just cleared.
			if (mOwner == null)
				mRect.Delete();
			mRect = default(WebAlvetor.ABCpdf8.Internal.NRect);
		}
		mOwner = null;
		GC.KeepAlive(this);
	}

//	toString

	[Category("Settings"), Description("A string representation of the rectangle.")]
	public override String ToString() {
		return String;
	}

	//internal stuff

	internal WebAlvetor.ABCpdf8.Internal.DirectRect DirectRect {
		// Each access builds a new DirectRect over this wrapper and its handle.
		get { return new WebAlvetor.ABCpdf8.Internal.DirectRect(this, mRect); }
	}
	

//	string

	[Category("Settings"), Description("A string representation of the rectangle.")]
	public virtual String String {
		get {
			String ret = mRect.String; GC.KeepAlive(this); return ret;
		}
		set {
			mRect.String = value; GC.KeepAlive(this);
		}
	}

//	top

	[Category("Settings"), Description("The offset of the top edge from the bottom left.")]
	public virtual double Top {
		get {
			double ret = mRect.Top; GC.KeepAlive(this); return ret;
		}
		set {
			mRect.Top = value; GC.KeepAlive(this);
		}
	}

//	left

	[Category("Settings"), Description("The offset of the left edge from the bottom left.")]
	public virtual double Left {
		get {
			double ret = mRect.Left; GC.KeepAlive(this); return ret;
		}
		set {
			mRect.Left = value; GC.KeepAlive(this);
		}
	}

//	bottom

	[Category("Settings"), Description("The offset of the bottom edge from the bottom left.")]
	public virtual double Bottom {
		get {
			double ret = mRect.Bottom; GC.KeepAlive(this); return ret;
		}
		set {
			mRect.Bottom = value; GC.KeepAlive(this);
		}
	}

//	right

	[Category("Settings"), Description("The offset of the right edge from the bottom left.")]
	public virtual double Right {
		get {
			double ret = mRect.Right; GC.KeepAlive(this); return ret;
		}
		set {
			mRect.Right = value; GC.KeepAlive(this);
		}
	}

//	w

	[Category("Settings"), Description("The width of the rectangle.")]
	public virtual double Width {
		get {
			double ret = mRect.Width; GC.KeepAlive(this); return ret;
		}
		set {
			mRect.Width = value; GC.KeepAlive(this);
		}
	}

//	h

	[Category("Settings"), Description("The height of the rectangle.")]
	public virtual double Height {
		get {
			double ret = mRect.Height; GC.KeepAlive(this); return ret;
		}
		set {
			mRect.Height = value; GC.KeepAlive(this);
		}
	}

//	move

	[Category("Settings"), Description("Translate the rectangle up and right.")]
	public virtual void Move(double x, double y) {
		mRect.Move(x, y); GC.KeepAlive(this);
	}

//	magnify

	[Category("Settings"), Description("Scale the rectangle preserving position.")]
	public virtual void Magnify(double x, double y) {
		mRect.Magnify(x, y); GC.KeepAlive(this);
	}

//	position

	[Category("Settings"), Description("Move the rectangle preserving width and height.")]
	public virtual void Position(double x, double y) {
		mRect.Position(x, y);  GC.KeepAlive(this);
	}

//	inset

	[Category("Settings"), Description("Inset the rectangle horizontally and vertically.")]
	public virtual void Inset(double x, double y) {
		mRect.Inset(x, y);  GC.KeepAlive(this);
	}

	[Category("Settings"), Description("The rectangle as a System.Drawing Rectangle.")]
	public virtual Rectangle Rectangle {
		get {
			// Top is measured from the bottom, so the drawing Y is the flip height minus Top: a
			// flip height of 792, Top 700 and Height 100 give Y 92. Convert.ToInt32 rounds halves
			// to the nearest even integer.
			double height;
			if (mContainer != null)
				height = mContainer.Height;
			else
				height = Height;
			return new Rectangle(
				Convert.ToInt32(Left),
				Convert.ToInt32(height - Top),
				Convert.ToInt32(Width),
				Convert.ToInt32(Height)
			);
		}
		set {
			// Reverses the flip, turning the drawing Bottom and Top into PDF bottom and top edges:
			// with container height 792, Rectangle(10, 92, 50, 100) gives SetSides(10, 600, 60,
			// 700).
			double height;
			if (mContainer != null)
				height = mContainer.Height;
			else
				height = value.Height;
			SetSides(
				value.Left,
				height - value.Bottom,
				value.Right,
				height - value.Top
			);
		}
	}

	[Category("Settings"), Description("Corner Enumeration.")]
	public enum Corner {
		[Category("Settings"), Description("Bottom Left Corner.")]
		BottomLeft,
		[Category("Settings"), Description("Top Left Corner.")]
		TopLeft,
		[Category("Settings"), Description("Bottom Right Corner.")]
		BottomRight,
		[Category("Settings"), Description("Top Right Corner.")]
		TopRight,
	}
	
//	pin

	[Category("Settings"), Description("The corner of the rectangle to pin.")]
	public virtual int Pin {
		// Pin is exposed as a raw int and passed to the native side unchanged; it is not typed as
		// Corner here.
		get {
			int ret = mRect.Pin; GC.KeepAlive(this); return ret;
		}
		set {
			mRect.Pin = value; GC.KeepAlive(this);
		}
	}

//	resize

	[Category("Settings"), Description("Resize the rectangle preserving position.")]
	public virtual void Resize(double w, double h) {
		mRect.Resize(w, h);  GC.KeepAlive(this);
	}

//	setRect

	[Category("Settings"), Description("Set the position and size of the rectangle.")]
	public virtual void SetRect(double x, double y, double w, double h) {
		mRect.ResizeAndPosition(x, y, w, h);  GC.KeepAlive(this);
	}

	[Category("Settings"), Description("Set the position and size of the rectangle.")]
	public virtual void SetRect(XRect rect) {
		// Delegates to DirectRect wrappers over both native handles rather than calling the
		// handles directly.
		DirectRect.SetRect(rect.DirectRect);
	}

//	setSides

	[Category("Settings"), Description("Set the sides of the rectangle.")]
	public virtual void SetSides(double x1, double y1, double x2, double y2) {
		mRect.SetSides(x1, y1, x2, y2);  GC.KeepAlive(this);
	}

//	intersect

	[Category("Settings"), Description("Intersect the rectangle with another rectangle.")]
	public virtual void Intersect(XRect rect) {
		// Both wrappers are kept alive because the call uses both native handles.
		NRect.Intersect(mRect, rect.mRect);  GC.KeepAlive(this); GC.KeepAlive(rect);
	}

//	fitIn

	[Category("Settings"), Description("Fit the rectangle as content inside another rectangle.")]
	public virtual void FitIn(XRect rect, ContentAlign align, ContentScaleMode scaleMode) {
		// The align and scale mode enums are converted to the ABCpdf8 types by numeric value, so
		// their members must line up.
		DirectRect.FitIn(rect.DirectRect, (WebAlvetor.ABCpdf8.ContentAlign)align, (WebAlvetor.ABCpdf8.ContentScaleMode)scaleMode);
	}
}
}
