/// <summary>
/// Exposes a box's position, size, ascent and baseline, along with orientation, visibility and
/// emptiness tests. It also offers operations that offset or clip a rectangle and split a range.
/// </summary>
internal interface IBoxGeometry
{
	double GetX();

	double GetY();

	double GetWidth();

	double GetHeight();

	double GetAscent();

	double GetBaseline();

	bool IsHorizontal();

	bool IsVertical();

	bool IsVisible();

	bool IsEmpty();

	RectangleValue Offset(RectangleValue rect);

	void Split(double start, double end, out double first, out double second);

	void Split(SplitRange range, out SplitRange remainder);

	RectangleValue Clip(RectangleValue rect);
}
