/*
 * A mutable rectangle handle that wraps a NativeRect through a NativeRectView and pairs it with an
 * owner object. Every call into the view is followed by GC.KeepAlive on the owner, which keeps the
 * owner reachable until the native call returns. Edges are stored as left, bottom, right and top.
 * The read methods can swap edges into order and convert them to origin plus size. ArrangeInBox
 * builds on these reads and writes to scale, fit, copy or align this rectangle against another
 * cursor.
 */
using System;

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal partial struct PathCursor
{

	/// <summary>
	/// Kept only so GC.KeepAlive can hold it alive across view calls. The struct never reads it
	/// otherwise.
	/// </summary>
	private object owner;
	private NativeRect.NativeRectView view;

	public PathCursor(object owner, NativeRect rect)
	{
		this.owner = owner;
		this.view = new NativeRect.NativeRectView(rect);
	}

	public override string ToString()
	{
		return this.GetText();
	}

	public void SetTitle(string text)
	{
		this.view.SetText(text);
		GC.KeepAlive(this.owner);
	}

	public void SetMiterLimit(double value)
	{
		this.view.SetTop(value);
		GC.KeepAlive(this.owner);
	}

	public void SetDashPhase(double value)
	{
		this.view.SetLeft(value);
		GC.KeepAlive(this.owner);
	}

	public void SetOpacity(double value)
	{
		this.view.SetBottom(value);
		GC.KeepAlive(this.owner);
	}

	public void SetRotation(double value)
	{
		this.view.SetRight(value);
		GC.KeepAlive(this.owner);
	}

	public void SetScale(double value)
	{
		this.view.SetWidth(value);
		GC.KeepAlive(this.owner);
	}

	public void SetSkew(double value)
	{
		this.view.SetHeight(value);
		GC.KeepAlive(this.owner);
	}

	/// <summary>
	/// Returns only the size. The normalized origin is written into locals and discarded.
	/// </summary>
	public DoublePoint GetRectangle()
	{
		double x = 0;
		double y = 0;
		DoublePoint size = default(DoublePoint);
		NormalizeToOriginSize(ref x, ref y, ref size.X, ref size.Y);
		return size;
	}

	public RectangleD GetRectangleF()
	{
		RectangleD rect = default(RectangleD);
		NormalizeToOriginSize(ref rect.X, ref rect.Y, ref rect.Width, ref rect.Height);
		return rect;
	}

	public void MoveTo(double x, double y)
	{
		this.view.Move(x, y);
		GC.KeepAlive(this.owner);
	}

	public void LineTo(double x, double y)
	{
		this.view.Magnify(x, y);
		GC.KeepAlive(this.owner);
	}

	public void SetSize(double x, double y)
	{
		this.view.Position(x, y);
		GC.KeepAlive(this.owner);
	}

	public void SetOffset(double x, double y)
	{
		this.view.Inset(x, y);
		GC.KeepAlive(this.owner);
	}

	public void SetAnchor(double x, double y)
	{
		this.view.Resize(x, y);
		GC.KeepAlive(this.owner);
	}

	/// <summary>
	/// Normalizes the edges, then reuses right and top to hold width and height. For example,
	/// stored edges left 10, bottom 20, right 4, top 5 are swapped to 4, 5, 10, 20, giving width 6
	/// and height 15.
	/// </summary>
	public void NormalizeToOriginSize(ref double left, ref double bottom, ref double right, ref double top)
	{
		this.ReadNormalizedRectangle(ref left, ref bottom, ref right, ref top);
		right = (right - left);
		top = (top - bottom);
	}

	/// <summary>
	/// Takes origin plus size and stores edges. For example, (2, 3, 4, 5) becomes left 2, bottom 3,
	/// right 6, top 8.
	/// </summary>
	public void AddRectangle(double left, double bottom, double width, double height)
	{
		this.view.SetSides(left, bottom, (left + width), (bottom + height));
		GC.KeepAlive(this.owner);
	}

	/// <summary>
	/// Copies the other cursor's raw edges unchanged, keeping the other owner alive until its read
	/// finishes.
	/// </summary>
	public void AddRectangle(PathCursor other)
	{
		double num = 0;
		double num2 = 0;
		double num3 = 0;
		double num4 = 0;
		other.view.GetSides(ref num, ref num2, ref num3, ref num4);
		GC.KeepAlive(other.owner);
		this.view.SetSides(num, num2, num3, num4);
		GC.KeepAlive(this.owner);
	}

	public void ReadRectangle(ref double left, ref double bottom, ref double right, ref double top)
	{
		this.view.GetSides(ref left, ref bottom, ref right, ref top);
		GC.KeepAlive(this.owner);
	}

	/// <summary>
	/// Swaps each pair so that left &lt;= right and bottom &lt;= top. Only the out values change,
	/// and the stored rectangle keeps its original order.
	/// </summary>
	public void ReadNormalizedRectangle(ref double left, ref double bottom, ref double right, ref double top)
	{
		this.view.GetSides(ref left, ref bottom, ref right, ref top);
		GC.KeepAlive(this.owner);
		if (left > right)
		{
			double num = left;
			left = right;
			right = num;
		}
		if (bottom > top)
		{
			double num = bottom;
			bottom = top;
			top = num;
		}
	}

	public void SetRectangle(double left, double bottom, double right, double top)
	{
		this.view.SetSides(left, bottom, right, top);
		GC.KeepAlive(this.owner);
	}

	public void CopyFrom(PathCursor other)
	{
		// Delegates to NativeRectView.Intersect, with this view first and the other view second.
		NativeRect.NativeRectView.Intersect(this.view, other.view);
		GC.KeepAlive(this.owner);
		GC.KeepAlive(other);
	}

	/// <summary>
	/// Places this rectangle relative to box according to mode. Scale and Fit compute a new size
	/// that keeps this rectangle's aspect ratio and then position it by flags. None copies box.
	/// Align keeps the size and only moves the rectangle. An unknown mode throws IGException.
	/// </summary>
	public void ArrangeInBox(PathCursor box, ConvertFlags flags, ConvertMode mode)
	{
		double boxWidth;
		double boxHeight;
		double width;
		double height;
		double newWidth;
		double newHeight;
		switch (mode)
		{
		case ConvertMode.Scale:
		{
			boxWidth = box.GetWidth();
			boxHeight = box.GetHeight();
			width = this.GetWidth();
			height = this.GetHeight();
			// Degenerate sizes skip the ratio math. When both widths and both heights are at most
			// double.Epsilon, the smaller value of each pair is taken.
			if (width <= double.Epsilon && boxWidth <= double.Epsilon && height <= double.Epsilon && boxHeight <= double.Epsilon)
			{
				newWidth = Math.Min(width, boxWidth);
				newHeight = Math.Min(height, boxHeight);
			}
			else if (width <= double.Epsilon && boxWidth <= double.Epsilon)
			{
				newWidth = Math.Min(width, boxWidth);
				newHeight = boxHeight;
			}
			else if (height <= double.Epsilon && boxHeight <= double.Epsilon)
			{
				newHeight = Math.Min(height, boxHeight);
				newWidth = boxWidth;
			}
			else
			{
				// Example: a 200x100 rectangle in a 100x100 box gives ratioX 0.5 and ratioY 1. The
				// smaller ratio wins, so the result is 100x50 and lies wholly inside the box.
				double ratioX = boxWidth / width;
				double ratioY = boxHeight / height;
				// A 0/0 ratio is NaN. In that case the box dimension is used unless it is NaN
				// itself.
				if (double.IsNaN(ratioX) || double.IsNaN(ratioY))
				{
					newWidth = (double.IsNaN(boxWidth) ? width : boxWidth);
					newHeight = (double.IsNaN(boxHeight) ? height : boxHeight);
				}
				else if (double.IsInfinity(ratioX) && double.IsInfinity(ratioY))
				{
					// When both ratios are infinite, as with a zero-size rectangle against a
					// nonzero box, the box size is used.
					newWidth = boxWidth;
					newHeight = boxHeight;
				}
				else if (ratioX <= ratioY)
				{
					newWidth = boxWidth;
					newHeight = height * ratioX;
				}
				else
				{
					newHeight = boxHeight;
					newWidth = width * ratioY;
				}
			}
			break;
		}
		case ConvertMode.Fit:
		{
			boxWidth = box.GetWidth();
			boxHeight = box.GetHeight();
			width = this.GetWidth();
			height = this.GetHeight();
			if (width <= double.Epsilon && boxWidth <= double.Epsilon && height <= double.Epsilon && boxHeight <= double.Epsilon)
			{
				// Fit mirrors Scale but takes the larger value in degenerate cases and the larger
				// ratio below.
				newWidth = Math.Max(width, boxWidth);
				newHeight = Math.Max(height, boxHeight);
			}
			else if (width <= double.Epsilon && boxWidth <= double.Epsilon)
			{
				newWidth = Math.Max(width, boxWidth);
				newHeight = boxHeight;
			}
			else if (height <= double.Epsilon && boxHeight <= double.Epsilon)
			{
				newHeight = Math.Max(height, boxHeight);
				newWidth = boxWidth;
			}
			else
			{
				double ratioX = boxWidth / width;
				double ratioY = boxHeight / height;
				if (double.IsNaN(ratioX) || double.IsNaN(ratioY))
				{
					newWidth = (double.IsNaN(boxWidth) ? width : boxWidth);
					newHeight = (double.IsNaN(boxHeight) ? height : boxHeight);
				}
				else if (double.IsInfinity(ratioX) && double.IsInfinity(ratioY))
				{
					newWidth = boxWidth;
					newHeight = boxHeight;
				}
				else if (ratioX >= ratioY)
				{
					newWidth = boxWidth;
					newHeight = height * ratioX;
				}
				else
				{
					// With the same 200x100 rectangle in a 100x100 box, ratioX 0.5 is below ratioY
					// 1. Height becomes 100 and width becomes 200, so the rectangle covers the box
					// and overflows it sideways.
					newHeight = boxHeight;
					newWidth = width * ratioY;
				}
			}
			break;
		}
		case ConvertMode.None:
			// None copies the box's raw edges and skips positioning.
			this.AddRectangle(box);
			return;
		case ConvertMode.Align:
		{
			bool changed;
			double left;
			double right;
			// Align keeps the current size. Left or right alignment records only the matching box
			// edge and whether it moved. Centering always counts as a change.
			switch (flags & ConvertFlags.HorizontalMask)
			{
			case ConvertFlags.AlignLeft:
				right = 0.0;
				left = box.GetLeft();
				changed = left != this.GetLeft();
				break;
			case ConvertFlags.AlignRight:
				left = 0.0;
				right = box.GetRight();
				changed = right != this.GetRight();
				break;
			default:
			{
				double currentWidth = this.GetWidth();
				// Centering example: a box with left 0 and right 100 and a width of 40 gives left
				// 30 and right 70.
				left = (box.GetLeft() + box.GetRight() - currentWidth) / 2.0;
				right = (left + currentWidth);
				changed = true;
				break;
			}
			}
			double bottom;
			double top;
			switch (flags & ConvertFlags.VerticalMask)
			{
			case ConvertFlags.AlignTop:
				bottom = 0.0;
				top = box.GetTop();
				if (!changed)
				{
					changed = top != this.GetTop();
				}
				break;
			case ConvertFlags.AlignBottom:
				top = 0.0;
				bottom = box.GetBottom();
				if (!changed)
				{
					changed = bottom != this.GetBottom();
				}
				break;
			default:
			{
				double currentHeight = this.GetHeight();
				bottom = (box.GetBottom() + box.GetTop() - currentHeight) / 2.0;
				top = (bottom + currentHeight);
				changed = true;
				break;
			}
			}
			// The edge opposite the aligned one is rebuilt from the current size. The rectangle is
			// written only when an aligned edge moved or centering was requested.
			if (changed)
			{
				switch (flags & ConvertFlags.HorizontalMask)
				{
				case ConvertFlags.AlignLeft:
					right = left + this.GetWidth();
					break;
				case ConvertFlags.AlignRight:
					left = right - this.GetWidth();
					break;
				}
				switch (flags & ConvertFlags.VerticalMask)
				{
				case ConvertFlags.AlignTop:
					bottom = top - this.GetHeight();
					break;
				case ConvertFlags.AlignBottom:
					top = bottom + this.GetHeight();
					break;
				}
				this.SetRectangle(left, bottom, right, top);
			}
			return;
		}
		default:
			throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42185962));
		}
		// Positions the computed size inside the box. AlignLeft keeps the box's left edge,
		// AlignRight shifts by the full slack, and anything else shifts by half. In the Scale
		// example, the 50-high result in a 100-high box is centered by raising the bottom by 25.
		double newLeft = box.GetLeft();
		switch (flags & ConvertFlags.HorizontalMask)
		{
		case ConvertFlags.AlignLeft:
			break;
		case ConvertFlags.AlignRight:
			if (newWidth != boxWidth)
			{
				newLeft += boxWidth - newWidth;
			}
			break;
		default:
			if (newWidth != boxWidth)
			{
				newLeft += (boxWidth - newWidth) / 2.0;
			}
			break;
		}
		double newBottom = box.GetBottom();
		switch (flags & ConvertFlags.VerticalMask)
		{
		case ConvertFlags.AlignTop:
			if (newHeight != boxHeight)
			{
				newBottom += boxHeight - newHeight;
			}
			break;
		case ConvertFlags.AlignBottom:
			break;
		default:
			if (newHeight != boxHeight)
			{
				newBottom += (boxHeight - newHeight) / 2.0;
			}
			break;
		}
		// Writes only when the size or origin differs from the current rectangle, which avoids
		// redundant native writes.
		if (newWidth != width || newHeight != height || newLeft != this.GetLeft() || newBottom != this.GetBottom())
		{
			this.AddRectangle(newLeft, newBottom, newWidth, newHeight);
		}
	}
}
