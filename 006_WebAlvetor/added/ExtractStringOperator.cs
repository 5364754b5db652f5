internal sealed class ExtractStringOperator : Operation
{
	public ExtractStringOperator()
	{
	}

	public override OperatorKind Kind()
	{
		return OperatorKind.MbStringExtract;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		return StringExtractFunction.Extract(evaluator);
	}
}
