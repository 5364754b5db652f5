// Restored for the build: missing from every copy; its members follow from the callers.
// A gradient node (as IWeightedNode, the focal one): its implementer (LinearGradientFactory.LinearGradientShading)
// lists IDocumentNode, IHierarchyNode, IPaintable beside it, and ShapeRenderer hands it to CreateGradientFill(IDocumentNode).
internal partial interface IShading : IDocumentNode, IHierarchyNode, IPaintable
{
}
