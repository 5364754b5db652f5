// Restored for the build: the ActionScript MBStringExtract operation (opcode 53, OperatorKind.MbStringExtract), missing
// from every copy; ActionReader's opcode table builds it. Every other multibyte operation only names its operator and
// runs the single-byte twin's static helper (StringLengthFunction -> StringLengthFunction2.EvaluateLength,
// AsciiCharMapper -> CharCodeFunction.EvaluateCharCode, AsciiEncodingProvider -> AsciiCharOperator.ReadOperand): this one
// runs StringExtractFunction.Extract. Its name text (ToString) is a hidden string the code does not show, so it is not
// written.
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
