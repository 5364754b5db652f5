using System;

// Restored for the build (igfinal2, phase 2): the clip's script operations that the code calls and no copy declares.
// - Link(mask) / Unlink() (ImageGlue2.SetClipPath: "only the null value removes the mask; any other argument that is not
//   an item is ignored and leaves the current mask"): the clip keeps its mask clip; Unlink drops it. Written from the
//   callers: the state they set is all they show (no renderer in this copy reads a clip's mask yet).
// - CanBind(evaluator) (the RemoveSprite operation on a resolved clip) and BuildNode(evaluator, parent, depth, label)
//   (the duplicate/attach call: a new child at a depth whose buffer's painter is the new ElementNode): both need the
//   display-list insertion/removal at a script depth, which only DiffSet's private Applier performs for frame records;
//   no copy (005/006/012/015/023/028/030) holds that code, so each refuses plainly, naming itself.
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
		throw new NotSupportedException("SequenceNode.CanBind(evaluator): the removal of a script-placed clip from its parent's display list is in no copy of the library.");
	}

	public AtomBase BuildNode(Evaluator2 evaluator, SequenceNode parent, int depth, string label)
	{
		throw new NotSupportedException("SequenceNode.BuildNode(evaluator, parent, depth, label): the creation of a clip at a script depth is in no copy of the library.");
	}
}
