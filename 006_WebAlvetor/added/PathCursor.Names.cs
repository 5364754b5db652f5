// ChartHost reads a region's rectangle as (GetLeft, GetBottom, GetWidth, GetHeight) (a Rectangle2 of origin and size) and
// moves the content matrix to (GetLeft, GetBottom), "the rect origin": the PDF rectangle's origin is its lower-left
// corner. ModelExporter reads the same four at once as GetExtents(ref x, ref y, ref width, ref
// height).
internal partial struct PathCursor
{
	public void GetExtents(ref double x, ref double y, ref double width, ref double height)
	{
		x = GetLeft();
		y = GetBottom();
		width = GetWidth();
		height = GetHeight();
	}
}
