/*
 * One tile of a TileSet, holding its column and row, its pixel offset and the affine transform
 * applied to the unit square. The scale factors are worked out once in the constructor from the
 * owner's page. Render points the document's current page, drawing rectangle and default
 * transformation at the tile inside a StateScope.
 */
using WebAlvetor.IG.Elements;

internal sealed class RenderTile
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private TileSet tileSet;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int column;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int row;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int left;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int top;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private AffineTransform transform;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double scaleX;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double scaleY;

	internal RenderTile(TileSet owner, int columnIndex, int rowIndex, int x, int y, AffineTransform matrix)
	{
		tileSet = owner;
		column = columnIndex;
		row = rowIndex;
		left = x;
		top = y;
		transform = matrix;
		// Each scale is the page size divided by the transformed length of a unit vector, made
		// positive and multiplied by 72; for example, width 100 with a measured length of 0.5
		// gives 14400.
		double unitX = transform.MeasureVector(1d, 0d);
		double unitY = transform.MeasureVector(0d, 1d);
		scaleX = System.Math.Abs(owner.GetPage().Width / unitX) * 72d;
		scaleY = System.Math.Abs(owner.GetPage().Height / unitY) * 72d;
	}

	public int Column()
	{
		return column;
	}

	public int Row()
	{
		return row;
	}

	/// <summary>
	/// Row, not a page id, is the index into the indirect object store, and any entry that is not a
	/// StreamObject gives null.
	/// </summary>
	public StreamObject Page()
	{
		return tileSet.GetDocument().IndirectObjectStore[Row()] as StreamObject;
	}

	public int Left()
	{
		return left;
	}

	public int Top()
	{
		return top;
	}

	public AffineTransform Transform()
	{
		return transform;
	}

	public XRect2 Bounds()
	{
		// Returns the bounding rectangle of the unit square's four corners after they are
		// transformed.
		PointD2[] corners = new PointD2[] {new PointD2(0d, 1d), new PointD2(1d, 1d), new PointD2(0d, 0d), new PointD2(1d, 0d)};
		transform.TransformPoints(corners);
		return XRect2.FromPoints(corners);
	}

	public double Scale()
	{
		return System.Math.Max(scaleX, scaleY);
	}

	public double ScaleX()
	{
		return scaleX;
	}

	public double ScaleY()
	{
		return scaleY;
	}

	public void Render()
	{
		// Restore is called in finally, both after the three assignments and when one of them
		// throws.
		StateScope scope = new StateScope(tileSet.GetDocument());
		try
		{
			tileSet.GetDocument().CurrentPage = row;
			tileSet.GetDocument().DrawRectangle.SetBounds(0d, 0d, 1d, 1d);
			tileSet.GetDocument().DefaultTransformation.Assign(transform);
		}
		finally
		{
			scope.Restore();
		}
	}
}
