/// <summary>
/// Pops two integers from the evaluator and pushes their bitwise AND; when popping fails, the error
/// goes back through NullToUndefined instead.
/// </summary>
internal sealed class BitAndOperator : Operation
{
	public override string ToString()
	{
		return "__n63c010244621bb5ea9a7d694";
	}

	public override OperatorKind Kind()
	{
		return OperatorKind.BitAnd;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		Expression2 error = evaluator.PopTwoInts(out var left, out var right);
		if (error != null)
		{
			return evaluator.NullToUndefined(error);
		}
		return evaluator.PushInt(left & right);
	}
}
