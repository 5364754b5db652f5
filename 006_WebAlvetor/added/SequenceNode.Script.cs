using System;

internal sealed partial class SequenceNode
{
	private SequenceNode mask;

	public void Link(SequenceNode target)
	{
		mask = target;
	}

	public void Unlink()
	{
		mask = null;
	}

	public void CanBind(Evaluator2 evaluator)
	{
		throw new NotSupportedException("SequenceNode.CanBind(evaluator): the removal of a script-placed clip from its parent's display list is not part of this build.");
	}

	public AtomBase BuildNode(Evaluator2 evaluator, SequenceNode parent, int depth, string label)
	{
		throw new NotSupportedException("SequenceNode.BuildNode(evaluator, parent, depth, label): the creation of a clip at a script depth is not part of this build.");
	}
}
