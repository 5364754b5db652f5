/// <summary>
/// Pops two ints and pushes left shifted right by right. If popping fails, the error from
/// PopTwoInts is returned through NullToUndefined.
/// </summary>
internal sealed class RightShiftOperation : Operation
{
	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42049517);
	}

	public override OperatorKind Kind()
	{
		return OperatorKind.BitRShift;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		Expression2 error = evaluator.PopTwoInts(out var left, out var right);
		if (error != null)
		{
			return evaluator.NullToUndefined(error);
		}
		return evaluator.PushInt(left >> right);
	}
}
