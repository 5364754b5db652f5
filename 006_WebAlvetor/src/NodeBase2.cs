/// <summary>
/// Membership test, removal and addition of ParentLink items held by a node.
/// </summary>
internal interface NodeBase2
{
	bool HasItem(ParentLink item);
	void RemoveItem(ParentLink item);
	void AddItem(ParentLink item);
}
