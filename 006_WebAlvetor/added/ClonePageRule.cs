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
