// ChartHost reads a region's rectangle as (GetX, GetY, GetWidth, GetHeight) (a Rectangle2 of origin and size) and
// moves the content matrix to (GetX, GetY), "the rect origin": the PDF rectangle's origin is its lower-left
// corner, GetLeft/GetBottom. ModelExporter reads the same four at once as GetExtents(ref x, ref y, ref width, ref
// height).
internal partial struct PathCursor
{
	public double GetX() { return GetLeft(); }
	public double GetY() { return GetBottom(); }

	public void GetExtents(ref double x, ref double y, ref double width, ref double height)
	{
		x = GetX();
		y = GetY();
		width = GetWidth();
		height = GetHeight();
	}
}
