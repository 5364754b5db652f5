// Restored for the build: IGraphicsState.GetVerticalScale has no implementation (CS0535) and nobody calls it through
// the interface. The interface's getters expose the renderer's page values (resolution Y as GetTopMargin, width,
// height, page top, page left, page bottom, bounds); the one value of that block left out is the horizontal
// resolution (GetResolutionX, a class member only), and the interface declares its slots in the class's order with
// the resolution where the class keeps it (third and eighth getters). Judgement: GetVerticalScale = GetResolutionX;
// alternative: none left unexposed.
partial class PageRenderer2
{
	double IGraphicsState.GetVerticalScale()
	{
		return GetResolutionX();
	}
}
