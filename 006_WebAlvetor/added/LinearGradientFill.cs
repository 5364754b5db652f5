// The linear member of the gradient fill styles.
internal sealed class LinearGradientFill : PartsNode,
	IGradientSpec, IDocumentNode, IHierarchyNode, IPaintable
{
	public override PaintKind GetPaintKind()
	{
		return PaintKind.LinearGradient;
	}
}
