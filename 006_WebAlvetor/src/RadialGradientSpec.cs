/// <summary>
/// Identifies this gradient node's paint kind as PaintKind.RadialGradient.
/// </summary>
internal sealed class RadialGradientSpec : PartsNode, 
	IGradientSpec, IDocumentNode, IHierarchyNode, IPaintable
{
	public override PaintKind GetPaintKind()
	{
		return PaintKind.RadialGradient;
	}
}
