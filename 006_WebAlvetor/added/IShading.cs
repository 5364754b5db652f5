internal partial interface IShading : IDocumentNode, IHierarchyNode, IPaintable
{
}
