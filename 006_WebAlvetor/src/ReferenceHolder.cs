/// <summary>
/// Abstract base whose explicit IGraphicsNode members expose its two public fields: GetOutline
/// returns Primary and GetStyle returns Secondary.
/// </summary>
internal abstract class ReferenceHolder : ColorSpaceBase, IGraphicsNode, IHierarchyNode, IPaintable {
	#region public fields

	public ElementBase Primary;
	public TransformState Secondary;
	#endregion
	#region constructors

	protected ReferenceHolder() {
	}
	#endregion
	#region IGraphicsNode methods

	ElementBase IGraphicsNode.GetOutline() {
		return Primary;
	}

	ILayoutMetrics IGraphicsNode.GetStyle() {
		return Secondary;
	}
	#endregion
}
