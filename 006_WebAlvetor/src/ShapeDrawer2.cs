/*
 * Draws one shape onto a canvas's document as set by the draw options. RenderShape takes the
 * canvas size, computes the shape rectangle from the options, sets it as the document rectangle,
 * draws, then resizes the canvas and returns the rectangle. DrawShape chooses a method by kind,
 * and each method runs a paint pass, a draw pass or both according to ShapeDrawing. ApplyPaint
 * sets a pattern layer or the paint color before filling; ApplyPen returns to layer 0 and sets pen
 * color and width before outlining. Any document call that returns zero or less raises an
 * IGException.
 */
using System.Diagnostics;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.ImageGlue7;

internal sealed class ShapeDrawer2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ShapeDrawer2.ShapeType kind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DrawOptions options;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Canvas target;

	public ShapeDrawer2(ShapeDrawer2.ShapeType a, Canvas b, DrawOptions e)
	{
		this.kind = a;
		this.target = b;
		this.options = e;
	}

	public BoundingBox RenderShape()
	{
		Vector2 docSize = this.GetTarget().GetSize(0.0, 0.0);
		BoundingBox rect = this.GetOptions().GetRect(docSize);
		// The document rectangle is set before drawing and the canvas is resized afterwards, in
		// this order.
		this.GetOptions().SetDocRect(this.GetTarget(), rect);
		this.DrawShape();
		this.GetOptions().ResizeTheCanvas(this.GetTarget(), rect);
		return rect;
	}

	private void DrawShape()
	{
		switch (this.kind)
		{
		case ShapeDrawer2.ShapeType.Rectangle:
		// Round rectangles share the rectangle path and differ only in the corner radius.
		case ShapeDrawer2.ShapeType.RoundRectangle:
			this.DrawRectangle();
			return;
		case ShapeDrawer2.ShapeType.Oval:
			this.DrawOval();
			return;
		case ShapeDrawer2.ShapeType.Line:
			this.DrawLine();
			return;
		case ShapeDrawer2.ShapeType.Polygon:
			this.DrawPolygon();
			return;
		// Any kind outside the five listed throws.
		default:
			throw IGException.Create(ManifestStrings.ResolveString(-42340828));
		}
	}

	private void DrawRectangle()
	{
		Vector2 radius = new Vector2();
		if (this.kind == ShapeDrawer2.ShapeType.RoundRectangle)
		{
			// Each radius is half the corner size: a 20 × 10 corner gives radii of 10 and 5.
			radius.SetX(CoordinateTransform.Identity(this.GetOptions().CornerSize.Width / 2.0));
			radius.SetY(CoordinateTransform.Identity(this.GetOptions().CornerSize.Height / 2.0));
		}
		if (this.GetOptions().ShapeDrawing == DrawOptions.ShapeDrawingType.Both || this.GetOptions().ShapeDrawing == DrawOptions.ShapeDrawingType.Paint)
		{
			// The paint pass runs before the draw pass, so the outline is drawn over the fill.
			this.ApplyPaint();
			if (this.GetTarget().Doc.FillRect(radius.GetX(), radius.GetY()) <= 0)
			{
				throw IGException.Create(ManifestStrings.ResolveString(-42343369));
			}
		}
		if (this.GetOptions().ShapeDrawing == DrawOptions.ShapeDrawingType.Both || this.GetOptions().ShapeDrawing == DrawOptions.ShapeDrawingType.Draw)
		{
			this.ApplyPen();
			if (this.GetTarget().Doc.FrameRect(radius.GetX(), radius.GetY(), true) <= 0)
			{
				throw IGException.Create(ManifestStrings.ResolveString(-42343369));
			}
		}
	}

	private void DrawOval()
	{
		if (this.GetOptions().ShapeDrawing == DrawOptions.ShapeDrawingType.Both || this.GetOptions().ShapeDrawing == DrawOptions.ShapeDrawingType.Paint)
		{
			this.ApplyPaint();
			// The same call is made with true for the paint pass and false for the draw pass.
			if (this.GetTarget().Doc.AddOval(true) <= 0)
			{
				throw IGException.Create(ManifestStrings.ResolveString(-42340766));
			}
		}
		if (this.GetOptions().ShapeDrawing == DrawOptions.ShapeDrawingType.Both || this.GetOptions().ShapeDrawing == DrawOptions.ShapeDrawingType.Draw)
		{
			this.ApplyPen();
			if (this.GetTarget().Doc.AddOval(false) <= 0)
			{
				throw IGException.Create(ManifestStrings.ResolveString(-42340766));
			}
		}
	}

	private void DrawLine()
	{
		// Lines have no paint pass, so with ShapeDrawing set to Paint alone nothing is drawn and
		// nothing is thrown.
		if (this.GetOptions().ShapeDrawing == DrawOptions.ShapeDrawingType.Both || this.GetOptions().ShapeDrawing == DrawOptions.ShapeDrawingType.Draw)
		{
			this.ApplyPen();
			if (this.GetTarget().Doc.AddPolygon(Vector2.FormatAll(this.GetPoints(false)), false) <= 0)
			{
				throw IGException.Create(ManifestStrings.ResolveString(-42340791));
			}
		}
	}

	private void DrawPolygon()
	{
		if (this.GetOptions().ShapeDrawing == DrawOptions.ShapeDrawingType.Both || this.GetOptions().ShapeDrawing == DrawOptions.ShapeDrawingType.Paint)
		{
			this.ApplyPaint();
			// Both polygon passes use the closed point list, with the first point repeated at the
			// end.
			if (this.GetTarget().Doc.AddPolygon(Vector2.FormatAll(this.GetPoints(true)), true) <= 0)
			{
				throw IGException.Create(ManifestStrings.ResolveString(-42340780));
			}
		}
		if (this.GetOptions().ShapeDrawing == DrawOptions.ShapeDrawingType.Both || this.GetOptions().ShapeDrawing == DrawOptions.ShapeDrawingType.Draw)
		{
			this.ApplyPen();
			if (this.GetTarget().Doc.AddPolygon(Vector2.FormatAll(this.GetPoints(true)), false) <= 0)
			{
				throw IGException.Create(ManifestStrings.ResolveString(-42340780));
			}
		}
	}

	private void ApplyPaint()
	{
		// A pattern takes precedence over the paint color. It is converted to raster once and
		// stored back into the options, so later calls reuse the converted form.
		if (this.GetOptions().Pattern != null)
		{
			if (!this.GetOptions().Pattern.IsRaster)
			{
				this.GetOptions().Pattern = this.GetOptions().Pattern.ToRaster();
			}
			this.GetTarget().Doc.SetLayer(this.GetTarget().Doc.ReadObjectAt(this.GetOptions().Pattern.RealImage));
			return;
		}
		this.GetTarget().Doc.DrawColor.CopyFrom(this.GetOptions().PaintColor.mColor);
	}

	internal void ApplyPen()
	{
		// Resets the layer a pattern may have set, so the outline is drawn with the pen color.
		if (this.GetTarget().Doc.GetLayer() != 0)
		{
			this.GetTarget().Doc.SetLayer(0);
		}
		this.GetTarget().Doc.DrawColor.CopyFrom(this.GetOptions().PenColor.mColor);
		this.GetTarget().Doc.LineWidth = this.GetOptions().PenSize;
	}

	private Vector2[] GetPoints(bool a)
	{
		// The array is one longer when closing: 3 points give 4 entries, the last equal to the
		// first.
		Vector2[] array = new Vector2[this.GetOptions().Points.Count + (a ? 1 : 0)];
		int num = 0;
		foreach (Vector2 point in this.GetOptions().Points)
		{
			array[num++] = new Vector2(CoordinateTransform.ToPoint(point));
		}
		if (a)
		{
			array[num] = new Vector2(CoordinateTransform.ToPoint(this.GetOptions().Points[0]));
		}
		return array;
	}

	public ShapeDrawer2.ShapeType GetKind()
	{
		return this.kind;
	}

	public void SetKind(ShapeDrawer2.ShapeType a)
	{
		this.kind = a;
	}

	internal DrawOptions GetOptions()
	{
		return this.options;
	}

	internal void SetOptions(DrawOptions a)
	{
		this.options = a;
	}

	internal Canvas GetTarget()
	{
		return this.target;
	}

	internal void SetTarget(Canvas a)
	{
		this.target = a;
	}

	public enum ShapeType
	{
		Rectangle,
		Line,
		Polygon,
		RoundRectangle,
		Oval
	}
}
