/// <summary>
/// An evaluator operation that pops a number, converts it to a 32-bit integer and pushes the
/// one-character string for that code; if the pop returns an error, that error passes through
/// NullToUndefined instead.
/// </summary>
internal sealed class AsciiCharOperator : Operation
{
	public AsciiCharOperator()
	{
	}

	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42048556);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override OperatorKind Kind()
	{
		return OperatorKind.AsciiToChar;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		return ReadOperand(evaluator);
	}

	public static Expression2 ReadOperand(Evaluator2 evaluator)
	{
		Expression2 error = evaluator.PopDouble(out double code);
		if (error != null)
		{
			return evaluator.NullToUndefined(error);
		}
		return evaluator.PushString(((char)Evaluator2.ToInt32(code)).ToString());
	}
}
