/// <summary>
/// An abstract holder for an outline element and a record source. Each nested entry copies the
/// owner's Source when it is built and looks up its transform from Grid by slot id. Reassigning
/// Source on the owner later does not change entries that already exist.
/// </summary>
internal abstract class LayerSourceBase : ItemAccessBase
{
	public ElementBase Source;
	public RecordSource Grid;

	protected LayerSourceBase()
	{
	}

	protected abstract class LayerSourceEntry : ColorSpaceBase, IGraphicsNode, IHierarchyNode, IPaintable
	{
		protected ushort SlotIndex;
		public ElementBase Source;
		public AffineMatrix3 Fill;

		public LayerSourceEntry(LayerSourceBase owner, ushort id)
		{
			SlotIndex = id;
			Source = owner.Source;
			Fill = owner.Grid.GetTransform(id);
		}

		public override ushort GetIndex()
		{
			return SlotIndex;
		}

		ElementBase IGraphicsNode.GetOutline()
		{
			return Source;
		}

		ILayoutMetrics IGraphicsNode.GetStyle()
		{
			return Fill;
		}
	}
}
