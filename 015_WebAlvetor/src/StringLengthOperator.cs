/// <summary>
/// Presents StringLengthFunction.EvaluateLength as an operator of kind MbStringLength. Evaluation
/// uses that function's logic, and this class adds only its display string and kind.
/// </summary>
internal sealed class StringLengthOperator : OperatorBase
{
	public StringLengthOperator()
	{
	}
	public override string ToString()
	{
		return StringTable.adwg(1990507899);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override OperatorKind OperatorKind()
	{
		return global::OperatorKind.MbStringLength;
	}
	public override ScriptValue Evaluate(EvalContext context)
	{
		return StringLengthFunction.EvaluateLength(context);
	}
}
