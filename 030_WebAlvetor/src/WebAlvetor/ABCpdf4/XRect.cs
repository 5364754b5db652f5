/*
 * Wraps an NRect handle and forwards its geometry properties and operations to it. Each access
 * ends with GC.KeepAlive, so the finalizer cannot free the rectangle while a call is still using
 * it. Dispose deletes the handle only when no owner was given; an owned handle is just dropped. A
 * container rectangle supplies the height used to flip between this class's bottom-up coordinates
 * and the top-down System.Drawing.Rectangle.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace WebAlvetor.ABCpdf4 {
[Category("Component")]
[Description("XRect class.")]
internal class XRect : IDisposable {
	/// <summary>
	/// The handle all members work through; Dispose resets it to default, which makes IsNull true.
	/// </summary>
	internal WebAlvetor.ABCpdf8.Internal.NRect mRect;
	/// <summary>
	/// A non-null owner means another object is responsible for the native rectangle, so Dispose
	/// must not delete it.
	/// </summary>
	private object mOwner;
	/// <summary>
	/// Supplies the height for the y-axis flip in Rectangle; null means the flip uses this
	/// rectangle's own height on get and the incoming rectangle's height on set.
	/// </summary>
	private XRect mContainer;

	internal XRect(WebAlvetor.ABCpdf8.Internal.NRect rect, XRect inContainer, object inOwner) {
		mRect = rect;
		mOwner = inOwner;
		// A null container makes the rectangle its own container, so Rectangle flips against its
		// own Height.
		mContainer = inContainer == null ? this : inContainer;
	}
	internal XRect(WebAlvetor.ABCpdf8.Internal.NRect rect, int inContainerHeight, object inOwner) {
		mRect = rect;
		mOwner = inOwner;
		// This XRect exists only to carry the given height for the flip; it owns its own NRect,
		// which is deleted when it is disposed or finalized.
		mContainer = new XRect();
		mContainer.Height = inContainerHeight;
	}

	[Category("Settings")]
	[Description("XRect constructor.")]
	public XRect() {
		mRect = WebAlvetor.ABCpdf8.Internal.NRect.New();
		mOwner = null;
		mContainer = null; // indicates no inner container
	}
	
	[Category("Settings")]
	[Description("XRect constructor.")]
	public XRect(string value) {
		mRect = WebAlvetor.ABCpdf8.Internal.NRect.New();
		mOwner = null;
		mContainer = null; // indicates no inner container
		mRect.String = value;
		// Keeps the wrapper reachable until the string has been parsed into the native rectangle.
		GC.KeepAlive(this);
	}

	[Category("Settings")]
	[Description("XRect destructor.")]
	~XRect() {
		// Dispose(bool) does not branch on disposing, so finalization does the same cleanup as an
		// explicit Dispose.
		Dispose(false);
	}

	[Category("Settings")]
	[Description("Dispose of the XPoint.")]
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	[Category("Settings")]
	[Description("Dispose of the XPoint.")]
	protected virtual void Dispose(bool disposing) {
		// The IsNull guard makes a second Dispose leave the handle alone instead of deleting it
		// twice.
		if (!mRect.IsNull) {
			if (mOwner == null) {
				mRect.Delete();
			}
			mRect = default(WebAlvetor.ABCpdf8.Internal.NRect);
		}
		mOwner = null;
		GC.KeepAlive(this);
	}

	[Category("Settings")]
	[Description("A string representation of the rectangle.")]
	public override string ToString () { return String; }

	[Category("Settings")]
	[Description("A string representation of the rectangle.")]
	public virtual string String {
		get {
			// The value is read into a local before KeepAlive so the native read finishes while
			// the wrapper is still reachable.
			string value = mRect.String;
			GC.KeepAlive(this);
			return value;
		}
		set {
			mRect.String = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings")]
	[Description("The offset of the top edge from the bottom left.")]
	public virtual double Top {
		get {
			double value = mRect.Top;
			GC.KeepAlive(this);
			return value;
		}
		set {
			mRect.Top = value;
			GC.KeepAlive(this);
		}
	}
	[Category("Settings")]
	[Description("The offset of the left edge from the bottom left.")]
	public virtual double Left {
		get {
			double value = mRect.Left;
			GC.KeepAlive(this);
			return value;
		}
		set {
			mRect.Left = value;
			GC.KeepAlive(this);
		}
	}
	[Category("Settings")]
	[Description("The offset of the bottom edge from the bottom left.")]
	public virtual double Bottom {
		get {
			double value = mRect.Bottom;
			GC.KeepAlive(this);
			return value;
		}
		set {
			mRect.Bottom = value;
			GC.KeepAlive(this);
		}
	}
	[Category("Settings")]
	[Description("The offset of the right edge from the bottom left.")]
	public virtual double Right {
		get {
			double value = mRect.Right;
			GC.KeepAlive(this);
			return value;
		}
		set {
			mRect.Right = value;
			GC.KeepAlive(this);
		}
	}
	[Category("Settings")]
	[Description("The width of the rectangle.")]
	public virtual double Width {
		get {
			double value = mRect.Width;
			GC.KeepAlive(this);
			return value;
		}
		set {
			mRect.Width = value;
			GC.KeepAlive(this);
		}
	}
	[Category("Settings")]
	[Description("The height of the rectangle.")]
	public virtual double Height {
		get {
			double value = mRect.Height;
			GC.KeepAlive(this);
			return value;
		}
		set {
			mRect.Height = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings")]
	[Description("Translate the rectangle up and right.")]
	public virtual void Move(double x, double y) {
		mRect.Move(x, y);
		GC.KeepAlive(this);
	}
	[Category("Settings")]
	[Description("Scale the rectangle preserving position.")]
	public virtual void Magnify(double x, double y) {
		mRect.Magnify(x, y);
		GC.KeepAlive(this);
	}
	[Category("Settings")]
	[Description("Move the rectangle preserving width and height.")]
	public virtual void Position(double x, double y) {
		mRect.Position(x, y);
		GC.KeepAlive(this);
	}
	[Category("Settings")]
	[Description("Inset the rectangle horizontally and vertically.")]
	public virtual void Inset(double x, double y) {
		mRect.Inset(x, y);
		GC.KeepAlive(this);
	}
	
	[Category("Settings")]
	[Description("The rectangle as a System.Drawing Rectangle.")]
	public virtual System.Drawing.Rectangle Rectangle {
		get {
			// Converts to top-down pixels. With container height 792, Left 50, Top 700, Width 100
			// and Height 50, the result is Rectangle(50, 92, 100, 50). Convert.ToInt32 rounds each
			// double to the nearest integer, and halves go to the even integer.
			double containerHeight = mContainer != null ? mContainer.Height : Height;
			return new System.Drawing.Rectangle(Convert.ToInt32(Left), Convert.ToInt32(containerHeight - Top), Convert.ToInt32(Width), Convert.ToInt32(Height));
		}
		set {
			double containerHeight = mContainer != null ? mContainer.Height : value.Height;
			// The reverse flip. Rectangle(50, 92, 100, 50) against height 792 gives left 50, 792 -
			// 142 = 650, right 150 and 792 - 92 = 700. With no container the incoming height is
			// used, so a rectangle at y 0 with height 50 maps to 0 and 50.
			mRect.SetSides(value.Left, containerHeight - value.Bottom, value.Right, containerHeight - value.Top);
			GC.KeepAlive(this);
		}
	}

	[Category("Settings")]
	[Description("The corner of the rectangle to pin.")]
	public virtual int Pin {
		get {
			int value = mRect.Pin;
			GC.KeepAlive(this);
			return value;
		}
		set {
			mRect.Pin = value;
			GC.KeepAlive(this);
		}
	}
	[Category("Settings")]
	[Description("Resize the rectangle preserving position.")]
	public virtual void Resize(double w, double h) {
		mRect.Resize(w, h);
		GC.KeepAlive(this);
	}
	[Category("Settings")]
	[Description("Set the position and size of the rectangle.")]
	public virtual void SetRect(double x, double y, double w, double h) {
		mRect.ResizeAndPosition(x, y, w, h);
		GC.KeepAlive(this);
	}
	
	[Category("Settings")]
	[Description("Corner Enumeration.")]
	public enum Corner {
		[Category("Settings")]
		[Description("Bottom Left Corner.")]
		BottomLeft = 0,
		[Category("Settings")]
		[Description("Top Left Corner.")]
		TopLeft = 1,
		[Category("Settings")]
		[Description("Bottom Right Corner.")]
		BottomRight = 2,
		[Category("Settings")]
		[Description("Top Right Corner.")]
		TopRight = 3
	}
	
}
}
