/// <summary>
/// Pairs a SequenceNode, handed to SessionBase, with a list of Operation children. CreateSession
/// returns the node's GetStyle() result.
/// </summary>
internal sealed class NodeWithChildren : SessionBase
{
	public System.Collections.Generic.List<Operation> Children;

	public NodeWithChildren(SequenceNode node, System.Collections.Generic.List<Operation> children)
		: base(node)
	{
		Children = children;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ScriptDocument CreateSession()
	{
		return base.Node.GetStyle();
	}
}
