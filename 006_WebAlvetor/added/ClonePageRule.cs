// Restored for the build: the CloneSprite operation (code 36), missing from every copy. Pops its three operands as the
// SWF format's ActionCloneSprite does (depth on top, then the new name, then the source) and resolves the source as
// RemoveSpriteOperator resolves its target (an unresolved source is a silent no-op). The script engine declares no
// operation that copies a display object under a new name and depth (RemoveSprite's counterpart), so nothing is
// placed: left open. No ToString: the operator's name is a hidden string the code does not show.
internal sealed class ClonePageRule : Operation
{
	public override OperatorKind Kind()
	{
		return OperatorKind.CloneSprite;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		Expression2 source, name, depth;
		Expression2 error = evaluator.PopThree(out source, out name, out depth);
		if (error != null)
			return error;
		SequenceNode node;
		return evaluator.ResolveObject(source, out node);
	}
}
