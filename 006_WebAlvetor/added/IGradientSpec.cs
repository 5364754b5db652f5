internal partial interface IGradientSpec : IDocumentNode, IHierarchyNode, IPaintable
{
}
