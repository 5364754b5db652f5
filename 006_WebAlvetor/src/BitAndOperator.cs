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

	/// <summary>
	/// Pops two integers and pushes their bitwise AND. A pop error is returned in place of a
	/// result.
	/// </summary>
	public override Expression2 Accept(Evaluator2 tsk)
	{
		Expression2 error = tsk.PopTwoInts(out var left, out var right);
		if (error != null)
		{
			return tsk.NullToUndefined(error);
		}
		return tsk.PushInt(left & right);
	}
}
