/*
 * Wraps a native rectangle handle (NRect) so its edges, size, pin and string form can be read and
 * changed from managed code. It also converts the rectangle to and from a System.Drawing Rectangle
 * whose origin is at the top left. Every member forwards to mRect and then calls GC.KeepAlive, so
 * the wrapper stays reachable until the native call returns; this matters because the wrapper's
 * finalizer may delete the native rectangle. An unowned rectangle is deleted by the finalizer,
 * while one given an owner is left to that owner. The container height decides how the vertical
 * axis is flipped during the Rectangle conversion.
 */
using System;
using System.Drawing;

using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf3
{
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("XRect class.")]
	internal class XRect
	{
		/// <summary>
		/// True for both internal constructors and false for the public one. When false, the
		/// Rectangle conversion flips against the rectangle's own height instead of
		/// mContainerHeight.
		/// </summary>
		private bool mHasContainer;
		private int mContainerHeight;
		internal NRect mRect;
		/// <summary>
		/// Null means this wrapper created the native rectangle and its finalizer must delete it.
		/// Any other value leaves deletion to that object.
		/// </summary>
		private object mOwner;
		
		internal XRect(NRect rect, int containerHeight, object inOwner)
		{
			this.mRect = rect;
			this.mOwner = inOwner;
			this.mHasContainer = true;
			this.mContainerHeight = containerHeight;
		}
		
		internal XRect(NRect rect, object inOwner)
		{
			this.mRect = rect;
			this.mOwner = inOwner;
			this.mHasContainer = true;
			// The container height is the rectangle's own height truncated to an int, so a height
			// of 100.7 gives 100. Later conversions flip against this fixed value even if Height
			// changes afterwards.
			this.mContainerHeight = (int)this.mRect.Height;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Construct an empty XRect
		/// </summary>
		[System.ComponentModel.Description("XRect constructor.")]
		[System.ComponentModel.Category("Settings")]
		public XRect()
		{
			// Creates a new native rectangle with no owner, so the finalizer will delete it.
			this.mRect = NRect.New();
			this.mOwner = null;
			this.mHasContainer = false;
			this.mContainerHeight = 0;
		}

		/// <summary>
		/// Free internal resources
		/// </summary>
		[System.ComponentModel.Description("XRect destructor.")]
		[System.ComponentModel.Category("Settings")]
		~XRect()
		{
			// Only an unowned, non-null rectangle is deleted. The field is then reset so it no
			// longer refers to the freed rectangle.
			if (!this.mRect.IsNull && this.mOwner == null)
			{
				this.mRect.Delete();
				this.mRect = new NRect();
			}
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Return a string representation of the rectangle
		/// </summary>
		[System.ComponentModel.Description("A string representation of the rectangle.")]
		[System.ComponentModel.Category("Settings")]
		public override string ToString()
		{
			return this.String;
		}

		/// <summary>
		/// Set or get the string for this object.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A string representation of the rectangle.")]
		public virtual string String
		{
			get 
			{
				// The value is read into a local before GC.KeepAlive, which keeps this wrapper
				// alive until the native read returns, so the finalizer cannot delete mRect
				// mid-call. The other members follow the same pattern.
				string returnString = this.mRect.String;
				GC.KeepAlive(this);
				return returnString;
			}
			set 
			{
				this.mRect.String = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Offset of top edge from bottom left
		/// </summary>
		[System.ComponentModel.Description("The offset of the top edge from the bottom left.")]
		[System.ComponentModel.Category("Settings")]
		public virtual double Top
		{
			get 
			{
				double returnDouble = this.mRect.Top;
				GC.KeepAlive(this);
				return returnDouble;
			}
			set 
			{
				this.mRect.Top = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Offset of left edge from bottom left
		/// </summary>
		[System.ComponentModel.Description("The offset of the left edge from the bottom left.")]
		[System.ComponentModel.Category("Settings")]
		public virtual double Left
		{
			get 
			{
				double returnDouble = this.mRect.Left;
				GC.KeepAlive(this);
				return returnDouble;
			}
			set 
			{
				this.mRect.Left = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Offset of bottom edge from bottom left
		/// </summary>
		[System.ComponentModel.Description("The offset of the bottom edge from the bottom left.")]
		[System.ComponentModel.Category("Settings")]
		public virtual double Bottom
		{
			get 
			{
				double returnDouble = this.mRect.Bottom;
				GC.KeepAlive(this);
				return returnDouble;
			}
			set 
			{
				this.mRect.Bottom = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Offset of right edge from bottom left
		/// </summary>
		[System.ComponentModel.Description("The offset of the right edge from the bottom left.")]
		[System.ComponentModel.Category("Settings")]
		public virtual double Right
		{
			get 
			{
				double returnDouble = this.mRect.Right;
				GC.KeepAlive(this);
				return returnDouble;
			}

			set 
			{
				this.mRect.Right = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Width of rectangle
		/// </summary>
		[System.ComponentModel.Description("The width of the rectangle.")]
		[System.ComponentModel.Category("Settings")]
		public virtual double Width
		{
			get 
			{
				double returnDouble = this.mRect.Width;
				GC.KeepAlive(this);
				return returnDouble;
			}
			set 
			{
				this.mRect.Width = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Height of rectangle
		/// </summary>
		[System.ComponentModel.Description("The height of the rectangle.")]
		[System.ComponentModel.Category("Settings")]
		public virtual double Height
		{
			get 
			{
				double returnDouble = this.mRect.Height;
				GC.KeepAlive(this);
				return returnDouble;
			}
			set 
			{
				this.mRect.Height = value;
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// Translate rectangle by specified delta
		/// </summary>
		[System.ComponentModel.Description("Translate the rectangle up and right.")]
		[System.ComponentModel.Category("Settings")]
		public virtual void Move(double x, double y)
		{
			this.mRect.Move(x, y);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Magnify rectangle by specified scale factors
		/// </summary>
		[System.ComponentModel.Description("Scale the rectangle preserving position.")]
		[System.ComponentModel.Category("Settings")]
		public virtual void Magnify(double x, double y)
		{
			this.mRect.Magnify(x, y);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Position the rectangle
		/// </summary>
		[System.ComponentModel.Description("Move the rectangle preserving width and height.")]
		[System.ComponentModel.Category("Settings")]
		public virtual void Position(double x, double y)
		{
			this.mRect.Position(x, y);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Inset rectangle by specified deltas
		/// </summary>
		[System.ComponentModel.Description("Inset the rectangle horizontally and vertically.")]
		[System.ComponentModel.Category("Settings")]
		public virtual void Inset(double x, double y)
		{
			this.mRect.Inset(x, y);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Rectangle as a Rectangle
		/// </summary>
		[System.ComponentModel.Description("The rectangle as a System.Drawing Rectangle.")]
		[System.ComponentModel.Category("Settings")]
		public virtual Rectangle Rectangle
		{
			get 
			{ 
				// Converts from a bottom-left origin to a top-left one. With a container height of
				// 792 and Top 700, Left 50, Width 200, Height 100, the result is (50, 92, 200,
				// 100). Without a container, Y is Height minus Top. Convert.ToInt32 rounds each
				// value to the nearest integer.
				double mediaHeight = (this.mHasContainer) ? mContainerHeight : this.Height;
				return new Rectangle(Convert.ToInt32(this.Left), Convert.ToInt32((mediaHeight - this.Top)), Convert.ToInt32(this.Width), Convert.ToInt32(this.Height));
			}
			set 
			{
				// This is the inverse of the getter. Rectangle(50, 92, 200, 100) in a 792-high
				// container has Bottom 192 and Top 92, so SetSides receives 50, 600, 250 and 700,
				// which is the rectangle the getter started from. Without a container, the flip
				// uses the incoming Rectangle's height.
				double mediaHeight = (this.mHasContainer) ? mContainerHeight : value.Height;
				this.mRect.SetSides(value.Left, mediaHeight - value.Bottom, value.Right, mediaHeight - value.Top);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Get and set Pin property
		/// </summary>
		[System.ComponentModel.Description("The corner of the rectangle to pin.")]
		[System.ComponentModel.Category("Settings")]
		public virtual int Pin
		{
			get 
			{
				int  retInt32 = this.mRect.Pin;
				GC.KeepAlive(this);
				return retInt32;
			}
			set 
			{
				this.mRect.Pin = value;
				GC.KeepAlive(this);
			}
		}
	}
}
