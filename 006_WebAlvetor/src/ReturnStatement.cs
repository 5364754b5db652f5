/// <summary>
/// Return operation. Accept pops the top value from the evaluator; a non-null result from PopValue
/// is returned as is, and otherwise the popped value becomes the pending result.
/// </summary>
internal sealed class ReturnStatement : Operation
{
	public ReturnStatement()
	{
	}

	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42058796);
	}

	public override OperatorKind Kind()
	{
		return OperatorKind.Return;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		Expression2 value;
		return evaluator.PopValue(out value) ?? evaluator.SetPendingResult(value);
	}
}
