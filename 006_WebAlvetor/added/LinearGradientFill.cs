// Restored for the build: the linear member of the gradient fill styles (missing from this copy). RecordReader reads a
// PaintKind.LinearGradient fill into `new LinearGradientFill()` as it reads RadialGradientSpec and FocalGradientSource
// for the other two kinds (each through ReadGradient), and the script's beginGradientFill makes one for the linear type
// name beside those two (the 015 copy does the same with its LinearGradientFill); written as RadialGradientSpec,
// reporting the linear kind.
internal sealed class LinearGradientFill : PartsNode,
	IGradientSpec, IDocumentNode, IHierarchyNode, IPaintable
{
	public override PaintKind GetPaintKind()
	{
		return PaintKind.LinearGradient;
	}
}
