/// <summary>
/// Pops two operands from the evaluator, converts the left and then the right to a number, and
/// pushes their sum. The first error from popping or either conversion is passed through
/// NullToUndefined and returned, and then no sum is pushed.
/// </summary>
internal sealed class AddExpression : Operation
{
	public AddExpression()
	{
	}

	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42048576);
	}

	public override OperatorKind Kind()
	{
		return OperatorKind.Add;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		Expression2 error = evaluator.PopTwo(out Expression2 left, out Expression2 right);
		if (error != null)
		{
			return evaluator.NullToUndefined(error);
		}
		error = left.ToNumber(evaluator, out var leftValue);
		if (error != null)
		{
			return evaluator.NullToUndefined(error);
		}
		error = right.ToNumber(evaluator, out var rightValue);
		if (error != null)
		{
			return evaluator.NullToUndefined(error);
		}
		return evaluator.PushNumber(leftValue + rightValue);
	}
}
