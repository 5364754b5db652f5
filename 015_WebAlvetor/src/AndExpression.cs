internal sealed class AndExpression : OperatorBase
{
	public AndExpression()
	{
	}

	public override string ToString()
	{
		return StringTable.adwg(1990521584);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override OperatorKind GetOperatorKind()
	{
		return OperatorKind.And;
	}

	public override ScriptValue Evaluate(EvalContext a)
	{
		// Both operands are fetched together; a non-null result means either one failed and is
		// passed on before any AND is done.
		ScriptValue error = a.usk(out var left, out var right);
		if (error != null)
		{
			return a.ury(error);
		}
		// Both operands are already evaluated here, so this AND never skips the right side.
		return a.urs(left && right);
	}
}
