// Restored for the build: missing from every copy; its members follow from the callers.
// A gradient node (as IWeightedNode, the focal one): its implementers (RadialGradientSpec, RadialGradientStyle.Stop,
// LinearGradientFill) list IDocumentNode, IHierarchyNode, IPaintable beside it, and ShapeRenderer hands it to
// CreateGradientFill(IDocumentNode).
internal partial interface IGradientSpec : IDocumentNode, IHierarchyNode, IPaintable
{
}
