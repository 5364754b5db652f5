partial class PageRenderer2
{
	double IGraphicsState.GetVerticalScale()
	{
		return GetResolutionX();
	}
}
