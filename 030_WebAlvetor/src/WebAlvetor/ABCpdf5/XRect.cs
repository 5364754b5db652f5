#region Using directives

using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Drawing;

using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Internal;

#endregion

namespace WebAlvetor.ABCpdf5
{
	/// <summary>
	/// XRect class.
	/// </summary>
	[Category("Component")]
	[Description("XRect class.")]
	class XRect : IDisposable
	{
		#region Constructors

		/// <summary>
		/// XRect constructor.
		/// </summary>
		[Description("XRect constructor.")]
		[Category("Settings")]
		public XRect()
		{
			// The native rectangle is created here and owned by this instance, so Dispose deletes
			// it because no owner is set.
			mRect = NRect.New();
			if (mRect.IsNull) throw PDFException.Create("Unable to create XRect object.");
			mOwner = null;
			mContainer = null;
		}
		
		/// <summary>
		/// XRect constructor.
		/// </summary>
		[Category("Settings")]
		[Description("XRect constructor.")]
		public XRect(string value)
		{
			mRect = NRect.New();
			if (mRect.IsNull) throw PDFException.Create("Unable to create XRect object.");
			mOwner = null;
			mContainer = null;
			mRect.String = value;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Wraps an existing native rectangle without taking ownership when an owner is given. A
		/// null container makes the rectangle its own container, so screen conversion flips against
		/// its own height.
		/// </summary>
		internal XRect(NRect rect, XRect inContainer, object inOwner)
		{
			mRect = rect;
			mOwner = inOwner;
			mContainer = (inContainer == null) ? this : inContainer;
		}

		/// <summary>
		/// Builds a private container that carries only a height, used to flip between bottom-up
		/// page coordinates and top-down screen coordinates.
		/// </summary>
		internal XRect(NRect rect, int inContainerHeight, object inOwner)
		{
			mRect = rect;
			mOwner = inOwner;
			mContainer = new XRect();
			mContainer.Height = inContainerHeight;
		}

		/// <summary>
		/// XRect destructor.
		/// </summary>
		[Description("XRect destructor.")]
		[Category("Settings")]
		~XRect()
		{
			Dispose(false);
		}

		#endregion

		#region Dispose
		/// <summary>
		/// Dispose of the XPoint.
		/// </summary>
		[Description("Dispose of the XPoint.")]
		[Category("Settings")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	
		/// <summary>
		/// Dispose of the XPoint.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XPoint.")]
		protected virtual void Dispose(bool disposing) 
		{
			// The native handle is deleted only when no owner holds it; an owned rectangle is
			// merely detached. Resetting to an empty NRect makes a second Dispose do nothing.
			if (!mRect.IsNull)
			{
				if (mOwner == null)	mRect.Delete();
				mRect = new NRect();
			}
			mOwner = null;
			// Keeps this instance reachable until the native calls above finish, so the finalizer
			// cannot run while mRect is still in use.
			GC.KeepAlive(this);
		}

		#endregion

		#region ToString

		/// <summary>
		/// A string representation of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the rectangle.")]
		public override string ToString()
		{
			return String;
		}

		internal DirectRect DirectRect { get { return new DirectRect(this, mRect); } }
		#endregion
		#region Public Properties

		/// <summary>
		/// A string representation of the rectangle.
		/// </summary>
		[Description("A string representation of the rectangle.")]
		[Category("Settings")]
		public virtual string String
		{
			// Every native access is followed by GC.KeepAlive so the finalizer cannot delete the
			// native rectangle during the call.
			get { string result = mRect.String; GC.KeepAlive(this); return result; }
			set { mRect.String = value;	GC.KeepAlive(this); }
		}

		/// <summary>
		/// The offset of the top edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		[Description("The offset of the top edge from the bottom left.")]
		public virtual double Top
		{
			get { double result = mRect.Top; GC.KeepAlive(this); return result; }
			set { mRect.Top = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The offset of the left edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		[Description("The offset of the left edge from the bottom left.")]
		public virtual double Left
		{
			get { double result = mRect.Left; GC.KeepAlive(this); return result; }
			set { mRect.Left = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The offset of the bottom edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		[Description("The offset of the bottom edge from the bottom left.")]
		public virtual double Bottom
		{
			get { double result = mRect.Bottom; GC.KeepAlive(this); return result; }
			set { mRect.Bottom = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The offset of the right edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		[Description("The offset of the right edge from the bottom left.")]
		public virtual double Right
		{
			get { double result = mRect.Right; GC.KeepAlive(this); return result; }
			set { mRect.Right = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The width of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("The width of the rectangle.")]
		public virtual double Width
		{
			get { double result = mRect.Width; GC.KeepAlive(this); return result; }
			set { mRect.Width = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The height of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("The height of the rectangle.")]
		public virtual double Height
		{
			get { double result = mRect.Height; GC.KeepAlive(this); return result; }
			set { mRect.Height = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// Translate the rectangle up and right.
		/// </summary>
		[Category("Settings")]
		[Description("Translate the rectangle up and right.")]
		public virtual void Move(double x, double y)
		{
			mRect.Move(x, y);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Scale the rectangle preserving position.
		/// </summary>
		[Category("Settings")]
		[Description("Scale the rectangle preserving position.")]
		public virtual void Magnify(double x, double y)
		{
			mRect.Magnify(x, y);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Move the rectangle preserving width and height.
		/// </summary>
		[Category("Settings")]
		[Description("Move the rectangle preserving width and height.")]
		public virtual void Position(double x, double y)
		{
			mRect.Position(x, y);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Inset the rectangle horizontally and vertically.
		/// </summary>
		[Category("Settings")]
		[Description("Inset the rectangle horizontally and vertically.")]
		public virtual void Inset(double x, double y)
		{
			mRect.Inset(x, y);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The rectangle as a System.Drawing Rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("The rectangle as a System.Drawing Rectangle.")]
		public virtual System.Drawing.Rectangle Rectangle
		{
			get {
				// Page coordinates rise from the bottom while screen coordinates fall from the
				// top, so the screen Y is the container height minus Top. For a container height
				// of 792 and Top 700, Y is 92. Without a container the rectangle's own height is
				// used.
				double height = (mContainer != null ? mContainer.Height : Height);
				// Convert.ToInt32 rounds to the nearest integer, with halves going to the even
				// value, so fractional edges can move by up to half a unit.
				return new Rectangle(Convert.ToInt32(Left), Convert.ToInt32(height - Top), Convert.ToInt32(Width), Convert.ToInt32(Height));
			}
			set {
				// With no container, the incoming rectangle's own height is the flip reference, so
				// Top maps to Height minus Top and Bottom maps to Height minus Bottom.
				double height = (mContainer != null ? mContainer.Height : value.Height);
				// Screen Bottom becomes the lower page edge and screen Top becomes the upper one,
				// so the sides are passed as left, bottom, right, top in page terms.
				mRect.SetSides(value.Left, height - value.Bottom, value.Right, height - value.Top);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Corner Enumeration.
		/// </summary>
		[Category("Settings")]
		[Description("Corner Enumeration.")]
		public enum Corner
		{
			/// <summary>Bottom Left Corner.</summary>
			[Description("Bottom Left Corner.")]
			[Category("Settings")]
			BottomLeft,

			/// <summary>Top Left Corner.</summary>
			[Category("Settings")]
			[Description("Top Left Corner.")]
			TopLeft,

			/// <summary>Bottom Right Corner.</summary>
			[Description("Bottom Right Corner.")]
			[Category("Settings")]
			BottomRight,

			/// <summary>Top Right Corner.</summary>
			[Description("Top Right Corner.")]
			[Category("Settings")]
			TopRight,
		}

		/// <summary>
		/// The corner of the rectangle to pin.
		/// </summary>
		[Category("Settings")]
		[Description("The corner of the rectangle to pin.")]
		public virtual int Pin
		{
			// The value is held as an int; it is expected to match the Corner enumeration,
			// although nothing here enforces that.
			get { int result = mRect.Pin; GC.KeepAlive(this); return result; }
			set { mRect.Pin = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// Resize the rectangle preserving position.
		/// </summary>
		[Category("Settings")]
		[Description("Resize the rectangle preserving position.")]
		public virtual void Resize(double w, double h)
		{
			mRect.Resize(w, h);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Set the position and size of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("Set the position and size of the rectangle.")]
		public virtual void SetRect(double x, double y, double w, double h)
		{
			// Sets position and size in one native call, so the rectangle never passes through a
			// half-updated state.
			mRect.ResizeAndPosition(x, y, w, h);
			GC.KeepAlive(this);
		}
		#endregion
		#region Internals

		/// <summary>
		/// Rectangle in a native format.
		/// </summary>
		internal NRect mRect;
		private object mOwner;
		private XRect mContainer;
		#endregion
	}
}
